using UnityEngine;

/// <summary>
/// ポーズ中
/// </summary>
public class Game_State_Pause : State<GameController>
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
	}
};
