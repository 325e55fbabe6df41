namespace BirdCage
{
	/// <summary>
	/// Get content request: the base credentials name the user.
	/// </summary>
	public class GetContentRequest : BirdCageWebRequest
	{
		public GetContentRequest()
		{
		}
	}
}
