/*
 * Shows the stage-clear text with a sound effect. Each update advances a timer, and a button press
 * plays the "OK" sound. After 3 s or a press, the owner's game-clear check is tried, and if it
 * passes, the text is hidden and the timer reset.
 */
using UnityEngine;
using ex2D;


public class Game_State_StageClear : State<GameController>
{
    private float           m_Time;

    //-------------------------------------------------------------
    public Game_State_StageClear()
{
}

/*
 *  初期化
 *
 */
public override void OnEnter()
{
    m_Time = 0;
    App.Sound.PlaySE("BANANA_RESULT", -1f, 0f, false);
    GameController.Instance.EffectRoot.StringShowEffect(true);
}

/*
 *  終了
 *
 */
public override void OnExit()
{
}

private void Update()
{
    bool isTouch = false;
    m_Time += Time.deltaTime;
    if (Common.IsButtonDown() == true)
    {
        isTouch = true;
        App.Sound.PlaySE("OK", -1f, 0f, false);
    }
    if (m_Time >= 3f || isTouch == true)
    {
        //  クリアセリフ表示終了
        if(Owner.CheckGameClear() == true)
        {
            // If CheckGameClear is false, m_Time keeps growing past 3 s, so the check is tried
            // again on each later update.
            m_Time = 0;
            GameController.Instance.EffectRoot.StringShowEffect(false);
        }
    }
}

}
