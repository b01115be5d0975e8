/*
 * Runs one scene of a stacking game. Awake finds the cameras, UI sprites and stage pieces by
 * hierarchy path. Start registers one state class per STATE value, and those classes drive play by
 * calling the public methods here. Waiting icons (m_NewAnimal) are refilled from the current
 * stage's id list, while placed animals (m_ListAnimal) feed the game-over, clear, stillness and
 * camera checks. A cleared stage advances the counters and then either rotates to the next of
 * three StageControll pieces or ends in RESULT. GameClear resets score, animals, camera and stage,
 * and the retry and title fade callbacks run it before switching state; much of this shared state
 * is static, so it is visible to every caller of the class.
 */
using UnityEngine;
using System.Collections.Generic;

//!
//! ゲームコントローラー
//!
public class GameController : GameControllerBase
{
	//!
	//! 状態
	//!
	public enum STATE
	{
		WAIT = 0,
		INIT,
		CAMERA_INIT,
		READY,
		START,
		PLAYING_IDLE,
		PLAYING_DRAG,
		PLAYING_FALL,
		CLEAR_CHECK,
		CLEAR_COUNTDOWN,
		MONKEY,
		STAGE_CLEAR,
		STAGE_CHANGE,
		BANANA_MOVE,
		PAUSE,
		RESULT,
		
		/// <summary>
		/// NUM has no state class registered in Start; PrevState uses it to mean no state is
		/// recorded.
		/// </summary>
		NUM,
	}

	/// <summary>
	/// Set in Awake; GetScore, GetGameCamera and SetPause check it for null, while
	/// GetOrthographicSize and GetWidth require it to be set.
	/// </summary>
	public static GameController Instance			= null;
	public static bool Pause						= false;
	public static bool GoMenuFlag					= false;
	public static GameObject GateObject				= null;
	public static bool RankingFlag					= false;
	public static int GameCount						= 0;
	public static Vector3 CameraDefaultPos			= new Vector3( 0.0f, 0.0f, -100.0f );
	public static int MaxDistance					= 9999999;
	/// <summary>
	/// Holds the state OnRequestClosePauseMenu returns to; GameClear and both fade-completion
	/// callbacks reset it to NUM.
	/// </summary>
	public static STATE PrevState					= STATE.NUM;
	public static bool	GameOverFlag				= false;
	/// <summary>
	/// StageClearCount indexes m_CharaList.Param in CreateNewAnimal, and SubIndex is the read
	/// position inside that entry's IdList; CheckGameClear raises the first and rewinds the second
	/// to 0 at each clear.
	/// </summary>
	public static int	StageClearCount				= 0;
	public static int	SubIndex					= 0;

	/// <summary>
	/// Both the number of waiting icons CreateNewAnimal fills up to and the number of stack slots
	/// GetNewAnimalNumber searches.
	/// </summary>
	public static int IconMax 						= 5;
	public static float TouchCompeHeight			= 144.0f;

	/// <summary>
	/// Although public, the three cameras and EffectRoot are overwritten by the GameObject.Find
	/// lookups in Awake.
	/// </summary>
	public Camera			GameCamera;
	public Camera			GameUIFrontCamera;
	public Camera			GameUICamera;
	public Effect			EffectRoot;
	public MonkeyMove		MonkeyMoveScript;
	public GameObject		Monkey;
	public GameObject		Tutorial;
	public PhysicMaterial	AnimalMaterial;
	public GameObject[]		AnimalPrefas;

	private GameObject		m_StageUIRoot;
	private GameObject		m_TestHitRoot;
	private StageBase		m_Stage;
	
	private StageControll	m_LineClear1;
	private StageControll	m_LineClear2;
	private StageControll	m_LineClear3;
	private StageControll	m_NowStage;

	private int				m_Score;

	/// <summary>
	/// m_NewAnimal holds the waiting icons the player can touch, and GetTouchAnimal searches only
	/// this list. m_ListAnimal holds animals in play, changed through AddAnimal and RemoveAnimal,
	/// and is the list the dead, clear, stillness, freeze and camera checks scan.
	/// </summary>
	private List<ExAnimalBase>	m_NewAnimal		= new List<ExAnimalBase>();	
	private List<ExAnimalBase>	m_ListAnimal	= new List<ExAnimalBase>();

	/// <summary>
	/// m_TestAnimal points at one entry of m_HitTestAnimal, the probe instances built once per
	/// prefab in InitHitTestAnimal and indexed by ExAnimalBase.KIND.
	/// </summary>
	private ExAnimalBase	m_TestAnimal;
	private ExAnimalBase	m_TargetAnimal;
	private ExAnimalBase[]	m_HitTestAnimal;

	//!
	//! カメラ位置
	//!
	private float m_CameraHeight;
	private GameObject m_StringReady1;
	private GameObject m_StringReady2;
	private GameObject m_StringReady3;
	private GameObject m_StringReady4;
	private GameObject m_StringReady5;
	private GameObject m_StringGoG;
	private GameObject m_StringGoO;
	private GameObject m_Pause;
	private GameObject m_Dock;
	/// <summary>
	/// Public, yet Awake overwrites it with the result of GameObject.Find.
	/// </summary>
	public GameObject m_TutorialBack;

	private exSprite m_StringReady1Script;
	private exSprite m_StringReady2Script;
	private exSprite m_StringReady3Script;
	private exSprite m_StringReady4Script;
	private exSprite m_StringReady5Script;
	private exSprite m_StringGoGScript;
	private exSprite m_StringGoOScript;
	private exSprite m_PauseScript;
	private exSprite m_DockScript;
	private exSprite m_TutorialScript;

	private Animation m_GoAnimation;
	private Animation m_StringReady1Animation;
	private Animation m_StringReady2Animation;
	private Animation m_StringReady3Animation;
	private Animation m_StringReady4Animation;
	private Animation m_StringReady5Animation;
	private Animation m_StringGoGAnimation;
	private Animation m_StringGoOAnimation;
	private Animation m_TutorialAnimation;

	/// <summary>
	/// m_StageCount picks the stage piece and is what StageScore returns; it is reset in
	/// InitStageChange, which GameClear calls.
	/// </summary>
	private int m_StageCount;
	private int m_PieceCount;
	
	private List<int> m_IdList;

	/// <summary>
	/// m_ClassList and m_CharaList come from the inspector; Awake does not look them up.
	/// </summary>
	[SerializeField]
	private ClassList m_ClassList;

	[SerializeField]
	private CharaList m_CharaList;

	//!
	//! ゲームが開始したか
	//!
	private bool m_GameStartFlag;

	//!
	//! ステートマネージャ
	//!
	private StateManager<STATE, GameController> m_StateManager	= new StateManager<STATE, GameController>(); //!< ステートマネージャ


