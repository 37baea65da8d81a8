/*
 * Wraps the AdColony SDK to load and show rewarded videos. Init picks app and zone ids from the
 * publisher and market, attaches SDK event handlers, then calls Configure. Once configuration
 * reports zones, an ad is requested from the V4VC zone. A successful load stores the ad and raises
 * IsAdAvailable; opening, failing, expiring or closing clears it, and closing requests the next
 * ad. ShowVideo records the pending reward type in RewardType, and the reward callback passes it
 * to Manager_Billing before resetting it to -1.
 */
using UnityEngine;
using System.Collections.Generic;

public class Manager_AdColony : MonoBehaviour
{
    /// <summary>
    /// These ids are filled only in Init's default branch for Google, OneStore or Apple markets.
    /// For the FenvaNia and MELVIFEN publishers, or any other market, they keep their initial
    /// values and are passed to Configure as they are.
    /// </summary>
    private string appId = "";
    private string zoneId_Interstitial = "";
    private string zoneId_V4VC = "";

    private bool IsAdInitialized = false;
    /// <summary>
    /// IsAdAvailable is raised only by a successful interstitial request. Open, fail, expire and
    /// close events lower it, and IsThereAvailableVideo returns it unchanged.
    /// </summary>
    private bool IsAdAvailable = false;

    private AdColony.InterstitialAd Ad = null;

    /// <summary>
    /// Reward type waiting for the grant callback. Values of 0 or more mean a reward is pending; -1
    /// means none. ShowVideo sets it, and OnRewardGranted resets it.
    /// </summary>
    public SInt RewardType = new SInt();

    private static Manager_AdColony s_Instance = null;
    /// <summary>
    /// Finds the scene object on first access and caches it. It returns null when no
    /// Manager_AdColony exists in the scene, and keeps searching on later calls until one is found.
    /// OnApplicationQuit clears the cache.
    /// </summary>
    public static Manager_AdColony instance
    {
        get
        {
            if(s_Instance == null)
            {
                s_Instance = FindObjectOfType(typeof(Manager_AdColony)) as Manager_AdColony;
            }
            return s_Instance;
        }
    }
    void OnApplicationQuit()
    {
        s_Instance = null;
    }

