using System;
using System.Collections;
using System.IO;
using UnityEngine;
using Xunit;

// J5, J7, J8, J9: the training range, the hall-of-fame episode, the new-weapon trial and a league
// match, and the hall-of-fame and flag popups through their jobs. Each runs from the program's start on a
// save whose training is cleared (2_MainMenu), by the taps a player makes, through the play scene to its result.
public class PlayModesTests
{
	#region The start and the lobby

	// A save of a player who chose English, saw the intro, learnt every lesson and last played yesterday, at the given
	// progress; the training range of episode 0 played once before (so the next one is on the range: see
	// Mng_LoadingSceneToPlay). More can be set on GameData before it is saved.
	static string Save(int nextEpisode, int nextStage, Action more = null)
	{
		return SavedGame.Make(() =>
		{
			GameData.tutorial.SetAllValues(1);
			GameData.user.NextEpisode.set(nextEpisode);
			GameData.user.NextStage.set(nextStage);
			TrainingClearData training = new TrainingClearData();
			training.EpisodeIndex.set(0);
			training.ClearCount.set(0);
			GameData.trainingcleardatas.Add(training);
			GameData.eventdata.LastLoginTime = DateTime.Now.Date.AddDays(-1);
			if (more != null)
				more();
		});
	}

	// The start up to 2_MainMenu; the day's first login shows the daily gift, which a touch takes, and the popup is
	// closed.
	static void ToLobby(GameRun run)
	{
		run.StartToTitleTouch();
		run.TouchToLobby(0);
		GameRun.Check(run.RunUntil(() => GameRun.Active<Popup_DailyGift>(), 300), "the daily gift");
		run.Do("touch");
		GameRun.Check(run.RunUntil(() => GameData.eventdata.DailyGiftReward.get() == 0, 300), "the daily gift taken");
		run.Tap("Mng_PopupInLobby.HidePopup");
		run.Frames(5);
	}

	// The lobby's mission button, episode 0 on the stage map (a first tap brings it to the centre when the map opens on a
	// later episode; a tap on the centred one opens it), and the downloads the stage info asks for.
	static Popup_StageInfo OpenStageInfo(GameRun run)
	{
		run.Tap("Mng_PopupInLobby.Show_PopupStageMap");
		run.Frames(10);
		Popup_StageMap map = GameRun.Find<Popup_StageMap>();
		if (map.SelectedIndex.get() != 0)
		{
			GameRun.TapListItem(map.scrollList, 0);
			GameRun.Check(run.RunUntil(() => map.SelectedIndex.get() == 0, 60), "episode 0 in the centre");
		}
		GameRun.Check(GameRun.TapListItem(map.scrollList, 0), "episode 0 on the stage map");
		run.Frames(10);
		Popup_StageInfo stageInfo = GameRun.Find<Popup_StageInfo>();
		DownloadAll(run, stageInfo);
		return stageInfo;
	}

	static void DownloadAll(GameRun run, Popup_StageInfo stageInfo)
	{
		run.DownloadStageBundles(stageInfo);
		run.Frames(10);
	}

	// The ready popup's start button (once its banner has slid in), the loading screen's touch, the match.
	static void StartMatch(GameRun run)
	{
		GameRun.Check(run.RunUntil(() => GameRun.Active<Popup_ReadyToPlay>() && UIManager.instance.inputLockCount == 0, 120), "the ready popup");
		GameRun.Check(run.Tap("Popup_ReadyToPlay.Click_BtnGameStart"), "the start button");
		GameRun.Check(run.RunUntil(() => GameManager.instance != null && Mng_Map.instance != null && Mng_Map.instance.mapSection != null, 900), "3_Play and its map");
		run.Frames(150);
		run.Do("touch");
		GameRun.Check(run.RunUntil(() => GameManager.gameState == GameState.Play, 300), "the match starts");
	}

	static Popup_Result WaitForResult(GameRun run, int frames)
	{
		GameRun.Check(run.RunUntil(() => GameRun.Active<Popup_Result>() && GameRun.Find<Popup_Result>().CanClickBtn.get(), frames), "the result's buttons");
		return GameRun.Find<Popup_Result>();
	}

	static void BackToLobby(GameRun run)
	{
		run.Tap("Popup_Result.GoToMainMenu");
		GameRun.Check(run.RunUntil(() => GameRun.SceneLoaded("2_MainMenu"), 900), "2_MainMenu after the result");
		run.Frames(30);
	}

	#endregion

	#region The player's aim and shots