	//! 
	//! 起動処理
	//!
	void Awake()
	{
		GameObject obj = null;

		// Both static references point at this object, so a controller that wakes later replaces
		// it for every static helper.
		Instance				= this;
		GameControllerBase.BaseInstance	= this;

		// GameObject.Find returns null for a missing or inactive object, and the chained
		// GetComponent then throws, so renaming or disabling these objects breaks startup.
		GameCamera				= GameObject.Find( "Game/GameCamera" ).GetComponent<Camera>();
		GameUICamera			= GameObject.Find( "Game/GameUICamera" ).GetComponent<Camera>();
		GameUIFrontCamera		= GameObject.Find( "Game/GameUIFrontCamera" ).GetComponent<Camera>();
		EffectRoot				= GameObject.Find ("Game/GameUIFront").GetComponent<Effect>();

		m_StageUIRoot			= GameObject.Find( "Game/Stage" );
		m_LineClear1			= GameObject.Find("Game/Stage/Ground/Stage1").GetComponent<StageControll>();
		m_LineClear2			= GameObject.Find("Game/Stage/Ground/Stage2").GetComponent<StageControll>();
		m_LineClear3			= GameObject.Find("Game/Stage/Ground/Stage3").GetComponent<StageControll>();
		m_TestHitRoot			= GameObject.Find("Game/Stage/TestHit");
		
		m_StringReady1			= GameObject.Find("Game/GameUIFront/StringReady1");
		m_StringReady2			= GameObject.Find("Game/GameUIFront/StringReady2");
		m_StringReady3			= GameObject.Find("Game/GameUIFront/StringReady3");
		m_StringReady4			= GameObject.Find("Game/GameUIFront/StringReady4");
		m_StringReady5			= GameObject.Find("Game/GameUIFront/StringReady5");
		m_StringGoG				= GameObject.Find("Game/GameUIFront/StringGoG");
		m_StringGoO				= GameObject.Find("Game/GameUIFront/StringGoO");

		m_Pause					= GameObject.Find("Game/GameUIFront/Pause");
		m_Dock					= GameObject.Find("Game/GameUIFront/Dock");
		
		Monkey					= GameObject.Find("Game/GameUIFront/Monkey");
		Tutorial				= GameObject.Find("Game/GameUIFront/Tutorial");
		m_TutorialBack			= GameObject.Find("Game/GameUIFront/TutorialBack");

		MonkeyMoveScript		= Monkey.GetComponent<MonkeyMove>();

		m_StringReady1Script	= m_StringReady1.GetComponent<exSprite> ();
		m_StringReady2Script	= m_StringReady2.GetComponent<exSprite> ();
		m_StringReady3Script	= m_StringReady3.GetComponent<exSprite> ();
		m_StringReady4Script	= m_StringReady4.GetComponent<exSprite> ();
		m_StringReady5Script	= m_StringReady5.GetComponent<exSprite> ();
		m_StringGoGScript		= m_StringGoG.GetComponent<exSprite> ();
		m_StringGoOScript		= m_StringGoO.GetComponent<exSprite> ();
		m_PauseScript			= m_Pause.GetComponent<exSprite> ();
		m_DockScript			= m_Dock.GetComponent<exSprite> ();
		m_TutorialScript		= Tutorial.GetComponent<exSprite>();

		// The countdown, GO, pause, dock and tutorial sprites start hidden; ReadyShow, GoShow,
		// UIShow and TutorialShow turn them on later.
		m_StringReady1Script.enabled	= false;
		m_StringReady2Script.enabled	= false;
		m_StringReady3Script.enabled	= false;
		m_StringReady4Script.enabled	= false;
		m_StringReady5Script.enabled	= false;
		m_PauseScript.enabled			= false;
		m_StringGoGScript.enabled		= false;
		m_StringGoOScript.enabled		= false;
		m_DockScript.enabled			= false;
		m_TutorialScript.enabled		= false;
		m_TutorialBack.SetActive( false );

		m_StringReady1Animation	= m_StringReady1.GetComponent<Animation> ();
		m_StringReady2Animation	= m_StringReady2.GetComponent<Animation> ();
		m_StringReady3Animation	= m_StringReady3.GetComponent<Animation> ();
		m_StringReady4Animation	= m_StringReady4.GetComponent<Animation> ();
		m_StringReady5Animation	= m_StringReady5.GetComponent<Animation> ();
		m_StringGoGAnimation	= m_StringGoG.GetComponent<Animation> ();
		m_StringGoOAnimation	= m_StringGoO.GetComponent<Animation> ();
		m_TutorialAnimation		= Tutorial.GetComponent<Animation>();

		// Only the five ready clips and the tutorial clip are stopped here; the GO clips are left
		// alone until ReadyGoEffectEnd.
		m_StringReady1Animation.Stop();
		m_StringReady2Animation.Stop();
		m_StringReady3Animation.Stop();
		m_StringReady4Animation.Stop();
		m_StringReady5Animation.Stop();
		m_TutorialAnimation.Stop();
		
		obj						= GameObject.Find("Game/Stage/Ground");
		
		// CheckStageAnim checks m_Stage for null, but InitStageChange and StageChange call it
		// directly, so those need the Ground object present.
		if( obj != null )
		{
			m_Stage		= obj.GetComponent<StageBase>();
		}

		// 各ステージの初期化処理
		m_LineClear1.Init();
		m_LineClear2.Init();
		m_LineClear3.Init();
		
		// 仮動物判定物の生成
		InitHitTestAnimal();

		// エフェクトの初期化
		EffectRoot.Init();
		
		// ゲームの非アクティブ化
		SetGameActive( false );
		// The game and front cameras start off while the stage root and UI camera stay on;
		// GameStart later turns the game cameras back on.
		SetGameUIActive( true );
	}


	//!
	//! 開始処理
	//!
	void Start()
	{
		// Save data is loaded before GameClear and before any state runs, because the ranking and
		// clear-total code reads CustomSaveData.save_field.
		CustomSaveData.Load ();
		
		// ゲームクリア処理
		GameClear();
		
		// 状態追加
		m_StateManager.AddState( STATE.WAIT,				typeof(Game_State_Wait), this );
		// GameClear above already asked for WAIT before any state existed, so WAIT is requested
		// again once all states are registered.
		m_StateManager.AddState( STATE.INIT,				typeof(Game_State_Init), this );
		m_StateManager.AddState( STATE.CAMERA_INIT, 		typeof(Game_State_Camera_Init), this );
		m_StateManager.AddState( STATE.READY,				typeof(Game_State_Ready), this );
		m_StateManager.AddState( STATE.START,				typeof(Game_State_Start), this );
		m_StateManager.AddState( STATE.PLAYING_IDLE,		typeof(Game_State_Playing_Idle), this );
		m_StateManager.AddState( STATE.PLAYING_DRAG,		typeof(Game_State_Playing_Drag), this );
		m_StateManager.AddState( STATE.PLAYING_FALL,		typeof(Game_State_Playing_Fall), this );
		m_StateManager.AddState( STATE.CLEAR_CHECK,			typeof(Game_State_ClearCheck), this );
		m_StateManager.AddState( STATE.CLEAR_COUNTDOWN,		typeof(Game_State_ClearCountDown), this );
		m_StateManager.AddState( STATE.MONKEY,				typeof(Game_State_Monkey), this );
		m_StateManager.AddState( STATE.STAGE_CLEAR,			typeof(Game_State_StageClear), this );
		m_StateManager.AddState( STATE.STAGE_CHANGE,		typeof(Game_State_StageChange), this );
		m_StateManager.AddState( STATE.BANANA_MOVE,			typeof(Game_State_BananaMove), this );
		m_StateManager.AddState( STATE.PAUSE,				typeof(Game_State_Pause), this );
		m_StateManager.AddState( STATE.RESULT,				typeof(Game_State_Result), this );
		
		// ステート切り替え
		m_StateManager.Change( STATE.WAIT );
	}

