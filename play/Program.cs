using System;
using System.Text;
using UnityEngine;

// The start: `dotnet run --project play [SCENE]`, then one command a line (see README).
// Settings (environment): PLAY_LOG=1 shows the game's log, PLAY_LANGUAGE=French sets the system language,
// BIRDCAGE_URL names a backend server (else one is started on 127.0.0.1).
public static class Program
{
	public static int Main(string[] args)
	{
		EngineHost.LogEnabled = Environment.GetEnvironmentVariable("PLAY_LOG") == "1";
		SystemLanguage language;
		if (Enum.TryParse(Environment.GetEnvironmentVariable("PLAY_LANGUAGE") ?? "", true, out language))
			EngineHost.SystemLanguage = language;
		EngineHost.PlayerPrefsPath = "playerprefs.txt";
		Scenes.StartBackend();

		PlayHost host = new PlayHost();
		host.Start(args.Length > 0 ? args[0] : null);
		Console.Write(host.Look());
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			StringBuilder output = new StringBuilder();
			bool goOn = host.Command(line, output);
			Console.Write(output);
			if (!goOn)
				break;
		}
		PlayerPrefs.Save();
		return 0;
	}
}
