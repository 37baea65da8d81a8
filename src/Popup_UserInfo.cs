/*
 * Shows another user's league, shooting, mission, star and achievement stats. Loading is
 * two-phase: SetUserID flags a server load, the next RenewAll shows the loading panel and calls
 * LoadUserInfo, and SetUserPlayData stores the reply and renders again if the popup is active.
 * With no pending load and no data, RenewAll shows a no-record message and closes the popup.
 */
using UnityEngine;

public class Popup_UserInfo : Popup_Parent
{
	public GameObject UI_UserInfo;
	public GameObject UI_Loading;


	public UnityText UT_LeagueResult_Top100;
	public UnityText UT_LeagueResult_BestLeaguePoint;
	public UnityText UT_WinCount;
	public UnityText UT_WinRate;


	public UnityText UT_KillCount_Total_Multi;
	public UnityText UT_KillCount_Head_Multi;


	public UnityText UT_FireCountTotal;
	public UnityText UT_FireCountValid;
	public UnityText UT_FireCountHead;

	public UnityText UT_FinalMission;
	public UnityText UT_ProgressMission;
	public UIProgressBar Prg_ProgressMission;

	public UnityText UT_SumStarCount;
	public UIProgressBar Prg_SumStarCount;

	public UnityText UT_Achievement;
	public UIProgressBar Prg_Achievement;





	private string UserID;
	/// <summary>
	/// Set by SetUserID and cleared by the first RenewAll, so the following RenewAll renders
	/// userplayData instead of reloading.
	/// </summary>
	private bool OnLoadFromServer = false;
	private UserPlayData userplayData;
	public PreviewUser previewUser;





	protected override void ShowListener()
	{
		RenewAll();
	}

	protected override void HideListener()
	{
		previewUser.Hide();
	}


    public void SetUserID(string TmpUserID)
    {
		UserID = TmpUserID;
		OnLoadFromServer = true;
	}

    public void SetUserPlayData(UserPlayData TmpUserPlayData)
    {
		userplayData = TmpUserPlayData;
		if (gameObject.activeInHierarchy)
		{
			RenewAll();
		}
    }

	public void CanNotFindUser()
	{
		Mng_MessageBox.instance.OK(Localization.instance.Get("MsgNoRecordInServer"));
		Mng_PopupInLobby.instance.HidePopup();
	}





