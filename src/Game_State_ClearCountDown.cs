/*
 * Shows a 3-2-1 countdown while the stacked animals meet the clear condition. After 3 s it freezes
 * the animals and hands off to MONKEY; as soon as the condition fails it returns to PLAYING_IDLE.
 * The three flags make each number appear once and in order.
 */
using UnityEngine;

/// <summary>
/// クリアカウントダウン
/// </summary>
public class Game_State_ClearCountDown : State<GameController>
{
	private float m_Time = 0;

	private bool m_OneFlag = false;
	private bool m_TwoFlag = false;
	private bool m_ThreeFlag = false;

	// 関数
	/// <summary>
	/// 開始
	/// </summary>
	public override void OnEnter()
	{
		// Only when PrevState is NUM does entry reset the timer and flags and start the stage's
		// monkey animation; otherwise PrevState is set back to NUM and the previous timer and
		// flags are kept.
		if (GameController.PrevState == GameController.STATE.NUM)
		{
			m_Time = 0;

			m_OneFlag = false;
			m_TwoFlag = false;
			m_ThreeFlag = false;
			Owner.GetNowStage().AnimateMonkey();
		}

		else
			GameController.PrevState = GameController.STATE.NUM;
	}

	/// <summary>
	/// 終了
	/// </summary>
	public override void OnExit()
	{
	}

	/// <summary>
	/// 実行処理
	/// </summary>
	void Update()
	{
		m_Time += Time.deltaTime;

		if (!m_ThreeFlag)
		{
			// The condition is always true after the increment, so "3" is shown on the first
			// update.
			if (m_Time >= 0.0f)
			{
				GameController.Instance.EffectRoot.CountThreeShow();
				m_ThreeFlag = true;
			}
		}

		else if(!m_TwoFlag)
		{
			if (m_Time >= 1.0f)
			{
				GameController.Instance.EffectRoot.CountTwoShow();
				m_TwoFlag = true;
			}
		}

		else if(!m_OneFlag)
		{
			if (m_Time >= 2.0f)
			{
				GameController.Instance.EffectRoot.CountOneShow();
				m_OneFlag = true;
			}
		}

		// クリアしなかった場合は元の状態に戻す
		if (!Owner.CheckAnimalClear())
		{
			// The clear check runs on every update, whatever the countdown progress, so a loss at
			// any moment stops the effect and restarts the timer.
			GameController.Instance.EffectRoot.CountEffectStop();
			m_Time = 0;
			Owner.ChangeState(GameController.STATE.PLAYING_IDLE);
		}
		else
		{
			if(m_Time >= 3.0f)
			{
				Owner.FreezeAnimal(true);
				GameController.Instance.EffectRoot.CountEffectStop();
				m_Time = 0;
				Owner.ChangeState(GameController.STATE.MONKEY);
			}
		}
	}
};
