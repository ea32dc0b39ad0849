/*
 * Creates the ad clients that the rest of the library calls: both methods construct Android
 * implementations and pass the given listener into them. No platform check is made.
 */
using GoogleMobileAds.Android;

using UnityEngine;

namespace GoogleMobileAds
{
    class GoogleMobileAdsClientFactory
    {
        internal static Common.IGoogleMobileAdsBannerClient GetGoogleMobileAdsBannerClient(
            GoogleMobileAds.Common.IAdListener listener)
        {
            return new AndroidBannerClient(listener);
        }

        internal static Common.IGoogleMobileAdsInterstitialClient GetGoogleMobileAdsInterstitialClient(
            GoogleMobileAds.Common.IAdListener listener)
        {
            return new AndroidInterstitialClient(listener);
        }
    }
}
