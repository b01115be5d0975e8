/*
 * Starts the stage's banana grab from the top animal's position, then moves to STAGE_CLEAR once
 * the stage reports its animation finished, or at once if there is no stage.
 */
using UnityEngine;

public class Game_State_Monkey : State<GameController>
{
	private StageControll m_StageControll = null;
	
	/// <summary>
	/// 開始
	/// </summary>
	public override void OnEnter()
	{
		m_StageControll = Owner.GetNowStage();
		if (m_StageControll != null)
		{
			m_StageControll.StartBananaGet(Owner.GetAnimalTop());
		}
		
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
		if (m_StageControll != null)
		{
			// IsMonkeyAnimFlag reads the stage's m_State.
			if (!m_StageControll.IsMonkeyAnimFlag())
			{
				Owner.ChangeState(GameController.STATE.STAGE_CLEAR);
			}
		}
		else
			Owner.ChangeState(GameController.STATE.STAGE_CLEAR);
	}
};
