// The start: plays Unity's part for the game. Builds the scene, boots it, then runs the device's
// input from standard input, one command a line (see Player.Usage).
using System;
using System.Globalization;
using System.IO;
using UnityEngine;

public static class Player
{
	public const string Usage = "usage: down X Y | move X Y | up | key NAME | wait S | background | foreground | quit";

	//! Where the data files are copied next to the program.
	public static string DataDir { get { return Path.Combine( AppContext.BaseDirectory, "Data" ); } }

	static RankingServer s_Server;
	static bool s_Quit;

	//! Fresh scene on the given save file; apiUrl null starts the ranking stand-in on a free port.
	public static void Boot( string prefsPath, string apiUrl, string dataDir )
	{
		Host.Reset();
		s_Quit = false;
		// The game's statics start as in a new process.
		GameController.Pause = false;
		GameController.GameCount = 0;
		GameController.RankingFlag = false;
		App.Ranking.IsSendSuccess = false;
		Host.PlayerPrefsPath = prefsPath;
		if( apiUrl == null )
		{
			if( s_Server == null ) s_Server = RankingServer.Start( 0 );
			apiUrl = s_Server.Url;
		}
		Property.ApiUrl = apiUrl;
		GameScene.Build( dataDir );
		Host.Step( 10 );
	}

	//! Runs one command line (each runs at least one frame); false once the app has quit.
	public static bool Execute( string line )
	{
		string[] a = line.Trim().Split( (char[])null, StringSplitOptions.RemoveEmptyEntries );
		if( a.Length == 0 ) return true;
		float x, y;
		KeyCode key;
		switch( a[ 0 ] )
		{
		case "down":
		case "move":
			if( a.Length != 3 || !Num( a[ 1 ], out x ) || !Num( a[ 2 ], out y ) ) break;
			if( a[ 0 ] == "down" ) Host.TouchDown( x, y ); else Host.TouchMove( x, y );
			return Frames( 1 );
		case "up":
			Host.TouchUp();
			return Frames( 1 );
		case "key":
			if( a.Length != 2 || !Enum.TryParse( a[ 1 ], true, out key ) ) break;
			Host.KeyPress( key );
			return Frames( 2 );
		case "wait":
			if( a.Length != 2 || !Num( a[ 1 ], out x ) ) break;
			return Frames( Math.Max( 1, (int)Math.Round( x * 60 ) ) );
		case "background":
		case "foreground":
			Host.ApplicationPause( a[ 0 ] == "background" );
			return Frames( 1 );
		case "quit":
			Quit();
			return false;
		}
		Host.Print( Usage );
		return true;
	}

	static bool Num( string s, out float v )
	{
		return float.TryParse( s, NumberStyles.Float, CultureInfo.InvariantCulture, out v );
	}

	static bool Frames( int n )
	{
		for( int i = 0; i < n && !Host.QuitRequested; i++ ) Host.Step();
		return !Host.QuitRequested;
	}

	//! OnApplicationQuit (unless the game quit itself) and the ranking stand-in stops.
	public static void Quit()
	{
		if( s_Quit ) return;
		s_Quit = true;
		if( !Host.QuitRequested ) Host.ApplicationQuit();
		if( s_Server != null ) s_Server.Stop();
		s_Server = null;
	}

	public static int Main( string[] args )
	{
		string prefs = "playerprefs.txt", api = null;
		bool fresh = false;
		for( int i = 0; i < args.Length; i++ )
		{
			if( args[ i ] == "--prefs" && i + 1 < args.Length ) prefs = args[ ++i ];
			else if( args[ i ] == "--api-url" && i + 1 < args.Length ) api = args[ ++i ];
			else if( args[ i ] == "--fresh" ) fresh = true;
			else { Console.Error.WriteLine( "usage: player [--prefs PATH] [--fresh] [--api-url URL]" ); return 2; }
		}
		if( fresh && File.Exists( prefs ) ) File.Delete( prefs );
		Boot( prefs, api, DataDir );
		string line;
		while( ( line = Console.ReadLine() ) != null )
		{
			if( !Execute( line ) ) break;
		}
		Quit();
		return 0;
	}
}
