using UnityEngine;

/// <summary>
/// ゲームプレイ中の落下
/// </summary>
public class Game_State_Playing_Fall : State<GameController>
{
	// 関数
	/// <summary>
	/// 開始
	/// </summary>
	public override void OnEnter()
	{
		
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
		// On game over this state does nothing further and waits.
		if (Owner.CheckGameOver())
		{
			return;
		}

		// クリア状態？
		if (Owner.CheckAnimalClear() == true)
		{
			Owner.ChangeState(GameController.STATE.CLEAR_COUNTDOWN);
		}
		else
			Owner.NextPiece(false);
	}
};
