// Builds the game scene as the scene file would hold it: the project settings (layers, gravity),
// the objects GameController, Effect and StageControll find by path with their components, the
// animal prefabs and the data assets. Sprites are blank placeholders.
//
// Geometry (world units are pixels; the screen is 480x800, orthographic cameras of size 400):
// - GameCamera / GameUICamera at (0, 570 + camera height, -100): the game world y 170..970 at start.
// - GameUIFrontCamera at (0, 0, -100): the UI world, screen pixel (x + 240, y + 400). The tray slot i
//   is at world (-153 + 74 i, -363), screen (87 + 74 i, 37).
// - The Ground turns about its pivot (0, -GroundRadius); Stage1..3 sit at 0, 120 and 240 degrees
//   around it, so the stage at the top has its origin at world (0, 0): its tree top (the landing
//   surface, TreeWidth wide) at y = height + 60, its clear line at y = height + 300.
// - A touch backdrop on layer "Game" behind the play area gives the drop point (z +5; pieces live
//   at z -18..-8, so nothing touches it).
using System.IO;
using UnityEngine;

public static class GameScene
{
	public const float GroundRadius	= 2000f;
	public const float TreeWidth	= 180f;

	//! Width and height of the animals by KIND (ANIMAL_0..5).
	static readonly Vector2[] s_AnimalSize =
	{
		new Vector2( 140, 60 ), new Vector2( 80, 100 ), new Vector2( 120, 50 ),
		new Vector2( 100, 70 ), new Vector2( 130, 60 ), new Vector2( 90, 90 ),
	};

	public static void Build( string dataDir )
	{
		// Project settings
		string[] layers = new string[ 20 ];
		string[] first = { "Animal", "TestAnimal", "GameUIFront", "Game", "Ground" };
		first.CopyTo( layers, 0 );
		for( int i = 0; i < 15; i++ ) layers[ 5 + i ] = "Piece" + i.ToString( "D2" );
		Host.SetLayers( layers );
		// Layer collision matrix: the tray (GameUIFront) shares world space with the game but never touches it.
		for( int i = 0; i < layers.Length; i++ ) if( layers[ i ] != "GameUIFront" ) Physics.IgnoreLayerCollision( LayerMask.NameToLayer( "GameUIFront" ), 8 + i );
		Host.Gravity = new Vector3( 0f, -980f, 0f );

		// "Game" stays inactive while it is put together, so every Awake sees the whole scene.
		GameObject game = new GameObject( "Game" );
		game.SetActive( false );
		MakeCamera( game, "GameCamera", 570f ).tag = "MainCamera";
		MakeCamera( game, "GameUICamera", 570f );
		MakeCamera( game, "GameUIFrontCamera", 0f );
		BuildFront( Child( game, "GameUIFront", Vector3.zero ) );
		BuildStage( Child( game, "Stage", Vector3.zero ) );

		GameController gc = game.AddComponent<GameController>();
		game.AddComponent<GameUI>();
		gc.AnimalMaterial = new PhysicMaterial( "AnimalMaterial" );
		gc.AnimalPrefas = new GameObject[ s_AnimalSize.Length ];
		for( int i = 0; i < s_AnimalSize.Length; i++ ) gc.AnimalPrefas[ i ] = AnimalPrefab( i );
		Host.SetField( gc, "m_CharaList", Host.LoadJson<CharaList>( File.ReadAllText( Path.Combine( dataDir, "CharaList.json" ) ) ) );
		Host.SetField( gc, "m_ClassList", Host.LoadJson<ClassList>( File.ReadAllText( Path.Combine( dataDir, "ClassList.json" ) ) ) );
		game.SetActive( true );

		AndroidStandIns.Register();
		// The scene's sign-in service: redoes a remembered sign-in at start.
		new GameObject( "GooglePlayGameService" ).AddComponent<GooglePlayGameService>();
		SceneUI.Build( dataDir );
	}

