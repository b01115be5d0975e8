// Share, ranking, Google Play and the app lifecycle, through the player's scene and loop.
using System.Linq;
using UnityEngine;
using Xunit;

public class ServiceTests
{
	/// <summary>
	/// The prefix of every logged native call; expected lines are built by appending the method
	/// name and its arguments.
	/// </summary>
	const string N = "android: jp.brarovik.services.common.NativeCommon.";
	/// <summary>
	/// The app address that each share message is expected to carry.
	/// </summary>
	const string Url = "http://127.0.0.1/app";
	static CustomSaveData.SaveField Data { get { return CustomSaveData.save_field; } }

	/// <summary>
	/// Taps the result screen's retry button and waits until the new game is idle.
	/// </summary>
	static void Retry()
	{
		TestGame.Tap( 130, 340 );
		Assert.True( TestGame.WaitFor( () => TestGame.State == GameController.STATE.PLAYING_IDLE ) );
	}

	/// <summary>
	/// Returns only the share calls logged since mark, in the order they were made.
	/// </summary>
	static string[] Shares( int mark ) { return TestGame.Since( mark ).Where( l => l.StartsWith( N + "share" ) ).ToArray(); }

	/// <summary>
	/// Reads the sign-in flag from prefs under the save-version key prefix; it is 0 when the flag
	/// was never set.
	/// </summary>
	static int GpLogined { get { return PlayerPrefs.GetInt( Property.SaveVersion() + "GP_LOGINED", 0 ); } }

	[Fact]
	public void ShareButtonsHandTheGameAndResultMessagesToNative()
	{
		TestGame.Boot();
		TestGame.StartGame();
		TestGame.Tap( 440, 760 );
		int mark = Host.Log.Count;
		// Four share buttons on the pause menu; the order of the taps gives the order of the
		// expected calls.
		foreach( float[] p in new[] { new[] { 130f, 200 }, new[] { 350f, 200 }, new[] { 130f, 120 }, new[] { 350f, 120 } } ) TestGame.Tap( p[ 0 ], p[ 1 ] );
		string game = "Stack the animals up to the banana! ";
		// One call adds an escaped newline and a hashtag after the address, and one takes title,
		// address, then message; the other two take message then address.
		Assert.Equal( new[] { N + "shareTwitter(" + game + Url + "\\n#AnimalTower)", N + "shareLine(" + game + Url + ")",
			N + "shareGooglePlus(" + game + Url + ")", N + "shareFacebook(Animal Tower, " + Url + ", " + game + ")" }, Shares( mark ) );

		// Back resumes play, so the game over can be reached from the game.
		TestGame.Tap( 240, 550 );
		TestGame.GameOver();
		mark = Host.Log.Count;
		foreach( float[] p in new[] { new[] { 130f, 170 }, new[] { 350f, 170 }, new[] { 130f, 100 }, new[] { 350f, 100 } } ) TestGame.Tap( p[ 0 ], p[ 1 ] );
		// The result message carries the stage count, 0 here, and the rank for that score.
		string result = "I stacked 0 stage and earned the rank Seedling! ";
		Assert.Equal( new[] { N + "shareTwitter(" + result + Url + "\\n#AnimalTower)", N + "shareLine(" + result + Url + ")",
			N + "shareGooglePlus(" + result + Url + ")", N + "shareFacebook(Animal Tower, " + Url + ", " + result + ")" }, Shares( mark ) );
	}

	[Fact]
	public void RankingSendsTheLocalHighScoreShowsTheRowsAndResetsItOnLeaving()
	{
		// A release build sends to the production address, over TLS.
		Assert.StartsWith( "https://", Property.PRODUCTION_API_URL );
		using( RankingServer server = RankingServer.Start( 0 ) )
		{
			TestGame.Boot( apiUrl: server.Url );
			// Both high scores are set to 3, so the game over's score of 0 changes neither of them
			// and 3 is the score sent.
			Data.highScore = Data.localHighScore = 3;
			TestGame.StartGame();
			TestGame.GameOver();
			// (130, 270) on the result screen is the ranking button; with the server answering,
			// the rank row and the best row are printed.
			TestGame.Tap( 130, 270 );
			Assert.Contains( "text: \"1 player 3 stages\" at (240, 570)", Host.Log );
			Assert.Contains( "text: \"Best 3 stages\" at (240, 410)", Host.Log );
			Assert.True( App.Ranking.IsSendSuccess );
			Assert.True( GameController.RankingFlag );
			// Leaving the result after a successful send resets the local high score to 0, while
			// highScore stays 3.
			Retry();
			Assert.Equal( 0, Data.localHighScore );

			// The next result, not sent, keeps its own local high score.
			TestGame.ClearStage();
			TestGame.GameOver();
			TestGame.Tap( 350, 340 );
			Assert.True( TestGame.WaitFor( () => TestGame.State == GameController.STATE.WAIT ) );
			TestGame.Run( "quit" );
			TestGame.Boot( false, server.Url );
			Assert.Equal( 1, Data.localHighScore );
			Assert.Equal( 3, Data.highScore );
		}
	}

