// Pause and resume, retry, back to the title, through the player's scene and loop.
using System.Linq;
using UnityEngine;
using Xunit;
using S = GameController.STATE;

public class PauseTests
{
	/// <summary>
	/// Sorting the kind names makes two trays with the same kinds compare equal whatever slots they
	/// sit in.
	/// </summary>
	static string[] Kinds() { return TestGame.Tray().Select( a => a.GetKind().ToString() ).OrderBy( k => k ).ToArray(); }

	/// <summary>
	/// An animal counts as placed once it has left the tray, that is, once it is in any state other
	/// than ICON_STACK.
	/// </summary>
	static bool Placed( ExAnimalBase a ) { return a != null && a.m_State != ExAnimalBase.STATE.ICON_STACK; }

	[Fact]
	public void PauseStopsTimeAndResumeGoesBack()
	{
		TestGame.Boot();
		TestGame.StartGame();
		// The log index before the pause tap, so Since(mark) returns only the lines written from
		// the pause onward.
		int mark = Host.Log.Count;
		TestGame.Tap( 440, 760 );
		Assert.Equal( S.PAUSE, TestGame.State );
		Assert.Equal( new[] { "sound: play OK", "text: \"Pause\" at (240, 700)", "text: \"Back\" at (240, 550)" }, TestGame.Since( mark ).Take( 3 ) );
		// Time.time is taken here to show that the one-second wait leaves it unchanged while the
		// game is paused.
		float t = Time.time;
		// Time stands and the tray takes no drag while paused.
		TestGame.Drop( 1, 240, 380 );
		TestGame.Run( "wait 1" );
		Assert.Equal( t, Time.time );
		Assert.DoesNotContain( GameController.Instance.GetAnimalList(), Placed );
		TestGame.Tap( 240, 550 );
		Assert.Equal( S.PLAYING_IDLE, TestGame.State );
		// Back restores timeScale to 1, so Time.time moves on again.
		Assert.Equal( 1f, Time.timeScale );
		Assert.True( Time.time > t );

		// Escape pauses, and on the pause menu resumes as its Back does.
		TestGame.Run( "key Escape" );
		Assert.Equal( S.PAUSE, TestGame.State );
		TestGame.Run( "key Escape" );
		Assert.Equal( S.PLAYING_IDLE, TestGame.State );
		Assert.False( App.UI.PauseMenu.IsOpen );

		// In any other state pause and Escape do nothing: dragging, the result screen.
		TestGame.Run( "down 87 37", "move 240 280", "wait 0.1" );
		Assert.Equal( S.PLAYING_DRAG, TestGame.State );
		TestGame.Run( "key Escape" );
		Assert.Equal( S.PLAYING_DRAG, TestGame.State );
		Assert.Equal( 1f, Time.timeScale );
		// Releasing at (420, 380), off the tree, loses the piece, which ends the game and opens
		// the result screen.
		TestGame.Run( "move 420 380", "up" );
		Assert.True( TestGame.WaitFor( () => App.UI.ResultScreen.IsOpen ) );
		TestGame.Run( "key Escape" );
		// On the result screen the pause button's position no longer pauses: the state stays
		// RESULT and the pause menu stays shut.
		TestGame.Tap( 440, 760 );
		Assert.Equal( S.RESULT, TestGame.State );
		Assert.False( App.UI.PauseMenu.IsOpen );
		Assert.DoesNotContain( Host.Log, l => l.StartsWith( "error:" ) );
	}

	[Fact]
	public void RetryStartsAFreshGame()
	{
		TestGame.Boot();
		TestGame.StartGame();
		// The first tray's kinds; after a retry, a fresh game must deal the same set.
		string[] first = Kinds();
		// Retry from stage 2.
		TestGame.ClearStage();
		Assert.Equal( 1, GameController.StageClearCount );
		// After one clear the tray is stage 2's, so its kinds differ from the first tray's.
		Assert.NotEqual( first, Kinds() );
		TestGame.Tap( 440, 760 );
		int mark = Host.Log.Count;
		TestGame.Tap( 240, 460 );
		// The first sound after the retry tap must stop stage 2's music, GAME_01.
		Assert.Equal( "sound: stop GAME_01", TestGame.Since( mark ).First( l => l.StartsWith( "sound:" ) ) );
		// Retry runs through a fade, so the test waits for PLAYING_IDLE rather than checking it at
		// once.
		Assert.True( App.UI.IsFading );
		Assert.True( TestGame.WaitFor( () => TestGame.State == S.PLAYING_IDLE ) );
		Assert.Equal( first, Kinds() );
		Assert.Equal( 0, GameController.StageClearCount );
		Assert.DoesNotContain( GameController.Instance.GetAnimalList(), Placed );
		Assert.Equal( 0, GameController.GetScore() );
		Assert.Equal( 1f, Time.timeScale );

		// From the result screen.
		TestGame.GameOver();
		// (130, 340) is the retry button on the result screen, the same tap the ServiceTests Retry
		// helper uses.
		TestGame.Tap( 130, 340 );
		Assert.True( TestGame.WaitFor( () => TestGame.State == S.PLAYING_IDLE ) );
		Assert.Equal( first, Kinds() );
		Assert.False( App.UI.ResultScreen.IsOpen );
		Assert.DoesNotContain( Host.Log, l => l.StartsWith( "error:" ) );
	}

	[Fact]
	public void TitleGoesBackAndStartPlaysAgain()
	{
		TestGame.Boot();
		TestGame.StartGame();
		TestGame.Tap( 440, 760 );
		int mark = Host.Log.Count;
		// The pause menu's title button, after its fade, prints the title's Start again and turns
		// ads back on through the native call.
		TestGame.Tap( 240, 370 );
		Assert.True( TestGame.WaitFor( () => !App.UI.IsFading ) );
		string[] seen = TestGame.Since( mark );
		Assert.Contains( "android: jp.brarovik.services.common.NativeCommon.enableAds(true)", seen );
		Assert.Contains( "text: \"Start\" at (240, 250)", seen );
		Assert.Equal( S.WAIT, TestGame.State );
		Assert.Equal( 1f, Time.timeScale );
		TestGame.StartGame();

		// From the result screen.
		TestGame.GameOver();
		// (350, 340) on the result screen leads back to the title; the game's animals are cleared,
		// and the next start deals a full tray of five.
		TestGame.Tap( 350, 340 );
		Assert.True( TestGame.WaitFor( () => App.UI.TitleScreen.IsOpen && !App.UI.IsFading ) );
		Assert.Equal( S.WAIT, TestGame.State );
		Assert.Empty( GameController.Instance.GetAnimalList() );
		TestGame.StartGame();
		Assert.Equal( 5, TestGame.Tray().Length );
		Assert.DoesNotContain( Host.Log, l => l.StartsWith( "error:" ) );
	}
}
