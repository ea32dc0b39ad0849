// Stands in for the in-app billing plug-in (IAP) as src/ calls it. Nothing is ever paid here: a purchase calls
// back unpaid. Only a test's own code may set TestPurchaseSucceeds; the game never does.
using System;

public static class IAP
{
	public static bool TestPurchaseSucceeds;

	public static void init(string key) { }

	public static void requestProductData(string[] iosProductIds, string[] androidProductIds, Action<string[]> completion)
	{
		completion(androidProductIds);
	}

	public static void purchaseNonconsumableProduct(string productId, Action<bool, string> completion)
	{
		completion(TestPurchaseSucceeds, TestPurchaseSucceeds ? null : "purchase of " + productId + " not paid");
	}
}
