using UnityEngine;

/// <summary>
/// 初期化処理
/// </summary>
public class Game_State_Camera_Init : State<GameController>
{
	public enum STATE
	{
		CAMERA_UP,			// カメラ上昇
		CAMERA_WAIT,		// カメラ待ち
		CAMERA_DOWN,			// カメラ下降

		NUM,
	}

	public const float TimeMax = 1.0f;
	// 変数
	private STATE	m_State;					// ステータス
	private float		m_TargetHeight;				// ターゲットの高さ
	private float		m_Height;					// 現在の高さ
	private float		m_Time;
	private float		m_WaitTime;

	// 関数
	/// <summary>
	/// 開始
	/// </summary>
	public override void OnEnter()
	{
		this.m_State = STATE.CAMERA_UP;
		StageControll nowStage = Owner.GetNowStage();
		if (nowStage != null)
		{
			this.m_TargetHeight = nowStage.GetHeight();
		}
		// Target is the stage height shifted by -HeightMin and +250; a tree at the HeightMin floor gives
		// camera height 250.
		this.m_TargetHeight = this.m_TargetHeight - StageControll.HeightMin + 250.0f;
		this.m_Height = 0.0f;
		this.m_Time = 0.0f;
		this.m_WaitTime = 0.0f;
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
		switch (this.m_State)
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
		if (this.m_WaitTime >= 0.5f)
		{
			this.m_WaitTime = 0.0f;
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
		// Counts m_Time back down from TimeMax, so the descent mirrors the 1 s ascent.
		Owner.SetCameraHeight(false, (this.m_TargetHeight  - this.m_Height) * (this.m_Time / TimeMax) + this.m_Height);
		if (this.m_Time <= 0)
		{
			Owner.ChangeState(GameController.STATE.PLAYING_IDLE);
			this.m_Time = 0;
			this.m_State = STATE.CAMERA_DOWN;
		}
	}
};
