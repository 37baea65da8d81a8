/*
 * Shows a leaderboard popup for four board types (League, LeagueLocal, RankEpisode, StarCount),
 * picked with radio buttons. The picked index lives in SelectedLeaderBoardType, and nearly every
 * method switches on it. Showing the popup, or turning a button on, runs RenewAll: RenewInfo fills
 * the top info panel, then LoadLeaderBoard either asks GameServerManager to download the board or
 * calls RenewLeaderBoard after a short random wait. RenewLeaderBoard builds one list item per
 * ranker, scrolls to the player's row, fills the player's own row and stores the found rank. On
 * league boards a FixedUpdate timer refreshes the season countdown once per second.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class Popup_LeagueLobby : Popup_Parent
{
	public GameObject UI_Loading;

	public UIRadioBtn[] RBtns;
	public UIScrollList scrollList;
	public LIC_Ranker LIC_MyRankerLeague, LIC_MyRankerOther;
	public GameObject UI_InfoLeague, UI_InfoRankEpisode, UI_InfoStarCount;
	public UnityText UT_Title, UT_Explanation;
	public GameObject UT_NoUserInLeaderBoard;

	public PackedSprite PS_RankClass;
	public UnityText UT_RankClass;
	public UIProgressBar Prg_RankClassExpRate;
	public UnityText UT_RankClassExp;
	public UnityText UT_League_MyRank;
	public UI_Price UI_Price_LeaguePointWeekly, UI_Price_LeaguePoint;

	public UIButton Btn_Ready;

	public GameObject UT_Flag;
	public PackedSprite PS_Flag;

	public UnityText UT_RankEpisode_MyRank;
	public UI_Price UI_Price_RankEpisode_TotalScore;
	
	public UnityText UT_StarCount_MyRank;
	public UI_Price UI_Price_StarCount_TotalScore;
	public UnityText UT_StarCount_Progress;
	public UIProgressBar Prg_StarCount;

	/// <summary>
	/// Index of the selected board, also used as an index into RBtns; -1 means nothing is picked
	/// yet. The code treats values at or below LeaderboardType.LeagueLocal as league boards.
	/// </summary>
	public SInt SelectedLeaderBoardType = new SInt(-1);
	/// <summary>
	/// When true, the next LoadLeaderBoard starts neither a download nor the delayed renew. Every
	/// LoadLeaderBoard call resets it to false, so it affects only one call.
	/// </summary>
	public SBool IgnoreDownload = new SBool(false);

	/// <summary>
	/// If a valid board is stored but its radio button is off, the button is switched on and
	/// RenewAll is not called here; the refresh is left to SlotValueChangedDelegate, which calls
	/// RenewAll when a button turns on. For any other case (index -1, out of range, or button
	/// already on) RenewAll runs directly.
	/// </summary>
	protected override void ShowListener()
	{
		bool bRenewAll = true;

		if (SelectedLeaderBoardType.get() >= 0 &&
		    SelectedLeaderBoardType.get() < RBtns.Length &&
		    RBtns[SelectedLeaderBoardType.get()].Value == false)
		{
			RBtns[SelectedLeaderBoardType.get()].Value = true;
			bRenewAll = false;
		}

		if (bRenewAll)
			RenewAll();
	}

	/// <summary>
	/// Puts the top coin display back to type 0, undoing the ChangeCoinType(1) that RenewInfo sets
	/// for league boards.
	/// </summary>
	protected override void HideListener()
	{
		Mng_MainUI.instance.ChangeCoinType(0);
	}

	/// <summary>
	/// Hooks every radio button to the same handler; the handler finds out which button fired by
	/// comparing game objects.
	/// </summary>
	void Awake()
	{
		for (int i = 0; i < RBtns.Length; ++i) 
			RBtns[i].AddValueChangedDelegate(SlotValueChangedDelegate);
	}

	/// <summary>
	/// Only stores the index and does not refresh; ShowListener reads it later.
	/// </summary>
	public void Init(int TmpSelectedLeaderBoardType)
	{
		SelectedLeaderBoardType.set(TmpSelectedLeaderBoardType);
	}

	/// <summary>
	/// Only a button turning on refreshes. The button turning off in the same group matches too,
	/// but it just breaks out of the loop.
	/// </summary>
	void SlotValueChangedDelegate(IUIObject obj)
	{
		for (int i = 0; i < RBtns.Length; ++i)
		{
			if (obj.gameObject == RBtns[i].gameObject)
			{
				if (RBtns[i].Value == true)
				{
					SelectedLeaderBoardType.set(i);
					RenewAll();
				}
				break;
			}
		}
	}


	/// <summary>
	/// Info is refreshed before the list so the header and the player's placeholder row are set
	/// while the list is still loading.
	/// </summary>
	void RenewAll()
	{
		Manager_BackGround.instance.ShowBackGroundWithLight(scrollList.transform.position, 1.0f);
		RenewInfo();
		LoadLeaderBoard();
	}

	/// <summary>
	/// Shows one of the two own-row views, chosen by board type. It renews with an empty rect and
	/// both flags false; RenewLeaderBoard renews the same row again later with the clipping rect
	/// and the found rank. Any other index leaves both rows as they were.
	/// </summary>
	void ShowMyLIC_Ranker()
	{
		Ranker MyRanker = GameData.GetMyRanker();

		switch (SelectedLeaderBoardType.get())
		{
		case (int)LeaderboardType.League:
		case (int)LeaderboardType.LeagueLocal:
			LIC_MyRankerLeague.gameObject.SetActive(true);
			LIC_MyRankerOther.gameObject.SetActive(false);
			LIC_MyRankerLeague.Renew(MyRanker, new Rect(0.0f, 0.0f, 0.0f, 0.0f), false, false, SelectedLeaderBoardType.get());
			break;
		case (int)LeaderboardType.RankEpisode:
		case (int)LeaderboardType.StarCount:
			LIC_MyRankerLeague.gameObject.SetActive(false);
			LIC_MyRankerOther.gameObject.SetActive(true);
			LIC_MyRankerOther.Renew(MyRanker, new Rect(0.0f, 0.0f, 0.0f, 0.0f), false, false, SelectedLeaderBoardType.get());
			break;
		}
	}

	/// <summary>
	/// A flag sprite is shown when the user has a flag name; otherwise the UT_Flag object is shown
	/// instead.
	/// </summary>
	public void RenewInfo()
	{
		if (string.IsNullOrEmpty(GameData.user.FlagName.get()) == false)
		{
			PS_Flag.gameObject.SetActive(true);
			UT_Flag.SetActive(false);

			RenderingEffect.instance.SetFlag(PS_Flag, GameData.user.FlagName.get());		
		}
		else
		{
			PS_Flag.gameObject.SetActive(false);
			UT_Flag.SetActive(true);			
		}

		// All three info panels are hidden first, so exactly one is visible only when the index
		// matches a case.
		UI_InfoLeague.SetActive(false);
		UI_InfoRankEpisode.SetActive(false);
		UI_InfoStarCount.SetActive(false);

		string KeyTitle = string.Empty;
		float TmpValue = 0.0f;

		ShowMyLIC_Ranker();

		switch (SelectedLeaderBoardType.get())
		{
		case (int)LeaderboardType.League:
		case (int)LeaderboardType.LeagueLocal:
			Mng_MainUI.instance.ChangeCoinType(1);
			UI_InfoLeague.SetActive(true);
			// "-" is a placeholder until RenewLeaderBoard writes the season percentage.
			UT_League_MyRank.Text = "-";

			RenderingEffect.instance.SetImageRankClass(PS_RankClass, UT_RankClass, GameData.user.RankClass.get(), 0);

			int RankClassExp = GameData.user.RankClassExp.get();
			int MaxRankClassExp = CVUserLevel.GetExpForUpRankClass(GameData.user.RankClass.get());
			// Example: 250 of 1000 exp gives 0.25, shown as "250/1,000 (25%)". N0 uses the current
			// culture's group separator.
			TmpValue = ((float)RankClassExp / (float)MaxRankClassExp);
			Prg_RankClassExpRate.Value = TmpValue;
			UT_RankClassExp.Text = RankClassExp.ToString("N0") + "/" + MaxRankClassExp.ToString("N0") + " (" + (TmpValue * 100).ToString("N0") + "%" + ")";

			UI_Price_LeaguePointWeekly.Text = GameData.user.LeaguePointWeekly.get().ToString("N0");
			UI_Price_LeaguePoint.Text = GameData.user.LeaguePoint.get().ToString("N0");

			KeyTitle = "Title_Info_League";
			break;
			
		case (int)LeaderboardType.RankEpisode:
			Mng_MainUI.instance.ChangeCoinType(0);
			KeyTitle = "Title_Info_RankEpisode";
			UI_InfoRankEpisode.SetActive(true);
			UT_RankEpisode_MyRank.Text = "-";
			UI_Price_RankEpisode_TotalScore.Text = GameData.GetTotalScoreOfRankEpisodes(true).ToString("N0");
			break;

		case (int)LeaderboardType.StarCount:
			Mng_MainUI.instance.ChangeCoinType(0);
			KeyTitle = "Title_Info_StarCount";
			UI_InfoStarCount.SetActive(true);

			int MyCurCount = 0, MyMaxCount = 0;;
			// SetStarCountData fills the current and maximum star counts through the ref
			// arguments.
			StageRecords.SetStarCountData(ref MyCurCount, ref MyMaxCount);

			// Example: 45 of 60 stars gives 0.75, shown as "75% (45/60)".
			TmpValue = ((float)MyCurCount / (float)MyMaxCount);
			UT_StarCount_MyRank.Text = "-";
			UI_Price_StarCount_TotalScore.Text = MyCurCount.ToString("N0");
			UT_StarCount_Progress.Text = (TmpValue * 100).ToString("N0") + "% " + "("+ 
				MyCurCount.ToString("N0") + "/" + 
					MyMaxCount.ToString("N0") + ")";

			Prg_StarCount.Value = TmpValue;
			break;
		}

		// KeyTitle stays empty if no case matched, so the lookup then uses an empty key.
		UT_Title.Text = Localization.instance.Get(KeyTitle);
	
		RenewExplanation();
	}

	/// <summary>
	/// Clears the list and resets the scroll to the top, then shows the loading indicator. The
	/// indicator stays on until RenewLeaderBoard hides it.
	/// </summary>
	public void LoadLeaderBoard()
	{
		scrollList.ClearList(true);
		scrollList.positionItemsImmediately = true;
		scrollList.ScrollPosition = 0.0f;

		UI_Loading.SetActive(true);
		UT_NoUserInLeaderBoard.SetActive(false);

		ShowMyLIC_Ranker();

		bool bNeedDownload = false;

		// Asks CVLeaderBoard whether the board should be downloaded. League boards pass the
		// current season; the other boards pass fixed values.
		switch (SelectedLeaderBoardType.get())
		{
		case (int)LeaderboardType.League:
			bNeedDownload = CVLeaderBoard.CanDownloadLeaderboard(LeaderboardType.League, GameData.game.Season.get());
			break;
		case (int)LeaderboardType.LeagueLocal:
			bNeedDownload = CVLeaderBoard.CanDownloadLeaderboard(LeaderboardType.LeagueLocal, GameData.game.Season.get());
			break;
		case (int)LeaderboardType.RankEpisode:
			bNeedDownload = CVLeaderBoard.CanDownloadLeaderboard(LeaderboardType.RankEpisode, 10000);
			break;
		case (int)LeaderboardType.StarCount:
			bNeedDownload = CVLeaderBoard.CanDownloadLeaderboard(LeaderboardType.StarCount, 0);
			break;
		}

		// For league boards, a download is forced even when the cache check says no, in two cases:
		// the season end time has passed, or a last season is recorded (both last values
		// non-negative) that differs from the current season.
		if (bNeedDownload == false &&
		    SelectedLeaderBoardType.get() <= (int)LeaderboardType.LeagueLocal)
		{
			TimeSpan SeasonRemainingTime = GameData.game.SeasonEndTime - GameServerManager.GetCurrentServerTime();

			if (SeasonRemainingTime.TotalSeconds <= 0)
				bNeedDownload = true;

			int LastSeason = GameData.user.LastSeason.get();
			int LastLeaguePoint = GameData.user.LastLeaguePoint.get();

			if (LastSeason >= 0 &&
			    LastLeaguePoint >= 0 &&
			    LastSeason != GameData.game.Season.get())
				bNeedDownload = true;
		}

		// The download path does not call RenewLeaderBoard here, so the list stays empty with
		// UI_Loading on. The other path renews from the data CVLeaderBoard already holds.
		if (IgnoreDownload.get() == false)
		{
			if (bNeedDownload == true)
			{
				switch (SelectedLeaderBoardType.get())
				{
				case (int)LeaderboardType.League:
					GameServerManager.Instance.LoadLeaderboard_League(-1, false);
					break;
				case (int)LeaderboardType.LeagueLocal:
					GameServerManager.Instance.LoadLeaderboard_LeagueLocal(-1);
					break;
				case (int)LeaderboardType.RankEpisode:
					GameServerManager.Instance.LoadLeaderboard_RankEpisode(10000);
					break;
				case (int)LeaderboardType.StarCount:
					GameServerManager.Instance.LoadLeaderboard_StarCount();
					break;
				}
			}
			else
			{
				StartCoroutine(RenewLeaderBoardInCoroutine());	
			}
		}

		IgnoreDownload.set(false);
	}

	/// <summary>
	/// Waits a random 0.5 to 1.0 seconds before building the list, so the loading indicator is
	/// visible for that time.
	/// </summary>
	IEnumerator RenewLeaderBoardInCoroutine()
	{
		yield return new WaitForSeconds(UnityEngine.Random.Range(0.5f, 1.0f));
		{
			RenewLeaderBoard();
		}
	}

	public void RenewLeaderBoard()
	{
		UI_Loading.SetActive(false);
		scrollList.ClearList(true);
		scrollList.positionItemsImmediately = true;

		// -1 means the player was not found in the list. It is passed on to the own row and to
		// SaveMyRank.
		int Top100Rank = -1;
		int SeasonRankSection = -1;
		int Internval = 0;

		LeagueData TmpLeagueData = null;
		List<Ranker> _ListRanker = null;

		float MyRankerScrollValue = 0.0f;

		switch (SelectedLeaderBoardType.get())
		{
		case (int)LeaderboardType.League:
			TmpLeagueData = CVLeaderBoard.GetLeagueData(LeaderboardType.League, -1, string.Empty);
			_ListRanker = TmpLeagueData.listRanker;
			break;
		case (int)LeaderboardType.LeagueLocal:
			TmpLeagueData = CVLeaderBoard.GetLeagueData(LeaderboardType.LeagueLocal, -1, string.Empty);
			_ListRanker = TmpLeagueData.listRanker;
			break;
		case (int)LeaderboardType.RankEpisode:
			_ListRanker = CVLeaderBoard.GetRanker(LeaderboardType.RankEpisode, 10000, string.Empty);
			break;
		case (int)LeaderboardType.StarCount:
			_ListRanker = CVLeaderBoard.GetRanker(LeaderboardType.StarCount, 10000, string.Empty);
			break;
		}

		Rect ClippingRect = Supporter.GetClipplingRect(scrollList);

		if (_ListRanker != null && _ListRanker.Count > 0)
		{
			// Both prefabs are activated before cloning so that every clone starts active, because
			// Instantiate copies the active state. They are switched off again after the loop.
			Manager_PrefabsInMain.instance.Prefab_LIC_RankerInLeague.gameObject.SetActive(true);
			Manager_PrefabsInMain.instance.Prefab_LIC_RankerInOther.gameObject.SetActive(true);

			LIC_Ranker TmpPrefab = null;
			if (SelectedLeaderBoardType.get() <= (int)LeaderboardType.LeagueLocal)
			{
				TmpPrefab = Manager_PrefabsInMain.instance.Prefab_LIC_RankerInLeague;
			}
			else
			{
				TmpPrefab = Manager_PrefabsInMain.instance.Prefab_LIC_RankerInOther;
			}

			for (int i = 0; i < _ListRanker.Count; ++i )
			{
				LIC_Ranker temp = GameObject.Instantiate(TmpPrefab) as LIC_Ranker;
				temp.Renew(_ListRanker[i], ClippingRect, true, true, SelectedLeaderBoardType.get());

				// The player's row is matched by user ID. The scroll value is the row's fraction
				// of the list: row i=4 of 11 gives 4/10 = 0.4, and a single-row list gives 0. If
				// the ID appears more than once, the last match wins.
				if (string.Equals(GameData.user.UserID.get(), _ListRanker[i].T_ID))
				{
					Top100Rank = _ListRanker[i].Rank;
					Internval = _ListRanker[i].Interval;

					float ScrollValue = _ListRanker.Count > 1 ? ((float)i / (float)(_ListRanker.Count - 1)) : 0.0f;

					MyRankerScrollValue = ScrollValue;
				}

				UIListItemContainer container = temp.GetComponent<UIListItemContainer>();
				// Only clones that carry a UIListItemContainer are added to the scroll list.
				if (container != null)
				{
					container.MakeChild(temp.gameObject);
					scrollList.AddItem(container);
				}
			}

			// The camera is updated before the scroll position is set to the player's row.
			scrollList.UpdateCamera();
			scrollList.ScrollPosition = MyRankerScrollValue;

			Manager_PrefabsInMain.instance.Prefab_LIC_RankerInLeague.gameObject.SetActive(false);
			Manager_PrefabsInMain.instance.Prefab_LIC_RankerInOther.gameObject.SetActive(false);
		}
		else
		{
			UT_NoUserInLeaderBoard.SetActive(true);
		}

		// With no recorded last season or league point (negative value), a league rank found in
		// the list is discarded and reset to -1.
		if (SelectedLeaderBoardType.get() <= (int)LeaderboardType.LeagueLocal)
		{
			int LastSeason = GameData.user.LastSeason.get();
			int LastLeaguePoint = GameData.user.LastLeaguePoint.get();

			if (LastSeason < 0 || LastLeaguePoint < 0)
			{
				Top100Rank = -1;
				Internval = 0;
			}
		}

		// Achievements are counted only for ranks 0 to 99 on the RankEpisode and StarCount boards;
		// the League case does nothing, and LeagueLocal has no case.
		if (Top100Rank >= 0 &&
		    Top100Rank < 100)
		{
			switch (SelectedLeaderBoardType.get())
			{
			case (int)LeaderboardType.League:
				break;
			case (int)LeaderboardType.RankEpisode:
				if (Manager_Achievement.instance != null)
					Manager_Achievement.instance.AddValue(AchievementType.RankEpisodeTop100_Total);
				break;
			case (int)LeaderboardType.StarCount:
				if (Manager_Achievement.instance != null)
					Manager_Achievement.instance.AddValue(AchievementType.StarCountTop100);
				break;
			}
		}

		string SeasonTitleLocal = string.Empty;
		string SeasonTitleWorld = string.Empty;

		// The player's own Ranker gets the rank and interval found above, and its score is taken
		// from local data, not from the downloaded list.
		Ranker _MyRanker = GameData.GetMyRanker();
		_MyRanker.Rank = Top100Rank;
		_MyRanker.Interval = Internval;

		switch (SelectedLeaderBoardType.get())
		{
		case (int)LeaderboardType.League:
		case (int)LeaderboardType.LeagueLocal:
			_MyRanker.Score = GameData.user.LeaguePointWeekly.get();

			if (TmpLeagueData != null)
			{
				int LastSeason = GameData.user.LastSeason.get();
				int LastLeaguePoint = GameData.user.LastLeaguePoint.get();

				if (LastSeason >= 0 &&
				    LastLeaguePoint >= 0)
				{
					// Example: section 2 gives (2+1)*10 = 30, so the world text is "30%" and the
					// local text is the localized rank-class title plus " 30%". A negative section
					// leaves both texts empty.
					SeasonRankSection = TmpLeagueData.GetRankSectionInLeague(LastLeaguePoint);

					if (SeasonRankSection >= 0)
					{
						int TmpSeasonTitlePercent = (SeasonRankSection + 1) * 10;
						SeasonTitleLocal = Localization.instance.Get("Title_RankClass") + " " + TmpSeasonTitlePercent + "%";
						SeasonTitleWorld = TmpSeasonTitlePercent + "%";
					}
				}
			}
			break;
		case (int)LeaderboardType.RankEpisode:
			_MyRanker.Score = GameData.GetTotalScoreOfRankEpisodes(true);
			break;
		case (int)LeaderboardType.StarCount:
			int MyCurCount = 0, MyMaxCount = 0;;
			StageRecords.SetStarCountData(ref MyCurCount, ref MyMaxCount);
			_MyRanker.Score = MyCurCount;
			break;
		}

		switch (SelectedLeaderBoardType.get())
		{
		case (int)LeaderboardType.League:
		case (int)LeaderboardType.LeagueLocal:
			LIC_MyRankerLeague.Renew(_MyRanker, ClippingRect, true, false, SelectedLeaderBoardType.get());

			// When a season percentage exists, it replaces the rank text the league row just
			// rendered.
			if (string.IsNullOrEmpty(SeasonTitleWorld) == false)
				LIC_MyRankerLeague.UT_Rank.Text = SeasonTitleWorld;
			break;
		case (int)LeaderboardType.RankEpisode:
		case (int)LeaderboardType.StarCount:
			LIC_MyRankerOther.Renew(_MyRanker, ClippingRect, true, false, SelectedLeaderBoardType.get());
			break;
		}

		switch (SelectedLeaderBoardType.get())
		{
		case (int)LeaderboardType.League:
		case (int)LeaderboardType.LeagueLocal:
			UT_League_MyRank.Text = SeasonTitleLocal;
			break;
		case (int)LeaderboardType.RankEpisode:
			// Copies whatever rank text the own row rendered into the info panel.
			UT_RankEpisode_MyRank.Text = LIC_MyRankerOther.UT_Rank.Text;
			break;
		case (int)LeaderboardType.StarCount:
			UT_StarCount_MyRank.Text = LIC_MyRankerOther.UT_Rank.Text;
			break;
		}

		RenewExplanation();

		// Only league boards check for a new season; the other boards always save. When a new
		// season is detected, neither the rank nor the rank class is saved.
		bool IsNewSeason = false;

		if (SelectedLeaderBoardType.get() <= (int)LeaderboardType.LeagueLocal)
		{
			IsNewSeason = GameData.CheckNewSeason();
		}

		if (IsNewSeason == false)
		{
			switch (SelectedLeaderBoardType.get())
			{
			case (int)LeaderboardType.League:
				CVLeaderBoard.SaveMyRank(LeaderboardType.League, Top100Rank);
				break;
			case (int)LeaderboardType.LeagueLocal:
				CVLeaderBoard.SaveMyRank(LeaderboardType.LeagueLocal, Top100Rank);
				break;
			case (int)LeaderboardType.RankEpisode:
				CVLeaderBoard.SaveMyRank(LeaderboardType.RankEpisode, Top100Rank);
				break;
			case (int)LeaderboardType.StarCount:
				CVLeaderBoard.SaveMyRank(LeaderboardType.StarCount, Top100Rank);
				break;
			}

			if (SelectedLeaderBoardType.get() <= (int)LeaderboardType.LeagueLocal)
				CVLeaderBoard.SetMyRankClass(SeasonRankSection);
		}
	}

	/// <summary>
	/// League boards open the league info popup; the other two boards show a localized message box.
	/// </summary>
	public void Click_BtnQ()
	{
		switch (SelectedLeaderBoardType.get())
		{
		case (int)LeaderboardType.League:
		case (int)LeaderboardType.LeagueLocal:
			Mng_PopupInLobby.instance.Show_PopupLeagueInfo();
			break;
		case (int)LeaderboardType.RankEpisode:
			Mng_MessageBox.instance.OK(Localization.instance.Get("ExRankEpisode"));
			break;
		case (int)LeaderboardType.StarCount:
			Mng_MessageBox.instance.OK(Localization.instance.Get("ExRankStarCount"));
			break;
		}
	}

	/// <summary>
	/// Seconds since the last RenewExplanation. RenewExplanation resets it, so any call restarts
	/// the one-second interval.
	/// </summary>
	float DeltaTimeForTimer = 0.0f;

	/// <summary>
	/// Inside FixedUpdate, Time.deltaTime returns the fixed timestep, so the countdown text
	/// refreshes about once per second.
	/// </summary>
	void FixedUpdate()
	{
		if (SelectedLeaderBoardType.get() <= (int)LeaderboardType.LeagueLocal)
		{
			DeltaTimeForTimer += Time.deltaTime;

			if (DeltaTimeForTimer >= 1.0f)
			{
				DeltaTimeForTimer = 0.0f;
				RenewExplanation();
			}
		}
	}

	/// <summary>
	/// For league boards the explanation is a countdown to the season end. Example: 1 day 2 h 3 min
	/// 4 s remaining gives "01:02:03:04".
	/// </summary>
	void RenewExplanation()
	{
		DeltaTimeForTimer = 0.0f;

		string TmpExplanation = string.Empty;

		switch (SelectedLeaderBoardType.get())
		{
		case (int)LeaderboardType.League:
		case (int)LeaderboardType.LeagueLocal:
			TimeSpan SeasonRemainingTime = GameData.game.SeasonEndTime - GameServerManager.GetCurrentServerTime();

			int Day = SeasonRemainingTime.Days;
			int Hour = SeasonRemainingTime.Hours;
			int Min = SeasonRemainingTime.Minutes;
			int Sec = SeasonRemainingTime.Seconds;

			TmpExplanation = Day.ToString("00") + ":" + Hour.ToString("00") + ":" + Min.ToString("00") + ":" + Sec.ToString("00");
			TmpExplanation = Localization.instance.Get("TitleEx_RemainLeagueEndTime") + " : " + TmpExplanation;
			break;

		case (int)LeaderboardType.RankEpisode:
			TmpExplanation = Localization.instance.Get("TitleEx_TotalRankEpisode");
			break;

		case (int)LeaderboardType.StarCount:
			TmpExplanation = Localization.instance.Get("TitleEx_TotalStarCount");
			break;
		}

		UT_Explanation.Text = TmpExplanation;
	}

	/// <summary>
	/// Does nothing when there is no Game Center manager instance.
	/// </summary>
	void Click_BtnShowLeaderBoardsUI()
	{
		if (Manager_GameCenter.Instance != null)
			Manager_GameCenter.Instance.ShowLeaderBoardsUI();
	}

	public void Click_BtnReady()
	{
		Mng_PopupInLobby.instance.Show_PopupLeagueStageMap();
	}
}
