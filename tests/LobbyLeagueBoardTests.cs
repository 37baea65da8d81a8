using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

// J10, J11, J12, J20, J37: the league season's result and reward, the leaderboards, the profiles of players and the
// player's own stats, the interstitial ads, the level-up box and the box that leads to a lobby UI; each run from the
// program's start on a save whose training is cleared (2_MainMenu), by the taps a player makes. Other players' scores
// and data are posted to the stand-in server as their devices post them.
public class LobbyLeagueBoardTests
{
	const string MyID = "900001";

	// A save of a player past the tutorials (stage 10 of the first episode, English, intro seen, last login today, so no
	// daily gift waits), with an id the server knows, changed by `save`; the start to the title's touch, then `server`
	// posts other devices' data.
	sealed class Lobby : IDisposable
	{
		public GameRun Run;
		readonly string prefs;

		public Lobby(Action save = null, Action server = null, int nextStage = 10)
		{
			prefs = SavedGame.Make(() =>
			{
				GameData.tutorial.SetAllValues(1);
				GameData.user.NextStage.set(nextStage);
				GameData.user.UserID.set(MyID);
				GameData.eventdata.LastLoginTime = DateTime.Now.Date;
				if (save != null)
					save();
			});
			Run = new GameRun(prefs);
			Run.StartToTitleTouch();
			if (server != null)
				server();
		}

		public void ToLobby()
		{
			Run.TouchToLobby(10);
		}

		public void Dispose()
		{
			Run.Dispose();
			File.Delete(prefs);
		}
	}

	static Lobby AtLobby(Action save = null, Action server = null)
	{
		Lobby lobby = new Lobby(save, server);
		lobby.ToLobby();
		return lobby;
	}

	// A request of another player's device (key, userID, its name, country, score, then the key's other fields).
	static void Post(string key, string userID, string country, int score, params string[] more)
	{
		List<PostDataSet> set = new List<PostDataSet> {
			new PostDataSet("key", key), new PostDataSet("userID", userID), new PostDataSet("playerName", "P" + userID),
			new PostDataSet("faceID", "-"), new PostDataSet("osID", "-"), new PostDataSet("country", country),
			new PostDataSet("characterType", "0"), new PostDataSet("score", score.ToString()),
		};
		for (int i = 0; i + 1 < more.Length; i += 2)
			set.Add(new PostDataSet(more[i], more[i + 1]));
		GameRun.PostAsDevice(set.ToArray());
	}

	// A season score (season -1: the current one) with the player's play data (info), as a device posts it after a match.
	static void PostSeasonScore(string userID, string country, int season, int score, string info = "-")
	{
		Post("postSeasonScore", userID, country, score, "season", season.ToString(), "info", info, "league", "0", "tier", "0", "leagueStage", "0", "distance", "0");
	}

	// A label shows the text (in the label's letter case).
	static void AssertText(string expected, string shown)
	{
		Assert.Equal(expected, shown, StringComparer.OrdinalIgnoreCase);
	}

	// The league result, once its sequence has ended with its buttons.
	static Popup_LeagueResult LeagueResultShown(GameRun run)
	{
		Popup_LeagueResult popup = GameRun.Find<Popup_LeagueResult>();
		GameRun.Check(run.RunUntil(() => popup.gameObject.activeInHierarchy && popup.UI_Btns.activeSelf && !UIManager.instance.blockInput, 900), "the league result's buttons");
		return popup;
	}

