using BirdCage;
/// <summary>
/// Service that handles "log" messages
/// </summary>
public class LogService
{
	public string LogURLBase;

	public LogService(string urlBase)
	{
		LogURLBase = urlBase;
	}


	/// <summary>
	/// Gets the log.
	/// </summary>
	/// <returns>The message.</returns>
	public BirdCageMessage<GetLogRequest, GetLogResponse> GetLog(string gameID, string tag)
	{
		GetLogRequest req = new GetLogRequest(gameID, tag);
		// A null gameID or tag drops that filter from the query.
		return new BirdCageMessage<GetLogRequest, GetLogResponse>(
			req, 
			new GetLogResponse(),
			LogURLBase + "getgenericlog", 
			WebMethod.GET);
	}
	
	
	/// <summary>
	/// Pushs the log.
	/// </summary>
	/// <returns>The message.</returns>
	public BirdCageMessage<pushLogRequest, BirdCageWebResponse> PushLog(string log, string tag)
	{
		// The request is built inline; the reply carries nothing beyond the base status.
		return new BirdCageMessage<pushLogRequest, BirdCageWebResponse>(
			new pushLogRequest(log, tag), 
			new BirdCageWebResponse(),
			LogURLBase + "pushgenericlog", 
			WebMethod.POST);
	}
	
}