	[Fact]
	public void RankingWithTheServerDownShowsTheNetworkErrorAndResetsNothing()
	{
		// Starting a server and stopping it at once leaves an address on which nothing answers.
		RankingServer down = RankingServer.Start( 0 );
		down.Stop();
		TestGame.Boot( apiUrl: down.Url );
		Data.highScore = Data.localHighScore = 3;
		TestGame.StartGame();
		TestGame.GameOver();
		TestGame.Tap( 130, 270 );
		Assert.Contains( "text: \"Network Error\" at (240, 570)", Host.Log );
		// No Best row is printed and the send is not marked successful, so going back to the title
		// leaves the local high score at 3.
		Assert.DoesNotContain( Host.Log, l => l.Contains( "Best" ) );
		Assert.False( App.Ranking.IsSendSuccess );
		TestGame.Tap( 350, 340 );
		Assert.True( TestGame.WaitFor( () => TestGame.State == GameController.STATE.WAIT ) );
		Assert.Equal( 3, Data.localHighScore );
	}

	[Fact]
	public void AchievementsSignInThenShowAndTheSignInIsRedoneAtNextStart()
	{
		TestGame.Boot();
		// resultCount 9 makes this game over the tenth result, which reaches the play-count-10
		// achievement.
		Data.resultCount = 9;
		TestGame.StartGame();
		TestGame.GameOver();
		// Signed out: the result's unlock does not reach the service.
		Assert.Equal( new[] { "isSignedIn()" }, GooglePlusNative.Calls );
		TestGame.Tap( 350, 270 );
		// Skip(1) drops the result's sign-in check; the achievements button then checks, logs in,
		// checks again and shows, and stores the flag as 1.
		Assert.Equal( new[] { "isSignedIn()", "login()", "isSignedIn()", "showAchievements()" }, GooglePlusNative.Calls.Skip( 1 ) );
		Assert.Equal( 1, GpLogined );

		// Signed in: every unlock is sent, only the first is tracked.
		Retry();
		TestGame.GameOver();
		Retry();
		TestGame.GameOver();
		// Both later results call unlock, yet the achievement page view is logged only once.
		Assert.Equal( 2, GooglePlusNative.Calls.Count( c => c == "unlockAchievement(ACHIEVEMENT_ID_PLAY_COUNT_10)" ) );
		Assert.Single( Host.Log, N + "trackPageView(/Achieve/ACHIEVEMENT_ID_PLAY_COUNT_10)" );

		TestGame.Run( "quit" );
		// After quitting, a boot on the same save file finds the flag set and logs in by itself.
		TestGame.Boot( false );
		Assert.Equal( new[] { "login()" }, GooglePlusNative.Calls );
		Assert.True( GooglePlusNative.SignedIn );
		Assert.Contains( N + "trackPageView(/GP IN)", Host.Log );
	}

	[Fact]
	public void FailedSignInIsForgottenAndShowsNothing()
	{
		// SignInFails makes logins fail; finally turns it off again so later tests can sign in.
		GooglePlusNative.SignInFails = true;
		try
		{
			TestGame.Boot();
			// The flag is set by hand so the next boot tries to log in; that login fails, the flag
			// drops to 0, and the boot after it makes no call at all.
			PlayerPrefs.SetInt( Property.SaveVersion() + "GP_LOGINED", 1 );
			TestGame.Run( "quit" );
			TestGame.Boot( false );
			Assert.Equal( new[] { "login()" }, GooglePlusNative.Calls );
			Assert.Equal( 0, GpLogined );
			TestGame.Run( "quit" );
			TestGame.Boot( false );
			Assert.Empty( GooglePlusNative.Calls );

			TestGame.StartGame();
			TestGame.GameOver();
			TestGame.Tap( 350, 270 );
			// The achievements button still tries to log in, but after the failure nothing is
			// shown and the flag stays 0.
			Assert.Equal( new[] { "isSignedIn()", "login()" }, GooglePlusNative.Calls );
			Assert.Equal( 0, GpLogined );
		}
		finally { GooglePlusNative.SignInFails = false; }
	}

	[Fact]
	public void BackFromBackgroundTracksCountsAndQuitCommits()
	{
		TestGame.Boot();
		TestGame.StartGame();
		TestGame.GameOver();
		TestGame.Tap( 130, 270 );
		int mark = Host.Log.Count;
		TestGame.Run( "background" );
		Assert.DoesNotContain( TestGame.Since( mark ), l => l.StartsWith( "android:" ) );
		TestGame.Run( "foreground" );
		// Coming back from background tracks the game count, /G/1, and the ranking flag, /R/True,
		// which comes from the ranking tap earlier.
		Assert.Equal( new[] { N + "trackPageView(/G/1)", N + "trackPageView(/R/True)" }, TestGame.Since( mark ).Where( l => l.StartsWith( "android:" ) ) );
		TestGame.Run( "quit" );
		// Quitting ends the log with the process-kill commit.
		Assert.Equal( N + "processKillCommit()", Host.Log.Last() );
	}
}
