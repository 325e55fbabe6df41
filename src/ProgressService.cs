using BirdCage;
/// <summary>
/// Service that handles "progress" messages
/// </summary>
public class ProgressService
{
	public string progressURLBase;

	public ProgressService(string urlBase)
	{
		progressURLBase = urlBase;
	}


	/// <summary>
	/// Gets the progress.
	/// </summary>
	/// <returns>The message.</returns>
	public BirdCageMessage<GetUserProgressRequest, GetUserProgressResponse> GetProgress()
	{
		GetUserProgressRequest req = new GetUserProgressRequest();
		return new BirdCageMessage<GetUserProgressRequest, GetUserProgressResponse>(
			req, 
			new GetUserProgressResponse(),
			progressURLBase + "getprogress", 
			WebMethod.GET);
	}
	
	
	/// <summary>
	/// Pushs the progess.
	/// </summary>
	/// <returns>The message.</returns>
	public BirdCageMessage<PushProgessRequest, BirdCageWebResponse> PushProgess(string progress)
	{

		// POST to "pushprogress"; URLBase needs its trailing separator.
		return new BirdCageMessage<PushProgessRequest, BirdCageWebResponse>(
			new PushProgessRequest(progress), 
			new BirdCageWebResponse(),
			progressURLBase + "pushprogress", 
			WebMethod.POST);
	}

}
