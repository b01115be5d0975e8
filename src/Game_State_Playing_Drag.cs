/*
 * Moves the picked animal with the finger and records a drop point on the board; on release it
 * tries to drop the animal there. Each update first handles game over and the clear condition,
 * then moves the camera and processes the touch. On release with a recorded point, ReqFall decides
 * between putting the piece on the board (PLAYING_FALL) or failing back to PLAYING_IDLE.
 * TouchAnimalClear returns the icon and clears the controller's target and test animal.
 */
using UnityEngine;

/// <summary>
/// ゲームプレイ中のドラッグ処理
/// </summary>
public class Game_State_Playing_Drag : State<GameController>
{
	bool m_TouchFlag = false;
	Vector3 m_TouchPoint = Vector3.zero;
	// 関数
	/// <summary>
	/// 開始
	/// </summary>
	public override void OnEnter()
	{
		this.m_TouchPoint = Vector3.zero;
		this.m_TouchFlag = false;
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
		Vector3 touchPos = Vector3.zero;
		Vector3 tempPos = Vector3.zero;
		TouchPhase touchPhase = TouchPhase.Began;
		// 現在の落下対象
		ExAnimalBase animal = Owner.GetTargetAnimal();
		if (Owner.CheckGameOver())
		{
			TouchAnimalClear(animal);
			return;
		}

		// クリア状態？
		if (Owner.CheckAnimalClear() == true)
		{
			TouchAnimalClear(animal);
			Owner.ChangeState(GameController.STATE.CLEAR_COUNTDOWN);
		}

		else
		{
			Owner.UpdateGameCamera(100.0f);

			// タッチ判定
			if (Common.GetTouchPosition(ref touchPos))
			{
				// The upward offset scales with screen height against 800: at 1600 px,
				// TouchCompeHeight is doubled.
				float aspect = (float)Screen.height / 800.0f;
				touchPos.y += GameController.TouchCompeHeight * aspect;
				tempPos = touchPos;
				// 制限範囲外の領域を見ないようにタッチ判定
				if (Common.GetRaycastPoint2(Owner.GameCamera, 1 << LayerMask.NameToLayer("Game"), ref tempPos, ref touchPhase, Vector3.zero))
				{
					// The drop point is stored only when the raycast hits the "Game" layer, but
					// the animal follows the finger either way.
					tempPos.z = ExAnimalBase.IconSelectDepth;
					this.m_TouchPoint = tempPos;
					this.m_TouchFlag = true;
				}
				// 画面上の位置に
				tempPos = Common.GetScreenPosition(touchPos, 800.0f);

				if (animal != null)
				{
					tempPos.z = ExAnimalBase.IconSelectDepth;
					animal.SetPosition(tempPos);
				}
			}

			// 落下
			else
			{
				int pieceCount = Owner.GetPieceCount();
				// If the finger lifts before any raycast hit, nothing is dropped and the state
				// stays in drag.
				if( this.m_TouchFlag == true )
				{
					// 落下可能か
					if (animal.ReqFall(pieceCount, this.m_TouchPoint))
					{
						// ゲーム盤に飛ばす
						Owner.AddPieceCount();
						// The animal is moved from the new-animal list to the board list before
						// the fall state begins.
						Owner.RemoveNewAnimal(animal);
						Owner.AddAnimal(animal);
						Owner.ChangeState(GameController.STATE.PLAYING_FALL);
					}
					// 動いた
					else
					{
						App.Sound.PlaySE("FAILED");
						TouchAnimalClear(animal);
						Owner.ChangeState(GameController.STATE.PLAYING_IDLE);
					}
				}
			}
		}
	}

	/// <summary>
	/// Stacks the icon back, drops the test hit object, and clears the controller's test and target
	/// animals.
	/// </summary>
	private void TouchAnimalClear(ExAnimalBase animal)
	{
		// アイコン戻す
		if (animal != null)
		{
			animal.SetTestHitObject(null);
			animal.ReqIconStack(true);
		}
		Owner.ClearTestAnimal();
		Owner.SetTargetAnimal(null);
	}
};
