// Drag and drop, a refused drop, game over and result, and the rules they rest on.
using System.Linq;
using UnityEngine;
using Xunit;
using S = GameController.STATE;

public class PlayTests
{
	static GameController Gc { get { return GameController.Instance; } }

	//! Drops slot at (x, y) and runs until the piece rests and the tray is idle again.
	static void DropAndRest( int slot, float x, float y )
	{
		TestGame.Drop( slot, x, y );
		Assert.True( TestGame.WaitFor( () => TestGame.State == S.PLAYING_IDLE && Gc.CheckStillness() ) );
	}

	[Fact]
	public void DraggedIconDropsLandsAndTheTrayRefillsItsSlot()
	{
		TestGame.Boot();
		TestGame.StartGame();
		int mark = Host.Log.Count;
		ExAnimalBase icon = TestGame.Tray().Single( a => a.GetStackIndex() == 2 );
		TestGame.Run( "down 235 37", "move 240 300", "wait 0.2" );
		Assert.Equal( S.PLAYING_DRAG, TestGame.State );
		Assert.Equal( new Vector3( 0, 44, ExAnimalBase.IconSelectDepth ), icon.GetPosition() );
		Assert.Equal( icon.GetKind(), Gc.GetTestAnimal().GetKind() );
		Assert.True( Gc.GetTestAnimal().gameObject.activeSelf );
		TestGame.Run( "move 240 380", "wait 0.1", "up", "wait 0.1" );
		Assert.True( TestGame.WaitFor( () => icon.IsStillness() && TestGame.State == S.PLAYING_IDLE ) );
		string[] sounds = TestGame.Since( mark ).Where( l => l.StartsWith( "sound: play" ) ).ToArray();
		Assert.Equal( new[] { "sound: play OK", "sound: play FALL", "sound: play LAND" }, sounds );
		// GetNewAnimalNumber: the refill takes the freed slot 2; the next id of stage 0 is ANIMAL_4.
		ExAnimalBase[] tray = TestGame.Tray();
		Assert.Equal( new[] { 0, 1, 2, 3, 4 }, tray.Select( a => a.GetStackIndex() ).OrderBy( i => i ) );
		Assert.Equal( ExAnimalBase.KIND.ANIMAL_4, tray.Single( a => a.GetStackIndex() == 2 ).GetKind() );
		// The camera rises once the stack top is above 40% of the screen.
		Assert.Equal( 0f, Gc.GetCameraHeight() );
		DropAndRest( 0, 240, 380 );
		DropAndRest( 1, 240, 380 );
		Assert.True( Gc.GetCameraHeight() > 0f );
	}

	//! Drags slot to (x, y), holds there, returns the icon's colour, then releases.
	static Color Hold( int slot, float x, float y )
	{
		TestGame.Run( $"down {87 + 74 * slot} 37", $"move {x} {y}", "wait 0.3" );
		Color c = Gc.GetTargetAnimal().GetComponent<exSprite>().color;
		TestGame.Run( "up", "wait 0.1" );
		return c;
	}

	[Fact]
	public void DropIsRefusedWhereTheGhostTouchesTheTreeOrARestingPieceOrIsTooLow()
	{
		TestGame.Boot();
		TestGame.StartGame();
		ExAnimalBase icon = TestGame.Tray().Single( a => a.GetStackIndex() == 1 );
		System.Action<float, float> refused = ( x, y ) =>
		{
			int mark = Host.Log.Count;
			Assert.Equal( ExAnimalBase.SetDisableColor, Hold( 1, x, y ) );
			Assert.Contains( "sound: play FAILED", TestGame.Since( mark ) );
			Assert.Equal( S.PLAYING_IDLE, TestGame.State );
			Assert.Equal( 5, TestGame.Tray().Length );
		};
		refused( 240, 56 );
		Assert.Equal( ExAnimalBase.STATE.ICON_STACK, icon.m_State );
		Assert.Equal( new Vector3( -79, -363, ExAnimalBase.IconDepth ), icon.GetPosition() );
		Assert.Equal( ExAnimalBase.SetEnableColor, icon.GetComponent<exSprite>().color );
		DropAndRest( 0, 240, 380 );
		refused( 240, 136 );
		refused( 420, 30 );
		// Free air above the stack: the icon stays white and the piece drops.
		Assert.Equal( ExAnimalBase.SetEnableColor, Hold( 1, 240, 380 ) );
		Assert.Equal( ExAnimalBase.STATE.FALL, icon.m_State );
	}

