// Stand-in for Unity (UnityEngine): the engine's frame loop, scene, messages and coroutines, plus the host-side API (class Host) that the player and tests drive.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine;

public interface IJavaClass { object CallStatic(string method, object[] args); }

public static class Host
{
	internal static List<GameObject> s_Objects = new();
	internal static List<Object> s_Destroy = new();
	internal static List<Coroutine> s_Cos = new();
	internal static List<Action> s_Queue = new();
	internal static Dictionary<string, IJavaClass> s_Java = new();
	static Dictionary<TextMesh, string> s_Shown = new(ReferenceEqualityComparer.Instance);
	static Dictionary<(Type, string), MethodInfo> s_Methods = new();
	static int s_Stamp;
	static string s_PrefsPath = "playerprefs.txt";

	public static List<string> Log = new();
	public static bool Quiet, QuitRequested;
	public static int Frame { get; private set; }
	public static Vector3 Gravity { set => Physics.gravity = value; }
	public static string PlayerPrefsPath { get => s_PrefsPath; set { s_PrefsPath = value; PlayerPrefs.s_D = null; } }

	public static void Print(string line) { Log.Add(line); if (!Quiet) Console.WriteLine(line); }

	public static void Reset()
	{
		foreach (var g in s_Objects) { g.m_Dead = true; foreach (var c in g.m_Comps) c.m_Dead = true; }
		s_Objects.Clear(); s_Destroy.Clear(); s_Cos.Clear(); s_Queue.Clear(); s_Java.Clear(); s_Shown.Clear(); Log.Clear();
		Frame = 0; QuitRequested = false; Time.timeScale = 1; Time.s_Time = Time.s_Real = Time.s_Delta = 0;
		Input.Reset(); PlayerPrefs.s_D = null; GUILayout.s_Prev.Clear(); GUILayout.s_Items.Clear(); GUILayout.s_Click = null;
		Physics.Reset(); Random.seed = 0; SetScreen(480, 800); SetLayers();
	}
	public static void SetLayers(params string[] names)
	{
		var n = LayerMask.s_Names; Array.Clear(n, 0, 32);
		// Layer 5, named UI in current Unity, stays empty here, and names passed to SetLayers fill
		// the user layers from 8 on.
		n[0] = "Default"; n[1] = "TransparentFX"; n[2] = "Ignore Raycast"; n[4] = "Water";
		for (int i = 0; i < names.Length && i < 24; i++) n[8 + i] = names[i];
	}
	public static void SetScreen(int w, int h) { Screen.s_W = w; Screen.s_H = h; }

	// ---- input, device events ----
	public static void TouchDown(float x, float y) { Input.s_Events.Enqueue(() => Input.Touch(0, x, y)); }
	public static void TouchMove(float x, float y) { Input.s_Events.Enqueue(() => Input.Touch(1, x, y)); }
	public static void TouchUp() { Input.s_Events.Enqueue(() => Input.Touch(2, 0, 0)); }
	public static void KeyPress(KeyCode k) { Input.s_Events.Enqueue(() => Input.Key(k, true)); Input.s_Events.Enqueue(() => Input.Key(k, false)); }
	public static void ClickGUIButton(string text) { GUILayout.s_Click = text; }
	public static void RegisterJava(string className, IJavaClass impl) { s_Java[className] = impl; }
	public static void UnitySendMessage(string objectName, string method, string arg)
	{
		s_Queue.Add(() =>
		{
			var g = GameObject.Find(objectName);
			if (g == null) Print("error: UnitySendMessage: no object " + objectName); else g.SendMessage(method, arg);
		});
	}
	public static void ApplicationPause(bool paused) { s_Queue.Add(() => SendAll("OnApplicationPause", paused)); }
	public static void ApplicationQuit() { SendAll("OnApplicationQuit", null); PlayerPrefs.Save(); }
	static void SendAll(string m, object arg) { foreach (var b in Behaviours()) if (b.m_On) Call(b, m, arg); }

