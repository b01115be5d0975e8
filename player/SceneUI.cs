// Builds the UI part of the scene as the scene file would hold it: the "UI" root (UIManager and its
// orthographic camera, far from the game world), the title, pause and result screens with their
// labels and buttons, and the wiring of the in-game pause button to GameUI.PressPause.
using System.IO;
using UnityEngine;

public static class SceneUI
{
	// Screen layout: local (x, y) on the UI root is screen pixel (Screen.width/2 + x*k, Screen.height/2 + y*k),
	// k = Screen.height / 800 (480x800: pixel = (240 + x, 400 + y)).
	public static void Build( string dataDir )
	{
		GameObject root = new GameObject( "UI" );
		root.transform.position = new Vector3( 10000f, 0f, -100f );
		Camera cam = root.AddComponent<Camera>();
		cam.orthographic = true;
		cam.orthographicSize = 400f;

		UIManager ui = root.AddComponent<UIManager>();
		Host.SetField( ui, "m_GameMessage", Table( dataDir, "Game_msg" ) );
		Host.SetField( ui, "m_CommonMessage", Table( dataDir, "Common_msg" ) );

		TitleScreen title = MakeScreen<TitleScreen>( root, ui, "m_TitleScreen" );
		Label( title, "m_TitleLabel", 0, 200 );
		Button( title, "m_StartButton", 0, -150 );

		PauseMenu pause = MakeScreen<PauseMenu>( root, ui, "m_PauseMenu" );
		Label( pause, "m_TitleLabel", 0, 300 );
		Button( pause, "m_ResumeButton", 0, 150 );
		Button( pause, "m_RetryButton", 0, 60 );
		Button( pause, "m_TitleButton", 0, -30 );
		Label( pause, "m_ShareLabel", 0, -130 );
		ShareButtons( pause, -200 );

		ResultScreen result = MakeScreen<ResultScreen>( root, ui, "m_ResultScreen" );
		Label( result, "m_TitleLabel", 0, 340 );
		Label( result, "m_ScoreLabel", 0, 280 );
		Label( result, "m_NewLabel", 150, 280 );
		Label( result, "m_ClassLabel", 0, 230 );
		TextMesh[] rows = new TextMesh[ 5 ];
		for( int i = 0; i < rows.Length; i++ ) rows[ i ] = Label( result, null, 0, 170 - 30 * i );
		Host.SetField( result, "m_RankingLabels", rows );
		Label( result, "m_BestLabel", 0, 10 );
		Button( result, "m_RetryButton", -110, -60 );
		Button( result, "m_TitleButton", 110, -60 );
		Button( result, "m_RankingButton", -110, -130 );
		Button( result, "m_AchievementButton", 110, -130 );
		ShareButtons( result, -230 );

		// In-game pause button (the game scene's Game/GameUIFront/Pause, seen by GameUIFrontCamera).
		GameObject game = GameObject.Find( "Game" );
		GameUI gameUI = game.GetComponent<GameUI>();
		if( gameUI == null ) gameUI = game.AddComponent<GameUI>();
		Host.SetField( ui, "m_GameUI", gameUI );
		GameObject pauseObj = GameObject.Find( "Game/GameUIFront/Pause" );
		if( pauseObj.GetComponent<BoxCollider>() == null ) pauseObj.AddComponent<BoxCollider>().size = new Vector3( 64f, 64f, 10f );
		EX2D_Button pauseButton = pauseObj.GetComponent<EX2D_Button>();
		if( pauseButton == null ) pauseButton = pauseObj.AddComponent<EX2D_Button>();
		Host.SetField( pauseButton, "m_Camera", GameController.Instance.GameUIFrontCamera );
		pauseButton.OnButtonPressed = b => gameUI.PressPause();

		title.Open();
	}

	// The message table for the current language (English when there is no file for it).
	static TextAsset Table( string dataDir, string kind )
	{
		string path = Path.Combine( dataDir, kind + "." + Property.language + ".txt" );
		if( !File.Exists( path ) ) path = Path.Combine( dataDir, kind + ".English.txt" );
		return new TextAsset( Path.GetFileNameWithoutExtension( path ), File.ReadAllText( path ) );
	}

	// A screen object under the root, inactive until opened (its Awake runs on the first Open).
	static T MakeScreen<T>( GameObject root, UIManager ui, string field ) where T : EX2D_GUIController
	{
		GameObject go = Child( root.transform, typeof( T ).Name, 0, 0 );
		go.SetActive( false );
		T screen = go.AddComponent<T>();
		Host.SetField( ui, field, screen );
		return screen;
	}

	static GameObject Child( Transform parent, string name, float x, float y )
	{
		GameObject go = new GameObject( name );
		go.transform.parent = parent;
		go.transform.localPosition = new Vector3( x, y, parent.parent == null ? 100f : 0f );
		return go;
	}

	static TextMesh Label( Component owner, string field, float x, float y )
	{
		TextMesh tm = Child( owner.transform, field == null ? "Row" : field.Substring( 2 ), x, y ).AddComponent<TextMesh>();
		if( field != null ) Host.SetField( owner, field, tm );
		return tm;
	}

	static void Button( Component screen, string field, float x, float y )
	{
		GameObject go = Child( screen.transform, field.Substring( 2 ), x, y );
		go.AddComponent<BoxCollider>().size = new Vector3( 200f, 60f, 10f );
		EX2D_Button btn = go.AddComponent<EX2D_Button>();
		Label( btn, "m_Label", 0, 0 );
		Host.SetField( screen, field, btn );
	}

	static void ShareButtons( Component screen, float y )
	{
		Button( screen, "m_TwitterButton", -110, y );
		Button( screen, "m_LineButton", 110, y );
		Button( screen, "m_GooglePlusButton", -110, y - 80 );
		Button( screen, "m_FacebookButton", 110, y - 80 );
	}
}
