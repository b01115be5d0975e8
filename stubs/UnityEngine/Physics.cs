// Stand-in for Unity (UnityEngine): Rigidbody, Collider/BoxCollider/CapsuleCollider, PhysicMaterial, Collision, RaycastHit and Physics: a small deterministic AABB world (fall, land, rest, sleep, contact messages, raycasts).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine;

[Flags]
public enum RigidbodyConstraints { FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezeRotationX = 16, FreezeRotationY = 32, FreezeAll = 126 }

public sealed class PhysicMaterial : Object
{
	public PhysicMaterial(string name) { m_Name = name; }
}

public sealed class Rigidbody : Component
{
	internal Vector3 m_V, m_F;
	internal bool m_Sleep;
	internal int m_Still;
	RigidbodyConstraints m_C;
	public bool useGravity = true, isKinematic;
	public float mass = 1;
	/// <summary>
	/// angularVelocity is only read by the sleep test and never turns the body, while Unity
	/// integrates it into the rotation.
	/// </summary>
	public Vector3 angularVelocity;
	public Vector3 velocity { get => m_V; set { m_V = value; if (value != Vector3.zero) WakeUp(); } }
	public RigidbodyConstraints constraints { get => m_C; set { m_C = value; WakeUp(); } }
	public void AddForce(Vector3 f) { m_F += f; WakeUp(); }
	public bool IsSleeping() => m_Sleep;
	public void WakeUp() { m_Sleep = false; m_Still = 0; }
	public void Sleep() { m_Sleep = true; m_V = Vector3.zero; }
	internal bool Dynamic => !isKinematic && m_C != RigidbodyConstraints.FreezeAll;
}

public class Collider : Component
{
	public bool isTrigger;
	public PhysicMaterial material;
	public bool enabled { get => m_Enabled; set => m_Enabled = value; }
	public Rigidbody attachedRigidbody
	{
		get { for (var t = transform; t != null; t = t.m_Parent) { var r = t.m_Go.GetComponent<Rigidbody>(); if (r != null) return r; } return null; }
	}
	internal virtual Bounds Local => new Bounds(Vector3.zero, Vector3.zero);
	//! World AABB of the (maybe rotated) local box.
	public Bounds bounds
	{
		get
		{
			var l = Local; Vector3 a = l.min, b = l.max, lo = Vector3.one * float.MaxValue, hi = -lo;
			for (int i = 0; i < 8; i++)
			{
				var p = transform.TransformPoint(new Vector3((i & 1) == 0 ? a.x : b.x, (i & 2) == 0 ? a.y : b.y, (i & 4) == 0 ? a.z : b.z));
				lo = Vector3.Min(lo, p); hi = Vector3.Max(hi, p);
			}
			return new Bounds((lo + hi) * 0.5f, hi - lo);
		}
	}
	public bool Raycast(Ray ray, out RaycastHit hit, float distance)
	{
		// The ray is tested against the world-aligned bounds box, not against the collider's own
		// rotated shape as in Unity.
		float d = bounds.Hit(ray);
		hit = new RaycastHit { collider = this, distance = d, point = ray.GetPoint(d) };
		return d >= 0 && d <= distance;
	}
}

public class BoxCollider : Collider
{
	public Vector3 center, size = Vector3.one;
	internal override Bounds Local => new Bounds(center, size);
}

/// <summary>
/// No local box is given, so a capsule's bounds is a zero-size point at its origin and height is
/// ignored, while Unity uses the capsule's real height and radius.
/// </summary>
public class CapsuleCollider : Collider
{
	public float height = 2;
}

public struct RaycastHit
{
	public Vector3 point;
	public float distance;
	public Collider collider;
}

public class Collision
{
	public Collider collider;
	public GameObject gameObject => collider.gameObject;
}

