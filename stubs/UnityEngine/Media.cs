// Stand-in for Unity (UnityEngine): Camera (orthographic), Renderer, TextMesh, legacy Animation with AnimationClip (linear transform curves, events), AudioSource/AudioClip on a silent device that prints what it plays.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine;

//! Every camera projects orthographically: orthographicSize is half the view height in world units.
public sealed class Camera : Behaviour
{
	public bool orthographic = true;
	public float orthographicSize = 5, nearClipPlane = 0.3f;
	/// <summary>
	/// aspect is read-only here and always follows the screen size, while Unity's Camera.aspect can
	/// also be assigned.
	/// </summary>
	public float aspect => (float)Screen.width / Screen.height;
	public static Camera main
	{
		get
		{
			var a = Host.s_Objects.Where(g => g.Live).Select(g => g.GetComponent<Camera>()).Where(c => c != null && c.m_On).ToList();
			// With no enabled camera tagged MainCamera, this stub falls back to the first enabled
			// camera on any live object, where Unity returns null.
			return a.FirstOrDefault(c => c.tag == "MainCamera") ?? a.FirstOrDefault();
		}
	}
	public Vector3 WorldToScreenPoint(Vector3 p)
	{
		var l = Quaternion.Inverse(transform.rotation) * (p - transform.position);
		// The projection is always orthographic, whatever the orthographic field holds; Unity
		// projects with perspective when orthographic is false.
		return new Vector3((l.x / (orthographicSize * aspect) + 1) * 0.5f * Screen.width, (l.y / orthographicSize + 1) * 0.5f * Screen.height, l.z);
	}
	public Vector3 ScreenToWorldPoint(Vector3 s)
	{
		var l = new Vector3((s.x / Screen.width * 2 - 1) * orthographicSize * aspect, (s.y / Screen.height * 2 - 1) * orthographicSize, s.z);
		return transform.position + transform.rotation * l;
	}
	public Ray ScreenPointToRay(Vector3 s) { s.z = nearClipPlane; return new Ray(ScreenToWorldPoint(s), transform.forward); }
}

public class Renderer : Component
{
	public bool enabled { get => m_Enabled; set => m_Enabled = value; }
}

//! Shown (Host prints `text: ...` lines) while its object is active, it is enabled, its Renderer (if any) is enabled and text is not empty.
public sealed class TextMesh : Behaviour
{
	public string text = "";
}

public struct Keyframe
{
	public float time, value;
	public Keyframe(float time, float value) { this.time = time; this.value = value; }
}

//! Linear between keys (tangents ignored), clamped at both ends.
public class AnimationCurve
{
	public Keyframe[] keys;
	public AnimationCurve(params Keyframe[] keys) { this.keys = keys.OrderBy(k => k.time).ToArray(); }
	public static AnimationCurve Linear(float t0, float v0, float t1, float v1) => new AnimationCurve(new Keyframe(t0, v0), new Keyframe(t1, v1));
	public int length => keys.Length;
	public float Evaluate(float t)
	{
		if (keys.Length == 0) return 0;
		if (t <= keys[0].time) return keys[0].value;
		for (int i = 1; i < keys.Length; i++)
			if (t <= keys[i].time) { var a = keys[i - 1]; var b = keys[i]; return b.time == a.time ? b.value : a.value + (b.value - a.value) * (t - a.time) / (b.time - a.time); }
		return keys[keys.Length - 1].value;
	}
}

public sealed class AnimationEvent
{
	public float time;
	public string functionName, stringParameter;
}

//! Host-side: new AnimationClip(name, length); SetCurve(path, typeof(Transform), "localEulerAngles.z" ..., curve); AddEvent.
public sealed class AnimationClip : Object
{
	float m_Len;
	internal List<(string, string, AnimationCurve)> m_Curves = new();
	internal List<AnimationEvent> m_Events = new();
	public AnimationClip(string name, float length) { m_Name = name; m_Len = length; }
	public float length => m_Len;
	public void SetCurve(string relativePath, Type type, string propertyName, AnimationCurve curve)
	{
		m_Curves.Add((relativePath ?? "", propertyName, curve));
		if (curve.length > 0) m_Len = Math.Max(m_Len, curve.keys[curve.length - 1].time);
	}
	public void AddEvent(AnimationEvent e) { m_Events.Add(e); m_Events = m_Events.OrderBy(x => x.time).ToList(); }
	internal void Sample(Transform root, float t)
	{
		foreach (var (path, prop, curve) in m_Curves)
		{
			var tr = path == "" ? root : root.Find(path);
			int ax = "xyz".IndexOf(prop[prop.Length - 1]);
			if (tr == null || ax < 0) continue;
			float v = curve.Evaluate(t);
			// Only localEulerAngles curves move the transform in this stub, and other property
			// names such as localPosition.x are skipped, while Unity's legacy Animation applies
			// them too.
			if (prop.Contains("Euler")) { var e = tr.localEulerAngles; e[ax] = v; tr.localEulerAngles = e; }
		}
	}
}

