using System;

// The backend the game talks to: the one BIRDCAGE_URL names, else the stand-in server started here on 127.0.0.1.
public static partial class Scenes
{
	public static string BackendUrl;
	public static string BackendGameID = "train_game";

	public static void StartBackend()
	{
		BackendUrl = Environment.GetEnvironmentVariable("BIRDCAGE_URL");
		if (string.IsNullOrEmpty(BackendUrl))
			BackendUrl = BirdCageServer.Server.Start();
		BirdCage.BirdCageService.BirdCageURL = BackendUrl;
		BirdCage.BirdCageService.GameID = BackendGameID;
	}
}
