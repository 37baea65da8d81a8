// Stand-in for Stan's Assets Ultimate Mobile game services (UM_GameServiceManager with this project's *PWB additions, UM_Leaderboard, UM_Achievement, UM_NotificationController, UM results) and PlatformWarpper: one local player signs in; scores, achievements and notifications are kept in memory; each platform screen is a log line.
using System;
using System.Collections.Generic;
using System.Text;
using SA.Common.Pattern;

public enum UM_ConnectionState
{
	UNDEFINED,
	CONNECTED,
	DISCONNECTED,
}

/// <summary>
/// Platform codes for the UM_GameServiceManager *PWB calls.
/// </summary>
public static class PlatformWarpper
{
	/// <summary>
	/// Google Play Games: scores and achievements go by the Android ids, and the achievement rate is
	/// an increment. Any other code goes by the iOS ids, with the rate as the total progress.
	/// </summary>
	public const int _GOOGLE = 2;
}

public class GP_Player
{
	public readonly string hiResImageUrl;

	public GP_Player(string hiResImageUrl)
	{
		this.hiResImageUrl = hiResImageUrl;
	}
}

public class UM_PlayerTemplate
{
	public readonly string PlayerId;
	public readonly string Name;
	public readonly GP_Player GooglePlayPlayer;

	public UM_PlayerTemplate(string playerId, string name, GP_Player googlePlayPlayer)
	{
		PlayerId = playerId;
		Name = name;
		GooglePlayPlayer = googlePlayPlayer;
	}
}

/// <summary>
/// Names one leaderboard by its id on each platform.
/// </summary>
public class UM_Leaderboard
{
	public string AndroidId = string.Empty;
	public string IOSId = string.Empty;
	public string AmazonId = string.Empty;
}

/// <summary>
/// Names one achievement by its id on each platform; an incremental one has Steps steps.
/// </summary>
public class UM_Achievement
{
	public string AndroidId = string.Empty;
	public string IOSId = string.Empty;
	public string AmazonId = string.Empty;
	public bool IsIncremental;
	public int Steps;
}

public class UM_BaseResult
{
	public bool IsSucceeded;
}

public class UM_BillingConnectionResult
{
	public bool isSuccess;
	public string message = string.Empty;
}

/// <summary>
/// Connect signs in the one local player ("local-player", named "Player", no picture) and raises
/// OnPlayerConnected; Disconnect signs out and raises OnPlayerDisconnected. Scores keep each
/// leaderboard's best; achievement progress runs from 0 to 1 and unlocks at 1. Nothing is kept
/// between runs.
/// </summary>
public class UM_GameServiceManager : NonMonoSingleton<UM_GameServiceManager>
{
	const string Plugin = "Ultimate Mobile";
	public const string LocalPlayerId = "local-player";
	public const string LocalPlayerName = "Player";

	public static event Action OnPlayerConnected;
	public static event Action OnPlayerDisconnected;

	UM_ConnectionState connectionState = UM_ConnectionState.UNDEFINED;
	UM_PlayerTemplate player;
	readonly Dictionary<string, long> bestScores = new Dictionary<string, long>();
	readonly Dictionary<string, float> achievementProgress = new Dictionary<string, float>();

	public UM_ConnectionState ConnectionSate
	{
		get { return connectionState; }
	}

	/// <summary>
	/// Null while nobody is signed in.
	/// </summary>
	public UM_PlayerTemplate Player
	{
		get { return player; }
	}

	public void Connect()
	{
		if(connectionState == UM_ConnectionState.CONNECTED)
		{
			return;
		}
		player = new UM_PlayerTemplate(LocalPlayerId, LocalPlayerName, new GP_Player(string.Empty));
		connectionState = UM_ConnectionState.CONNECTED;
		PluginCallbacks.Log(Plugin, "signed in " + LocalPlayerId + " (" + LocalPlayerName + ")");
		PluginCallbacks.Invoke(Plugin, OnPlayerConnected);
	}

