using UnityEngine;

/// <summary>
/// Simple NGUI-specific button script that works with both 2D and 3D setups.
/// Can change the color of either the collider's renderer or the specified color.
/// For a more complex button that includes sprite highlighting, look at the UIImageButton instead.
/// </summary>

[AddComponentMenu("NGUI/Interaction/Button")]
public class UIButton : UIButtonColor
{
	public Color disabledColor = Color.grey;

	/// <summary>
	/// Disabled buttons get the disabled color immediately instead of the normal enable handling.
	/// </summary>
	protected override void OnEnable () { if (isEnabled) base.OnEnable(); else UpdateColor(false, true); }
	public override void OnHover (bool isOver) { if (isEnabled) base.OnHover(isOver); }
	public override void OnPress (bool isPressed) { if (isEnabled) base.OnPress(isPressed); }

	/// <summary>
	/// Whether this button should be enabled.
	/// </summary>

	public bool isEnabled
	{
		// Enabled means the collider exists and is enabled; with no collider the button counts as
		// disabled.
		get
		{
			Collider col = collider;
			return col && col.enabled;
		}
		set
		{
			Collider col = collider;
			// Without a collider the setter does nothing, colour included.
			if (!col) return;

			// The colour tween runs only on a real change.
			if (col.enabled != value)
			{
				col.enabled = value;
				UpdateColor(value, false);
			}
		}
	}
	
	/// <summary>
	/// Update the button's color (or children).
	/// </summary>
	public void UpdateColor (bool shouldBeEnabled, bool immediate)
	{
		if (tweenTarget)
		{
			// Init sets up the default colour before its first use.
			if (!mStarted)
			{
				mStarted = true;
				Init();
			}

			Color c = shouldBeEnabled ? defaultColor : disabledColor;
			TweenColor tc = TweenColor.Begin(tweenTarget, 0.15f, c);
			// Immediate snaps to the final colour and disables the tween so it won't animate.
			if (immediate) { tc.color = c; tc.enabled = false; }
		}
	}
}
