namespace BirdCage
{
	/// <summary>
	/// Service that handles "currency" messages: the user's coins in this game.
	/// </summary>
	public class CurrencyService
	{
		public string URLBase;

		public CurrencyService(string urlBase)
		{
			URLBase = urlBase;
		}

		public BirdCageMessage<GetUserCurrencyRequest, GetUserCurrencyResponse> GetCurrency()
		{
			return new BirdCageMessage<GetUserCurrencyRequest, GetUserCurrencyResponse>(
				new GetUserCurrencyRequest(),
				new GetUserCurrencyResponse(),
				URLBase + "getcurrency",
				WebMethod.GET);
		}

		/// <summary>
		/// Sets the amount held; the reply holds the stored currency.
		/// </summary>
		public BirdCageMessage<SetUserCurrencyRequest, GetUserCurrencyResponse> PushCurrency(int value)
		{
			return new BirdCageMessage<SetUserCurrencyRequest, GetUserCurrencyResponse>(
				new SetUserCurrencyRequest(value),
				new GetUserCurrencyResponse(),
				URLBase + "pushcurrency",
				WebMethod.POST);
		}
	}
}
