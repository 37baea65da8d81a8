using UnityEngine;
using System;
using GoogleMobileAds;
using GoogleMobileAds.Api;

/// <summary>
/// Wraps one AdMob interstitial that is reloaded after each close and shown at most once every 300
/// seconds.
/// </summary>
public class Manager_AdMob : MonoBehaviour
{
    private InterstitialAd interstitial;
    private AdRequest adRequest;
    public float LastShowTime = 0;

    private static Manager_AdMob s_Instance = null;
    public static Manager_AdMob instance
    {
        get
        {
            if(s_Instance == null)
            {
                s_Instance = FindObjectOfType(typeof(Manager_AdMob)) as Manager_AdMob;
            }
            return s_Instance;
        }
    }

    public void Init()
    {
        // The guard stops a second Init from creating another ad and adding its handlers again.
        if(interstitial == null)
        {
            string adUnitId = "ADMOB_INTERSTITIAL_AD_UNIT_ID";

            interstitial = new InterstitialAd(adUnitId);
            interstitial.OnAdLoaded += HandleInterstitialLoaded;
            interstitial.OnAdFailedToLoad += HandleInterstitialFailedToLoad;
            interstitial.OnAdOpening += HandleInterstitialOpened;
            interstitial.OnAdClosed += HandleInterstitialClosed;
            interstitial.OnAdLeavingApplication += HandleInterstitialLeftApplication;
            adRequest = new AdRequest.Builder().Build();
            RequestInterstitial();
        }
    }

    private void RequestInterstitial()
    {
        interstitial.LoadAd(adRequest);
    }

    private void Show()
    {
        if(interstitial.IsLoaded())
        {
            interstitial.Show();
        }
    }

    public void HandleInterstitialLoaded(object sender, EventArgs args)
    {
    }

    public void HandleInterstitialFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
    }

    public void HandleInterstitialOpened(object sender, EventArgs args)
    {
    }

    public void HandleInterstitialClosed(object sender, EventArgs args)
    {
        // Loads the next interstitial as soon as one closes.
        RequestInterstitial();
    }

    public void HandleInterstitialLeftApplication(object sender, EventArgs args)
    {
    }

    /// <summary>
    /// Force skips only the 300-second gap; the other conditions still apply.
    /// </summary>
    public void ShowInterstitial(bool Force= false)
    {
        if(!GameData.OnSuccessLoad.get()) return;
        // No ads are shown early in the game, at episode 0 or below and stage 4 or below.
        if(GameData.user.NextEpisode.get() <= 0 && GameData.user.NextStage.get() <= 4) return;
        // No ads are shown to players with any in-app purchase.
        if(GameData.iapdata.GetTotalCount() > 0) return;

        if(interstitial.IsLoaded())
        {
            // Time.time counts seconds since startup. With LastShowTime at 100, the next show is
            // allowed at 400 or later.
            if(Time.time - LastShowTime >= 300 || Force)
            {
                ResetTime();
                Show();
            }
        }
        else
        {
            // A call made while no ad is loaded only starts a load; nothing is shown on that call.
            RequestInterstitial();
        }
    }

    public void ResetTime()
    {
        LastShowTime = Time.time;
    }
}