	[Fact]
	public void J10_LastSeasonsRankIsPaidOnReachingTheLobby()
	{
		// The save played season 0 (500 points); the server is in season 1. Eleven players scored more in season 0.
		int cash = 0;
		using (Lobby lobby = AtLobby(() =>
		{
			cash = GameData.user.Cash.get();
			GameData.user.LastSeason.set(0);
			GameData.user.LastLeaguePoint.set(500);
			GameData.record.League_PlayCount.set(4);
			GameData.record.League_WinCount.set(3);
		}, () =>
		{
			for (int i = 0; i < 11; i++)
				PostSeasonScore((800000 + i).ToString(), "JP", 0, 1000 + i);
			PostSeasonScore(MyID, "KR", 0, 500);
		}))
		{
			GameRun run = lobby.Run;
			Assert.Equal(1, GameData.game.Season.get());
			Popup_LeagueResult popup = LeagueResultShown(run);

			// 12th of season 0: 90 cash, shown with the rank and the season's record; the season's counters are reset and saved.
			Assert.Equal(90, popup.LR.RewardCash.get());
			Assert.Equal(3, popup.LR.WinCount);
			AssertText(Localization.instance.Get("LeagueResult_Rank") + ":12", popup.UT_Rank.Text);
			AssertText("+90", popup.UT_Reward[0].Text);
			Assert.Equal(cash + 90, GameData.user.Cash.get());
			Assert.Equal(cash + 90, SavedGame.Value("U", "CS"));
			Assert.Equal(-1, SavedGame.Value("U", "LS"));
			Assert.Equal(-1, GameData.user.LastLeaguePoint.get());
			Assert.Equal(0, GameData.record.League_PlayCount.get());
			Assert.Equal(1, GameData.record.Top100.get());

			run.Tap("Popup_LeagueResult.ClosePopup");
			run.Frames(5);
			Assert.False(popup.gameObject.activeInHierarchy);
			Assert.True(GameRun.Find<Mng_Lobby>().gameObject.activeInHierarchy);
		}
	}

	[Fact]
	public void J10_OutsideTheRankListTheCutLineSectionPays()
	{
		// Not in season 0's list: 1750 points reach the third cut line of ten (1700): "30%", 8 cash.
		int cash = 0;
		using (Lobby lobby = AtLobby(() =>
		{
			cash = GameData.user.Cash.get();
			GameData.user.LastSeason.set(0);
			GameData.user.LastLeaguePoint.set(1750);
		}, () =>
		{
			for (int i = 0; i < 10; i++)
				PostSeasonScore((800000 + i).ToString(), "JP", 0, 1000 + 100 * i);
		}))
		{
			Popup_LeagueResult popup = LeagueResultShown(lobby.Run);
			Assert.Equal(8, popup.LR.RewardCash.get());
			AssertText(Localization.instance.Get("LeagueResult_Rank") + ":" + Localization.instance.Get("Title_RankClass") + " 30%", popup.UT_Rank.Text);
			Assert.Equal(cash + 8, SavedGame.Value("U", "CS"));
			Assert.Equal(0, GameData.record.Top100.get());
			Assert.Equal(-1, SavedGame.Value("U", "LS"));
		}
	}

