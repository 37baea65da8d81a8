/*
 * Static wrappers over the cross-scene, auto-created FlurryAnalytics singleton. Init turns on
 * debug logging and starts a session with the platform keys, and the other methods forward user
 * ids and events unchanged.
 */
using UnityEngine;
using System.Collections.Generic;

public class Manager_Flurry : MonoBehaviour
{
    public static void Init()
    {
        KHD.SingletonCrossSceneAutoCreate<KHD.FlurryAnalytics>.Instance.SetDebugLogEnabled(true);
        KHD.SingletonCrossSceneAutoCreate<KHD.FlurryAnalytics>.Instance.StartSession("FLURRY_IOS_API_KEY", "FLURRY_ANDROID_API_KEY", true);
    }
    public static void SetUserID(string userID)
    {
        KHD.SingletonCrossSceneAutoCreate<KHD.FlurryAnalytics>.Instance.SetUserId(userID);
    }

    public static void logEvent(string eventName)
    {
        KHD.SingletonCrossSceneAutoCreate<KHD.FlurryAnalytics>.Instance.LogEvent(eventName);
    }

    /// <summary>
    /// The dictionary is passed through as given. Manager_Analytics builds it with string values.
    /// </summary>
    public static void logEvent(string eventName, Dictionary<string, string> dict)
    {
        KHD.SingletonCrossSceneAutoCreate<KHD.FlurryAnalytics>.Instance.LogEventWithParameters(eventName, dict);
    }
}