	//!
	//! ホーム画面遷移時の処理
	//!
	//! @param[in] pause true で一時停止
	//!
	private void OnApplicationPause( bool pause )
	{
		// Page views are sent only on resume (pause false), with the values appended as text;
		// GameCount 3 and RankingFlag false give "/G/3" and "/R/False".
		if( !pause )
		{
			// Google Analyticsの解析
			Native.TrackPageView( "/G/" + GameController.GameCount );
			Native.TrackPageView( "/R/" + GameController.RankingFlag );
		}
	}

	//!
	//! アプリが終了した場合の処理
	//!
	void OnApplicationQuit()
	{
		Native.ProcessKillCommit();
	}

	//!
	//! フェイスブックのデータを設定する
	//!
	public void SetFaceBookData()
	{
		// Only the title and link are set here; the description comes from
		// OnRequestCreateFacebookInfo or its result version.
		Facebook.LinkName		= App.UI.GetGameMessage( Message.Game_msg.GAME_TITLE );
		Facebook.LinkURL		= App.UI.GetGameMessage( Message.Game_msg.ANDROID_URL);
	}

	//!
	//! ゲーム中ツイッターに送信する文章を作成する
	//!
	protected override void OnRequestCreateTwitterMessage()
	{
		// The in-game post is the shared message, then the ANDROID_URL text, a line feed and the
		// hash tag; the Line and Google+ versions omit the line feed and tag.
		m_TwitterMessage		= App.UI.GetGameMessage( Message.Game_msg.COMMON_SNS_MSG );
		m_TwitterMessage		+= App.UI.GetGameMessage( Message.Game_msg.ANDROID_URL );
		m_TwitterMessage		+= App.UI.GetCommonMessage( Message.Common_msg.LINE_FEED );
		m_TwitterMessage		+= App.UI.GetGameMessage( Message.Game_msg.SNS_HASH_TAG );
	}

	//!
	//! リザルト時にツイッターに送信する文章を作成する
	//!
	protected override void OnRequestCreateResultTwitterMessage()
	{
		// The score, with its unit word from OnRequestDecodeRankingReceiveData, and the class name
		// from GetClassList are spliced between three fixed pieces. For Score 12 the post is
		// RESULT_SNS_00, "12 " plus the UNIT text, RESULT_SNS_01, the class name, RESULT_SNS_02,
		// then the URL, a line feed and the tag.
		m_TwitterMessage		= App.UI.GetGameMessage( Message.Game_msg.RESULT_SNS_00_MSG );
		m_TwitterMessage		+= OnRequestDecodeRankingReceiveData( Score );
		m_TwitterMessage		+= App.UI.GetGameMessage( Message.Game_msg.RESULT_SNS_01_MSG );
		m_TwitterMessage		+= GetClassList( Score );
		m_TwitterMessage		+= App.UI.GetGameMessage( Message.Game_msg.RESULT_SNS_02_MSG );
		m_TwitterMessage		+= App.UI.GetGameMessage( Message.Game_msg.ANDROID_URL );
		m_TwitterMessage		+= App.UI.GetCommonMessage( Message.Common_msg.LINE_FEED );
		m_TwitterMessage		+= App.UI.GetGameMessage( Message.Game_msg.SNS_HASH_TAG );
	}

	//!
	//! ゲーム中ラインに送信する文章を作成する
	//!
	protected override void OnRequestCreateLineMessage()
	{
		m_LineMessage			= App.UI.GetGameMessage( Message.Game_msg.COMMON_SNS_MSG );
		m_LineMessage			+= App.UI.GetGameMessage( Message.Game_msg.ANDROID_URL );
	}

	//! リザルト時にラインに送信する文章を作成する
	protected override void OnRequestCreateResultLineMessage()
	{
		m_LineMessage			= App.UI.GetGameMessage( Message.Game_msg.RESULT_SNS_00_MSG );
		m_LineMessage			+= OnRequestDecodeRankingReceiveData( Score );
		m_LineMessage			+= App.UI.GetGameMessage( Message.Game_msg.RESULT_SNS_01_MSG );
		m_LineMessage			+= GetClassList( Score );
		m_LineMessage			+= App.UI.GetGameMessage( Message.Game_msg.RESULT_SNS_02_MSG );
		m_LineMessage			+= App.UI.GetGameMessage( Message.Game_msg.ANDROID_URL );
	}

	//! ゲーム中グーグルプラスに送信する文章を作成する
	protected override void OnRequestCreateGooglePlusMessage()
	{
		m_GooglePlusMessage		= App.UI.GetGameMessage( Message.Game_msg.COMMON_SNS_MSG );
		m_GooglePlusMessage		+= App.UI.GetGameMessage( Message.Game_msg.ANDROID_URL );
	}

	//! リザルト時にグーグルプラスに送信する文章を作成する
	protected override void OnRequestCreateResultGooglePlusMessage()
	{
		m_GooglePlusMessage		= App.UI.GetGameMessage( Message.Game_msg.RESULT_SNS_00_MSG );
		m_GooglePlusMessage		+= OnRequestDecodeRankingReceiveData( Score );
		m_GooglePlusMessage		+= App.UI.GetGameMessage( Message.Game_msg.RESULT_SNS_01_MSG );
		m_GooglePlusMessage		+= GetClassList( Score );
		m_GooglePlusMessage		+= App.UI.GetGameMessage( Message.Game_msg.RESULT_SNS_02_MSG );
		m_GooglePlusMessage		+= App.UI.GetGameMessage( Message.Game_msg.ANDROID_URL );
	}

	//! フェイスブックに送信するデータを作成する
	protected override void OnRequestCreateFacebookInfo()
	{
		// The Facebook text carries no URL; the link goes in Facebook.LinkURL, set by
		// SetFaceBookData.
		Facebook.Description	= App.UI.GetGameMessage( Message.Game_msg.COMMON_SNS_MSG );
	}