	static float Yaw(Vector3 v) { return Mathf.Atan2(v.x, v.z) * Mathf.Rad2Deg; }
	static float Pitch(Vector3 v) { return -(float)Math.Asin(Mathf.Clamp(v.y, -1f, 1f)) * Mathf.Rad2Deg; }

	// The player's aim: short drags (a finger moving on the screen, one frame each) turn the camera until it points at
	// the target within the tolerance (degrees); false when it does not get there.
	static bool AimAt(GameRun run, Func<Vector3> target, float tolerance, int maxSteps)
	{
		float gain = 0.4f;
		for (int i = 0; i < maxSteps; i++)
		{
			Transform cam = Mng_Controller.instance.CameraMain.transform;
			Vector3 want = (target() - cam.position).normalized;
			float yawErr = Mathf.DeltaAngle(Yaw(cam.forward), Yaw(want));
			float pitchErr = Mathf.DeltaAngle(Pitch(cam.forward), Pitch(want));
			if (Mathf.Abs(yawErr) < tolerance && Mathf.Abs(pitchErr) < tolerance)
				return true;
			float dx = Mathf.Clamp(yawErr / gain, -8f, 8f);
			float dy = Mathf.Clamp(-pitchErr / gain, -8f, 8f);
			float yawBefore = Yaw(cam.forward);
			run.Do(string.Format(System.Globalization.CultureInfo.InvariantCulture, "drag {0} {1}", dx, dy));
			float turned = Mathf.Abs(Mathf.DeltaAngle(yawBefore, Yaw(Mng_Controller.instance.CameraMain.transform.forward)));
			if (Mathf.Abs(dx) > 2f && turned > 0.001f)
				gain = Mathf.Clamp(turned / Mathf.Abs(dx), 0.005f, 2f);
		}
		return false;
	}

	// Until the match ends or the frames are spent: the player stands up (the zoom button), aims at the collider the
	// picker gives (none: waits) and fires once the crosshair is on it.
	static void Shoot(GameRun run, Func<BoxCollider> pick, int maxFrames)
	{
		Player me = Mng_Players.instance.players[0];
		int start = Host.HostRunner.FramesRun;
		while (GameManager.gameState != GameState.End && Host.HostRunner.FramesRun - start < maxFrames)
		{
			BoxCollider target = me.Dead || me.Firing || me.Reloading || me.Hiding ? null : pick();
			if (target == null)
			{
				run.Frames(5);
				continue;
			}
			if (me.OnHide)
			{
				run.Tap("Mng_Controller.Click_BtnZoom");
				run.Frames(10);
			}
			if (AimAt(run, () => target.transform.TransformPoint(target.center), 0.2f, 40) && OnCrosshair(target))
				run.Tap("Mng_Controller.Click_BtnFire");
			run.Frames(2);
		}
	}

	// The nearest collider a shot would hit is the target.
	static bool OnCrosshair(Collider target)
	{
		Collider c = PlayActions.UnderCrosshair();
		return c != null && c == target;
	}

	// A standing training target's board.
	static BoxCollider StandingTarget()
	{
		foreach (TargetTrainingCollider t in UnityEngine.Object.FindObjectsOfType(typeof(TargetTrainingCollider)))
			if (t.aiTargetTraining != null && t.aiTargetTraining.State == TargetTrainingState.Wait)
				return (BoxCollider)t.targetCollider;
		return null;
	}

	// A living enemy's head.
	static BoxCollider EnemyHead()
	{
		foreach (EnemyPartCollider p in UnityEngine.Object.FindObjectsOfType(typeof(EnemyPartCollider)))
			if (p.enemyPart == PartOfBody.Head && p.aiBase != null && !p.aiBase.Dead && p.enemypartCollider.enabled)
				return (BoxCollider)p.enemypartCollider;
		return null;
	}

	// The league's opponent's body, in a fight round.
	static BoxCollider Opponent()
	{
		Player other = Mng_Players.instance.players[1];
		if (!Mng_KillOtherPlayer.instance.OnFight.get() || other.Dead || other.CA == null)
			return null;
		foreach (PlayerPartCollider p in other.CA.playerParts)
			if (p.enemyPart == PartOfBody.Body)
				return p.GetComponent<BoxCollider>();
		return null;
	}

	#endregion

	#region The league

