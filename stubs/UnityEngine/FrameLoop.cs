// Stand-in for the Unity engine (its player loop, Time, object lifecycle and coroutines): one static frame loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class FrameLoop
	{
		public static float StepSeconds = 1f / 30f;
		public static bool WaitForWww = true;
		public static float WwwWaitSeconds = 15f;
		/// <summary>Real milliseconds each frame waits first, so that sockets and clocks outside the loop keep up with it.</summary>
		public static int FrameSleepMilliseconds = 0;
		public static Action<string> LevelLoaded;
		public static readonly List<Exception> Exceptions = new List<Exception>();

		public static bool Quitting { get; private set; }

		internal static double s_Time, s_RealTime;
		internal static float s_DeltaTime = 1f / 30f, s_UnscaledDeltaTime = 1f / 30f, s_TimeScale = 1f, s_MaximumDeltaTime = 1f / 3f;
		internal static int s_FrameCount;
		static bool s_InFrame, s_InEndOfFrame, s_QuitPending;

		static readonly List<GameObject> s_Objects = new List<GameObject>();
		static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
		static readonly List<Component> s_Engine = new List<Component>();
		static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
		static readonly List<InvokeEntry> s_Invokes = new List<InvokeEntry>();
		static readonly List<KeyValuePair<Object, double>> s_PendingDestroy = new List<KeyValuePair<Object, double>>();
		internal static readonly List<WWW> s_PendingWww = new List<WWW>();
		static string s_PendingLevel;
		static AsyncOperation s_PendingLevelOp;
		static int s_PendingLevelFrame;
		static readonly Dictionary<string, int> s_LevelIndices = new Dictionary<string, int>();

		sealed class InvokeEntry
		{
			public MonoBehaviour owner;
			public string method;
			public double time;
			public float repeat;
			public bool cancelled;
		}

		// ---------------------------------------------------------------- public loop
		public static void Run(int frames) { for (int i = 0; i < frames; i++) RunFrame(); }

		public static bool RunUntil(Func<bool> cond, int maxFrames)
		{
			for (int i = 0; i < maxFrames; i++)
			{
				if (cond()) return true;
				RunFrame();
			}
			return cond();
		}

		public static void RunFrame()
		{
			if (s_InFrame) throw new InvalidOperationException("RunFrame called inside a frame");
			s_InFrame = true;
			try
			{
				s_FrameCount++;
				// Time advances by the fixed StepSeconds each frame, whatever the wall clock does,
				// unlike Unity, which measures the real time between frames; realtimeSinceStartup
				// below likewise grows by StepSeconds per frame, not by real time.
				s_UnscaledDeltaTime = StepSeconds;
				s_DeltaTime = Math.Min(StepSeconds, s_MaximumDeltaTime) * s_TimeScale;
				s_Time += s_DeltaTime;
				s_RealTime += StepSeconds;

				if (FrameSleepMilliseconds > 0) System.Threading.Thread.Sleep(FrameSleepMilliseconds);
				if (WaitForWww) WaitPendingWww();
				Input.BeginFrame();
				ProcessLevelLoad();

				StartPhase();
				try { Physics.Step(); } catch (Exception e) { Debug.LogException(e); }
				foreach (MonoBehaviour b in s_Behaviours.ToArray())
				{
					if (b.m_Destroyed || !b.m_EnableCalled || !b.m_Started) continue;
					LifecycleMethods lm = Methods(b.GetType());
					if (lm.Update != null) Call(b, lm.Update, null);
				}
				InvokePhase();
				CoroutinePhase(false);
				foreach (Component c in s_Engine.ToArray())
				{
					if (c.m_Destroyed || !c.IsBehaviourEnabled || !c.m_GameObject.IsLive) continue;
					try { c.EngineUpdate(); } catch (Exception e) { Debug.LogException(e); }
				}
				StartPhase();
				foreach (MonoBehaviour b in s_Behaviours.ToArray())
				{
					if (b.m_Destroyed || !b.m_EnableCalled || !b.m_Started) continue;
					LifecycleMethods lm = Methods(b.GetType());
					if (lm.LateUpdate != null) Call(b, lm.LateUpdate, null);
				}
				s_InEndOfFrame = true;
				CoroutinePhase(true);
				s_InEndOfFrame = false;
				DestroyPhase();
				if (s_QuitPending) { s_QuitPending = false; DoQuit(); }
				Input.EndFrame();
				Compact();
			}
			finally
			{
				s_InFrame = false;
				s_InEndOfFrame = false;
			}
		}

		// ---------------------------------------------------------------- registration
		internal static void RegisterGameObject(GameObject go) { s_Objects.Add(go); }

		internal static void RegisterComponent(Component c, bool lifecycle)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null)
			{
				if (!mb.m_Registered) { mb.m_Registered = true; s_Behaviours.Add(mb); }
				if (lifecycle && c.m_GameObject.IsLive) AwakeAndEnable(mb);
			}
			if (c.NeedsEngineUpdate) s_Engine.Add(c);
		}

		internal static IEnumerable<Object> FindObjects(Type type, bool firstOnly)
		{
			bool wantGo = type == typeof(GameObject) || type == typeof(Object);
			for (int i = 0; i < s_Objects.Count; i++)
			{
				GameObject go = s_Objects[i];
				if (go.m_Destroyed || !go.IsLive) continue;
				if (wantGo) { yield return go; if (firstOnly) yield break; continue; }
				List<Component> comps = go.m_Components;
				for (int j = 0; j < comps.Count; j++)
				{
					Component c = comps[j];
					if (!c.m_Destroyed && type.IsInstanceOfType(c))
					{
						yield return c;
						if (firstOnly) yield break;
					}
				}
			}
		}

		internal static GameObject FindGameObject(string name)
		{
			if (name == null) return null;
			bool rooted = name.StartsWith("/");
			string[] parts = name.Trim('/').Split('/');
			string last = parts[parts.Length - 1];
			for (int i = 0; i < s_Objects.Count; i++)
			{
				GameObject go = s_Objects[i];
				if (go.m_Destroyed || go.name != last || !go.IsLive) continue;
				Transform t = go.m_Transform;
				bool ok = true;
				for (int p = parts.Length - 2; p >= 0; p--)
				{
					t = t.m_Parent;
					if (ReferenceEquals(t, null) || t.m_GameObject.name != parts[p]) { ok = false; break; }
				}
				if (ok && rooted && !ReferenceEquals(t.m_Parent, null)) ok = false;
				if (ok) return go;
			}
			return null;
		}

		internal static IEnumerable<Component> LiveComponents(Type type)
		{
			for (int i = 0; i < s_Objects.Count; i++)
			{
				GameObject go = s_Objects[i];
				if (go.m_Destroyed || !go.IsLive) continue;
				List<Component> comps = go.m_Components;
				for (int j = 0; j < comps.Count; j++)
				{
					Component c = comps[j];
					if (!c.m_Destroyed && type.IsInstanceOfType(c)) yield return c;
				}
			}
		}

		// ---------------------------------------------------------------- lifecycle
		internal sealed class LifecycleMethods
		{
			public MethodInfo Awake, Start, Update, LateUpdate, OnEnable, OnDisable, OnDestroy, OnApplicationQuit, OnLevelWasLoaded;
		}
		static readonly Dictionary<Type, LifecycleMethods> s_Methods = new Dictionary<Type, LifecycleMethods>();

		internal static LifecycleMethods Methods(Type t)
		{
			LifecycleMethods lm;
			if (s_Methods.TryGetValue(t, out lm)) return lm;
			// Only these nine messages are ever looked up and called, so FixedUpdate, OnGUI and
			// the other messages Unity sends to scripts never run in this stub.
			lm = new LifecycleMethods
			{
				Awake = FindMethod(t, "Awake", 0),
				Start = FindMethod(t, "Start", 0),
				Update = FindMethod(t, "Update", 0),
				LateUpdate = FindMethod(t, "LateUpdate", 0),
				OnEnable = FindMethod(t, "OnEnable", 0),
				OnDisable = FindMethod(t, "OnDisable", 0),
				OnDestroy = FindMethod(t, "OnDestroy", 0),
				OnApplicationQuit = FindMethod(t, "OnApplicationQuit", 0),
				OnLevelWasLoaded = FindMethod(t, "OnLevelWasLoaded", 1),
			};
			s_Methods[t] = lm;
			return lm;
		}

		static readonly Dictionary<string, MethodInfo> s_MethodCache = new Dictionary<string, MethodInfo>();
		internal static MethodInfo FindMethod(Type t, string name, int paramCount)
		{
			string key = t.AssemblyQualifiedName + "|" + name + "|" + paramCount;
			MethodInfo found;
			lock (s_MethodCache)
			{
				if (s_MethodCache.TryGetValue(key, out found)) return found;
			}
			for (Type ty = t; ty != null && ty != typeof(MonoBehaviour) && ty != typeof(Behaviour) && ty != typeof(Component) && ty != typeof(Object) && ty != typeof(ScriptableObject) && ty != typeof(object); ty = ty.BaseType)
			{
				foreach (MethodInfo m in ty.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
				{
					if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length == paramCount) { found = m; break; }
				}
				if (found != null) break;
			}
			lock (s_MethodCache) s_MethodCache[key] = found;
			return found;
		}

		internal static object Call(object target, MethodInfo m, object[] args)
		{
			try
			{
				object r = m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
				MonoBehaviour mb = target as MonoBehaviour;
				if (mb != null && r is IEnumerator && (m.Name == "Start" || (m.Name.StartsWith("On") && m.Name != "OnEnable" && m.Name != "OnDisable" && m.Name != "OnDestroy")))
					StartCoroutine(mb, (IEnumerator)r, null);
				return r;
			}
			catch (Exception e)
			{
				Debug.LogException(e);
				return null;
			}
		}

		static void AwakeAndEnable(MonoBehaviour mb)
		{
			LifecycleMethods lm = Methods(mb.GetType());
			if (!mb.m_Awoken)
			{
				mb.m_Awoken = true;
				if (lm.Awake != null) Call(mb, lm.Awake, null);
			}
			if (mb.m_Destroyed) return;
			if (mb.m_Enabled && !mb.m_EnableCalled && mb.m_GameObject.IsLive)
			{
				mb.m_EnableCalled = true;
				if (lm.OnEnable != null) Call(mb, lm.OnEnable, null);
			}
		}

		internal static void ActivateTree(GameObject go)
		{
			if (!go.IsLive) return;
			foreach (Component c in go.m_Components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null && !mb.m_Destroyed && mb.m_Registered) AwakeAndEnable(mb);
				if (!go.IsLive) return;
			}
			foreach (Transform t in go.m_Transform.m_Children.ToArray())
			{
				if (t.m_GameObject.m_ActiveSelf && !t.m_GameObject.m_Destroyed && ReferenceEquals(t.m_Parent, go.m_Transform)) ActivateTree(t.m_GameObject);
			}
		}

		internal static void DeactivateTree(GameObject go)
		{
			foreach (Component c in go.m_Components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb == null || mb.m_Destroyed) continue;
				if (mb.m_EnableCalled)
				{
					mb.m_EnableCalled = false;
					LifecycleMethods lm = Methods(mb.GetType());
					if (lm.OnDisable != null) Call(mb, lm.OnDisable, null);
				}
				StopCoroutines(mb, co => true);
			}
			foreach (Transform t in go.m_Transform.m_Children.ToArray())
			{
				if (t.m_GameObject.m_ActiveSelf && !t.m_GameObject.m_Destroyed) DeactivateTree(t.m_GameObject);
			}
		}

		internal static void OnBehaviourEnabledChanged(Behaviour b)
		{
			MonoBehaviour mb = b as MonoBehaviour;
			if (mb == null || !mb.m_Registered || mb.m_Destroyed) return;
			LifecycleMethods lm = Methods(mb.GetType());
			if (mb.m_Enabled)
			{
				if (mb.m_Awoken && !mb.m_EnableCalled && mb.m_GameObject.IsLive)
				{
					mb.m_EnableCalled = true;
					if (lm.OnEnable != null) Call(mb, lm.OnEnable, null);
				}
			}
			else if (mb.m_EnableCalled)
			{
				mb.m_EnableCalled = false;
				if (lm.OnDisable != null) Call(mb, lm.OnDisable, null);
			}
		}

		static void StartPhase()
		{
			bool again = true;
			int guard = 0;
			while (again && guard++ < 8)
			{
				again = false;
				foreach (MonoBehaviour b in s_Behaviours.ToArray())
				{
					if (b.m_Destroyed || !b.m_EnableCalled || b.m_Started) continue;
					b.m_Started = true;
					again = true;
					LifecycleMethods lm = Methods(b.GetType());
					if (lm.Start != null) Call(b, lm.Start, null);
				}
			}
		}

		internal static bool SendMessageTo(GameObject go, string methodName, object value)
		{
			if (go.m_Destroyed || !go.activeInHierarchy) return false;
			bool any = false;
			foreach (Component c in go.m_Components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb == null || mb.m_Destroyed) continue;
				MethodInfo m = value != null ? FindMethod(mb.GetType(), methodName, 1) ?? FindMethod(mb.GetType(), methodName, 0)
					: FindMethod(mb.GetType(), methodName, 0) ?? FindMethod(mb.GetType(), methodName, 1);
				if (m == null) continue;
				any = true;
				object[] args = m.GetParameters().Length == 0 ? null : new object[] { value };
				Call(mb, m, args);
			}
			return any;
		}

		// ---------------------------------------------------------------- destroy
		internal static void ScheduleDestroy(Object obj, float t)
		{
			GameObject go = obj as GameObject;
			if (ReferenceEquals(go, null) && obj is Component) go = ((Component)obj).m_GameObject;
			if (!ReferenceEquals(go, null) && go.m_Hidden)
			{
				Debug.LogError("Destroying assets is not permitted to avoid data loss.");
				return;
			}
			s_PendingDestroy.Add(new KeyValuePair<Object, double>(obj, s_Time + t));
		}

		static void DestroyPhase()
		{
			if (s_PendingDestroy.Count == 0) return;
			List<Object> due = new List<Object>();
			for (int i = 0; i < s_PendingDestroy.Count; i++)
			{
				if (s_PendingDestroy[i].Value <= s_Time + 1e-6)
				{
					due.Add(s_PendingDestroy[i].Key);
					s_PendingDestroy.RemoveAt(i);
					i--;
				}
			}
			foreach (Object o in due) DestroyNow(o);
		}

		internal static void DestroyNow(Object obj)
		{
			if (Object.IsNull(obj)) return;
			GameObject go = obj as GameObject;
			if (!ReferenceEquals(go, null)) { DestroyGameObject(go); return; }
			if (obj is Transform) { Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead."); return; }
			Component c = obj as Component;
			if (!ReferenceEquals(c, null)) { DestroyComponent(c); return; }
			obj.m_Destroyed = true;
		}

		static void DestroyComponent(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null)
			{
				LifecycleMethods lm = Methods(mb.GetType());
				if (mb.m_EnableCalled)
				{
					mb.m_EnableCalled = false;
					if (lm.OnDisable != null) Call(mb, lm.OnDisable, null);
				}
				if (mb.m_Awoken && lm.OnDestroy != null) Call(mb, lm.OnDestroy, null);
				StopCoroutines(mb, co => true);
			}
			c.m_Destroyed = true;
			if (!ReferenceEquals(c.m_GameObject, null)) c.m_GameObject.m_Components.Remove(c);
			c.OnDetached();
		}

		static void Collect(GameObject go, List<GameObject> list)
		{
			list.Add(go);
			foreach (Transform t in go.m_Transform.m_Children) if (!t.m_GameObject.m_Destroyed) Collect(t.m_GameObject, list);
		}

		static void DestroyGameObject(GameObject root)
		{
			if (root.m_Destroying || root.m_Destroyed) return;
			List<GameObject> list = new List<GameObject>();
			Collect(root, list);
			foreach (GameObject go in list) go.m_Destroying = true;
			foreach (GameObject go in list)
			{
				foreach (Component c in go.m_Components.ToArray())
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb == null || !mb.m_EnableCalled) continue;
					mb.m_EnableCalled = false;
					LifecycleMethods lm = Methods(mb.GetType());
					if (lm.OnDisable != null) Call(mb, lm.OnDisable, null);
				}
			}
			foreach (GameObject go in list)
			{
				foreach (Component c in go.m_Components.ToArray())
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb == null || mb.m_Destroyed || !mb.m_Awoken) continue;
					LifecycleMethods lm = Methods(mb.GetType());
					if (lm.OnDestroy != null) Call(mb, lm.OnDestroy, null);
				}
			}
			foreach (GameObject go in list)
			{
				foreach (Component c in go.m_Components.ToArray())
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb != null) StopCoroutines(mb, co => true);
					c.m_Destroyed = true;
					c.OnDetached();
				}
				go.m_Destroyed = true;
			}
			Transform p = root.m_Transform.m_Parent;
			if (!ReferenceEquals(p, null)) p.m_Children.Remove(root.m_Transform);
		}

		static void Compact()
		{
			s_Objects.RemoveAll(go => go.m_Destroyed);
			s_Behaviours.RemoveAll(b => b.m_Destroyed);
			s_Engine.RemoveAll(c => c.m_Destroyed);
			s_Coroutines.RemoveAll(c => c.m_Done);
			s_Invokes.RemoveAll(e => e.cancelled || e.owner.m_Destroyed);
		}

		// ---------------------------------------------------------------- coroutines
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			if (routine == null) { Debug.LogError("StartCoroutine: routine is null"); return null; }
			if (owner.m_Destroyed || ReferenceEquals(owner.m_GameObject, null) || !owner.m_GameObject.IsLive)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine { m_Owner = owner, m_Routine = routine, m_MethodName = methodName };
			s_Coroutines.Add(co);
			Step(co);
			return co;
		}

		static void Step(Coroutine co)
		{
			if (co.m_Done) return;
			co.m_Waiting = null;
			co.m_WaitUntil = -1;
			co.m_EndOfFrame = false;
			bool more;
			try { more = co.m_Routine.MoveNext(); }
			catch (Exception e) { Debug.LogException(e); more = false; }
			if (co.m_Done) return;
			if (!more) { Finish(co); return; }
			object y = co.m_Routine.Current;
			co.m_ResumeFrame = s_FrameCount + 1;
			if (y == null) return;
			WaitForSeconds ws = y as WaitForSeconds;
			if (ws != null) { co.m_WaitUntil = s_Time + ws.m_Seconds; return; }
			if (y is WaitForEndOfFrame)
			{
				co.m_EndOfFrame = true;
				co.m_ResumeFrame = s_InFrame && !s_InEndOfFrame ? s_FrameCount : s_FrameCount + 1;
				return;
			}
			if (y is Coroutine || y is WWW || y is AsyncOperation || y is CustomYieldInstruction) { co.m_Waiting = y; return; }
			// Any other yielded value, WaitForFixedUpdate included, resumes on the next frame just
			// as null does, unlike Unity, which resumes WaitForFixedUpdate after the next physics
			// step.
			IEnumerator nested = y as IEnumerator;
			if (nested != null)
			{
				Coroutine child = new Coroutine { m_Owner = co.m_Owner, m_Routine = nested };
				s_Coroutines.Add(child);
				co.m_Waiting = child;
				Step(child);
				return;
			}
		}

		static void Finish(Coroutine co)
		{
			co.m_Done = true;
			foreach (Coroutine parent in s_Coroutines.ToArray())
				if (!parent.m_Done && ReferenceEquals(parent.m_Waiting, co) && !parent.m_Owner.m_Destroyed) Step(parent);
		}

		static bool Ready(Coroutine co)
		{
			object w = co.m_Waiting;
			if (w != null)
			{
				Coroutine c = w as Coroutine;
				if (c != null) return c.m_Done;
				WWW www = w as WWW;
				if (www != null) return www.isDone;
				AsyncOperation op = w as AsyncOperation;
				if (op != null) return op.isDone;
				CustomYieldInstruction cy = w as CustomYieldInstruction;
				if (cy != null)
				{
					try { return !cy.keepWaiting; } catch (Exception e) { Debug.LogException(e); return true; }
				}
				return true;
			}
			if (s_FrameCount < co.m_ResumeFrame) return false;
			if (co.m_WaitUntil >= 0) return s_Time + 1e-5 >= co.m_WaitUntil;
			return true;
		}

		static void CoroutinePhase(bool endOfFrame)
		{
			for (int i = 0; i < s_Coroutines.Count; i++)
			{
				Coroutine co = s_Coroutines[i];
				if (co.m_Done || co.m_EndOfFrame != endOfFrame) continue;
				if (co.m_Owner.m_Destroyed) { co.m_Done = true; continue; }
				if (!Ready(co)) continue;
				Step(co);
			}
		}

		internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> match)
		{
			foreach (Coroutine co in s_Coroutines)
				if (!co.m_Done && ReferenceEquals(co.m_Owner, owner) && match(co)) co.m_Done = true;
		}

		// ---------------------------------------------------------------- invoke
		internal static void AddInvoke(MonoBehaviour owner, string method, float time, float repeat)
		{
			if (repeat >= 0f && repeat <= 0.00001f)
			{
				Debug.LogError("Invoke repeat rate has to be larger than 0.00001F");
				return;
			}
			s_Invokes.Add(new InvokeEntry { owner = owner, method = method, time = s_Time + time, repeat = repeat });
		}
		static void InvokePhase()
		{
			foreach (InvokeEntry e in s_Invokes.ToArray())
			{
				if (e.cancelled) continue;
				if (e.owner.m_Destroyed) { e.cancelled = true; continue; }
				if (e.time > s_Time + 1e-6) continue;
				if (e.repeat > 0f) e.time += e.repeat; else e.cancelled = true;
				MethodInfo m = FindMethod(e.owner.GetType(), e.method, 0);
				if (m == null) { Debug.LogError("Trying to Invoke method: " + e.owner.GetType().Name + "." + e.method + " couldn't be called."); continue; }
				Call(e.owner, m, null);
			}
		}

		// ---------------------------------------------------------------- www, levels, quit
		static void WaitPendingWww()
		{
			WWW[] pending;
			lock (s_PendingWww) pending = s_PendingWww.ToArray();
			foreach (WWW w in pending) w.WaitForFrame(WwwWaitSeconds);
		}

		internal static void RequestLevelLoad(string name, AsyncOperation op)
		{
			s_PendingLevel = name;
			s_PendingLevelOp = op;
			s_PendingLevelFrame = s_InFrame ? s_FrameCount : s_FrameCount;
		}

		static void ProcessLevelLoad()
		{
			if (s_PendingLevel == null || s_FrameCount <= s_PendingLevelFrame) return;
			if (s_PendingLevelOp != null && !s_PendingLevelOp.allowSceneActivation) return;
			string level = s_PendingLevel;
			AsyncOperation op = s_PendingLevelOp;
			s_PendingLevel = null;
			s_PendingLevelOp = null;
			foreach (GameObject go in s_Objects.ToArray())
			{
				if (go.m_Destroyed || go.m_DontDestroyOnLoad || !ReferenceEquals(go.m_Transform.m_Parent, null)) continue;
				DestroyGameObject(go);
			}
			int index;
			// The index passed to OnLevelWasLoaded is the order in which each level name was first
			// loaded here (0, 1, 2 …), unlike Unity, which passes the scene's build index.
			if (!s_LevelIndices.TryGetValue(level, out index)) { index = s_LevelIndices.Count; s_LevelIndices[level] = index; }
			if (op != null) op.Complete();
			if (LevelLoaded != null)
			{
				try { LevelLoaded(level); } catch (Exception e) { Debug.LogException(e); }
			}
			foreach (MonoBehaviour b in s_Behaviours.ToArray())
			{
				if (b.m_Destroyed || !b.m_Awoken || !b.m_GameObject.IsLive) continue;
				LifecycleMethods lm = Methods(b.GetType());
				if (lm.OnLevelWasLoaded != null) Call(b, lm.OnLevelWasLoaded, new object[] { index });
			}
		}

		internal static void RequestQuit()
		{
			if (Quitting) return;
			Quitting = true;
			if (s_InFrame) s_QuitPending = true;
			else DoQuit();
		}

		static void DoQuit()
		{
			foreach (MonoBehaviour b in s_Behaviours.ToArray())
			{
				if (b.m_Destroyed || !b.m_Awoken || !b.m_GameObject.IsLive) continue;
				LifecycleMethods lm = Methods(b.GetType());
				if (lm.OnApplicationQuit != null) Call(b, lm.OnApplicationQuit, null);
			}
		}

		// ---------------------------------------------------------------- types
		static readonly Dictionary<string, Type> s_TypeByName = new Dictionary<string, Type>();
		internal static Type FindTypeByName(string name)
		{
			Type t;
			lock (s_TypeByName)
			{
				if (s_TypeByName.TryGetValue(name, out t)) return t;
			}
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type[] types;
				try { types = a.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types; }
				foreach (Type ty in types)
				{
					if (ty != null && (ty.Name == name || ty.FullName == name) && typeof(Object).IsAssignableFrom(ty)) { t = ty; break; }
				}
				if (t != null) break;
			}
			lock (s_TypeByName) s_TypeByName[name] = t;
			return t;
		}

		internal static Type ConcreteComponentType(Type t)
		{
			if (t == null || !typeof(Component).IsAssignableFrom(t)) return null;
			if (!t.IsAbstract && !t.IsInterface && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour)) return t;
			if (t == typeof(Renderer)) return typeof(MeshRenderer);
			if (t == typeof(Collider)) return typeof(BoxCollider);
			return null;
		}
	}

	public sealed class Time
	{
		public static float deltaTime { get { return FrameLoop.s_DeltaTime; } }
		public static float unscaledDeltaTime { get { return FrameLoop.s_UnscaledDeltaTime; } }
		public static float maximumDeltaTime { get { return FrameLoop.s_MaximumDeltaTime; } set { FrameLoop.s_MaximumDeltaTime = value; } }
		public static float timeScale
		{
			get { return FrameLoop.s_TimeScale; }
			set
			{
				// Only negative values are rejected, so values above 100 are accepted, unlike
				// Unity, which keeps the scale within the range this message states.
				if (value < 0f) { Debug.LogError("Time.timeScale is out of range. Needs to be between 0 and 100."); return; }
				FrameLoop.s_TimeScale = value;
			}
		}
		public static float realtimeSinceStartup { get { return (float)FrameLoop.s_RealTime; } }
	}
}
