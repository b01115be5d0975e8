/*
 * Result screen that wires its buttons once in Initialize and is filled and opened by Show. Show
 * writes the title, score, class and new-record mark, blanks the ranking area and resets
 * App.Ranking.IsSendSuccess before opening. ShowRanking and ShowRankingError later write into the
 * same label array. The share buttons pass true, the result variant, and the achievement button
 * calls the GooglePlayGameService singleton directly.
 */
using UnityEngine;

//!
//! リザルト画面 (UIManager.CreateResult / CreateOver が開く)
//!
public class ResultScreen : EX2D_GUIController
{
	[SerializeField]
	private TextMesh	m_TitleLabel;

	[SerializeField]
	private TextMesh	m_ScoreLabel;

	[SerializeField]
	private TextMesh	m_ClassLabel;

	[SerializeField]
	private TextMesh	m_NewLabel;			//!< ハイスコア更新の印

	[SerializeField]
	private TextMesh[]	m_RankingLabels;	//!< ランキングの行 (エラー時は見出しと本文)

	[SerializeField]
	private TextMesh	m_BestLabel;		//!< 自分のハイスコア

	[SerializeField]
	private EX2D_Button	m_RetryButton;

	[SerializeField]
	private EX2D_Button	m_TitleButton;

	[SerializeField]
	private EX2D_Button	m_RankingButton;

	[SerializeField]
	private EX2D_Button	m_AchievementButton;

	[SerializeField]
	private EX2D_Button	m_TwitterButton;

	[SerializeField]
	private EX2D_Button	m_LineButton;

	[SerializeField]
	private EX2D_Button	m_GooglePlusButton;

	[SerializeField]
	private EX2D_Button	m_FacebookButton;

	public override void Initialize()
	{
		UIManager ui	= App.UI;

		// Retry and To Title call Close before the controller request, as in the pause menu.
		SetButton( m_RetryButton,		ui.GetCommonMessage( Message.Common_msg.RETRY ),		btn => { Close(); GameControllerBase.BaseInstance.RequestRetry(); } );
		SetButton( m_TitleButton,		ui.GetCommonMessage( Message.Common_msg.TO_TITLE ),		btn => { Close(); GameControllerBase.BaseInstance.RequestTitle(); } );
		SetButton( m_RankingButton,		ui.GetCommonMessage( Message.Common_msg.RANKING ),		btn => GameControllerBase.BaseInstance.RequestRanking() );
		SetButton( m_AchievementButton,	ui.GetCommonMessage( Message.Common_msg.ACHIEVEMENT_BUTTONCAPTION ),	btn => Singleton<GooglePlayGameService>.GetInstance().ShowAchievements() );

		// リザルトの共有
		SetButton( m_TwitterButton,		"Twitter",	btn => GameControllerBase.BaseInstance.ShareTwitter( true ) );
		SetButton( m_LineButton,		"LINE",		btn => GameControllerBase.BaseInstance.ShareLine( true ) );
		SetButton( m_GooglePlusButton,	"Google+",	btn => GameControllerBase.BaseInstance.ShareGooglePlus( true ) );
		SetButton( m_FacebookButton,	"Facebook",	btn => GameControllerBase.BaseInstance.ShareFacebook( true ) );
	}

	//! 結果を表示して開く
	//! @param[in] title     見出し
	//! @param[in] score     単位付きのスコア
	//! @param[in] className 称号
	//! @param[in] isNew     ハイスコア更新
	public void Show( string title, string score, string className, bool isNew )
	{
		m_TitleLabel.text	= title;
		m_ScoreLabel.text	= score;
		m_ClassLabel.text	= className;
		// The mark is a fixed English string, and it is blank when the score is no new record.
		m_NewLabel.text		= isNew ? "NEW!" : string.Empty;

		// このリザルトではまだ送信していない (前回の成功でローカルハイスコアを消さない)
		App.Ranking.IsSendSuccess	= false;

		// An empty array blanks every ranking label and the best-score label, so the previous
		// result's rows are not shown.
		ShowRanking( new string[ 0 ], string.Empty );
		Open();
	}

	//! ランキングの行と自分のハイスコアを表示する (ラベルの数まで)
	public void ShowRanking( string[] lines, string best )
	{
		for( int i = 0; i < m_RankingLabels.Length; i ++ )
		{
			m_RankingLabels[ i ].text	= ( i < lines.Length ) ? lines[ i ] : string.Empty;
		}
		m_BestLabel.text	= best;
	}

	//! 通信エラーを表示する
	public void ShowRankingError( string title, string message )
	{
		// The title goes in the first label and the message in the second. Any further labels and
		// the best label are cleared.
		ShowRanking( new string[] { title, message }, string.Empty );
	}
}
