// Stand-in for the Facebook SDK for Unity (Facebook.Unity: FB, FB.Mobile, IResult, IAppLinkResult, HttpMethod, the delegates): Init calls back, LogIn signs in the one local player ("local-player", "Player"), Graph calls answer with small valid results, the invite dialog sends to the friends a test names (none by default); nothing leaves the machine.
using System.Collections.Generic;

namespace Facebook.Unity
{
	public delegate void InitDelegate();
	public delegate void HideUnityDelegate(bool isUnityShown);
	public delegate void FacebookDelegate<T>(T result) where T : IResult;

	public enum HttpMethod
	{
		GET,
		POST,
		DELETE,
	}

	public interface IResult
	{
		string Error { get; }
		bool Cancelled { get; }
		string RawResult { get; }
	}

	public interface IAppLinkResult : IResult
	{
		string Url { get; }
	}

	internal class StandInResult : IAppLinkResult
	{
		public string Error { get; private set; }
		public bool Cancelled { get; private set; }
		public string RawResult { get; private set; }
		public string Url { get; private set; }

		StandInResult(string rawResult, string error, bool cancelled)
		{
			RawResult = rawResult;
			Error = error;
			Cancelled = cancelled;
			Url = string.Empty;
		}

		public static StandInResult Success(string rawResult) { return new StandInResult(rawResult, null, false); }
		public static StandInResult Failure(string error) { return new StandInResult(string.Empty, error, false); }
		public static StandInResult Cancel() { return new StandInResult("{\"cancelled\":true}", null, true); }
	}

	/// <summary>
	/// Callbacks arrive before the call returns. Nobody is logged in until LogInWithReadPermissions
	/// (which grants what it asks for), and the login is not kept between runs. Graph paths:
	/// "/me..." gives the local player's id and name, "/me/friends" the friends in TestFriends (none
	/// by default), anything else "{}"; a Graph call while logged out fails. An app request (invite
	/// dialog) is sent to the friends in TestInvitees; with none (the default) it is answered as
	/// cancelled, since no dialog is shown.
	/// </summary>
	public static class FB
	{
		const string Plugin = "Facebook";
		public const string LocalUserId = "local-player";
		public const string LocalUserName = "Player";

		// Tests only: the ids the player picks in the invite dialog, and the friends (ids, also their names) the player has.
		public static List<string> TestInvitees = new List<string>();
		public static List<string> TestFriends = new List<string>();

		static bool initialized;
		static bool loggedIn;

		public static bool IsInitialized
		{
			get { return initialized; }
		}

		public static bool IsLoggedIn
		{
			get { return loggedIn; }
		}

		public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity = null, string authResponse = null)
		{
			initialized = true;
			PluginCallbacks.Log(Plugin, "initialised");
			if(onInitComplete != null)
			{
				PluginCallbacks.Invoke(Plugin, delegate { onInitComplete(); });
			}
		}

		public static void ActivateApp()
		{
			PluginCallbacks.Log(Plugin, "app activated");
		}

		public static void LogPurchase(float logPurchase, string currency = null, Dictionary<string, object> parameters = null)
		{
			PluginCallbacks.Log(Plugin, "purchase logged: " + logPurchase + " " + currency);
		}

		public static void GetAppLink(FacebookDelegate<IAppLinkResult> callback)
		{
			Answer(callback, StandInResult.Success("{}"));
		}

		public static void LogInWithReadPermissions(IEnumerable<string> permissions = null, FacebookDelegate<IResult> callback = null)
		{
			if(!initialized)
			{
				Answer(callback, StandInResult.Failure("Facebook is not initialised."));
				return;
			}
			loggedIn = true;
			List<string> granted = permissions != null ? new List<string>(permissions) : new List<string>();
			string raw = "{\"user_id\":\"" + LocalUserId + "\",\"access_token\":\"STANDIN-FB-TOKEN\",\"granted_permissions\":[" +
				(granted.Count > 0 ? "\"" + string.Join("\",\"", granted.ToArray()) + "\"" : string.Empty) +
				"],\"declined_permissions\":[]}";
			PluginCallbacks.Log(Plugin, "logged in " + LocalUserId);
			Answer(callback, StandInResult.Success(raw));
		}

		public static void API(string query, HttpMethod method, FacebookDelegate<IResult> callback = null, IDictionary<string, string> formData = null)
		{
			if(!loggedIn)
			{
				Answer(callback, StandInResult.Failure("No user is logged in."));
				return;
			}
			string path = query ?? string.Empty;
			int question = path.IndexOf('?');
			if(question >= 0)
			{
				path = path.Substring(0, question);
			}
			path = path.TrimEnd('/');

			string raw;
			if(path == "/me" || path == "me")
			{
				raw = "{\"id\":\"" + LocalUserId + "\",\"name\":\"" + LocalUserName + "\"}";
			}
			else if(path == "/me/friends" || path == "me/friends")
			{
				List<string> friends = new List<string>();
				foreach(string id in TestFriends)
				{
					friends.Add("{\"id\":\"" + id + "\",\"name\":\"" + id + "\"}");
				}
				raw = "{\"data\":[" + string.Join(",", friends.ToArray()) + "],\"summary\":{\"total_count\":" + friends.Count + "}}";
			}
			else
			{
				raw = "{}";
			}
			PluginCallbacks.Log(Plugin, method + " " + query + " -> " + raw);
			Answer(callback, StandInResult.Success(raw));
		}

		public static void AppRequest(string message, IEnumerable<string> to = null, IEnumerable<object> filters = null, IEnumerable<string> excludeIds = null, int? maxRecipients = null, string data = "", string title = "", FacebookDelegate<IResult> callback = null)
		{
			if(TestInvitees.Count > 0)
			{
				string sentTo = string.Join(",", TestInvitees.ToArray());
				PluginCallbacks.Log(Plugin, "app request \"" + title + "\" sent to " + sentTo);
				Answer(callback, StandInResult.Success("{\"request\":\"standin-request\",\"to\":\"" + sentTo + "\"}"));
				return;
			}
			PluginCallbacks.Log(Plugin, "app request \"" + title + "\": no dialog shown, answered as cancelled");
			Answer(callback, StandInResult.Cancel());
		}

		static void Answer<T>(FacebookDelegate<T> callback, T result) where T : IResult
		{
			if(callback != null)
			{
				PluginCallbacks.Invoke(Plugin, delegate { callback(result); });
			}
		}

		public static class Mobile
		{
			/// <summary>
			/// There is never a deferred app link: the result's Url is empty.
			/// </summary>
			public static void FetchDeferredAppLinkData(FacebookDelegate<IAppLinkResult> callback = null)
			{
				Answer(callback, StandInResult.Success("{}"));
			}
		}
	}
}
