// Stand-in for the KHD Flurry Analytics Unity plugin (KHD.FlurryAnalytics and its SingletonCrossSceneAutoCreate base): sessions, user id and events are logged.
using System.Collections.Generic;
using System.Text;

namespace KHD
{
	/// <summary>
	/// One instance of T, made on first use and kept for the whole run.
	/// </summary>
	public abstract class SingletonCrossSceneAutoCreate<T> where T : SingletonCrossSceneAutoCreate<T>, new()
	{
		static T instance;

		public static T Instance
		{
			get
			{
				if(instance == null)
				{
					instance = new T();
				}
				return instance;
			}
		}
	}

	public class FlurryAnalytics : SingletonCrossSceneAutoCreate<FlurryAnalytics>
	{
		const string Plugin = "Flurry";

		bool debugLog;

		public void SetDebugLogEnabled(bool enabled)
		{
			debugLog = enabled;
		}

		public void StartSession(string iosApiKey, string androidApiKey, bool sendCrashReports)
		{
			PluginCallbacks.Log(Plugin, "session started" + (debugLog ? " (debug log on)" : string.Empty));
		}

		public void SetUserId(string userId)
		{
			PluginCallbacks.Log(Plugin, "user id " + userId);
		}

		public void LogEvent(string eventName)
		{
			PluginCallbacks.Log(Plugin, "event " + eventName);
		}

		public void LogEventWithParameters(string eventName, Dictionary<string, string> parameters)
		{
			StringBuilder text = new StringBuilder("event " + eventName);
			if(parameters != null)
			{
				foreach(KeyValuePair<string, string> entry in parameters)
				{
					text.Append(" ").Append(entry.Key).Append("=").Append(entry.Value);
				}
			}
			PluginCallbacks.Log(Plugin, text.ToString());
		}
	}
}