	[Fact]
	public void J11_LeaderboardTabsListThePostedScoresAndKeepThemUntilTheInterval()
	{
		// The player (KR) played this season (250 points); others posted league, hall-of-fame and star scores.
		using (Lobby lobby = AtLobby(() =>
		{
			GameData.user.FlagName.set("KR");
			GameData.user.SetFlagName.set(1);
			GameData.user.LastSeason.set(1);
			GameData.user.LastLeaguePoint.set(250);
			GameData.user.LeaguePointWeekly.set(250);
		}, () =>
		{
			PostSeasonScore("800001", "KR", -1, 300);
			PostSeasonScore("800002", "JP", -1, 200);
			PostSeasonScore(MyID, "KR", -1, 250);
			Post("postHeadshotScore", "800003", "JP", 50, "totalScore", "50", "region", "0");
			Post("postStarScore", "800004", "JP", 30);
		}))
		{
			GameRun run = lobby.Run;
			run.Tap("Mng_PopupInLobby.Click_BtnLeaderBoard");
			Popup_LeagueLobby board = GameRun.Find<Popup_LeagueLobby>();
			Assert.True(board.gameObject.activeInHierarchy);
			Func<int, int> rows = tab =>
			{
				if (tab >= 0)
					run.Tap("Popup_LeagueLobby.RBtns", tab.ToString());
				GameRun.Check(run.RunUntil(() => !board.UI_Loading.activeSelf, 300), "the list of tab " + tab);
				return board.scrollList.Count;
			};

			// The league (world): the three of this season; the player's own row shows the section of its points, 40%.
			Assert.Equal(3, rows(-1));
			Assert.Equal((int)LeaderboardType.League, board.SelectedLeaderBoardType.get());
			List<Ranker> league = CVLeaderBoard.GetLeagueData(LeaderboardType.League, -1).listRanker;
			Assert.Equal(new[] { "800001", MyID, "800002" }, league.ConvertAll(r => r.T_ID).ToArray());
			Assert.Equal("40%", board.LIC_MyRankerLeague.UT_Rank.Text);
			// Each row shows its own player's score.
			Assert.Equal("300", board.scrollList.GetItem(0).gameObject.GetComponent<LIC_Ranker>().UT_Score.Text);
			Assert.Equal("200", board.scrollList.GetItem(2).gameObject.GetComponent<LIC_Ranker>().UT_Score.Text);
			string stamp = PlayerPrefs.GetString("Time_Now_League_1");
			Assert.NotEqual(string.Empty, stamp);

			// The league of the player's flag, the hall of fame (all episodes) and the star count.
			Assert.Equal(2, rows(1));
			Assert.Equal(1, rows(2));
			Assert.Equal("800003", CVLeaderBoard.GetRanker(LeaderboardType.RankEpisode, CVLeaderBoard.TotalEpisodeIndex)[0].T_ID);
			Assert.Equal(1, rows(3));
			Assert.Equal("800004", CVLeaderBoard.GetRanker(LeaderboardType.StarCount, 0)[0].T_ID);

			// Back to the league within the interval: drawn from the kept copy, not downloaded again.
			Assert.Equal(3, rows(0));
			Assert.Equal(stamp, PlayerPrefs.GetString("Time_Now_League_1"));
			Assert.Equal(string.Empty, PlayerPrefs.GetString("Data_Past_League_1", string.Empty));

			// The question button: the league's rank classes, 25 rows of three.
			run.Tap("Popup_LeagueLobby.Click_BtnQ");
			Popup_LeagueInfo info = GameRun.Find<Popup_LeagueInfo>();
			Assert.True(info.gameObject.activeInHierarchy);
			Assert.Equal(25, info.scrollList_RankClass.Count);
		}
	}

