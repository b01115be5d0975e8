/*
 * Runs the pre-game sequence as a small state machine, advancing one phase step per Update call.
 * On entry it shows the UI and either takes the monkey-and-tutorial path or, if the saved tutorial
 * flag is already set, goes straight to the camera pan. The camera rises from height 0 to the
 * target over TimeMax, holds for 0.5 s and comes back down over TimeMax2. The countdown then waits
 * for the owner's GameStartFlag, Ready and Go follow on m_Timing, and OPEN_START switches the
 * owner to its START state. The single m_Time timer is shared and reused by every phase.
 */
using UnityEngine;
using ex2D;
using ex2D.Detail;

public class Game_State_Ready : State<GameController>
{
    public   const float    TimeMax	    = 1f;
    public   const float    TimeMax2	= 0.4f;
    //-------------------------------------------------------------
    public enum STATE
    {
        MONKEY_COME = 0,    //  怒るさる
        TURTLIAL_SHOW,      //  チュートリアル
        CAMERA_UP,		    //  カメラアップ
        CAMERA_WAIT,        //  カメラウェイト
        CAMERA_DOWN,        //  カメラ戻り
        COUNT_DOWN_START,   //  カウントダウン開始
        READY,			    //  レディ
        GO,				    //  ゴー!!
        OPEN_START,		    //  オープン開始
        NUM,		        //  ステート数.
    }
    //-------------------------------------------------------------
    private STATE			        m_State;
    /// <summary>
    /// Shared phase timer: it counts up in most phases but counts down during CAMERA_DOWN.
    /// </summary>
    private float                   m_Time;
    /// <summary>
    /// Camera height at the top of the pan.
    /// </summary>
    private float                   m_TargetHeight;
    /// <summary>
    /// Base height the pan starts from and returns to; OnEnter sets it to 0.
    /// </summary>
    private float                   m_Height;
    private float                   m_WaitTime;

