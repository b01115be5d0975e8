/*
 * Waits for the player to pick up an animal. It stops on game over, moves the camera, enters
 * CLEAR_COUNTDOWN when the clear condition holds, and otherwise starts a drag when the touched
 * animal accepts it. OnEnter sets GameController.PrevState to NUM, which ClearCountDown checks.
 */
using UnityEngine;

/// <summary>
/// ゲームプレイ中処理
/// </summary>
public class Game_State_Playing_Idle : State<GameController>
{
	/// <summary>
	/// 開始
	/// </summary>
	public override void OnEnter()
	{
		if(GameController.PrevState != GameController.STATE.NUM)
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
		if (Owner.CheckGameOver())
		{
			return;
		}

		// カメラを上下させる
		Owner.UpdateGameCamera(100.0f);

		// クリア状態？
		if (Owner.CheckAnimalClear() == true)
		{
			Owner.ChangeState(GameController.STATE.CLEAR_COUNTDOWN);
		}
		else
		{
			ExAnimalBase animal = Owner.GetTouchAnimal();
			if (animal != null && animal.ReqDrag())
			{
				// 次の動物をテスト用に出しておく
				ExAnimalBase next = Owner.SelectTestAnimal(animal.GetKind());
				// A test animal of the same kind is attached to the dragged one before the target
				// is set.
				animal.SetTestHitObject(next);
				Owner.SetTargetAnimal(animal);
				Owner.ChangeState(GameController.STATE.PLAYING_DRAG);
			}
		}
	}

	/// <summary>
	/// Returns the target animal only when the finger is on it and ReqDrag returns false; otherwise
	/// it returns null.
	/// </summary>
	private ExAnimalBase GetDragAnimal()
	{
		// タッチ対象の動物
		ExAnimalBase animal = Owner.GetTargetAnimal();
		// 既にドラッグしている動物がいて、指が乗っている
		if (animal.IsFingerHit() == false)
		{
			return null;
		}
		// Ｆの動物がドラッグ可能か
		if (animal.ReqDrag())
		{
			return null;
		}
		return animal;
	}
};