	[Fact]
	public void J12_ProfilesOfRankedAndStageMapPlayersAndTheOwnStats()
	{
		using (Lobby lobby = AtLobby(() =>
		{
			GameData.user.Level.set(4);
			GameData.record.PlayCount_Mission.set(12);
			GameData.record.PlayCount_League.set(4);
			GameData.record.WinCount_League.set(3);
		}, () =>
		{
			// A ranked player with its play data (7 league wins, 120 shots, next stage 2-3), one without any, and one
			// whose summary places it on the stage map.
			UserPlayData other = GameData.GetMyUserPlayData(PlayType.League);
			other.WinCount = 7;
			other.FireCountTotal = 120;
			other.NextEpisode = 1;
			other.NextStage = 2;
			PostSeasonScore("800001", "JP", -1, 300, other.GetJSON());
			PostSeasonScore("800002", "JP", -1, 200);
			Post("saveSummary", "800003", "JP", 0, "episode", "0", "stage", "5");
		}))
		{
			GameRun run = lobby.Run;

			// The own stats: level, plays, league wins and rate, the last cleared stage.
			run.Tap("Mng_PopupInLobby.Show_PopupMyInfo");
			Popup_MyInfo mine = GameRun.Find<Popup_MyInfo>();
			Assert.True(mine.gameObject.activeInHierarchy);
			Assert.Equal("5", mine.UT_UserLevel.Text);
			Assert.Equal("12", mine.UT_PlayCountMission.Text);
			Assert.Equal("3", mine.UT_WinCount.Text);
			Assert.Equal("75%", mine.UT_WinRate.Text);
			Assert.Equal("1-10", mine.UT_FinalMission.Text);
			run.Tap("Popup_MyInfo.ClosePopup");

			// A ranked player's profile, loaded from the server.
			run.Tap("Mng_PopupInLobby.Click_BtnLeaderBoard");
			Popup_LeagueLobby board = GameRun.Find<Popup_LeagueLobby>();
			GameRun.Check(run.RunUntil(() => !board.UI_Loading.activeSelf, 300), "the league's list");
			Assert.True(GameRun.TapListItem(board.scrollList, 0));
			Popup_UserInfo profile = GameRun.Find<Popup_UserInfo>();
			Assert.True(profile.gameObject.activeInHierarchy);
			GameRun.Check(run.RunUntil(() => profile.UI_UserInfo.activeSelf, 300), "the profile");
			Assert.Equal("7", profile.UT_WinCount.Text);
			Assert.Equal("120", profile.UT_FireCountTotal.Text);
			Assert.Equal("2-2", profile.UT_FinalMission.Text);
			run.Tap("Popup_UserInfo.ClosePopup");
			Assert.True(board.gameObject.activeInHierarchy);
			GameRun.Check(run.RunUntil(() => !board.UI_Loading.activeSelf, 300), "the league's list again");

			// A ranked player without play data on the server: "no record", and the profile closes.
			Assert.True(GameRun.TapListItem(board.scrollList, 1));
			GameRun.Check(run.RunUntil(() => GameRun.Active<MessageBox_OK>(), 300), "the no-record message");
			AssertText(Localization.instance.Get("MsgNoRecordInServer"), GameRun.Find<MessageBox_OK>().UT_Message.Text);
			Assert.False(profile.gameObject.activeInHierarchy);
			run.Tap("MessageBox_OK.HideWithAudio");
			run.Tap("Mng_PopupInLobby.HidePopup");

			// The stage map's player: its badge on a stage of the first episode opens its box.
			run.Tap("Mng_PopupInLobby.Show_PopupStageMap");
			run.Frames(10);
			Assert.True(GameRun.TapListItem(GameRun.Find<Popup_StageMap>().scrollList, 0));
			Popup_StageInfo stageInfo = GameRun.Find<Popup_StageInfo>();
			run.DownloadStageBundles(stageInfo);
			GameRun.Check(run.RunUntil(() => CVUserInStage.GetCountOfUserInStage(0) > 0, 300), "the players on the stage map");
			run.Frames(5);
			Assert.True(run.Tap("UI_StageButton.Click_BtnUser"));
			MessageBox_UserInfo box = GameRun.Find<MessageBox_UserInfo>();
			Assert.NotNull(box);
			Assert.Equal("P800003", box.UT_Name.Text);
			run.Tap("MessageBox_UserInfo.Click_BtnOK");
			run.Frames(2);
			Assert.False(GameRun.Active<MessageBox_UserInfo>());
		}
	}

	// The interstitial requests (the stand-in never fills one) while the start goes from the title's touch to the lobby.
	static int InterstitialsRequestedOnTheWayToTheLobby(Action save, int nextStage)
	{
		TextWriter console = Console.Out;
		StringWriter log = new StringWriter();
		try
		{
			using (Lobby lobby = new Lobby(save, null, nextStage))
			{
				Console.SetOut(TextWriter.Synchronized(new Tee(console, log)));
				lobby.ToLobby();
				lobby.Run.Frames(30);
				Console.SetOut(console);
			}
		}
		finally
		{
			Console.SetOut(console);
		}
		int count = 0;
		foreach (string line in log.ToString().Split('\n'))
			if (line.Contains("interstitial ADMOB_INTERSTITIAL_AD_UNIT_ID: no fill"))
				count++;
		return count;
	}

	[Fact]
	public void J20_InterstitialIsAskedForOnlyForNonPayersPastTheFirstStages()
	{
		Assert.True(InterstitialsRequestedOnTheWayToTheLobby(null, 10) > 0);
		// A payer (one cash pack bought) and a new player (stage 4 of the first episode) are never shown one.
		Assert.Equal(0, InterstitialsRequestedOnTheWayToTheLobby(() => GameData.iapdata.Cash0.set(1), 10));
		Assert.Equal(0, InterstitialsRequestedOnTheWayToTheLobby(null, 4));
	}

	#region A campaign match (as tests/PlayCampaignTests.cs plays one)