	//! リザルト時にフェイスブックに送信するデータを作成する
	protected override void OnRequestCreateResultFacebookInfo()
	{
		Facebook.Description	= App.UI.GetGameMessage( Message.Game_msg.RESULT_SNS_00_MSG );
		Facebook.Description	+= OnRequestDecodeRankingReceiveData( Score );
		Facebook.Description	+= App.UI.GetGameMessage( Message.Game_msg.RESULT_SNS_01_MSG );
		Facebook.Description	+= GetClassList( Score );
		Facebook.Description	+= App.UI.GetGameMessage( Message.Game_msg.RESULT_SNS_02_MSG );
	}

	//! ステートを変更する
	//! @param[in] state ステート名
	public void ChangeState( STATE state )
	{
		// Only values registered in Start, which is every value except NUM, have a state class
		// behind them.
		m_StateManager.Change( state );
	}

	//! 現在のステートを取得する
	//! @return 現在のステート
	public STATE GetCurrentStateNo()
	{
		return m_StateManager.CurrentStateNo;
	}

	//! ゲームスタート画面のフェードが終了した
	protected override void OnCompleteGameStartFadeOut()
	{
		// ステート切り替え
		m_StateManager.Change( STATE.INIT );
	}

	//! ゲームスタート画面のフェードイン終了
	protected override void OnCompleteGameStartFadeIn()
	{
		// ゲームが開始されたので true
		m_GameStartFlag		= true;
	}

	//! リトライフェード処理開始
	protected override void OnRequestRetryFadeStart()
	{
		// Time scale is set to 1 when the retry fade starts and again when it ends, so the fade
		// and the new round run at normal speed whatever scale was in effect.
		Time.timeScale		= 1.0f;
		
		// ゲームBGMストップ
		App.Sound.StopBGM( string.Empty, 0.0f, SoundManager.SOUND_KIND.BGM_00 );
	}

	//! リトライの為のフェードが終了した
	protected override void OnCompleteRetryFadeOut()
	{
		Time.timeScale				= 1.0f;
		
		// The pause flag and PrevState are cleared before GameClear, and INIT then starts a new
		// round directly instead of going back to WAIT.
		GameController.PrevState		= GameController.STATE.NUM;
		GameController.SetPause( false );
		
		// ゲームクリア処理
		GameClear();
		
		// ステート切り替え
		ChangeState( GameController.STATE.INIT );
	}
	
	//! タイトルボタンアニメーション開始処理
	protected override void OnRequestTitleFadeStart()
	{
		Time.timeScale		= 1.0f;
		
		// ゲームBGMストップ
		App.Sound.StopBGM( string.Empty, 0.0f, SoundManager.SOUND_KIND.BGM_00 );
	}

	//! タイトル遷移の為のフェードが終了した
	protected override void OnCompleteTitleFadeOut()
	{
		// Returning to the title also turns ads on and ends in WAIT rather than INIT.
		Native.enableAds( true );
		
		GameController.PrevState		= GameController.STATE.NUM;
		GameController.SetPause( false );
		
		// ゲームクリア処理
		GameClear();
		
		// ステート切り替え
		ChangeState( GameController.STATE.WAIT );
	}

	//! PAUSEメニューを閉じる為のボタンが押された
	protected override void OnRequestClosePauseMenu()
	{
		Time.timeScale = 1.0f;
		
		// This relies on PrevState being set before the menu opened, since its reset value NUM has
		// no registered state.
		ChangeState( GameController.PrevState );
	}

	//! ランキングに登録する為のデータを送信する
	protected override int OnRequestEncodeRankingSendData()
	{
		// The local high score is sent unchanged.
		return CustomSaveData.save_field.localHighScore;
	}

	//! ランキングデータを受信する際の桁数選別をするメソッド
	//! @param[in] data ランキングの他人から受信したデータ
	protected override string OnRequestDecodeRankingReceiveData( int data )
	{
		string unit		= string.Empty;
		
		// Only values above 1 take UNIT, while 1, 0 and negatives take UNIT_SINGLE; 5 gives "5 "
		// followed by the UNIT text.
		if( data > 1 )
		{
			unit		= App.UI.GetGameMessage( Message.Game_msg.UNIT );
		}
		else
		{
			unit		= App.UI.GetGameMessage( Message.Game_msg.UNIT_SINGLE );
		}

		return data + " " + unit;
	}

	//! ランキング自分のハイスコアを作成する為のメソッド
	protected override void OnRequestCreateMyHighScore()
	{
		string unit		= string.Empty;
		
		// Same unit rule as OnRequestDecodeRankingReceiveData, but applied to the saved highScore
		// and stored in the base class's RankingHighScore.
		if( CustomSaveData.save_field.highScore > 1 )
		{
			unit		= App.UI.GetGameMessage( Message.Game_msg.UNIT );
		}
		else
		{
			unit		= App.UI.GetGameMessage( Message.Game_msg.UNIT_SINGLE );
		}
			
		base.RankingHighScore	= CustomSaveData.save_field.highScore + " " + unit;
	}

	//! スコア取得
	public int Score
	{
		get					{ return m_Score; }
		set					{ m_Score = value; }
	}

	//! クラスデータ取得
	public ClassList ClassList
	{
		get					{ return m_ClassList; }
	}

	//! キャラクターリスト
	public CharaList CharaList
	{
		get					{ return m_CharaList; }
	}

	//! ゲームスタートのフェードアウトが完了したか
	public bool GameStartFlag
	{
		get					{ return m_GameStartFlag; }
		set					{ m_GameStartFlag = value; }
	}
	
	//! ゲーム開始処理
	public void GameStart()
	{
		// Only the game and front cameras are switched on; the stage root and UI camera stay as
		// SetGameUIActive left them.
		SetGameActive( true );
	}

	//! ゲームクリア処理
	public void GameClear()
	{
		// スコアなどのクリア
		Score						= 0;
		// ChangeState(WAIT) comes last, so the WAIT state starts with counters, animals, probes,
		// camera and effects already reset.
		PrevState					= STATE.NUM;
		GameOverFlag				= false;
		StageClearCount				= 0;
		SubIndex					= 0;
		
		m_TestAnimal				= null;
		m_TargetAnimal				= null;
		m_NowStage					= null;
		m_CameraHeight				= 0.0f;
		
		InitStageChange();
		
		// ゲーム用のUIを非アクティブにする
		SetGameActive( false );
		
		// 動物の情報の削除
		ClearAnimal();

		// テスト用動物判定の削除
		ClearTestAnimal();

		// カメラ位置の初期化
		SetCameraHeight( false, 0.0f );

		// エフェクトの停止
		EffectRoot.CountEffectStop();
		EffectRoot.StringShowEffect(false);

		// ステートを切り替える
		ChangeState( STATE.WAIT );
	}
	
