/*
 * Builds the score push parameters on top of the base request's fields: the value always, the key
 * and metadata only when given.
 */
namespace BirdCage
{
	/// <summary>
	/// Push score request.
	/// </summary>
	public class PushScoreRequest : BirdCageWebRequest
	{
		public int m_value;
		public string m_key;
		public string m_metadata;

		public PushScoreRequest(int value, string key, string metadata)
		{
			m_value = value;
			m_key = key;
			m_metadata = metadata;
		}

		public override JNode GenerateParameters()
		{
			JNode node = base.GenerateParameters();
			// An int always goes in, zero included.
			node.AddField("value", m_value);
			if(m_key != null)
			{
				node.AddField("key", m_key);
			}
			if(m_metadata != null)
			{
				node.AddField("metadata", m_metadata);
			}
			return node;
		}
	}
}
