// Stand-in for the Prime31 in-app billing plugin (IAP, IAPProduct): no store here, so every purchase answers unpaid.
using System;
using System.Collections.Generic;

namespace Prime31
{
	public class IAPProduct
	{
		public string productId;
		public string price;
		public string currencyCode;
	}

	public static class IAP
	{
		// Test hooks, never set by play: product ids whose purchase succeeds, and ids that a restore gives back.
		internal static readonly List<string> TestPaidProducts = new List<string>();
		internal static readonly List<string> TestRestorableProducts = new List<string>();

		public static void purchaseConsumableProduct(string productId, Action<bool, string> completionHandler)
		{
			Purchase(productId, completionHandler);
		}

		public static void purchaseNonconsumableProduct(string productId, Action<bool, string> completionHandler)
		{
			Purchase(productId, completionHandler);
		}

		static void Purchase(string productId, Action<bool, string> completionHandler)
		{
			bool paid = TestPaidProducts.Contains(productId);
			if (completionHandler != null)
				completionHandler(paid, paid ? null : "Purchase of " + productId + " not paid: no store");
		}

		// Calls back once per restored product: none, unless a test says so.
		public static void restoreCompletedTransactions(Action<string> completionHandler)
		{
			foreach (string id in TestRestorableProducts.ToArray())
				completionHandler(id);
		}
	}
}