	//! ステージクリア処理
	public void StageClear()
	{
		// Placed animals are told to fall but stay in m_ListAnimal; only ClearAnimal, called from
		// GameClear, removes them.
		GameOverFlag		= false;
		
		AnimalForceFall();
		
		ClearTestAnimal();
		
		StageChange();
	}


	public List<ExAnimalBase> GetAnimalList()
	{
		return m_ListAnimal;
	}

	public void AnimalForceFall()
	{
		for( int i = 0; i < m_ListAnimal.Count; i ++ )
		{
			m_ListAnimal[ i ].ReqForceFall();
		}
	}

	public Vector3 GetAnimalTop()
	{
		// The search starts at y 300, so only animals that report IsFirstHit and sit at or above
		// 300 count; with none, (0, 300, 0) is returned. Because the test is >=, the later animal
		// in the list wins on equal heights.
		Vector3 pos			= Vector3.zero;

		pos.y				= 300;

		for( int i = 0; i < m_ListAnimal.Count; i ++ )
		{
			if( m_ListAnimal[ i ].IsFirstHit() == true )
			{
				if( m_ListAnimal[ i ].transform.position.y >= pos.y )
				{

					pos =  m_ListAnimal[ i ].transform.position;
				}

			}

		}
		return pos;
	}

	public void SetGameActive( bool act )
	{
		// Each camera is toggled only when its state differs, so repeating a call with the same
		// value changes nothing.
		if( GameCamera.gameObject.activeSelf != act )
		{
			GameCamera.gameObject.SetActive( act );
		}
		
		if( GameUIFrontCamera.gameObject.activeSelf != act )
		{
			GameUIFrontCamera.gameObject.SetActive( act );
		}
	}

	public void SetGameUIActive( bool act )
	{
		if( m_StageUIRoot.activeSelf != act )
		{
			m_StageUIRoot.SetActive( act );
		}

		if( GameUICamera.gameObject.activeSelf != act )
		{
			GameUICamera.gameObject.SetActive( act );
		}
	}
	
	public string GetClassList( int score )
	{
		// Returns the class name of the first ClassList entry, in array order, whose Score is at
		// least the given score, using message id 10 plus the number after "CLASS_". With entry
		// scores 10, 30 and 60, score 25 picks the 30 entry, and "CLASS_1" gives id 11. A
		// ClassName whose remainder is not an integer makes int.Parse throw.
		for( int i = 0; i < m_ClassList.Param.Length; i ++ )
		{
			if( ClassList.Param[ i ].Score >= score )
			{
				return ( App.UI.GetGameMessage( (Message.Game_msg)(10 + int.Parse(ClassList.Param[ i ].ClassName.Replace("CLASS_", string.Empty))) ));
			}
		}
		// Above every threshold the id is 10 plus the last index; with 3 entries that is 12.
		return ( App.UI.GetGameMessage( (Message.Game_msg)(10 + ( m_ClassList.Param.Length - 1 ))) );
	}

	public void PlayGameBGM( float num, int StageType )
	{
		// num picks one of three tracks and stops the other two: above 0.88 plays GAMECHANCE_01,
		// above 0.78 plays GAMECHANCE_00, and otherwise "GAME_0" plus StageType, so StageType 2
		// gives "GAME_02". A num of 0.8 plays GAMECHANCE_00 and stops the stage track and
		// GAMECHANCE_01.
		if( 0.88f < num )
		{
			// Play BGM
			App.Sound.StopBGM ("GAME_0" + StageType, 0.0f, SoundManager.SOUND_KIND.BGM_00);		
			App.Sound.StopBGM ("GAMECHANCE_00", 0.0f, SoundManager.SOUND_KIND.BGM_00);		
			App.Sound.PlayBGM ("GAMECHANCE_01", 1.0f, SoundManager.SOUND_KIND.BGM_00);
		}
		else if( 0.78f < num )
		{
			// Play BGM
			App.Sound.StopBGM ("GAME_0" + StageType, 0.0f, SoundManager.SOUND_KIND.BGM_00);		
			App.Sound.PlayBGM ("GAMECHANCE_00", 1.0f, SoundManager.SOUND_KIND.BGM_00);
			App.Sound.StopBGM ("GAMECHANCE_01", 0.0f, SoundManager.SOUND_KIND.BGM_00);
		}
		else
		{
			App.Sound.PlayBGM ("GAME_0" + StageType, 1.0f, SoundManager.SOUND_KIND.BGM_00);	
			App.Sound.StopBGM ("GAMECHANCE_00", 0.0f, SoundManager.SOUND_KIND.BGM_00);		
			App.Sound.StopBGM ("GAMECHANCE_01", 0.0f, SoundManager.SOUND_KIND.BGM_00);			
		}
	}

	public void StopGameBGM( float time = 0.0f )
	{
		// Only the "GAME_00" track is named, whatever stage type was playing.
		App.Sound.StopBGM ("GAME_00", time, SoundManager.SOUND_KIND.BGM_00);
	}


	public void FreezeAnimal( bool act )
	{
		for( int i = 0; i < m_ListAnimal.Count; i ++ )
		{
			// Passes the inverse of act to SetRigidBody on every placed animal; waiting icons are
			// not touched.
			m_ListAnimal[ i ].SetRigidBody( !act );
		}
	}

	public void RemoveNewAnimal( ExAnimalBase animBase )
	{
		if( m_NewAnimal != null )
		{
			m_NewAnimal.Remove( animBase );
		}
	}

	public void AddAnimal( ExAnimalBase animBase )
	{
		if( m_ListAnimal != null )
		{
			m_ListAnimal.Add( animBase );
		}
	}

	public void RemoveAnimal( ExAnimalBase animBase )
	{
		if( m_ListAnimal != null )
		{
			m_ListAnimal.Remove( animBase );
		}
	}


	public void CreateNewAnimal( bool apply )
	{
		GameObject	obj			= null;
		int			value		= 0;

		ExAnimalBase animal		= null;
		
		// Only free icon slots are filled: with IconMax 5 and 3 icons waiting, num is 2. Every
		// attempt consumes one id through SubIndex, even an id that is then skipped.
		int num		= IconMax - m_NewAnimal.Count;
		
		// CheckGameClear sends the game to RESULT instead of StageClear once StageClearCount
		// reaches this array's length.
		List<int> idList	= m_CharaList.Param[ StageClearCount ].IdList;
		
		for( int i = 0; i < num; ++i )
		{
			// When the ids run out the refill stops early, so fewer than IconMax icons may be
			// waiting.
			if( SubIndex >= idList.Count )
			{
				break;
			}
			
			value			= idList[ SubIndex ];
			
			SubIndex ++;
			
			// An id outside the prefab array is dropped but still uses up an attempt. With 5
			// prefabs, SubIndex 0, IdList [0, 7, 2] and num 2, only id 0 is created, and the next
			// call starts at id 2.
			if( value < 0 || value >= AnimalPrefas.Length )
			{
				continue;
			}
			
			// 動物オブジェクトの生成
			obj				= Instantiate( AnimalPrefas[ value ] ) as GameObject;
			
			if( obj == null )
			{
				continue;
			}
			
			obj.transform.parent	= m_StageUIRoot.transform;
			
			// 親のクラスを取得
			animal			= obj.GetComponent<ExAnimalBase>();
			
			if( animal == null )
			{
				continue;
			}

			// The animal joins the list before a slot is chosen, so GetNewAnimalNumber also sees
			// this animal's current stack index.
			m_NewAnimal.Add( animal );

			// アイコン番号
			int stackIndex		= GetNewAnimalNumber();

			// 初期化
			animal.Init( (ExAnimalBase.KIND)value );
			
			// 仮にセット
			if( stackIndex != -1 )
			{
				// When no slot is free (-1), the icon is kept in the list but not positioned.
				animal.SetStackIndex( stackIndex );
				animal.ApplyIconStackPosition();
			}
		}
	}

