using System.Collections.Generic;

namespace BirdCage
{
	/// <summary>
	/// Currency response, for both the get and the push.
	/// </summary>
	public class GetUserCurrencyResponse : BirdCageWebResponse
	{
		public List<Currency> Currencies = new List<Currency>();

		public GetUserCurrencyResponse()
		{
		}

		public override bool Load(JNode res)
		{
			if(!base.Load(res))
			{
				return false;
			}
			foreach(JNode node in res.GetChildrenOf("data"))
			{
				Currencies.Add(new Currency(node));
			}
			return true;
		}
	}
}