	// The lobby's league button, the league's ready button, league stage 0 with the weapon and armor of its first slots,
	// its ready button (a flag is chosen) and the ready popup's start: the league's ready popup matches an opponent.
	static void ToLeagueMatch(GameRun run)
	{
		run.Tap("Mng_PopupInLobby.Show_PopupLeaderBoard", "0");
		run.Frames(10);
		run.Tap("Popup_LeagueLobby.Click_BtnReady");
		run.Frames(10);
		Assert.True(GameRun.Active<Popup_LeagueStageMap>());
		run.Tap("Popup_LeagueStageMap.Click_ScrollListItem", "0");
		run.Tap("Popup_LeagueStageMap.Click_BtnWeapon0");
		run.Tap("Popup_LeagueStageMap.Click_BtnArmor0");
		run.Tap("Popup_LeagueStageMap.Click_BtnReady");
		GameRun.Check(run.RunUntil(() => GameRun.Active<Popup_ReadyToPlay>() && UIManager.instance.inputLockCount == 0, 120), "the ready popup");
		Assert.Equal(PlayType.League, Mng_Scenes.instance.playData.playType);
		GameRun.Check(run.Tap("Popup_ReadyToPlay.Click_BtnGameStart"), "the start button");
		GameRun.Check(run.RunUntil(() => GameRun.Active<Popup_LeagueReady>(), 60), "the league's ready popup");
	}

	static void FlagChosen()
	{
		GameData.user.FlagName.set("KR");
		GameData.user.SetFlagName.set(1);
	}

	#endregion

	[Fact]
	public void J5_TrainingRangeGivesScoreGradeAndGoldThenRetriesAndReturns()
	{
		string prefs = Save(0, 12);
		try
		{
			using (GameRun run = new GameRun(prefs))
			{
				ToLobby(run);
				Popup_StageInfo stageInfo = OpenStageInfo(run);
				run.Tap("Popup_StageInfo.Click_BtnTraining");
				DownloadAll(run, stageInfo);
				run.Tap("UI_StageInfo.Click_BtnPlay");
				Assert.Equal(PlayType.Training, Mng_Scenes.instance.playData.playType);
				int coins = GameData.user.Coin.get();
				int gold = GameData.user.Gold.get();
				StartMatch(run);
				Assert.Equal(TrainingType.TrainingCenter, Mng_Scenes.instance.playData.trainingType);
				Assert.Equal(coins - 1, GameData.user.Coin.get());

				// Seven targets shot within the minute: a win, its grade by the score, the range's gold and its bonus.
				Shoot(run, StandingTarget, 2400);
				WaitForResult(run, 900);
				GameResult result = GameManager.instance.gameResult;
				int score = Mng_Players.instance.playerDatas[0].Score.get();
				Assert.True(result.IsWin.get());
				Assert.True(score > 0);
				Assert.Equal(CVTraining.GetResultClass(score), result.ResultClass.get());
				Assert.Equal(CVReward.GetGoldTraining(0, 0), result.RewardGoldDefault.get());
				Assert.True(result.RewardGoldBonus.get() >= (int)(CVReward.GetGoldTraining(0, 0) * CVReward.GetBonusGoldRateByTrainingResultClass(result.ResultClass.get())));
				Assert.Equal(gold + result.GetRewardGoldTotal(), GameData.user.Gold.get());
				Assert.Equal(1, GameData.GetClearCountTraining(0));
				Assert.Equal(1u, GameData.record.PlayCount_Training.get());
				Assert.Equal(GameData.user.Gold.get(), SavedGame.Value("U", "GD"));

				// Retry: the range again for one more coin; left to the clock, a loss gives nothing and no clear.
				run.Tap("Popup_Result.Retry");
				GameRun.Check(run.RunUntil(() => GameRun.SceneLoaded("11_LoadingWithTips"), 300), "11_LoadingWithTips");
				Assert.Equal(coins - 2, GameData.user.Coin.get());
				gold = GameData.user.Gold.get();
				GameRun.Check(run.RunUntil(() => GameManager.instance != null && GameManager.gameState == GameState.Ready && Mng_Map.instance != null && Mng_Map.instance.mapSection != null, 900), "the range again");
				run.Frames(150);
				run.Do("touch");
				GameRun.Check(run.RunUntil(() => GameManager.gameState == GameState.Play, 300), "the second match starts");
				WaitForResult(run, 2400);
				Assert.False(GameManager.instance.gameResult.IsWin.get());
				Assert.Equal(AgentFinishGame.Timer, GameManager.instance.gameResult.Agent);
				Assert.Equal(gold, GameData.user.Gold.get());
				Assert.Equal(1, GameData.GetClearCountTraining(0));
				Assert.Equal(2u, GameData.record.PlayCount_Training.get());

				// Back to the lobby, which reopens the range's stage info.
				BackToLobby(run);
				Assert.True(GameRun.Active<Popup_StageInfo>());
				Assert.Equal(PlayType.Training, GameRun.Find<Popup_StageInfo>().CurrentPlayType);
			}
		}
		finally
		{
			File.Delete(prefs);
		}
	}

