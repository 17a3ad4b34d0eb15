// Stand-in for the Unity engine (colliders, Rigidbody, CharacterController, Physics queries, LayerMask): simple bounds tests, no physics engine.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public abstract class Collider : Component
	{
		internal bool m_Enabled = true;
		public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
		public bool isTrigger { get; set; }
		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; !ReferenceEquals(t, null); t = t.m_Parent)
				{
					Rigidbody rb = (Rigidbody)t.m_GameObject.GetComponentNoPlaceholder(typeof(Rigidbody));
					if (rb != null) return rb;
				}
				return null;
			}
		}
		internal override bool IsBehaviourEnabled { get { return m_Enabled; } }
		public abstract Bounds bounds { get; }
		internal virtual bool IsSphere { get { return false; } }
		internal virtual float WorldRadius { get { return bounds.extents.magnitude; } }

		public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			return Physics.RayTest(this, ray, maxDistance, out hitInfo);
		}

		internal Bounds WorldBox(Vector3 center, Vector3 size)
		{
			Transform t = transform;
			Vector3 c = t.TransformPoint(center);
			Vector3 ls = t.lossyScale;
			Vector3 e = new Vector3(Mathf.Abs(size.x * ls.x), Mathf.Abs(size.y * ls.y), Mathf.Abs(size.z * ls.z)) * 0.5f;
			Quaternion r = t.rotation;
			Vector3 ax = r * Vector3.right, ay = r * Vector3.up, az = r * Vector3.forward;
			Vector3 we = new Vector3(
				Mathf.Abs(ax.x) * e.x + Mathf.Abs(ay.x) * e.y + Mathf.Abs(az.x) * e.z,
				Mathf.Abs(ax.y) * e.x + Mathf.Abs(ay.y) * e.y + Mathf.Abs(az.y) * e.z,
				Mathf.Abs(ax.z) * e.x + Mathf.Abs(ay.z) * e.y + Mathf.Abs(az.z) * e.z);
			return new Bounds(c, we * 2f);
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; } = Vector3.zero;
		public Vector3 size { get; set; } = Vector3.one;
		public override Bounds bounds { get { return WorldBox(center, size); } }
	}

	public class SphereCollider : Collider
	{
		public Vector3 center { get; set; } = Vector3.zero;
		public float radius { get; set; } = 0.5f;
		internal override bool IsSphere { get { return true; } }
		internal override float WorldRadius
		{
			get { Vector3 s = transform.lossyScale; return radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z))); }
		}
		public override Bounds bounds
		{
			get { float r = WorldRadius; return new Bounds(transform.TransformPoint(center), new Vector3(r, r, r) * 2f); }
		}
	}

	public class MeshCollider : Collider
	{
		public Mesh sharedMesh { get; set; }
		/// <summary>
		/// Uses the mesh's bounding box, so every query treats the mesh as a box, whereas Unity
		/// tests the actual triangles.
		/// </summary>
		public override Bounds bounds
		{
			get
			{
				Bounds local = sharedMesh != null ? sharedMesh.bounds : new Bounds(Vector3.zero, Vector3.one);
				return WorldBox(local.center, local.size);
			}
		}
	}

	public class CharacterController : Collider
	{
		public Vector3 center { get; set; } = Vector3.zero;
		public float radius { get; set; } = 0.5f;
		public float height { get; set; } = 2f;
		/// <summary>
		/// Treated as a box enclosing the capsule, whereas Unity tests the capsule shape itself.
		/// </summary>
		public override Bounds bounds
		{
			get { return WorldBox(center, new Vector3(radius * 2f, Mathf.Max(height, radius * 2f), radius * 2f)); }
		}
	}

	/// <summary>
	/// Has no members in this stub; in Unity a Rigidbody carries mass, velocity and forces and is
	/// moved by the physics engine.
	/// </summary>
	public class Rigidbody : Component
	{
	}

	/// <summary>
	/// Carries only the other collider; Unity's Collision also gives contact points, relative
	/// velocity and impulse.
	/// </summary>
	public class Collision
	{
		internal Collider m_Collider;
		public Collider collider { get { return m_Collider; } }
	}

	public struct RaycastHit
	{
		public Vector3 point { get; set; }
		public Vector3 normal { get; set; }
		public float distance { get; set; }
		public Vector3 barycentricCoordinate { get; set; }
		/// <summary>
		/// Fixed values here; Unity fills triangleIndex and textureCoord for hits on mesh
		/// colliders.
		/// </summary>
		public int triangleIndex { get { return -1; } }
		public Vector2 textureCoord { get { return Vector2.zero; } }
		public Collider collider { get; set; }
		public Rigidbody rigidbody { get { return collider == null ? null : collider.attachedRigidbody; } }
		public Transform transform { get { return collider == null ? null : collider.transform; } }
	}

	public struct LayerMask
	{
		/// <summary>
		/// Layer names are fixed here, so NameToLayer finds only these; in Unity they come from the
		/// project's layer settings.
		/// </summary>
		static readonly string[] s_Names = new string[32];
		static LayerMask()
		{
			s_Names[0] = "Default"; s_Names[1] = "TransparentFX"; s_Names[2] = "Ignore Raycast"; s_Names[4] = "Water"; s_Names[5] = "UI";
			s_Names[8] = "GUI"; s_Names[9] = "Focus"; s_Names[10] = "Shadow"; s_Names[11] = "Unit"; s_Names[12] = "Map"; s_Names[13] = "Effect";
		}
		public static int NameToLayer(string layerName)
		{
			for (int i = 0; i < 32; i++) if (s_Names[i] != null && s_Names[i] == layerName) return i;
			return -1;
		}
	}

	public sealed class Physics
	{
		public const int DefaultRaycastLayers = -5;
		public const int AllLayers = -1;
		public static bool queriesHitTriggers { get; set; } = true;
		static Dictionary<long, KeyValuePair<Collider, Collider>> s_Contacts = new Dictionary<long, KeyValuePair<Collider, Collider>>();

		static long PairKey(int a, int b) { if (a > b) { int t = a; a = b; b = t; } return ((long)a << 32) | (uint)b; }

		static List<Collider> LiveColliders(int layerMask)
		{
			List<Collider> r = new List<Collider>();
			foreach (Component c in FrameLoop.LiveComponents(typeof(Collider)))
			{
				Collider col = (Collider)c;
				if (!col.m_Enabled) continue;
				if ((layerMask & (1 << col.gameObject.layer)) == 0) continue;
				if (col.isTrigger && !queriesHitTriggers) continue;
				r.Add(col);
			}
			return r;
		}

		/// <summary>
		/// The hit normal points from the bounds center to the hit point instead of being the
		/// surface normal Unity gives, and non-sphere colliders are hit on their world bounding
		/// box.
		/// </summary>
		internal static bool RayTest(Collider c, Ray ray, float maxDistance, out RaycastHit hit)
		{
			hit = new RaycastHit();
			float dist;
			// As in Unity, a ray that starts inside a collider does not hit it.
			if (c.IsSphere)
			{
				Vector3 center = c.bounds.center;
				float r = c.WorldRadius;
				Vector3 oc = ray.origin - center;
				float b = Vector3.Dot(oc, ray.direction);
				float cc = Vector3.Dot(oc, oc) - r * r;
				float disc = b * b - cc;
				if (disc < 0f) return false;
				float sq = Mathf.Sqrt(disc);
				dist = -b - sq;
				if (dist < 0f) dist = -b + sq;
				if (dist < 0f) return false;
				if (cc < 0f) return false;
			}
			else if (c.bounds.Contains(ray.origin) || !c.bounds.IntersectRay(ray, out dist)) return false;
			if (dist > maxDistance) return false;
			Vector3 p = ray.GetPoint(dist);
			Vector3 n = (p - c.bounds.center);
			hit = new RaycastHit { point = p, distance = dist, collider = c, normal = n.sqrMagnitude > 0f ? n.normalized : -ray.direction };
			return true;
		}

		public static bool Raycast(Vector3 origin, Vector3 direction) { RaycastHit h; return Raycast(new Ray(origin, direction), out h, Mathf.Infinity, DefaultRaycastLayers); }
		public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance) { RaycastHit h; return Raycast(new Ray(origin, direction), out h, maxDistance, DefaultRaycastLayers); }
		public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask) { RaycastHit h; return Raycast(new Ray(origin, direction), out h, maxDistance, layerMask); }
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo) { return Raycast(new Ray(origin, direction), out hitInfo, Mathf.Infinity, DefaultRaycastLayers); }
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance) { return Raycast(new Ray(origin, direction), out hitInfo, maxDistance, DefaultRaycastLayers); }
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask) { return Raycast(new Ray(origin, direction), out hitInfo, maxDistance, layerMask); }
		public static bool Raycast(Ray ray) { RaycastHit h; return Raycast(ray, out h, Mathf.Infinity, DefaultRaycastLayers); }
		public static bool Raycast(Ray ray, float maxDistance) { RaycastHit h; return Raycast(ray, out h, maxDistance, DefaultRaycastLayers); }
		public static bool Raycast(Ray ray, float maxDistance, int layerMask) { RaycastHit h; return Raycast(ray, out h, maxDistance, layerMask); }
		public static bool Raycast(Ray ray, out RaycastHit hitInfo) { return Raycast(ray, out hitInfo, Mathf.Infinity, DefaultRaycastLayers); }
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) { return Raycast(ray, out hitInfo, maxDistance, DefaultRaycastLayers); }
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			hitInfo = new RaycastHit();
			bool any = false;
			foreach (Collider c in LiveColliders(layerMask))
			{
				RaycastHit h;
				if (RayTest(c, ray, maxDistance, out h) && (!any || h.distance < hitInfo.distance)) { hitInfo = h; any = true; }
			}
			return any;
		}

		public static RaycastHit[] RaycastAll(Ray ray) { return RaycastAll(ray, Mathf.Infinity, DefaultRaycastLayers); }
		public static RaycastHit[] RaycastAll(Ray ray, float maxDistance) { return RaycastAll(ray, maxDistance, DefaultRaycastLayers); }
		public static RaycastHit[] RaycastAll(Ray ray, float maxDistance, int layerMask)
		{
			List<RaycastHit> r = new List<RaycastHit>();
			foreach (Collider c in LiveColliders(layerMask))
			{
				RaycastHit h;
				if (RayTest(c, ray, maxDistance, out h)) r.Add(h);
			}
			return r.ToArray();
		}
		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction) { return RaycastAll(new Ray(origin, direction)); }
		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance) { return RaycastAll(new Ray(origin, direction), maxDistance); }
		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance, int layerMask) { return RaycastAll(new Ray(origin, direction), maxDistance, layerMask); }

		public static Collider[] OverlapSphere(Vector3 position, float radius) { return OverlapSphere(position, radius, AllLayers); }
		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask)
		{
			List<Collider> r = new List<Collider>();
			foreach (Collider c in LiveColliders(layerMask))
			{
				if (c.IsSphere)
				{
					float rr = radius + c.WorldRadius;
					if ((c.bounds.center - position).sqrMagnitude <= rr * rr) r.Add(c);
				}
				else if (c.bounds.SqrDistance(position) <= radius * radius) r.Add(c);
			}
			return r.ToArray();
		}

		static bool Overlaps(Collider a, Collider b)
		{
			if (a.IsSphere && b.IsSphere)
			{
				float rr = a.WorldRadius + b.WorldRadius;
				return (a.bounds.center - b.bounds.center).sqrMagnitude <= rr * rr;
			}
			if (a.IsSphere) return b.bounds.SqrDistance(a.bounds.center) <= a.WorldRadius * a.WorldRadius;
			if (b.IsSphere) return a.bounds.SqrDistance(b.bounds.center) <= b.WorldRadius * b.WorldRadius;
			return a.bounds.Intersects(b.bounds);
		}

		/// <summary>
		/// Only detects overlaps and sends messages; unlike Unity, no body is ever pushed apart or
		/// moved.
		/// </summary>
		internal static void Step()
		{
			List<Collider> cols = LiveColliders(AllLayers);
			if (cols.Count == 0 && s_Contacts.Count == 0) return;
			Dictionary<long, KeyValuePair<Collider, Collider>> now = new Dictionary<long, KeyValuePair<Collider, Collider>>();
			Rigidbody[] rbs = new Rigidbody[cols.Count];
			bool[] dyn = new bool[cols.Count];
			for (int i = 0; i < cols.Count; i++) { rbs[i] = cols[i].attachedRigidbody; dyn[i] = rbs[i] != null || cols[i] is CharacterController; }
			for (int i = 0; i < cols.Count; i++)
			{
				for (int j = i + 1; j < cols.Count; j++)
				{
					Collider a = cols[i], b = cols[j];
					if (!dyn[i] && !dyn[j]) continue;
					if (rbs[i] != null && ReferenceEquals(rbs[i], rbs[j])) continue;
					if (!Overlaps(a, b)) continue;
					now[PairKey(a.GetInstanceID(), b.GetInstanceID())] = new KeyValuePair<Collider, Collider>(a, b);
				}
			}
			Dictionary<long, KeyValuePair<Collider, Collider>> before = s_Contacts;
			s_Contacts = now;
			foreach (KeyValuePair<long, KeyValuePair<Collider, Collider>> kv in now)
			{
				bool stay = before.ContainsKey(kv.Key);
				Send(kv.Value.Key, kv.Value.Value, stay ? "Stay" : "Enter");
			}
			foreach (KeyValuePair<long, KeyValuePair<Collider, Collider>> kv in before)
			{
				if (now.ContainsKey(kv.Key)) continue;
				Collider a = kv.Value.Key, b = kv.Value.Value;
				if (Object.IsNull(a) || Object.IsNull(b)) continue;
				Send(a, b, "Exit");
			}
		}

		static void Send(Collider a, Collider b, string phase)
		{
			bool trigger = a.isTrigger || b.isTrigger;
			Deliver(a, b, trigger, phase);
			if (!Object.IsNull(a) && !Object.IsNull(b)) Deliver(b, a, trigger, phase);
		}

		static void Deliver(Collider self, Collider other, bool trigger, string phase)
		{
			if (Object.IsNull(self) || Object.IsNull(other)) return;
			string name = (trigger ? "OnTrigger" : "OnCollision") + phase;
			object arg = trigger ? (object)other : new Collision { m_Collider = other };
			GameObject go = self.gameObject;
			FrameLoop.SendMessageTo(go, name, arg);
			Rigidbody rb = self.attachedRigidbody;
			if (rb != null && !ReferenceEquals(rb.gameObject, go)) FrameLoop.SendMessageTo(rb.gameObject, name, arg);
		}
	}
}
