/*
 * Declares the banner ad calls an implementation must supply: creating a view from ad unit, size
 * and position, then loading a request, showing, hiding and destroying it.
 */
using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common
{
    internal interface IGoogleMobileAdsBannerClient
    {
        void CreateBannerView(string adUnitId,
                              AdSize adSize,
                              AdPosition position);

        void LoadAd(AdRequest request);

        void ShowBannerView();

        void HideBannerView();

        void DestroyBannerView();
    }
}
