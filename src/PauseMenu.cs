/*
 * Pause menu that fills its labels and buttons from the common message table and sends each button
 * to the game controller singleton. Resume and the Escape key both go through OnEscape, which asks
 * the controller to close the menu. Retry and To Title close this screen first and then make their
 * request. The share buttons pass false, the in-game variant, where the result screen passes true.
 */
using UnityEngine;

//!
//! ポーズメニュー (GameUI.PressPause が開く)
//!
public class PauseMenu : EX2D_GUIController
{
	[SerializeField]
	private TextMesh	m_TitleLabel;

	[SerializeField]
	private TextMesh	m_ShareLabel;

	[SerializeField]
	private EX2D_Button	m_ResumeButton;

	[SerializeField]
	private EX2D_Button	m_RetryButton;

	[SerializeField]
	private EX2D_Button	m_TitleButton;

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

		m_TitleLabel.text	= ui.GetCommonMessage( Message.Common_msg.MENU );
		m_ShareLabel.text	= ui.GetCommonMessage( Message.Common_msg.SNS_BUTTON );

		// Resume reuses OnEscape, so the button and the Escape key follow one path.
		SetButton( m_ResumeButton,	ui.GetCommonMessage( Message.Common_msg.WEBVIEW_BACK ),	btn => OnEscape() );
		SetButton( m_RetryButton,	ui.GetCommonMessage( Message.Common_msg.RETRY ),		btn => { Close(); GameControllerBase.BaseInstance.RequestRetry(); } );
		SetButton( m_TitleButton,	ui.GetCommonMessage( Message.Common_msg.TO_TITLE ),		btn => { Close(); GameControllerBase.BaseInstance.RequestTitle(); } );

		// ゲーム中の共有
		SetButton( m_TwitterButton,		"Twitter",	btn => GameControllerBase.BaseInstance.ShareTwitter( false ) );
		// The share captions are fixed strings rather than table messages.
		SetButton( m_LineButton,		"LINE",		btn => GameControllerBase.BaseInstance.ShareLine( false ) );
		SetButton( m_GooglePlusButton,	"Google+",	btn => GameControllerBase.BaseInstance.ShareGooglePlus( false ) );
		SetButton( m_FacebookButton,	"Facebook",	btn => GameControllerBase.BaseInstance.ShareFacebook( false ) );
	}

	//! Escキーは Resume と同じ
	public override void OnEscape()
	{
		GameControllerBase.BaseInstance.RequestClosePauseMenu();
	}
}
