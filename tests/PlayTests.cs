// J3 drag and drop, J4 refused drop, J6 game over and result, and the rules they rest on.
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
	public void DropWhereTheGhostTouchesTheTreeIsRefused()
	{
		TestGame.Boot();
		TestGame.StartGame();
		ExAnimalBase icon = TestGame.Tray().Single( a => a.GetStackIndex() == 1 );
		int mark = Host.Log.Count;
		Assert.Equal( ExAnimalBase.SetDisableColor, Hold( 1, 240, 56 ) );
		Assert.Contains( "sound: play FAILED", TestGame.Since( mark ) );
		Assert.Equal( S.PLAYING_IDLE, TestGame.State );
		Assert.Equal( ExAnimalBase.STATE.ICON_STACK, icon.m_State );
		Assert.Equal( new Vector3( -79, -363, ExAnimalBase.IconDepth ), icon.GetPosition() );
		Assert.Equal( ExAnimalBase.SetEnableColor, icon.GetComponent<exSprite>().color );
		Assert.Equal( 5, TestGame.Tray().Length );
	}

	[Fact]
	public void DropIsRefusedOnARestingPieceOrTooLow()
	{
		TestGame.Boot();
		TestGame.StartGame();
		DropAndRest( 0, 240, 380 );
		foreach( Vector2 p in new[] { new Vector2( 240, 136 ), new Vector2( 420, 30 ) } )
		{
			int mark = Host.Log.Count;
			Assert.Equal( ExAnimalBase.SetDisableColor, Hold( 1, p.x, p.y ) );
			Assert.Contains( "sound: play FAILED", TestGame.Since( mark ) );
			Assert.Equal( S.PLAYING_IDLE, TestGame.State );
			Assert.Equal( 5, TestGame.Tray().Length );
		}
		// Free air above the stack: the icon stays white and the piece drops.
		ExAnimalBase icon = TestGame.Tray().Single( a => a.GetStackIndex() == 1 );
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
	public void ClassNamesFollowTheScoreThresholdsAndFallBackToTheLast()
	{
		TestGame.Boot();
		Assert.Equal( new[] { "Seedling", "Sprout", "Twig", "Branch", "Branch" }, new[] { 0, 1, 3, 4, 9 }.Select( Gc.GetClassList ) );
	}

	[Fact]
	public void ResultKeepsHighScoresMarksNewOnlyWhenBeatenAndAsksForReviewOnce()
	{
		TestGame.Boot();
		TestGame.StartGame();
		int mark = Host.Log.Count;
		System.Action<int, bool> result = ( score, over ) => { Host.SetField( Gc, "m_StageCount", score ); Gc.ApplyResult( over ); TestGame.Run( "wait 0.1" ); };
		result( 4, true );
		Assert.DoesNotContain( TestGame.Since( mark ), l => l.Contains( "goReview" ) );
		result( 5, true );
		Assert.Single( TestGame.Since( mark ), l => l.Contains( "goReview" ) );
		Assert.Contains( TestGame.Since( mark ), l => l.StartsWith( "text: \"NEW!\"" ) );
		Assert.Equal( 5, CustomSaveData.save_field.highScore );
		Assert.Equal( 5, CustomSaveData.save_field.localHighScore );
		// Equal score: no review prompt again, no NEW.
		mark = Host.Log.Count;
		result( 5, true );
		Assert.DoesNotContain( TestGame.Since( mark ), l => l.Contains( "goReview" ) );
		Assert.Contains( "text: hidden \"NEW!\"", TestGame.Since( mark ) );
		// After a ranking send reset the local high score follows the next score alone.
		CustomSaveData.save_field.localHighScore = 0;
		mark = Host.Log.Count;
		result( 3, false );
		Assert.Equal( 5, CustomSaveData.save_field.highScore );
		Assert.Equal( 3, CustomSaveData.save_field.localHighScore );
		Assert.Contains( TestGame.Since( mark ), l => l.StartsWith( "text: \"Twig\"" ) );
		Assert.DoesNotContain( TestGame.Since( mark ), l => l.StartsWith( "text: \"NEW!\"" ) );
		Assert.Equal( 4, CustomSaveData.save_field.resultCount );
	}
}
