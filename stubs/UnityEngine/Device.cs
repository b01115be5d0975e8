// Stand-in for Unity (UnityEngine): Time, Screen, Input (fed by Host), PlayerPrefs (file at Host.PlayerPrefsPath), Application, GUILayout, AndroidJavaClass.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine;

public static class Time
{
	internal static float s_Delta, s_Time, s_Real;
	static float s_Scale = 1;
	public static float timeScale { get => s_Scale; set => s_Scale = Math.Max(0, value); }
	public static float deltaTime => s_Delta;
	public static float time => s_Time;
	public static float realtimeSinceStartup => s_Real;
}

public static class Screen
{
	/// <summary>
	/// Fixed size that Host.SetScreen sets, 480 by 800 until it is called, unlike Unity, which
	/// reports the real display.
	/// </summary>
	internal static int s_W = 480, s_H = 800;
	public static int width => s_W;
	public static int height => s_H;
}

//! One touch (also seen as mouse button 0) and keys; each queued Host event takes effect on its own frame.
public static class Input
{
	internal static Queue<Action> s_Events = new();
	static bool s_Held, s_Down, s_Up;
	static Vector3 s_Pos;
	static HashSet<KeyCode> s_KDown = new(), s_KUp = new();
	internal static void Reset() { s_Events.Clear(); s_Held = false; EndFrame(); s_Pos = Vector3.zero; }
	internal static void EndFrame() { s_Down = s_Up = false; s_KDown.Clear(); s_KUp.Clear(); }
	internal static void Touch(int kind, float x, float y)
	{
		if (kind == 2) { if (s_Held) s_Up = true; s_Held = false; return; }
		s_Pos = new Vector3(x, y, 0);
		if (kind == 0) s_Held = s_Down = true;
	}
	internal static void Key(KeyCode k, bool down)
	{
		if (down) s_KDown.Add(k); else s_KUp.Add(k);
	}
	public static Vector3 mousePosition => s_Pos;
	/// <summary>
	/// Only button 0 is ever pressed here, unlike Unity, which also tracks the right and middle
	/// mouse buttons.
	/// </summary>
	public static bool GetMouseButton(int b) => b == 0 && s_Held;
	public static bool GetMouseButtonDown(int b) => b == 0 && s_Down;
	public static bool GetMouseButtonUp(int b) => b == 0 && s_Up;
	public static bool GetKeyDown(KeyCode k) => s_KDown.Contains(k);
	public static bool GetKeyUp(KeyCode k) => s_KUp.Contains(k);
}

//! Kept in memory; Save() writes `key<TAB>i<TAB>value` lines to Host.PlayerPrefsPath, read back lazily.
public static class PlayerPrefs
{
	internal static Dictionary<string, object> s_D;
	static Dictionary<string, object> D
	{
		get
		{
			if (s_D != null) return s_D;
			s_D = new Dictionary<string, object>();
			if (File.Exists(Host.PlayerPrefsPath))
				foreach (var l in File.ReadAllLines(Host.PlayerPrefsPath))
				{
					var p = l.Split('\t');
					if (p.Length < 3) continue;
					var v = Unesc(p[2]); var k = Unesc(p[0]);
					s_D[k] = int.Parse(v, CultureInfo.InvariantCulture);
				}
			return s_D;
		}
	}
	static string Esc(string s) => s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
	static string Unesc(string s)
	{
		var b = new System.Text.StringBuilder();
		for (int i = 0; i < s.Length; i++)
		{
			if (s[i] != '\\' || i + 1 >= s.Length) { b.Append(s[i]); continue; }
			char c = s[++i]; b.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
		}
		return b.ToString();
	}
	public static int GetInt(string k, int d = 0) { object v; return D.TryGetValue(k, out v) && v is int i ? i : d; }
	public static void SetInt(string k, int v) { D[k] = v; }
	public static void Save()
	{
		File.WriteAllLines(Host.PlayerPrefsPath, D.Select(kv => Esc(kv.Key) + "\ti\t"
			+ Esc(Convert.ToString(kv.Value, CultureInfo.InvariantCulture))));
	}
}

public static class Application
{
	/// <summary>
	/// Prints the address instead of opening it as Unity does.
	/// </summary>
	public static void OpenURL(string url) { Host.Print("url: " + url); }
}



//! Draws nothing: prints `gui: label "..."` / `gui: button "..."` for items that were not drawn on the previous OnGUI pass.
public static class GUILayout
{
	internal static List<string> s_Items = new(), s_Prev = new();
	internal static string s_Click;
	public static void Label(string text) { s_Items.Add("label \"" + Host.Esc(text) + "\""); }
	public static bool Button(string text)
	{
		s_Items.Add("button \"" + Host.Esc(text) + "\"");
		// True only for the first Button call in a pass whose text exactly matches what
		// Host.ClickGUIButton set, unlike Unity, which reports a user's click.
		if (s_Click != text) return false;
		s_Click = null; return true;
	}
	public static void BeginHorizontal() { }
	public static void EndHorizontal() { }
	internal static void EndGUI()
	{
		if (!s_Items.SequenceEqual(s_Prev)) foreach (var i in s_Items.Except(s_Prev)) Host.Print("gui: " + i);
		s_Prev = s_Items; s_Items = new List<string>(); s_Click = null;
	}
}

//! Java side is whatever Host.RegisterJava registered for the class name; every call prints `android: CLASS.method(args)` (line breaks as \n).
public class AndroidJavaClass
{
	string m_Class;
	public AndroidJavaClass(string className) { m_Class = className; }
	public void CallStatic(string method, params object[] args) { Invoke(method, args); }
	public T CallStatic<T>(string method, params object[] args)
	{
		var r = Invoke(method, args);
		return r == null ? default(T) : r is T t ? t : (T)Convert.ChangeType(r, typeof(T), CultureInfo.InvariantCulture);
	}
	object Invoke(string m, object[] args)
	{
		args = args ?? new object[0];
		Host.Print("android: " + m_Class + "." + m + "(" + Host.Esc(string.Join(", ", args.Select(a => a == null ? "null" : a is bool b ? (b ? "true" : "false")
			: Convert.ToString(a, CultureInfo.InvariantCulture)))) + ")");
		IJavaClass j;
		return Host.s_Java.TryGetValue(m_Class, out j) ? j.CallStatic(m, args) : null;
	}
}
