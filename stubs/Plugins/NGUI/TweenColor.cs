// Stand-in for the NGUI plug-in: TweenColor. A replacement written from this project's callers:
// moves `color` to a target colour over a duration and shows it on the object's exSprite.
using UnityEngine;

public class TweenColor : MonoBehaviour
{
	Color m_Color = new Color(1, 1, 1, 1), m_From, m_To;
	float m_Duration, m_StartTime;

	//! The current colour; setting it also sets the object's exSprite colour.
	public Color color
	{
		get { return m_Color; }
		set { m_Color = value; exSprite s = GetComponent<exSprite>(); if (s != null) s.color = value; }
	}

	void Awake() { exSprite s = GetComponent<exSprite>(); if (s != null) m_Color = s.color; }

	//! Starts (or restarts) a colour tween on go, reusing its TweenColor.
	public static TweenColor Begin(GameObject go, float duration, Color color)
	{
		TweenColor tc = go.GetComponent<TweenColor>();
		if (tc == null) tc = go.AddComponent<TweenColor>();
		tc.m_From = tc.color;
		tc.m_To = color;
		tc.m_Duration = duration;
		tc.m_StartTime = Time.realtimeSinceStartup;
		tc.enabled = true;
		if (duration <= 0f) { tc.color = color; tc.enabled = false; }
		return tc;
	}

	//! UI tweens run on real time, so they also finish while the game is paused.
	void Update()
	{
		float p = m_Duration > 0f ? Mathf.Clamp((Time.realtimeSinceStartup - m_StartTime) / m_Duration, 0f, 1f) : 1f;
		color = Color.Lerp(m_From, m_To, p);
		if (p >= 1f) enabled = false;
	}
}
