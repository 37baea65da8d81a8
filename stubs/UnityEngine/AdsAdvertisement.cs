// Stand-in for Unity Ads (UnityEngine.Advertisements): always supported and ready; Show reports a finished view to the caller's callback at once.
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult
	{
		Failed = 0,
		Skipped = 1,
		Finished = 2
	}

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback { get; set; }
	}

	public static class Advertisement
	{
		private static bool initialized;

		public static bool isSupported
		{
			get { return true; }
		}

		public static bool isInitialized
		{
			get { return initialized; }
		}

		public static void Initialize(string gameId, bool testMode)
		{
			initialized = true;
			Debug.Log("[Advertisement] Initialize " + gameId + (testMode ? " (test mode)" : ""));
		}

		public static bool IsReady(string placementId)
		{
			return true;
		}

		// The ad "plays" and the viewer watched it to the end.
		public static void Show(string placementId, ShowOptions showOptions)
		{
			Debug.Log("[Advertisement] Show " + placementId);
			if (showOptions != null && showOptions.resultCallback != null)
			{
				showOptions.resultCallback(ShowResult.Finished);
			}
		}
	}
}