	public void Disconnect()
	{
		if(connectionState != UM_ConnectionState.CONNECTED)
		{
			return;
		}
		player = null;
		connectionState = UM_ConnectionState.DISCONNECTED;
		PluginCallbacks.Log(Plugin, "signed out");
		PluginCallbacks.Invoke(Plugin, OnPlayerDisconnected);
	}

	public void ShowLeaderBoardsUI()
	{
		StringBuilder text = new StringBuilder("leaderboards screen:");
		if(bestScores.Count == 0)
		{
			text.Append(" no scores");
		}
		foreach(KeyValuePair<string, long> entry in bestScores)
		{
			text.Append(" ").Append(entry.Key).Append("=").Append(entry.Value);
		}
		PluginCallbacks.Log(Plugin, text.ToString());
	}

	public void ShowAchievementsUI()
	{
		StringBuilder text = new StringBuilder("achievements screen:");
		if(achievementProgress.Count == 0)
		{
			text.Append(" none");
		}
		foreach(KeyValuePair<string, float> entry in achievementProgress)
		{
			text.Append(" ").Append(entry.Key).Append("=").Append(Percent(entry.Value));
		}
		PluginCallbacks.Log(Plugin, text.ToString());
	}

	public void SubmitScorePWB(int platform, UM_Leaderboard leaderboard, long score)
	{
		string id = leaderboard == null ? null : (platform == PlatformWarpper._GOOGLE ? leaderboard.AndroidId : leaderboard.IOSId);
		if(!IsReady("score", id))
		{
			return;
		}
		long best;
		if(!bestScores.TryGetValue(id, out best) || score > best)
		{
			bestScores[id] = score;
		}
		PluginCallbacks.Log(Plugin, "score " + score + " submitted to " + id + " (best " + bestScores[id] + ")");
	}

	public void IncrementAchievementPWB(int platform, UM_Achievement achievement, float rate)
	{
		bool google = platform == PlatformWarpper._GOOGLE;
		string id = achievement == null ? null : (google ? achievement.AndroidId : achievement.IOSId);
		if(!IsReady("achievement", id))
		{
			return;
		}
		float progress;
		achievementProgress.TryGetValue(id, out progress);
		float updated = google ? progress + rate : Math.Max(progress, rate);
		updated = Math.Max(0f, Math.Min(1f, updated));
		achievementProgress[id] = updated;

		string steps = achievement.IsIncremental && achievement.Steps > 0
			? " (" + (int)Math.Round(updated * achievement.Steps) + "/" + achievement.Steps + " steps)"
			: string.Empty;
		PluginCallbacks.Log(Plugin, "achievement " + id + " at " + Percent(updated) + steps + (updated >= 1f ? ", unlocked" : string.Empty));
	}

	public void ResetAchievements()
	{
		achievementProgress.Clear();
		PluginCallbacks.Log(Plugin, "achievements reset");
	}

	bool IsReady(string what, string id)
	{
		if(connectionState != UM_ConnectionState.CONNECTED)
		{
			PluginCallbacks.Log(Plugin, what + " ignored: nobody is signed in");
			return false;
		}
		if(string.IsNullOrEmpty(id))
		{
			PluginCallbacks.Log(Plugin, what + " ignored: no id for this platform");
			return false;
		}
		return true;
	}

	static string Percent(float progress)
	{
		return ((int)Math.Round(progress * 100f)).ToString() + "%";
	}
}

/// <summary>
/// Local notifications are kept in a list and logged; none is ever delivered.
/// </summary>
public class UM_NotificationController : NonMonoSingleton<UM_NotificationController>
{
	const string Plugin = "Ultimate Mobile";

	int lastId;
	readonly List<int> scheduled = new List<int>();

	/// <summary>
	/// Returns the new notification's id.
	/// </summary>
	public int ScheduleLocalNotification(string title, string message, int seconds)
	{
		lastId++;
		scheduled.Add(lastId);
		PluginCallbacks.Log(Plugin, "notification " + lastId + " in " + seconds + " s: " + title + " / " + message);
		return lastId;
	}

	public void CancelAllLocalNotifications()
	{
		PluginCallbacks.Log(Plugin, "cancelled " + scheduled.Count + " notifications");
		scheduled.Clear();
	}
}
