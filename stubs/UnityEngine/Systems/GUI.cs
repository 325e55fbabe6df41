// Stand-in for the game engine's immediate-mode GUI (UnityEngine: GUI, GUIStyle, GUISkin, GUIContent, GUIUtility), for running the game's scripts without the engine.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum ScaleMode { StretchToFill, ScaleAndCrop, ScaleToFit }

	public class GUIContent
	{
		public string text = "";
		public Texture image;
		public string tooltip = "";

		public GUIContent() { }
		public GUIContent(string text) { this.text = text; }
		public GUIContent(Texture image) { this.image = image; }
		public GUIContent(string text, Texture image) { this.text = text; this.image = image; }
		public GUIContent(string text, string tooltip) { this.text = text; this.tooltip = tooltip; }
		public GUIContent(GUIContent src) { text = src.text; image = src.image; tooltip = src.tooltip; }
	}

	public class GUIStyleState
	{
		public Texture2D background;
		public Color textColor = Color.black;
	}

	public class GUIStyle
	{
		public string name = "";
		public Font font;
		public int fontSize;
		public TextAnchor alignment = TextAnchor.UpperLeft;
		public bool wordWrap;
		public bool richText = true;
		public GUIStyleState normal = new GUIStyleState();

		public GUIStyle() { }
		public GUIStyle(GUIStyle other)
		{
			name = other.name; font = other.font; fontSize = other.fontSize; alignment = other.alignment;
			wordWrap = other.wordWrap; richText = other.richText;
			normal = other.normal;
		}
	}

	public class GUISkin : Object
	{
		public Font font;
		public GUIStyle box = new GUIStyle { name = "box" };
		public GUIStyle label = new GUIStyle { name = "label" };
		public GUIStyle button = new GUIStyle { name = "button" };
		public GUIStyle toggle = new GUIStyle { name = "toggle" };
		public GUIStyle textField = new GUIStyle { name = "textfield" };
		public GUIStyle textArea = new GUIStyle { name = "textarea" };
		public GUIStyle window = new GUIStyle { name = "window" };
	}

	// Each control is recorded with its rect in GUI coordinates (y down, after GUI.matrix); a button is
	// pressed on the frame touch 0 (mouse 0) ends inside its rect.
	public static class GUI
	{
		static GUISkin s_DefaultSkin;
		static GUISkin s_Skin;
		static List<GuiControl> s_Pending = new List<GuiControl>();
		static string s_NextControlName = "";
		static string s_Focused = "";
		static bool s_FocusHit;

		public static Color color = Color.white;
		public static Color backgroundColor = Color.white;
		public static Color contentColor = Color.white;
		public static Matrix4x4 matrix = Matrix4x4.identity;
		public static int depth;
		public static bool enabled = true;
		public static bool changed;

		public static GUISkin skin
		{
			get
			{
				if (s_Skin == null)
				{
					if (s_DefaultSkin == null)
						s_DefaultSkin = new GUISkin { name = "GameSkin" };
					s_Skin = s_DefaultSkin;
				}
				return s_Skin;
			}
			set { s_Skin = value; }
		}

		internal static void BeginFrame()
		{
			s_Pending = new List<GuiControl>();
			matrix = Matrix4x4.identity;
			s_Skin = null;
			enabled = true;
			changed = false;
			s_FocusHit = false;
		}

		internal static void EndFrame()
		{
			Vector2 p;
			if (Input.TouchEndedThisFrame(out p) && !s_FocusHit)
				s_Focused = "";
			EngineHost.GuiControls = s_Pending;
			s_Pending = new List<GuiControl>();
		}

		internal static void ResetState()
		{
			s_Pending = new List<GuiControl>();
			EngineHost.GuiControls = new List<GuiControl>();
			s_Skin = null;
			s_DefaultSkin = null;
			s_NextControlName = "";
			s_Focused = "";
			color = backgroundColor = contentColor = Color.white;
			matrix = Matrix4x4.identity;
			depth = 0;
			enabled = true;
			changed = false;
		}

		// Records the control; true when touch 0 ended inside it this frame (and it has focus then).
		static bool Record(string kind, string text, Rect position)
		{
			Vector3 a = matrix.MultiplyPoint3x4(new Vector3(position.xMin, position.yMin, 0f));
			Vector3 b = matrix.MultiplyPoint3x4(new Vector3(position.xMax, position.yMin, 0f));
			Vector3 c = matrix.MultiplyPoint3x4(new Vector3(position.xMin, position.yMax, 0f));
			Vector3 d = matrix.MultiplyPoint3x4(new Vector3(position.xMax, position.yMax, 0f));
			Rect r = Rect.MinMaxRect(Mathf.Min(Mathf.Min(a.x, b.x), Mathf.Min(c.x, d.x)), Mathf.Min(Mathf.Min(a.y, b.y), Mathf.Min(c.y, d.y)),
				Mathf.Max(Mathf.Max(a.x, b.x), Mathf.Max(c.x, d.x)), Mathf.Max(Mathf.Max(a.y, b.y), Mathf.Max(c.y, d.y)));
			s_Pending.Add(new GuiControl { Kind = kind, Text = text ?? "", Rect = r });
			string name = s_NextControlName;
			s_NextControlName = "";
			Vector2 p;
			if (!enabled || !Input.TouchEndedThisFrame(out p))
				return false;
			if (!r.Contains(new Vector2(p.x, Screen.height - p.y)))
				return false;
			s_Focused = name;
			s_FocusHit = true;
			return true;
		}

		static string TextOf(GUIContent content)
		{
			if (content == null)
				return "";
			if (string.IsNullOrEmpty(content.text) && content.image != null)
				return content.image.name;
			return content.text;
		}

		public static bool Button(Rect position, string text) { return Record("Button", text, position); }
		public static bool Button(Rect position, Texture image) { return Record("Button", image != null ? image.name : "", position); }
		public static bool Button(Rect position, GUIContent content) { return Record("Button", TextOf(content), position); }
		public static bool Button(Rect position, string text, GUIStyle style) { return Record("Button", text, position); }
		public static bool Button(Rect position, Texture image, GUIStyle style) { return Button(position, image); }
		public static bool Button(Rect position, GUIContent content, GUIStyle style) { return Button(position, content); }

		public static void Label(Rect position, string text) { Record("Label", text, position); }
		public static void Label(Rect position, Texture image) { Record("Label", image != null ? image.name : "", position); }
		public static void Label(Rect position, GUIContent content) { Record("Label", TextOf(content), position); }
		public static void Label(Rect position, string text, GUIStyle style) { Label(position, text); }
		public static void Label(Rect position, Texture image, GUIStyle style) { Label(position, image); }
		public static void Label(Rect position, GUIContent content, GUIStyle style) { Label(position, content); }

		public static void Box(Rect position, string text) { Record("Box", text, position); }
		public static void Box(Rect position, Texture image) { Record("Box", image != null ? image.name : "", position); }
		public static void Box(Rect position, GUIContent content) { Record("Box", TextOf(content), position); }
		public static void Box(Rect position, string text, GUIStyle style) { Box(position, text); }
		public static void Box(Rect position, GUIContent content, GUIStyle style) { Box(position, content); }

		public static bool Toggle(Rect position, bool value, string text)
		{
			if (Record("Toggle", text, position))
			{
				changed = true;
				return !value;
			}
			return value;
		}

		public static bool Toggle(Rect position, bool value, string text, GUIStyle style) { return Toggle(position, value, text); }

		public static string TextField(Rect position, string text) { Record("TextField", text, position); return text; }
		public static string TextField(Rect position, string text, GUIStyle style) { return TextField(position, text); }

		public static string TextArea(Rect position, string text) { Record("TextArea", text, position); return text; }
		public static string TextArea(Rect position, string text, GUIStyle style) { return TextArea(position, text); }

		public static void DrawTexture(Rect position, Texture image) { Record("DrawTexture", image != null ? image.name : "", position); }
		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode) { DrawTexture(position, image); }
		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend) { DrawTexture(position, image); }

		public static void SetNextControlName(string name) { s_NextControlName = name ?? ""; }
		public static string GetNameOfFocusedControl() { return s_Focused; }
	}

	public static class GUIUtility
	{
		public static void RotateAroundPivot(float angle, Vector2 pivotPoint)
		{
			Vector3 pivot = new Vector3(pivotPoint.x, pivotPoint.y, 0f);
			GUI.matrix = Matrix4x4.TRS(pivot, Quaternion.Euler(0f, 0f, angle), Vector3.one) * Matrix4x4.TRS(-pivot, Quaternion.identity, Vector3.one) * GUI.matrix;
		}
	}
}