	// ---- assets ----
	public static GameObject CreatePrefab(string name) => new GameObject(name, false);
	public static T LoadJson<T>(string json) where T : ScriptableObject { return (T)LoadJson(typeof(T), json); }
	public static object LoadJson(Type t, string json)
	{
		using (var d = JsonDocument.Parse(json)) return FromJson(t, d.RootElement);
	}
	static object FromJson(Type t, JsonElement e)
	{
		if (t == typeof(string)) return e.GetString();
		if (t.IsPrimitive) return Convert.ChangeType(e.GetDouble(), t);
		if (IsList(t)) return MakeList(t, e.EnumerateArray().Select(x => FromJson(Elem(t), x)));
		object o = typeof(ScriptableObject).IsAssignableFrom(t) ? ScriptableObject.CreateInstance(t) : Activator.CreateInstance(t, true);
		foreach (var p in e.EnumerateObject())
		{
			var f = Field(t, p.Name);
			if (f != null && !f.IsStatic && (f.IsPublic || f.IsDefined(typeof(SerializeField)))) f.SetValue(o, FromJson(f.FieldType, p.Value));
		}
		return o;
	}
	static bool IsList(Type t) => t.IsArray || typeof(IList).IsAssignableFrom(t);
	static Type Elem(Type t) => t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
	static IList MakeList(Type t, IEnumerable<object> src)
	{
		var items = src.ToList();
		IList l = t.IsArray ? Array.CreateInstance(t.GetElementType(), items.Count) : (IList)Activator.CreateInstance(t);
		for (int i = 0; i < items.Count; i++) if (t.IsArray) l[i] = items[i]; else l.Add(items[i]);
		return l;
	}
	static FieldInfo Field(Type t, string n)
	{
		for (; t != null; t = t.BaseType)
		{
			var f = t.GetField(n, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
			if (f != null) return f;
		}
		return null;
	}
	//! Sets a (maybe private) field by name as the editor would from the scene file; lists convert to arrays/List<T>.
	public static void SetField(object target, string fieldName, object value)
	{
		var f = Field(target.GetType(), fieldName) ?? throw new ArgumentException("no field " + fieldName + " on " + target.GetType().Name);
		var t = f.FieldType;
		if (value != null && !t.IsInstanceOfType(value))
		{
			if (value is IEnumerable en && !(value is string) && IsList(t)) value = MakeList(t, en.Cast<object>());
			else value = t.IsEnum ? Enum.ToObject(t, value) : Convert.ChangeType(value, t);
		}
		f.SetValue(target, value);
	}

	// ---- frame loop ----
	public static void Run(float seconds) { Step((int)Math.Round(seconds * 60)); }
	public static void Step(int frames = 1) { for (int i = 0; i < frames; i++) OneFrame(); }
	static void OneFrame()
	{
		Frame++;
		// Every frame lasts exactly 1/60 s of real time and timeScale/60 of game time, unlike
		// Unity, which measures each frame's length.
		Time.s_Delta = Time.timeScale / 60f; Time.s_Time += Time.s_Delta; Time.s_Real += 1 / 60f;
		if (Input.s_Events.Count > 0) Input.s_Events.Dequeue()();
		var q = s_Queue.ToArray(); s_Queue.Clear();
		foreach (var a in q) a();
		var mbs = Behaviours();
		Starts(mbs);
		if (Time.timeScale > 0)
		{
			// FixedUpdate and one physics step run once per frame with the frame's deltaTime,
			// unlike Unity, which runs them zero or more times per frame on a fixed 0.02 s step.
			foreach (var b in mbs) if (b.m_On) Call(b, "FixedUpdate");
			Physics.Step(Time.deltaTime);
		}
		mbs = Behaviours();
		Starts(mbs);
		foreach (var b in mbs) if (b.m_On) Call(b, "Update");
		RunCos(false);
		foreach (var c in LiveComps().ToList())
		{
			if (c is Animation an && an.m_On) an.Advance(Time.deltaTime);
			if (c is AudioSource au) au.Tick(1 / 60f);
		}
		// OnGUI runs once per frame here, unlike Unity, which calls it once per GUI event, such as
		// layout and repaint.
		foreach (var b in Behaviours()) if (b.m_On) Call(b, "OnGUI");
		GUILayout.EndGUI();
		RunCos(true);
		var ds = s_Destroy.ToArray(); s_Destroy.Clear();
		foreach (var o in ds) Kill(o);
		ShowTexts();
		Input.EndFrame();
	}
	static IEnumerable<Component> LiveComps() => s_Objects.Where(g => g.Live).SelectMany(g => g.m_Comps);
	internal static List<MonoBehaviour> Behaviours() => LiveComps().OfType<MonoBehaviour>().ToList();
	static void Starts(List<MonoBehaviour> mbs)
	{
		foreach (var b in mbs) if (b.m_On && !b.m_Started) { b.m_Started = true; Call(b, "Start"); }
	}

	/// <summary>
	/// Nothing is rendered. Instead, a TextMesh prints a line only when its visible text changes,
	/// at the screen point of the nearest enabled Camera up its parent chain or else Camera.main.
	/// </summary>
	static void ShowTexts()
	{
		foreach (var tm in s_Shown.Keys.Where(k => k.m_Dead).ToList()) { Print("text: hidden \"" + Esc(s_Shown[tm]) + "\""); s_Shown.Remove(tm); }
		foreach (var g in s_Objects.ToArray())
			foreach (var tm in g.m_Comps.OfType<TextMesh>())
			{
				var r = g.GetComponent<Renderer>();
				string cur = g.Live && tm.m_Enabled && (r == null || r.enabled) && !string.IsNullOrEmpty(tm.text) ? tm.text : null, last;
				s_Shown.TryGetValue(tm, out last);
				if (cur == last) continue;
				if (cur == null) { s_Shown.Remove(tm); Print("text: hidden \"" + Esc(last) + "\""); continue; }
				s_Shown[tm] = cur;
				Camera cam = null;
				for (var t = g.transform; t != null && cam == null; t = t.m_Parent)
					if (t.m_Go.GetComponent<Camera>() is Camera c && c.m_On) cam = c;
				cam = cam ?? Camera.main;
				var p = cam != null ? cam.WorldToScreenPoint(g.transform.position) : Vector3.zero;
				Print("text: \"" + Esc(cur) + "\" at (" + Math.Round(p.x) + ", " + Math.Round(p.y) + ")");
			}
	}
	internal static string Esc(string s) => s.Replace("\r", "").Replace("\n", "\\n");

	// ---- messages ----
	static MethodInfo Method(Type t, string n)
	{
		MethodInfo m;
		if (s_Methods.TryGetValue((t, n), out m)) return m;
		for (var x = t; m == null && x != null && x != typeof(MonoBehaviour); x = x.BaseType)
			m = x.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
				.Where(i => i.Name == n && i.GetParameters().Length <= 1).OrderBy(i => i.GetParameters().Length).FirstOrDefault();
		return s_Methods[(t, n)] = m;
	}
	//! Calls the named method (0 or 1 parameter) on c; false if it has none. Exceptions print an error line.
	internal static bool Call(Component c, string n, object arg = null)
	{
		var m = Method(c.GetType(), n);
		if (m == null) return false;
		try
		{
			var ps = m.GetParameters();
			object[] a = null;
			if (ps.Length == 1)
			{
				var pt = ps[0].ParameterType;
				if (arg == null) a = new[] { pt.IsValueType ? Activator.CreateInstance(pt) : null };
				else a = new[] { pt.IsInstanceOfType(arg) ? arg : pt.IsEnum ? Enum.ToObject(pt, arg) : Convert.ChangeType(arg, pt) };
			}
			m.Invoke(c, a);
		}
		catch (Exception ex) { Error(c.GetType().Name + "." + n, ex); }
		return true;
	}
	internal static void Error(string where, Exception ex)
	{
		while (ex is TargetInvocationException && ex.InnerException != null) ex = ex.InnerException;
		Print("error: " + where + ": " + ex.Message);
		if (!Quiet) Console.Error.WriteLine(ex);
	}

	// ---- coroutines ----
	internal static Coroutine StartCo(MonoBehaviour mb, IEnumerator e, string name)
	{
		if (!mb.m_Go.Live) { Print("error: StartCoroutine: " + mb.name + " is inactive"); return null; }
		var c = new Coroutine { m_Owner = mb, m_Name = name };
		c.m_Stack.Push(e); s_Cos.Add(c);
		Advance(c);
		return c;
	}
	static void Advance(Coroutine c)
	{
		while (!c.m_Done)
		{
			var top = c.m_Stack.Peek();
			bool more;
			try { more = top.MoveNext(); }
			catch (Exception ex) { Error(c.m_Owner.GetType().Name + "." + (c.m_Name ?? "coroutine"), ex); c.m_Done = true; return; }
			if (!more) { c.m_Stack.Pop(); if (c.m_Stack.Count == 0) c.m_Done = true; continue; }
			c.m_Wait = top.Current; c.m_Frame = Frame; c.m_Stamp = ++s_Stamp;
			if (c.m_Wait is WaitForSeconds w) c.m_Until = Time.time + w.m_S;
			return;
		}
	}
	static void RunCos(bool end)
	{
		int stamp = ++s_Stamp;
		foreach (var c in s_Cos.ToArray())
		{
			if (c.m_Done || c.m_Stamp >= stamp) continue;
			if (c.m_Owner.m_Dead || !c.m_Owner.m_Go.Live) { c.m_Done = true; continue; }
			var w = c.m_Wait;
			// A WaitForEndOfFrame resumes only in the end-of-frame pass. Any other yielded value
			// resumes in the Update pass of a later frame once its WaitForSeconds time has passed,
			// so a yielded Coroutine acts as a one-frame wait, unlike Unity, which waits for it to
			// finish.
			bool ready = w is WaitForEndOfFrame ? end : end ? false
				: c.m_Frame < Frame && Time.time >= c.m_Until;
			if (ready) Advance(c);
		}
		s_Cos.RemoveAll(c => c.m_Done);
	}

	// ---- scene membership, activation, destroy, clone ----
	internal static void SetScene(GameObject g, bool scene)
	{
		g.m_InScene = scene;
		if (scene) s_Objects.Add(g); else s_Objects.Remove(g);
		foreach (var t in g.transform.m_Children) SetScene(t.m_Go, scene);
	}
	internal static void Sync(GameObject g)
	{
		foreach (var c in g.m_Comps.ToArray()) SyncComp(c);
		foreach (var t in g.transform.m_Children.ToArray()) Sync(t.m_Go);
	}
	internal static void SyncComp(Component c)
	{
		if (c.m_Dead) return;
		if (c.m_Go.Live && !c.m_Awoken) { c.m_Awoken = true; if (c is MonoBehaviour) Call(c, "Awake"); }
		bool live = c.m_Go.Live, on = live && c.m_Enabled && !c.m_Dead;
		if (on != c.m_On) { c.m_On = on; if (on && c is MonoBehaviour) Call(c, "OnEnable"); }
		if (!live) foreach (var co in s_Cos) if (co.m_Owner == c) co.m_Done = true;
	}
	internal static void Kill(Object o)
	{
		if (o.m_Dead) return;
		if (o is GameObject g)
		{
			foreach (var t in g.transform.m_Children.ToArray()) Kill(t.m_Go);
			foreach (var c in g.m_Comps.ToArray()) KillComp(c);
			g.m_Dead = true;
			var p = g.transform.m_Parent;
			if (p != null) p.m_Children.Remove(g.transform);
			s_Objects.Remove(g);
		}
		else if (o is Component c) { if (!(c is Transform)) { KillComp(c); c.m_Go.m_Comps.Remove(c); } }
		else o.m_Dead = true;
	}
	static void KillComp(Component c)
	{
		if (c is MonoBehaviour)
		{
			foreach (var co in s_Cos) if (co.m_Owner == c) co.m_Done = true;
		}
		c.m_On = false; c.m_Dead = true;
	}

	internal static Object Clone(Object o)
	{
		if (o == null) throw new ArgumentException("The Object you want to instantiate is null.");
		var src = o as GameObject ?? (o as Component)?.m_Go;
		var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
		var root = CloneTree(src, null, map);
		root.m_Name = src.m_Name + "(Clone)";
		foreach (var kv in map.ToList())
			if (kv.Key is Component sc && !(sc is Transform)) CopyFields(sc, (Component)kv.Value, map);
		SetScene(root, true);
		Sync(root);
		return (Object)map[o];
	}
	static GameObject CloneTree(GameObject s, Transform parent, Dictionary<object, object> map)
	{
		var g = new GameObject(s.m_Name, false) { tag = s.tag, m_Layer = s.m_Layer, m_Active = s.m_Active };
		map[s] = g; map[s.transform] = g.transform;
		g.transform.CopyPose(s.transform);
		if (parent != null) { g.transform.m_Parent = parent; parent.m_Children.Add(g.transform); }
		foreach (var sc in s.m_Comps.Skip(1).Where(c => !c.m_Dead))
		{
			var c = (Component)Activator.CreateInstance(sc.GetType(), true);
			c.m_Go = g; c.m_Enabled = sc.m_Enabled; g.m_Comps.Add(c); map[sc] = c;
		}
		foreach (var t in s.transform.m_Children.Where(t => !t.m_Dead)) CloneTree(t.m_Go, g.transform, map);
		return g;
	}
	static void CopyFields(Component s, Component d, Dictionary<object, object> map)
	{
		// Copies every instance field, private and non-serialized ones included, unlike Unity's
		// Instantiate, which copies only serialized fields; references into the cloned tree are
		// remapped to their copies.
		for (var t = s.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
			foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				f.SetValue(d, Remap(f.GetValue(s), map));
	}
	static object Remap(object v, Dictionary<object, object> map)
	{
		object r;
		if (v is Object) return map.TryGetValue(v, out r) ? r : v;
		if (v is Array a)
		{
			var n = (Array)a.Clone();
			for (int i = 0; i < n.Length; i++) n.SetValue(Remap(a.GetValue(i), map), i);
			return n;
		}
		if (v is IList l && v.GetType().IsGenericType)
		{
			var n = (IList)Activator.CreateInstance(v.GetType());
			foreach (var x in l) n.Add(Remap(x, map));
			return n;
		}
		return v;
	}
}