	public void RenewAll()
	{
		// Both panels are hidden first; each branch then turns on at most one of them.
		UI_UserInfo.SetActive(false);
		UI_Loading.SetActive(false);

		Manager_BackGround.instance.ShowBackGroundWithLight(Vector3.zero, 1f, BackGroundLayer.Main);

		if (OnLoadFromServer)
		{
			OnLoadFromServer = false;
			UI_Loading.SetActive(true);
			GameServerManager.Instance.LoadUserInfo(UserID);
		}
		else if (userplayData != null)
		{
			UI_UserInfo.SetActive(true);
			previewUser.Renew(userplayData, true);

			UT_LeagueResult_Top100.Text = userplayData.Top100.ToString("N0");
			UT_LeagueResult_BestLeaguePoint.Text = userplayData.BestLeaguePoint.ToString("N0");
			UT_WinCount.Text = userplayData.WinCount.ToString("N0");
			float Prg = 0;
			// With no league games played, the rate stays 0 instead of dividing by zero; e.g. 30
			// wins in 40 games shows "75%".
			if (userplayData.PlayCountLeague > 0)
			{
				Prg = (((float)userplayData.WinCount) / userplayData.PlayCountLeague);
			}
			UT_WinRate.Text = Mng_Text.CombineString((Prg * 100).ToString("N0"), "%");

			UT_KillCount_Total_Multi.Text = userplayData.KillCountTotal.ToString("N0");
			UT_KillCount_Head_Multi.Text = userplayData.killCountHead.ToString("N0");

			UT_FireCountTotal.Text = userplayData.FireCountTotal.ToString("N0");
			Prg = 0;
			// Accuracy is valid shots over all shots, and the headshot rate below is head shots
			// over valid shots, each 0 when its divisor is 0.
			if (userplayData.FireCountTotal > 0)
			{
				Prg = ((float)userplayData.FireCountValid) / userplayData.FireCountTotal;
			}
			UT_FireCountValid.Text = Mng_Text.CombineString(userplayData.FireCountValid.ToString("N0"), " (", (Prg * 100).ToString("N0"), "%", ")");

			Prg = 0;
			if (userplayData.FireCountValid > 0)
			{
				Prg = ((float)userplayData.FireCountHead) / userplayData.FireCountValid;
			}
			UT_FireCountHead.Text = Mng_Text.CombineString(userplayData.FireCountHead.ToString("N0"), " (", (Prg * 100).ToString("N0"), "%", ")");




			int Bestepisode = userplayData.NextEpisode;
			int BestStage = userplayData.NextStage;
			int CountCleared = 0;
			int CountTotal = 0;
			// Counts stages across episodes 0 to 2: every stage of an earlier episode is cleared,
			// and in BestEpisode only stages below NextStage are; e.g. 10 stages each with
			// NextEpisode 1 and NextStage 4 gives 14 of 30.
			for (int i=0; i<3; ++i)
			{
				int CountInEpisode = CV.GetCountOfStage(i);
				for (int j=0; j< CountInEpisode; ++j)
				{
					++CountTotal;
					if (i < Bestepisode)
					{
						++CountCleared;
					}
					else if (i== Bestepisode)
					{
						if (j < BestStage)
						{
							++CountCleared;
						}
					}
				}
			}

			int tmpEpisode = Bestepisode;
			// The last cleared stage is the one before NextStage, stepping back to the previous
			// episode's last stage; e.g. NextEpisode 1 and NextStage 0 give "1-10" for a 10-stage
			// episode 0, while 0 and 0 give "-".
			int tmpStage = BestStage - 1;

			if (tmpStage < 0)
			{
				tmpEpisode--;
				if (tmpEpisode >= 0)
				{
					tmpStage = CV.GetCountOfStage(tmpEpisode) - 1;
				}
				else
				{
					tmpStage = -1;
				}
			}

			if (tmpEpisode >= 0 && tmpStage >= 0)
			{
				UT_FinalMission.Text = Mng_Text.CombineString((tmpEpisode+1).ToString(), "-", (tmpStage+1).ToString());
			}
			else
			{
				UT_FinalMission.Text = "-";
			}

			Prg = ((float)CountCleared) / CountTotal;
			UT_ProgressMission.Text = Mng_Text.CombineString(CountCleared.ToString("N0"), "/", CountTotal.ToString("N0"), " (", (Prg * 100).ToString("N0"), "%", ")");
			Prg_ProgressMission.Value = Prg;


			// 획득한 별 계산
			int SumStarCount = 0;
			int MaxStarCount = 0;
			// Only MaxStarCount is kept from this call; the sum is replaced by the viewed user's
			// StarCount, so the maximum comes from local data and the sum from the fetched user.
			StageRecords.SetStarCountData(ref SumStarCount, ref MaxStarCount);

			// 가져온 별 계산
			SumStarCount = userplayData.StarCount;
			Prg = ((float)SumStarCount) / MaxStarCount;
			UT_SumStarCount.Text = Mng_Text.CombineString(SumStarCount.ToString("N0"), "/", MaxStarCount.ToString("N0"), " (", (Prg * 100).ToString("N0"), "%", ")");
			Prg_SumStarCount.Value = Prg;


			// 업적 갯수
			int MaxAchvCount = Manager_Achievement.GetListAchievementInfos().Count;
			Prg = ((float)userplayData.AchievementCount) / MaxAchvCount;
			UT_Achievement.Text = Mng_Text.CombineString(userplayData.AchievementCount.ToString("N0"), "/", MaxAchvCount.ToString("N0"), " (", (Prg * 100).ToString("N0"), "%", ")");
			Prg_Achievement.Value = Prg;





		}
		else
		{
			CanNotFindUser();
		}
	}

	private void ClosePopup()
	{
		Mng_PopupInLobby.instance.HidePopup();
	}
}
