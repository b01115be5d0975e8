using UnityEngine;
using System.Collections.Generic;

//!
//! UI管理 (App.UI)
//!
//! Holds the message tables, the screens and the fade. Screens register here when they open; the
//! last one opened and still open is the front screen, which alone takes buttons and the Escape key
//! (with no screen open, the in-game GameUI takes Escape).
//!
public class UIManager : Singleton<UIManager>
{
	//! ゲームオーバーの見出し (メッセージテーブルに該当IDがない)
	private const string GAME_OVER_TEXT		= "Game Over";

	[SerializeField]
	private TextAsset		m_GameMessage;		//!< Game_msg テーブル (1行 "ID<TAB>テキスト")

	[SerializeField]
	private TextAsset		m_CommonMessage;	//!< Common_msg テーブル

	[SerializeField]
	private TitleScreen		m_TitleScreen;

	[SerializeField]
	private PauseMenu		m_PauseMenu;

	[SerializeField]
	private ResultScreen	m_ResultScreen;

	[SerializeField]
	private GameUI			m_GameUI;			//!< ゲーム中の画面 (ポーズボタン)

	private string[]		m_GameTexts;
	private string[]		m_CommonTexts;

	private List<EX2D_GUIController>	m_Screens	= new List<EX2D_GUIController>();	//!< 開いている画面 (最後が前面)

	//! フェード
	private bool			m_Fading		= false;
	private float			m_FadeTime		= 0.0f;
	private float			m_FadeTimer		= 0.0f;
	private System.Action	m_FadeComplete	= null;

	public TitleScreen TitleScreen		{ get { return m_TitleScreen; } }
	public PauseMenu PauseMenu			{ get { return m_PauseMenu; } }
	public ResultScreen ResultScreen	{ get { return m_ResultScreen; } }

	//! UIカメラ (UIルートのカメラ)
	public Camera UICamera				{ get { return GetComponent<Camera>(); } }

	//! フェード中か
	public bool IsFading				{ get { return m_Fading; } }

	//! 前面の画面 (なければ null)
	public EX2D_GUIController FrontScreen
	{
		get { return m_Screens.Count > 0 ? m_Screens[ m_Screens.Count - 1 ] : null; }
	}

	//! その画面が前面か (開いている画面がなければ、ゲーム中の画面など開閉しない画面が前面)
	public bool IsFront( EX2D_GUIController screen )
	{
		// With no screen open, every screen counts as the front.
		return m_Screens.Count == 0 || FrontScreen == screen;
	}

	//! 開いた画面を前面に登録する
	public void AddScreen( EX2D_GUIController screen )
	{
		// Remove then Add moves a reopened screen to the front without adding it twice.
		m_Screens.Remove( screen );
		m_Screens.Add( screen );
	}

	//! 閉じた画面を外す
	public void RemoveScreen( EX2D_GUIController screen )
	{
		m_Screens.Remove( screen );
	}

	//! ゲーム用メッセージ取得 (ない場合はID名)
	public string GetGameMessage( Message.Game_msg id )
	{
		if( m_GameTexts == null && m_GameMessage != null )
		{
			m_GameTexts		= LoadTable( m_GameMessage, typeof( Message.Game_msg ) );
		}
		// The table is read on first use; an id missing from the file falls back to its enum name.
		return ( m_GameTexts != null && m_GameTexts[ (int)id ] != null ) ? m_GameTexts[ (int)id ] : id.ToString();
	}

	//! 共通メッセージ取得 (ない場合はID名)
	public string GetCommonMessage( Message.Common_msg id )
	{
		if( m_CommonTexts == null && m_CommonMessage != null )
		{
			m_CommonTexts	= LoadTable( m_CommonMessage, typeof( Message.Common_msg ) );
		}
		return ( m_CommonTexts != null && m_CommonTexts[ (int)id ] != null ) ? m_CommonTexts[ (int)id ] : id.ToString();
	}

	//! 全ステージクリアのリザルト画面を開く
	public void CreateResult( string score, string className, bool isNew )
	{
		m_ResultScreen.Show( GetCommonMessage( Message.Common_msg.STAGECLEAR ), ScoreText( score ), className, isNew );
	}

	//! ゲームオーバーのリザルト画面を開く
	public void CreateOver( string score, string className, bool isNew )
	{
		// Uses the fixed text above, not a table message, so it is not localized.
		m_ResultScreen.Show( GAME_OVER_TEXT, ScoreText( score ), className, isNew );
	}

	//! 全画面フェード
	//! @param[in] fadeOut    true で暗くする、false で明るくする (フェード用の絵はないので時間だけ)
	//! @param[in] time       秒
	//! @param[in] onComplete 終了時の処理
	public void Fade( bool fadeOut, float time, System.Action onComplete )
	{
		// A new fade replaces any running one, and the earlier onComplete is dropped without
		// running.
		m_Fading		= true;
		m_FadeTime		= time;
		m_FadeTimer		= 0.0f;
		m_FadeComplete	= onComplete;
	}

	void Update()
	{
		if( m_Fading )
		{
			m_FadeTimer		+= Time.deltaTime;

			// A time of 0 or less completes on the next Update.
			float rate		= ( m_FadeTime > 0.0f ) ? Mathf.Clamp( m_FadeTimer / m_FadeTime, 0.0f, 1.0f ) : 1.0f;

			if( rate >= 1.0f )
			{
				// Cleared before the call, so a callback that starts another fade, as
				// RequestGameStart does, is not wiped out.
				System.Action complete	= m_FadeComplete;

				m_Fading		= false;
				m_FadeComplete	= null;

				if( complete != null )
				{
					complete();
				}
			}
			// Escape is ignored for the whole fade.
			return;
		}

		// Escキーは前面の画面へ (なければゲーム中の画面)
		if( Input.GetKeyDown( KeyCode.Escape ) )
		{
			// The open screens come first, and GameUI takes Escape only when none is open.
			EX2D_GUIController front	= FrontScreen != null ? FrontScreen : m_GameUI;

			if( front != null )
			{
				front.OnEscape();
			}
		}
	}

	//! スコアに単位を付ける (1以下は単数形)
	private string ScoreText( string score )
	{
		int value	= 0;

		int.TryParse( score, out value );

		// Example: 2 gives UNIT and 1 gives UNIT_SINGLE; a non-number parses as 0, so it also gets
		// UNIT_SINGLE.
		return score + " " + GetGameMessage( value > 1 ? Message.Game_msg.UNIT : Message.Game_msg.UNIT_SINGLE );
	}

	//! メッセージテーブルの読み込み ("\n" は改行)
	private static string[] LoadTable( TextAsset asset, System.Type idType )
	{
		// Sized by the number of enum values and indexed by value, so ids must run from 0 to N-1
		// without gaps.
		string[] table	= new string[ System.Enum.GetValues( idType ).Length ];

		foreach( string line in asset.text.Split( '\n' ) )
		{
			int tab		= line.IndexOf( '\t' );

			// Lines with no tab, a tab first, or an unknown id are skipped; a repeated id keeps
			// the last line.
			if( tab <= 0 || !System.Enum.IsDefined( idType, line.Substring( 0, tab ) ) )
			{
				continue;
			}
			// A literal backslash followed by n in the file becomes a newline.
			table[ (int)System.Enum.Parse( idType, line.Substring( 0, tab ) ) ]	= line.Substring( tab + 1 ).TrimEnd( '\r' ).Replace( "\\n", "\n" );
		}
		return table;
	}
}