	//! Game/GameUIFront: effects, tray dock, pause button, tutorial and the monkey that brings it.
	static void BuildFront( GameObject front )
	{
		front.AddComponent<Effect>();
		for( int i = 1; i <= 3; i++ ) Sprite( front, "Count" + i + " (rank_01)", new Vector3( 0, 100, -20 ), true );
		string[] banana = { "StringB", "StringA01", "StringN01", "StringA02", "StringN02", "StringA03" };
		for( int i = 0; i < banana.Length; i++ ) Sprite( front, banana[ i ], new Vector3( -150 + 60 * i, 150, -20 ), true );
		GameObject get = Child( front, "StringGET", new Vector3( 0, 60, -20 ) );
		Sprite( get, "StringG", new Vector3( -60, 0, 0 ), true );
		Sprite( get, "StringE", Vector3.zero, true );
		Sprite( get, "StringT", new Vector3( 60, 0, 0 ), true );
		for( int i = 1; i <= 5; i++ ) Sprite( front, "StringReady" + i, new Vector3( -180 + 60 * i, 50, -20 ), true );
		Sprite( front, "StringGoG", new Vector3( -40, 50, -20 ), true );
		Sprite( front, "StringGoO", new Vector3( 40, 50, -20 ), true );
		// Far in front (z -60) so its button collider (SceneUI adds it) meets no piece.
		Sprite( front, "Pause", new Vector3( 200, 360, -60 ), false );
		Sprite( front, "Dock", new Vector3( 0, -363, -5 ), false );
		Sprite( front, "Monkey", new Vector3( -340, -560, -15 ), false ).AddComponent<MonkeyMove>();
		GameObject tutorial = Sprite( front, "Tutorial", new Vector3( 0, 0, -30 ), false );
		Animation anim = tutorial.AddComponent<Animation>();
		anim.AddClip( new AnimationClip( "TutorialShowAnimation", 0.5f ), "TutorialShowAnimation" );
		anim.AddClip( new AnimationClip( "TutorialHideAnimation", 0.5f ), "TutorialHideAnimation" );
		Sprite( front, "TutorialBack", new Vector3( 0, 0, -25 ), false );
	}

	//! Game/Stage: test animals' root, touch backdrop and the turning Ground with the three stages.
	static void BuildStage( GameObject stage )
	{
		Child( stage, "TestHit", Vector3.zero );
		GameObject back = Child( stage, "TouchArea", new Vector3( 0, 3000, 5 ) );
		back.layer = LayerMask.NameToLayer( "Game" );
		Box( back, new Vector3( 800, 6000, 1 ), Vector3.zero, true );

		GameObject ground = Child( stage, "Ground", new Vector3( 0, -GroundRadius, 0 ) );
		Animation anim = ground.AddComponent<Animation>();
		// StageStartN brings stage N+1 (mod 3) up: StageBase.Start2Anim plays StageStart1 for Stage2.
		for( int i = 1; i <= 3; i++ )
		{
			AnimationClip clip = new AnimationClip( "StageStart" + i, 1.5f );
			clip.SetCurve( "", typeof( Transform ), "localEulerAngles.z", AnimationCurve.Linear( 0f, -120f * ( i - 1 ), 1.5f, -120f * i ) );
			anim.AddClip( clip, clip.name );
		}
		ground.AddComponent<StageBase>();
		for( int i = 0; i < 3; i++ ) BuildStageN( ground, i );
		Child( Child( ground, "Sprite_g_pedestal", Vector3.zero ), "root_Colliders", Vector3.zero );
	}

