// Stands in for the in-app billing plug-in (IAP) as src/ calls it. Nothing is ever paid here: a purchase calls
// back unpaid.
using System;

public static class IAP
{
	public static void init(string key) { }

	public static void requestProductData(string[] iosProductIds, string[] androidProductIds, Action<string[]> completion)
	{
		completion(androidProductIds);
	}

	public static void purchaseNonconsumableProduct(string productId, Action<bool, string> completion)
	{
		completion(false, "purchase of " + productId + " not paid");
	}
}
