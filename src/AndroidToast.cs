using UnityEngine;

/// <summary>
/// Shows an Android toast (a short message at the bottom of the screen) through the Java bridge:
/// android.widget.Toast.makeText(activity, message, duration).show(), run on the UI thread.
/// The message also goes to the log.
/// </summary>
public static class AndroidToast
{
	/// <summary>
	/// duration is Android's Toast length: 0 LENGTH_SHORT (about 2 s), 1 LENGTH_LONG (about 3.5 s).
	/// </summary>
	public static void ShowToastNotification(string message, int duration)
	{
		Debug.Log("Toast: " + message);

		AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
		if (activity == null)
		{
			return;
		}

		activity.Call("runOnUiThread", new AndroidJavaRunnable(() =>
		{
			AndroidJavaClass toastClass = new AndroidJavaClass("android.widget.Toast");
			AndroidJavaObject toast = toastClass.CallStatic<AndroidJavaObject>("makeText", activity, message, duration);
			if (toast != null)
			{
				toast.Call("show");
			}
		}));
	}
}
