/*
 * Base for the game controller: screen buttons call its public methods, which run fixed fade
 * sequences on the UI and call abstract hooks at set points. Share methods have a hook fill a
 * protected message and pass it to Native. RequestRanking sends an encoded score and formats the
 * fetched table through the decode hook.
 */
using UnityEngine;

//!
//! ゲームコントローラーの基底クラス
//!
//! The screens' buttons call the Request/Share methods; each runs its flow (fades on the UI, the
//! native share, the ranking) and calls the hooks the game overrides at their points.
//!
public abstract class GameControllerBase : MonoBehaviour
{
	//! フェード時間 (秒)
	private const float FADE_TIME		= 0.5f;

	public static GameControllerBase BaseInstance	= null;

	protected string	m_TwitterMessage	= string.Empty;		//!< ツイッターに送信する文章
	protected string	m_LineMessage		= string.Empty;		//!< LINE に送信する文章
	protected string	m_GooglePlusMessage	= string.Empty;		//!< グーグルプラスに送信する文章

	private string		m_RankingHighScore	= string.Empty;

	//! ランキングに表示する自分のハイスコア (OnRequestCreateMyHighScore が作る)
	public string RankingHighScore
	{
		get { return m_RankingHighScore; }
		set { m_RankingHighScore = value; }
	}

	//! SNS に送る文章・データの作成 (ゲーム中 / リザルト時)
	protected abstract void OnRequestCreateTwitterMessage();
	protected abstract void OnRequestCreateResultTwitterMessage();
	protected abstract void OnRequestCreateLineMessage();
	protected abstract void OnRequestCreateResultLineMessage();
	protected abstract void OnRequestCreateGooglePlusMessage();
	protected abstract void OnRequestCreateResultGooglePlusMessage();
	protected abstract void OnRequestCreateFacebookInfo();
	protected abstract void OnRequestCreateResultFacebookInfo();

	//! 画面遷移
	protected abstract void OnCompleteGameStartFadeOut();
	protected abstract void OnCompleteGameStartFadeIn();
	protected abstract void OnRequestRetryFadeStart();
	protected abstract void OnCompleteRetryFadeOut();
	protected abstract void OnRequestTitleFadeStart();
	protected abstract void OnCompleteTitleFadeOut();
	protected abstract void OnRequestClosePauseMenu();

	//! ランキング
	protected abstract int OnRequestEncodeRankingSendData();
	protected abstract string OnRequestDecodeRankingReceiveData( int data );
	protected abstract void OnRequestCreateMyHighScore();

	//! ゲーム開始 (タイトルの Start ボタン)
	public void RequestGameStart()
	{
		// Fade out; in its callback the game swaps state, then the fade back in calls
		// OnCompleteGameStartFadeIn when it ends.
		App.UI.Fade( true, FADE_TIME, () =>
		{
			OnCompleteGameStartFadeOut();
			App.UI.Fade( false, FADE_TIME, OnCompleteGameStartFadeIn );
		} );
	}

	//! リトライ (ポーズメニュー・リザルトの Retry ボタン)
	public void RequestRetry()
	{
		// The start hook runs before the fade begins, while the retry setup runs only once the
		// screen is fully faded out.
		OnRequestRetryFadeStart();
		App.UI.Fade( true, FADE_TIME, () =>
		{
			OnCompleteRetryFadeOut();
			App.UI.Fade( false, FADE_TIME, null );
		} );
	}

	//! タイトルへ (ポーズメニュー・リザルトの Title ボタン)
	public void RequestTitle()
	{
		OnRequestTitleFadeStart();
		App.UI.Fade( true, FADE_TIME, () =>
		{
			OnCompleteTitleFadeOut();
			// The title screen opens while the screen is dark, so it is in place when the fade in
			// starts.
			App.UI.TitleScreen.Open();
			App.UI.Fade( false, FADE_TIME, null );
		} );
	}

	//! ポーズメニューを閉じる (Resume ボタン・Escキー)
	public void RequestClosePauseMenu()
	{
		App.UI.PauseMenu.Close();
		OnRequestClosePauseMenu();
	}

	//! ツイッターで共有
	//! @param[in] result true でリザルトの文章
	public void ShareTwitter( bool result )
	{
		if( result )	OnRequestCreateResultTwitterMessage();
		else			OnRequestCreateTwitterMessage();

		// The hook must fill m_TwitterMessage first; whatever it holds, even an empty string, is
		// sent.
		Native.ShareTwitter( m_TwitterMessage );
	}

	//! LINE で共有
	public void ShareLine( bool result )
	{
		if( result )	OnRequestCreateResultLineMessage();
		else			OnRequestCreateLineMessage();

		Native.ShareLine( m_LineMessage );
	}

	//! グーグルプラスで共有
	public void ShareGooglePlus( bool result )
	{
		if( result )	OnRequestCreateResultGooglePlusMessage();
		else			OnRequestCreateGooglePlusMessage();

		Native.ShareGooglePlus( m_GooglePlusMessage );
	}

	//! フェイスブックで共有 (リンク名・URL、そして説明文を設定してから)
	public void ShareFacebook( bool result )
	{
		// Runs before the hooks, and Native.ShareFacebook then reads the Facebook static fields as
		// they stand.
		GameController.Instance.SetFaceBookData();

		if( result )	OnRequestCreateResultFacebookInfo();
		else			OnRequestCreateFacebookInfo();

		Native.ShareFacebook();
	}

	//! ランキング (リザルトの Ranking ボタン): ローカルハイスコアを送信し、順位を表示する
	public void RequestRanking()
	{
		ResultScreen screen		= App.UI.ResultScreen;
		RankingData[] rows		= null;

		// The flag is set even when the send or the fetch below fails.
		GameController.RankingFlag	= true;

		// The table is fetched only after a successful send; a failed send or a null table both
		// show the network error.
		if( App.Ranking.Send( OnRequestEncodeRankingSendData() ) )
		{
			rows	= App.Ranking.GetRanking();
		}

		if( rows == null )
		{
			screen.ShowRankingError( App.UI.GetCommonMessage( Message.Common_msg.RANKING_NETWORK_ERROR_TITLE ),
									App.UI.GetCommonMessage( Message.Common_msg.RANKING_NETWORK_ERROR_MESSAGE ) );
			return;
		}

		string[] lines	= new string[ rows.Length ];

		for( int i = 0; i < rows.Length; i ++ )
		{
			// Each score arrives as a string, is parsed to an int and decoded by the hook; a
			// non-numeric score makes int.Parse throw.
			lines[ i ]	= rows[ i ].rank + " " + rows[ i ].name + " " + OnRequestDecodeRankingReceiveData( int.Parse( rows[ i ].score ) );
		}

		// Fills RankingHighScore just before the best-score line reads it.
		OnRequestCreateMyHighScore();

		screen.ShowRanking( lines, App.UI.GetCommonMessage( Message.Common_msg.BEST_SCORE ) + " " + RankingHighScore );
	}
}
