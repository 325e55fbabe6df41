namespace BirdCage
{
	/// <summary>
	/// Service that handles "content" messages: the user's named values.
	/// </summary>
	public class ContentService
	{
		public string URLBase;

		public ContentService(string urlBase)
		{
			URLBase = urlBase;
		}

		public BirdCageMessage<GetContentRequest, GetContentResponse> GetContent()
		{
			return new BirdCageMessage<GetContentRequest, GetContentResponse>(
				new GetContentRequest(),
				new GetContentResponse(),
				URLBase + "getcontent",
				WebMethod.GET);
		}

		/// <summary>
		/// Stores value under content; pushing the same content again replaces its value.
		/// </summary>
		public BirdCageMessage<SetContentRequest, BirdCageWebResponse> PushContent(string content, int value)
		{
			return new BirdCageMessage<SetContentRequest, BirdCageWebResponse>(
				new SetContentRequest(content, value),
				new BirdCageWebResponse(),
				URLBase + "pushcontent",
				WebMethod.POST);
		}

		/// <summary>
		/// Deletes the content with this id (Content.contentID).
		/// </summary>
		public BirdCageMessage<DeleteContentRequest, BirdCageWebResponse> DeleteContent(string contentID)
		{
			return new BirdCageMessage<DeleteContentRequest, BirdCageWebResponse>(
				new DeleteContentRequest(contentID),
				new BirdCageWebResponse(),
				URLBase + "deletecontent",
				WebMethod.POST);
		}
	}
}
