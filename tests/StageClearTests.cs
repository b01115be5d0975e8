// Stage clear: countdown, monkey and banana, stage change, the last stage.
using System.Linq;
using UnityEngine;
using Xunit;

public class StageClearTests
{
	static GameController Game { get { return GameController.Instance; } }

	/// <summary>
	/// The achievement unlocks recorded so far, in the order they were called.
	/// </summary>
	static string[] Unlocked()
	{
		return GooglePlusNative.Calls.Where( c => c.StartsWith( "unlockAchievement" ) ).ToArray();
	}

	[Fact]
	public void StageClearMonkeyTakesTheBananaThenTheNextStageComes()
	{
		TestGame.Boot();
		TestGame.StartGame();
		TestGame.SignIn();
		// A total of 9 means this clear brings it to 10, the lowest tier, so only that one
		// achievement unlocks.
		CustomSaveData.save_field.totalHighScore = 9;
		TestGame.DropToCountdown();
		// One more frame, so the countdown's Count3 image exists and the frame counter starts from
		// inside the countdown.
		Host.Step();
		int mark = Host.Log.Count, animals = Game.GetAnimalList().Count, start = Host.Frame;
		Assert.NotNull( GameObject.Find( "Game/GameUIFront/Count3 (rank_01)" ) );

		// After 3 s the animals freeze; the monkey has climbed them, lowest first, pitch rising.
		Assert.True( TestGame.WaitFor( () => TestGame.State == GameController.STATE.MONKEY, 3.1f ) );
		// WaitFor steps 60 frames a second, so 3 s is 180 frames; the test accepts anything from
		// 170 to 180.
		Assert.InRange( Host.Frame - start, 170, 180 );
		Assert.Equal( animals, TestGame.Since( mark ).Count( l => l == "sound: play CANCEL" ) );
		// The CANCEL pitches in sorted order; with three animals they are 1.0, 1.2 and 1.4, each
		// rounded to two places before the comparison.
		var pitch = App.Sound.GetComponents<AudioSource>().Where( s => s.clip != null && s.clip.name == "CANCEL" ).Select( s => System.Math.Round( s.pitch, 2 ) ).OrderBy( p => p );
		Assert.Equal( Enumerable.Range( 0, animals ).Select( i => System.Math.Round( 1 + 0.2 * i, 2 ) ), pitch );

		Assert.True( TestGame.WaitFor( () => TestGame.State == GameController.STATE.STAGE_CLEAR, 3f ) );
		Assert.Equal( new[] { "sound: play BANANA_GET", "sound: play BANANA_RESULT" }, TestGame.Since( mark ).Where( l => l.Contains( "BANANA" ) ) );
		Assert.NotNull( GameObject.Find( "Game/GameUIFront/StringGET/StringG" ) );

		// A tap skips the 3 s wait.
		TestGame.Tap( 240, 500 );
		// The tap switches to STAGE_CHANGE at once, without waiting out the 3 s.
		Assert.Equal( GameController.STATE.STAGE_CHANGE, TestGame.State );
		Assert.True( TestGame.WaitFor( () => TestGame.State == GameController.STATE.PLAYING_IDLE, 5f ) );
		StageControll stage = Game.GetNowStage();
		Assert.Equal( "Stage2", stage.name );
		Assert.Contains( "sound: play GAME_01 loop", TestGame.Since( mark ) );
		// Stage 2's clear line sits at 380 plus HeightOffset.
		Assert.Equal( 380f + StageControll.HeightOffset, stage.transform.FindChild( "ClearLine" ).localPosition.y );
		Assert.Equal( 0f, Game.GetCameraHeight() );
		Assert.Empty( Game.GetAnimalList() );
		// Stage 2's tray, read by slot from 0 to 4, as kind numbers.
		Assert.Equal( new[] { 4, 0, 5, 3, 2 }, TestGame.Tray().OrderBy( a => a.GetStackIndex() ).Select( a => (int)a.GetKind() ) );
		// The clear is added to the total, taking it from 9 to 10.
		Assert.Equal( 10, CustomSaveData.save_field.totalHighScore );
		Assert.Equal( new[] { "unlockAchievement(YOUR_ACHIEVEMENT_ID_10)" }, Unlocked() );
		Assert.DoesNotContain( Host.Log, l => l.StartsWith( "error:" ) );
	}