public sealed class AnimationState
{
	public string name;
	public AnimationClip clip;
	public float time;
	public bool enabled;
	internal int m_Ev;
}

//! Legacy Animation (clips play once): Play(name) stops the other clips; advanced in scaled time after Update; curves keep their last value.
public sealed class Animation : Behaviour
{
	List<AnimationState> m_States = new List<AnimationState>();
	public AnimationClip clip;
	public void AddClip(AnimationClip c, string name)
	{
		m_States.RemoveAll(s => s.name == name);
		m_States.Add(new AnimationState { name = name, clip = c });
		if (clip == null) clip = c;
	}
	public AnimationState this[string name] => m_States.Find(s => s.name == name);
	public bool isPlaying => m_States.Any(s => s.enabled);
	public bool IsPlaying(string name) { var s = this[name]; return s != null && s.enabled; }
	public bool Play() { var s = m_States.Find(x => x.clip == clip) ?? m_States.FirstOrDefault(); return s != null && Play(s.name); }
	public bool Play(string name)
	{
		var s = this[name];
		if (s == null) return false;
		foreach (var o in m_States) if (o != s) o.enabled = false;
		if (!s.enabled) { s.enabled = true; s.time = 0; s.m_Ev = 0; }
		return true;
	}
	public void Stop() { foreach (var s in m_States) s.enabled = false; }
	public void Stop(string name) { var s = this[name]; if (s != null) s.enabled = false; }

	internal void Advance(float dt)
	{
		foreach (var s in m_States.Where(x => x.enabled).ToList())
		{
			var c = s.clip; float len = c.length;
			s.time += dt;
			float t = Math.Min(s.time, len);
			c.Sample(transform, t);
			Fire(s, t);
			if (s.time >= len) { s.enabled = false; s.time = 0; }
		}
	}
	void Fire(AnimationState s, float t)
	{
		var ev = s.clip.m_Events;
		while (s.m_Ev < ev.Count && ev[s.m_Ev].time <= t && !m_Dead)
		{
			var e = ev[s.m_Ev++];
			m_Go.SendMessage(e.functionName, e.stringParameter);
		}
	}
}

public sealed class AudioClip : Object
{
	public float length { get; private set; }
	public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
	{
		return new AudioClip { m_Name = name, length = frequency > 0 ? (float)lengthSamples / frequency : 0 };
	}
}

//! Plays nothing: prints `sound: play NAME` (`... loop`) and `sound: stop NAME`; isPlaying lasts clip.length/|pitch| of unscaled time.
public sealed class AudioSource : Behaviour
{
	public AudioClip clip;
	public float volume = 1, pitch = 1;
	public bool loop;
	public float time;
	bool m_Playing;
	float m_Delay = -1;
	public bool isPlaying => m_Playing;
	public void PlayDelayed(float delay)
	{
		if (clip == null) return;
		m_Playing = true; time = 0; m_Delay = delay;
		if (delay <= 0) Begin();
	}
	void Begin() { m_Delay = -1; Host.Print("sound: play " + clip.name + (loop ? " loop" : "")); }
	public void Stop()
	{
		if (m_Playing && clip != null && m_Delay < 0) Host.Print("sound: stop " + clip.name);
		m_Playing = false; m_Delay = -1;
	}
	internal void Tick(float dt)
	{
		if (!m_Playing || clip == null) return;
		if (m_Delay >= 0) { m_Delay -= dt; if (m_Delay < 0) Begin(); return; }
		time += dt * Math.Abs(pitch);
		if (time >= clip.length && !loop && pitch != 0) { m_Playing = false; time = 0; }
		else if (loop && clip.length > 0) time %= clip.length;
	}
}
