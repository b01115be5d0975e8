/*
 * Title screen that fills its labels from the message tables and plays the OPENING track when
 * opened. Its Start button closes the screen and asks the game controller to start.
 */
using UnityEngine;

//!
//! タイトル画面 (WAIT 中に表示; Start でゲーム開始)
//!
public class TitleScreen : EX2D_GUIController
{
	[SerializeField]
	private TextMesh	m_TitleLabel;

	[SerializeField]
	private EX2D_Button	m_StartButton;

	public override void Initialize()
	{
		m_TitleLabel.text	= App.UI.GetGameMessage( Message.Game_msg.GAME_TITLE );

		SetButton( m_StartButton, App.UI.GetCommonMessage( Message.Common_msg.GAMESTART ), OnStart );
	}

	//! タイトルの曲 (ゲーム開始時に Game_State_Start が止める)
	public override void OnOpened()
	{
		base.OnOpened();
		App.Sound.PlayBGM( "OPENING", 1.0f, SoundManager.SOUND_KIND.BGM_00 );
	}

	private void OnStart( EX2D_Button btn )
	{
		Close();
		GameControllerBase.BaseInstance.RequestGameStart();
	}
}