	public int GetNewAnimalNumber()
	{
		// Returns the lowest slot from 0 to IconMax-1 that no waiting icon uses. For each slot it
		// scans the list, breaks on a match, and returns the slot when the scan reaches the last
		// entry without one; used slots 0 and 2 give 1. An empty list gives -1 because the inner
		// loop never runs.
		int stackIndex		= -1;

		for( int i = 0; i < IconMax; i ++ )
		{
			for( int k = 0; k < m_NewAnimal.Count; k ++ )
			{
				if( m_NewAnimal[ k ].GetStackIndex() == i )
				{
					break;
				}
				
				if( k >= m_NewAnimal.Count - 1 )
				{
					return i;
				}
			}
		}
		return stackIndex;
	}
	
	public void ClearAnimal()
	{
		for( int i = 0; i < m_ListAnimal.Count; i ++ )
		{
			// Unity defers Destroy until after the current update, but both lists are emptied at
			// once, so no later lookup in this class finds these animals.
			Destroy( m_ListAnimal[i].gameObject );
		}

		for( int i = 0; i < m_NewAnimal.Count; i ++ )
		{
			Destroy( m_NewAnimal[i].gameObject );
		}

		m_NewAnimal.Clear();
		m_ListAnimal.Clear();
	}

	public bool CheckAnimalDead()
	{
		// True as soon as any placed animal reports IsDead; an empty list gives false.
		for( int i = 0; i < m_ListAnimal.Count; i ++ )
		{
			if( m_ListAnimal[ i ].IsDead() == true )
			{
				return true;
			}
		}
		return false;			
	}

	public bool CheckAnimalClear()
	{
		// One placed animal reporting IsClear is enough; an empty list gives false.
		for( int i = 0; i < m_ListAnimal.Count; i ++ )
		{
			if( m_ListAnimal[ i ].IsClear() == true )
			{
				return true;
			}
		}
		return false;			
	}

	//! タッチした動物を取得
	//! @return 動物
	public ExAnimalBase GetTouchAnimal()
	{
		Vector3 pos			= Vector3.zero;

		if( Common.GetTouchPosition( ref pos ) == false )
		{
			return null;
		}
		
		// Casts from the front UI camera up to 1000 units, limited to the GameUIFront layer and
		// the "Animal" filter of Common.RaycastNearObject; 1 << layer turns the layer index into a
		// mask bit.
		GameObject hit			= Common.RaycastNearObject( Instance.GameUIFrontCamera, pos, 1000.0f, "Animal", (1 << LayerMask.NameToLayer( "GameUIFront" )) );
		
		if( hit == null )
		{
			return null;
		}
		
		// Only waiting icons can be picked, so a hit on anything not in m_NewAnimal yields null;
		// instance IDs are compared to match by object identity.
		for( int i = 0; i < m_NewAnimal.Count; i ++ )
		{
			if( m_NewAnimal[ i ].gameObject.GetInstanceID() == hit.GetInstanceID() )
			{
				return m_NewAnimal[ i ];
			}
		}
		
		return null;
	}

	//! テスト動物判定取得
	//! @return テスト動物判定
	public ExAnimalBase GetTestAnimal()
	{
		return m_TestAnimal;
	}

	public Vector3 GetFallPoint( ExAnimalBase animal )
	{
		// When CheckAnimalHit(false) returns true the point is raised 16 units, so an animal at y
		// 200 gives 216.
		if( animal.CheckAnimalHit( false ) == true )
		{
			return animal.GetPosition() + Vector3.up * 16.0f;
		}
		else
		{
			return animal.GetPosition();
		}
	}

	//! 背景アニメーションが終了したどうか
	//! @return true 終了した  false 終了していない
	public bool CheckStageAnim()
	{
		// False while m_Stage is null, so a missing stage never counts as finished.
		if( m_Stage != null )
		{
			if( m_Stage.CheckComplete() == true )
			{
				return true;
			}
		}
		return false;
	}

	//! 背景オブジェクトのレイヤーを設定
	//! @param[in] obj 背景オブジェクト
	public void InitGroundLayer( GameObject obj )
	{
		// Only objects under Sprite_g_pedestal/root_Colliders are moved; if that child is absent
		// nothing changes.
		Transform trans = obj.transform.FindChild ( "Sprite_g_pedestal/root_Colliders" );

		if (trans == null) {
			return;
		}
			
		// GetComponentsInChildren includes root_Colliders itself and, by default, only active
		// children, so inactive children keep their layer.
		Transform[] childTform = trans.GetComponentsInChildren<Transform>();

		for (int i = 0; i < childTform.Length; ++i) 
		{
			childTform[i].gameObject.layer = LayerMask.NameToLayer ("Ground");
		}
	}

	//! ステージ変更の初期化
	public void InitStageChange()
	{
		// Counters restart, and the first stage piece is set up without playing its BGM or stage
		// animation; StageChange does those for later stages.
		m_StageCount						= 0;
		m_PieceCount						= 0;
		
		// 最初は海のみ表示
		m_Stage.Init();

		// 最初のステージを呼び出す
		FirstStage();
	}

	//! 最初のステージアニメーション
	public void FirstStage()
	{
		// アニメーションの参照を入れる
		m_NowStage							= m_LineClear1;
		
		// ツリーの木の初期化
		m_NowStage.Clear();
		
		// ツリーの木を適用させる
		m_NowStage.ApplyTree( 0 );
	}

	//! ステージ変更
	public void StageChange()
	{
		// ステージの判別
		int count		= m_StageCount % 3;
		
		// いかだアニメーションの再生
		if( count == 0 )
		{
			// アニメーションの参照を入れる
			m_NowStage				= m_LineClear1;

			// ステージのアニメーション再生
			m_Stage.Start1Anim();
		}
		else if( count == 1 )
		{
			// アニメーションの参照を入れる
			m_NowStage				= m_LineClear2;

			// ステージのアニメーション再生
			m_Stage.Start2Anim();
		}
		else
		{
			// アニメーションの参照を入れる
			m_NowStage				= m_LineClear3;

			// ステージのアニメーション再生
			m_Stage.Start3Anim();
		}
		
		// BGMの再生
		m_NowStage.PlayBGM();
		
		// ツリーの木の初期化
		m_NowStage.Clear();
		
		// ツリーの木を適用させる
		m_NowStage.ApplyTree( m_StageCount );
	}