	[Fact]
	public void J7_HallOfFameEpisodeStartsANewRunAndScoresItsHeadshots()
	{
		// Episode 0 is cleared; its last run of five plays is over, with a best total of 100.
		string prefs = Save(1, 0, () =>
		{
			RankEpisodeData data = new RankEpisodeData(0);
			for (int i = 0; i < CVRankEpisode.CountStageOfRankEpisode; i++)
			{
				data.AddPlayIndex();
				data.SetScore(20);
			}
			GameData.rankepisodedatas.Add(data);
		});
		try
		{
			using (GameRun run = new GameRun(prefs))
			{
				ToLobby(run);
				OpenStageInfo(run);
				run.Tap("Popup_StageInfo.Click_BtnRankEpisode");
				run.Frames(10);
				Assert.True(GameRun.Active<Popup_RankEpisode>());
				run.Tap("Popup_RankEpisode.Click_ScrollListItem", "0");
				run.Tap("Popup_RankEpisode.Click_BtnPlay");
				run.Frames(5);
				Assert.True(GameRun.Active<MessageBox_EquipRankEpisode>());
				run.Tap("MessageBox_EquipRankEpisode.Click_BtnWeapon0");
				run.Tap("MessageBox_EquipRankEpisode.Click_BtnArmor0");
				run.Tap("MessageBox_EquipRankEpisode.Click_BtnPlay");
				Assert.Equal(PlayType.RankEpisode, Mng_Scenes.instance.playData.playType);
				int coins = GameData.user.Coin.get();
				StartMatch(run);

				// The run starts again at its first play (Popup_ReadyToPlay resets a finished run), on that play's stage.
				RankEpisodeData run0 = GameData.rankepisodedatas[GameData.GetIndexOfRankEpisode(0)];
				Assert.Equal(0, run0.PlayIndex.get());
				Assert.Equal(0, run0.Score1.get() + run0.Score4.get());
				Assert.Equal(CVRankEpisode.GetStageInEpisode(0, 0), Mng_Scenes.instance.playData.StageIndex.get());
				Assert.Equal(coins - 1, GameData.user.Coin.get());

				// Every soldier shot in the head: the kills' score and the seconds left make the play's score.
				Shoot(run, EnemyHead, 4000);
				Popup_Result popup = WaitForResult(run, 900);
				GameResult result = GameManager.instance.gameResult;
				Assert.True(result.IsWin.get());
				Assert.True(Mng_Players.instance.playerDatas[0].KillCount_Head.get() > 0);
				Assert.Equal(Mng_Players.instance.playerDatas[0].Score.get(), result.RankEpisodeScoreKill.get());
				int score = result.RankEpisodeScoreKill.get() + result.RankEpisodeScoreTime.get();
				Assert.Equal(score, run0.Score0.get());
				Assert.Equal(Math.Max(100, score), run0.BestScore.get());
				Assert.Equal(1u, GameData.record.PlayCount_RankEpisode.get());
				Assert.Equal(score, Convert.ToInt32(((Hashtable)((ArrayList)SavedGame.Decoded()["RE"])[0])["S0"]));

				// No retry here: the way back is the lobby.
				Assert.False(popup.Btn_Retry.gameObject.activeSelf);
				BackToLobby(run);
				Assert.True(GameRun.Active<Popup_RankEpisode>());
			}
		}
		finally
		{
			File.Delete(prefs);
		}
	}

