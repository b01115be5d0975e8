// Stand-in for Unity (UnityEngine): Object, GameObject, Component, Behaviour, MonoBehaviour (messages, coroutines), ScriptableObject, TextAsset, attributes and small enums.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public class Object
{
	static int s_NextId;
	internal int m_Id = ++s_NextId;
	internal bool m_Dead;
	internal string m_Name = "";
	/// <summary>
	/// name has no setter in this stub, while Unity's Object.name can be assigned.
	/// </summary>
	public virtual string name { get => m_Name; }
	public int GetInstanceID() => m_Id;
	static bool Alive(Object o) => (object)o != null && !o.m_Dead;
	public static implicit operator bool(Object o) => Alive(o);
	public static bool operator ==(Object a, Object b) { bool x = Alive(a), y = Alive(b); return x && y ? ReferenceEquals(a, b) : x == y; }
	public static bool operator !=(Object a, Object b) => !(a == b);
	public override bool Equals(object o) => o is Object b ? this == b : o == null && !Alive(this);
	public override int GetHashCode() => m_Id;
	public override string ToString() => name + " (" + GetType().Name + ")";

	public static void Destroy(Object o) { if (Alive(o)) Host.s_Destroy.Add(o); }
	public static Object Instantiate(Object o) => Host.Clone(o);
}

public sealed class GameObject : Object
{
	internal List<Component> m_Comps = new();
	internal bool m_Active = true, m_InScene;
	internal int m_Layer;
	public string tag = "Untagged";
	public GameObject(string name) : this(name, true) { }
	internal GameObject(string name, bool scene)
	{
		m_Name = name; m_Comps.Add(new Transform { m_Go = this });
		if (scene) { m_InScene = true; Host.s_Objects.Add(this); }
	}
	public Transform transform => (Transform)m_Comps[0];
	public int layer { get => m_Layer; set => m_Layer = value; }
	public bool activeSelf => m_Active;
	public bool activeInHierarchy { get { var p = transform.m_Parent; return m_Active && (p == null || p.m_Go.activeInHierarchy); } }
	internal bool Live => m_InScene && !m_Dead && activeInHierarchy;
	public void SetActive(bool a) { if (m_Active == a) return; m_Active = a; Host.Sync(this); }

	public Component AddComponent(Type t)
	{
		foreach (RequireComponent r in t.GetCustomAttributes(typeof(RequireComponent), true))
			if (r.m_Type != null && GetComponent(r.m_Type) == null) AddComponent(r.m_Type);
		var c = (Component)Activator.CreateInstance(t, true);
		c.m_Go = this; m_Comps.Add(c);
		Host.SyncComp(c);
		return c;
	}
	public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
	public Component GetComponent(Type t) => m_Comps.FirstOrDefault(c => !c.m_Dead && t.IsInstanceOfType(c));
	public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
	public T[] GetComponents<T>() => m_Comps.Where(c => !c.m_Dead).OfType<T>().ToArray();
	public T[] GetComponentsInChildren<T>(bool includeInactive = false)
	{
		var l = new List<T>(); Collect(this, includeInactive, l); return l.ToArray();
	}
	static void Collect<T>(GameObject g, bool inactive, List<T> l)
	{
		if (!inactive && !g.activeInHierarchy) return;
		l.AddRange(g.m_Comps.Where(c => !c.m_Dead).OfType<T>());
		foreach (var ch in g.transform.m_Children) Collect(ch.m_Go, inactive, l);
	}
	public Rigidbody rigidbody => GetComponent<Rigidbody>();
	public Collider collider => GetComponent<Collider>();
	public Renderer renderer => GetComponent<Renderer>();
	public Animation animation => GetComponent<Animation>();

	public void SendMessage(string m) { SendMessage(m, null, SendMessageOptions.RequireReceiver); }
	public void SendMessage(string m, SendMessageOptions o) { SendMessage(m, null, o); }
	public void SendMessage(string m, object v, SendMessageOptions o = SendMessageOptions.RequireReceiver)
	{
		if (m_Dead) return;
		bool any = false;
		foreach (var c in m_Comps.OfType<MonoBehaviour>().ToArray()) if (!c.m_Dead) any |= Host.Call(c, m, v);
		if (!any && o == SendMessageOptions.RequireReceiver) Host.Print("error: SendMessage " + m + " has no receiver");
	}

