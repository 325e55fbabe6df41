namespace BirdCage
{
	public class Content
	{
		public string contentID;
		public string content;
		public int value;

		/// <summary>
		/// Built from one element of the "data" array in a content response.
		/// </summary>
		public Content(JNode node)
		{
			contentID = node.GetValue("content_id");
			content = node.GetValue("content");
			int.TryParse(node.GetValue("value"), out value);
		}
	}
}
