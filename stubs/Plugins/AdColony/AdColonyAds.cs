// Stand-in for the AdColony Unity SDK's AdColony.Ads and its option/ad/zone classes (the enums are in src/AdColony): every configured zone has a rewarded video ready, and showing it reports a completed view with its reward.
using System;
using System.Collections.Generic;

namespace AdColony
{
	public class UserMetadata
	{
	}

	public class AppOptions
	{
		public string UserId;
		public AdOrientationType AdOrientation = AdOrientationType.AdColonyOrientationAll;
		public UserMetadata Metadata;
	}

	public class AdOptions
	{
		public bool ShowPrePopup;
		public bool ShowPostPopup;
	}

	public class Zone
	{
		public readonly string Identifier;

		public Zone(string identifier)
		{
			Identifier = identifier;
		}
	}

	public class InterstitialAd
	{
		public readonly string ZoneId;
		public bool Expired;

		public InterstitialAd(string zoneId)
		{
			ZoneId = zoneId;
		}
	}

	/// <summary>
	/// Configure answers OnConfigurationCompleted with one zone per non-empty zone id.
	/// RequestInterstitialAd answers OnRequestInterstitial with a ready ad for a configured zone
	/// (OnRequestInterstitialFailed otherwise). ShowAd plays the video as a log line, then raises
	/// OnOpened, OnRewardGranted(zone, true, "Reward", 1) and OnClosed, in that order. Callbacks
	/// arrive before the call returns.
	/// </summary>
	public static class Ads
	{
		const string Plugin = "AdColony";
		const string RewardName = "Reward";
		const int RewardAmount = 1;

		public static event Action<List<Zone>> OnConfigurationCompleted;
		public static event Action<InterstitialAd> OnRequestInterstitial;
		public static event Action OnRequestInterstitialFailed;
		public static event Action<InterstitialAd> OnOpened;
		public static event Action<InterstitialAd> OnClosed;
		public static event Action<InterstitialAd> OnExpiring;
		public static event Action<InterstitialAd, string, AdsIAPEngagementType> OnIAPOpportunity;
		public static event Action<string, bool, string, int> OnRewardGranted;
		public static event Action<string, string> OnCustomMessageReceived;

		static readonly List<Zone> zones = new List<Zone>();

		public static void Configure(string appId, AppOptions appOptions, params string[] zoneIds)
		{
			zones.Clear();
			if(zoneIds != null)
			{
				foreach(string id in zoneIds)
				{
					if(!string.IsNullOrEmpty(id))
					{
						zones.Add(new Zone(id));
					}
				}
			}
			PluginCallbacks.Log(Plugin, "configured app " + appId + " with " + zones.Count + " zones");
			List<Zone> result = new List<Zone>(zones);
			Action<List<Zone>> handlers = OnConfigurationCompleted;
			if(handlers != null)
			{
				PluginCallbacks.Invoke(Plugin, delegate { handlers(result); });
			}
		}

		public static void RequestInterstitialAd(string zoneId, AdOptions adOptions)
		{
			if(zones.Find(z => z.Identifier == zoneId) == null)
			{
				PluginCallbacks.Log(Plugin, "zone " + zoneId + " is not configured");
				PluginCallbacks.Invoke(Plugin, OnRequestInterstitialFailed);
				return;
			}
			InterstitialAd ad = new InterstitialAd(zoneId);
			Raise(OnRequestInterstitial, ad);
		}

		public static void ShowAd(InterstitialAd ad)
		{
			if(ad == null || ad.Expired)
			{
				return;
			}
			PluginCallbacks.Log(Plugin, "video in zone " + ad.ZoneId + " played to the end");
			Raise(OnOpened, ad);
			Action<string, bool, string, int> rewardHandlers = OnRewardGranted;
			if(rewardHandlers != null)
			{
				PluginCallbacks.Invoke(Plugin, delegate { rewardHandlers(ad.ZoneId, true, RewardName, RewardAmount); });
			}
			Raise(OnClosed, ad);
		}

		static void Raise(Action<InterstitialAd> handlers, InterstitialAd ad)
		{
			if(handlers != null)
			{
				PluginCallbacks.Invoke(Plugin, delegate { handlers(ad); });
			}
		}
	}
}
