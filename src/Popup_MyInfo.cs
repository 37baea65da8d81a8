/*
 * Fills a player statistics screen each time it is shown: ShowListener calls Renew, which reads
 * GameData.user, GameData.record, stage records and achievements and writes labels and progress
 * bars. Renew reuses one float, tmpExpRate, for each ratio it shows as a bar or a percentage. Most
 * sections reset that float to 0 and divide only when the denominator is above 0, so empty records
 * show 0%. Percentages go through N0 formatting and are rounded to whole numbers.
 */
using System.Collections.Generic;
using UnityEngine;

public class Popup_MyInfo : Popup_Parent
{
	public UnityText UT_UserLevel;

	public UnityText UT_UserExp;
	public UIProgressBar Prg_UserExp;
	
	public PackedSprite PS_RankClass;
	public UnityText UT_RankClass;
	public UnityText UT_RankClassExp;
	public UnityText UT_RankClassExpRate;
	public UIProgressBar Prg_RankClassExpRate;
	
	public UnityText UT_LeagueResult_Top100;
	public UnityText UT_LeagueResult_BestLeaguePoint;
	
	public UnityText UT_FinalMission;
	public UnityText UT_ProgressMission;
	public UIProgressBar Prg_ProgressMission;
	
	public UnityText UT_SumStarCount;
	public UIProgressBar Prg_SumStarCount;
	
	public UnityText UT_Achievement;
	public UIProgressBar Prg_Achievement;

	public UnityText UT_PlayCountMission;
	public UnityText UT_PlayCountTraining;
	public UnityText UT_PlayCountLeague;
	public UnityText UT_PlayCountRankEpisode;
	public UnityText UT_PlayCountNewWeapon;
	
	public UnityText UT_KillCount_Total_Single;
	public UnityText UT_KillCount_Head_Single;
	public UnityText UT_KillCount_Body_Single;
	public UnityText UT_KillCount_Arms_Single;
	public UnityText UT_KillCount_Hands_Single;
	public UnityText UT_KillCount_Thighs_Single;
	public UnityText UT_KillCount_Legs_Single;
	
	public UnityText UT_WinCount;
	public UnityText UT_WinRate;
	public UnityText UT_KillCount_Total_Multi;
	public UnityText UT_KillCount_Head_Multi;
	
	public UnityText UT_FireCountTotal;
	public UnityText UT_FireCountValid;
	public UnityText UT_FireCountHead;
	public UnityText UT_FireCountHitRate;
	public UnityText UT_FireCountCriticalRate;
	
	public UnityText UT_EaringGold;
	public UnityText UT_EaringCash;
	
	protected override void ShowListener()
	{
		// Renew runs on every show, so values match the data at that moment.
		Renew();
	}
	
	protected override void HideListener()
	{
	}
	
