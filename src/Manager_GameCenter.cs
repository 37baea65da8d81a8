/*
 * Routes game-service calls (login, player identity, leaderboards and achievements) to
 * Manager_GooglePlay for the Google market or to Manager_IOS for Apple, choosing on each call from
 * AManager.instance.marketType. Other markets, including Amazon, get no platform call, so getters
 * return their defaults and actions do nothing. The show-UI methods start a login instead when the
 * player is not signed in, while score and achievement calls are dropped silently in that case. A
 * rating prompt opens the store download page on confirmation.
 */
using UnityEngine;
using System.Security.Cryptography;

using System;
using UnityEngine.UI;

public class Manager_GameCenter : MonoBehaviour
{
	private static Manager_GameCenter _instance;
	public static Manager_GameCenter Instance
	{
		get
		{
			if(_instance == null)
			{
				_instance = FindObjectOfType(typeof(Manager_GameCenter)) as Manager_GameCenter;
			}
			return _instance;
		}
	}

	/// <summary>
	/// Cached player picture. LogIn destroys and clears it before connecting.
	/// </summary>
	public Texture2D	MyPicture;

	public void Init()
	{
		switch(AManager.instance.marketType)
		{
		case MarketType.Google:
			{
				Manager_GooglePlay.Instance.InitGameCenter();
				
			}break;
			
		case MarketType.Apple:
			{
				Manager_IOS.Instance.InitGameCenter();
				
			}break;
		}
	}

	public void LogIn()
	{
		if(MyPicture != null)
		{
			DestroyImmediate(MyPicture);
		}
		MyPicture = null;
		
		switch(AManager.instance.marketType)
		{
		case MarketType.Google:
			{
				Manager_GooglePlay.Instance.LogIn();
				
			}break;
			
		case MarketType.Apple:
			{
				Manager_IOS.Instance.LogIn();
				
			}break;
		}
	}

	public bool IsLogIn()
	{
		bool Return = false;

		switch(AManager.instance.marketType)
		{
		case MarketType.Google:
			{
				Return = Manager_GooglePlay.Instance.IsLogIn();
				
			}break;
			
		case MarketType.Apple:
			{
				Return = Manager_IOS.Instance.IsLogIn();
				
			}break;
		}

		return Return;
	}

	public string GetID()
	{
		string Return = string.Empty;

		switch(AManager.instance.marketType)
		{
		case MarketType.Google:
			{
				Return = Manager_GooglePlay.Instance.PlayerId.Get();
				
			}break;
			
		case MarketType.Apple:
			{
				Return = Manager_IOS.Instance.PlayerId.Get();
				
			}break;
		}

		return Return;
	}

	public string GetName()
	{
		string Return = string.Empty;

		switch(AManager.instance.marketType)
		{
		case MarketType.Google:
			{
				Return = Manager_GooglePlay.Instance.PlayerName.Get();
				
			}break;
			
		case MarketType.Apple:
			{
				Return = Manager_IOS.Instance.PlayerName.Get();
				
			}break;
		}

		// An empty name, or any name on an unsupported market, becomes "-".
		if(string.IsNullOrEmpty(Return))
		{
			Return = "-";
		}

		return Return;
	}

	public string GetImageURL()
	{
		string Return = string.Empty;
		
		switch(AManager.instance.marketType)
		{
		case MarketType.Google:
			{
				Return = Manager_GooglePlay.Instance.ImageURL.Get();
				
			}break;
			
		case MarketType.Apple:
			{
				Return = Manager_IOS.Instance.ImageURL.Get();
				
			}break;
		}
		
		return Return;
	}

	public bool IsMyURL(string TmpURL)
	{
		bool Return = false;

		string CompareURL = string.Empty;
		switch(AManager.instance.marketType)
		{
		case MarketType.Google:
			{
				CompareURL = Manager_GooglePlay.Instance.ImageURL.Get();
				
			}break;
			
		case MarketType.Apple:
			{
				CompareURL = Manager_IOS.Instance.ImageURL.Get();
				
			}break;
		}

		// The URL is compared only while signed in, so a matching URL still gives false when
		// logged out.
		if(IsLogIn())
		{
			if(string.Equals(CompareURL, TmpURL))
			{
				Return = true;
			}
		}

		return Return;
	}

	public void ShowAchievementsUI()
	{
		if(IsLogIn())
		{
			switch(AManager.instance.marketType)
			{
			case MarketType.Google:
				{
					Manager_GooglePlay.Instance.ShowAchievementsUI();
					
				}break;
				
			case MarketType.Apple:
				{
					Manager_IOS.Instance.ShowAchievementsUI();
					
				}break;
			}
		}
		else
		{
			LogIn();
		}
	}

