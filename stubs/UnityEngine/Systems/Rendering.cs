// Stand-in for the game engine's rendering state (UnityEngine: Renderer, MeshRenderer, Material, Shader, Texture, Texture2D, Mesh, MeshFilter, Light), for running the game's scripts without the engine; it draws nothing.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TextureFormat { RGBA32 = 4, DXT1 = 10 }

	public enum TextureWrapMode { Repeat }

	public class Shader : Object
	{
		static readonly Dictionary<string, Shader> s_Shaders = new Dictionary<string, Shader>();
		static readonly Dictionary<string, int> s_Ids = new Dictionary<string, int>();

		public static Shader Find(string name)
		{
			Shader s;
			// An unknown name makes a new shader, so this never gives null; Unity returns null
			// when no shader has that name.
			if (!s_Shaders.TryGetValue(name, out s))
				s_Shaders[name] = s = new Shader { name = name };
			return s;
		}

		public static int PropertyToID(string name)
		{
			int id;
			if (!s_Ids.TryGetValue(name, out id))
				s_Ids[name] = id = s_Ids.Count + 1;
			return id;
		}
	}

	// Properties by id; a material has "_Color" and "_MainTex" and any property set on it.
	public class Material : Object
	{
		Dictionary<int, object> m_Props = new Dictionary<int, object>();
		internal Object m_InstanceOwner;
		public Shader shader;
		int m_RenderQueue = -1;

		public Material(Shader shader)
		{
			this.shader = shader;
		}

		public Material(Material source)
		{
			shader = source.shader;
			m_Props = new Dictionary<int, object>(source.m_Props);
			m_RenderQueue = source.m_RenderQueue;
			name = source.name;
		}

		public int renderQueue
		{
			// Unset, this gives 2000 whatever the shader; Unity gives the shader's own queue then.
			get { return m_RenderQueue >= 0 ? m_RenderQueue : 2000; }
			set { m_RenderQueue = value; }
		}

		object Get(int id) { object v; return m_Props.TryGetValue(id, out v) ? v : null; }

		public bool HasProperty(string propertyName) { return HasProperty(Shader.PropertyToID(propertyName)); }
		public bool HasProperty(int nameID)
		{
			// _Color and _MainTex count as present for any shader here; in Unity the shader
			// decides which properties exist.
			return m_Props.ContainsKey(nameID) || nameID == Shader.PropertyToID("_Color") || nameID == Shader.PropertyToID("_MainTex");
		}

		public Color GetColor(string propertyName) { return GetColor(Shader.PropertyToID(propertyName)); }
		public Color GetColor(int nameID) { object v = Get(nameID); return v is Color ? (Color)v : Color.white; }
		public void SetColor(string propertyName, Color color) { SetColor(Shader.PropertyToID(propertyName), color); }
		public void SetColor(int nameID, Color color) { m_Props[nameID] = color; }

		public void SetFloat(string propertyName, float value) { SetFloat(Shader.PropertyToID(propertyName), value); }
		public void SetFloat(int nameID, float value) { m_Props[nameID] = value; }

		public Texture GetTexture(string propertyName) { return Get(Shader.PropertyToID(propertyName)) as Texture; }
		public void SetTexture(string propertyName, Texture texture) { m_Props[Shader.PropertyToID(propertyName)] = texture; }

		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }

		public Vector2 mainTextureOffset
		{
			get { object v = Get(Shader.PropertyToID("_MainTex_Offset")); return v is Vector2 ? (Vector2)v : Vector2.zero; }
			set { m_Props[Shader.PropertyToID("_MainTex_Offset")] = value; }
		}
	}

	public class Texture : Object
	{
		public TextureWrapMode wrapMode;
	}

	// A blank placeholder.
	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { }

		public Texture2D(int width, int height, TextureFormat format, bool mipmap) { }

		/// <summary>
		/// The colour is dropped and nothing is stored, unlike Unity, which keeps it for later
		/// reads.
		/// </summary>
		public void SetPixel(int x, int y, Color color) { }

		public void Apply() { }
	}

	public class Mesh : Object
	{
		public Bounds bounds;
	}

	public class MeshFilter : Component
	{
		public Mesh sharedMesh;
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		Material[] m_Materials = new Material[0];

		public Material sharedMaterial
		{
			get { return m_Materials.Length > 0 ? m_Materials[0] : null; }
			set
			{
				Material[] m = m_Materials.Length > 0 ? (Material[])m_Materials.Clone() : new Material[1];
				m[0] = value;
				m_Materials = m;
			}
		}

		// The engine copies the shared material into this renderer's own instance on first access.
		public Material material
		{
			get
			{
				Material m = sharedMaterial;
				if (m == null || !ReferenceEquals(m.m_InstanceOwner, this))
				{
					m = m != null ? new Material(m) { name = m.name + " (Instance)" } : new Material(Shader.Find("Diffuse")) { name = "Default-Diffuse (Instance)" };
					m.m_InstanceOwner = this;
					sharedMaterial = m;
				}
				return m;
			}
			set { sharedMaterial = value; }
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class Light : Behaviour
	{
		public float intensity = 1f;
	}
}
