// Stand-in for the iTween plug-in: MoveBy, MoveTo and ShakeRotation. A replacement written from this
// project's callers: each call adds an iTween component that moves its object over `time` (scaled
// game time) after `delay`, calls `oncomplete` (a System.Action) and removes itself.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType { linear, easeOutQuad, easeInBack, easeInOutBack }

	enum Kind { MoveBy, MoveTo, Shake }

	Kind m_Kind;
	Vector3 m_Value, m_Start;
	Quaternion m_StartRotation;
	EaseType m_Ease;
	float m_Time, m_Delay, m_Elapsed;
	bool m_Running, m_Done;
	Action m_OnComplete;

	//! Builds the argument table from key, value pairs.
	public static Hashtable Hash(params object[] args)
	{
		Hashtable h = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2) h[args[i]] = args[i + 1];
		return h;
	}

	//! Moves by `amount` (world units).
	public static void MoveBy(GameObject target, Hashtable args) { Launch(target, args, Kind.MoveBy, Get(args, "amount", Vector3.zero)); }

	//! Moves to the world `position`.
	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, args, Kind.MoveTo, Get(args, "position", Vector3.zero)); }

	//! Shakes the rotation by up to `z` degrees, decaying, then settles back.
	public static void ShakeRotation(GameObject target, Hashtable args)
	{
		Launch(target, args, Kind.Shake, new Vector3(0, 0, Get(args, "z", 0f)));
	}

	static T Get<T>(Hashtable args, string key, T def)
	{
		object v = args[key];
		if (v == null) return def;
		if (typeof(T) == typeof(float) && !(v is float)) return (T)(object)Convert.ToSingle(v);
		return (T)v;
	}

	static void Launch(GameObject target, Hashtable args, Kind kind, Vector3 value)
	{
		iTween t = target.AddComponent<iTween>();
		t.m_Kind = kind;
		t.m_Value = value;
		t.m_Time = Get(args, "time", 1f);
		t.m_Delay = Get(args, "delay", 0f);
		t.m_Ease = Get(args, "easetype", EaseType.linear);
		t.m_OnComplete = Get<Action>(args, "oncomplete", null);
	}

	void Update()
	{
		if (m_Done) return;
		m_Elapsed += Time.deltaTime;
		if (!m_Running)
		{
			if (m_Elapsed + 1e-4f < m_Delay) return;
			m_Running = true;
			m_Elapsed -= m_Delay;
			m_Start = transform.position;
			m_StartRotation = transform.rotation;
		}
		// A small tolerance so a 1 s tween ends on frame 60 despite float sums.
		float p = m_Elapsed + 1e-4f < m_Time ? m_Elapsed / m_Time : 1f;
		if (m_Kind == Kind.Shake)
		{
			if (p < 1f)
			{
				float d = 1f - p;
				transform.rotation = m_StartRotation * Quaternion.Euler(
					UnityEngine.Random.Range(-1f, 1f) * m_Value.x * d,
					UnityEngine.Random.Range(-1f, 1f) * m_Value.y * d,
					UnityEngine.Random.Range(-1f, 1f) * m_Value.z * d);
			}
			else transform.rotation = m_StartRotation;
		}
		else
		{
			Vector3 end = m_Kind == Kind.MoveBy ? m_Start + m_Value : m_Value;
			transform.position = m_Start + (end - m_Start) * Ease(m_Ease, p);
		}
		if (p >= 1f)
		{
			m_Done = true;
			if (m_OnComplete != null) m_OnComplete();
			Destroy(this);
		}
	}

	//! Eased progress for t in [0, 1].
	static float Ease(EaseType e, float t)
	{
		const float s = 1.70158f;
		switch (e)
		{
			case EaseType.easeOutQuad: return t * (2f - t);
			case EaseType.easeInBack: return t * t * ((s + 1f) * t - s);
			case EaseType.easeInOutBack:
				const float s2 = s * 1.525f;
				t *= 2f;
				if (t < 1f) return 0.5f * (t * t * ((s2 + 1f) * t - s2));
				t -= 2f;
				return 0.5f * (t * t * ((s2 + 1f) * t + s2) + 2f);
			default: return t;
		}
	}
}