    /// <summary>
    /// Handlers are attached before Configure runs, so they are in place when the SDK starts
    /// raising events. Each handler swallows its own exceptions, so a failure in one never reaches
    /// the SDK.
    /// </summary>
    public void Init()
    {
        switch(AManager.instance.publisherType)
        {
            case PublisherType.FenvaNia:   break;
            case PublisherType.MELVIFEN:          break;
            default:
                if(AManager.instance.marketType == MarketType.Google ||
                   AManager.instance.marketType == MarketType.OneStore)
                {
                    appId = "ADCOLONY_ANDROID_APP_ID";
                    zoneId_Interstitial = "ADCOLONY_ANDROID_INTERSTITIAL_ZONE_ID";
                    zoneId_V4VC = "ADCOLONY_ANDROID_V4VC_ZONE_ID";
                }
                else if(AManager.instance.marketType == MarketType.Apple)
                {
                    appId = "ADCOLONY_IOS_APP_ID";
                    zoneId_Interstitial = "ADCOLONY_IOS_INTERSTITIAL_ZONE_ID";
                    zoneId_V4VC = "ADCOLONY_IOS_V4VC_ZONE_ID";
                }
                break;
        }

        // If attaching the handlers throws, the exception is dropped and configuration still
        // continues below.
        try
        {
            AdColony.Ads.OnConfigurationCompleted += (List<AdColony.Zone> zones_) =>
            {
                try
                {
                    Debug.Log("Thunder AdColony.Ads.OnConfigurationCompleted called");
                    // An empty or null zone list returns early, so no ad is requested and
                    // availability stays false.
                    if(zones_ == null || zones_.Count <= 0) return;
                    IsAdInitialized = true;
                    // Requests go to the V4VC zone only, here and after a close. The interstitial
                    // zone is configured below but never requested.
                    RequestAd(zoneId_V4VC);
                }
                catch{}
            };

            AdColony.Ads.OnRequestInterstitial += (AdColony.InterstitialAd ad_) =>
            {
                try
                {
                    Debug.Log("Thunder AdColony.Ads.OnRequestInterstitial called");
                    // Keeps the loaded ad object, because ShowVideo can only show an ad that was
                    // stored here.
                    Ad = ad_;
                    IsAdAvailable = true;
                }
                catch{}
            };

            AdColony.Ads.OnRequestInterstitialFailed += () =>
            {
                try
                {
                    Debug.Log("Thunder AdColony.Ads.OnRequestInterstitialFailed called");
                    Ad = null;
                    IsAdAvailable = false;
                }
                catch{}
            };

            AdColony.Ads.OnOpened += (AdColony.InterstitialAd ad_) =>
            {
                try
                {
                    Debug.Log("Thunder AdColony.Ads.OnOpened called");
                    IsAdAvailable = false;
                }
                catch{}
            };

            AdColony.Ads.OnClosed += (AdColony.InterstitialAd ad_) =>
            {
                try
                {
                    Debug.Log("Thunder AdColony.Ads.OnClosed called, expired: " + ad_.Expired);
                    Ad = null;
                    IsAdAvailable = false;
                    // Asks for the next ad right after the current one closes, so a new video can
                    // be loading before the player asks again.
                    RequestAd(zoneId_V4VC);
                }
                catch{}
            };

            AdColony.Ads.OnExpiring += (AdColony.InterstitialAd ad_) =>
            {
                try
                {
                    Debug.Log("Thunder AdColony.Ads.OnExpiring called");
                    Ad = null;
                    IsAdAvailable = false;
                }
                catch{}
            };

            AdColony.Ads.OnIAPOpportunity += (AdColony.InterstitialAd ad_, string iapProductId_, AdColony.AdsIAPEngagementType engagement_) => 
            {
            };

            AdColony.Ads.OnRewardGranted += (string zoneId, bool success, string name, int amount) =>
            {
                try
                {
                    Debug.Log(string.Format("Thunder AdColony.Ads.OnRewardGranted called\n" +
                                            "\tzoneId: {0}\n" +
                                            "\tsuccess: {1}\n" +
                                            "\tname: {2}\n" +
                                            "\tamount: {3}", 
                                            zoneId, success, name, amount));

                    // Passes the reward on only when all four conditions hold. Example: after
                    // ShowVideo(2), a callback with success true and amount 1 calls OnADSuccess
                    // with (ADRewardType)2. The reset below then sets RewardType to -1, so a
                    // repeated callback forwards nothing.
                    if(Manager_Billing.Instance != null &&
                       success && amount > 0 && RewardType.get() >= 0)
                    {
                        Manager_Billing.Instance.OnADSuccess(ADType.Video, "adcolony", (ADRewardType)RewardType.get());
                    }
                    // Resets even when the reward was not forwarded, so a pending type never
                    // carries over to the next ad.
                    RewardType.set(-1);
                }
                catch{}
            };

            AdColony.Ads.OnCustomMessageReceived += (string type, string message) =>
            {
            };
        }
        catch{}

        Debug.Log("**** Configure ADC SDK ****");
        AdColony.AppOptions options = new AdColony.AppOptions();
        options.UserId = GameData.user.UserID.get();
        // A null or empty user id is replaced with "-" before being handed to the SDK.
        if(string.IsNullOrEmpty(options.UserId)) options.UserId = "-";
        options.AdOrientation = AdColony.AdOrientationType.AdColonyOrientationLandscape;

        var userMetadata = new AdColony.UserMetadata();

        options.Metadata = userMetadata;
        // Both zones are registered with the SDK even though requests only use the V4VC zone.
        string[] zoneIds = new string[2] {zoneId_Interstitial, zoneId_V4VC};
        AdColony.Ads.Configure(appId, options, zoneIds);
    }

    private void RequestAd(string zoneId)
    {
        Debug.Log("**** Request Ad ****");
        AdColony.AdOptions options = new AdColony.AdOptions();
        options.ShowPrePopup = false;
        options.ShowPostPopup = false;
        AdColony.Ads.RequestInterstitialAd(zoneId, options);
    }

    /// <summary>
    /// The reward type argument is ignored; only the loaded-ad flag decides the answer.
    /// </summary>
    public bool IsThereAvailableVideo(ADRewardType TmpADRewardType)
    {
        return IsAdAvailable;
    }

    /// <summary>
    /// With no stored ad, nothing happens: RewardType and BlockExit stay as they were. Otherwise
    /// the reward type is recorded before the ad starts, so the grant callback can read it.
    /// </summary>
    public void ShowVideo(int TmpRewardType)
    {
        if(Ad != null)
        {
            RewardType.set(TmpRewardType);
            AManager.instance.BlockExit++;
            AdColony.Ads.ShowAd(Ad);
        }
    }
}
