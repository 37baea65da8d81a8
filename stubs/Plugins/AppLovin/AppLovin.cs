// Stand-in for the AppLovin Unity plugin's static AppLovin class: events go as strings by UnitySendMessage ("onAppLovinEventReceived") to the listener object; a rewarded video is always ready and reports a completed view with its reward; plain interstitials never load.
/// <summary>
/// Events reach the listener before the call returns. ShowRewardedInterstitial sends
/// DISPLAYEDREWARDED, VIDEOBEGAN, VIDEOSTOPPED, REWARDAPPROVEDINFO|1|coins and HIDDENREWARDED, in
/// that order; PreloadInterstitial sends LOADINTERFAILED.
/// </summary>
public static class AppLovin
{
	const string Plugin = "AppLovin";
	const string ListenerMethod = "onAppLovinEventReceived";

	static string listenerName = string.Empty;
	static bool initialized;

	public static void SetUnityAdListener(string gameObjectName)
	{
		listenerName = gameObjectName;
	}

	public static void InitializeSdk()
	{
		initialized = true;
		PluginCallbacks.Log(Plugin, "SDK initialised");
	}

	public static void PreloadInterstitial()
	{
		Send("LOADINTERFAILED");
	}

	public static bool HasPreloadedInterstitial()
	{
		return false;
	}

	public static void ShowInterstitial()
	{
		PluginCallbacks.Log(Plugin, "no interstitial loaded, nothing shown");
	}

	public static void LoadRewardedInterstitial()
	{
		Send("LOADEDREWARDED");
	}

	public static bool IsIncentInterstitialReady()
	{
		return initialized;
	}

	public static void ShowRewardedInterstitial()
	{
		if(!initialized)
		{
			return;
		}
		PluginCallbacks.Log(Plugin, "rewarded video played to the end");
		Send("DISPLAYEDREWARDED");
		Send("VIDEOBEGAN");
		Send("VIDEOSTOPPED");
		Send("REWARDAPPROVEDINFO|1|coins");
		Send("HIDDENREWARDED");
	}

	static void Send(string eventName)
	{
		PluginCallbacks.SendToObject(Plugin, listenerName, ListenerMethod, eventName);
	}
}
