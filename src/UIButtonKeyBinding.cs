using UnityEngine;

/// <summary>
/// Allows you to trigger a UIButtonMessage by pressing the specified keyboard key.
/// </summary>

[AddComponentMenu("Game/UI/Button Key Binding")]
public class UIButtonKeyBinding : MonoBehaviour
{
	public KeyCode keyCode;

	void Update ()
	{
		// Keys are ignored while a text input has focus, so typing doesn't press buttons.
		if (UICamera.inputHasFocus) return;

		if (keyCode != KeyCode.None)
		{
			if (Input.GetKeyDown(keyCode)) SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
			// Key release sends OnPress(false) and then OnClick, in the same order as a pointer
			// click.
			if (Input.GetKeyUp(keyCode)) SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
			if (Input.GetKeyUp(keyCode)) SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
		}
	}
}
