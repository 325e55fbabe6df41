using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

// The scenes the game loads, built in code in their plainest working form, with blank placeholder art.
public static partial class Scenes
{
	public const string Splash = "01_SplashScreen";
	public const string Home = "02_HomeScreen";
	public const string Map = "Map";
	public const string Backend = "BCUITest";

	// The levels the map names, in map order; then the secret level reached through the tunnel of Levels[1].
	public static readonly string[] Levels = { "Level01", "Level02", "Level03_CAP" };
	public const string SecretLevel = "Secret01";

	// In build order: the game counts levels from index 3 (ggDisplayCurrentLevel shows loadedLevel - 2).
	public static readonly string[] Names = new[] { Splash, Home, Map }.Concat(Levels).Concat(new[] { SecretLevel, Backend, SpecialPassengers }).ToArray();

	public static void Build(string name)
	{
		s_Tappable.Clear();
		switch (name)
		{
			case Splash: BuildSplash(); break;
			case Home: BuildHome(); break;
			case Map: BuildMap(); break;
			case Backend: BuildBackend(); break;
			case SpecialPassengers: BuildSpecialPassengers(); break;
			default:
				if (Array.IndexOf(Levels, name) >= 0 || name == SecretLevel)
					BuildLevel(name);
				else
					Debug.LogError("No scene named " + name);
				break;
		}
		// Prefabs are marked again once built, so that the children added to them are prefabs too.
		foreach (GameObject prefab in s_Prefabs)
			EngineHost.MakePrefab(prefab);
		s_Prefabs.Clear();
	}
	static readonly List<GameObject> s_Prefabs = new List<GameObject>();

	// Names of the colliders a player may tap in the current scene (the map's level icons).
	public static IEnumerable<string> Tappable()
	{
		return s_Tappable.Where(t => t != null && t.gameObject.activeInHierarchy).Select(t => t.name);
	}
	static readonly List<Collider> s_Tappable = new List<Collider>();

	// Plain builders for the pieces every scene uses.
	public static GameObject Make(string name, Transform parent = null)
	{
		GameObject go = new GameObject(name);
		if (parent != null)
			go.transform.parent = parent;
		return go;
	}

	public static GameObject Prefab(string name)
	{
		GameObject go = new GameObject(name);
		EngineHost.MakePrefab(go);
		s_Prefabs.Add(go);
		return go;
	}

	public static T Prefab<T>(string name) where T : Component
	{
		GameObject go = new GameObject(name);
		T c = go.AddComponent<T>();
		EngineHost.MakePrefab(go);
		s_Prefabs.Add(go);
		return c;
	}

	// A GUIText at viewport position (x, y).
	public static GUIText Text(string name, string text, float x, float y, Transform parent = null)
	{
		GameObject go = Make(name, parent);
		go.transform.position = new Vector3(x, y, 1);
		GUIText t = go.AddComponent<GUIText>();
		t.text = text;
		return t;
	}

	// A GUITexture button with a blank texture, centred at viewport (x, y), w by h pixels.
	public static GUITexture Button(string name, float x, float y, float w = 96, float h = 48, Transform parent = null)
	{
		GameObject go = Make(name, parent);
		go.transform.position = new Vector3(x, y, 1);
		go.transform.localScale = Vector3.zero;
		GUITexture t = go.AddComponent<GUITexture>();
		t.texture = Blank();
		t.pixelInset = new Rect(-w / 2, -h / 2, w, h);
		return t;
	}

	public static Texture2D Blank()
	{
		return new Texture2D(4, 4);
	}

	public static Camera MainCamera(Vector3 position, Quaternion rotation)
	{
		GameObject go = Make("Main Camera");
		go.tag = "MainCamera";
		go.transform.position = position;
		go.transform.rotation = rotation;
		return go.AddComponent<Camera>();
	}

	// A tappable object with a box collider (the map's level icons).
	public static BoxCollider Solid(string name, Vector3 position, Vector3 size, Transform parent = null, bool tappable = false)
	{
		GameObject go = Make(name, parent);
		go.transform.position = position;
		BoxCollider c = go.AddComponent<BoxCollider>();
		c.size = size;
		if (tappable)
			s_Tappable.Add(c);
		return c;
	}

	public static AudioClip Clip(string name, float seconds)
	{
		return AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false);
	}
}
