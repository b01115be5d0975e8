// Boot and starting a game, through the player's scene and loop.
using System.Linq;
using UnityEngine;
using Xunit;

public class StartTests
{
	[Fact]
	public void BootShowsTheTitleAndWaits()
	{
		TestGame.Boot();
		Assert.Equal( GameController.STATE.WAIT, TestGame.State );
		Assert.Contains( "text: \"Start\" at (240, 250)", Host.Log );
		Assert.DoesNotContain( Host.Log, l => l.StartsWith( "error:" ) );
	}

	[Fact]
	public void FirstStartShowsTheTutorialOnceThenPlays()
	{
		TestGame.Boot();
		// READY pans the camera up over the stage and back before play.
		TestGame.Tap( 240, 250 );
		Assert.True( TestGame.WaitFor( () => TestGame.State == GameController.STATE.READY && GameController.Instance.GetCameraHeight() > 0f ) );
		Assert.True( TestGame.WaitFor( () => TestGame.State == GameController.STATE.PLAYING_IDLE ) );
		Assert.Equal( 0f, GameController.Instance.GetCameraHeight() );
		Assert.True( CustomSaveData.save_field.tutorialFlag );
		Assert.Equal( 5, TestGame.Tray().Length );
		Assert.Contains( "sound: play GAME_00 loop", Host.Log );
		Assert.True( GameController.Instance.GameStartFlag );

		// A second start skips the tutorial: the monkey does not come.
		TestGame.Boot( false );
		Vector3 monkey = GameController.Instance.Monkey.transform.localPosition;
		TestGame.StartGame();
		Assert.Equal( monkey, GameController.Instance.Monkey.transform.localPosition );
	}
}