	// From the lobby to the match of the map's next stage: the mission button, the first episode, its downloads, the
	// stage's play button, the ready popup's start (and the demand spec's play); then the loading screen's touch.
	static void PlayNextStage(GameRun run)
	{
		run.Tap("Mng_PopupInLobby.Show_PopupStageMap");
		run.Frames(60);
		Assert.True(GameRun.TapListItem(GameRun.Find<Popup_StageMap>().scrollList, 0));
		run.Frames(60);
		Popup_StageInfo stageInfo = GameRun.Find<Popup_StageInfo>();
		run.DownloadStageBundles(stageInfo);
		run.Frames(60);
		Assert.True(run.Tap("UI_StageInfo.Click_BtnPlay"));
		run.Frames(60);
		PlayActions.StartStage(run);
	}

	#endregion

	[Fact]
	public void J37_WonMatchLevelsUpAndShowsTheLevelUpBoxWithItsCash()
	{
		// One experience point short of level 2; stage 3 of the first episode.
		using (Lobby lobby = AtLobby(() =>
		{
			GameData.user.NextStage.set(2);
			GameData.user.Exp.set(CVUserLevel.GetExpForLevelUp(0) - 1);
		}))
		{
			GameRun run = lobby.Run;
			PlayNextStage(run);
			int cash = GameData.user.Cash.get();
			for (int i = 0; i < 40 && GameManager.gameState == GameState.Play; i++)
				PlayActions.Shoot(run);
			GameRun.Check(run.RunUntil(() => GameManager.gameState == GameState.End, 600), "the end of the match");
			Assert.True(GameManager.instance.gameResult.IsWin.get());

			// The result's tally ends with the level-up box: level 2 and its cash, paid and saved.
			GameRun.Check(run.RunUntil(() => GameRun.Active<MessageBox_LevelUp>() && GameRun.Find<MessageBox_LevelUp>().UI_Btn.activeSelf, 1800), "the level-up box");
			MessageBox_LevelUp box = GameRun.Find<MessageBox_LevelUp>();
			int reward = CVReward.RewardCashByLevelUp(1);
			Assert.Equal(1, GameData.user.Level.get());
			Assert.Equal(1, GameManager.instance.gameResult.IsLevelUp.get());
			Assert.Equal(cash + reward, GameData.user.Cash.get());
			Assert.Equal(cash + reward, SavedGame.Value("U", "CS"));
			Assert.Equal(1, SavedGame.Value("U", "LV"));
			AssertText("LV.2", box.UT_Level.Text);
			AssertText("x" + reward, box.UT_Cash.Text);
			AssertText("MAX", box.UT_Coin.Text);

			// Its OK closes it, and the result's buttons follow.
			run.Tap("MessageBox_LevelUp.HideWithAudio");
			Popup_Result result = GameRun.Find<Popup_Result>();
			GameRun.Check(run.RunUntil(() => result.CanClickBtn.get(), 600), "the result's buttons");
			Assert.False(GameRun.Active<MessageBox_LevelUp>());
		}
	}

	[Fact]
	public void J37_HowToGetPowerReservesTheCharactersAndReloadsTheLobby()
	{
		using (Lobby lobby = AtLobby())
		{
			GameRun run = lobby.Run;
			// No code of this source opens the box: it is made from its bundle as the game makes its message boxes.
			Manager_AssetBundle.instance.GetGameObjectWithInstantiate("prefab_ui_messagebox_other", "MessageBox_HowToGetPower", Vector3.zero, Quaternion.identity).GetComponent<MessageBox_HowToGetPower>();
			run.Tap("MessageBox_HowToGetPower.GoToTargetUI", "1");
			Assert.Equal(1, Mng_Scenes.instance.ReserveUIIndex.get());
			Mng_MainUI before = Mng_MainUI.instance;
			GameRun.Check(run.RunUntil(() => GameRun.Find<Mng_MainUI>() != before && GameRun.Active<Popup_Characters>(), 900), "the lobby again, on the characters");
			Assert.Equal(0, Mng_Scenes.instance.ReserveUIIndex.get());
		}
	}
}
