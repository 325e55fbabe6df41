/*
 * Builds the set content parameters: the base request's fields plus content and value, both always
 * added.
 */
namespace BirdCage
{
	/// <summary>
	/// Set content request.
	/// </summary>
	public class SetContentRequest : BirdCageWebRequest
	{
		public string m_content;
		public int m_value;

		public SetContentRequest(string content, int value)
		{
			m_content = content;
			m_value = value;
		}

		public override JNode GenerateParameters()
		{
			JNode node = base.GenerateParameters();
			// A null content becomes a JSON null field.
			node.AddField("content", m_content);
			node.AddField("value", m_value);
			return node;
		}
	}
}
