/*
 * Raises the game camera from height 0 to the current stage's tree height over 0.5 s, holds it
 * there for 0.5 s, then lowers it back to 0 over 0.4 s and switches the controller to
 * PLAYING_IDLE. OnEnter resets the sub-state and timers and reads the target height. Update sends
 * each call to one of three step methods, chosen by m_State. m_Height is never changed from 0, so
 * each step blends linearly between 0 and the target using m_Time.
 */
using UnityEngine;

/// <summary>
/// バナナ移動
/// </summary>
public class Game_State_BananaMove : State<GameController>
{
	public enum STATE
	{
		CAMERA_UP,			// カメラ上昇
		CAMERA_WAIT,		// カメラ待ち
		CAMERA_DOWN,		// カメラ下降

		NUM,
	}

	public const float TimeMax = 0.5f;
	public const float TimeMax2 = 0.4f;
	// 変数
	private STATE	m_State = STATE.CAMERA_UP;	// ステータス
	private float		m_Time;						// タイム
	private float		m_TargetHeight;				// ターゲットの高さ
	private float		m_Height;                   // 現在の高さ
	private float		m_WaitTime;					// 待ち時間

	// 関数
	/// <summary>
	/// 開始
	/// </summary>
	public override void OnEnter()
	{
		this.m_State = STATE.CAMERA_UP;
		this.m_Time = 0;
		this.m_TargetHeight = 0;
		this.m_Height = 0;
		this.m_WaitTime = 0;
		StageControll nowStage = Owner.GetNowStage();
		// With no current stage the target stays 0, so the camera sits at 0 for the whole
		// sequence.
		if (nowStage != null)
		{
			this.m_TargetHeight = nowStage.GetHeight();
		}
	}

	/// <summary>
	/// 終了
	/// </summary>
	public override void OnExit()
	{
	}

	/// <summary>
	/// カメラ上昇
	/// </summary>
	private void ExecCameraUp()
	{
		this.m_Time += Time.deltaTime;
		if (this.m_Time >= TimeMax)
		{
			this.m_Time = TimeMax;
		}
		// Linear blend: with a target of 400 and m_Time at 0.25, the height is 400 * (0.25 / 0.5)
		// + 0 = 200.
		Owner.SetCameraHeight(false, (this.m_TargetHeight  - this.m_Height) * (this.m_Time / TimeMax) + this.m_Height);
		if (this.m_Time >= TimeMax)
		{
			this.m_State = STATE.CAMERA_WAIT;
		}
	}

	/// <summary>
	/// カメラ待ち
	/// </summary>
	private void ExecCameraWait()
	{
		this.m_WaitTime += Time.deltaTime;
		if (this.m_WaitTime >= TimeMax)
		{
			// Starting the descent timer at TimeMax2 makes the down ramp begin at the full target
			// height and last 0.4 s.
			this.m_Time = TimeMax2;
			this.m_WaitTime = 0;
			this.m_State = STATE.CAMERA_DOWN;
		}
	}

	/// <summary>
	/// カメラ下降
	/// </summary>
	private void ExecCameraDown()
	{
		this.m_Time -= Time.deltaTime;
		if (this.m_Time <= 0)
		{
			this.m_Time = 0;
		}
		Owner.SetCameraHeight(false, (this.m_TargetHeight  - this.m_Height) * (this.m_Time / TimeMax2) + this.m_Height);
		if (this.m_Time <= 0)
		{
			this.m_Time = 0;

			// m_State is left at CAMERA_DOWN here; OnEnter resets it on the next entry.
			Owner.ChangeState(GameController.STATE.PLAYING_IDLE);
		}
	}

	// 実行処理
	void Update()
	{
		switch(this.m_State)
		{
		case STATE.CAMERA_UP:
			ExecCameraUp();
			break;
		case STATE.CAMERA_WAIT:
			ExecCameraWait();
			break;
		case STATE.CAMERA_DOWN:
			ExecCameraDown();
			break;
		}
	}
};
