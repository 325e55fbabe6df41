// Stand-in for the game engine's Application, RuntimePlatform and SystemLanguage (UnityEngine), part of the engine stand-in for running the game's scripts without the engine.
namespace UnityEngine
{
	public static class Application
	{
		public static int loadedLevel { get; internal set; } = -1;
		public static string loadedLevelName { get; internal set; } = "";
		public static SystemLanguage systemLanguage { get { return EngineHost.SystemLanguage; } }
		public static RuntimePlatform platform { get { return EngineHost.Platform; } }
		public static bool isEditor { get { return false; } }
		public static void Quit() { Debug.Log("Application.Quit (ignored by the engine stand-in)"); }

		// Carried out at the end of the frame (at once outside a frame), see EngineHost.
		public static void LoadLevel(string name) { EngineHost.RequestLoad(name); }
		public static void LoadLevel(int index)
		{
			if (index < 0 || index >= EngineHost.SceneNames.Count)
			{
				Debug.LogError("Application.LoadLevel: no scene with index " + index);
				return;
			}
			EngineHost.RequestLoad(EngineHost.SceneNames[index]);
		}
	}

	public enum RuntimePlatform
	{
		OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13
	}

	public enum SystemLanguage
	{
		Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian,
		Faroese, Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian, Japanese, Korean,
		Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian,
		Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, Unknown
	}
}
