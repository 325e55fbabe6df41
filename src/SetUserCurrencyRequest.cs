/*
 * Builds the set currency parameters: the base request's fields plus the value as a JSON number.
 */
namespace BirdCage
{
	/// <summary>
	/// Set currency request.
	/// </summary>
	public class SetUserCurrencyRequest : BirdCageWebRequest
	{
		public int m_value;

		public SetUserCurrencyRequest(int value)
		{
			m_value = value;
		}

		public override JNode GenerateParameters()
		{
			JNode node = base.GenerateParameters();
			node.AddField("value", m_value);
			return node;
		}
	}
}
