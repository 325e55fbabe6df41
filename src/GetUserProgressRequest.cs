using BirdCage;

/// <summary>
/// Get user progress request.
/// </summary>
public class GetUserProgressRequest : BirdCageWebRequest
{
	public GetUserProgressRequest()
	{
	}

	/// <summary>
	/// Sends only the base parameters; no game or user is added here.
	/// </summary>
	public override JNode GenerateParameters()
	{
		JNode node = base.GenerateParameters();
		return node;
	}
}