	private void Renew()
	{
		#region background
		Manager_BackGround.instance.ShowBackGroundWithLight(Vector3.zero, 1f, BackGroundLayer.Main);
		#endregion
		
		#region Level and Exp
		// The stored level is shown plus one, so 0 appears as 1.
		this.UT_UserLevel.Text = (GameData.user.Level.Get() + 1).ToString();
		
		int currentExp = GameData.user.Exp.Get();
		int nextExp = CVUserLevel.GetExpForLevelUp(GameData.user.Level.Get());
		float tmpExpRate = 0f;
		// The label uses current exp over the exp needed, while the bar takes GetExpRate; when 0
		// exp is needed, the label stays at 0%.
		if (nextExp > 0)
		{
			tmpExpRate = (float)currentExp / (float)nextExp;
		}
		// N0 rounds, so a rate of 0.456 shows as 46%.
		this.UT_UserExp.Text = Mng_Text.CombineString(new string[] { (tmpExpRate * 100).ToString("N0"), "%" });
		this.Prg_UserExp.Value = GameData.user.GetExpRate();
		#endregion
		
		#region Rank Exp
		RenderingEffect.instance.SetImageRankClass(this.PS_RankClass, this.UT_RankClass, GameData.user.RankClass.Get(), 0);
		
		int currentRankExp = GameData.user.RankClassExp.Get();
		int nextRankExp = CVUserLevel.GetExpForUpRankClass(GameData.user.RankClass.Get());
		if (nextRankExp > 0)
		{
			tmpExpRate = (float)currentRankExp / (float)nextRankExp;
		}
		
		this.Prg_RankClassExpRate.Value = tmpExpRate;

		this.UT_RankClassExp.Text = Mng_Text.CombineString(new string[]
		                                                   {
			currentRankExp.ToString("N0"),
			"/",
			nextRankExp.ToString("N0")
		});
		
		this.UT_RankClassExpRate.Text = Mng_Text.CombineString(new string[] { (tmpExpRate * 100).ToString("N0"), "%" });
		#endregion
		
		this.UT_LeagueResult_Top100.Text = GameData.record.Top100.Get().ToString("N0");
		this.UT_LeagueResult_BestLeaguePoint.Text = GameData.record.BestLeaguePoint.Get().ToString("N0");
		
		#region FinalMission and ProgressMission
		// Mission progress counts stages across three episodes. A stage counts as played when it
		// comes before the next stage to play (NextEpisode, NextStage). Example with 10 stages per
		// episode and the next stage at episode 1, stage 2: played = 10 + 2 = 12 of 30, or 40%.
		int tmpAvailableSceneTypeIndex = GameData.user.NextEpisode.Get();
		int tmpAvailableStageIndex = GameData.user.NextStage.Get();
		
		int playedCount = 0;
		int maxCount = 0;
		
		for (int i = 0; i < 3; i++)
		{
			int maxStageCount = CV.GetCountOfStage(i);
			
			for (int j = 0; j < maxStageCount; j++)
			{
				maxCount++;
				
				if (i < tmpAvailableSceneTypeIndex)
				{
					playedCount++;
				}
				else if (i == tmpAvailableSceneTypeIndex)
				{
					if (j < tmpAvailableStageIndex)
					{
						playedCount++;
					}
				}
			}
		}

		// The last cleared stage is the one before the next stage. Example: next 1-2 (zero-based)
		// shows 2-2. Next stage 0 of episode 1 steps back to the last stage of episode 0, shown as
		// 1-10 when that episode has 10 stages. Next 0-0 shows a dash.
		int availableSceneTypeIndex = tmpAvailableSceneTypeIndex;
		int availableStageIndex = tmpAvailableStageIndex - 1;
		if (availableStageIndex < 0)
		{
			availableSceneTypeIndex--;
			if (availableSceneTypeIndex >= 0)
			{
				availableStageIndex = CV.GetCountOfStage(availableSceneTypeIndex) - 1;
			}
			else
			{
				availableStageIndex = -1;
			}
		}
		
		if (availableSceneTypeIndex >= 0 && availableStageIndex >= 0)
		{
			this.UT_FinalMission.Text = Mng_Text.CombineString(new string[] { (availableSceneTypeIndex + 1).ToString(), "-", (availableStageIndex + 1).ToString() });
		}
		else
		{
			this.UT_FinalMission.Text = "-";
		}
		
		tmpExpRate = 0f;
		if (maxCount > 0)
		{
			tmpExpRate = (float)playedCount / (float)maxCount;
		}
		this.UT_ProgressMission.Text = Mng_Text.CombineString(new string[]
		                                                      {
			playedCount.ToString("N0"),
			"/",
			maxCount.ToString("N0"),
			" (",
			(tmpExpRate * 100).ToString("N0"),
			"%",
			")"
		});
		this.Prg_ProgressMission.Value = tmpExpRate;
		#endregion
		
		#region total star count
		int currentGetStarCount = 0;
		int maxStarCount = 0;
		// Fills both counts through ref parameters; the rate stays 0 when there are no stars.
		StageRecords.SetStarCountData(ref currentGetStarCount, ref maxStarCount);
		
		tmpExpRate = 0f;
		if (maxStarCount > 0)
		{
			tmpExpRate = (float)currentGetStarCount /(float)maxStarCount;
		}
		this.UT_SumStarCount.Text = Mng_Text.CombineString(new string[]
		                                                   {
			currentGetStarCount.ToString("N0"),
			"/",
			maxStarCount.ToString("N0"),
			" (",
			(tmpExpRate * 100).ToString("N0"),
			"%",
			")"
		});
		this.Prg_SumStarCount.Value = tmpExpRate;
		#endregion
		
		#region Achievement of mission
		List<AchievementInfo> tmpListAchievementInfo = Manager_Achievement.GetListAchievementInfos();
		int getAchievementCount = 0;
		for (int i = 0; i < tmpListAchievementInfo.Count; i++)
		{
			// An achievement counts as gained when its variable is -2 or lower.
			int value = GameData.achievement.GetVariable(tmpListAchievementInfo[i].achievementType).Get();
			if (value <= -2)
			{
				getAchievementCount++;
			}
		}
		if (tmpListAchievementInfo.Count > 0)
		{
			tmpExpRate = (float)getAchievementCount / (float)tmpListAchievementInfo.Count;
		}
		this.UT_Achievement.Text = Mng_Text.CombineString(new string[]
		                                                  {
			getAchievementCount.ToString("N0"),
			"/",
			tmpListAchievementInfo.Count.ToString("N0"),
			" (",
			(tmpExpRate * 100).ToString("N0"),
			"%",
			")"
		});
		this.Prg_Achievement.Value = tmpExpRate;
		#endregion
		
		#region Total Earning
		this.UT_EaringGold.Text = GameData.record.Earning_Gold.Get().ToString("N0");
		this.UT_EaringCash.Text = GameData.record.Earning_Cash.Get().ToString("N0");
		#endregion
	
		#region battle record
		#region game count
		this.UT_PlayCountMission.Text = GameData.record.PlayCount_Mission.Get().ToString("N0");
		this.UT_PlayCountTraining.Text = GameData.record.PlayCount_Training.Get().ToString("N0");
		this.UT_PlayCountLeague.Text = GameData.record.PlayCount_League.Get().ToString("N0");
		this.UT_PlayCountRankEpisode.Text = GameData.record.PlayCount_RankEpisode.Get().ToString("N0");
		this.UT_PlayCountNewWeapon.Text = GameData.record.PlayCount_NewWeapon.Get().ToString("N0");
		#endregion
		
		#region kill record
		// Single-play kills show a total from RK_Single.GetKillCountTotal and then each body part
		// on its own row.
		this.UT_KillCount_Total_Single.Text = GameData.record.RK_Single.GetKillCountTotal().ToString("N0");
		this.UT_KillCount_Head_Single.Text = GameData.record.RK_Single.KillCount_Head.Get().ToString("N0");
		this.UT_KillCount_Body_Single.Text = GameData.record.RK_Single.KillCount_Body.Get().ToString("N0");
		this.UT_KillCount_Arms_Single.Text = GameData.record.RK_Single.KillCount_Arms.Get().ToString("N0");
		this.UT_KillCount_Hands_Single.Text = GameData.record.RK_Single.KillCount_Hands.Get().ToString("N0");
		this.UT_KillCount_Thighs_Single.Text = GameData.record.RK_Single.KillCount_Thighs.Get().ToString("N0");
		this.UT_KillCount_Legs_Single.Text = GameData.record.RK_Single.KillCount_Legs.Get().ToString("N0");
		#endregion
		#endregion
		
		#region multi play record
		// Win rate is league wins over league plays, and 0 plays shows 0%. Example: 3 wins in 7
		// plays shows 43%.
		this.UT_WinCount.Text = GameData.record.WinCount_League.Get().ToString("N0");
		tmpExpRate = 0f;
		if (GameData.record.PlayCount_League.Get() > 0)
		{
			tmpExpRate = (float)GameData.record.WinCount_League.Get() / (float)GameData.record.PlayCount_League.Get();
		}
		this.UT_WinRate.Text = Mng_Text.CombineString(new string[] { (tmpExpRate * 100).ToString("N0"), "%" });
		this.UT_KillCount_Total_Multi.Text = GameData.record.RK_League.GetKillCountTotal().ToString("N0");
		this.UT_KillCount_Head_Multi.Text = GameData.record.RK_League.KillCount_Head.Get().ToString("N0");
		#endregion
		
		#region fire result
		this.UT_FireCountTotal.Text = GameData.record.RF_Total.FireCount.Get().ToString("N0");
		this.UT_FireCountValid.Text = GameData.record.RF_Total.FireCountValid.Get().ToString("N0");
		this.UT_FireCountHead.Text = GameData.record.RF_Total.FireCount_Head.Get().ToString("N0");
		
		// Hit rate is valid shots over all shots, and critical rate is head shots over valid
		// shots; each shows 0% when its denominator is 0. Example: 200 shots, 150 valid and 30
		// head give 75% and 20%.
		tmpExpRate = 0f;
		if (GameData.record.RF_Total.FireCount.Get() > 0)
		{
			tmpExpRate = (float)GameData.record.RF_Total.FireCountValid.Get() / (float)GameData.record.RF_Total.FireCount.Get();
		}
		this.UT_FireCountHitRate.Text = Mng_Text.CombineString(new string[] { (tmpExpRate * 100).ToString("N0"), "%" });
		
		tmpExpRate = 0f;
		if (GameData.record.RF_Total.FireCountValid.Get() > 0)
		{
			tmpExpRate = (float)GameData.record.RF_Total.FireCount_Head.Get()/ (float)GameData.record.RF_Total.FireCountValid.Get();
		}
		this.UT_FireCountCriticalRate.Text = Mng_Text.CombineString(new string[] { (tmpExpRate * 100).ToString("N0"), "%" });
		#endregion
	}
	
	private void ClosePopup()
	{
		// Closing goes through the lobby manager rather than calling HidePopup on this object.
		Mng_PopupInLobby.instance.HidePopup();
	}
}
