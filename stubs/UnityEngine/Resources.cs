// Stand-in for the Unity engine (Resources, TextAsset, Random): data files from the output's Resources folder, blank placeholders for missing art.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		readonly byte[] m_Bytes;
		string m_Text;
		public TextAsset() : this("") { }
		public TextAsset(string text) { m_Text = text ?? ""; m_Bytes = Encoding.UTF8.GetBytes(m_Text); }
		internal TextAsset(byte[] bytes, string name)
		{
			m_Bytes = bytes;
			base.name = name;
		}
		public string text
		{
			get
			{
				if (m_Text == null)
				{
					int start = m_Bytes.Length >= 3 && m_Bytes[0] == 0xEF && m_Bytes[1] == 0xBB && m_Bytes[2] == 0xBF ? 3 : 0;
					m_Text = Encoding.UTF8.GetString(m_Bytes, start, m_Bytes.Length - start);
				}
				return m_Text;
			}
		}
		public override string ToString() { return text; }
	}

	public sealed class Resources
	{
		static string s_Root;
		static readonly Dictionary<string, Object> s_Cache = new Dictionary<string, Object>();

		public static string RootPath
		{
			get { return s_Root ?? Path.Combine(AppContext.BaseDirectory, "Resources"); }
			set { s_Root = value; s_Cache.Clear(); }
		}

		static string FindFile(string path)
		{
			if (string.IsNullOrEmpty(path)) return null;
			string full = Path.Combine(RootPath, path.Replace('\\', '/'));
			string dir = Path.GetDirectoryName(full);
			string file = Path.GetFileName(full);
			if (dir == null || !Directory.Exists(dir)) return null;
			string best = null;
			foreach (string f in Directory.GetFiles(dir))
			{
				string n = Path.GetFileName(f);
				if (n.EndsWith(".meta", StringComparison.OrdinalIgnoreCase)) continue;
				string stem = Path.GetFileNameWithoutExtension(f);
				if (stem == file || n == file) { best = f; break; }
				if (best == null && string.Equals(stem, file, StringComparison.OrdinalIgnoreCase)) best = f;
			}
			return best;
		}

		static string LastPart(string path)
		{
			if (path == null) return "";
			int i = path.LastIndexOfAny(new[] { '/', '\\' });
			return i >= 0 ? path.Substring(i + 1) : path;
		}

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static Object Load(string path, Type systemTypeInstance)
		{
			Type t = systemTypeInstance ?? typeof(Object);
			string key = (path ?? "") + "|" + KindKey(t);
			Object cached;
			if (s_Cache.TryGetValue(key, out cached) && !Object.IsNull(cached)) return Finish(cached, t);
			Object result = null;
			// Where no file is found, an Object, GameObject or component request is answered from
			// a placeholder prefab and other types get a blank object, whereas Unity's Load
			// returns null for a missing asset.
			if (t == typeof(Object) || typeof(TextAsset).IsAssignableFrom(t))
			{
				string file = FindFile(path);
				if (file != null) result = new TextAsset(File.ReadAllBytes(file), LastPart(path));
				else if (t == typeof(Object)) result = NewPrefab(path);
			}
			else if (t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t))
			{
				result = NewPrefab(path);
			}
			else
			{
				result = Placeholders.Blank(t, LastPart(path));
			}
			if (!ReferenceEquals(result, null)) s_Cache[key] = result;
			return Finish(result, t);
		}

		static string KindKey(Type t)
		{
			if (t == typeof(Object)) return "any";
			if (t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t)) return "go";
			return t.FullName;
		}

		static Object Finish(Object o, Type t)
		{
			if (ReferenceEquals(o, null)) return null;
			GameObject go = o as GameObject;
			if (!ReferenceEquals(go, null) && typeof(Component).IsAssignableFrom(t)) return go.GetComponent(t);
			if (!t.IsInstanceOfType(o)) return null;
			return o;
		}

		static GameObject NewPrefab(string path)
		{
			GameObject go = new GameObject(LastPart(path), true);
			go.m_Placeholder = true;
			Type script = PrefabArrays.Script(go.name);
			if (script != null) go.AddComponentInternal(script, true, true);
			return go;
		}

		/// <summary>
		/// This stub completes at once and frees nothing, whereas Unity unloads assets that are no
		/// longer referenced.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(true); }
		public static ResourceRequest LoadAsync(string path) { return LoadAsync(path, typeof(Object)); }
		public static ResourceRequest LoadAsync(string path, Type type) { return new ResourceRequest(Load(path, type)); }
	}

	public sealed class ResourceRequest : AsyncOperation
	{
		readonly Object m_Asset;
		internal ResourceRequest(Object asset) : base(true) { m_Asset = asset; }
		public Object asset { get { return m_Asset; } }
	}

	public sealed class Random
	{
		/// <summary>
		/// A fixed seed makes every run draw the same sequence here, whereas Unity seeds its
		/// generator differently at each start.
		/// </summary>
		const int DefaultSeed = 12345;
		static System.Random s_Rng = new System.Random(DefaultSeed);

		public static float value { get { return (float)(s_Rng.Next(0, 16777217) / 16777216.0); } }
		public static float Range(float min, float max) { return min + (max - min) * value; }
		public static int Range(int min, int max)
		{
			if (min == max) return min;
			if (min < max) return s_Rng.Next(min, max);
			return max + 1 + s_Rng.Next(0, min - max);
		}
		public static Vector3 insideUnitSphere
		{
			get
			{
				while (true)
				{
					Vector3 v = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f));
					if (v.sqrMagnitude <= 1f) return v;
				}
			}
		}
	}
}
