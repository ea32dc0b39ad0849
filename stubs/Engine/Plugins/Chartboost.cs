// Stands in for the Chartboost SDK (ChartboostSDK) as src/ calls it: no ad ever loads here, so showing an
// interstitial reports didFailToLoadInterstitial at once and the more-apps page logs that it failed to load.
using System;
using UnityEngine;

namespace ChartboostSDK
{
	public class CBLocation
	{
		public static readonly CBLocation Default = new CBLocation("Default");
		readonly string name;
		CBLocation(string name) { this.name = name; }
		public override string ToString() { return name; }
	}

	public enum CBImpressionError { NoAdFound }

	public class Chartboost : MonoBehaviour
	{
		public static event Action<CBLocation, CBImpressionError> didFailToLoadInterstitial;
		public static event Action<CBLocation> didDismissInterstitial, didCloseInterstitial, didClickInterstitial, didCacheInterstitial, didDisplayInterstitial;
		public static event Func<CBLocation, bool> shouldDisplayInterstitial;

		public static void showInterstitial(CBLocation location)
		{
			if (didFailToLoadInterstitial != null) didFailToLoadInterstitial(location, CBImpressionError.NoAdFound);
		}

		public static void showMoreApps(CBLocation location)
		{
			Debug.Log("Chartboost more apps failed to load: " + CBImpressionError.NoAdFound + " at location " + location);
		}
	}
}
