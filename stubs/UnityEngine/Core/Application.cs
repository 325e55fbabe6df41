// Stand-in for the game engine's Application and SystemLanguage (UnityEngine), part of the engine stand-in for running the game's scripts without the engine.
namespace UnityEngine
{
	public static class Application
	{
		public static int loadedLevel { get; internal set; } = -1;
		public static string loadedLevelName { get; internal set; } = "";
		public static SystemLanguage systemLanguage { get { return EngineHost.SystemLanguage; } }
		public static void Quit() { Debug.Log("Application.Quit (ignored by the engine stand-in)"); }

		// Carried out at the end of the frame (at once outside a frame), see EngineHost.
		public static void LoadLevel(string name) { EngineHost.RequestLoad(name); }
	}

	public enum SystemLanguage
	{
		Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian,
		Faroese, Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian, Japanese, Korean,
		Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian,
		Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, Unknown
	}
}