	static void BuildStageN( GameObject ground, int index )
	{
		float angle = 120f * index;
		Quaternion rot = Quaternion.Euler( 0, 0, angle );
		GameObject st = Child( ground, "Stage" + ( index + 1 ), rot * new Vector3( 0, GroundRadius, 0 ) );
		st.transform.localRotation = rot;
		st.AddComponent<StageControll>().BGMName = "GAME_0" + index;

		// Tree: trunk (Base) with the top the pieces land on; ApplyTree sets the heights.
		GameObject trunk = Child( Child( st, "Wood", Vector3.zero ), "Base", Vector3.zero );
		trunk.AddComponent<exSpriteBorder>().height = StageControll.HeightMin + 60f;
		GameObject top = Sprite( trunk, "Top", new Vector3( 0, StageControll.HeightMin + 60f, 0 ), false );
		top.layer = LayerMask.NameToLayer( "Ground" );
		Box( top, new Vector3( TreeWidth, 20, 40 ), new Vector3( 0, -10, 0 ), false );
		top.AddComponent<ColliderBase>().Kind = ColliderBase.KIND.GROUND;

		GameObject line = Child( st, "ClearLine", new Vector3( 0, StageControll.HeightMin + StageControll.HeightOffset, -15 ) );
		Box( line, new Vector3( 600, 10, 40 ), Vector3.zero, true );
		line.AddComponent<ColliderBase>().Kind = ColliderBase.KIND.CLEAR_LINE;

		Sprite( st, "Banana", new Vector3( 0, StageControll.HeightMin + 550f, -10 ), false );

		GameObject monkey = Sprite( st, "Monkey", new Vector3( 350, 313, -150 ), false );
		exSpriteAnimClip clip = ScriptableObject.CreateInstance<exSpriteAnimClip>();
		for( int i = 0; i < 4; i++ ) clip.frameInfos.Add( new exSpriteAnimClip.FrameInfo { index = i } );
		monkey.AddComponent<exSpriteAnimation>().defaultAnimation = clip;

		for( int i = 1; i <= 6; i++ ) Sprite( st, "Cloud" + i, new Vector3( -400 + 140 * i, 600 + 120 * i, 10 ), false );
	}

	//! An animal prefab: the root box (icon touch), a body of one or two boxes under root_Colliders.
	static GameObject AnimalPrefab( int kind )
	{
		Vector2 s = s_AnimalSize[ kind ];
		GameObject go = Host.CreatePrefab( "Animal" + kind );
		go.tag = "Animal";
		go.AddComponent<exSprite>();
		go.AddComponent<Rigidbody>();
		Box( go, new Vector3( s.x, s.y, 10 ), Vector3.zero, true );
		ExAnimalBase animal = go.AddComponent<ExAnimalBase>();
		animal.Width = s.x;
		animal.Height = s.y;
		animal.IconScale = new Vector3( 0.5f, 0.5f, 1f );
		animal.PieceScale = Vector3.one;
		GameObject colliders = Child( go, "root_Colliders", Vector3.zero );
		if( kind % 2 == 0 )
		{
			Box( Child( colliders, "Body", Vector3.zero ), new Vector3( s.x, s.y, 10 ), Vector3.zero, false );
		}
		else
		{
			// Wide lower body and a narrower head on top.
			Box( Child( colliders, "Body", Vector3.zero ), new Vector3( s.x, s.y * 0.6f, 10 ), new Vector3( 0, -s.y * 0.2f, 0 ), false );
			Box( Child( colliders, "Head", Vector3.zero ), new Vector3( s.x * 0.6f, s.y * 0.4f, 10 ), new Vector3( 0, s.y * 0.3f, 0 ), false );
		}
		return go;
	}

	static GameObject Child( GameObject parent, string name, Vector3 localPos )
	{
		GameObject go = new GameObject( name );
		go.transform.parent = parent.transform;
		go.transform.localPosition = localPos;
		go.transform.localRotation = Quaternion.identity;
		return go;
	}

	//! A blank sprite; with anim, an Animation whose default clip (0.5 s) Play() starts.
	static GameObject Sprite( GameObject parent, string name, Vector3 localPos, bool anim )
	{
		GameObject go = Child( parent, name, localPos );
		go.AddComponent<exSprite>();
		if( anim ) go.AddComponent<Animation>().AddClip( new AnimationClip( name, 0.5f ), name );
		return go;
	}

	static void Box( GameObject go, Vector3 size, Vector3 center, bool trigger )
	{
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.size = size;
		box.center = center;
		box.isTrigger = trigger;
	}

	static Camera MakeCamera( GameObject game, string name, float y )
	{
		Camera cam = Child( game, name, new Vector3( 0, y, -100 ) ).AddComponent<Camera>();
		cam.orthographic = true;
		cam.orthographicSize = 400f;
		return cam;
	}
}