public static class Physics
{
	public static Vector3 gravity = new Vector3(0, -9.81f, 0);
	public static float sleepVelocity = 0.14f, sleepAngularVelocity = 0.14f;
	public const int DefaultRaycastLayers = -5;
	const float E = 0.01f, Touch = 0.5f;
	static HashSet<(int, int)> s_Pairs = new();
	static readonly bool[,] s_Ign = new bool[32, 32];
	//! Project setting (layer collision matrix): ignored layer pairs take no part in contacts or blocking.
	public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true) { s_Ign[layer1, layer2] = s_Ign[layer2, layer1] = ignore; }
	static bool Ign(Collider a, Collider b) => s_Ign[a.m_Go.layer, b.m_Go.layer];

	internal static void Reset() { gravity = new Vector3(0, -9.81f, 0); sleepVelocity = sleepAngularVelocity = 0.14f; s_Pairs.Clear(); Array.Clear(s_Ign); }
	static List<Collider> Colliders() => Host.s_Objects.Where(g => g.Live).SelectMany(g => g.m_Comps).OfType<Collider>().Where(c => c.m_Enabled && !c.m_Dead).ToList();

	public static bool Raycast(Ray ray, out RaycastHit hit, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
	{
		var all = RaycastAll(ray, distance, layerMask);
		hit = all.FirstOrDefault();
		return all.Length > 0;
	}
	//! Nearest first; triggers included.
	public static RaycastHit[] RaycastAll(Ray ray, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
	{
		var l = new List<RaycastHit>();
		foreach (var c in Colliders())
		{
			RaycastHit h;
			if ((layerMask & 1 << c.m_Go.layer) != 0 && c.Raycast(ray, out h, distance)) l.Add(h);
		}
		return l.OrderBy(h => h.distance).ToArray();
	}

	static bool Over(Bounds a, Bounds b, int ax) => a.min[ax] < b.max[ax] - E && b.min[ax] < a.max[ax] - E;
	static float Sweep(Bounds box, List<Bounds> blk, int ax, float d)
	{
		int a1 = (ax + 1) % 3, a2 = (ax + 2) % 3;
		foreach (var b in blk)
		{
			if (!Over(box, b, a1) || !Over(box, b, a2)) continue;
			if (d < 0 && b.max[ax] <= box.min[ax] + E) d = Math.Max(d, b.max[ax] - box.min[ax]);
			else if (d > 0 && b.min[ax] >= box.max[ax] - E) d = Math.Min(d, b.min[ax] - box.max[ax]);
		}
		return d;
	}
	static Bounds Compound(IEnumerable<Bounds> bs) { var l = bs.ToList(); var b = l[0]; foreach (var x in l) b.Encapsulate(x); return b; }

	internal static void Step(float dt)
	{
		var cols = Colliders();
		int n = cols.Count;
		var body = cols.Select(c => c.attachedRigidbody).ToArray();
		var bnd = cols.Select(c => c.bounds).ToArray();
		var idx = Enumerable.Range(0, n);
		var bodies = body.Where(r => r != null && r.Dynamic).Distinct().ToList();
		var own = bodies.ToDictionary(r => r, r => idx.Where(i => body[i] == (object)r && !cols[i].isTrigger).ToList());
		foreach (var rb in bodies.OrderBy(r => own[r].Count > 0 ? Compound(own[r].Select(i => bnd[i])).min.y : 0).ThenBy(r => r.m_Id).ToList())
		{
			var mine = own[rb];
			var blk = idx.Where(i => !cols[i].isTrigger && body[i] != (object)rb && mine.Any(m => !Ign(cols[m], cols[i])) && (body[i] == null || body[i].Dynamic || body[i].isKinematic)).Select(i => bnd[i]).ToList();
			if (rb.m_Sleep)
			{
				if (mine.Count == 0) continue;
				var bb = Compound(mine.Select(i => bnd[i]));
				if (blk.Any(b => Over(bb, b, 0) && Over(bb, b, 2) && b.max.y >= bb.min.y - Touch && b.max.y <= bb.min.y + E)) continue;
				rb.WakeUp();
			}
			var v = rb.m_V;
			if (rb.useGravity) v += gravity * dt;
			v += rb.m_F / rb.mass * dt; rb.m_F = Vector3.zero;
			var fc = rb.constraints;
			if ((fc & RigidbodyConstraints.FreezePositionX) != 0) v.x = 0;
			if ((fc & RigidbodyConstraints.FreezePositionY) != 0) v.y = 0;
			if ((fc & RigidbodyConstraints.FreezePositionZ) != 0) v.z = 0;
			var d = v * dt;
			if (mine.Count > 0)
			{
				var box = Compound(mine.Select(i => bnd[i]));
				// Only Y and then X are swept against blockers, so motion along Z is never
				// stopped, unlike Unity, where contacts block on every axis.
				foreach (int ax in new[] { 1, 0 })
				{
					float nd = Sweep(box, blk, ax, d[ax]);
					if (nd != d[ax]) v[ax] = 0;
					d[ax] = nd; box.center += ax == 1 ? new Vector3(0, nd, 0) : new Vector3(nd, 0, 0);
				}
			}
			rb.transform.position += d;
			for (int i = 0; i < n; i++) if (body[i] == (object)rb) bnd[i].center += d;
			rb.m_V = v;
			if (v.magnitude < sleepVelocity && rb.angularVelocity.magnitude < sleepAngularVelocity) { if (++rb.m_Still >= 10) rb.Sleep(); }
			else rb.m_Still = 0;
		}
		// Contacts: overlapping or touching colliders of different bodies (one at least with a rigidbody).
		var now = new HashSet<(int, int)>();
		var msgs = new List<(GameObject, string, object)>();
		var sent = new HashSet<(int, int, string)>();
		Action<int, int, string, bool> send = (self, other, m, trig) =>
		{
			foreach (var g in new[] { cols[self].m_Go, body[self]?.m_Go })
				if (g != null && sent.Add((g.m_Id, cols[other].m_Id, m)))
					msgs.Add((g, m, trig ? (object)cols[other] : new Collision { collider = cols[other] }));
		};
		for (int i = 0; i < n; i++)
			for (int j = i + 1; j < n; j++)
			{
				Collider a = cols[i], b = cols[j];
				if (body[i] == (object)body[j] || Ign(a, b) || !bnd[i].Over(bnd[j], Touch)) continue;
				bool trig = a.isTrigger || b.isTrigger;
				var key = (Math.Min(a.m_Id, b.m_Id), Math.Max(a.m_Id, b.m_Id));
				// Only Enter and Stay messages exist here, so a pair that separates gets no
				// OnCollisionExit or OnTriggerExit, as it would in Unity.
				string m = (trig ? "OnTrigger" : "OnCollision") + (s_Pairs.Contains(key) ? "Stay" : "Enter");
				now.Add(key);
				send(i, j, m, trig); send(j, i, m, trig);
			}
		s_Pairs = now;
		foreach (var (g, m, arg) in msgs) g.SendMessage(m, arg, SendMessageOptions.DontRequireReceiver);
	}
}