	[Fact]
	public void J7_HallOfFameScoreStarCountAndStageLogReachTheServer()
	{
		// Player A at stage 3 of episode 0; player B looks at the boards afterwards.
		string prefsA = Save(0, 2);
		string prefsB = Save(0, 2);
		string prefsA2 = null;
		try
		{
			using (GameRun run = new GameRun(prefsA))
			{
				ToLobby(run);
				string idA = GameData.user.UserID.get();

				// A wins the stage: its stars raise A's star count; its stage log goes to the server.
				OpenStageInfo(run);
				run.Tap("UI_StageInfo.Click_BtnPlay");
				run.Frames(60);
				PlayActions.StartStage(run);
				for (int i = 0; i < 40 && GameManager.gameState == GameState.Play; i++)
					PlayActions.Shoot(run);
				WaitForResult(run, 1800);
				Assert.True(GameManager.instance.gameResult.IsWin.get());
				int stars = 0, max = 0;
				StageRecords.SetStarCountData(ref stars, ref max);
				Assert.True(stars > 0);
				string log = Array.Find(File.ReadAllLines(Path.Combine(run.Folder, "gameserver", "log.txt")), l => l.Contains("\"key\":\"log_playstage\""));
				Assert.Contains("\"user_id\":\"" + idA + "\"", log);
				Assert.Contains("\"stage\":\"2\"", log);
				Assert.Contains("\"isclear\":\"1\"", log);

				// Later, with episode 0 cleared (its save on the server's id), A plays the episode's hall of fame.
				prefsA2 = Save(1, 0, () => GameData.user.UserID.set(idA));
				run.NewDevice(prefsA2);
				ToLobby(run);
				OpenStageInfo(run);
				run.Tap("Popup_StageInfo.Click_BtnRankEpisode");
				run.Frames(10);
				run.Tap("Popup_RankEpisode.Click_ScrollListItem", "0");
				run.Tap("Popup_RankEpisode.Click_BtnPlay");
				run.Frames(5);
				run.Tap("MessageBox_EquipRankEpisode.Click_BtnWeapon0");
				run.Tap("MessageBox_EquipRankEpisode.Click_BtnArmor0");
				run.Tap("MessageBox_EquipRankEpisode.Click_BtnPlay");
				StartMatch(run);
				Shoot(run, EnemyHead, 4000);
				WaitForResult(run, 900);
				int best = GameData.rankepisodedatas[GameData.GetIndexOfRankEpisode(0)].BestScore.get();
				Assert.True(best > 0);

				// B's boards: the hall of fame's total and the star count list A's.
				run.NewDevice(prefsB);
				ToLobby(run);
				run.Tap("Mng_PopupInLobby.Show_PopupLeaderBoard", "2");
				Popup_LeagueLobby board = GameRun.Find<Popup_LeagueLobby>();
				GameRun.Check(run.RunUntil(() => !board.UI_Loading.activeSelf, 300), "the hall of fame's list");
				Ranker fame = CVLeaderBoard.GetRanker(LeaderboardType.RankEpisode, CVLeaderBoard.TotalEpisodeIndex)[0];
				Assert.Equal(idA, fame.T_ID);
				Assert.Equal(best, fame.Score);
				run.Tap("Popup_LeagueLobby.RBtns", "3");
				GameRun.Check(run.RunUntil(() => !board.UI_Loading.activeSelf, 300), "the star count's list");
				Ranker star = CVLeaderBoard.GetRanker(LeaderboardType.StarCount, 0)[0];
				Assert.Equal(idA, star.T_ID);
				Assert.Equal(stars, star.Score);
			}
		}
		finally
		{
			File.Delete(prefsA);
			File.Delete(prefsB);
			if (prefsA2 != null)
				File.Delete(prefsA2);
		}
	}

	[Fact]
	public void J8_NewWeaponTrialRewardsItsDayOnceAndRefusesASecondPlay()
	{
		string prefs = Save(0, 12, () => GameData.user.NewWeaponRewardType.set(0));
		try
		{
			using (GameRun run = new GameRun(prefs))
			{
				ToLobby(run);
				Popup_StageInfo stageInfo = OpenStageInfo(run);
				run.Tap("Popup_StageInfo.Click_BtnNewWeapon");
				DownloadAll(run, stageInfo);
				Assert.Equal(1, Mng_Scenes.instance.playData.targetWeapon.Type.get());
				run.Tap("UI_StageInfo.Click_BtnPlay");
				Assert.Equal(PlayType.NewWeapon, Mng_Scenes.instance.playData.playType);
				int coins = GameData.user.Coin.get();
				int gold = GameData.user.Gold.get();
				StartMatch(run);
				// Free, and played with the weapon on trial.
				Assert.Equal(coins, GameData.user.Coin.get());
				Assert.Equal(1, Mng_Scenes.instance.playData.MyUserPlayData.weapon.Type.get());

				Shoot(run, EnemyHead, 4000);
				Popup_Result popup = WaitForResult(run, 900);
				GameResult result = GameManager.instance.gameResult;
				Assert.True(result.IsWin.get());
				GiftType giftType = GiftType.Coin;
				int count = 0;
				CVReward.SetRewardPlayNewWeapon(0, ref giftType, ref count);
				Assert.Equal(GiftType.Coin, giftType);
				Assert.Equal(coins + count, GameData.user.Coin.get());
				Assert.Equal(CVReward.GetGoldTraining(0, 0) * CVReward.NewWeaponGoldRate, result.RewardGoldDefault.get());
				Assert.Equal(gold + result.GetRewardGoldTotal(), GameData.user.Gold.get());
				Assert.Equal(1, GameData.user.NewWeaponPlayToday.get());
				Assert.Equal(1, GameData.user.NewWeaponDailyCount.get());
				Assert.Equal(1, SavedGame.Value("U", "NWP"));

				// No retry: back to the lobby, where the trial waits for tomorrow.
				Assert.False(popup.Btn_Retry.gameObject.activeSelf);
				BackToLobby(run);
				Assert.Equal(PlayType.NewWeapon, GameRun.Find<Popup_StageInfo>().CurrentPlayType);
				run.Tap("UI_StageInfo.Click_BtnPlay");
				run.Frames(5);
				Assert.True(GameRun.Active<MessageBox_OK>());
				Assert.False(GameRun.Active<Popup_ReadyToPlay>());
				Assert.Equal(1, GameData.user.NewWeaponDailyCount.get());
			}
		}
		finally
		{
			File.Delete(prefs);
		}
	}

