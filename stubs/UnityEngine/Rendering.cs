// Stand-in for the Unity engine (Camera, renderers, materials, shaders, textures, TextMesh, GUI, render settings): values kept, nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Camera : Behaviour
	{
		float? m_Aspect;
		public float fieldOfView { get; set; } = 60f;
		public bool orthographic { get; set; }
		public float orthographicSize { get; set; } = 5f;
		public float nearClipPlane { get; set; } = 0.3f;
		public Color backgroundColor { get; set; } = new Color(0.192156866f, 0.3019608f, 0.4745098f, 0f);
		public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);
		public float aspect { get { return m_Aspect ?? (pixelHeight > 0f ? pixelWidth / pixelHeight : 1f); } set { m_Aspect = value; } }
		public Rect pixelRect
		{
			get { Rect r = rect; return new Rect(r.x * Screen.width, r.y * Screen.height, r.width * Screen.width, r.height * Screen.height); }
			set { rect = new Rect(value.x / Screen.width, value.y / Screen.height, value.width / Screen.width, value.height / Screen.height); }
		}
		public float pixelWidth { get { return pixelRect.width; } }
		public float pixelHeight { get { return pixelRect.height; } }

		public static Camera main
		{
			get
			{
				Camera first = null;
				foreach (Component c in FrameLoop.LiveComponents(typeof(Camera)))
				{
					Camera cam = (Camera)c;
					if (!cam.enabled) continue;
					if (cam.CompareTag("MainCamera")) return cam;
					// When no enabled camera carries the MainCamera tag, this stub falls back to
					// the first enabled camera of any tag, whereas Unity returns null in that
					// case.
					if (first == null) first = cam;
				}
				return first;
			}
		}

		float TanHalf { get { return Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad); } }

		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Transform t = transform;
			Vector3 local = Quaternion.Inverse(t.rotation) * (position - t.position);
			float nx, ny;
			if (orthographic)
			{
				nx = local.x / (orthographicSize * aspect);
				ny = local.y / orthographicSize;
			}
			else
			{
				float z = Mathf.Abs(local.z) < 1e-7f ? 1e-7f : local.z;
				nx = local.x / (z * TanHalf * aspect);
				ny = local.y / (z * TanHalf);
			}
			return new Vector3((nx + 1f) * 0.5f, (ny + 1f) * 0.5f, local.z);
		}
		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			float nx = position.x * 2f - 1f, ny = position.y * 2f - 1f, z = position.z;
			Vector3 local;
			if (orthographic) local = new Vector3(nx * orthographicSize * aspect, ny * orthographicSize, z);
			else local = new Vector3(nx * z * TanHalf * aspect, ny * z * TanHalf, z);
			Transform t = transform;
			return t.position + t.rotation * local;
		}
		public Vector3 WorldToScreenPoint(Vector3 position) { return ViewportToScreenPoint(WorldToViewportPoint(position)); }
		public Vector3 ScreenToWorldPoint(Vector3 position) { return ViewportToWorldPoint(ScreenToViewportPoint(position)); }
		public Vector3 ViewportToScreenPoint(Vector3 position)
		{
			Rect r = pixelRect;
			return new Vector3(r.x + position.x * r.width, r.y + position.y * r.height, position.z);
		}
		public Vector3 ScreenToViewportPoint(Vector3 position)
		{
			Rect r = pixelRect;
			return new Vector3(r.width == 0f ? 0f : (position.x - r.x) / r.width, r.height == 0f ? 0f : (position.y - r.y) / r.height, position.z);
		}
		public Ray ViewportPointToRay(Vector3 position)
		{
			Vector3 origin = ViewportToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
			Vector3 dir = orthographic ? transform.forward : origin - transform.position;
			return new Ray(origin, dir);
		}
		public Ray ScreenPointToRay(Vector3 position) { return ViewportPointToRay(ScreenToViewportPoint(position)); }
	}

	public abstract class Renderer : Component
	{
		internal bool m_Enabled = true;
		Material[] m_Materials = new Material[0];
		bool m_Instanced;

		internal override bool IsBehaviourEnabled { get { return m_Enabled; } }
		public virtual Bounds bounds
		{
			get
			{
				Vector3 s = transform.lossyScale;
				// These bounds are always a box at the transform's position, sized by the absolute
				// lossy scale, whatever mesh is present; Unity computes a renderer's bounds from
				// its actual geometry.
				return new Bounds(transform.position, new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z)));
			}
		}

		public Material sharedMaterial
		{
			get { return m_Materials.Length > 0 ? m_Materials[0] : null; }
			set { if (m_Materials.Length == 0) m_Materials = new Material[1]; m_Materials[0] = value; m_Instanced = false; }
		}
		public Material[] sharedMaterials
		{
			get { return (Material[])m_Materials.Clone(); }
			set { m_Materials = value == null ? new Material[0] : (Material[])value.Clone(); m_Instanced = false; }
		}
		public Material material
		{
			get
			{
				if (m_Materials.Length == 0) m_Materials = new Material[] { new Material(Shader.Find("Diffuse")) };
				Instance();
				return m_Materials[0];
			}
			set { sharedMaterial = value; m_Instanced = true; }
		}
		public Material[] materials
		{
			get { Instance(); return (Material[])m_Materials.Clone(); }
			set { sharedMaterials = value; m_Instanced = true; }
		}
		internal override void CopyFrom(Component source, Cloner cloner)
		{
			base.CopyFrom(source, cloner);
			m_Instanced = false;
		}
		void Instance()
		{
			if (m_Instanced) return;
			for (int i = 0; i < m_Materials.Length; i++)
			{
				Material m = m_Materials[i];
				if (m == null) continue;
				Material inst = new Material(m);
				inst.name = m.name + " (Instance)";
				m_Materials[i] = inst;
			}
			m_Instanced = true;
		}
	}

	public class MeshRenderer : Renderer { }

	public enum SkinQuality { Auto = 0, Bone1 = 1, Bone2 = 2, Bone4 = 4 }

	public class SkinnedMeshRenderer : Renderer
	{
		public SkinQuality quality { get; set; } = SkinQuality.Auto;
	}

	public sealed class Mesh : Object
	{
		public Bounds bounds { get; set; } = new Bounds(Vector3.zero, Vector3.one);
	}

	public sealed class Shader : Object
	{
		static readonly Dictionary<string, Shader> s_Shaders = new Dictionary<string, Shader>();
		internal Shader() { }
		public static Shader Find(string name)
		{
			if (name == null) return null;
			Shader s;
			// Any name yields a shader in this stub, created on first request and reused after
			// that; Unity returns null when no shader of that name exists.
			if (!s_Shaders.TryGetValue(name, out s) || IsNull(s)) { s = new Shader(); s.name = name; s_Shaders[name] = s; }
			return s;
		}
	}

	public class Material : Object
	{
		Shader m_Shader;
		Dictionary<string, Color> m_Colors = new Dictionary<string, Color>();
		Dictionary<string, float> m_Floats = new Dictionary<string, float>();
		Dictionary<string, Vector4> m_Vectors = new Dictionary<string, Vector4>();
		Dictionary<string, Texture> m_Textures = new Dictionary<string, Texture>();
		Dictionary<string, Vector2> m_Offsets = new Dictionary<string, Vector2>();
		Dictionary<string, Vector2> m_Scales = new Dictionary<string, Vector2>();
		HashSet<string> m_Keywords = new HashSet<string>();
		int m_RenderQueue = -1;

		internal Material() { m_Shader = Shader.Find("Diffuse"); }
		public Material(Shader shader) { m_Shader = shader; }
		public Material(Material source)
		{
			CopyPropertiesFromMaterial(source);
			m_Shader = source.m_Shader;
			name = source.name;
		}

		public Shader shader { get { return m_Shader; } set { m_Shader = value; } }
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }

		/// <summary>
		/// Always true here, even for properties no shader defines, whereas Unity answers true only
		/// when the material's shader has the property.
		/// </summary>
		public bool HasProperty(string propertyName) { return true; }
		public void SetColor(string propertyName, Color color) { m_Colors[propertyName] = color; }
		public Color GetColor(string propertyName) { Color c; return m_Colors.TryGetValue(propertyName, out c) ? c : Color.white; }
		public void SetTexture(string propertyName, Texture texture) { m_Textures[propertyName] = texture; }
		public void CopyPropertiesFromMaterial(Material mat)
		{
			m_Colors = new Dictionary<string, Color>(mat.m_Colors);
			m_Floats = new Dictionary<string, float>(mat.m_Floats);
			m_Vectors = new Dictionary<string, Vector4>(mat.m_Vectors);
			m_Textures = new Dictionary<string, Texture>(mat.m_Textures);
			m_Offsets = new Dictionary<string, Vector2>(mat.m_Offsets);
			m_Scales = new Dictionary<string, Vector2>(mat.m_Scales);
			m_Keywords = new HashSet<string>(mat.m_Keywords);
			m_RenderQueue = mat.m_RenderQueue;
		}
		internal override Object CloneAsset()
		{
			Material m = (Material)base.CloneAsset();
			m.CopyPropertiesFromMaterial(this);
			return m;
		}
	}

	public class Texture : Object
	{
		internal Texture() { }
	}

	public sealed class Texture2D : Texture
	{
		internal Texture2D() { }
	}

	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

	public sealed class TextMesh : Component
	{
		public string text { get; set; } = "";
		public Color color { get; set; } = Color.white;
		public int fontSize { get; set; }
		public float characterSize { get; set; } = 1f;
		public TextAnchor anchor { get; set; } = TextAnchor.UpperLeft;
	}

	public class GUIStyleState
	{
		public Color textColor { get; set; } = Color.black;
	}

	public sealed class GUIStyle
	{
		public GUIStyle() { }
		public int fontSize { get; set; }
		public TextAnchor alignment { get; set; } = TextAnchor.UpperLeft;
		public GUIStyleState normal { get; set; } = new GUIStyleState();
	}

	public class GUI
	{
		public static void Label(Rect position, string text, GUIStyle style) { }
		// No immediate-mode GUI is drawn here, so no button is ever clicked.
		public static bool Button(Rect position, string text) { return false; }
	}

	public sealed class RenderSettings
	{
		public static bool fog { get; set; }
	}

	public sealed class LightmapData
	{
	}

	public sealed class LightmapSettings
	{
		static LightmapData[] s_Lightmaps = new LightmapData[0];
		public static LightmapData[] lightmaps { get { return s_Lightmaps; } set { s_Lightmaps = value ?? new LightmapData[0]; } }
	}
}

namespace UnityEngine.Rendering
{
}