	//! ゲームオーバー判定をする
	public bool CheckGameOver()
	{
		// 現在打っている動物がない場合はゲームオーバー
		bool gameOver = false;
		// The game is over when no icons remain and every placed animal is still; CheckStillness
		// is true for an empty list, so no icons and no placed animals also ends the game.
		if( m_NewAnimal.Count == 0 && this.CheckStillness() == true)
		{
			gameOver = true;
		}

		// ジャンプした動物や転がっている動物がいた場合はリザルトへ
		if( this.CheckAnimalDead() == true || gameOver == true )
		{
			// ApplyResult(true) sets GameOverFlag and switches to RESULT, and the caller gets
			// true.
			this.ApplyResult( true );
			
			return true;
		}
		if( m_NewAnimal == null )
		{
			// 打つアニメーションが生成されていなかったらリザルトへ
			this.ApplyResult( true );
			
			return true;
		}
		
		return false;
	}

	//! ゲームクリアの判定をする
	public bool CheckGameClear()
	{
		// SubIndex rewinds so the next stage's IdList is read from its start.
		SubIndex			= 0;
			
		StageClearCount ++;

		// m_StageCount rises before StageClear calls StageChange, so the first clear gives 1 % 3 =
		// 1 and the second stage piece; after three clears the rotation returns to the first
		// piece.
		m_StageCount		++;
			
		// ステージクリアの解析
		if( CustomSaveData.save_field.totalHighScore <= 500 )
		{
			// The saved clear total grows by one per clear only while it is at most 500, so it
			// stops at 501.
			CustomSaveData.save_field.totalHighScore ++;
		}
			
		if( CustomSaveData.save_field.totalHighScore >= 300 )
		{
			// Every threshold already reached is unlocked again on each clear at 100.0 progress; a
			// total of 120 calls the 100, 50 and 10 unlocks.
			Singleton<GooglePlayGameService>.GetInstance().UnlockAchievement("YOUR_ACHIEVEMENT_ID_300", 100.0f);
		}
		
		if( CustomSaveData.save_field.totalHighScore >= 200 )
		{
			Singleton<GooglePlayGameService>.GetInstance().UnlockAchievement("YOUR_ACHIEVEMENT_ID_200", 100.0f);
		}
		
		if( CustomSaveData.save_field.totalHighScore >= 100 )
		{
			Singleton<GooglePlayGameService>.GetInstance().UnlockAchievement("YOUR_ACHIEVEMENT_ID_100", 100.0f);
		}
		
		if( CustomSaveData.save_field.totalHighScore >= 50 )
		{
			Singleton<GooglePlayGameService>.GetInstance().UnlockAchievement("YOUR_ACHIEVEMENT_ID_50", 100.0f);
		}
		
		if( CustomSaveData.save_field.totalHighScore >= 10 )
		{
			Singleton<GooglePlayGameService>.GetInstance().UnlockAchievement("YOUR_ACHIEVEMENT_ID_10", 100.0f);
		}
		
		// 最大ステージの判定取得
		if( this.CharaList.Param.Length <= StageClearCount )
		{
			// With no id list left the run ends as a clear with GameOverFlag false; with 3
			// entries, the third clear goes to RESULT.
			this.ApplyResult( false );
		}
		else
		{
			// ステージ移行
			StageClear();
				
			// ステートの切り替え
			ChangeState( GameController.STATE.STAGE_CHANGE );
		}
		
		// Returns true whichever branch ran.
		return true;
	}
	
	public void ApplyResult( bool gameover )
	{
		GameOverFlag	= gameover;

		this.ChangeState( GameController.STATE.RESULT );
	}

	//! ポーズを設定
	//! @param[in] pause true でポーズする
	public static void SetPause( bool pause )
	{
		// Pause is written only while a controller exists; CheckPause reads the static flag
		// directly.
		if( Instance != null )
		{
			Pause		= pause;
		}
	}
	
	//! ポーズ判定
	//! @return true ポーズ中  false ポーズしていない
	public static bool CheckPause()
	{
		return Pause;
	}
	
	//! スコア取得
	//! @return スコア
	public static int GetScore()
	{
		if( Instance != null )
		{
			return Instance.Score;
		}
		
		// Gives 0 when no controller exists.
		return 0;
	}

	//! カメラの取得
	public static Camera GetGameCamera()
	{
		if( Instance != null )
		{
			return Instance.GameCamera;
		}

		return null;
	}

	//! カメラ縦幅取得
	public static float GetOrthographicSize()
	{
		// Requires Instance to be set. Returns the full visible height, twice orthographicSize
		// (size 400 gives 800), and falls back to 800 when the camera is null.
		Camera camera		= Instance.GameCamera;

		float orthoSize		= 800.0f;

		if( camera != null )
		{
			orthoSize = camera.orthographicSize * 2.0f;
		}

		return orthoSize;
	}

	//! カメラ横幅取得
	public static float GetWidth()
	{
		// Half the visible width: with orthographicSize 400 and a 720 by 1280 screen, 800 × 0.5625
		// / 2 = 225.
		float scale			= (float)Screen.width / (float)Screen.height;
		float orthoSize		= GetOrthographicSize();

		return ( orthoSize * scale ) / 2.0f;
	}

	public void ReadyShow()
	{
		// ReadyShow, GoShow and ReadyGoEffectEnd run in that order: the five ready sprites show
		// and animate, then they hide while the two GO sprites play, then all seven hide and stop.
		m_StringReady1Script.enabled	= true;
		m_StringReady2Script.enabled	= true;
		m_StringReady3Script.enabled	= true;
		m_StringReady4Script.enabled	= true;
		m_StringReady5Script.enabled	= true;
		m_StringGoGScript.enabled		= false;
		m_StringGoOScript.enabled		= false;
		m_StringReady1Animation.Play();
		m_StringReady2Animation.Play();
		m_StringReady3Animation.Play();
		m_StringReady4Animation.Play();
		m_StringReady5Animation.Play();
	}
	
	public void GoShow()
	{
		m_StringReady1Script.enabled	= false;
		m_StringReady2Script.enabled	= false;
		m_StringReady3Script.enabled	= false;
		m_StringReady4Script.enabled	= false;
		m_StringReady5Script.enabled	= false;
		m_StringGoGScript.enabled		= true;
		m_StringGoOScript.enabled		= true;
		m_StringGoGAnimation.Play();
		m_StringGoOAnimation.Play();
	}