	[Fact]
	public void AfterTheLastStageTheResultIsStageClear()
	{
		TestGame.Boot();
		// The game's stages, cut to the first four in memory: the last of them comes back to Stage1.
		Host.SetField( Game.CharaList, "m_Param", Game.CharaList.Param.Take( 4 ).ToArray() );
		TestGame.StartGame();
		for( int stage = 0; stage < 4; stage++ )
		{
			// Before each clear, StageClearCount equals the loop index, running from 0 to 3.
			Assert.Equal( stage, GameController.StageClearCount );
			TestGame.ClearStage();
		}
		Assert.Equal( GameController.STATE.RESULT, TestGame.State );
		// The result after the last stage is not a game over, and the stage goes back to Stage1.
		Assert.False( GameController.GameOverFlag );
		Assert.Equal( "Stage1", Game.GetNowStage().name );
		string[] bgm = Host.Log.Where( l => l.StartsWith( "sound: play GAME_0" ) ).ToArray();
		// Substring(12, 7) cuts GAME_0n out of a line, since the "sound: play " prefix is 12
		// characters; there is one track for each stage, and GAME_00 returns when Stage1 comes
		// back.
		Assert.Equal( new[] { "GAME_00", "GAME_01", "GAME_02", "GAME_00" }, bgm.Select( l => l.Substring( 12, 7 ) ) );
		Assert.Contains( "text: \"Stage Clear!\" at (240, 740)", Host.Log );
		Assert.Contains( "text: \"4 stages\" at (240, 680)", Host.Log );
		// Below a score of 5 the store review is not asked for.
		Assert.DoesNotContain( Host.Log, l => l.Contains( "goReview" ) );
	}

	[Fact]
	public void CountdownStopsWhenNoPieceStaysOnTheLine()
	{
		TestGame.Boot();
		TestGame.StartGame();
		TestGame.DropToCountdown();
		Host.Step();
		int mark = Host.Log.Count, animals = Game.GetAnimalList().Count;
		TestGame.Run( "wait 1" );
		// The clear line is raised by 400 after one second of countdown, so no piece reaches it;
		// within 0.2 s play is idle again, and Count2 never appears.
		Game.GetNowStage().transform.FindChild( "ClearLine" ).localPosition += Vector3.up * 400;
		Assert.True( TestGame.WaitFor( () => TestGame.State == GameController.STATE.PLAYING_IDLE, 0.2f ) );
		Assert.Null( GameObject.Find( "Game/GameUIFront/Count2 (rank_01)" ) );

		// The monkey gives up and leaves without the banana; play goes on.
		TestGame.Run( "wait 5" );
		Assert.Equal( GameController.STATE.PLAYING_IDLE, TestGame.State );
		// After 5 s the monkey's animation flag is off and its object is gone from Stage1.
		Assert.False( Game.GetNowStage().IsMonkeyAnimFlag() );
		Assert.Null( GameObject.Find( "Game/Stage/Ground/Stage1/Monkey" ) );
		Assert.DoesNotContain( "sound: play BANANA_GET", TestGame.Since( mark ) );
		// Play still works after the stopped countdown: a drop lands and the animal list grows by
		// one.
		TestGame.Drop( TestGame.Tray()[ 0 ].GetStackIndex(), 240, 380 );
		Assert.True( TestGame.WaitFor( () => TestGame.State == GameController.STATE.PLAYING_IDLE, 3f ) );
		Assert.Equal( animals + 1, Game.GetAnimalList().Count );
	}

	[Fact]
	public void ClearAchievementsUnlockAtTheirTotalsWhileSignedIn()
	{
		TestGame.Boot();
		TestGame.SignIn();
		// The top tier sends every lower one along; past the cap (501) the total stays.
		string[] all = new[] { 300, 200, 100, 50, 10 }.Select( i => "unlockAchievement(YOUR_ACHIEVEMENT_ID_" + i + ")" ).ToArray();
		// At 299 the total reaches 300 and every tier from 300 down is sent; at 501 the total
		// stays 501 and all five are still sent.
		foreach( var (before, after) in new[] { ( 299, 300 ), ( 501, 501 ) } )
		{
			// Each case calls GameClear, sets the total, and clears the call log, so only this
			// check's unlocks are counted.
			Game.GameClear();
			CustomSaveData.save_field.totalHighScore = before;
			GooglePlusNative.Calls.Clear();
			Game.CheckGameClear();
			Assert.Equal( after, CustomSaveData.save_field.totalHighScore );
			Assert.Equal( all, Unlocked() );
		}

		// Signed out: counted, nothing unlocked.
		GooglePlusNative.SignedIn = false;
		Game.GameClear();
		CustomSaveData.save_field.totalHighScore = 299;
		GooglePlusNative.Calls.Clear();
		Game.CheckGameClear();
		Assert.Equal( 300, CustomSaveData.save_field.totalHighScore );
		Assert.Empty( Unlocked() );
	}
}
