/*
 * Wraps the AppLovin plugin for interstitials and rewarded videos. Init registers this object's
 * name as the listener, so event strings arrive at onAppLovinEventReceived. That method preloads
 * again after an ad is hidden and handles reward approval. ShowVideo stores the pending reward
 * type; an approved reward with a positive amount passes that type to Manager_Billing, and
 * RewardType is then reset to -1.
 */
using UnityEngine;

public class Manager_AppLovin : MonoBehaviour
{
    private static Manager_AppLovin s_Instance = null;
    public static Manager_AppLovin instance
    {
        get
        {
            if(s_Instance == null)
            {
                s_Instance = FindObjectOfType(typeof(Manager_AppLovin)) as Manager_AppLovin;
            }
            return s_Instance;
        }
    }
    void OnApplicationQuit()
    {
        s_Instance = null;
    }

    public SInt RewardType;

    public void Init()
    {
        AppLovin.SetUnityAdListener(gameObject.name);
        AppLovin.InitializeSdk();
    }

    public void PreloadInterstitial()
    {
        AppLovin.PreloadInterstitial();
    }

    public void ShowInterstitial()
    {
        if(AppLovin.HasPreloadedInterstitial())
        {
            AppLovin.ShowInterstitial();
        }
    }

    public void LoadRewardedInterstitial()
    {
        AppLovin.LoadRewardedInterstitial();
    }

    public void ShowRewardedInterstitial()
    {
        if(AppLovin.IsIncentInterstitialReady())
        {
            AppLovin.ShowRewardedInterstitial();
        }
    }

    /// <summary>
    /// Checks event strings with substring tests in a fixed order, and the first test that matches
    /// wins. Branches for the displayed, loaded and failed events are deliberately empty and do
    /// nothing.
    /// </summary>
    private void onAppLovinEventReceived(string ev)
    {
        if(ev.Contains("DISPLAYEDINTER"))
        {
        }
        else if(ev.Contains("HIDDENINTER"))
        {
            AppLovin.PreloadInterstitial();
        }
        else if(ev.Contains("LOADEDINTER") || string.Equals(ev, "LOADINTERFAILED"))
        {
        }
        else if(ev.Contains("REWARDAPPROVEDINFO"))
        {
            try
            {
                // Reads the amount from the second '|' field. For example, an event whose text
                // after the first '|' is 10 gives 10.0, which passes the amount check. A missing
                // field or an unparsable number throws; the catch drops the error, and the reset
                // below still runs.
                string[] split = ev.Split(new char[] {'|'});
                double amount = double.Parse(split[1]);

                if(Manager_Billing.Instance != null &&
                   amount > 0 && RewardType.get() >= 0)
                {
                    Manager_Billing.Instance.OnADSuccess(ADType.Video, "applovin", (ADRewardType)RewardType.get());
                }
            }
            catch{}
            RewardType.set(-1);
        }
        else if(ev.Contains("LOADEDREWARDED") || ev.Contains("LOADREWARDEDFAILED"))
        {
        }
        else if(ev.Contains("HIDDENREWARDED"))
        {
            // Starts loading the next rewarded video once the current one is hidden.
            LoadRewardedInterstitial();
        }
    }

    /// <summary>
    /// Always returns false on OneStore, whatever the plugin reports. The reward type argument is
    /// not used.
    /// </summary>
    public bool IsThereAvailableVideo(ADRewardType TmpADRewardType)
    {
        bool result = false;
        if(AManager.instance.marketType != MarketType.OneStore)
        {
            if(AppLovin.IsIncentInterstitialReady())
            {
                result = true;
            }
        }
        return result;
    }

    /// <summary>
    /// Records the pending reward type and increments BlockExit before asking the plugin to show a
    /// video. ShowRewardedInterstitial shows nothing unless a rewarded video is ready.
    /// </summary>
    public void ShowVideo(int TmpRewardType)
    {
        RewardType.set(TmpRewardType);
        AManager.instance.BlockExit++;
        ShowRewardedInterstitial();
    }
}
