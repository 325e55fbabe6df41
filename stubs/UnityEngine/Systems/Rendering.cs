// Stand-in for the game engine's rendering state (UnityEngine: Renderer, MeshRenderer, Material, Shader, Texture, Texture2D, Mesh, MeshFilter, Font, Light), for running the game's scripts without the engine; it draws nothing.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGB565 = 7, DXT1 = 10, DXT5 = 12, RGBA4444 = 13, BGRA32 = 14 }

	public enum TextureWrapMode { Repeat, Clamp }

	public enum FilterMode { Point, Bilinear, Trilinear }

	public class Shader : Object
	{
		static readonly Dictionary<string, Shader> s_Shaders = new Dictionary<string, Shader>();
		static readonly Dictionary<string, int> s_Ids = new Dictionary<string, int>();

		public static Shader Find(string name)
		{
			Shader s;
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
			get { return m_RenderQueue >= 0 ? m_RenderQueue : 2000; }
			set { m_RenderQueue = value; }
		}

		object Get(int id) { object v; return m_Props.TryGetValue(id, out v) ? v : null; }

		public bool HasProperty(string propertyName) { return HasProperty(Shader.PropertyToID(propertyName)); }
		public bool HasProperty(int nameID)
		{
			return m_Props.ContainsKey(nameID) || nameID == Shader.PropertyToID("_Color") || nameID == Shader.PropertyToID("_MainTex");
		}

		public Color GetColor(string propertyName) { return GetColor(Shader.PropertyToID(propertyName)); }
		public Color GetColor(int nameID) { object v = Get(nameID); return v is Color ? (Color)v : Color.white; }
		public void SetColor(string propertyName, Color color) { SetColor(Shader.PropertyToID(propertyName), color); }
		public void SetColor(int nameID, Color color) { m_Props[nameID] = color; }

		public float GetFloat(string propertyName) { return GetFloat(Shader.PropertyToID(propertyName)); }
		public float GetFloat(int nameID) { object v = Get(nameID); return v is float ? (float)v : 0f; }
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

		public Vector2 mainTextureScale
		{
			get { object v = Get(Shader.PropertyToID("_MainTex_Scale")); return v is Vector2 ? (Vector2)v : Vector2.one; }
			set { m_Props[Shader.PropertyToID("_MainTex_Scale")] = value; }
		}
	}

	public class Texture : Object
	{
		internal int m_Width, m_Height;
		public TextureWrapMode wrapMode;
		public FilterMode filterMode = FilterMode.Bilinear;

		public int width { get { return m_Width; } }
		public int height { get { return m_Height; } }
	}

	// A blank placeholder that keeps the pixels it is given.
	public class Texture2D : Texture
	{
		Color[] m_Pixels;
		public TextureFormat format { get; private set; }

		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }

		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			m_Width = width;
			m_Height = height;
			this.format = format;
		}

		public void SetPixel(int x, int y, Color color)
		{
			if (x < 0 || y < 0 || x >= m_Width || y >= m_Height)
				return;
			if (m_Pixels == null)
				m_Pixels = new Color[m_Width * m_Height];
			m_Pixels[y * m_Width + x] = color;
		}

		public void Apply() { }
	}

	public class Font : Object
	{
	}

	public class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0];
		public Bounds bounds;
		internal Object m_Owner;
	}

	public class MeshFilter : Component
	{
		public Mesh sharedMesh;

		// The engine gives each filter its own copy on first access.
		public Mesh mesh
		{
			get
			{
				if (sharedMesh != null && !ReferenceEquals(sharedMesh.m_Owner, this))
				{
					Mesh copy = new Mesh { vertices = (Vector3[])sharedMesh.vertices.Clone(), bounds = sharedMesh.bounds };
					copy.name = sharedMesh.name + " Instance";
					copy.m_Owner = this;
					sharedMesh = copy;
				}
				else if (sharedMesh == null)
					sharedMesh = new Mesh { m_Owner = this };
				return sharedMesh;
			}
			set { sharedMesh = value; }
		}
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		Material[] m_Materials = new Material[0];

		public bool isVisible { get { return enabled && gameObject.activeInHierarchy; } }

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

		public Material[] sharedMaterials
		{
			get { return (Material[])m_Materials.Clone(); }
			set { m_Materials = value != null ? (Material[])value.Clone() : new Material[0]; }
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

		public Material[] materials
		{
			get
			{
				Material[] m = (Material[])m_Materials.Clone();
				for (int i = 0; i < m.Length; i++)
					if (m[i] != null && !ReferenceEquals(m[i].m_InstanceOwner, this))
					{
						m[i] = new Material(m[i]) { name = m[i].name + " (Instance)" };
						m[i].m_InstanceOwner = this;
					}
				m_Materials = (Material[])m.Clone();
				return m;
			}
			set { sharedMaterials = value; }
		}

		// World bounds of the object's mesh (if any), else a point at its position.
		public Bounds bounds
		{
			get
			{
				MeshFilter mf = GetComponent<MeshFilter>();
				if (mf != null && mf.sharedMesh != null)
					return Collider.WorldBounds(transform, mf.sharedMesh.bounds.center, mf.sharedMesh.bounds.size);
				return new Bounds(transform.position, Vector3.zero);
			}
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class Light : Behaviour
	{
		public float intensity = 1f;
		public Color color = Color.white;
		public float range = 10f;
	}
}