	//! Active scene objects whose name chain ends with the path ("/A/B" must start at a root).
	public static GameObject Find(string path)
	{
		bool abs = path.StartsWith("/");
		var parts = path.Trim('/').Split('/');
		foreach (var g in Host.s_Objects)
		{
			if (!g.Live || g.name != parts[parts.Length - 1]) continue;
			var t = g.transform; int i = parts.Length - 1;
			while (i > 0 && t.m_Parent != null && t.m_Parent.name == parts[i - 1]) { t = t.m_Parent; i--; }
			if (i == 0 && (!abs || t.m_Parent == null)) return g;
		}
		return null;
	}
}

public class Component : Object
{
	internal GameObject m_Go;
	internal bool m_Awoken, m_On, m_Enabled = true;
	public GameObject gameObject => m_Go;
	public Transform transform => m_Go.transform;
	public override string name { get => m_Go.name; }
	public string tag { get => m_Go.tag; set => m_Go.tag = value; }
	public Collider collider => m_Go.collider;
	public Renderer renderer => m_Go.renderer;
	public Animation animation => m_Go.animation;
	public T GetComponent<T>() => m_Go.GetComponent<T>();
	public T[] GetComponents<T>() => m_Go.GetComponents<T>();
	public T[] GetComponentsInChildren<T>(bool includeInactive = false) => m_Go.GetComponentsInChildren<T>(includeInactive);
	public void SendMessage(string m, SendMessageOptions o) { m_Go.SendMessage(m, o); }
	public void SendMessage(string m, object v, SendMessageOptions o = SendMessageOptions.RequireReceiver) { m_Go.SendMessage(m, v, o); }
}

public class Behaviour : Component
{
	public bool enabled { get => m_Enabled; set { if (m_Enabled == value) return; m_Enabled = value; Host.SyncComp(this); } }
}

public class YieldInstruction { }
public sealed class WaitForSeconds : YieldInstruction { internal float m_S; public WaitForSeconds(float s) { m_S = s; } }
public sealed class WaitForEndOfFrame : YieldInstruction { }
public class Coroutine : YieldInstruction
{
	internal MonoBehaviour m_Owner; internal string m_Name;
	internal Stack<IEnumerator> m_Stack = new();
	internal object m_Wait; internal int m_Frame, m_Stamp; internal float m_Until; internal bool m_Done;
}

public class MonoBehaviour : Behaviour
{
	internal bool m_Started;
	public Coroutine StartCoroutine(IEnumerator e) => Host.StartCo(this, e, null);
	public Coroutine StartCoroutine(string method)
	{
		MethodInfo m = null;
		for (var t = GetType(); m == null && t != null; t = t.BaseType)
			m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
				.FirstOrDefault(x => x.Name == method && typeof(IEnumerator).IsAssignableFrom(x.ReturnType));
		if (m == null) { Host.Print("error: Coroutine '" + method + "' couldn't be started!"); return null; }
		var e = (IEnumerator)m.Invoke(this, null);
		return Host.StartCo(this, e, method);
	}
	public void StopCoroutine(string method) { foreach (var c in Host.s_Cos) if (c.m_Owner == this && c.m_Name == method) c.m_Done = true; }
}

public class ScriptableObject : Object
{
	public static ScriptableObject CreateInstance(Type t) { var o = (ScriptableObject)Activator.CreateInstance(t, true); o.m_Name = ""; return o; }
	public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }
}

public class TextAsset : Object
{
	public TextAsset(string name, string text) { m_Name = name; this.text = text; }
	public string text { get; private set; }
}

[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menu) { } }
[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
public sealed class RequireComponent : Attribute { internal Type m_Type; public RequireComponent(Type t) { m_Type = t; } }

public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
/// <summary>
/// Only two phases exist here; Unity's TouchPhase also has Stationary, Ended and Canceled.
/// </summary>
public enum TouchPhase { Began, Moved }
public enum SystemLanguage { English = 10 }
public enum KeyCode
{
	None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
	A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
	UpArrow = 273, DownArrow, RightArrow, LeftArrow, Menu = 319,
}
