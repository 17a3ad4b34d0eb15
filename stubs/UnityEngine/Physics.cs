// Stand-in for the Unity engine (colliders, Rigidbody, CharacterController, Physics queries, LayerMask): simple bounds tests, no physics engine.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum QueryTriggerInteraction { UseGlobal, Ignore, Collide }
	public enum CollisionFlags { None = 0, Sides = 1, CollidedSides = 1, Above = 2, CollidedAbove = 2, Below = 4, CollidedBelow = 4 }
	public enum RigidbodyConstraints { None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64, FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126 }
	public enum RigidbodyInterpolation { None, Interpolate, Extrapolate }
	public enum CollisionDetectionMode { Discrete, Continuous, ContinuousDynamic }
	public enum ForceMode { Force = 0, Acceleration = 5, Impulse = 1, VelocityChange = 2 }

	public class PhysicMaterial : Object
	{
		public float dynamicFriction { get; set; } = 0.6f;
		public float staticFriction { get; set; } = 0.6f;
		public float bounciness { get; set; }
		public PhysicMaterial() { }
		public PhysicMaterial(string name) { this.name = name; }
	}

	public abstract class Collider : Component
	{
		internal bool m_Enabled = true;
		public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
		public bool isTrigger { get; set; }
		public PhysicMaterial material { get; set; }
		public PhysicMaterial sharedMaterial { get { return material; } set { material = value; } }
		public float contactOffset { get; set; } = 0.01f;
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

		public Vector3 ClosestPointOnBounds(Vector3 position) { return bounds.ClosestPoint(position); }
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
		public Vector3 extents { get { return size * 0.5f; } set { size = value * 2f; } }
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

	public class CapsuleCollider : Collider
	{
		public Vector3 center { get; set; } = Vector3.zero;
		public float radius { get; set; } = 0.5f;
		public float height { get; set; } = 2f;
		public int direction { get; set; } = 1;
		public override Bounds bounds
		{
			get
			{
				float h = Mathf.Max(height, radius * 2f);
				Vector3 size = direction == 0 ? new Vector3(h, radius * 2f, radius * 2f) : direction == 2 ? new Vector3(radius * 2f, radius * 2f, h) : new Vector3(radius * 2f, h, radius * 2f);
				return WorldBox(center, size);
			}
		}
	}

	public class MeshCollider : Collider
	{
		public Mesh sharedMesh { get; set; }
		public bool convex { get; set; }
		public bool smoothSphereCollisions { get; set; }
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
		public float slopeLimit { get; set; } = 45f;
		public float stepOffset { get; set; } = 0.3f;
		public float skinWidth { get; set; } = 0.08f;
		public bool detectCollisions { get; set; } = true;
		public bool isGrounded { get; private set; }
		public Vector3 velocity { get; private set; }
		public CollisionFlags collisionFlags { get; private set; }
		public CollisionFlags Move(Vector3 motion)
		{
			transform.position += motion;
			velocity = Time.deltaTime > 0f ? motion / Time.deltaTime : Vector3.zero;
			return CollisionFlags.None;
		}
		public bool SimpleMove(Vector3 speed)
		{
			speed.y = 0f;
			transform.position += speed * Time.deltaTime;
			velocity = speed;
			return true;
		}
		public override Bounds bounds
		{
			get { return WorldBox(center, new Vector3(radius * 2f, Mathf.Max(height, radius * 2f), radius * 2f)); }
		}
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity { get; set; }
		public Vector3 angularVelocity { get; set; }
		public float mass { get; set; } = 1f;
		public float drag { get; set; }
		public float angularDrag { get; set; } = 0.05f;
		public bool useGravity { get; set; } = true;
		public bool isKinematic { get; set; }
		public bool freezeRotation { get; set; }
		public bool detectCollisions { get; set; } = true;
		public RigidbodyConstraints constraints { get; set; }
		public RigidbodyInterpolation interpolation { get; set; }
		public CollisionDetectionMode collisionDetectionMode { get; set; }
		public Vector3 centerOfMass { get; set; }
		public Vector3 position { get { return transform.position; } set { transform.position = value; } }
		public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }
		public void MovePosition(Vector3 position) { transform.position = position; }
		public void MoveRotation(Quaternion rot) { transform.rotation = rot; }
		public void AddForce(Vector3 force) { }
		public void AddForce(Vector3 force, ForceMode mode) { }
		public void AddForce(float x, float y, float z) { }
		public void AddRelativeForce(Vector3 force) { }
		public void AddTorque(Vector3 torque) { }
		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius) { }
		public void Sleep() { m_Sleeping = true; }
		public void WakeUp() { m_Sleeping = false; }
		public bool IsSleeping() { return m_Sleeping; }
		bool m_Sleeping;
	}

	public struct ContactPoint
	{
		public Vector3 point { get; set; }
		public Vector3 normal { get; set; }
		public Collider thisCollider { get; set; }
		public Collider otherCollider { get; set; }
	}

	public class Collision
	{
		internal Collider m_Collider;
		internal Collider m_Own;
		public Collider collider { get { return m_Collider; } }
		public GameObject gameObject { get { return m_Collider == null ? null : m_Collider.gameObject; } }
		public Transform transform { get { return m_Collider == null ? null : m_Collider.transform; } }
		public Rigidbody rigidbody { get { return m_Collider == null ? null : m_Collider.attachedRigidbody; } }
		public Vector3 relativeVelocity { get { return Vector3.zero; } }
		public ContactPoint[] contacts
		{
			get
			{
				Vector3 p = m_Collider == null ? Vector3.zero : m_Collider.bounds.ClosestPoint(m_Own == null ? Vector3.zero : m_Own.bounds.center);
				return new[] { new ContactPoint { point = p, normal = Vector3.up, thisCollider = m_Own, otherCollider = m_Collider } };
			}
		}
	}

	public struct RaycastHit
	{
		public Vector3 point { get; set; }
		public Vector3 normal { get; set; }
		public float distance { get; set; }
		public Vector3 barycentricCoordinate { get; set; }
		public int triangleIndex { get { return -1; } }
		public Vector2 textureCoord { get { return Vector2.zero; } }
		public Collider collider { get; set; }
		public Rigidbody rigidbody { get { return collider == null ? null : collider.attachedRigidbody; } }
		public Transform transform { get { return collider == null ? null : collider.transform; } }
	}

	public struct LayerMask
	{
		static readonly string[] s_Names = new string[32];
		static LayerMask()
		{
			s_Names[0] = "Default"; s_Names[1] = "TransparentFX"; s_Names[2] = "Ignore Raycast"; s_Names[4] = "Water"; s_Names[5] = "UI";
			s_Names[8] = "GUI"; s_Names[9] = "Focus"; s_Names[10] = "Shadow"; s_Names[11] = "Unit"; s_Names[12] = "Map"; s_Names[13] = "Effect";
		}
		int m_Mask;
		public int value { get { return m_Mask; } set { m_Mask = value; } }
		public static implicit operator int(LayerMask mask) { return mask.m_Mask; }
		public static implicit operator LayerMask(int intVal) { LayerMask m; m.m_Mask = intVal; return m; }
		public static string LayerToName(int layer) { return layer >= 0 && layer < 32 ? (s_Names[layer] ?? "") : ""; }
		public static int NameToLayer(string layerName)
		{
			for (int i = 0; i < 32; i++) if (s_Names[i] != null && s_Names[i] == layerName) return i;
			return -1;
		}
		public static int GetMask(params string[] layerNames)
		{
			int m = 0;
			foreach (string n in layerNames) { int l = NameToLayer(n); if (l >= 0) m |= 1 << l; }
			return m;
		}
	}

	public sealed class Physics
	{
		public const int IgnoreRaycastLayer = 4;
		public const int DefaultRaycastLayers = -5;
		public const int AllLayers = -1;
		public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);
		public static bool queriesHitTriggers { get; set; } = true;
		static readonly HashSet<long> s_IgnoredLayers = new HashSet<long>();
		static readonly HashSet<long> s_IgnoredPairs = new HashSet<long>();
		static Dictionary<long, KeyValuePair<Collider, Collider>> s_Contacts = new Dictionary<long, KeyValuePair<Collider, Collider>>();

		internal static void ResetState()
		{
			s_IgnoredLayers.Clear();
			s_IgnoredPairs.Clear();
			s_Contacts = new Dictionary<long, KeyValuePair<Collider, Collider>>();
			gravity = new Vector3(0f, -9.81f, 0f);
			queriesHitTriggers = true;
		}

		static long PairKey(int a, int b) { if (a > b) { int t = a; a = b; b = t; } return ((long)a << 32) | (uint)b; }
		public static void IgnoreLayerCollision(int layer1, int layer2) { IgnoreLayerCollision(layer1, layer2, true); }
		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore) { if (ignore) s_IgnoredLayers.Add(PairKey(layer1, layer2)); else s_IgnoredLayers.Remove(PairKey(layer1, layer2)); }
		public static bool GetIgnoreLayerCollision(int layer1, int layer2) { return s_IgnoredLayers.Contains(PairKey(layer1, layer2)); }
		public static void IgnoreCollision(Collider collider1, Collider collider2) { IgnoreCollision(collider1, collider2, true); }
		public static void IgnoreCollision(Collider collider1, Collider collider2, bool ignore)
		{
			long k = PairKey(collider1.GetInstanceID(), collider2.GetInstanceID());
			if (ignore) s_IgnoredPairs.Add(k); else s_IgnoredPairs.Remove(k);
		}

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

		public static bool Linecast(Vector3 start, Vector3 end) { RaycastHit h; return Linecast(start, end, out h, DefaultRaycastLayers); }
		public static bool Linecast(Vector3 start, Vector3 end, int layerMask) { RaycastHit h; return Linecast(start, end, out h, layerMask); }
		public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo) { return Linecast(start, end, out hitInfo, DefaultRaycastLayers); }
		public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask)
		{
			Vector3 d = end - start;
			return Raycast(new Ray(start, d), out hitInfo, d.magnitude, layerMask);
		}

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
		public static bool CheckSphere(Vector3 position, float radius) { return OverlapSphere(position, radius).Length > 0; }
		public static bool CheckSphere(Vector3 position, float radius, int layerMask) { return OverlapSphere(position, radius, layerMask).Length > 0; }
		public static bool SphereCast(Ray ray, float radius, out RaycastHit hitInfo, float maxDistance) { return Raycast(ray, out hitInfo, maxDistance); }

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
					if (s_IgnoredLayers.Contains(PairKey(a.gameObject.layer, b.gameObject.layer))) continue;
					if (s_IgnoredPairs.Contains(PairKey(a.GetInstanceID(), b.GetInstanceID()))) continue;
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
			object arg = trigger ? (object)other : new Collision { m_Collider = other, m_Own = self };
			GameObject go = self.gameObject;
			FrameLoop.SendMessageTo(go, name, arg);
			Rigidbody rb = self.attachedRigidbody;
			if (rb != null && !ReferenceEquals(rb.gameObject, go)) FrameLoop.SendMessageTo(rb.gameObject, name, arg);
		}
	}
}
