// Stand-in for the Unity engine (Object.Instantiate's copy and the blank placeholders that stand for missing prefabs).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	internal sealed class Cloner
	{
		readonly Dictionary<Object, Object> m_Map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
		readonly List<KeyValuePair<Component, Component>> m_Pairs = new List<KeyValuePair<Component, Component>>();

		internal static Object Clone(Object original, Transform parent, bool hasPose, Vector3 pos, Quaternion rot, bool worldStays)
		{
			if (Object.IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject srcGo = original as GameObject;
			if (ReferenceEquals(srcGo, null) && original is Component) srcGo = ((Component)original).m_GameObject;
			if (ReferenceEquals(srcGo, null))
			{
				Object o = original.CloneAsset();
				o.name = original.name + "(Clone)";
				return o;
			}
			Cloner cl = new Cloner();
			GameObject root = cl.CloneTree(srcGo);
			root.name = srcGo.name + "(Clone)";
			Transform rt = root.m_Transform;
			Transform st = srcGo.m_Transform;
			if (!ReferenceEquals(st.m_Parent, null) && (Object.IsNull(parent) || worldStays))
			{
				rt.m_LocalPosition = st.position;
				rt.m_LocalRotation = st.rotation;
			}
			foreach (KeyValuePair<Component, Component> p in cl.m_Pairs) p.Value.CopyFrom(p.Key, cl);

			bool hidden = !Object.IsNull(parent) && parent.m_GameObject.m_Hidden;
			if (!hidden) cl.Register(root);
			if (!Object.IsNull(parent)) rt.SetParent(parent, worldStays);
			if (hasPose)
			{
				rt.position = pos;
				rt.rotation = rot;
			}
			if (!hidden && root.IsLive) FrameLoop.ActivateTree(root);
			if (original is GameObject) return root;
			return cl.m_Map[original];
		}

		GameObject CloneTree(GameObject src)
		{
			GameObject dst = new GameObject(src.name, true);
			if (src.m_Transform is RectTransform) dst.UseRectTransform();
			dst.m_ActiveSelf = src.m_ActiveSelf;
			dst.tag = src.tag;
			dst.layer = src.layer;
			dst.isStatic = src.isStatic;
			dst.m_Placeholder = src.m_Placeholder;
			m_Map[src] = dst;
			m_Map[src.m_Transform] = dst.m_Transform;
			m_Pairs.Add(new KeyValuePair<Component, Component>(src.m_Transform, dst.m_Transform));
			foreach (Component c in src.m_Components)
			{
				if (c.m_Destroyed || c is Transform) continue;
				Component nc = dst.AddComponentInternal(c.GetType(), false, false);
				if (nc == null) continue;
				m_Map[c] = nc;
				m_Pairs.Add(new KeyValuePair<Component, Component>(c, nc));
			}
			foreach (Transform t in src.m_Transform.m_Children)
			{
				if (t.m_GameObject.m_Destroyed) continue;
				GameObject child = CloneTree(t.m_GameObject);
				child.m_Transform.m_Parent = dst.m_Transform;
				dst.m_Transform.m_Children.Add(child.m_Transform);
			}
			return dst;
		}

		void Register(GameObject go)
		{
			go.m_Hidden = false;
			FrameLoop.RegisterGameObject(go);
			foreach (Component c in go.m_Components) if (!(c is Transform)) FrameLoop.RegisterComponent(c, false);
			foreach (Transform t in go.m_Transform.m_Children) Register(t.m_GameObject);
		}

		internal Object Remap(Object o)
		{
			Object r;
			if (!ReferenceEquals(o, null) && m_Map.TryGetValue(o, out r)) return r;
			return o;
		}

		// ---- Unity's serialization rules, for scripts
		static readonly Dictionary<Type, FieldInfo[]> s_SerializedFields = new Dictionary<Type, FieldInfo[]>();

		internal static FieldInfo[] SerializedFields(Type declaring)
		{
			FieldInfo[] r;
			lock (s_SerializedFields)
			{
				if (s_SerializedFields.TryGetValue(declaring, out r)) return r;
			}
			List<FieldInfo> list = new List<FieldInfo>();
			foreach (FieldInfo f in declaring.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
			{
				if (f.IsInitOnly || f.IsLiteral || f.IsNotSerialized) continue;
				if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) continue;
				if (!IsSerializableType(f.FieldType, true)) continue;
				list.Add(f);
			}
			r = list.ToArray();
			lock (s_SerializedFields) s_SerializedFields[declaring] = r;
			return r;
		}

		static bool IsFramework(Assembly a)
		{
			string n = a.GetName().Name;
			return a == typeof(object).Assembly || n.StartsWith("System") || n.StartsWith("Microsoft") || n == "mscorlib" || n == "netstandard";
		}

		internal static bool IsSerializableType(Type t, bool allowCollections)
		{
			if (typeof(Object).IsAssignableFrom(t)) return true;
			if (t.IsPrimitive || t.IsEnum || t == typeof(string)) return true;
			if (typeof(Delegate).IsAssignableFrom(t) || t.IsPointer || t.IsInterface) return false;
			if (t.IsArray) return allowCollections && t.GetArrayRank() == 1 && IsSerializableType(t.GetElementType(), false);
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return allowCollections && IsSerializableType(t.GetGenericArguments()[0], false);
			if (t.IsValueType) return t.Assembly == typeof(Object).Assembly || (t.IsSerializable && !IsFramework(t.Assembly)) || t == typeof(decimal);
			if (t.IsClass) return t.IsSerializable && !t.IsAbstract && !t.IsGenericType && !IsFramework(t.Assembly);
			return false;
		}

		internal void CopySerializedFields(object src, object dst, Type type, Type stopAt, int depth)
		{
			for (Type ty = type; ty != null && ty != stopAt && ty != typeof(object); ty = ty.BaseType)
			{
				foreach (FieldInfo f in SerializedFields(ty))
					f.SetValue(dst, CloneSerialized(f.GetValue(src), depth));
			}
		}

		object CloneSerialized(object v, int depth)
		{
			if (v == null) return null;
			Object o = v as Object;
			if (!ReferenceEquals(o, null)) return Remap(o);
			Type vt = v.GetType();
			if (vt.IsValueType || v is string) return v;
			Array arr = v as Array;
			if (arr != null)
			{
				Array na = Array.CreateInstance(vt.GetElementType(), arr.Length);
				for (int i = 0; i < arr.Length; i++) na.SetValue(CloneSerialized(arr.GetValue(i), depth), i);
				return na;
			}
			if (vt.IsGenericType && vt.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList src = (IList)v;
				IList nl = (IList)Activator.CreateInstance(vt, src.Count);
				foreach (object e in src) nl.Add(CloneSerialized(e, depth));
				return nl;
			}
			if (depth >= 7) return null;
			if (IsSerializableType(vt, false))
			{
				object inst;
				try { inst = Activator.CreateInstance(vt, true); }
				catch (Exception) { inst = RuntimeHelpers.GetUninitializedObject(vt); }
				CopySerializedFields(v, inst, vt, typeof(object), depth + 1);
				return inst;
			}
			return v;
		}

		// ---- engine components: all their fields
		internal void CopyAllFields(object src, object dst, Type stopAt)
		{
			for (Type ty = dst.GetType(); ty != null && ty != stopAt && ty != typeof(object); ty = ty.BaseType)
			{
				foreach (FieldInfo f in ty.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
				{
					if (f.IsInitOnly || f.IsLiteral || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
					f.SetValue(dst, CloneLoose(f.GetValue(src)));
				}
			}
		}

		internal object CloneLoose(object v)
		{
			if (v == null) return null;
			Object o = v as Object;
			if (!ReferenceEquals(o, null)) return Remap(o);
			Type vt = v.GetType();
			if (vt.IsValueType || v is string) return v;
			Array arr = v as Array;
			if (arr != null && vt.GetArrayRank() == 1)
			{
				Array na = Array.CreateInstance(vt.GetElementType(), arr.Length);
				for (int i = 0; i < arr.Length; i++) na.SetValue(CloneLoose(arr.GetValue(i)), i);
				return na;
			}
			if (vt.IsGenericType && vt.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList src = (IList)v;
				IList nl = (IList)Activator.CreateInstance(vt, src.Count);
				foreach (object e in src) nl.Add(CloneLoose(e));
				return nl;
			}
			return v;
		}
	}

	internal static class Placeholders
	{
		static readonly HashSet<Type> s_Chain = new HashSet<Type>();

		internal static Component AddFor(GameObject go, Type requested)
		{
			// A prefab named after a subclass of the asked script holds that subclass (e.g. LoginEventListItem asked as EventListItem).
			Type named = FrameLoop.FindTypeByName(go.name.Replace("(Clone)", "").Trim());
			Type t = FrameLoop.ConcreteComponentType(named != null && named != requested && requested.IsAssignableFrom(named) ? named : requested);
			if (t == null) return null;
			return go.AddComponentInternal(t, true, true);
		}

		// What a missing prefab holds in its children: a placeholder child, named after the type, with it.
		internal static Component AddChildFor(GameObject go, Type requested)
		{
			Type t = FrameLoop.ConcreteComponentType(requested);
			if (t == null) return null;
			return NewChild(go, t.Name).AddComponentInternal(t, true, true);
		}

		/// <summary>
		/// FillFields sets each null serialized Object field of a placeholder script to a new blank
		/// child or asset named after the field, where Unity would leave an unassigned reference
		/// null. s_Chain holds the types being filled, so a component field asking for one of them
		/// gets null instead of nesting without end.
		/// </summary>
		internal static void FillFields(Component c)
		{
			if (!(c is MonoBehaviour)) return;
			Type type = c.GetType();
			bool added = s_Chain.Add(type);
			try
			{
				for (Type ty = type; ty != null && ty != typeof(MonoBehaviour); ty = ty.BaseType)
				{
					foreach (FieldInfo f in Cloner.SerializedFields(ty))
					{
						Type ft = f.FieldType;
						if (PrefabArrays.Empty(type, f.Name)) continue;
						Array typed = PrefabArrays.Typed(ty, f.Name, ft, c.m_GameObject);
						if (typed != null) { f.SetValue(c, typed); continue; }
						object number;
						if (PrefabArrays.Value(ty, f.Name, out number)) { f.SetValue(c, number); continue; }
						// A serialized array or list is never null after Unity loads a prefab. The missing
						// prefab's arrays get PlaceholderArrayLength blank elements, its lists none.
						if ((ft.IsArray || (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>))) && f.GetValue(c) == null)
						{
							f.SetValue(c, ft.IsArray ? MakeArray(c.m_GameObject, f.Name, ft.GetElementType(), PrefabArrays.Length(ty, f.Name)) : Activator.CreateInstance(ft));
							continue;
						}
						if (!typeof(Object).IsAssignableFrom(ft)) continue;
						if (!Object.IsNull((Object)f.GetValue(c))) continue;
						Object value = MakeFor(PrefabArrays.Grouped(ty, f.Name) ? NewChild(c.m_GameObject, f.Name + "Group") : c.m_GameObject, f.Name, ft);
						if (!ReferenceEquals(value, null)) f.SetValue(c, value);
					}
				}
			}
			finally
			{
				if (added) s_Chain.Remove(type);
			}
		}

		internal const int PlaceholderArrayLength = 8;

		static Array MakeArray(GameObject owner, string name, Type et, int length)
		{
			// Arrays of Objects, value types or strings get length elements: strings as empty
			// text, Objects as blanks named like "icons[2]" and value types as their defaults.
			// Arrays of any other class come out empty.
			bool blank = typeof(Object).IsAssignableFrom(et) || et.IsValueType || et == typeof(string);
			Array a = Array.CreateInstance(et, blank ? length : 0);
			for (int i = 0; i < a.Length; i++)
			{
				if (et == typeof(string)) a.SetValue(string.Empty, i);
				else if (typeof(Object).IsAssignableFrom(et)) a.SetValue(MakeFor(owner, name + "[" + i + "]", et), i);
			}
			return a;
		}

		static Object MakeFor(GameObject owner, string name, Type ft)
		{
			if (ft == typeof(GameObject)) return NewChild(owner, name);
			if (typeof(Component).IsAssignableFrom(ft))
			{
				if (ft == typeof(Transform)) return NewChild(owner, name).m_Transform;
				Type ct = FrameLoop.ConcreteComponentType(ft);
				if (ct == null || s_Chain.Contains(ct)) return null;
				GameObject child = NewChild(owner, name);
				return child.AddComponentInternal(ct, true, true);
			}
			return Blank(ft, name);
		}

		/// <summary>
		/// A Texture field gets an empty Texture2D. Object itself, abstract types, components,
		/// GameObjects and types whose constructor throws give null.
		/// </summary>
		internal static Object Blank(Type ft, string name)
		{
			if (ft == typeof(Object)) return null;
			if (ft == typeof(Texture)) ft = typeof(Texture2D);
			if (ft.IsAbstract || typeof(Component).IsAssignableFrom(ft) || ft == typeof(GameObject)) return null;
			try
			{
				Object o = (Object)Activator.CreateInstance(ft, true);
				o.name = name;
				return o;
			}
			catch (Exception) { return null; }
		}

		internal static GameObject NewChild(GameObject owner, string name)
		{
			GameObject child = new GameObject(name, owner.m_Hidden);
			child.m_Placeholder = true;
			child.m_Transform.SetParent(owner.m_Transform, false);
			return child;
		}
	}
}
