using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using Object = UnityEngine.Object;

// The start's side of the engine: runs frames, feeds the player's commands as input, and tells what a player would see.
public class PlayHost
{
	public const float FrameTime = 1f / 30f;

	public PlayHost()
	{
		EngineHost.SceneNames.Clear();
		EngineHost.SceneNames.AddRange(Scenes.Names);
		EngineHost.SceneBuilder = Scenes.Build;
	}

	public void Start(string scene)
	{
		if (Array.IndexOf(Scenes.Levels, scene) >= 0 || scene == Scenes.SecretLevel)
		{
			// A level is reached through the map, which gives the game its level order; the player is past the first launch.
			PlayerPrefs.SetInt("FIRST_TIME_PLAYING", 0);
			EngineHost.LoadScene(Scenes.Map);
			if (scene == Scenes.SecretLevel)
				GameApplication.LoadSecretLevel(scene);
			else
				GameApplication.LoadAndStoreCurrentLevel(scene);
		}
		else
			EngineHost.LoadScene(scene ?? Scenes.Names[0]);
		Wait(0.1f);
	}

	public void Wait(float seconds)
	{
		for (float t = 0; t < seconds; t += FrameTime)
			Frame();
	}

	// One frame; the backend's replies are awaited first, so they arrive within a frame on every run.
	public static void Frame()
	{
		EngineHost.WaitForRequests(10);
		EngineHost.RunFrame(FrameTime);
	}

	// One typed command; false for quit. Unknown commands and names answer with a line of their own.
	public bool Command(string line, StringBuilder output)
	{
		string[] words = line.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0)
			return true;
		string arg = words.Length > 1 ? words[1].Trim() : "";
		switch (words[0].ToLowerInvariant())
		{
			case "quit": return false;
			case "look": break;
			case "wait":
				float s;
				if (!float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out s))
					output.AppendLine("wait takes seconds");
				else
					Wait(s);
				break;
			case "tap":
				if (!Tap(arg))
					output.AppendLine("nothing named " + arg);
				break;
			case "swipe":
				if (!Swipe(arg))
					output.AppendLine("swipe up, down, left or right");
				break;
			case "key":
				KeyCode key;
				if (!Enum.TryParse(arg, true, out key))
					output.AppendLine("no key " + arg);
				else
				{
					EngineHost.PressKey(key);
					Wait(0.2f);
				}
				break;
			case "pause":
				// The app goes to the background for a frame and comes back.
				EngineHost.SetApplicationPause(true);
				Frame();
				EngineHost.SetApplicationPause(false);
				Wait(0.2f);
				break;
			default:
				output.AppendLine("commands: tap NAME, swipe up|down|left|right, key NAME, pause, wait SECONDS, look, quit");
				break;
		}
		output.Append(Look());
		return true;
	}

	public bool Tap(string name)
	{
		Vector2? at = FindOnScreen(name);
		if (at == null)
			return false;
		EngineHost.TouchDown(at.Value);
		Frame();
		EngineHost.TouchUp();
		Frame();
		Wait(0.3f);
		return true;
	}

	public bool Swipe(string direction)
	{
		Vector2 d;
		switch (direction.ToLowerInvariant())
		{
			case "up": d = Vector2.up; break;
			case "down": d = -Vector2.up; break;
			case "right": d = Vector2.right; break;
			case "left": d = -Vector2.right; break;
			default: return false;
		}
		Vector2 from = new Vector2(Screen.width / 2f, Screen.height / 2f);
		float length = Screen.height / 4f;
		EngineHost.TouchDown(from);
		Frame();
		for (int i = 1; i <= 5; i++)
		{
			EngineHost.TouchMove(from + d * (length * i / 5f));
			Frame();
		}
		EngineHost.TouchUp();
		Frame();
		Wait(0.3f);
		return true;
	}

	// Where on screen (pixels, origin bottom-left) the named thing is: a GUITexture, a collider seen by the main camera,
	// a GUIText, or a button drawn by OnGUI.
	public Vector2? FindOnScreen(string name)
	{
		foreach (GUITexture t in Visible<GUITexture>())
			if (t.name == name)
				return t.GetScreenRect().center;
		Camera cam = Camera.main;
		if (cam != null)
			foreach (Collider c in Object.FindObjectsOfType(typeof(Collider)).Cast<Collider>())
				if (c.enabled && c.name == name)
				{
					Vector3 p = cam.WorldToScreenPoint(c.bounds.center);
					if (p.z > 0)
						return new Vector2(p.x, p.y);
				}
		foreach (GUIText t in Visible<GUIText>())
			if (t.name == name)
				return t.GetScreenRect().center;
		foreach (GuiControl c in EngineHost.GuiControls)
			if (c.Kind == "Button" && c.Text == name)
				return new Vector2(c.Rect.center.x, Screen.height - c.Rect.center.y);
		return null;
	}

	static IEnumerable<T> Visible<T>() where T : Behaviour
	{
		return Object.FindObjectsOfType(typeof(T)).Cast<T>().Where(b => b.enabled).OrderBy(b => b.GetInstanceID());
	}

	// What a player sees: the scene, the visible texts and the visible buttons.
	public string Look()
	{
		StringBuilder sb = new StringBuilder();
		sb.AppendLine("[" + Application.loadedLevelName + "]");
		foreach (GUIText t in Visible<GUIText>())
			if (!string.IsNullOrEmpty(t.text) && t.color.a > 0)
				sb.AppendLine("  " + t.text.Replace("\n", " / "));
		foreach (TextMesh t in Object.FindObjectsOfType(typeof(TextMesh)).Cast<TextMesh>())
			if (!string.IsNullOrEmpty(t.text) && (t.GetComponent<Renderer>() == null || t.GetComponent<Renderer>().enabled))
				sb.AppendLine("  " + t.text.Replace("\n", " / "));
		foreach (GuiControl c in EngineHost.GuiControls)
			if (c.Kind != "Button" && !string.IsNullOrEmpty(c.Text))
				sb.AppendLine("  " + c.Text.Replace("\n", " / "));
		List<string> buttons = Visible<GUITexture>().Where(t => t.texture != null && t.color.a > 0).Select(t => t.name)
			.Concat(EngineHost.GuiControls.Where(c => c.Kind == "Button").Select(c => c.Text))
			.Concat(Scenes.Tappable())
			.Distinct().ToList();
		if (buttons.Count > 0)
			sb.AppendLine("  buttons: " + string.Join(", ", buttons));
		return sb.ToString();
	}
}
