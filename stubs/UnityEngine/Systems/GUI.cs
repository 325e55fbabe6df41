// Stand-in for the game engine's immediate-mode GUI (UnityEngine: GUI, GUISkin, GUIUtility), for running the game's scripts without the engine.
using System.Collections.Generic;

namespace UnityEngine
{
	public class GUISkin : Object
	{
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
		public static Matrix4x4 matrix = Matrix4x4.identity;
		/// <summary>
		/// Stored but never read here; in Unity it orders the OnGUI passes of different scripts for
		/// drawing and input.
		/// </summary>
		public static int depth;
		public static bool enabled = true;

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
			color = Color.white;
			matrix = Matrix4x4.identity;
			depth = 0;
			enabled = true;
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
			// Only where touch 0 ends is checked, not where it began; a Unity button also needs
			// the press to have started on it.
			if (!enabled || !Input.TouchEndedThisFrame(out p))
				return false;
			if (!r.Contains(new Vector2(p.x, Screen.height - p.y)))
				return false;
			s_Focused = name;
			s_FocusHit = true;
			return true;
		}

		public static bool Button(Rect position, string text) { return Record("Button", text, position); }
		public static bool Button(Rect position, Texture image) { return Record("Button", image != null ? image.name : "", position); }

		public static void Label(Rect position, string text) { Record("Label", text, position); }

		public static void Box(Rect position, string text) { Record("Box", text, position); }

		public static bool Toggle(Rect position, bool value, string text)
		{
			if (Record("Toggle", text, position))
				return !value;
			return value;
		}

		/// <summary>
		/// Typed keys are never applied, so the text comes back unchanged; in Unity the returned
		/// string holds the user's edits.
		/// </summary>
		public static string TextField(Rect position, string text) { Record("TextField", text, position); return text; }

		public static string TextArea(Rect position, string text) { Record("TextArea", text, position); return text; }

		public static void DrawTexture(Rect position, Texture image) { Record("DrawTexture", image != null ? image.name : "", position); }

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