	[Fact]
	public void J9_LeagueWinIsPostedAndMakesTheWinnerAnotherPlayersOpponent()
	{
		// Players A and B on their own devices, against one server.
		string prefsA = Save(0, 12, FlagChosen);
		string prefsB = Save(0, 12, FlagChosen);
		try
		{
			using (GameRun run = new GameRun(prefsA))
			{
				ToLobby(run);
				string idA = GameData.user.UserID.get();
				int points = GameData.user.LeaguePoint.get();
				int fee = CVLeague.GetLeagueStageEntryFee(0);
				int prize = CVLeague.GetLeagueStagePrize(0);
				ToLeagueMatch(run);

				// No one else has played: A meets its own data as a bot; the fee is paid when the match starts.
				GameRun.Check(run.RunUntil(() => GameRun.SceneLoaded("11_LoadingWithTips"), 600), "11_LoadingWithTips");
				Assert.Equal(points - fee, GameData.user.LeaguePoint.get());
				GameRun.Check(run.RunUntil(() => GameManager.gameState == GameState.Play, 900), "the duel starts");
				Assert.True(GameRun.SceneLoaded("League"));

				// The opponent shot down in the fight rounds: the stage's prize, the season's score.
				Shoot(run, Opponent, 4000);
				Popup_Result popup = WaitForResult(run, 900);
				Assert.True(GameManager.instance.gameResult.IsWin.get());
				Assert.Equal(points - fee + prize, GameData.user.LeaguePoint.get());
				Assert.Equal(prize, GameData.user.LeaguePointWeekly.get());
				Assert.Equal(1u, GameData.record.WinCount_League.get());
				Assert.Equal(points - fee + prize, SavedGame.Value("U", "LP"));
				Assert.Equal(GameData.game.Season.get(), SavedGame.Value("U", "LS"));
				Assert.Equal(prize, SavedGame.Value("U", "LLP"));
				Assert.False(popup.Btn_Retry.gameObject.activeSelf);
				BackToLobby(run);

				// B's league lobby lists A with A's score, and B's match is against A.
				run.NewDevice(prefsB);
				ToLobby(run);
				Assert.NotEqual(idA, GameData.user.UserID.get());
				run.Tap("Mng_PopupInLobby.Show_PopupLeaderBoard", "0");
				Popup_LeagueLobby board = GameRun.Find<Popup_LeagueLobby>();
				GameRun.Check(run.RunUntil(() => !board.UI_Loading.activeSelf, 300), "the league's list");
				Assert.Equal(1, board.scrollList.Count);
				Ranker a = CVLeaderBoard.GetLeagueData(LeaderboardType.League, -1).listRanker[0];
				Assert.Equal(idA, a.T_ID);
				Assert.Equal(prize, a.Score);
				run.Tap("Mng_PopupInLobby.HidePopup");
				ToLeagueMatch(run);
				GameRun.Check(run.RunUntil(() => GameRun.SceneLoaded("11_LoadingWithTips"), 600), "B's match");
				Assert.Equal(idA, Mng_Scenes.instance.playData.OtherUserPlayData.UserID);
			}
		}
		finally
		{
			File.Delete(prefsA);
			File.Delete(prefsB);
		}
	}

