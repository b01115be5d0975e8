// The framework rules the game's flow rests on: StateManager, CustomSaveData.
using System.Linq;
using UnityEngine;
using Xunit;
using S = GameController.STATE;

public class FrameworkTests
{
	/// <summary>
	/// Returns the type names of the GameController's state components that are enabled, so a test
	/// can see which single state is running.
	/// </summary>
	static string[] Enabled() { return GameController.Instance.GetComponents<State<GameController>>().Where( s => s.enabled ).Select( s => s.GetType().Name ).ToArray(); }

	[Fact]
	public void OnlyTheCurrentStateRuns()
	{
		TestGame.Boot();
		TestGame.StartGame();
		Assert.Equal( new[] { "Game_State_Playing_Idle" }, Enabled() );

		// A state never added: none runs, so no drag starts, until a real state comes back.
		GameController.Instance.ChangeState( S.NUM );
		Assert.Equal( S.NUM, TestGame.State );
		Assert.Empty( Enabled() );
		// With no running state, the press and move start no drag and the state stays NUM; the
		// release afterwards clears the pointer so the next press begins a new drag.
		TestGame.Run( "down 161 37", "move 240 280", "wait 0.1" );
		Assert.Equal( S.NUM, TestGame.State );
		TestGame.Run( "up" );
		GameController.Instance.ChangeState( S.PLAYING_IDLE );
		TestGame.Run( "down 161 37", "move 240 280", "wait 0.1" );
		Assert.Equal( S.PLAYING_DRAG, TestGame.State );
		Assert.DoesNotContain( Host.Log, l => l.StartsWith( "error:" ) );
	}

	[Fact]
	public void ResultExitResetReachesTheFile()
	{
		TestGame.Boot();
		CustomSaveData.save_field.localHighScore = 7;
		CustomSaveData.Save();
		// A boot with false keeps the save file, so reading 7 back shows the Save call reached the
		// file.
		TestGame.Boot( false );
		Assert.Equal( 7, CustomSaveData.save_field.localHighScore );

		// With IsSendSuccess true, leaving the result resets the local high score in the file,
		// which the next reboot reads back as 0.
		App.Ranking.IsSendSuccess = true;
		GameController.Instance.GetComponent<Game_State_Result>().OnExit();
		TestGame.Boot( false );
		Assert.Equal( 0, CustomSaveData.save_field.localHighScore );
	}
}
