// Stand-in for the game engine's GUIElement, GUIText, GUITexture and TextMesh (UnityEngine), for running the game's scripts without the engine.
namespace UnityEngine
{
	public enum TextAnchor { UpperLeft }

	// Laid out from the transform's position x,y as a viewport position (0..1) of the camera's (else the screen's) pixels.
	public class GUIElement : Behaviour
	{
		internal static Vector2 ViewSize(Camera camera)
		{
			if (camera != null)
				return new Vector2(camera.pixelWidth, camera.pixelHeight);
			return new Vector2(Screen.width, Screen.height);
		}

		public virtual Rect GetScreenRect() { return GetScreenRect(null); }

		public virtual Rect GetScreenRect(Camera camera) { return new Rect(0f, 0f, 0f, 0f); }
	}

	public class GUITexture : GUIElement
	{
		public Texture texture;
		public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
		public Rect pixelInset;

		// position*size + pixelInset, with localScale*size added to the size (centred on the position).
		public override Rect GetScreenRect(Camera camera)
		{
			Vector2 size = ViewSize(camera);
			Vector3 p = transform.position;
			Vector3 s = transform.localScale;
			float w = s.x * size.x, h = s.y * size.y;
			return new Rect(p.x * size.x - w * 0.5f + pixelInset.x, p.y * size.y - h * 0.5f + pixelInset.y, w + pixelInset.width, h + pixelInset.height);
		}
	}

	public class GUIText : GUIElement
	{
		public string text = "";
		public int fontSize;
		public TextAnchor anchor = TextAnchor.UpperLeft;
		public Vector2 pixelOffset;
		Material m_Material;

		public Material material
		{
			get
			{
				if (m_Material == null)
					m_Material = new Material(Shader.Find("GUI/Text Shader")) { name = "Font Material" };
				return m_Material;
			}
			set { m_Material = value; }
		}

		public Color color
		{
			get { return material.color; }
			set { material.color = value; }
		}

		// The text's rect estimated plainly: fontSize (16 if 0) per line, 0.6*fontSize per character.
		public override Rect GetScreenRect(Camera camera)
		{
			Vector2 size = ViewSize(camera);
			Vector3 p = transform.position;
			float px = p.x * size.x + pixelOffset.x, py = p.y * size.y + pixelOffset.y;
			float fs = fontSize > 0 ? fontSize : 16f;
			string[] lines = (text ?? "").Split('\n');
			int longest = 0;
			foreach (string l in lines)
				longest = System.Math.Max(longest, l.Length);
			float w = longest * 0.6f * fs, h = lines.Length * fs;
			int col = (int)anchor % 3, row = (int)anchor / 3;
			return new Rect(px - w * 0.5f * col, py - h + h * 0.5f * row, w, h);
		}
	}

	public class TextMesh : Component
	{
		public string text = "";
	}
}