	[Fact]
	public void J9_ThreeSecondsInTheBackgroundForfeitTheLeagueMatch()
	{
		string prefs = Save(0, 12, FlagChosen);
		try
		{
			using (GameRun run = new GameRun(prefs))
			{
				ToLobby(run);
				int points = GameData.user.LeaguePoint.get();
				ToLeagueMatch(run);
				GameRun.Check(run.RunUntil(() => GameManager.gameState == GameState.Play, 1500), "the duel starts");
				run.Frames(30);

				// A second away: the duel goes on.
				EngineLoop.SendApplicationPause(true);
				System.Threading.Thread.Sleep(1000);
				EngineLoop.SendApplicationPause(false);
				run.Frames(5);
				Assert.False(GameRun.Active<MessageBox_OK>());
				Assert.Equal(GameState.Play, GameManager.gameState);

				// Three seconds away: the duel is given up; the message leads back to the lobby, the fee is lost.
				EngineLoop.SendApplicationPause(true);
				System.Threading.Thread.Sleep(3100);
				EngineLoop.SendApplicationPause(false);
				run.Frames(2);
				Assert.True(GameRun.Active<MessageBox_OK>());
				Assert.Equal(0f, Time.timeScale);
				run.Tap("MessageBox_OK.HideWithAudio");
				GameRun.Check(run.RunUntil(() => GameRun.SceneLoaded("2_MainMenu"), 900), "2_MainMenu after the forfeit");
				Assert.Equal(points - CVLeague.GetLeagueStageEntryFee(0), GameData.user.LeaguePoint.get());
				Assert.Equal(0u, GameData.record.PlayCount_League.get());
			}
		}
		finally
		{
			File.Delete(prefs);
		}
	}

	[Fact]
	public void Popup_RankEpisode_ListsTheClearedEpisodesAndPlaysTheNextStageOfTheRun()
	{
		// Episode 0 cleared, two plays of its run made.
		string prefs = Save(1, 0, () =>
		{
			RankEpisodeData data = new RankEpisodeData(0);
			data.AddPlayIndex();
			data.SetScore(40);
			data.AddPlayIndex();
			data.SetScore(55);
			GameData.rankepisodedatas.Add(data);
		});
		try
		{
			using (GameRun run = new GameRun(prefs))
			{
				ToLobby(run);
				OpenStageInfo(run);
				run.Tap("Popup_StageInfo.Click_BtnRankEpisode");
				run.Frames(10);
				Popup_RankEpisode popup = GameRun.Find<Popup_RankEpisode>();
				Assert.True(popup.gameObject.activeInHierarchy);
				Assert.Equal(CV.CountOfEpisode, popup.scrollList_Episode.Count);
				Assert.Equal(CV.CountOfEpisode, popup.listLIC.Count);

				// Episode 1 is not cleared: its play is refused with the stage to clear.
				run.Tap("Popup_RankEpisode.Click_ScrollListItem", "1");
				run.Tap("Popup_RankEpisode.Click_BtnPlay");
				run.Frames(5);
				Assert.True(GameRun.Active<MessageBox_OK>());
				Assert.False(GameRun.Active<MessageBox_EquipRankEpisode>());
				run.Tap("MessageBox_OK.HideWithAudio");
				run.Frames(5);

				// Episode 0: its third play's stage, and the gear picker with the owned weapon and armor chosen.
				run.Tap("Popup_RankEpisode.Click_ScrollListItem", "0");
				run.Tap("Popup_RankEpisode.Click_BtnPlay");
				run.Frames(5);
				Assert.Equal(0, Mng_Scenes.instance.playData.EpisodeIndex.get());
				Assert.Equal(CVRankEpisode.GetStageInEpisode(0, 2), Mng_Scenes.instance.playData.StageIndex.get());
				MessageBox_EquipRankEpisode equip = GameRun.Find<MessageBox_EquipRankEpisode>();
				Assert.True(equip.gameObject.activeInHierarchy);
				Assert.Equal(0, equip.SelectedWeaponSlotIndex.get());
				Assert.Equal(0, equip.SelectedArmorSlotIndex.get());
				// A weapon not owned opens its shop page and leaves the choice.
				run.Tap("MessageBox_EquipRankEpisode.Click_BtnWeapon1");
				run.Frames(5);
				Assert.Equal(0, equip.SelectedWeaponSlotIndex.get());
				Assert.True(GameRun.Active<Popup_Weapons>());
			}
		}
		finally
		{
			File.Delete(prefs);
		}
	}

