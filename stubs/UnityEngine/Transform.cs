// Stand-in for Unity (UnityEngine): Transform (local position/rotation/scale composed up the parent chain; setting parent keeps the world pose).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine;


public sealed class Transform : Component, IEnumerable
{
	internal Transform m_Parent;
	internal List<Transform> m_Children = new();
	Vector3 m_Pos, m_Scale = Vector3.one;
	Quaternion m_Rot = Quaternion.identity;

	public Vector3 localPosition { get => m_Pos; set => m_Pos = value; }
	/// <summary>
	/// localRotation has no getter in this stub, while Unity's can be read.
	/// </summary>
	public Quaternion localRotation { set => m_Rot = value; }
	public Vector3 localScale { get => m_Scale; set => m_Scale = value; }
	public Vector3 localEulerAngles { get => m_Rot.eulerAngles; set => m_Rot = Quaternion.Euler(value); }
	public Vector3 position
	{
		get { return m_Parent == null ? m_Pos : m_Parent.TransformPoint(m_Pos); }
		set { m_Pos = m_Parent == null ? value : m_Parent.InverseTransformPoint(value); }
	}
	public Quaternion rotation
	{
		get { return m_Parent == null ? m_Rot : m_Parent.rotation * m_Rot; }
		set { m_Rot = m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value; }
	}
	public Vector3 eulerAngles => rotation.eulerAngles;
	public Vector3 lossyScale => m_Parent == null ? m_Scale : Vector3.Scale(m_Parent.lossyScale, m_Scale);
	public Vector3 forward => rotation * Vector3.forward;

	public Vector3 TransformPoint(Vector3 p)
	{
		p = m_Pos + m_Rot * Vector3.Scale(m_Scale, p);
		return m_Parent == null ? p : m_Parent.TransformPoint(p);
	}
	public Vector3 InverseTransformPoint(Vector3 p)
	{
		if (m_Parent != null) p = m_Parent.InverseTransformPoint(p);
		p = Quaternion.Inverse(m_Rot) * (p - m_Pos);
		return new Vector3(Div(p.x, m_Scale.x), Div(p.y, m_Scale.y), Div(p.z, m_Scale.z));
	}
	static float Div(float a, float b) => b == 0 ? 0 : a / b;

	public Transform parent { get => m_Parent; set => SetParent(value, true); }
	public void SetParent(Transform p, bool worldPositionStays = true)
	{
		if (p == m_Parent) return;
		Vector3 pos = position, sc = lossyScale; Quaternion rot = rotation;
		bool wasActive = m_Go.activeInHierarchy;
		if (m_Parent != null) m_Parent.m_Children.Remove(this);
		m_Parent = p;
		if (p != null) p.m_Children.Add(this);
		if (worldPositionStays)
		{
			position = pos; rotation = rot;
			if (p != null) { var ps = p.lossyScale; sc = new Vector3(Div(sc.x, ps.x), Div(sc.y, ps.y), Div(sc.z, ps.z)); }
			m_Scale = sc;
		}
		bool scene = p == null ? m_Go.m_InScene : p.m_Go.m_InScene;
		if (scene != m_Go.m_InScene) Host.SetScene(m_Go, scene);
		if (wasActive != m_Go.activeInHierarchy || scene) Host.Sync(m_Go);
	}
	//! Path of child names, "A/B" (inactive children are found too, as in Unity).
	public Transform Find(string path)
	{
		var t = this;
		foreach (var n in path.Split('/'))
		{
			t = t.m_Children.Find(c => !c.m_Dead && c.name == n);
			if (t == null) return null;
		}
		return t;
	}
	public Transform FindChild(string path) => Find(path);
	public IEnumerator GetEnumerator() => m_Children.ToArray().GetEnumerator();
	internal void CopyPose(Transform s) { m_Pos = s.m_Pos; m_Rot = s.m_Rot; m_Scale = s.m_Scale; }
}
