/*
 * Adds the id of one stored content item to the base game id, user id and token.
 */
namespace BirdCage
{
	/// <summary>
	/// Delete content request.
	/// </summary>
	public class DeleteContentRequest : BirdCageWebRequest
	{
		public string m_contentID;

		public DeleteContentRequest(string contentID)
		{
			m_contentID = contentID;
		}

		public override JNode GenerateParameters()
		{
			JNode node = base.GenerateParameters();
			node.AddField("content_id", m_contentID);
			return node;
		}
	}
}