	// The stage list's centre sensor selects the stage a tap scrolls to; a stage not reached shows the locked
	// view, whose play button scrolls back to the next stage.
	[Fact]
	public void StageIsChosenFromTheStageListThroughItsSensor()
	{
		string prefs = Save(0, 2);
		try
		{
			using (GameRun run = new GameRun(prefs))
			{
				ToLobby(run);
				Popup_StageInfo stageInfo = OpenStageInfo(run);
				Assert.Equal(2, stageInfo.CurrentStageIndex.get());

				Assert.True(GameRun.TapListItem(stageInfo.scrollList, 1));
				GameRun.Check(run.RunUntil(() => stageInfo.CurrentStageIndex.get() == 1, 60), "stage 1-2 selected");
				DownloadAll(run, stageInfo);
				Assert.True(run.Tap("UI_StageInfo.Click_BtnPlay"));
				GameRun.Check(run.RunUntil(() => GameRun.Active<Popup_ReadyToPlay>(), 60), "the ready popup of stage 1-2");
				Assert.Equal(1, Mng_Scenes.instance.playData.SelectedSummeryStage.Stage);
				run.Tap("Mng_PopupInLobby.HidePopup");
				run.Frames(5);

				Assert.True(GameRun.TapListItem(stageInfo.scrollList, 4));
				GameRun.Check(run.RunUntil(() => stageInfo.CurrentStageIndex.get() == 4, 60), "stage 1-5 selected");
				Assert.True(stageInfo.popupStageInfo.UI_Hide.activeSelf);
				Assert.True(run.Tap("UI_StageInfo.Click_BtnPlay"));
				GameRun.Check(run.RunUntil(() => stageInfo.CurrentStageIndex.get() == 2, 60), "back to stage 1-3");
				Assert.False(GameRun.Active<Popup_ReadyToPlay>());
			}
		}
		finally
		{
			File.Delete(prefs);
		}
	}

	// The league's stage list selects the stage a tap scrolls to through its sensor; its fee is then asked.
	[Fact]
	public void LeagueStageIsChosenThroughItsSensor()
	{
		string prefs = Save(0, 12, () => { FlagChosen(); GameData.user.LeaguePoint.set(50); });
		try
		{
			using (GameRun run = new GameRun(prefs))
			{
				ToLobby(run);
				run.Tap("Mng_PopupInLobby.Show_PopupLeaderBoard", "0");
				run.Frames(10);
				run.Tap("Popup_LeagueLobby.Click_BtnReady");
				run.Frames(10);
				Popup_LeagueStageMap map = GameRun.Find<Popup_LeagueStageMap>();
				Assert.Equal(0, map.SelectedIndex.get());

				Assert.True(GameRun.TapListItem(map.scrollList, 1));
				GameRun.Check(run.RunUntil(() => map.SelectedIndex.get() == 1, 60), "league stage 2 selected");
				run.Tap("Popup_LeagueStageMap.Click_BtnReady");
				run.Frames(5);
				Assert.Equal(Localization.instance.Get("NotEnoughLeaguePoint"), GameRun.Find<MessageBox_OKCancel>().UT_Message.Text, true);
				Assert.False(GameRun.Active<Popup_ReadyToPlay>());
			}
		}
		finally
		{
			File.Delete(prefs);
		}
	}

	[Fact]
	public void Popup_Flags_IsAskedForByTheLeagueAndSavesTheChosenFlag()
	{
		string prefs = Save(0, 12);
		try
		{
			using (GameRun run = new GameRun(prefs))
			{
				ToLobby(run);
				run.Tap("Mng_PopupInLobby.Show_PopupLeaderBoard", "0");
				run.Frames(10);
				run.Tap("Popup_LeagueLobby.Click_BtnReady");
				run.Frames(10);
				run.Tap("Popup_LeagueStageMap.Click_BtnReady");
				run.Frames(10);

				// No flag yet: the league asks for one; every flag is listed, five to a row.
				Popup_Flags flags = GameRun.Find<Popup_Flags>();
				Assert.True(flags.gameObject.activeInHierarchy);
				Assert.False(GameRun.Active<Popup_ReadyToPlay>());
				string[] all = Popup_Flags.GetFlagList();
				Assert.Equal((all.Length + 4) / 5, flags.scrollList.Count);

				// The second flag of the first row.
				FlagSlot slot = flags.scrollList.GetItem(0).gameObject.GetComponentsInChildren<FlagSlot>()[1];
				Assert.Equal(all[1], slot.FlagName);
				Assert.True(slot.GetComponentInChildren<UIButton>().Tap());
				Assert.Equal(all[1], GameData.user.FlagName.get());
				Assert.Equal(1, GameData.user.SetFlagName.get());
				Assert.Equal(all[1], ((Hashtable)SavedGame.Decoded()["U"])["FN"].ToString());

				// With the flag, the league's ready button goes on to the ready popup.
				run.Tap("Mng_PopupInLobby.HidePopup");
				run.Frames(5);
				run.Tap("Popup_LeagueStageMap.Click_BtnReady");
				run.Frames(10);
				Assert.True(GameRun.Active<Popup_ReadyToPlay>());
				Assert.Equal(PlayType.League, Mng_Scenes.instance.playData.playType);
			}
		}
		finally
		{
			File.Delete(prefs);
		}
	}
}
