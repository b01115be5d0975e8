// Test helper: boots the player's own scene on a fresh save file and drives it as a user would.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior( DisableTestParallelization = true )]

public static class TestGame
{
	//! A save file of this run's own, so that runs at the same time don't share one.
	public static readonly string Prefs = Path.Combine( Path.GetTempPath(), $"game-tests-prefs-{Environment.ProcessId}.txt" );

	static TestGame() { AppDomain.CurrentDomain.ProcessExit += ( s, e ) => File.Delete( Prefs ); }

	//! Boots a new game process; fresh deletes the save file first. Returns to the title screen (WAIT).
	public static void Boot( bool fresh = true, string apiUrl = null )
	{
		if( fresh && File.Exists( Prefs ) ) File.Delete( Prefs );
		Player.Boot( Prefs, apiUrl, Player.DataDir );
		Host.Quiet = true;
	}

	public static void Run( params string[] lines )
	{
		foreach( string l in lines ) Player.Execute( l );
	}

	public static void Tap( float x, float y ) { Run( $"down {x} {y}", "up", "wait 0.1" ); }

	//! Drags tray slot (0..4) to screen point (x, y) and releases it there.
	public static void Drop( int slot, float x, float y )
	{
		Run( $"down {87 + 74 * slot} 37", $"move {x} {y - 100}", $"move {x} {y}", "wait 0.1", "up", "wait 0.1" );
	}

	public static GameController.STATE State { get { return GameController.Instance.GetCurrentStateNo(); } }

	//! Runs frames until the condition holds (false after the given seconds).
	public static bool WaitFor( Func<bool> done, float seconds = 20f )
	{
		for( int i = 0; i < seconds * 60; i++ )
		{
			if( done() ) return true;
			Host.Step();
		}
		return done();
	}

	//! Title Start, then the game runs until PLAYING_IDLE.
	public static void StartGame()
	{
		Tap( 240, 250 );
		Assert.True( WaitFor( () => State == GameController.STATE.PLAYING_IDLE ), "game did not start" );
	}

	//! Drops tray pieces onto the stack until one rests on the clear line (CLEAR_COUNTDOWN).
	public static void DropToCountdown()
	{
		for( int n = 0; n < 12 && State != GameController.STATE.CLEAR_COUNTDOWN; n++ )
		{
			if( State == GameController.STATE.PLAYING_IDLE && Tray().Length > 0 ) Drop( Tray()[ 0 ].GetStackIndex(), 240, 380 );
			WaitFor( () => State == GameController.STATE.CLEAR_COUNTDOWN, 0.7f );
		}
		Assert.Equal( GameController.STATE.CLEAR_COUNTDOWN, State );
	}

	//! Drops to the countdown, then runs until the next stage is ready (or the result, after the last).
	public static void ClearStage()
	{
		DropToCountdown();
		Assert.True( WaitFor( () => State == GameController.STATE.PLAYING_IDLE || State == GameController.STATE.RESULT ) );
	}

	//! Signs in to Google Play; the stand-in answers on the next frame.
	public static void SignIn()
	{
		Singleton<GooglePlayGameService>.GetInstance().Login();
		Host.Step( 2 );
	}

	//! Loses the next piece off the tree: the game ends and the result screen opens.
	public static void GameOver()
	{
		Drop( Tray()[ 0 ].GetStackIndex(), 420, 380 );
		Assert.True( WaitFor( () => State == GameController.STATE.RESULT ) && WaitFor( () => App.UI.ResultScreen.IsOpen ), "no result" );
	}

	//! The animals waiting in the tray.
	public static ExAnimalBase[] Tray()
	{
		return GameObject.Find( "Game/Stage" ).GetComponentsInChildren<ExAnimalBase>().Where( a => a.m_State == ExAnimalBase.STATE.ICON_STACK ).ToArray();
	}

	//! Log lines printed since the given index.
	public static string[] Since( int mark ) { return Host.Log.Skip( mark ).ToArray(); }
}
