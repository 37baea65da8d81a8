// Stand-in for the Google Mobile Ads Unity plugin (GoogleMobileAds.Api: InterstitialAd, AdRequest and its Builder, AdFailedToLoadEventArgs): there is no ad inventory, so every load fails with "No fill" and nothing is ever shown.
using System;

namespace GoogleMobileAds.Api
{
	public class AdRequest
	{
		AdRequest()
		{
		}

		public class Builder
		{
			public AdRequest Build()
			{
				return new AdRequest();
			}
		}
	}

	public class AdFailedToLoadEventArgs : EventArgs
	{
		public string Message { get; set; }
	}

	/// <summary>
	/// LoadAd answers OnAdFailedToLoad before it returns; IsLoaded stays false, and Show does
	/// nothing.
	/// </summary>
	public class InterstitialAd
	{
		const string Plugin = "Google Mobile Ads";

		readonly string adUnitId;

		public event EventHandler<EventArgs> OnAdLoaded;
		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
		public event EventHandler<EventArgs> OnAdOpening;
		public event EventHandler<EventArgs> OnAdClosed;
		public event EventHandler<EventArgs> OnAdLeavingApplication;

		public InterstitialAd(string adUnitId)
		{
			this.adUnitId = adUnitId;
		}

		public void LoadAd(AdRequest request)
		{
			PluginCallbacks.Log(Plugin, "interstitial " + adUnitId + ": no fill");
			EventHandler<AdFailedToLoadEventArgs> handlers = OnAdFailedToLoad;
			if(handlers != null)
			{
				AdFailedToLoadEventArgs args = new AdFailedToLoadEventArgs();
				args.Message = "No fill";
				PluginCallbacks.Invoke(Plugin, delegate { handlers(this, args); });
			}
		}

		public bool IsLoaded()
		{
			return false;
		}

		public void Show()
		{
			PluginCallbacks.Log(Plugin, "interstitial " + adUnitId + ": nothing loaded, nothing shown");
		}
	}
}
