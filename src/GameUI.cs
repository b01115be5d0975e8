/*
 * Game-screen panel built on EX2D_GUIController. Its lifecycle overrides pass straight through to
 * the base class. On top of that, it adds a pause action that Escape also triggers, and a request
 * flag for returning to the menu.
 */
using UnityEngine;

public class GameUI : EX2D_GUIController
{
    public override void Initialize() {
    }
    public override void Open(string animationName) {
        base.Open(animationName);
    }
    public override void Close(string animationName) {
        base.Close(animationName);
    }
    protected override void PlayOpenAnimation(string animationName) {
        base.PlayOpenAnimation(animationName);
    }
    protected override void PlayCloseAnimation(string animationName) {
        base.PlayCloseAnimation(animationName);
    }

    public override void OnOpened() {
        base.OnOpened();

    }

	public override void OnClosed() {
        base.OnClosed();

    }

    public void GoMenu() {
        // This only sets a static flag on GameController; no transition happens in this method.
        GameController.GoMenuFlag = true;
    }

    public void PressPause() {
        var state = GameController.Instance.GetCurrentStateNo();
        // Pause is accepted only from PLAYING_IDLE. Setting timeScale to 0 freezes time-scaled
        // updates, and the current state is stored in PrevState before switching to PAUSE.
        if (state == GameController.STATE.PLAYING_IDLE) {
            App.Sound.PlaySE("OK");
            Time.timeScale = 0;
            App.UI.PauseMenu.Open();
            GameController.Pause = true;
            GameController.PrevState = state;
            GameController.Instance.ChangeState(GameController.STATE.PAUSE);
        }
    }

    /// <summary>
    /// Escキー.
    /// </summary>
    public override void OnEscape() {
        PressPause();
    }
}
