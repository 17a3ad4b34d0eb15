// Stand-in for the Unity engine (UnityEngine.GameObject): plain object model, nothing is drawn.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Models a scene object as a list of components that starts with its Transform, and registers
	/// itself and each new component with FrameLoop unless it is hidden. Activation changes tell
	/// FrameLoop only when the live state flips; an object is live when it is not hidden, not
	/// destroyed and active up its parent chain. Component lookups walk the Transform tree. On an
	/// object marked as a placeholder, GetComponent, GetComponentInChildren and
	/// GetComponentInParent build a missing component through Placeholders rather than return null,
	/// whereas Unity's GetComponent family never adds components.
	/// </summary>
	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_Components = new List<Component>();
		internal Transform m_Transform;
		internal bool m_ActiveSelf = true;
		internal bool m_Hidden;
		internal bool m_Placeholder;
		internal bool m_DontDestroyOnLoad;
		internal bool m_Destroying;
		string m_Tag = "Untagged";

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, false) { }
		internal GameObject(string name, bool hidden)
		{
			base.name = name;
			m_Hidden = hidden;
			m_Transform = new Transform();
			m_Transform.m_GameObject = this;
			m_Components.Add(m_Transform);
			if (!hidden) FrameLoop.RegisterGameObject(this);
		}

		public Transform transform { get { return m_Transform; } }
		public GameObject gameObject { get { return this; } }
		/// <summary>
		/// Any int is kept here, whereas Unity rejects a layer outside 0 to 31 with a logged error.
		/// </summary>
		public int layer { get; set; }
		public bool isStatic { get; set; }
		public string tag { get { return m_Tag; } set { m_Tag = value ?? "Untagged"; } }
		public bool CompareTag(string tag) { return m_Tag == tag; }
		public bool activeSelf { get { return m_ActiveSelf; } }
		public bool activeInHierarchy
		{
			get
			{
				for (Transform t = m_Transform; !ReferenceEquals(t, null); t = t.m_Parent)
					if (!t.m_GameObject.m_ActiveSelf) return false;
				return true;
			}
		}
		internal bool IsLive { get { return !m_Hidden && !m_Destroyed && activeInHierarchy; } }

		public void SetActive(bool value)
		{
			if (m_ActiveSelf == value) return;
			bool wasLive = IsLive;
			m_ActiveSelf = value;
			bool nowLive = IsLive;
			if (!wasLive && nowLive) FrameLoop.ActivateTree(this);
			else if (wasLive && !nowLive) FrameLoop.DeactivateTree(this);
		}

		// ---- components
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type componentType) { return AddComponentInternal(componentType, true, true); }

		internal Component AddComponentInternal(Type type, bool fillPlaceholder, bool lifecycle)
		{
			if (type == null || !typeof(Component).IsAssignableFrom(type) || type.IsAbstract || type.IsInterface)
			{
				Debug.LogError("AddComponent: '" + (type == null ? "null" : type.Name) + "' is not a component type that can be added.");
				return null;
			}
			if (type == typeof(Transform)) return m_Transform;
			if (type == typeof(RectTransform)) { UseRectTransform(); return m_Transform; }
			foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (rc.m_Type0 == typeof(RectTransform) || rc.m_Type1 == typeof(RectTransform) || rc.m_Type2 == typeof(RectTransform)) UseRectTransform();
			if (lifecycle)
			{
				foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
				{
					foreach (Type req in new[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
					{
						if (req == null || req == typeof(Transform)) continue;
						if (GetComponentNoPlaceholder(req) == null)
						{
							Type concrete = FrameLoop.ConcreteComponentType(req);
							if (concrete != null) AddComponentInternal(concrete, fillPlaceholder, true);
						}
					}
				}
			}
			Component c;
			try { c = (Component)Activator.CreateInstance(type, true); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); return null; }
			c.m_GameObject = this;
			m_Components.Add(c);
			c.OnAttached();
			if (fillPlaceholder && m_Placeholder) Placeholders.FillFields(c);
			if (!m_Hidden) FrameLoop.RegisterComponent(c, lifecycle);
			return c;
		}

		internal void UseRectTransform()
		{
			if (m_Transform is RectTransform) return;
			Transform old = m_Transform;
			RectTransform rt = new RectTransform();
			rt.m_GameObject = this;
			rt.m_LocalPosition = old.m_LocalPosition;
			rt.m_LocalRotation = old.m_LocalRotation;
			rt.m_LocalScale = old.m_LocalScale;
			rt.m_Parent = old.m_Parent;
			if (!ReferenceEquals(old.m_Parent, null))
			{
				int i = old.m_Parent.m_Children.IndexOf(old);
				old.m_Parent.m_Children[i] = rt;
			}
			foreach (Transform c in old.m_Children) { c.m_Parent = rt; rt.m_Children.Add(c); }
			old.m_Children.Clear();
			old.m_Destroyed = true;
			m_Components[0] = rt;
			m_Transform = rt;
		}

		internal Component GetComponentNoPlaceholder(Type type)
		{
			for (int i = 0; i < m_Components.Count; i++)
			{
				Component c = m_Components[i];
				if (!c.m_Destroyed && type.IsInstanceOfType(c)) return c;
			}
			return null;
		}

		public T[] GetComponents<T>()
		{
			List<T> r = new List<T>();
			foreach (Component c in m_Components) if (!c.m_Destroyed && c is T) r.Add((T)(object)c);
			return r.ToArray();
		}
		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component GetComponent(Type type)
		{
			Component c = GetComponentNoPlaceholder(type);
			if (c == null && m_Placeholder && !m_Destroyed) c = Placeholders.AddFor(this, type);
			return c;
		}

		public T GetComponentInChildren<T>() { return (T)(object)GetComponentInChildren(typeof(T), false); }
		public Component GetComponentInChildren(Type type, bool includeInactive)
		{
			Component c = FindInChildren(this, type, includeInactive);
			if (c == null && m_Placeholder && !m_Destroyed) c = Placeholders.AddChildFor(this, type);
			return c;
		}
		static Component FindInChildren(GameObject go, Type type, bool includeInactive)
		{
			if (!includeInactive && !go.activeInHierarchy) return null;
			Component c = go.GetComponentNoPlaceholder(type);
			if (c != null) return c;
			List<Transform> ch = go.m_Transform.m_Children;
			for (int i = 0; i < ch.Count; i++)
			{
				c = FindInChildren(ch[i].m_GameObject, type, includeInactive);
				if (c != null) return c;
			}
			return null;
		}

		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			List<T> r = new List<T>();
			GetComponentsInChildren<T>(includeInactive, r);
			return r.ToArray();
		}
		public void GetComponentsInChildren<T>(bool includeInactive, List<T> results)
		{
			results.Clear();
			List<Component> tmp = new List<Component>();
			CollectInChildren(this, typeof(T), includeInactive, tmp);
			foreach (Component c in tmp) results.Add((T)(object)c);
		}
		public Component[] GetComponentsInChildren(Type type) { return GetComponentsInChildren(type, false); }
		public Component[] GetComponentsInChildren(Type type, bool includeInactive)
		{
			List<Component> tmp = new List<Component>();
			CollectInChildren(this, type, includeInactive, tmp);
			return tmp.ToArray();
		}
		static void CollectInChildren(GameObject go, Type type, bool includeInactive, List<Component> result)
		{
			if (!includeInactive && !go.activeInHierarchy) return;
			foreach (Component c in go.m_Components) if (!c.m_Destroyed && type.IsInstanceOfType(c)) result.Add(c);
			foreach (Transform t in go.m_Transform.m_Children) CollectInChildren(t.m_GameObject, type, includeInactive, result);
		}

		public T GetComponentInParent<T>() { return (T)(object)GetComponentInParent(typeof(T)); }
		public Component GetComponentInParent(Type type)
		{
			for (Transform t = m_Transform; !ReferenceEquals(t, null); t = t.m_Parent)
			{
				if (!t.m_GameObject.activeInHierarchy) continue;
				Component c = t.m_GameObject.GetComponentNoPlaceholder(type);
				if (c != null) return c;
			}
			if (m_Placeholder && !m_Destroyed) return Placeholders.AddFor(this, type);
			return null;
		}

		// ---- legacy shortcuts
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }

		// ---- messages
		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			if (!FrameLoop.SendMessageTo(this, methodName, value) && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
		public void SendMessageUpwards(string methodName) { SendMessageUpwards(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessageUpwards(string methodName, object value) { SendMessageUpwards(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessageUpwards(string methodName, SendMessageOptions options) { SendMessageUpwards(methodName, null, options); }
		public void SendMessageUpwards(string methodName, object value, SendMessageOptions options)
		{
			bool any = false;
			for (Transform t = m_Transform; !ReferenceEquals(t, null); t = t.m_Parent) any |= FrameLoop.SendMessageTo(t.m_GameObject, methodName, value);
			if (!any && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
		public void BroadcastMessage(string methodName) { BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void BroadcastMessage(string methodName, object parameter) { BroadcastMessage(methodName, parameter, SendMessageOptions.RequireReceiver); }
		public void BroadcastMessage(string methodName, SendMessageOptions options) { BroadcastMessage(methodName, null, options); }
		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
		{
			bool any = Broadcast(this, methodName, parameter);
			if (!any && options == SendMessageOptions.RequireReceiver) Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
		}
		static bool Broadcast(GameObject go, string methodName, object parameter)
		{
			if (!go.activeInHierarchy) return false;
			bool any = FrameLoop.SendMessageTo(go, methodName, parameter);
			foreach (Transform t in new List<Transform>(go.m_Transform.m_Children)) any |= Broadcast(t.m_GameObject, methodName, parameter);
			return any;
		}

		// ---- finding
		public static GameObject Find(string name) { return FrameLoop.FindGameObject(name); }
	}
}
