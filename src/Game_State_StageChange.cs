/*
 * Brings the camera down between stages: OnEnter records the current camera height, and each
 * update lowers it linearly to 0 over TimeMax. For example, a start height of 400 gives 200 at
 * 0.25 s and 0 at 0.5 s. Once the full time has passed and the owner's stage-animation check
 * passes, it clears the animals and requests the next piece.
 */
using UnityEngine;
using ex2D;

public class Game_State_StageChange : State<GameController>
{
    public const    float       TimeMax = 0.5f;
    //-------------------------------------------------------------
    private float               m_Height;
    private float               m_Time;

    //-------------------------------------------------------------
    public Game_State_StageChange()
{
}

/*
 *  初期化
 *
 */
public override void OnEnter()
{
    m_Time      = 0;
    m_Height    = Owner.GetCameraHeight();
}

/*
 *  終了
 *
 */
public override void OnExit()
{
}

/*
 *  更新
 *
 */
private void Update()
{
    m_Time += Time.deltaTime;
    if(m_Time >= TimeMax)
    {
        m_Time = TimeMax;
    }
    Owner.SetCameraHeight(false, m_Height * (1f - (m_Time / TimeMax)));
    if (Owner.CheckStageAnim() == true && m_Time >= TimeMax)
    {
        Owner.ClearAnimal();
        Owner.NextPiece(true);
    }
}

}
