using BirdCage;
/// <summary>
/// Service that handles "stat" messages
/// </summary>
public class GameStatService
{
	public string URLBase;

	public GameStatService(string urlBase)
	{
		URLBase = urlBase;
	}


	/// <summary>
	/// Gets the game stats.
	/// </summary>
	/// <returns>The message.</returns>
	public BirdCageMessage<GetGameStatRequest, GetGameStatResponse> GetGameStats()
	{
		GetGameStatRequest req = new GetGameStatRequest();
		// The URL is the base plus the endpoint name with no separator, so URLBase must end with
		// one.
		return new BirdCageMessage<GetGameStatRequest, GetGameStatResponse>(
			req, 
			new GetGameStatResponse(),
			URLBase + "getgamestats", 
			WebMethod.GET);
	}


	/// <summary>
	/// Pushs the game stats.
	/// </summary>
	/// <returns>The message.</returns>
	public BirdCageMessage<SetGameStatRequest, BirdCageWebResponse> PushGameStats(string stat_name, int stat_counter)
	{
		// Sent by POST. The reply is only checked by the base response, with no payload parsed.
		SetGameStatRequest req = new SetGameStatRequest(stat_name, stat_counter);
		return new BirdCageMessage<SetGameStatRequest, BirdCageWebResponse>(
			req, 
			new BirdCageWebResponse(),
			URLBase + "pushgamestats", 
			WebMethod.POST);
	}

}