	public void ShowLeaderBoardsUI()
	{
		if(IsLogIn())
		{
			switch(AManager.instance.marketType)
			{
			case MarketType.Google:
				{
					Manager_GooglePlay.Instance.ShowLeaderBoardsUI();
					
				}break;
				
			case MarketType.Apple:
				{
					Manager_IOS.Instance.ShowLeaderBoardsUI();
					
				}break;
			}
		}
		else
		{
			LogIn();
		}
	}

	public void SubmitScore(LeaderboardType leaderboardType, long score)
	{
		if(IsLogIn())
		{
			string leaderboardID = Manager_PlugIn.GetLeaderboardID(leaderboardType);

			if(!string.IsNullOrEmpty(leaderboardID))
			{
				UM_Leaderboard TmpUM_Leaderboard = new UM_Leaderboard();

				// The ID goes into the field for the current market. For Amazon the field is set,
				// but nothing is submitted below.
				switch(AManager.instance.marketType)
				{
				case MarketType.Google:
					TmpUM_Leaderboard.AndroidId = leaderboardID;
					break;
					
				case MarketType.Apple : 
					TmpUM_Leaderboard.IOSId = leaderboardID;
					break;
					
				case MarketType.Amazon : 
					TmpUM_Leaderboard.AmazonId = leaderboardID;
					break;
				}

				switch(AManager.instance.marketType)
				{
				case MarketType.Google:
					{
						Manager_GooglePlay.Instance.SubmitScore(TmpUM_Leaderboard, score);
					}break;
					
				case MarketType.Apple:
					{
						Manager_IOS.Instance.SubmitScore(TmpUM_Leaderboard, score);
					}break;
						
				case MarketType.Amazon:
					{
									
					}break;
				}
			}
		}
	}

	public void IncrementAchievement(AchievementType achievementType, float GameCenterPercent)
	{
		if(IsLogIn())
		{
			// Looks up the info for the type and delegates to the AchievementInfo overload, which
			// checks the login again.
			AchievementInfo mAchievementInfo = Manager_Achievement.GetAchievementInfo(achievementType);
			IncrementAchievement(mAchievementInfo, GameCenterPercent);
		}
	}

	public void IncrementAchievement(AchievementInfo achievementInfo, float GameCenterPercent)
	{
		if(IsLogIn())
		{
			string achievementID = Manager_PlugIn.GetAchievementID(achievementInfo.achievementType);

			if(!string.IsNullOrEmpty(achievementID))
			{
				UM_Achievement TmpUM_Achievement = new UM_Achievement();

				switch(AManager.instance.marketType)
				{
				case MarketType.Google:
					TmpUM_Achievement.AndroidId = achievementID;
					break;
					
				case MarketType.Apple : 
					TmpUM_Achievement.IOSId = achievementID;
					break;
					
				case MarketType.Amazon : 
					TmpUM_Achievement.AmazonId = achievementID;
					break;
				}
				
				// A MaxValue of 1 or less is treated as a one-shot achievement. Larger values are
				// incremental, with Steps equal to MaxValue, and GameCenterPercent is passed on to
				// the platform call.
				if(achievementInfo.MaxValue.Get() <= 1)
				{
					TmpUM_Achievement.IsIncremental = false;
				}
				else
				{
					TmpUM_Achievement.IsIncremental = true;
				}
				
				TmpUM_Achievement.Steps = achievementInfo.MaxValue.Get();
				
				switch(AManager.instance.marketType)
				{
				case MarketType.Google:
					{
						Manager_GooglePlay.Instance.IncrementAchievement(TmpUM_Achievement, GameCenterPercent);
					}break;
					
				case MarketType.Apple:
					{
						Manager_IOS.Instance.IncrementAchievement(TmpUM_Achievement, GameCenterPercent);
					}break;
						
				case MarketType.Amazon:
					{
									
					}break;
				}
			}
		}
	}

	public void ShowRatingPopup()
	{
		Mng_Audios.instance.PlayOneShotAudioInMain(AudioEffectInMain.ADVideo, true);
		// Confirming invokes GoToMarket through the message box, which logs an analytics event and
		// opens the download URL.
		Mng_MessageBox.instance.OKCancel(Localization.instance.Get("QRatingPopup"), gameObject, "GoToMarket");
	}

	void GoToMarket()
	{
		Manager_Analytics.CustomEvent("ShowRatingPopup");

		Application.OpenURL(Manager_PlugIn.GetDownloadURL());
	}
}
