/*
 * Sends user ids and custom events to three analytics backends at once: TapJoy, Unity Analytics
 * and Flurry. The event overload with TrackData builds two dictionaries from the same pairs. One
 * keeps object values for Unity Analytics; the other holds the values' ToString text for Flurry.
 * TapJoy receives only the event name.
 */
using UnityEngine;
using System.Collections.Generic;

public class Manager_Analytics : MonoBehaviour
{
    public static void SetUserInfo(string userID)
    {
        Manager_TapJoy.SetUserID(userID);
        Manager_UnityAnalytics.SetUserID(userID);
        Manager_Flurry.SetUserID(userID);
    }

    public static void CustomEvent(string eventName)
    {
        Manager_UnityAnalytics.CustomEvent(eventName);
        Manager_TapJoy.TrackEvent(eventName);
        Manager_Flurry.logEvent(eventName);
    }

    /// <summary>
    /// A null trackDatas array yields empty dictionaries. A repeated Name throws ArgumentException
    /// from Add, and a null Value throws when ToString is called on it.
    /// </summary>
    public static void CustomEvent(string eventName, params TrackData[] trackDatas)
    {
        Dictionary<string, object> dict1 = new Dictionary<string, object>();
        Dictionary<string, string> dict2 = new Dictionary<string, string>();
        if(trackDatas != null)
        {
            for(int i=0; i<trackDatas.Length; i++)
            {
                dict1.Add(trackDatas[i].Name, trackDatas[i].Value);
                dict2.Add(trackDatas[i].Name, trackDatas[i].Value.ToString());
            }
        }
        Manager_UnityAnalytics.CustomEvent(eventName, dict1);
        Manager_TapJoy.TrackEvent(eventName);
        Manager_Flurry.logEvent(eventName, dict2);
    }
}

public struct TrackData
{
    public string Name;
    public object Value;
    public TrackData(string N, object V)
    {
        Name = N;
        Value = V;
    }
}