	[Fact]
	public void PieceOffTheTreeEndsTheGameWithTheResult()
	{
		TestGame.Boot();
		TestGame.StartGame();
		int mark = Host.Log.Count;
		TestGame.Drop( 0, 420, 380 );
		Assert.True( TestGame.WaitFor( () => Host.Log.Contains( "sound: play RESULT_BGM loop" ) ) );
		TestGame.Run( "wait 2" );
		Assert.Equal( S.RESULT, TestGame.State );
		Assert.True( GameController.GameOverFlag );
		string[] lines = TestGame.Since( mark );
		Assert.True( System.Array.IndexOf( lines, "sound: play RESULT" ) < System.Array.IndexOf( lines, "sound: play RESULT_BGM loop" ) );
		Assert.Contains( "android: jp.brarovik.services.common.NativeCommon.trackPageView(/S/0)", lines );
		foreach( string t in new[] { "Game Over", "0 stage", "Seedling" } ) Assert.Contains( lines, l => l.StartsWith( $"text: \"{t}\"" ) );
		// No stray landing: the lost piece falls past the tray icons without touching them.
		Assert.DoesNotContain( "sound: play LAND", lines );
		// A score equal to the high score (0) is no new high score.
		Assert.DoesNotContain( lines, l => l.StartsWith( "text: \"NEW!\"" ) );
		Assert.DoesNotContain( lines, l => l.Contains( "goReview" ) || l.StartsWith( "error:" ) );
		Assert.Contains( "9999_resultCount\ti\t1", System.IO.File.ReadAllLines( TestGame.Prefs ) );
	}

	[Fact]
	public void EmptyTrayWithEveryPieceStillEndsTheGame()
	{
		TestGame.Boot();
		Gc.CharaList.Param[ 0 ].IdList.RemoveRange( 1, Gc.CharaList.Param[ 0 ].IdList.Count - 1 );
		TestGame.StartGame();
		Assert.Single( TestGame.Tray() );
		TestGame.Drop( 0, 240, 380 );
		Assert.True( TestGame.WaitFor( () => TestGame.State == S.RESULT ) );
		Assert.True( Gc.CheckStillness() );
		Assert.True( GameController.GameOverFlag );
	}

	[Fact]
	public void ClassNameFallsBackToTheLastAboveEveryThreshold()
	{
		TestGame.Boot();
		Assert.Equal( "Living Legend", Gc.GetClassList( 31 ) );
	}

	[Fact]
	public void FiveClearsThenALostPieceAskForReviewOnceAndUnlockTheHighScore()
	{
		TestGame.Boot();
		TestGame.SignIn();
		TestGame.StartGame();
		for( int i = 0; i < 5; i++ ) TestGame.ClearStage();
		int mark = Host.Log.Count;
		TestGame.GameOver();
		string[] lines = TestGame.Since( mark );
		Assert.Contains( lines, l => l.StartsWith( "text: \"5 stages\"" ) );
		Assert.Contains( lines, l => l.StartsWith( "text: \"NEW!\"" ) );
		Assert.Single( lines, l => l.Contains( "goReview" ) );
		Assert.Contains( "unlockAchievement(ACHIEVEMENT_ID_HIGH_SCORE_5)", GooglePlusNative.Calls );
		Assert.Equal( 5, CustomSaveData.save_field.highScore );
		Assert.Equal( 5, CustomSaveData.save_field.localHighScore );

		// A lower score: no review prompt again, no NEW, both high scores kept.
		TestGame.Tap( 130, 340 );
		Assert.True( TestGame.WaitFor( () => TestGame.State == S.PLAYING_IDLE ) );
		mark = Host.Log.Count;
		TestGame.GameOver();
		Assert.DoesNotContain( TestGame.Since( mark ), l => l.Contains( "goReview" ) );
		Assert.DoesNotContain( TestGame.Since( mark ), l => l.StartsWith( "text: \"NEW!\"" ) );
		Assert.Equal( 5, CustomSaveData.save_field.highScore );
		Assert.Equal( 5, CustomSaveData.save_field.localHighScore );
	}
}
