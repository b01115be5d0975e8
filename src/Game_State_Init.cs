using UnityEngine;

/// <summary>
/// 初期化処理
/// </summary>
public class Game_State_Init : State<GameController>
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
		// ポーズ中
		if (GameController.CheckPause() == true)
		{
			
		}

		else
		{
			if(GameController.GateObject != null)
				GameController.GateObject.SetActive(true);
			Owner.GameStart();
			// インゲームに
			Owner.ChangeState(GameController.STATE.READY);
		}
	}
};
