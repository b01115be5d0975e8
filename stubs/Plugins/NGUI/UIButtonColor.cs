// Stand-in for the NGUI plug-in: UIButtonColor. A replacement written from this project's callers:
// tweens its target's colour to the hover and pressed colours and back to the default colour.
using UnityEngine;

public class UIButtonColor : MonoBehaviour
{
	public GameObject tweenTarget;
	public Color hover = new Color(0.9f, 0.8f, 0.6f, 1f);
	public Color pressed = new Color(0.7f, 0.6f, 0.45f, 1f);
	public float duration = 0.2f;

	//! The target's colour when the button started.
	public Color defaultColor = new Color(1, 1, 1, 1);
	protected bool mStarted;
	protected bool mHighlighted;

	void Awake() { if (tweenTarget == null) tweenTarget = gameObject; }

	void Start() { if (!mStarted) { mStarted = true; Init(); } }

	//! Reads the default colour from the target's sprite.
	protected void Init()
	{
		if (tweenTarget == null) tweenTarget = gameObject;
		exSprite s = tweenTarget.GetComponent<exSprite>();
		if (s != null) defaultColor = s.color;
	}

	protected virtual void OnEnable()
	{
		if (mStarted && tweenTarget != null) TweenColor.Begin(tweenTarget, duration, mHighlighted ? hover : defaultColor);
	}

	public virtual void OnHover(bool isOver)
	{
		if (!enabled) return;
		if (!mStarted) { mStarted = true; Init(); }
		if (tweenTarget != null) TweenColor.Begin(tweenTarget, duration, isOver ? hover : defaultColor);
		mHighlighted = isOver;
	}

	public virtual void OnPress(bool isPressed)
	{
		if (!enabled) return;
		if (!mStarted) { mStarted = true; Init(); }
		if (tweenTarget != null) TweenColor.Begin(tweenTarget, duration, isPressed ? pressed : (mHighlighted ? hover : defaultColor));
	}
}