    //  表示秒数
    private float                   m_Timing         = 1.5f;
    /// <summary>
    /// MonkeyCome hands over to the tutorial phase after 2 s, while ExecTutorialShow ends after 0.5
    /// s and starts MonkeyBack after 0.2 s.
    /// </summary>
    private float                   m_TutorialTiming = 2f;
    private float                   m_TutorialFinish = 0.5f;
    private float                   m_MonkeyTiming   = 0.2f;
//-------------------------------------------------------------
public Game_State_Ready()
{
}

public override void OnEnter()
{
    Owner.UIShow(true);

    // An unset saved flag means the tutorial has not been seen yet, so the sequence starts with
    // the monkey.
    if (CustomSaveData.save_field.tutorialFlag == false)
    {
        m_State = STATE.MONKEY_COME;
    }
    else
    {
        m_State = STATE.CAMERA_UP;
    }
    m_Time			= 0;
    StageControll stage = Owner.GetNowStage();
    if (stage != null)
    {
        m_TargetHeight  = stage.GetHeight();
    }
    // Stage height shifted down by 63 units (-HeightMin + 250); if there is no stage the target starts
    // from the field's previous value, 0 on first entry.
    m_TargetHeight = m_TargetHeight - StageControll.HeightMin + 250f;

    // Starting from 0 means the camera rises from the bottom to m_TargetHeight and later returns
    // to the bottom.
    m_Height        = 0f;
    m_WaitTime      = 0;
}

public override void OnExit()
{
}


/// <summary>
/// ExecOpenEnd has no case here, so OPEN_START is the last phase that runs any code.
/// </summary>
private void Update()
{
    switch (m_State)
    {
        case STATE.MONKEY_COME:         MonkeyCome();           break;          //  怒るさる
        case STATE.TURTLIAL_SHOW:       ExecTutorialShow();     break;          //  チュートリアル
        case STATE.CAMERA_UP:			ExecCameraUp();			break;			//	カメラアップ
        case STATE.CAMERA_WAIT:         ExecCameraWait();       break;			//  カメラウェイト
        case STATE.CAMERA_DOWN:         ExecCameraDown();       break;			//  カメラ戻り
        case STATE.COUNT_DOWN_START:	ExecCountDownStart();	break;			//	カウントダウン開始
        case STATE.READY:				ShowReady();			break;			//	レディ
        case STATE.GO:					ShowGo();				break;			//	ゴー...
        case STATE.OPEN_START:			ExecOpenStart();		break;			//	オープン開始
    }
}

/*
*  ゴリラが走ってくる
*
*/
private void MonkeyCome()
{
    m_Time += Time.deltaTime;

    //  移動
    Owner.MonkeyMoveScript.MonkeyCome();
    // Owner.TutorialShow is called every frame after 0.2 s, not once, until the state changes at 2 s.
    if (m_Time > m_MonkeyTiming)
    {
        //  チュートリアル表示
        Owner.TutorialShow();
    }
    // After 2 s the timer is reset, so the tutorial phase measures its own 0.2 s and 0.5 s from
    // zero.
    if (m_Time > m_TutorialTiming)
    {
        m_Time      = 0f;
        m_State     = STATE.TURTLIAL_SHOW;
    }
}
//-------------------------------------------------------------
/*
*  チュートリアル表示
*/
private void ExecTutorialShow()
{
    m_Time += Time.deltaTime;
    Owner.TutorialBack();

    if (m_Time > m_MonkeyTiming)
    {
        Owner.MonkeyMoveScript.MonkeyBack();
    }
    if (m_Time > m_TutorialFinish)
    {
        // The flag is saved at once, so later entries skip straight to CAMERA_UP.
        CustomSaveData.save_field.tutorialFlag = true;
        CustomSaveData.Save();
        m_Time = 0f;
        m_State = STATE.CAMERA_UP;
    }
}
//-------------------------------------------------------------
/*
*  カメラアップ
*
*/
private void ExecCameraUp()
{
    m_Time += Time.deltaTime;
    // Clamping makes the last frame land exactly on the target: with a target of 500, 0.5 s gives
    // 250 and 1 s or more gives 500.
    if (m_Time >= TimeMax)
    {
        m_Time = TimeMax;
    }
    Owner.SetCameraHeight(false, (((m_TargetHeight - m_Height) * (m_Time / TimeMax)) + m_Height));
    if (m_Time >= TimeMax)
    {
        m_State = STATE.CAMERA_WAIT;
    }
}

/*
*  カメラウェイト
*
*/
private void ExecCameraWait()
{
    // A separate wait timer leaves m_Time at TimeMax during the hold.
    m_WaitTime += Time.deltaTime;
    if (m_WaitTime >= 0.5f)
    {
        // Setting m_Time to TimeMax2 makes the descent formula start at exactly m_TargetHeight.
        m_Time      = TimeMax2;
        m_WaitTime  = 0;
        m_State     = STATE.CAMERA_DOWN;
    }
}


/*
*  カメラダウン
*
*/
private void ExecCameraDown()
{
    m_Time -= Time.deltaTime;
    if (m_Time <= 0)
    {
        m_Time = 0;
    }
    // The same interpolation, run with a falling timer: with a target of 500, m_Time 0.2 out of
    // 0.4 gives 250, and 0 brings the camera back to m_Height.
    Owner.SetCameraHeight(false, (((m_TargetHeight - m_Height) * (m_Time / TimeMax2)) + m_Height));
    if (m_Time <= 0)
    {
        m_Time  = 0;
        m_State = STATE.COUNT_DOWN_START;
    }
}

/*
 *  カウントダウン開始
 *
 */
private void ExecCountDownStart()
{
    // These three calls repeat on every update until Owner.GameStartFlag becomes true, and only
    // then does Ready begin.
    Owner.TutorialHide();
    Owner.PlayGameBGM(0f, 0);
    Owner.CreateNewAnimal(true);
    if (Owner.GameStartFlag == false)
    {
        return;
    }
    m_State = STATE.READY;
}

/*
 *  レディ開始
 *
 */
private void ShowReady()
{
    m_Time += Time.deltaTime;
    Owner.ReadyShow();
    // m_Time is not reset here, so ShowGo's check already passes on its first frame and Go follows
    // Ready by one frame.
    if (m_Time >= m_Timing)
    {
        m_State = STATE.GO;
    }
}

/*
 *  ゴー...
 *
 */
private void ShowGo()
{
    m_Time += Time.deltaTime;
    if (m_Time >= m_Timing)
    {
        m_Time = 0;
        Owner.GoShow();

        m_State = STATE.OPEN_START;
    }
}

/*
 *  オープン開始
 *
 */
private void ExecOpenStart()
{
    m_Time += Time.deltaTime;
    // After the timer is cleared in ShowGo, the Ready/Go effect stays on for 1.5 s before the
    // owner moves to its START state.
    if (m_Time >= 1.5f)
    {
        m_Time = 0f;
        Owner.ReadyGoEffectEnd();
        Owner.ChangeState(GameController.STATE.START);
    }
}

/*
 *  オープン終了
 *
 */
private void ExecOpenEnd()
{
}

}
