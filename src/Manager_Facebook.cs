/*
 * Wraps the Facebook SDK for login, profile, friend list, invites and purchase logging, and keeps
 * the signed-in user's ID, name and friend list on one scene object reached through instance.
 * Awake and resume either start the SDK or report app activation, and once the SDK is initialised
 * an existing session triggers GetMyInfo. LogIn clears cached state; the login callback then
 * stores user_id and calls GetMyInfo, whose callback sets the name, grants a one-time login reward
 * and may fetch friends. Invite opens a request dialog whose recipients are stored as pending
 * invites, and a later friend fetch turns pending invites that now appear as friends into rewards.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using System.Security.Cryptography;

using System;
using UnityEngine.UI;

using Facebook.Unity;

public class Manager_Facebook : MonoBehaviour
{
	/// <summary>
	/// Facebook user ID. IsLogIn treats the user as signed in only while this is non-empty, and it
	/// is cleared when a login starts or when response parsing fails.
	/// </summary>
	public SString ID;

	public SString Name;

	public Texture2D MyPicture;

	/// <summary>
	/// Set once a friends response arrives and parsing begins. LogIn, GetFriends and any parse
	/// exception reset it, so true means listFacebookFriend holds a fetched result.
	/// </summary>
	public bool OnInitGetFacebookFriend = false;
	public List<FacebookFriend> listFacebookFriend = new List<FacebookFriend>();

	private static Manager_Facebook s_Instance = null;
	/// <summary>
	/// Looks the manager up in the scene on first access and caches it; returns null when the scene
	/// has none.
	/// </summary>
	public static Manager_Facebook instance
	{
		get
		{
			if (s_Instance == null)
			{
				s_Instance = FindObjectOfType(typeof(Manager_Facebook)) as Manager_Facebook;
			}
			return s_Instance;
		}
	}

	void OnApplicationQuit()
	{
		// Clearing the cache on quit makes the next access search the scene again instead of
		// reusing the old reference.
		s_Instance = null;
	}

	void Awake()
	{
		// Facebook is skipped entirely for the OneStore market. Otherwise an initialised SDK only
		// reports app activation, and an uninitialised one is started.
		if(AManager.instance.marketType != MarketType.OneStore)
		{
			if(FB.IsInitialized)
			{
				FB.ActivateApp();
			}
			else
			{
				Init();
			}
		}
	}

	/// <summary>
	/// Requires an initialised SDK, a logged-in SDK session and a non-empty ID. Right after the SDK
	/// login succeeds, and before user_id or the /me id is stored, this still returns false.
	/// </summary>
	public bool IsLogIn()
	{
		bool Return = false;

		if(FB.IsInitialized && FB.IsLoggedIn)
		{
			if(!string.IsNullOrEmpty(ID.Get()))
			{
				Return = true;
			}
		}

		return Return;
	}

	/// <summary>
	/// Returns false whenever the user is not logged in, even if TmpID equals the cached ID.
	/// </summary>
	public bool IsMyID(string TmpID)
	{
		bool Return = false;

		if(IsLogIn())
		{
			if(string.Equals(ID.Get(), TmpID))
			{
				Return = true;
			}
		}

		return Return;
	}

	public void Init()
	{
		// OnInitComplete runs when initialisation finishes. OnHideUnity is the SDK's hide callback
		// and does nothing here.
		FB.Init(OnInitComplete, OnHideUnity, null);
	}

	private void OnInitComplete()
	{
		// With a session that is already active, GetMyInfo fills ID from the profile's id field
		// when ID is empty.
		if(FB.IsInitialized)
		{
			FB.ActivateApp();
			
			GetAppLink();
			FetchDeferredAppLinkData();

			if(FB.IsLoggedIn)
			{
				GetMyInfo();
			}
		}
	}
	
	private void OnHideUnity(bool isGameShown) {}

	void OnApplicationPause(bool pauseStatus)
	{
		// Activation is reported, or initialisation retried, only on resume, when pauseStatus is
		// false.
		if(!pauseStatus)
		{
			if(FB.IsInitialized)
			{
				FB.ActivateApp();
			}
			else
			{
				Init();
			}
		}
	}

	public void LogPurchase(float priceAmount, string priceCurrency, string packageName)
	{
		Dictionary<string,object> Parameters = new Dictionary<string,object>();
		// The package name travels as an extra event parameter next to the price and currency.
		Parameters["mygame_packagename"] = packageName;
		
		FB.LogPurchase(priceAmount, priceCurrency, Parameters); 
	}

	public void GetAppLink()
	{
		FB.GetAppLink(GetAppLinkCallback);
	}

	private void GetAppLinkCallback(IAppLinkResult result)
	{
		if(!String.IsNullOrEmpty(result.Url))
		{
			int request_idsIndex = new Uri(result.Url).Query.IndexOf("request_ids");
			if(request_idsIndex != -1)
			{
			}
		}
	}

	public void FetchDeferredAppLinkData()
	{
		FB.Mobile.FetchDeferredAppLinkData(FetchDeferredAppLinkDataCallback);
	}

	private void FetchDeferredAppLinkDataCallback(IAppLinkResult result)
	{
		if(!String.IsNullOrEmpty(result.Url))
		{
		}
	}

	public void QLogin()
	{
		// The prompt text depends on whether the login reward is still unclaimed
		// (RewardLoginFacebook at or below 0). The GameObject and the method name LogIn are handed
		// to the message box for its confirm action.
		if(GameData.user.RewardLoginFacebook.Get() <= 0)
		{
			Mng_MessageBox.instance.OKCancel(Localization.instance.Get("QLoginFacebookWithReward"), gameObject, "LogIn");
		}
		else
		{
			Mng_MessageBox.instance.OKCancel(Localization.instance.Get("QLoginFacebook"), gameObject, "LogIn");
		}
	}

	public void LogIn()
	{
		// All cached profile and friend state is cleared before the request, so after a failed or
		// cancelled login IsLogIn reports logged out.
		ID.Set(string.Empty);
		Name.Set(string.Empty);
		if(MyPicture != null)
		{
			// The texture is destroyed, not just dropped, so its memory is released.
			DestroyImmediate(MyPicture);
		}
		MyPicture = null;
		OnInitGetFacebookFriend = false;
		listFacebookFriend.Clear();
		
		// user_friends is needed for the /me/friends request made by GetFriends.
		var perms = new List<string>(){"public_profile", "email", "user_friends"};
		FB.LogInWithReadPermissions(perms, OnLogInComplete);
	}

	protected void OnLogInComplete(IResult result)
    {
		if(result == null)
		{
			return;
		}

		if(!string.IsNullOrEmpty(result.Error))
		{
           	DebugMan.Log(result.Error);
        }
        else if (result.Cancelled)
		{
            DebugMan.Log(result.RawResult);
        }
        else
		{
			DebugMan.Log("Success Login !");

			try
			{
				string JSON = result.RawResult;
				// The raw login result is parsed for user_id. A missing key skips GetMyInfo, and
				// any exception, including a null parse result, clears ID.
				Hashtable hashtable = Procurios.Public.JSON.JsonDecode(JSON) as Hashtable;
				if(hashtable["user_id"] != null)
				{
					ID.Set( hashtable["user_id"].ToString() );

					GetMyInfo();
				}
			}
			catch
			{
				ID.Set(string.Empty);
			}
		}
    }

	public void GetMyInfo()
	{
		FB.API("/me?fields=id,name,email,gender,locale", HttpMethod.GET, OnGetMyInfoComplete);
	}

	protected void OnGetMyInfoComplete(IResult result)
    {
		if(result == null)
		{
			return;
		}

		if(!string.IsNullOrEmpty(result.Error))
		{
        }
        else if (result.Cancelled)
		{
        }
        else
		{
			DebugMan.Log("Success OnGetMyInfoComplete !" + result.RawResult);
			
			try
			{
				string JSON = result.RawResult;
				Hashtable hashtable = Procurios.Public.JSON.JsonDecode(JSON) as Hashtable;
				if(hashtable != null)
				{
					// An ID stored at login takes precedence. The profile id is used only when
					// none is stored yet, as with a session restored at start-up.
					if(string.IsNullOrEmpty(ID.Get()))
					{
						if(hashtable["id"] != null)
						{
							ID.Set( hashtable["id"].ToString() );
						}
					}

					if(hashtable["name"] != null)
					{
						Name.Set( hashtable["name"].ToString() );
					}
					// An empty name is replaced with "-".
					if(string.IsNullOrEmpty(Name.ToString()))
					{
						Name.Set("-");
					}

					if(Mng_MainUI.instance != null)
					{
						Mng_MainUI.instance.RenewFacebookUI();

						// The one-time login reward is paid only when the main UI exists: 10 cash,
						// the flag set to 1 and saved, then the profile details sent to the game
						// server.
						if(GameData.user.RewardLoginFacebook.Get() <= 0)
						{
							GameData.GetReward(GiftType.Cash, 10, true);

							GameData.user.RewardLoginFacebook.Set(1);
							GameData.SaveGameData();

							string EMail = "-";
							if(hashtable["email"] != null)
							{
								EMail = hashtable["email"].ToString();
							}

							// A gender of "male" maps to M, any other present value maps to F, and
							// a missing field stays "-".
							string Gendar = "-";
							if(hashtable["gender"] != null)
							{
								if(string.Equals(hashtable["gender"].ToString(), "male"))
								{
									Gendar = "M";
								}
								else
								{
									Gendar = "F";
								}
							}

							string Locale = "-";
							if(hashtable["locale"] != null)
							{
								Locale = hashtable["locale"].ToString();
							}
							
							if(GameServerManager.Instance != null)
							{
								GameServerManager.Instance.SaveFacebookInfo(GameData.user.UserID.Get(), ID.Get(), Name.Get(), Gendar, Locale, EMail);
							}
						}
					}
					
					// Friends are fetched only while the invite popup is open, after the popup is
					// refreshed.
					if(Mng_PopupInLobby.instance != null && Mng_PopupInLobby.instance != null && Mng_PopupInLobby.instance.popupInvite.gameObject.activeInHierarchy)
					{
						Mng_PopupInLobby.instance.popupInvite.RenewAll();

						GetFriends();
					}
					
					if(Mng_MainUI.instance != null)
					{
						Mng_MainUI.instance.RenewFacebookUI();
					}
				}
			}
			catch
			{
				// Any exception while applying the profile clears ID, which makes IsLogIn false.
				ID.Set(string.Empty);
			}
        }
    }

	public void GetFriends()
	{
		// Clearing first keeps OnInitGetFacebookFriend false and the list empty until a successful
		// response arrives. An error or a cancel leaves them that way.
		OnInitGetFacebookFriend = false;
		listFacebookFriend.Clear();
		
		FB.API("/me/friends", HttpMethod.GET, OnGetFriendsComplete);
	}

	protected void OnGetFriendsComplete(IResult result)
    {
		if(result == null)
		{
			return;
		}

		if(!string.IsNullOrEmpty(result.Error))
		{
        }
        else if (result.Cancelled)
		{
        }
        else
		{
			CheckOnGetFriendsComplete(result.RawResult);
        }
    }

	void CheckOnGetFriendsComplete(string JSON)
	{
		DebugMan.Log("Success OnGetFriendsComplete !" + JSON);
		
		listFacebookFriend.Clear();
		
		try
		{
			// Set before parsing so that a parsed result counts as loaded even when it holds no
			// friends; the catch block reverses it.
			OnInitGetFacebookFriend = true;

			Hashtable hashtable = Procurios.Public.JSON.JsonDecode(JSON) as Hashtable;
			if(hashtable != null)
			{
				if(hashtable["data"] != null)
				{
					ArrayList data = (ArrayList)hashtable["data"];
					if(data != null)
					{
						for(int i=0;i<data.Count;i++)
						{
							Hashtable hashtable_Each = (Hashtable)data[i];
							if(hashtable_Each != null)
							{
								FacebookFriend TmpFacebookFriend;
								TmpFacebookFriend = new FacebookFriend();
								// Each entry must carry both id and name. A missing key throws,
								// and the catch then discards the whole list.
								TmpFacebookFriend.ID = hashtable_Each["id"].ToString();
								TmpFacebookFriend.Name = hashtable_Each["name"].ToString();
								
								listFacebookFriend.Add(TmpFacebookFriend);
							}	
						}
					}
				}
			}

			if(listFacebookFriend.Count > 0 && GameData.invitefriend.listInviteInfo.Count > 0)
			{
				int RewardValue = 0;
				bool IsReward = false;
				
				// Matches pending invites against the friend list. Each match removes the invite
				// at i and moves on to the next i, so the scan repeats until a full pass finds no
				// match. A matched ID not yet in listComplete adds one to RewardValue and is
				// passed to Add(true, ...).
				while(true)
				{
					bool IsEnd = true;
					for(int i=0;i<GameData.invitefriend.listInviteInfo.Count;i++)
					{
						for(int k=0; k<listFacebookFriend.Count; k++)
						{
							string ID = GameData.invitefriend.listInviteInfo[i].ID;

							if(string.Equals(ID, listFacebookFriend[k].ID))
							{
								bool IsComplete = true;
								for(int j=0; j<GameData.invitefriend.listComplete.Count; j++)
								{
									if(string.Equals(ID, GameData.invitefriend.listComplete[j]))
									{
										IsComplete = false;
										break;
									}
								}

								if(IsComplete)
								{
									RewardValue++;
									GameData.invitefriend.Add(true, ID);
								}

								GameData.invitefriend.listInviteInfo.RemoveAt(i);
								IsEnd = false;
								
								IsReward = true;
	
								break;							
							}
						}
					}

					if(IsEnd)
					{
						break;
					}
				}

				// Each friend who joined pays the base reward, and each tier whose goal the completed
				// count has just reached pays its gift.
				if(RewardValue > 0)
				{
					GameData.GetReward(GiftType.Cash, CVInvite.FacebookInviteDefault * RewardValue, true);
					int CompleteCount = GameData.invitefriend.listComplete.Count;
					// Tiers are read by index until one has a Goal of 0 or less.
					for(int i=0; CVInvite.GetInviteRewardSet(i).Goal.get() > 0; i++)
					{
						InviteRewardSet TmpInviteRewardSet = CVInvite.GetInviteRewardSet(i);
						int Goal = TmpInviteRewardSet.Goal.get();
						// A tier pays only if this batch crossed its goal. For example,
						// CompleteCount 5 with RewardValue 2 pays goals 4 and 5, because 5 - 2 = 3
						// is below both, but does not pay goal 3.
						if(CompleteCount >= Goal && CompleteCount - RewardValue < Goal)
						{
							GameData.GetReward(TmpInviteRewardSet.GetGiftType(), TmpInviteRewardSet.giftValue.get(), true);
						}
					}
				}

				// The data is saved whenever any invite matched, even an already completed one
				// that paid no reward.
				if(IsReward)
				{
					GameData.SaveGameData();
					
					if(Mng_PopupInLobby.instance != null && Mng_PopupInLobby.instance != null && Mng_PopupInLobby.instance.popupInvite.gameObject.activeInHierarchy)
					{
						Mng_PopupInLobby.instance.popupInvite.RenewAll();
					}
				}
			}
		}
		catch
		{
			OnInitGetFacebookFriend = false;
			listFacebookFriend.Clear();
		}
	}

	public void Invite()
	{
		string[] TmpTo = null;
		// Collects every pending and completed invite ID. When there are none, TmpTo stays null.
		if(GameData.invitefriend.listInviteInfo.Count > 0 || GameData.invitefriend.listComplete.Count > 0)
		{
			List<string> TmpSort = new List<string>();

			for(int i=0;i<GameData.invitefriend.listInviteInfo.Count;i++)
			{
				TmpSort.Add(GameData.invitefriend.listInviteInfo[i].ID);
			}
			for(int i=0;i<GameData.invitefriend.listComplete.Count;i++)
			{
				TmpSort.Add(GameData.invitefriend.listComplete[i]);
			}

			TmpTo = new string[TmpSort.Count];
			for(int i=0;i<TmpSort.Count;i++)
			{
				TmpTo[i] = TmpSort[i];
			}
		}

		// In the SDK's AppRequest parameter order, TmpTo is the excluded-ID list, so those people
		// are left out of the dialog. 1000 is the recipient cap and "message" is the data payload.
		FB.AppRequest("Invite", null, null, TmpTo, 1000, "message", Localization.instance.Get("SniperGirls"), OnAppRequestComplete);
	}

	protected void OnAppRequestComplete(IResult result)
    {
		if(result == null)
		{
			return;
		}

		if(!string.IsNullOrEmpty(result.Error))
		{
        }
        else if (result.Cancelled)
		{
        }
        else
		{
			CheckOnAppRequestComplete(result.RawResult);
        }
    }

	void CheckOnAppRequestComplete(string JSON)
	{
		DebugMan.Log("Success OnAppRequestComplete !" + JSON);

		try
		{
			Hashtable hashtable = Procurios.Public.JSON.JsonDecode(JSON) as Hashtable;

			// The dialog result's to field is a comma-separated ID list. If the field is missing,
			// the call throws and the empty catch drops the whole result.
			string[] Result = hashtable["to"].ToString().Split(',');
			if(Result != null && Result.Length > 0)
			{
				List<string> listInvite_To = new List<string>();

				for(int i=0;i<Result.Length;i++)
				{
					// An ID counts as new only if it is not a known app friend, not a pending
					// invite and not a completed invite.
					bool IsNewUser = true;
					string CheckID = Result[i];

					// FacebookFriendList
					for(int j=0;j<listFacebookFriend.Count;j++)
					{
						if(string.Equals(CheckID, listFacebookFriend[j].ID))
						{
							IsNewUser = false;
							break;
						}
					}

					// GameData.invitefriend.listInviteInfo
					if(IsNewUser)
					{
						for(int j=0;j<GameData.invitefriend.listInviteInfo.Count;j++)
						{
							if(string.Equals(CheckID, GameData.invitefriend.listInviteInfo[j].ID))
							{
								IsNewUser = false;
								break;
							}
						}
					}

					// GameData.invitefriend.listComplete
					if(IsNewUser)
					{
						for(int j=0;j<GameData.invitefriend.listComplete.Count;j++)
						{
							if(string.Equals(CheckID, GameData.invitefriend.listComplete[j]))
							{
								IsNewUser = false;
								break;
							}
						}
					}

					if(IsNewUser)
					{
						listInvite_To.Add(CheckID);
					}
				}

				if(listInvite_To.Count > 0)
				{
					for(int i=0;i < listInvite_To.Count;i++)
					{
						// New IDs are stored as pending (false), and later friend fetches match
						// them against listFacebookFriend.
						GameData.invitefriend.Add(false, listInvite_To[i]);
					}

					GameData.SaveGameData();
					
					// UI Update
					if(Mng_PopupInLobby.instance != null && Mng_PopupInLobby.instance != null && Mng_PopupInLobby.instance.popupInvite.gameObject.activeInHierarchy)
					{
						Mng_PopupInLobby.instance.popupInvite.RenewAll();

						// Fetching friends again here lets the newly recorded invites be matched
						// right away while the popup is open.
						GetFriends();
					}
				}
			}
		}
		catch
		{
		}
	}
}
