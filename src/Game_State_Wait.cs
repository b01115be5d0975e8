/*
 * An empty state whose enter, exit and update do nothing.
 */
using UnityEngine;


public class Game_State_Wait : State<GameController>
{
public Game_State_Wait()
{
}

public override void OnEnter()
{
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
}

}
