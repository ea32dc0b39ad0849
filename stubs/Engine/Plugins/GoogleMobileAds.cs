// Stands in for the Google Mobile Ads classes src/ uses but lacks (src/GoogleMobileAds holds the rest): no ad
// ever loads here, so every LoadAd reports AdFailedToLoad through the listener; nothing is ever shown.
using System;
using GoogleMobileAds.Api;
using GoogleMobileAds.Common;

namespace GoogleMobileAds.Common
{
	internal interface IAdListener
	{
		void FireAdFailedToLoad(string message);
	}
}

namespace GoogleMobileAds.Api
{
	public class AdSize { public static readonly AdSize SmartBanner = new AdSize(); }

	public class AdRequest
	{
		public class Builder { public AdRequest Build() { return new AdRequest(); } }
	}

	public class BannerView : IAdListener
	{
		IGoogleMobileAdsBannerClient client;
		/// <summary>
		/// None of these events is ever raised in this stub, since no ad loads or shows; the real
		/// SDK raises them as an ad loads, opens and closes.
		/// </summary>
		public event EventHandler<EventArgs> AdLoaded, AdOpened, AdClosing, AdClosed, AdLeftApplication;
		public event EventHandler<AdFailedToLoadEventArgs> AdFailedToLoad;

		public BannerView(string adUnitId, AdSize adSize, AdPosition position)
		{
			client = GoogleMobileAdsClientFactory.GetGoogleMobileAdsBannerClient(this);
			client.CreateBannerView(adUnitId, adSize, position);
		}
		public void LoadAd(AdRequest request) { client.LoadAd(request); }
		public void Show() { client.ShowBannerView(); }
		public void Hide() { client.HideBannerView(); }
		public void Destroy() { client.DestroyBannerView(); }
		void IAdListener.FireAdFailedToLoad(string message)
		{
			if (AdFailedToLoad != null) AdFailedToLoad(this, new AdFailedToLoadEventArgs { Message = message });
		}
	}

	public class InterstitialAd : IAdListener
	{
		IGoogleMobileAdsInterstitialClient client;
		public event EventHandler<EventArgs> AdLoaded, AdOpened, AdClosing, AdClosed, AdLeftApplication;
		public event EventHandler<AdFailedToLoadEventArgs> AdFailedToLoad;

		public InterstitialAd(string adUnitId)
		{
			client = GoogleMobileAdsClientFactory.GetGoogleMobileAdsInterstitialClient(this);
			client.CreateInterstitialAd(adUnitId);
		}
		public void LoadAd(AdRequest request) { client.LoadAd(request); }
		public bool IsLoaded() { return client.IsLoaded(); }
		public void Show() { client.ShowInterstitial(); }
		public void Destroy() { client.DestroyInterstitial(); }
		void IAdListener.FireAdFailedToLoad(string message)
		{
			if (AdFailedToLoad != null) AdFailedToLoad(this, new AdFailedToLoadEventArgs { Message = message });
		}
	}
}

namespace GoogleMobileAds.Android
{
	// No ad network is reachable here: a load always fails with "No fill" and there is never an ad to show.
	class AndroidBannerClient : IGoogleMobileAdsBannerClient
	{
		IAdListener listener;
		public AndroidBannerClient(IAdListener listener) { this.listener = listener; }
		public void CreateBannerView(string adUnitId, AdSize adSize, AdPosition position) { }
		/// <summary>
		/// The failure is raised synchronously, before LoadAd returns, whereas the real SDK reports
		/// the result later, once its network request ends.
		/// </summary>
		public void LoadAd(AdRequest request) { listener.FireAdFailedToLoad("No fill"); }
		public void ShowBannerView() { }
		public void HideBannerView() { }
		public void DestroyBannerView() { }
	}

	class AndroidInterstitialClient : IGoogleMobileAdsInterstitialClient
	{
		IAdListener listener;
		public AndroidInterstitialClient(IAdListener listener) { this.listener = listener; }
		public void CreateInterstitialAd(string adUnitId) { }
		public void LoadAd(AdRequest request) { listener.FireAdFailedToLoad("No fill"); }
		public bool IsLoaded() { return false; }
		public void ShowInterstitial() { }
		public void DestroyInterstitial() { }
	}
}
