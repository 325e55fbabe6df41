namespace BirdCage
{
	public class Currency
	{
		public int value;
		public string currencyID;
		public string gameID;

		/// <summary>
		/// Built from one element of the "data" array in a currency response.
		/// </summary>
		public Currency(JNode node)
		{
			int.TryParse(node.GetValue("value"), out value);
			currencyID = node.GetValue("currency_id");
			gameID = node.GetValue("game_id");
		}
	}
}