	public void ReadyGoEffectEnd()
	{
		m_StringReady1Script.enabled	= false;
		m_StringReady2Script.enabled	= false;
		m_StringReady3Script.enabled	= false;
		m_StringReady4Script.enabled	= false;
		m_StringReady5Script.enabled	= false;
		m_StringGoGScript.enabled		= false;
		m_StringGoOScript.enabled		= false;
		m_StringReady1Animation.Stop();
		m_StringReady2Animation.Stop();
		m_StringReady3Animation.Stop();
		m_StringReady4Animation.Stop();
		m_StringReady5Animation.Stop();
		m_StringGoGAnimation.Stop();
		m_StringGoOAnimation.Stop();
	}

	public void UIShow( bool act )
	{
		// The pause and dock sprites are shown or hidden together.
		m_PauseScript.enabled	= act;
		m_DockScript.enabled	= act;
	}
	
	public void TutorialShow()
	{
		// TutorialShow plays the show clip and stops the hide clip. TutorialBack swaps the two
		// clips and hides the backdrop but leaves the sprite enabled, and TutorialHide then
		// disables the sprite.
		m_TutorialBack.SetActive( true );
		m_TutorialScript.enabled = true;
		m_TutorialAnimation.Play("TutorialShowAnimation");
		m_TutorialAnimation.Stop("TutorialHideAnimation");
	}
	
	public void TutorialBack()
	{
		m_TutorialBack.SetActive( false );
		m_TutorialAnimation.Stop("TutorialShowAnimation");
		m_TutorialAnimation.Play("TutorialHideAnimation");
	}
	
	public void TutorialHide()
	{
		m_TutorialScript.enabled = false;
		m_TutorialBack.SetActive( false );
	}

	//! ステージのスコア
	public int StageScore()
	{
		// Returns the stage rotation counter, not m_Score.
		return m_StageCount;
	}

	//! ピースのカウント
	public int GetPieceCount()
	{
		return m_PieceCount;
	}

	//! ピースのカウント
	public void AddPieceCount()
	{
		// Raised only here and reset in InitStageChange.
		m_PieceCount ++;
	}

	//! 打つ為の動物を取得
	//! @return 動物
	public ExAnimalBase GetTargetAnimal()
	{
		return m_TargetAnimal;
	}
	
	//! 打つ為の動物をセットする
	//! @param 動物
	public void SetTargetAnimal( ExAnimalBase animal )
	{
		m_TargetAnimal		= animal;
	}

	//! テスト用に動物を初期化する
	private void InitHitTestAnimal()
	{
		GameObject obj		= null;
		
		// Builds one probe per prefab under TestHit, each initialised with InitTest and a KIND
		// equal to its prefab index, so SelectTestAnimal can index this array by KIND.
		m_HitTestAnimal		= new ExAnimalBase[ AnimalPrefas.Length ];
		
		for( int i = 0; i < m_HitTestAnimal.Length; i ++ )
		{
			// 動物オブジェクトの生成
			obj				= Instantiate( AnimalPrefas[ i ] ) as GameObject;
			
			if( obj != null )
			{
				obj.transform.parent	= m_TestHitRoot.transform;
				
				// 親のクラスを取得
				m_HitTestAnimal[ i ]	= obj.GetComponent<ExAnimalBase>();
			}
			
			if( m_HitTestAnimal[ i ] != null )
			{
				m_HitTestAnimal[ i ].InitTest( (ExAnimalBase.KIND)i );
			}
		}
	}

	//! テスト用動物の非表示
	public void ClearTestAnimal()
	{
		for( int i = 0; i < m_HitTestAnimal.Length; i ++ )
		{
			// Deactivates every probe; each slot must hold a component.
			m_HitTestAnimal[ i ].SetActive( false );
		}
	}

	//! テスト用動物を指定する
	public ExAnimalBase SelectTestAnimal( ExAnimalBase.KIND index )
	{
		// All probes are hidden first so only the selected kind is active; InitTest runs again
		// before activation and InitTest2 after it.
		ClearTestAnimal();
		
		m_TestAnimal = m_HitTestAnimal[(int)index];
		m_TestAnimal.InitTest( index );
		m_TestAnimal.SetActive( true );
		m_TestAnimal.InitTest2();

		return m_TestAnimal;
	}

	//! カメラ高さ取得
	public float GetCameraHeight()
	{
		return m_CameraHeight;
	}

	//! カメラ位置の更新処理
	public void SetCameraHeight( bool addFlag, float height )
	{
		// Both cameras get x 0 and y 570 plus m_CameraHeight and keep their own z, while the front
		// UI camera is not moved. With addFlag true, a stored 30 plus 5 gives 35 and y 605; with
		// addFlag false and 0, y is 570.
		Vector3 pos1			= GameCamera.transform.position;
		Vector3 pos2			= GameUICamera.transform.position;

		// x 座標の初期化
		pos1.x 					= 0.0f;
		pos2.x 					= 0.0f;
		
		if( addFlag == false )
		{
			m_CameraHeight		= height;
		}
		else
		{
			m_CameraHeight		+= height;
		}
		
		//　カメラ位置の高さ調整
		pos1.y					= 570.0f + m_CameraHeight;
		pos2.y					= 570.0f + m_CameraHeight;
		
		// 差分反映
		GameCamera.transform.position		= pos1;
		GameUICamera.transform.position		= pos2;
	}

	//! カメラ位置の更新処理
	public void UpdateGameCamera( float speed = 100.0f )
	{
		// At the default speed of 100 and a 0.016 s frame, the camera climbs 1.6 units per frame
		// while the top animal stays at or above that screen line.
		Vector3 pos				= GetAnimalTop();
		
		// ゲーム画面の4割の位置よりも高いと判断すれば上昇
		if( GameCamera.WorldToScreenPoint( pos ).y >= Screen.height * 0.4f )
		{
			SetCameraHeight( true, speed * Time.deltaTime );
		}
	}

	//! 次のピースへ
	//! @param ステージクリアしているかどうか
	public void NextPiece( bool stageClear )
	{
		// 次の動物アイコン追加
		CreateNewAnimal( stageClear );
		
		// 動物アイコンの配置反映
		if( stageClear == true )
		{
			// バナナモーションへ移行
			ChangeState( GameController.STATE.BANANA_MOVE );
		}
		else
		{
			// 待機状態にする
			ChangeState( GameController.STATE.PLAYING_IDLE );
		}
	}

	//! 今のステージ取得
	//! @return 今のステージ
	public StageControll GetNowStage()
	{
		return m_NowStage;
	}
	
	public bool CheckStillness()
	{
		// True for an empty list; false as soon as any placed animal is not still.
		for( int i = 0; i < m_ListAnimal.Count; i ++ )
		{
			if (!m_ListAnimal[ i ].IsStillness()) 
			{
				return false;
			}
		}
		
		return true;
	}
}
