/*
 * Sends game requests to one HTTP endpoint and applies the JSON replies to the shared GameData,
 * AManager and popup state. Each public request method packs its fields through
 * Mng_Encryption.instance.GetHash into a single 'pak' form field, wraps that form in a DataPack,
 * and passes it to SendDataInCoroutine. SendDataInCoroutine records the request's Key and iTime in
 * senddataInfos, then starts the named handler coroutine again every RetryTime seconds, up to
 * RetryCount times, until a handler removes that record. A handler processes a reply only when
 * there is no error and the record still exists; it then removes the record, decodes the reply and
 * passes it through CheckHeader, which can stop processing and show a maintenance, error or update
 * message. The component also keeps a reference-counted input-blocking overlay and a
 * local-to-server clock offset, which later code uses to work in server time.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using Procurios.Public;

public class GameServerManager : MonoBehaviour {

	/// <summary>
	/// Cached by the Instance getter. Awake does not assign it, so the first access performs the
	/// scene search.
	/// </summary>
	private static GameServerManager _instance;
	public static GameServerManager Instance
	{
		get
		{
			// FindObjectOfType runs only while the cache is empty. If no GameServerManager exists,
			// the getter returns null and searches again on the next access.
			if( _instance == null )
				_instance = FindObjectOfType( typeof( GameServerManager ) ) as GameServerManager;
			
			return _instance;
		}
	}

	/// <summary>
	/// Overlay object toggled by ShowBlock and HideBlock. It must be assigned before Awake, because
	/// Awake calls HideBlock, which deactivates it.
	/// </summary>
	public GameObject UI_Block;
	/// <summary>
	/// Number of outstanding ShowBlock calls. The overlay is visible while this is above zero, and
	/// excess HideBlock calls clamp it back to zero.
	/// </summary>
	public int BlockCount;


	/// <summary>
	/// Local clock minus server clock. It is static, so it is shared process-wide. It stays zero,
	/// meaning server time equals local time, until RefreshTimeGapWithServer runs during the
	/// checkServer reply.
	/// </summary>
	private static System.TimeSpan TimeGapWithServerTime = new System.TimeSpan();

	private void Awake()
	{
		// Keeps this object alive across scene loads, together with the pending-request list and
		// the coroutines running on it.
		DontDestroyOnLoad(gameObject);
		// Starting from BlockCount 0, the decrement gives -1, which is clamped to 0 and hides the
		// overlay, so the game starts unblocked.
		HideBlock();
	}

	public static void RefreshTimeGapWithServer(System.DateTime time)
	{
		// Stores local minus server time: with local 12:00:10 and server 12:00:00 the gap is +10
		// seconds.
		TimeGapWithServerTime = (System.DateTime.Now - time);
	}

	public static System.DateTime GetCurrentServerTime()
	{
		// Reverses the stored gap: with a +10 second gap, a local time of 12:05:10 reads as server
		// 12:05:00. Both sides use DateTime.Now, so the result follows any change to the local
		// clock made after the gap was taken.
		return (System.DateTime.Now - TimeGapWithServerTime);
	}

	public void ShowBlock()
	{
		// Only the change from zero to one activates the overlay. Nested calls just count, so
		// three ShowBlock calls need three HideBlock calls before it disappears.
		if( BlockCount <= 0 )
		{
			UI_Block.SetActive(true);
		}
		BlockCount++;
	}

	public void HideBlock()
	{
		BlockCount--;
		
		// Any count at or below zero hides the overlay and resets the count, so an unmatched
		// HideBlock cannot leave the count negative.
		if( BlockCount <= 0 )
		{
			BlockCount = 0;
			UI_Block.SetActive(false);
		}
	}

	public bool IsDayFirstLogin()
	{
		bool bResult = false;

		// Both times are formatted as yyyyMMdd and parsed back. This drops the time of day and
		// compares calendar dates in server time. Example: last login on day 1 at 23:59 and server
		// time on day 2 at 00:01 gives exactly 1 day.
		System.TimeSpan LastTimeSpan = ((System.DateTime.ParseExact(GetCurrentServerTime().ToString("yyyyMMdd"), "yyyyMMdd", null)) - (System.DateTime.ParseExact(GameData.eventdata.LastLoginTime.ToString("yyyyMMdd"), "yyyyMMdd", null)) );		
		
		// A positive gap means the server date is a later day than the last login date. The same
		// day, or a stored date in the future, returns false.
		if( LastTimeSpan.TotalDays > 0 )
		{
			bResult = true;
		}
		
		return bResult;
	}
	
	
	#region Data Server Functions
	
	/// <summary>
	/// Seconds to wait between attempts in SendDataInCoroutine.
	/// </summary>
	public float RetryTime;
	/// <summary>
	/// Maximum attempts per request in SendDataInCoroutine. It is also the failure count at which
	/// IsLastSendFailure gives up.
	/// </summary>
	public int RetryCount;
	
	/// <summary>
	/// Pending requests, identified by the pair Key and iTime. A record exists from
	/// SendDataInCoroutine until a handler processes a good reply or IsLastSendFailure gives up.
	/// Retries continue only while it exists.
	/// </summary>
	private List<SendDataInfo> senddataInfos = new List<SendDataInfo>();

	/// <summary>
	/// Called from a handler's error path to count one failed attempt. Example with RetryCount 3:
	/// the first and second failures return false; the third removes the record, which also stops
	/// further retries, and returns true so the caller can release its overlay. If the record is
	/// already gone, it returns false without counting.
	/// </summary>
	private bool IsLastSendFailure(DataPack dataPack)
	{
		SendDataInfo info = senddataInfos.Find(x => string.Equals(x.Key, dataPack.Key) && string.Equals(x.iTime, dataPack.iTime));
		if( info == null ) return false;
		info.FailCount++;
		if( info.FailCount < RetryCount ) return false;
		RemoveSendDataInfo(dataPack.Key, dataPack.iTime);
		return true;
	}

	public string GetGameServerURL()
	{
		string resultStr = "http://203.0.113.10:8088/ShesGun/ShesGunWEB.jsp";
		string TmpURL = System.Environment.GetEnvironmentVariable("GAME_SERVER_URL");		// setting: the stand-in server on 127.0.0.1
		// A non-empty GAME_SERVER_URL environment variable replaces the built-in address. An unset
		// or empty variable keeps it.
		if( !string.IsNullOrEmpty(TmpURL) ) resultStr = TmpURL;
		return resultStr;
	}
	
	public void CheckServer()
	{
		// Clears the login flag before the request. Nothing in this method sets it back.
		GameData.game.OnLogin.set(false);

		DefaultUserInfo defaultuserinfo = new DefaultUserInfo();
		// Empty identity fields are replaced by fixed placeholder text before being sent.
		if( string.IsNullOrEmpty(defaultuserinfo.userID) ) defaultuserinfo.userID = "noid";
		if( string.IsNullOrEmpty(defaultuserinfo.playerName) ) defaultuserinfo.playerName = "noplayername";

		// The DataPack key names the server-side action. Together with iTime, it identifies the
		// pending request record.
		DataPack pack = new DataPack("checkServer", null, string.Empty);
		PostDataSet[] dataset = new PostDataSet[10] {
			new PostDataSet("key", pack.Key),
			new PostDataSet("userID", defaultuserinfo.userID),
			new PostDataSet("osID", defaultuserinfo.osID),
			new PostDataSet("playerName", defaultuserinfo.playerName),
			new PostDataSet("os", AManager.instance.osType.ToString()),
			new PostDataSet("market", AManager.instance.marketType.ToString()),
			new PostDataSet("publisherType", AManager.instance.publisherType.ToString()),
			new PostDataSet("ver", AManager.instance.GetClientVersion()),
			new PostDataSet("language", Application.systemLanguage.ToString()),
			new PostDataSet("deviceModel", SystemInfo.deviceModel)
		};
		WWWForm form = new WWWForm();
		// All fields reach the server as the one 'pak' value that Mng_Encryption builds from the
		// dataset. The individual fields are not added to the form.
		form.AddField("pak", Mng_Encryption.instance.GetHash(dataset));
		pack.wwwform = form;
		
		// The handler is started by method name through Unity's string overload of StartCoroutine.
		// Renaming CheckServerInCoroutine without updating this string would leave replies
		// unhandled; the same holds for every request method below.
		StartCoroutine(SendDataInCoroutine("CheckServerInCoroutine", pack));
	}
	
	IEnumerator CheckServerInCoroutine(DataPack dataPack)
	{
		// Every retry attempt creates a new request, and responses to earlier attempts may still
		// arrive later.
		WWW www = new WWW(GetGameServerURL(), dataPack.wwwform);
		yield return www;

		// Only the first good response is processed, because it removes the record. Later
		// duplicates fall to the else branch, where they are logged with a null error.
		if( www.error == null && IsExistSendDataInfo(dataPack.Key, dataPack.iTime) )
		{
			DebugMan.Log(dataPack.Key, www.text, "yellow");
			RemoveSendDataInfo(dataPack.Key, dataPack.iTime);

			Hashtable ht = JSON.JsonDecode(www.text) as Hashtable;
			// CheckHeader decodes the text again and may show a blocking message. When it returns
			// false, nothing from the reply is applied.
			if( ht != null && CheckHeader(www.text) )
			{
				// 신규 유저라면
				if( ht["newUser"] != null )
				{
					// A missing or non-positive newUser value skips this block. Existing local IDs
					// and names are never overwritten by the server values.
					int newUser = System.Convert.ToInt32(ht["newUser"]);
					if( newUser > 0 )
					{
						bool OnSaveData = false;

						if( string.IsNullOrEmpty(GameData.user.UserID.get()) )
						{
							GameData.user.UserID.set( ht["userID"].ToString() );
							OnSaveData = true;
						}
						if( string.IsNullOrEmpty(GameData.user.PlayerNameOrigin.get()) )
						{
							GameData.user.PlayerNameOrigin.set( ht["playerName"].ToString() );
							OnSaveData = true;
						}

						// Saves once even when both fields were filled.
						if( OnSaveData )
						{
							GameData.SaveGameData();
						}
					}
				}

				System.DateTime serverTime = new System.DateTime();
				try
				{
					// curDate must be in yyyyMMddHHmmss format. A missing key throws on ToString
					// and a bad format throws in ParseExact; both fall back to local now, which
					// makes the stored gap zero.
					serverTime = System.DateTime.ParseExact( ht["curDate"].ToString(), "yyyyMMddHHmmss", null );
				}
				catch
				{
					serverTime = System.DateTime.Now;
				}
				// Must run before the login-gift filtering and CompleteJoinTime below, because
				// both read GetCurrentServerTime.
				RefreshTimeGapWithServer(serverTime);

				// Convert.ToInt32 of a missing key (null) gives 0, so the season becomes 0 when
				// the server omits it.
				int Season = System.Convert.ToInt32(ht["season"]);
				GameData.game.Season.set(Season);

				System.DateTime seasonEndTime = new System.DateTime();
				try
				{
					seasonEndTime = System.DateTime.ParseExact( ht["endDate"].ToString(), "yyyyMMddHHmmss", null );
				}
				catch
				{
					seasonEndTime = System.DateTime.Now;
				}
				// Same fallback as curDate: an unparsable endDate makes the season end at the
				// current local time.
				GameData.game.SeasonEndTime = seasonEndTime;

				// Rates are reset to 0 first, so a key missing from this reply clears any value
				// left from an earlier check instead of keeping it.
				GameData.game.GettingRate_Gold.set(0f);
				GameData.game.GettingRate_Exp.set(0f);
				GameData.game.GettingRate_ExpRankClass.set(0f);
				GameData.game.GettingRate_WeaponParts.set(0f);

				if( ht["GettingRate_Gold"] != null )
				{
					GameData.game.GettingRate_Gold.set(System.Convert.ToSingle(ht["GettingRate_Gold"]));
				}
				if( ht["GettingRate_Exp"] != null )
				{
					GameData.game.GettingRate_Exp.set(System.Convert.ToSingle(ht["GettingRate_Exp"]));
				}
				if( ht["GettingRate_ExpRankClass"] != null )
				{
					GameData.game.GettingRate_ExpRankClass.set(System.Convert.ToSingle(ht["GettingRate_ExpRankClass"]));
				}
				if( ht["GettingRate_WeaponParts"] != null )
				{
					GameData.game.GettingRate_WeaponParts.set(System.Convert.ToSingle(ht["GettingRate_WeaponParts"]));
				}

				// Same reset-then-override rule as the rates above.
				GameData.game.CashBonusRate.set(0f);
				if( ht["CashBonusRate"] != null )
				{
					GameData.game.CashBonusRate.set(System.Convert.ToSingle(ht["CashBonusRate"]));
				}


				// The gift list is rebuilt from scratch on every server check.
				GameData.game.listLoginGift.Clear();
				if( ht["eventJson"] != null )
				{
					try
					{
						// Any cast or parse failure anywhere in the event array jumps to the
						// catch, which discards all gifts, including ones already added.
						ArrayList arrayListEvent = (ArrayList)ht["eventJson"];
						if( arrayListEvent != null )
						{
							for( int i = 0; i < arrayListEvent.Count; i++ )
							{
								Hashtable ht_LoginGift = (Hashtable)arrayListEvent[i];
								
								System.DateTime timeStart = System.DateTime.ParseExact( ht_LoginGift["eventStart"].ToString(), "yyyyMMddHHmmss", null );
								System.TimeSpan timespanStart = GetCurrentServerTime() - timeStart;
								// An event is kept only while server time is strictly after
								// eventStart and strictly before eventEnd. eventEnd is parsed only
								// once the start test passes.
								if( timespanStart.TotalSeconds > 0.0 )
								{
									System.DateTime timeEnd = System.DateTime.ParseExact( ht_LoginGift["eventEnd"].ToString(), "yyyyMMddHHmmss", null );
									System.TimeSpan timespanEnd = timeEnd - GetCurrentServerTime();
									if( timespanEnd.TotalSeconds > 0.0 )
									{
										// Each gift entry supplies T as an integer type and C as
										// its count text. Null entries are skipped.
										ArrayList arraylistGift = (ArrayList)ht_LoginGift["eventData"];
										if( arraylistGift.Count > 0 )
										{
											LoginGift LG = new LoginGift();
											LG.listCouponData.Clear();
											
											for( int j = 0; j < arraylistGift.Count; j++ )
											{
												Hashtable ht_Gift = (Hashtable)arraylistGift[j];
												if( ht_Gift != null  )
												{
													CouponData CD = new CouponData();
													CD.Type.set( System.Convert.ToInt32(ht_Gift["T"]) );
													CD.Count.set( ht_Gift["C"].ToString() );
													
													LG.listCouponData.Add(CD);
												}
											}
											
											// Events whose gift list ends up empty are dropped,
											// and eventCode is read only for kept events.
											if( LG.listCouponData.Count > 0 )
											{
												LG.Code.set( ht_LoginGift["eventCode"].ToString() );

												GameData.game.listLoginGift.Add(LG);
											}
										}
									}
								}
							}
						}
					}
					catch
					{
						GameData.game.listLoginGift.Clear();	
					}
				}

				// Both flags are reset on each check, so a user removed from the list is cleared.
				// The kick flag is read only when isBlackList is positive.
				GameData.game.IsBlackList.set(0);
				GameData.game.KickBlackList.set(0);
				if( ht["isBlackList"] != null )
				{
					GameData.game.IsBlackList.set( System.Convert.ToInt32(ht["isBlackList"]) ); 
					if( GameData.game.IsBlackList.get() > 0 )
					{
						if( ht["blacklist_kick"] != null )
						{
							GameData.game.KickBlackList.set( System.Convert.ToInt32(ht["blacklist_kick"]) );
						}
					}
				}

				// Interval values are overwritten only when present, so an absent key keeps
				// whatever value was stored before.
				if( ht["IntervalTime_Save"] != null ) GameData.game.IntervalTime_Save.set( System.Convert.ToInt32(ht["IntervalTime_Save"]) );
				if( ht["IntervalTime_Summary"] != null ) GameData.game.IntervalTime_Summary.set( System.Convert.ToInt32(ht["IntervalTime_Summary"]) );
				if( ht["IntervalTime_Leaderboard_League"] != null ) GameData.game.IntervalTime_Leaderboard_League.set( System.Convert.ToInt32(ht["IntervalTime_Leaderboard_League"]) );
				if( ht["IntervalTime_Leaderboard_RankEpisode"] != null ) GameData.game.IntervalTime_Leaderboard_RankEpisode.set( System.Convert.ToInt32(ht["IntervalTime_Leaderboard_RankEpisode"]) );
				if( ht["IntervalTime_Leaderboard_StarCount"] != null ) GameData.game.IntervalTime_Leaderboard_StarCount.set( System.Convert.ToInt32(ht["IntervalTime_Leaderboard_StarCount"]) );

				// Non-positive intervals, including an unset 0, fall back to 5, 5, 5, 10 and 10
				// for the save, summary, league, episode and star-count intervals respectively.
				if( GameData.game.IntervalTime_Save.get() <= 0 ) GameData.game.IntervalTime_Save.set(5);
				if( GameData.game.IntervalTime_Summary.get() <= 0 ) GameData.game.IntervalTime_Summary.set(5);
				if( GameData.game.IntervalTime_Leaderboard_League.get() <= 0 ) GameData.game.IntervalTime_Leaderboard_League.set(5);
				if( GameData.game.IntervalTime_Leaderboard_RankEpisode.get() <= 0 ) GameData.game.IntervalTime_Leaderboard_RankEpisode.set(10);
				if( GameData.game.IntervalTime_Leaderboard_StarCount.get() <= 0 ) GameData.game.IntervalTime_Leaderboard_StarCount.set(10);

				// Reset to 0 so play-stage logging is on unless this reply turns it off.
				// Log_PlayStage checks this flag.
				GameData.game.DontSendPlayStageLog.set(0);
				if( ht["DontSendPlayStageLog"] != null )
				{
					GameData.game.DontSendPlayStageLog.set( System.Convert.ToInt32(ht["DontSendPlayStageLog"]) ); 
				}

				// Default video ad order is 1, 2, 3; each is replaced by the server value when
				// present.
				GameData.game.VideoAdOrder_UnityAds.set(1);
				GameData.game.VideoAdOrder_AdColony.set(2);
				GameData.game.VideoAdOrder_AppLovin.set(3);
				if( ht["VideoAdOrder_UnityAds"] != null) GameData.game.VideoAdOrder_UnityAds.set( System.Convert.ToInt32(ht["VideoAdOrder_UnityAds"]) );
				if( ht["VideoAdOrder_AdColony"] != null) GameData.game.VideoAdOrder_AdColony.set( System.Convert.ToInt32(ht["VideoAdOrder_AdColony"]) );
				if( ht["VideoAdOrder_AppLovin"] != null) GameData.game.VideoAdOrder_AppLovin.set( System.Convert.ToInt32(ht["VideoAdOrder_AppLovin"]) );


				// On the first successful check on this install, this marks the join, stamps it
				// with server time, saves, and logs user creation once. Later checks skip it.
				if( GameData.user.CompleteJoin.get() <= 0 )
				{
					GameData.user.CompleteJoin.set(1);
					GameData.user.CompleteJoinTime = GetCurrentServerTime();
					GameData.SaveGameData();

					Log("Log_UserCreate");
				}

				// Logged on every successful check, after the creation log on the first one.
				Log("Log_UserLogin");

				// Kicking needs both flags. Time scale 0 stops scaled game time, and the message's
				// only action is ApplicationQuit. Otherwise the title-screen manager, if one is in
				// the scene, is told the login succeeded.
				if( GameData.game.IsBlackList.get() > 0 && GameData.game.KickBlackList.get() > 0 )
				{
					Time.timeScale = 0f;
					Mng_MessageBox.instance.OK(Localization.instance.Get("ExBlackList"), gameObject, "ApplicationQuit");
				}
				else
				{
					Mng_Title managerTitle = FindObjectOfType( typeof( Mng_Title ) ) as Mng_Title;
					if( managerTitle != null )
					{
						managerTitle.OnSuccessLogin();
					}
				}
			}

		}
		else
		{
			DebugMan.Log(dataPack.Key, www.error, "red");
		}
		// Disposed on every path, including errors and duplicate replies.
		www.Dispose();
	}


	public void LoadUserInfo(string userID)
	{
		// Sends only the key and the requested user ID. The reply is shown in the lobby user-info
		// popup.
		DataPack pack = new DataPack("loadUserInfo", null, string.Empty);
		PostDataSet[] dataset = new PostDataSet[2] {
			new PostDataSet("key", pack.Key),
			new PostDataSet("userID", userID)
		};
		WWWForm form = new WWWForm();
		form.AddField("pak", Mng_Encryption.instance.GetHash(dataset));
		pack.wwwform = form;
		
		StartCoroutine(SendDataInCoroutine("LoadUserInfoInCoroutine", pack));
	}
	
	IEnumerator LoadUserInfoInCoroutine(DataPack dataPack)
	{
		WWW www = new WWW(GetGameServerURL(), dataPack.wwwform);
		yield return www;
		
		if( www.error == null && IsExistSendDataInfo(dataPack.Key, dataPack.iTime) )
		{
			DebugMan.Log(dataPack.Key, www.text, "yellow");
			RemoveSendDataInfo(dataPack.Key, dataPack.iTime);
			
			Hashtable ht = JSON.JsonDecode(www.text) as Hashtable;
			if( ht != null && CheckHeader(www.text) )
			{
				// The reply is ignored unless the user-info popup is open when it arrives.
				if( Mng_PopupInLobby.instance != null && Mng_PopupInLobby.instance.popupUserInfo != null && Mng_PopupInLobby.instance.popupUserInfo.gameObject.activeInHierarchy )
				{
					bool OnCanNotFindUser = true;

					try
					{
						int result = System.Convert.ToInt32( ht["result"] );
						// A user counts as found only with result 1 and an info value that is
						// non-empty and not the text nodata. Every other reply, and any exception
						// while building UserPlayData, shows the not-found state.
						if( result == 1 && ht["info"] != null && !string.IsNullOrEmpty(ht["info"].ToString()) && !string.Equals(ht["info"].ToString(), "nodata") )
						{
							// info must be a JSON object here. A string or array makes the cast
							// throw, which the catch below turns into the not-found state.
							Hashtable ht_user = (Hashtable)ht["info"];
							
							string playerName = string.Empty;
							if( ht["playerName"] != null ) playerName = ht["playerName"].ToString();
							UserPlayData userplaydata = new UserPlayData(ht_user, playerName);
							Mng_PopupInLobby.instance.popupUserInfo.SetUserPlayData(userplaydata);
							
							OnCanNotFindUser = false;
						}
					}
					catch
					{
						OnCanNotFindUser = true;
					}

					if( OnCanNotFindUser )
					{
						Mng_PopupInLobby.instance.popupUserInfo.CanNotFindUser();
					}
				}
			}
		}
		else
		{
			DebugMan.Log(dataPack.Key, www.error, "red");
		}
		www.Dispose();
	}


	// stageIndex  0:short, 1:middle, 2:long
	public void Match(int LeagueStageIndex, int LeagueMapIndex)
	{
		DefaultUserInfo defaultuserinfo = new DefaultUserInfo();
		
		DataPack pack = new DataPack("match", null, string.Empty);
		// League and tier are always sent as 0. The stage and map indexes go as ints, while the
		// record counters go as text.
		PostDataSet[] dataset = new PostDataSet[10] {
			new PostDataSet("key", pack.Key),
			new PostDataSet("userID", defaultuserinfo.userID),
			new PostDataSet("rankclass", GameData.user.RankClass.get().ToString()),
			new PostDataSet("league", 0),
			new PostDataSet("tier", 0),
			new PostDataSet("leagueStage", LeagueStageIndex),
			new PostDataSet("distance", LeagueMapIndex),
			new PostDataSet("playcount", GameData.record.PlayCount_League.get().ToString()),
			new PostDataSet("c_win", GameData.record.ContinuousWin.get().ToString()),
			new PostDataSet("c_fail", GameData.record.ContinuousFail.get().ToString())
		};
		WWWForm form = new WWWForm();
		form.AddField("pak", Mng_Encryption.instance.GetHash(dataset));
		pack.wwwform = form;
		
		StartCoroutine(SendDataInCoroutine("MatchInCoroutine", pack));
	}
	
	IEnumerator MatchInCoroutine(DataPack dataPack)
	{
		WWW www = new WWW(GetGameServerURL(), dataPack.wwwform);
		yield return www;
		
		if( www.error == null && IsExistSendDataInfo(dataPack.Key, dataPack.iTime) )
		{
			DebugMan.Log(dataPack.Key, www.text, "yellow");
			RemoveSendDataInfo(dataPack.Key, dataPack.iTime);
			
			Hashtable ht = JSON.JsonDecode(www.text) as Hashtable;
			// The reply is used only while the league-ready popup is active.
			if( ht != null && CheckHeader(www.text) && Mng_PopupInLobby.instance != null && Mng_PopupInLobby.instance.popupLeagueReady.gameObject.activeInHierarchy )
			{
				UserPlayData userplaydata = null;

				float easyRate = 0f;
				float easyTime = 0f;
				float easyHitRate = 0f;
				int BeBotUserInfo = 0;
				int BeBotUserAbilities = 0;
				int SetRankClassToMine = 0;
				
				// Each tuning value defaults to 0 when the reply omits it.
				if( ht["easyRate"] != null ) easyRate = System.Convert.ToSingle(ht["easyRate"]);
				if( ht["easyTime"] != null ) easyTime = System.Convert.ToSingle(ht["easyTime"]);
				if( ht["easyHitRate"] != null ) easyHitRate = System.Convert.ToSingle(ht["easyHitRate"]);
				if( ht["BeBotUserInfo"] != null ) BeBotUserInfo = System.Convert.ToInt32(ht["BeBotUserInfo"]);
				if( ht["BeBotUserAbilities"] != null ) BeBotUserAbilities = System.Convert.ToInt32(ht["BeBotUserAbilities"]);
				if( ht["SetRankClassToMine"] != null ) SetRankClassToMine = System.Convert.ToInt32(ht["SetRankClassToMine"]);

				try
				{
					int result = System.Convert.ToInt32( ht["result"] );
					// An opponent is built only from result 1 with usable info and a userID
					// different from the local user's. Otherwise userplaydata stays null.
					if( result == 1 && ht["info"] != null && !string.IsNullOrEmpty(ht["info"].ToString()) && !string.Equals(ht["info"].ToString(), "nodata") )
					{
						// userID is read with ToString, so a missing key throws. The catch then
						// leaves userplaydata null, which leads to the bot fallback.
						string userID = ht["userID"].ToString();
						if( !string.Equals(GameData.user.UserID.get(), userID) )
						{
							Hashtable ht_user = (Hashtable)ht["info"];
							
							string playerName = string.Empty;
							if( ht["playerName"] != null ) playerName = ht["playerName"].ToString();
							userplaydata = new UserPlayData(ht_user, playerName);
							
							string fbID = string.Empty;
							bool IsMyFriendData = false;
							if( Manager_Facebook.instance != null )
							{
								for( int i = 0; i < Manager_Facebook.instance.listFacebookFriend.Count; i++ )
								{
									if( string.Equals(fbID, Manager_Facebook.instance.listFacebookFriend[i].ID) )
									{
										IsMyFriendData = true;
										break;
									}
								}
							}
							if( IsMyFriendData )
							{
								userplaydata.BeBotUserInfo();
							}
						}
					}
				}
				catch
				{
					userplaydata = null;
				}
				
				if( userplaydata == null )
				{
					// Fallback opponent: the local player's league play data, turned into a bot in
					// both info and abilities.
					userplaydata = GameData.GetMyUserPlayData(PlayType.League);
					userplaydata.BeBotUserInfo();
					userplaydata.BeBotUserAbilities();
				}
				
				if( userplaydata != null )
				{
					// Server flags can force bot info, bot abilities or the local player's rank
					// class on any opponent, including a real one.
					if( BeBotUserInfo > 0 ) userplaydata.BeBotUserInfo();
					if( BeBotUserAbilities > 0 ) userplaydata.BeBotUserAbilities();
					if( SetRankClassToMine > 0 )
					{
						userplaydata.SetRankClassToMine();
					}
					
					// The easy values are always applied, so a value omitted from the reply sets 0
					// on the opponent.
					userplaydata.easyRate = easyRate;
					userplaydata.easyTime = easyTime;
					userplaydata.easyHitRate = easyHitRate;

					Mng_PopupInLobby.instance.popupLeagueReady.RenewOtherPlayer(userplaydata);
				}
			}
		}
		else
		{
			DebugMan.Log(dataPack.Key, www.error, "red");
		}
		www.Dispose();
	}


	// 게임 시작 시 받을 수 있는 AssetBundleListVersion을 가져온다.
	public void GetAssetBundleListVersion()
	{
		// -1 버전은 아직 서버에서 한번도 안 받은 상태를 의미한다. 서버에 접속하면 그 버전으로 갱신된다.
		AManager.instance.AssetBundleListVersion.set(-1);

		// isEditor is always sent as 0 from this method.
		int isEditor = 0;
		
		DataPack pack = new DataPack("assetbundlelistversion", null, string.Empty);
		PostDataSet[] dataset = new PostDataSet[5] {
			new PostDataSet("key", pack.Key),
			new PostDataSet("osType", AManager.instance.osType.ToString()),
			new PostDataSet("marketType", AManager.instance.marketType.ToString()),
			new PostDataSet("clientVersion", AManager.instance.GetClientVersion().ToString()),
			new PostDataSet("isEditor", isEditor.ToString())
		};
		WWWForm form = new WWWForm();
		form.AddField("pak", Mng_Encryption.instance.GetHash(dataset));
		pack.wwwform = form;
		
		StartCoroutine(SendDataInCoroutine("GetAssetBundleListVersionInCoroutine", pack));
	}
	
	IEnumerator GetAssetBundleListVersionInCoroutine(DataPack dataPack)
	{
		WWW www = new WWW(GetGameServerURL(), dataPack.wwwform);
		yield return www;
		
		if( www.error == null && IsExistSendDataInfo(dataPack.Key, dataPack.iTime) )
		{
			DebugMan.Log(dataPack.Key, www.text, "yellow");
			RemoveSendDataInfo(dataPack.Key, dataPack.iTime);
			
			Hashtable ht = JSON.JsonDecode(www.text) as Hashtable;
			if( ht != null && CheckHeader(www.text) )
			{
				// A missing AssetBundleListVersion key converts to 0, which replaces the -1
				// not-received value.
				int AssetBundleListVersion = System.Convert.ToInt32( ht["AssetBundleListVersion"] );

				AManager.instance.AssetBundleListVersion.set(AssetBundleListVersion);
			}
		}
		else
		{
			DebugMan.Log(dataPack.Key, www.error, "red");
		}
		www.Dispose();
	}


	public void PostScore(int League, int Tier, int leagueStage, int LeagueMapIndex, int CharacterType, string info, int Score, int Season)
	{
		// Scores are posted only from Release builds and only for users not on the blacklist. Both
		// checks return silently.
		if( AManager.instance.buildType != BuildType.Release ) return;

		if( GameData.game.IsBlackList.get() > 0 )
		{
			return;
		}

		DefaultUserInfo defaultuserinfo = new DefaultUserInfo();
		DataPack pack = new DataPack("postSeasonScore", null, string.Empty);
		// The server field names differ from the member names in places: osID is filled from
		// imageURL and country from flag. Keep this mapping if the fields change.
		PostDataSet[] dataset = new PostDataSet[14] {
			new PostDataSet("key", pack.Key),
			new PostDataSet("userID", defaultuserinfo.userID),
			new PostDataSet("playerName", defaultuserinfo.playerName),
			new PostDataSet("faceID", defaultuserinfo.facebookID),
			new PostDataSet("osID", defaultuserinfo.imageURL),
			new PostDataSet("country", defaultuserinfo.flag),
			new PostDataSet("league", League.ToString()),
			new PostDataSet("tier", Tier.ToString()),
			new PostDataSet("leagueStage", leagueStage.ToString()),
			new PostDataSet("distance", LeagueMapIndex.ToString()),
			new PostDataSet("characterType", CharacterType.ToString()),
			new PostDataSet("info", info),
			new PostDataSet("score", Score.ToString()),
			new PostDataSet("season", Season.ToString())
		};
		WWWForm form = new WWWForm();
		form.AddField("pak", Mng_Encryption.instance.GetHash(dataset));
		pack.wwwform = form;
		
		StartCoroutine(SendDataInCoroutine("PostScoreInCoroutine", pack));
	}
	
	IEnumerator PostScoreInCoroutine(DataPack dataPack)
	{
		WWW www = new WWW(GetGameServerURL(), dataPack.wwwform);
		yield return www;
		
		if( www.error == null && IsExistSendDataInfo(dataPack.Key, dataPack.iTime) )
		{
			DebugMan.Log(dataPack.Key, www.text, "yellow");
			RemoveSendDataInfo(dataPack.Key, dataPack.iTime);

			Hashtable ht = JSON.JsonDecode(www.text) as Hashtable;
			// resetJson is optional, and only the value 1 triggers a reset.
			if( ht != null && CheckHeader(www.text) && ht["resetJson"] != null )
			{
				int resetJson = System.Convert.ToInt32(ht["resetJson"]);
				if( resetJson == 1 )
				{
					// The reset uses the season from the reply, not the season that was posted.
					int Season = System.Convert.ToInt32(ht["season"]);

					// League, LeagueLocal 리더보드 시간 초기화
					CVLeaderBoard.ResetLeaderBoardTime(LeaderboardType.League, Season);
					CVLeaderBoard.ResetLeaderBoardTime(LeaderboardType.LeagueLocal, Season);
				}
			}
		}
		else
		{
			DebugMan.Log(dataPack.Key, www.error, "red");
		}
		www.Dispose();
	}


	// ForReward : 보상 처리 유무
	public void LoadLeaderboard_League(int Season, bool ForReward)
	{
		DataPack pack = new DataPack("seasonRank", null, string.Empty);
		PostDataSet[] dataset = new PostDataSet[2] {
			new PostDataSet("key", pack.Key),
			new PostDataSet("season", Season.ToString())
		};
		WWWForm form = new WWWForm();
		form.AddField("pak", Mng_Encryption.instance.GetHash(dataset));
		pack.wwwform = form;
		// Data carries values from the request to its handler: index 0 is the season and index 1
		// the reward flag.
		pack.Data.Add(Season);
		pack.Data.Add(ForReward);
		
		StartCoroutine(SendDataInCoroutine("LoadLeaderboard_LeagueInCoroutine", pack));
	}
	
	IEnumerator LoadLeaderboard_LeagueInCoroutine(DataPack dataPack)
	{
		WWW www = new WWW(GetGameServerURL(), dataPack.wwwform);
		yield return www;
		
		if( www.error == null && IsExistSendDataInfo(dataPack.Key, dataPack.iTime) )
		{
			DebugMan.Log(dataPack.Key, www.text, "yellow");
			RemoveSendDataInfo(dataPack.Key, dataPack.iTime);
			
			Hashtable ht = JSON.JsonDecode(www.text) as Hashtable;
			if( ht != null && CheckHeader(www.text) )
			{
				int Season = System.Convert.ToInt32(dataPack.Data[0]);
				// The full reply text is stored for the season whatever the reward flag is.
				CVLeaderBoard.SaveJSON(LeaderboardType.League, Season, www.text);

				// Rewards are processed only when the season is 0 or above and ForReward is true.
				if( Season >= 0 )
				{
					bool ForReward = System.Convert.ToBoolean(dataPack.Data[1]);
					if( ForReward )
					{
						// 지난 시즌 보상 처리
						GameData.GetRewardLastSeason(www.text);
					}
				}
			}
		}
		else
		{
			DebugMan.Log(dataPack.Key, www.error, "red");
		}
		www.Dispose();
	}


	public void LoadLeaderboard_LeagueLocal(int Season)
	{
		DefaultUserInfo defaultuserinfo = new DefaultUserInfo();
		
		DataPack pack = new DataPack("seasonRankForLocal", null, string.Empty);
		// The local ranking request sends the player's flag as country.
		PostDataSet[] dataset = new PostDataSet[3] {
			new PostDataSet("key", pack.Key),
			new PostDataSet("season", Season.ToString()),
			new PostDataSet("country", defaultuserinfo.flag.ToString())
		};
		WWWForm form = new WWWForm();
		form.AddField("pak", Mng_Encryption.instance.GetHash(dataset));
		pack.wwwform = form;
		// The season travels in Data[0], so the reply is saved under the requested season.
		pack.Data.Add(Season);
		
		StartCoroutine(SendDataInCoroutine("LoadLeaderboard_LeagueLocalInCoroutine", pack));
	}
	
	IEnumerator LoadLeaderboard_LeagueLocalInCoroutine(DataPack dataPack)
	{
		WWW www = new WWW(GetGameServerURL(), dataPack.wwwform);
		yield return www;
		
		if( www.error == null && IsExistSendDataInfo(dataPack.Key, dataPack.iTime) )
		{
			DebugMan.Log(dataPack.Key, www.text, "yellow");
			RemoveSendDataInfo(dataPack.Key, dataPack.iTime);
			
			Hashtable ht = JSON.JsonDecode(www.text) as Hashtable;
			if( ht != null && CheckHeader(www.text) )
			{
				int Season = System.Convert.ToInt32(dataPack.Data[0]);
				CVLeaderBoard.SaveJSON(LeaderboardType.LeagueLocal, Season, www.text);
			}
		}
		else
		{
			DebugMan.Log(dataPack.Key, www.error, "red");
		}
		www.Dispose();
	}



	public void PostScoreStarCount(int CharacterType, int Score)
	{
		// Same gating as PostScore: Release builds only and no blacklisted users.
		if( AManager.instance.buildType != BuildType.Release ) return;

		if( GameData.game.IsBlackList.get() > 0 )
		{
			return;
		}

		DefaultUserInfo defaultuserinfo = new DefaultUserInfo();
		DataPack pack = new DataPack("postStarScore", null, string.Empty);
		PostDataSet[] dataset = new PostDataSet[8] {
			new PostDataSet("key", pack.Key),
			new PostDataSet("userID", defaultuserinfo.userID),
			new PostDataSet("playerName", defaultuserinfo.playerName),
			new PostDataSet("faceID", defaultuserinfo.facebookID),
			new PostDataSet("osID", defaultuserinfo.imageURL),
			new PostDataSet("country", defaultuserinfo.flag),
			new PostDataSet("characterType", CharacterType.ToString()),
			new PostDataSet("score", Score.ToString())
		};
		WWWForm form = new WWWForm();
		form.AddField("pak", Mng_Encryption.instance.GetHash(dataset));
		pack.wwwform = form;
		
		StartCoroutine(SendDataInCoroutine("PostScoreStarCountInCoroutine", pack));
	}
	
	IEnumerator PostScoreStarCountInCoroutine(DataPack dataPack)
	{
		WWW www = new WWW(GetGameServerURL(), dataPack.wwwform);
		yield return www;
		
		if( www.error == null && IsExistSendDataInfo(dataPack.Key, dataPack.iTime) )
		{
			DebugMan.Log(dataPack.Key, www.text, "yellow");
			RemoveSendDataInfo(dataPack.Key, dataPack.iTime);
			
			Hashtable ht = JSON.JsonDecode(www.text) as Hashtable;
			if( ht != null && CheckHeader(www.text) && ht["resetJson"] != null )
			{
				int resetJson = System.Convert.ToInt32(ht["resetJson"]);
				if( resetJson == 1 )
				{
					// The star-count board uses index 0, both here and in
					// LoadLeaderboard_StarCount.
					CVLeaderBoard.ResetLeaderBoardTime(LeaderboardType.StarCount, 0);	
				}
			}
		}
		else
		{
			DebugMan.Log(dataPack.Key, www.error, "red");
		}
		www.Dispose();
	}
	
	
	public void LoadLeaderboard_StarCount()
	{	
		DataPack pack = new DataPack("starRank", null, string.Empty);
		PostDataSet[] dataset = new PostDataSet[1] {
			new PostDataSet("key", pack.Key)
		};
		WWWForm form = new WWWForm();
		form.AddField("pak", Mng_Encryption.instance.GetHash(dataset));
		pack.wwwform = form;
		
		StartCoroutine(SendDataInCoroutine("LoadLeaderboard_StarCountInCoroutine", pack));
	}
	
	IEnumerator LoadLeaderboard_StarCountInCoroutine(DataPack dataPack)
	{
		WWW www = new WWW(GetGameServerURL(), dataPack.wwwform);
		yield return www;
		
		if( www.error == null && IsExistSendDataInfo(dataPack.Key, dataPack.iTime) )
		{
			DebugMan.Log(dataPack.Key, www.text, "yellow");
			RemoveSendDataInfo(dataPack.Key, dataPack.iTime);
			
			
			Hashtable ht = JSON.JsonDecode(www.text) as Hashtable;
			if( ht != null && CheckHeader(www.text) )
			{
				CVLeaderBoard.SaveJSON(LeaderboardType.StarCount, 0, www.text);
			}
		}
		else
		{
			DebugMan.Log(dataPack.Key, www.error, "red");
		}
		www.Dispose();
	}



	public void PostScoreRankEpisode(int EpisodeIndex, int CharacterType, int Score, int TotalScore)
	{
		if( AManager.instance.buildType != BuildType.Release ) return;
		if( GameData.game.IsBlackList.get() > 0 ) return;
		
		DefaultUserInfo defaultuserinfo = new DefaultUserInfo();
		DataPack pack = new DataPack("postHeadshotScore", null, string.Empty);
		// region carries the episode index, and Data[0] keeps a copy of it for the reset in the
		// handler.
		PostDataSet[] dataset = new PostDataSet[10] {
			new PostDataSet("key", pack.Key),
			new PostDataSet("userID", defaultuserinfo.userID),
			new PostDataSet("playerName", defaultuserinfo.playerName),
			new PostDataSet("faceID", defaultuserinfo.facebookID),
			new PostDataSet("osID", defaultuserinfo.imageURL),
			new PostDataSet("country", defaultuserinfo.flag),
			new PostDataSet("characterType", CharacterType.ToString()),
			new PostDataSet("score", Score.ToString()),
			new PostDataSet("totalScore", TotalScore.ToString()),
			new PostDataSet("region", EpisodeIndex.ToString())
		};
		WWWForm form = new WWWForm();
		form.AddField("pak", Mng_Encryption.instance.GetHash(dataset));
		pack.wwwform = form;
		pack.Data.Add(EpisodeIndex);
		
		StartCoroutine(SendDataInCoroutine("PostScoreRankEpisodeInCoroutine", pack));
	}
	
	IEnumerator PostScoreRankEpisodeInCoroutine(DataPack dataPack)
	{
		WWW www = new WWW(GetGameServerURL(), dataPack.wwwform);
		yield return www;
		
		if( www.error == null && IsExistSendDataInfo(dataPack.Key, dataPack.iTime) )
		{
			DebugMan.Log(dataPack.Key, www.text, "yellow");
			RemoveSendDataInfo(dataPack.Key, dataPack.iTime);
			
			Hashtable ht = JSON.JsonDecode(www.text) as Hashtable;
			if( ht != null && CheckHeader(www.text) && ht["resetJson"] != null )
			{
				int resetJson = System.Convert.ToInt32(ht["resetJson"]);
				bool OnResetEpisode = false;
				bool OnResetTotal = false;
				// resetJson selects which boards to reset: 1 the episode board, 2 the total board,
				// 3 both. A value of 0, or any other value, resets nothing.
				switch( resetJson )
				{
				case 0:										break;
				case 1:		OnResetEpisode = true;			break;
				case 2:		OnResetTotal = true;			break;
				case 3:		OnResetEpisode = true;	OnResetTotal = true;	break;
				}

				if( OnResetEpisode )
				{
					int EpisodeIndex = System.Convert.ToInt32(dataPack.Data[0]);
					CVLeaderBoard.ResetLeaderBoardTime(LeaderboardType.RankEpisode, EpisodeIndex);	
				}

				if( OnResetTotal )
				{
					CVLeaderBoard.ResetLeaderBoardTime(LeaderboardType.RankEpisode, 10000);	
				}
			}
		}
		else
		{
			DebugMan.Log(dataPack.Key, www.error, "red");
		}
		www.Dispose();
	}
	
	
	public void LoadLeaderboard_RankEpisode(int EpisodeIndex)
	{		
		DataPack pack = new DataPack("headshotRank", null, string.Empty);
		PostDataSet[] dataset = new PostDataSet[2] {
			new PostDataSet("key", pack.Key),
			new PostDataSet("region", EpisodeIndex.ToString())
		};
		WWWForm form = new WWWForm();
		form.AddField("pak", Mng_Encryption.instance.GetHash(dataset));
		pack.wwwform = form;
		// The episode index travels in Data[0], so the saved board matches the request.
		pack.Data.Add(EpisodeIndex);
		
		StartCoroutine(SendDataInCoroutine("LoadLeaderboard_RankEpisodeInCoroutine", pack));
	}
	
	IEnumerator LoadLeaderboard_RankEpisodeInCoroutine(DataPack dataPack)
	{
		WWW www = new WWW(GetGameServerURL(), dataPack.wwwform);
		yield return www;
		
		if( www.error == null && IsExistSendDataInfo(dataPack.Key, dataPack.iTime) )
		{
			DebugMan.Log(dataPack.Key, www.text, "yellow");
			RemoveSendDataInfo(dataPack.Key, dataPack.iTime);
			
			Hashtable ht = JSON.JsonDecode(www.text) as Hashtable;
			if( ht != null && CheckHeader(www.text) )
			{
				int EpisodeIndex = System.Convert.ToInt32(dataPack.Data[0]);
				CVLeaderBoard.SaveJSON(LeaderboardType.RankEpisode, EpisodeIndex, www.text);
			}
		}
		else
		{
			DebugMan.Log(dataPack.Key, www.error, "red");
		}
		www.Dispose();
	}


	public void GetUserInStage(int EpisodeIndex, int StageIndex)
	{
		DefaultUserInfo defaultuserinfo = new DefaultUserInfo();

		// Nothing is requested until the player has a user ID.
		if( string.IsNullOrEmpty(defaultuserinfo.userID) ) return;



		DataPack pack = new DataPack("GetUserInStage", null, string.Empty);
		PostDataSet[] dataset = new PostDataSet[5] {
			new PostDataSet("key", pack.Key),
			new PostDataSet("userID", defaultuserinfo.userID),
			new PostDataSet("episodeIndex", EpisodeIndex.ToString()),
			new PostDataSet("stageIndex", StageIndex.ToString()),
			new PostDataSet("country", defaultuserinfo.flag)
		};
		WWWForm form = new WWWForm();
		form.AddField("pak", Mng_Encryption.instance.GetHash(dataset));
		pack.wwwform = form;
		
		pack.Data.Add(EpisodeIndex);
		
		StartCoroutine(SendDataInCoroutine("GetUserInStageInCoroutine", pack));
	}
	
	IEnumerator GetUserInStageInCoroutine(DataPack dataPack)
	{
		WWW www = new WWW(GetGameServerURL(), dataPack.wwwform);
		yield return www;
		
		if( www.error == null && IsExistSendDataInfo(dataPack.Key, dataPack.iTime) )
		{
			DebugMan.Log(dataPack.Key, www.text, "yellow");
			RemoveSendDataInfo(dataPack.Key, dataPack.iTime);
			
			// Turns the marker text that SaveData substitutes back into '='. The restored copy is
			// parsed, while CheckHeader still receives the original text.
			string wwwtext = www.text.Replace("$$@#PWB#@$$", "=");
			Hashtable ht = JSON.JsonDecode(wwwtext) as Hashtable;
			if( ht != null && CheckHeader(www.text) && ht["episodeUserList"] != null )
			{
				ArrayList arrayList = (ArrayList)ht["episodeUserList"];
				if( arrayList != null && arrayList.Count > 0 )
				{
					List<UserInStage> listUSNew = new List<UserInStage>();

					// The episode index was stored in Data[0] by GetUserInStage. The stage count
					// for that episode sets the range the users are spread over.
					int EpisodeIndex = System.Convert.ToInt32(dataPack.Data[0]);
					int MaxStageCount = CV.GetCountOfStage(EpisodeIndex);

					for( int i = 0; i < arrayList.Count; i++ )
					{
						// Each entry must have userID, playerName, faceID, country, episode and
						// stage. A missing string key throws out of the handler. osID is always
						// set to '-'.
						Hashtable Ht_UserInStage = (Hashtable)arrayList[i];
						UserInStage userinstage = new UserInStage();
						userinstage.userID = Ht_UserInStage["userID"].ToString();
						userinstage.playerName = Ht_UserInStage["playerName"].ToString();
						userinstage.faceID = Ht_UserInStage["faceID"].ToString();
						userinstage.osID = "-";
						userinstage.country = Ht_UserInStage["country"].ToString();
						userinstage.episode = System.Convert.ToInt32( Ht_UserInStage["episode"] );
						userinstage.stage = System.Convert.ToInt32( Ht_UserInStage["stage"] );

						// The local player is left out of the list.
						if( string.Equals(GameData.user.UserID.get(), userinstage.userID) == false )
						{
							listUSNew.Add(userinstage);
						}
					}


					if( listUSNew.Count > 0 )
					{
						// Spreads the remaining users evenly over the episode: with 20 stages and
						// 4 users the interval is 5.0.
						float Interval = (float)MaxStageCount / (float)listUSNew.Count;
						

						// 유저 리스트 순서 섞어주고
						for( int i = 0; i < listUSNew.Count; i++ )
						{
							UserInStage temp = listUSNew[i];
							// Fisher-Yates shuffle. Random.Range with int arguments excludes the
							// upper bound, so each slot swaps with itself or a later slot.
							int randomIndex = UnityEngine.Random.Range(i, listUSNew.Count);
							listUSNew[i] = listUSNew[randomIndex];
							listUSNew[randomIndex] = temp;
						}


						// 스테이지 자동 부여 및 캐릭터 타입 설정
						for( int i = 0; i < listUSNew.Count; i++ )
						{
							// The server's episode and stage are replaced: episode by the
							// requested one, stage by an evenly spaced slot.
							listUSNew[i].episode = EpisodeIndex;

							// Slot i gets (i+1)*Interval, shifted by -1 or +1 with a one-in-three
							// chance each. With interval 5, i=0 gives 4, 5 or 6 and i=3 gives 19,
							// 20 or 21.
							float TmpStage = (float)(i + 1) * Interval;
							int TmpRandom = UnityEngine.Random.Range(0, 3);
							switch( TmpRandom )
							{
							case 1:				TmpStage -= (1f);				break;
							case 2:				TmpStage += (1f);				break;
							}
							// Rounded up with CeilToInt. The clamp below keeps stages within 0 to
							// MaxStageCount-1, so in the example the last user's 20 or 21 becomes
							// 19.
							listUSNew[i].stage = Mathf.CeilToInt(TmpStage);

							// 만일을 대비하여 잘못된 스테이지 인덱스 보정 코드
							if( listUSNew[i].stage < 0 )					listUSNew[i].stage = 0;
							else if( listUSNew[i].stage >= MaxStageCount )	listUSNew[i].stage = MaxStageCount - 1;


							// Character 0 with a chance of about one half, otherwise 1 or 2 with
							// equal chance, because the int Range(1, 3) never returns 3.
							int CharacterIndex = 0;
							{
								float TmpRandCharacterIndex = UnityEngine.Random.Range(0f, 1f);
								if( TmpRandCharacterIndex < 0.5f ) CharacterIndex = UnityEngine.Random.Range(1, 3);
							}
							listUSNew[i].characterIndex = (CharacterIndex);

							// A reward is available only for users placed beyond the player's
							// progress: a later episode, or the same episode with a stage greater
							// than NextStage.
							listUSNew[i].CanGetReward.set(0);
							if( listUSNew[i].episode > GameData.user.NextEpisode.get() )
							{
								listUSNew[i].CanGetReward.set(1);
							}
							else if( listUSNew[i].episode == GameData.user.NextEpisode.get() )
							{
								if( listUSNew[i].stage > GameData.user.NextStage.get() )
								{
									listUSNew[i].CanGetReward.set(1);
								}
							}
						}

						// 가지고 있던 데이터에 추가 하고 저장
						List<UserInStage> listUS = CVUserInStage.GetAllUserInStages();
						// New users are appended to everything stored before, without removing or
						// merging older entries.
						for( int i = 0; i < listUSNew.Count; i++ )
						{
							listUS.Add(listUSNew[i]);
						}
						CVUserInStage.SaveAll(listUS);


						// 스테이지 정보 창이 화면에 떠 있을 때만
						if(	Mng_PopupInLobby.instance != null && Mng_PopupInLobby.instance.popupStageInfo != null && Mng_PopupInLobby.instance.popupStageInfo.gameObject.activeInHierarchy )
						{
							// The stage info popup redraws only when it is currently open.
							Mng_PopupInLobby.instance.popupStageInfo.ShowUser();
						}
					}
				}
			}
		}
		else
		{
			DebugMan.Log(dataPack.Key, www.error, "red");
		}
		www.Dispose();
	}

	public void CheckCoupon(string couponCode)
	{
		DefaultUserInfo defaultuserinfo = new DefaultUserInfo();
		
		if( string.IsNullOrEmpty(defaultuserinfo.userID) ) return;
		
		// Input stays blocked until the handler releases it, either on a good reply or after the
		// last failed attempt.
		ShowBlock();

		DataPack pack = new DataPack("checkCoupon", null, string.Empty);
		PostDataSet[] dataset = new PostDataSet[3] {
			new PostDataSet("key", pack.Key),
			new PostDataSet("userID", defaultuserinfo.userID),
			new PostDataSet("couponCode", couponCode)
		};
		WWWForm form = new WWWForm();
		form.AddField("pak", Mng_Encryption.instance.GetHash(dataset));
		pack.wwwform = form;
		
		StartCoroutine(SendDataInCoroutine("CheckCouponInCoroutine", pack));
	}
	
	IEnumerator CheckCouponInCoroutine(DataPack dataPack)
	{
		WWW www = new WWW(GetGameServerURL(), dataPack.wwwform);
		yield return www;
		
		if( www.error == null && IsExistSendDataInfo(dataPack.Key, dataPack.iTime) )
		{
			DebugMan.Log(dataPack.Key, www.text, "yellow");
			RemoveSendDataInfo(dataPack.Key, dataPack.iTime);

			// Released before any parsing, so the overlay goes away even when the header check or
			// the result fails.
			HideBlock();
			
			Hashtable ht = JSON.JsonDecode(www.text) as Hashtable;
			if( ht != null && CheckHeader(www.text) && ht["result"] != null )
			{
				int result = System.Convert.ToInt32(ht["result"]);
				if( result == 1 )	// success
				{
					if( ht["couponData"] != null )
					{
						try
						{
							List<CouponData> listCouponData = new List<CouponData>();
							ArrayList arrayListCoupon = (ArrayList)ht["couponData"];
							if( arrayListCoupon != null )
							{
								for( int i = 0; i < arrayListCoupon.Count; i++ )
								{
									// Entries carry T as the type and C as the count text.
									Hashtable ht_coupon = (Hashtable)arrayListCoupon[i];
									CouponData CD = new CouponData();
									CD.Type.set( System.Convert.ToInt32(ht_coupon["T"]) );
									CD.Count.set( ht_coupon["C"].ToString() );
									
									listCouponData.Add(CD);
								}
							}
							
							
							if( listCouponData != null )
							{
								// 하나의 쿠폰에는 하나의 계정 이동류의 보상만 넣는 것으로 한다.
								int LoadType = -1;
								string LoadUserID = string.Empty;
								// Types 100 and 101 request a data load instead of rewards, with C
								// holding the user ID to load. The first such entry wins and
								// becomes table type 0 or 1 for LoadData.
								for( int i = 0; i < listCouponData.Count; i++ )
								{
									if( listCouponData[i].Type.get() == 100 )
									{
										LoadType = 0;
										LoadUserID = listCouponData[i].Count.get().ToString();
										break;
									}
									else if( listCouponData[i].Type.get() == 101 )
									{
										LoadType = 1;
										LoadUserID = listCouponData[i].Count.get().ToString();
										break;
									}
								}


								// Without a load entry, every entry is applied in order: types
								// below 100 are rewards, and the others are deductions.
								if( LoadType < 0 )
								{
									for( int i = 0; i < listCouponData.Count; i++ )
									{
										if( listCouponData[i].Type.get() < 100 )
										{
											// The count text must be a whole number. A failure
											// throws into the empty catch, which leaves earlier
											// entries applied and the game data unsaved.
											int Count = System.Convert.ToInt32 ( listCouponData[i].Count.get() );
											GameData.GetReward((GiftType)listCouponData[i].Type.get(), Count, true);
										}
										else
										{
											int Count = System.Convert.ToInt32 ( listCouponData[i].Count.get() );

											switch( (GiftType)listCouponData[i].Type.get() )
											{
											case GiftType.Refund_Gold:
												// Refunds subtract Count and clamp at zero, so a
												// refund larger than the balance empties it: 30 gold
												// minus 50 leaves 0.
												GameData.user.Gold.Add(-Count);
												if( GameData.user.Gold.get() < 0 ) GameData.user.Gold.set(0);
												break;
											case GiftType.Refund_Cash:
												GameData.user.Cash.Add(-Count);
												if( GameData.user.Cash.get() < 0 ) GameData.user.Cash.set(0);
												break;
											case GiftType.Refund_Coin:
												GameData.user.Coin.Add(-Count);
												if( GameData.user.Coin.get() < 0 ) GameData.user.Coin.set(0);
												break;
											case GiftType.Refund_CoinLeague:
												GameData.user.CoinLeague.Add(-Count);
												if( GameData.user.CoinLeague.get() < 0 ) GameData.user.CoinLeague.set(0);
												break;
											case GiftType.Refund_LeaguePoint:
												GameData.user.LeaguePoint.Add(-Count);
												if( GameData.user.LeaguePoint.get() < 0 ) GameData.user.LeaguePoint.set(0);
												break;
											case GiftType.Refund_Item0:
												GameData.user.Item0.Add(-Count);
												if( GameData.user.Item0.get() < 0 ) GameData.user.Item0.set(0);
												break;
											case GiftType.Refund_Item1:
												GameData.user.Item1.Add(-Count);
												if( GameData.user.Item1.get() < 0 ) GameData.user.Item1.set(0);
												break;
											case GiftType.Refund_Item2:
												GameData.user.Item2.Add(-Count);
												if( GameData.user.Item2.get() < 0 ) GameData.user.Item2.set(0);
												break;
											case GiftType.Refund_MonthVIP0:
												// The VIP 0 refund ignores the coupon count. It
												// deducts 50 plus the value from
												// GetCashForRefundMonthVIP(0), and resets that VIP
												// only if it is on.
												Count = 50;
												Count += GameData.iapdata.GetCashForRefundMonthVIP(0);

												GameData.user.Cash.Add(-Count);
												if( GameData.user.Cash.get() < 0 ) GameData.user.Cash.set(0);
												
												if( GameData.iapdata.MonthVIP0_On.get() > 0 )
												{
													GameData.iapdata.ResetMonthVIP(0);
												}
												break;
											case GiftType.Refund_MonthVIP1:
												// The VIP 1 refund deducts only the
												// GetCashForRefundMonthVIP(1) amount, with the same
												// conditional reset.
												Count = 0;
												Count += GameData.iapdata.GetCashForRefundMonthVIP(1);

												GameData.user.Cash.Add(-Count);
												if( GameData.user.Cash.get() < 0 ) GameData.user.Cash.set(0);
												
												if( GameData.iapdata.MonthVIP1_On.get() > 0 )
												{
													GameData.iapdata.ResetMonthVIP(1);
												}
												break;
											case GiftType.Refund_ConsumableItems:
												// Deducts a fixed 5 of each consumable, clamping
												// each at zero.
												GameData.user.Item0.Add(-5);
												if( GameData.user.Item0.get() < 0 ) GameData.user.Item0.set(0);
												
												GameData.user.Item1.Add(-5);
												if( GameData.user.Item1.get() < 0 ) GameData.user.Item1.set(0);
												
												GameData.user.Item2.Add(-5);
												if( GameData.user.Item2.get() < 0 ) GameData.user.Item2.set(0);
												break;
											}
										}

									}
									// One save after all entries are applied.
									GameData.SaveGameData();
								}
								else
								{
									// LoadData shows its own overlay and replaces the local data
									// if its reply succeeds.
									LoadData(LoadUserID, string.Empty, LoadType);
								}
							}
						}
						catch
						{
						}
					}
				}
				else
				{
					string strKey = string.Empty;
					// Result codes 2, 3 and 4 map to the coupon message keys.
					switch( result )
					{
					case 2:			strKey = "MsgCouponNotExist";		break;
					case 3:			strKey = "MsgCouponAlreadyUse";		break;
					case 4:			strKey = "MsgCouponAlreadyGroup";	break;
					}
					Mng_MessageBox.instance.OK(Localization.instance.Get(strKey));
				}
			}
		}
		else
		{
			DebugMan.Log(dataPack.Key, www.error, "red");
			// On an error, the overlay stays up until the last attempt fails, so intermediate
			// retries do not release it.
			if( IsLastSendFailure(dataPack) ) HideBlock();
		}
		www.Dispose();
	}



	public void ReportSuspect()
	{
		DefaultUserInfo defaultuserinfo = new DefaultUserInfo();
		
		// Nothing is sent without a user ID, and the reply is only passed through CheckHeader.
		if( string.IsNullOrEmpty(defaultuserinfo.userID) ) return;
		
		DataPack pack = new DataPack("reportSuspect", null, string.Empty);
		PostDataSet[] dataset = new PostDataSet[2] {
			new PostDataSet("key", pack.Key),
			new PostDataSet("userID", defaultuserinfo.userID)
		};
		WWWForm form = new WWWForm();
		form.AddField("pak", Mng_Encryption.instance.GetHash(dataset));
		pack.wwwform = form;
		
		StartCoroutine(SendDataInCoroutine("ReportSuspectInCoroutine", pack));
	}
	
	IEnumerator ReportSuspectInCoroutine(DataPack dataPack)
	{
		WWW www = new WWW(GetGameServerURL(), dataPack.wwwform);
		yield return www;
		
		if( www.error == null && IsExistSendDataInfo(dataPack.Key, dataPack.iTime) )
		{
			DebugMan.Log(dataPack.Key, www.text, "yellow");
			RemoveSendDataInfo(dataPack.Key, dataPack.iTime);
			
			Hashtable ht = JSON.JsonDecode(www.text) as Hashtable;
			if( ht != null && CheckHeader(www.text) )
			{
			}
		}
		else
		{
			DebugMan.Log(dataPack.Key, www.error, "red");
		}
		www.Dispose();
	}


	public void SaveSummary(bool CheckTime = true)
	{
		// With CheckTime true, the request is sent only when CheckIntervalTime for the SST key
		// returns true, using the save interval from the checkServer reply. Passing false skips
		// this throttle.
		if( CheckTime )
		{
			bool isNotIntervalTime = CVLeaderBoard.CheckIntervalTime("SST", GameData.game.IntervalTime_Save.get());
			if( isNotIntervalTime == false ) return;
		}
		
		DefaultUserInfo defaultuserinfo = new DefaultUserInfo();
		
		if( string.IsNullOrEmpty(defaultuserinfo.userID) ) return;

		DataPack pack = new DataPack("saveSummary", null, string.Empty);
		// 19 fields of profile, currency, progress and counters, sent as text.
		PostDataSet[] dataset = new PostDataSet[19] {
			new PostDataSet("key", pack.Key),
			new PostDataSet("userID", defaultuserinfo.userID),
			new PostDataSet("playerName", defaultuserinfo.playerName),
			new PostDataSet("faceID", defaultuserinfo.facebookID),
			new PostDataSet("osID", defaultuserinfo.imageURL),
			new PostDataSet("level", GameData.user.Level.get().ToString()),
			new PostDataSet("rankclass", GameData.user.RankClass.get().ToString()),
			new PostDataSet("gold", GameData.user.Gold.get().ToString()),
			new PostDataSet("cash", GameData.user.Cash.get().ToString()),
			new PostDataSet("gold_earning", GameData.record.Earning_Gold.get().ToString()),
			new PostDataSet("cash_earning", GameData.record.Earning_Cash.get().ToString()),
			new PostDataSet("episode", GameData.user.NextEpisode.get().ToString()),
			new PostDataSet("stage", GameData.user.NextStage.get().ToString()),
			new PostDataSet("playcount_single", GameData.record.GetPlayCountSingle().ToString()),
			new PostDataSet("playcount_training", GameData.record.PlayCount_Training.get().ToString()),
			new PostDataSet("playcount_league", GameData.record.PlayCount_League.get().ToString()),
			new PostDataSet("killcount_enemies", GameData.record.RK_Single.GetKillCountTotal().ToString()),
			new PostDataSet("killcount_players", GameData.record.RK_League.GetKillCountTotal().ToString()),
			new PostDataSet("country", defaultuserinfo.flag)
		};
		WWWForm form = new WWWForm();
		form.AddField("pak", Mng_Encryption.instance.GetHash(dataset));
		pack.wwwform = form;
		
		StartCoroutine(SendDataInCoroutine("SaveSummaryInCoroutine", pack));
	}
	
	IEnumerator SaveSummaryInCoroutine(DataPack dataPack)
	{
		WWW www = new WWW(GetGameServerURL(), dataPack.wwwform);
		yield return www;
		
		if( www.error == null && IsExistSendDataInfo(dataPack.Key, dataPack.iTime) )
		{
			DebugMan.Log(dataPack.Key, www.text, "yellow");
			RemoveSendDataInfo(dataPack.Key, dataPack.iTime);
			
			Hashtable ht = JSON.JsonDecode(www.text) as Hashtable;
			if( ht != null && CheckHeader(www.text) )
			{
			}
		}
		else
		{
			DebugMan.Log(dataPack.Key, www.error, "red");
		}
		www.Dispose();
	}


	public void SaveData()
	{
		DefaultUserInfo defaultuserinfo = new DefaultUserInfo();
		if( string.IsNullOrEmpty(defaultuserinfo.userID) ) return;

		// Always throttled through the SDT key and the save interval, after the user ID check.
		bool isNotIntervalTime = CVLeaderBoard.CheckIntervalTime("SDT", GameData.game.IntervalTime_Save.get());
		if( isNotIntervalTime == false ) return;

		string savedata = PlayerPrefs.GetString("GameData", string.Empty);
		// Every '=' is replaced by a marker string before upload. LoadDataInCoroutine and
		// GetUserInStageInCoroutine turn the marker back into '='.
		savedata = savedata.Replace("=", "$$@#PWB#@$$");

		DataPack pack = new DataPack("saveUserData", null, string.Empty);
		// The count field carries the user's level.
		PostDataSet[] dataset = new PostDataSet[5] {
			new PostDataSet("key", pack.Key),
			new PostDataSet("userID", defaultuserinfo.userID),
			new PostDataSet("osID", defaultuserinfo.osID),
			new PostDataSet("count", GameData.user.Level.get().ToString()),
			new PostDataSet("data", savedata)
		};
		WWWForm form = new WWWForm();
		form.AddField("pak", Mng_Encryption.instance.GetHash(dataset));
		pack.wwwform = form;
		
		StartCoroutine(SendDataInCoroutine("SaveDataInCoroutine", pack));
	}
	
	IEnumerator SaveDataInCoroutine(DataPack dataPack)
	{
		WWW www = new WWW(GetGameServerURL(), dataPack.wwwform);
		yield return www;
		
		if( www.error == null && IsExistSendDataInfo(dataPack.Key, dataPack.iTime) )
		{
			DebugMan.Log(dataPack.Key, www.text, "yellow");
			RemoveSendDataInfo(dataPack.Key, dataPack.iTime);
			
			Hashtable ht = JSON.JsonDecode(www.text) as Hashtable;
			if( ht != null && CheckHeader(www.text) )
			{
			}
		}
		else
		{
			DebugMan.Log(dataPack.Key, www.error, "red");
		}
		www.Dispose();
	}
	
	
	public void LoadDataOSID(string osID)
	{
		DefaultUserInfo defaultuserinfo = new DefaultUserInfo();
		
		// The handler releases the overlay when a good reply arrives.
		ShowBlock();
		
		DataPack pack = new DataPack("loadDataOSID", null, string.Empty);
		PostDataSet[] dataset = new PostDataSet[3] {
			new PostDataSet("key", pack.Key),
			new PostDataSet("userID", defaultuserinfo.userID),
			new PostDataSet("osID", osID)
		};
		WWWForm form = new WWWForm();
		form.AddField("pak", Mng_Encryption.instance.GetHash(dataset));
		pack.wwwform = form;
		
		StartCoroutine(SendDataInCoroutine("LoadDataOSIDInCoroutine", pack));
	}
	
	IEnumerator LoadDataOSIDInCoroutine(DataPack dataPack)
	{
		WWW www = new WWW(GetGameServerURL(), dataPack.wwwform);
		yield return www;
		
		if( www.error == null && IsExistSendDataInfo(dataPack.Key, dataPack.iTime) )
		{
			DebugMan.Log(dataPack.Key, www.text, "yellow");
			RemoveSendDataInfo(dataPack.Key, dataPack.iTime);
			
			HideBlock();
			
			
			Hashtable ht = JSON.JsonDecode(www.text) as Hashtable;
			if( ht != null && CheckHeader(www.text) )
			{
				bool ShowPopupLoadFromOSID = false;

				// result must be the text 1 and userDataJson an array. Each entry gives userID,
				// count (stored as Level) and time in yyyyMMddHHmmss format.
				if( ht["result"] != null && string.Equals( ht["result"].ToString(), "1" ) && ht["userDataJson"] != null )
				{
					ArrayList arrayListUserDataFromOSID = (ArrayList)ht["userDataJson"];
					if( arrayListUserDataFromOSID != null && arrayListUserDataFromOSID.Count > 0 )
					{
						List<SavedDataFromOSID> listSavedDataFromOSID = new List<SavedDataFromOSID>();
						for( int i = 0; i < arrayListUserDataFromOSID.Count; i++ )
						{
							SavedDataFromOSID SDFO = new SavedDataFromOSID();
							Hashtable ht_SDFO = (Hashtable)arrayListUserDataFromOSID[i];
							SDFO.userID = ht_SDFO["userID"].ToString();
							SDFO.Level = System.Convert.ToInt32(ht_SDFO["count"]);
							SDFO.SavedTime = System.DateTime.ParseExact(ht_SDFO["time"].ToString(), "yyyyMMddHHmmss", null);
							
							listSavedDataFromOSID.Add(SDFO);
						}
						
						if( listSavedDataFromOSID.Count > 0 )
						{
							ShowPopupLoadFromOSID = true;
							// The popup is instantiated from an asset bundle and initialised with
							// every record.
							MessageBox_LoadUserDataFromOSID TmpMessage = Manager_AssetBundle.instance.GetGameObjectWithInstantiate("prefab_ui_messagebox_other", "MessageBox_LoadUserDataFromOSID", Vector3.zero, Quaternion.identity).GetComponent<MessageBox_LoadUserDataFromOSID>();
							TmpMessage.Init(listSavedDataFromOSID);
						}
					}
				}
				
				// When the header check passed but no records were shown, the tutorial manager is
				// told not to load Google Play data.
				if( !ShowPopupLoadFromOSID && Manager_Tutorial_Play.instance != null )
				{
					Manager_Tutorial_Play.instance.DontLoadGooglePlayData();
				}
			}
		}
		else
		{
			DebugMan.Log(dataPack.Key, www.error, "red");
		}
		www.Dispose();
	}
	
	
	public void LoadData(string userID, string osID, int tableType)
	{
		// At least one of userID or osID is needed, and an empty one is sent as '-'.
		if( string.IsNullOrEmpty(userID) && string.IsNullOrEmpty(osID) ) return;
		
		
		if( string.IsNullOrEmpty(userID) ) userID = "-";
		if( string.IsNullOrEmpty(osID) ) osID = "-";
		
		ShowBlock();
		
		DataPack pack = new DataPack("loadUserData", null, string.Empty);
		PostDataSet[] dataset = new PostDataSet[4] {
			new PostDataSet("key", pack.Key),
			new PostDataSet("userID", userID),
			new PostDataSet("osID", osID),
			new PostDataSet("tableType", tableType.ToString())
		};
		WWWForm form = new WWWForm();
		form.AddField("pak", Mng_Encryption.instance.GetHash(dataset));
		pack.wwwform = form;
		
		StartCoroutine(SendDataInCoroutine("LoadDataInCoroutine", pack));
	}
	
	IEnumerator LoadDataInCoroutine(DataPack dataPack)
	{
		WWW www = new WWW(GetGameServerURL(), dataPack.wwwform);
		yield return www;
		
		if( www.error == null && IsExistSendDataInfo(dataPack.Key, dataPack.iTime) )
		{
			DebugMan.Log(dataPack.Key, www.text, "yellow");
			RemoveSendDataInfo(dataPack.Key, dataPack.iTime);
			
			HideBlock();
			
			Hashtable ht = JSON.JsonDecode(www.text) as Hashtable;
			if( ht != null && CheckHeader(www.text) )
			{
				// On result 1, the downloaded data replaces the PlayerPrefs GameData string and is
				// loaded into GameData. The message then names ReloadScene as its action, which
				// returns to the title scene.
				if( ht["result"] != null && string.Equals( ht["result"].ToString(), "1" ) && ht["data"] != null )
				{
					string TmpSavedData = ht["data"].ToString();
					TmpSavedData = TmpSavedData.Replace("$$@#PWB#@$$", "=");
					PlayerPrefs.SetString("GameData", TmpSavedData);
					GameData.LoadGameData(TmpSavedData);
					Mng_MessageBox.instance.OK(Localization.instance.Get("MsgSuccessLoadData"), gameObject, "ReloadScene");
				}
			}
		}
		else
		{
			DebugMan.Log(dataPack.Key, www.error, "red");
			if( IsLastSendFailure(dataPack) ) HideBlock();
		}
		www.Dispose();
	}

	/// <summary>
	/// Referenced by name from the LoadData success message. It resets the loading state before
	/// loading the Title scene.
	/// </summary>
	void ReloadScene()
	{
		Mng_LoadingParent.ResetBeforeScene();
		Mng_Scenes.instance.LoadScene(SceneType.Title);
	}

	public void CheckReceipt(string receipt, string productID, string originData)
	{
		DefaultUserInfo defaultuserinfo = new DefaultUserInfo();
		
		if( string.IsNullOrEmpty(defaultuserinfo.userID) ) return;

		// Empty values are sent as '-'. productID is also kept in Data[0], so the handler reports
		// success for the same product.
		if( string.IsNullOrEmpty(receipt) )			receipt = "-";
		if( string.IsNullOrEmpty(productID) )		productID = "-";
		if( string.IsNullOrEmpty(originData) )		originData = "-";

		ShowBlock();

		DataPack pack = new DataPack("checkreceipt", null, string.Empty);
		PostDataSet[] dataset = new PostDataSet[7] {
			new PostDataSet("key", pack.Key),
			new PostDataSet("receipt", receipt),
			new PostDataSet("productID", productID),
			new PostDataSet("userID", defaultuserinfo.userID),
			new PostDataSet("osID", defaultuserinfo.osID),
			new PostDataSet("market", AManager.instance.marketType.ToString()),
			new PostDataSet("originData", originData)
		};
		WWWForm form = new WWWForm();
		form.AddField("pak", Mng_Encryption.instance.GetHash(dataset));
		pack.wwwform = form;
		pack.Data.Add(productID);
		
		StartCoroutine(SendDataInCoroutine("CheckReceiptInCoroutine", pack));
	}
	
	IEnumerator CheckReceiptInCoroutine(DataPack dataPack)
	{
		WWW www = new WWW(GetGameServerURL(), dataPack.wwwform);
		yield return www;
		
		if( www.error == null && IsExistSendDataInfo(dataPack.Key, dataPack.iTime) )
		{
			DebugMan.Log(dataPack.Key, www.text, "yellow");
			RemoveSendDataInfo(dataPack.Key, dataPack.iTime);

			HideBlock();
			
			Hashtable ht = JSON.JsonDecode(www.text) as Hashtable;
			if( ht != null && CheckHeader(www.text) && ht["result"] != null )
			{
				int result = System.Convert.ToInt32(ht["result"]);
				if( result == 1 )	// success
				{
					// If Manager_Billing is absent, a successful check has no further effect.
					if( Manager_Billing.Instance != null )
					{
						string productID = dataPack.Data[0].ToString();

						Manager_Billing.Instance.OnCheckReceiptSuccess(productID);
					}
				}
				else
				{
					// Any result other than 1 shows the purchase message, whose only action is
					// ApplicationQuit.
					Mng_MessageBox.instance.OK(Localization.instance.Get("Hack_Purchase"), gameObject, "ApplicationQuit");
				}
			}
		}
		else
		{
			DebugMan.Log(dataPack.Key, www.error, "red");
		}
		www.Dispose();
	}

	public void ReportAD(string adType, string adCompany, string adOption, int adValue)
	{
		DefaultUserInfo defaultuserinfo = new DefaultUserInfo();
		
		// Nothing is sent without a user ID.
		if( string.IsNullOrEmpty(defaultuserinfo.userID) ) return;
		
		DataPack pack = new DataPack("reportAD", null, string.Empty);
		PostDataSet[] dataset = new PostDataSet[6] {
			new PostDataSet("key", pack.Key),
			new PostDataSet("userID", defaultuserinfo.userID),
			new PostDataSet("adType", adType),
			new PostDataSet("adCompany", adCompany),
			new PostDataSet("adOption", adOption),
			new PostDataSet("adValue", adValue.ToString())
		};
		WWWForm form = new WWWForm();
		form.AddField("pak", Mng_Encryption.instance.GetHash(dataset));
		pack.wwwform = form;
		
		StartCoroutine(SendDataInCoroutine("ReportADInCoroutine", pack));
	}

	IEnumerator ReportADInCoroutine(DataPack dataPack)
	{
		WWW www = new WWW(GetGameServerURL(), dataPack.wwwform);
		yield return www;
		
		if( www.error == null && IsExistSendDataInfo(dataPack.Key, dataPack.iTime) )
		{
			DebugMan.Log(dataPack.Key, www.text, "yellow");
			RemoveSendDataInfo(dataPack.Key, dataPack.iTime);
			
			Hashtable ht = JSON.JsonDecode(www.text) as Hashtable;
			if( ht != null && CheckHeader(www.text) && ht["result"] != null )
			{
				int result = System.Convert.ToInt32(ht["result"]);
				if( result == 1 )	// success
				{
				}
			}
		}
		else
		{
			DebugMan.Log(dataPack.Key, www.error, "red");
		}
		www.Dispose();
	}



	public void CheckAvailablePlayerName(string playerName)
	{
		DefaultUserInfo defaultuserinfo = new DefaultUserInfo();
		
		if( string.IsNullOrEmpty(defaultuserinfo.userID) ) return;
		
		// Input stays blocked until a good reply arrives. The handler then releases it after only
		// a header check.
		ShowBlock();
		
		DataPack pack = new DataPack("checkPlayerName", null, string.Empty);
		PostDataSet[] dataset = new PostDataSet[3] {
			new PostDataSet("key", pack.Key),
			new PostDataSet("userID", defaultuserinfo.userID),
			new PostDataSet("playerName", playerName)
		};
		WWWForm form = new WWWForm();
		form.AddField("pak", Mng_Encryption.instance.GetHash(dataset));
		pack.wwwform = form;
		pack.Data.Add(playerName);
		
		StartCoroutine(SendDataInCoroutine("CheckAvailablePlayerNameInCoroutine", pack));
	}
	
	IEnumerator CheckAvailablePlayerNameInCoroutine(DataPack dataPack)
	{
		WWW www = new WWW(GetGameServerURL(), dataPack.wwwform);
		yield return www;
		
		if( www.error == null && IsExistSendDataInfo(dataPack.Key, dataPack.iTime) )
		{
			DebugMan.Log(dataPack.Key, www.text, "yellow");
			RemoveSendDataInfo(dataPack.Key, dataPack.iTime);

			HideBlock();
			
			Hashtable ht = JSON.JsonDecode(www.text) as Hashtable;
			if( ht != null && CheckHeader(www.text) && ht["result"] != null )
			{
			}
		}
		else
		{
			DebugMan.Log(dataPack.Key, www.error, "red");
		}
		www.Dispose();
	}




	public void SaveFacebookInfo(string userID, string fb_ID, string fb_Name, string fb_Gender, string fb_Locale, string fb_Email)
	{
		// userID and fb_ID are required, and the other empty fields are sent as '-'.
		if( string.IsNullOrEmpty(userID) || string.IsNullOrEmpty(fb_ID) ) return;
		if( string.IsNullOrEmpty(fb_Name) )				fb_Name = "-";
		if( string.IsNullOrEmpty(fb_Gender) )			fb_Gender = "-";
		if( string.IsNullOrEmpty(fb_Locale) )			fb_Locale = "-";
		if( string.IsNullOrEmpty(fb_Email) )				fb_Email = "-";
		
		DataPack pack = new DataPack("savefacebookinfo", null, string.Empty);
		PostDataSet[] dataset = new PostDataSet[7] {
			new PostDataSet("key", pack.Key),
			new PostDataSet("userID", userID),
			new PostDataSet("fb_ID", fb_ID),
			new PostDataSet("fb_Name", fb_Name),
			new PostDataSet("fb_Gender", fb_Gender),
			new PostDataSet("fb_Locale", fb_Locale),
			new PostDataSet("fb_Email", fb_Email)
		};
		WWWForm form = new WWWForm();
		form.AddField("pak", Mng_Encryption.instance.GetHash(dataset));
		pack.wwwform = form;
		
		StartCoroutine(SendDataInCoroutine("SaveFacebookInfoInCoroutine", pack));
	}
	
	IEnumerator SaveFacebookInfoInCoroutine(DataPack dataPack)
	{
		WWW www = new WWW(GetGameServerURL(), dataPack.wwwform);
		yield return www;
		
		if( www.error == null && IsExistSendDataInfo(dataPack.Key, dataPack.iTime) )
		{
			DebugMan.Log(dataPack.Key, www.text, "yellow");
			RemoveSendDataInfo(dataPack.Key, dataPack.iTime);
		}
		else
		{
			DebugMan.Log(dataPack.Key, www.error, "red");
		}
		www.Dispose();
	}



	/// <summary>
	/// Logs an event named by strFunctionName: eight standard fields followed by any extra fields.
	/// Log(name, a, b) builds 10 entries, with a at index 8 and b at index 9.
	/// </summary>
	public void Log(string strFunctionName, params PostDataSet[] TmpPostDataSet)
	{
		DataPack pack = new DataPack(strFunctionName, null, string.Empty);
		int DefaultlogCount = 8;
		int TmpCount = 0;
		// A params call with no extras passes an empty array. Null appears only when a caller
		// passes null explicitly; both cases give just the eight standard fields.
		if( TmpPostDataSet != null ) TmpCount = TmpPostDataSet.Length;
		PostDataSet[] dataset = new PostDataSet[DefaultlogCount + TmpCount];
		dataset[0] = new PostDataSet("key", pack.Key);
		dataset[1] = new PostDataSet("UserID", GameData.user.UserID.get());
		dataset[2] = new PostDataSet("UserLevel", GameData.user.Level.get().ToString());
		dataset[3] = new PostDataSet("Region", AManager.instance.publisherType.ToString());
		dataset[4] = new PostDataSet("MarketType", ((int)AManager.instance.marketType).ToString());
		dataset[5] = new PostDataSet("OsType", ((int)AManager.instance.osType).ToString());
		dataset[6] = new PostDataSet("ClientVersion", AManager.instance.GetClientVersion().ToString());
		// Play minutes with at most one decimal: 12.34 becomes 12.3 and 12.0 becomes 12.
		dataset[7] = new PostDataSet("ProgressTime", GameData.user.PlayMinute.ToString("0.#"));
		if( TmpPostDataSet != null )
		{
			for(int i = 0; i < TmpPostDataSet.Length; i++)
			{
				dataset[DefaultlogCount + i] = TmpPostDataSet[i];
			}
		}
		WWWForm form = new WWWForm();
		form.AddField("pak", Mng_Encryption.instance.GetHash(dataset));
		pack.wwwform = form;
		
		StartCoroutine(SendDataInCoroutine("LogInCoroutine", pack));
	}
	
	IEnumerator LogInCoroutine(DataPack dataPack)
	{
		WWW www = new WWW(GetGameServerURL(), dataPack.wwwform);
		yield return www;
		
		if( www.error == null && IsExistSendDataInfo(dataPack.Key, dataPack.iTime) )
		{
			DebugMan.Log(dataPack.Key, www.text, "green");
			RemoveSendDataInfo(dataPack.Key, dataPack.iTime);
		}
		else
		{
			DebugMan.Log(dataPack.Key, www.error, "red");
		}
		www.Dispose();
	}




	#region Log_PlayStage
	
	public void Log_PlayStage(PlayLogMission playlogMission)
	{
		DefaultUserInfo defaultuserinfo = new DefaultUserInfo();

		// The checkServer reply can switch this log off through DontSendPlayStageLog.
		if( GameData.game.DontSendPlayStageLog.get() > 0 ) return;

		// The equipment fields come from the current scene's play data, which must exist and have
		// at least three runes.
		UserPlayData TmpMyUserPlayData = Mng_Scenes.instance.playData.MyUserPlayData;
		
		
		DataPack pack = new DataPack("log_playstage", null, string.Empty);
		// 40 fields. The N1 format writes the two waste-time rates with one decimal and the
		// current culture's separators.
		PostDataSet[] dataset = new PostDataSet[40] {
			new PostDataSet("key", pack.Key),
			

			new PostDataSet("user_id", defaultuserinfo.userID),
			
			
			new PostDataSet("episode", playlogMission.EpisodeIndex.ToString()),
			new PostDataSet("stage", playlogMission.StageIndex.ToString()),
			new PostDataSet("goal", playlogMission.GoalType.ToString()),
			new PostDataSet("isclear", playlogMission.IsClear.ToString()),
			new PostDataSet("firstclear", playlogMission.FirstClear.ToString()),
			new PostDataSet("trycount", playlogMission.TryCount.ToString()),
			new PostDataSet("star0", playlogMission.Star0.ToString()),
			new PostDataSet("star1", playlogMission.Star1.ToString()),
			new PostDataSet("star2", playlogMission.Star2.ToString()),
			new PostDataSet("totaltime", playlogMission.TimeTotal.ToString()),
			new PostDataSet("playtime", playlogMission.TimePlay.ToString()),
			new PostDataSet("wastetime", playlogMission.TimeWaste.ToString()),
			new PostDataSet("wts_demand", playlogMission.WasteTimeRateDemandSpec.ToString("N1")),
			new PostDataSet("wts_my", playlogMission.WasteTimeRateMySpec.ToString("N1")),
			new PostDataSet("firecount_total", playlogMission.FireCountTotal.ToString()),
			new PostDataSet("firecount_valid", playlogMission.FireCountValid.ToString()),
			new PostDataSet("firecount_head", playlogMission.FireCountHead.ToString()),
			new PostDataSet("health_max", playlogMission.Health_Max.ToString()),
			new PostDataSet("health_remain", playlogMission.Health_Current.ToString()),
			new PostDataSet("damage_my", playlogMission.DamageMyPlayer.ToString()),
			new PostDataSet("damage_other", playlogMission.DamageOtherPlayer.ToString()),
			new PostDataSet("damage_myteam", playlogMission.DamageMyTeam.ToString()),
			new PostDataSet("user_level", playlogMission.Level.ToString()),
			new PostDataSet("character_type", TmpMyUserPlayData.character.Type.get().ToString()),
			new PostDataSet("weapon_type", TmpMyUserPlayData.weapon.Type.get().ToString()),
			new PostDataSet("weapon_level", TmpMyUserPlayData.weapon.Level.get().ToString()),
			new PostDataSet("armor_type", TmpMyUserPlayData.armor.Type.get().ToString()),
			new PostDataSet("armor_level", TmpMyUserPlayData.armor.Level.get().ToString()),
			new PostDataSet("rune_0_type", TmpMyUserPlayData.runes[0].Type.get().ToString()),
			new PostDataSet("rune_0_class", TmpMyUserPlayData.runes[0].Class.get().ToString()),
			new PostDataSet("rune_1_type", TmpMyUserPlayData.runes[1].Type.get().ToString()),
			new PostDataSet("rune_1_class", TmpMyUserPlayData.runes[1].Class.get().ToString()),
			new PostDataSet("rune_2_type", TmpMyUserPlayData.runes[2].Type.get().ToString()),
			new PostDataSet("rune_2_class", TmpMyUserPlayData.runes[2].Class.get().ToString()),
			new PostDataSet("item0", playlogMission.Item0.ToString()),
			new PostDataSet("item1", playlogMission.Item1.ToString()),
			new PostDataSet("item2", playlogMission.Item2.ToString()),
			new PostDataSet("version", AManager.instance.GetClientVersion())
		};
		
		WWWForm form = new WWWForm();
		form.AddField("pak", Mng_Encryption.instance.GetHash(dataset));
		pack.wwwform = form;
		
		// The handler started here is Log_ClearStageInCoroutine, so this string must match that
		// method's name.
		StartCoroutine(SendDataInCoroutine("Log_ClearStageInCoroutine", pack));
	}
	
	IEnumerator Log_ClearStageInCoroutine(DataPack dataPack)
	{
		WWW www = new WWW(GetGameServerURL(), dataPack.wwwform);
		yield return www;
		
		if( www.error == null && IsExistSendDataInfo(dataPack.Key, dataPack.iTime) )
		{
			DebugMan.Log(dataPack.Key, www.text, "yellow");
			RemoveSendDataInfo(dataPack.Key, dataPack.iTime);
		}
		else
		{
			DebugMan.Log(dataPack.Key, www.error, "red");
		}
		www.Dispose();
	}

	#endregion


	#region Server Protocol Functions
	/// <summary>
	/// Returns true when the reply may be processed. It resets IsPreVersion, then picks a message:
	/// a failed decode gives the server error message, a positive fix entry gives the maintenance
	/// message, and otherwise the client version is compared with the market's version.
	/// </summary>
	bool CheckHeader(string JSON)
	{
		string Msg = string.Empty;
		bool NeedMarketGo = false;

		AManager.instance.IsPreVersion.set(false);

		Hashtable ht = Procurios.Public.JSON.JsonDecode(JSON) as Hashtable;
		if( ht != null )
		{
			bool SetFixOn = false;
			if( ht["fix"] != null )
			{
				int fix = System.Convert.ToInt32(ht["fix"]);
				if( fix > 0 ) SetFixOn = true;
			}

			// 클라이언트 업데이트 및 점검 관련
			if( SetFixOn == false )
			{
				float ClientVersion = AManager.instance.GetClientVersion();
				
				// Starting from the client version means that a missing market key, or a market
				// not listed below, counts as equal and passes.
				float ServerVersion_Market = ClientVersion;
				switch( AManager.instance.marketType )
				{
				case MarketType.Google:
					if( ht["versionGoogle"] != null )
					{
						ServerVersion_Market = System.Convert.ToSingle(ht["versionGoogle"]);
					}
					break;
				case MarketType.Apple:
					if( ht["versionApple"] != null )
					{
						ServerVersion_Market = System.Convert.ToSingle(ht["versionApple"]);
					}
					break;
				case MarketType.OneStore:
					if( ht["versionOneStore"] != null )
					{
						ServerVersion_Market = System.Convert.ToSingle(ht["versionOneStore"]);
					}
					break;
				}
				
				
				// 마켓 버전이 더 높으면 팝업으로 업데이트 알림 및 마켓 이동
				if( ClientVersion < ServerVersion_Market )
				{
					// With client 1.2 and server 1.3, the update message is shown with GoToMarket
					// as its action, and the reply is rejected.
					Msg = "MsgNeedToUpdate";
					NeedMarketGo = true;
				}
				else if( ClientVersion > ServerVersion_Market )
				{
					// A client newer than the market version passes and is flagged through
					// IsPreVersion.
					AManager.instance.IsPreVersion.set(true);
				}
				else
				{
					Msg = string.Empty;
				}
			}
			else
			{
				Msg = "MsgServerFix";
			}
		}
		else
		{
			Msg = "MsgServerError";
		}
		
		// Any message means false. The update message routes its OK to GoToMarket, and all others
		// route it to ApplicationQuit.
		bool ResultOpen = true;
		if( string.IsNullOrEmpty(Msg) == false )
		{
			ResultOpen = false;

			if( NeedMarketGo )
			{
				Mng_MessageBox.instance.OK(Localization.instance.Get(Msg), gameObject, "GoToMarket");					
			}
			else
			{
				Mng_MessageBox.instance.OK(Localization.instance.Get(Msg), gameObject, "ApplicationQuit");					
			}
		}
		
		return ResultOpen;
	}
	
	/// <summary>
	/// Referenced by name from the blacklist-kick, rejected-purchase and header messages.
	/// </summary>
	void ApplicationQuit()
	{
		AManager.instance.Quit();
	}
	
	/// <summary>
	/// Opens the download URL from Manager_PlugIn, then quits.
	/// </summary>
	void GoToMarket()
	{
		Application.OpenURL(Manager_PlugIn.GetDownloadURL());
		AManager.instance.Quit();
	}

	
	#endregion



	#region Post Data to Server

	IEnumerator SendDataInCoroutine(string CoroutineName, DataPack dataPack)
	{
		// A request whose Key and iTime are already pending is ignored entirely, so the same
		// DataPack cannot start a second retry loop.
		if( IsExistSendDataInfo(dataPack.Key, dataPack.iTime) == false )
		{
			senddataInfos.Add(new SendDataInfo(dataPack.Key, dataPack.iTime));
			
			// Waits one physics step before the first attempt.
			yield return new WaitForFixedUpdate();
			
			int Cnt = 0;
			// Example with RetryCount 3 and RetryTime 5: attempts start at about 0, 5 and 10
			// seconds, each only if the record still exists. The loop never removes the record
			// itself. A RetryCount of 0 or less sends nothing.
			while( Cnt < RetryCount )
			{
				if( IsExistSendDataInfo(dataPack.Key, dataPack.iTime) )
				{
					Cnt++;
					// Starts the handler by name with the DataPack as its single argument. Earlier
					// attempts keep running.
					StartCoroutine(CoroutineName, dataPack);
				}
				else
				{
					break;
				}

				yield return new WaitForSeconds(RetryTime);
			}
		}
	}

	/// <summary>
	/// Linear search for a pending record with the same Key and iTime.
	/// </summary>
	public bool IsExistSendDataInfo(string Key, string iTime)
	{
		bool Result = false;
		
		for(int i = 0; i < senddataInfos.Count; i++)
		{
			if( string.Equals(senddataInfos[i].Key, Key) && string.Equals(senddataInfos[i].iTime, iTime) )
			{
				Result = true;
				break;
			}
		}
		
		return Result;
	}

	/// <summary>
	/// Removes every record with this Key and iTime, rescanning from the start after each removal.
	/// It does nothing when none match.
	/// </summary>
	public void RemoveSendDataInfo(string Key, string iTime)
	{
		while(true)
		{
			bool breakwhile = true;
			for(int i = 0; i < senddataInfos.Count; i++)
			{
				if( string.Equals(senddataInfos[i].Key, Key) && string.Equals(senddataInfos[i].iTime, iTime) )
				{
					senddataInfos.RemoveAt(i);
					breakwhile = false;
					break;
				}
			}
			
			if( breakwhile ) break;
		}
	}


	#endregion

	#endregion
}
