/*
 * OnEnter jumps straight to END_00, so the READY_00 to GO_00 phases have no handlers and never
 * run. ExecEnd clears the menu flag, stops the opening BGM, starts the game BGM and moves the
 * owner to PLAYING_IDLE.
 */
using ex2D;
using ex2D.Detail;
public class Game_State_Start : State<GameController>
{
//-------------------------------------------------------------
    public  enum STATE
    {
        READY_00 = 0,   //  走ってくる
        READY_01,       //  止まる
        GO_00,          //  走り出し
        END_00,		    //  次のステートに移る.
        NUM,		    //  ステート数.
    }
    //-------------------------------------------------------------
    private STATE			m_State;

public Game_State_Start()
{
}

/*
 *  初期化
 *
 */
public override void OnEnter()
{
    m_State = STATE.END_00;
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
    switch( m_State )
    {
        case STATE.END_00:  ExecEnd();  break;			//	次のステートに移る
    }
}

/*
 *  次のステートに移る
 */
private void ExecEnd()
{
    GameController.GoMenuFlag = false;
    App.Sound.StopBGM( "OPENING", 0.0f, SoundManager.SOUND_KIND.BGM_00 );
    Owner.PlayGameBGM(0.0f, 0);
    Owner.ChangeState(GameController.STATE.PLAYING_IDLE);
}

}
