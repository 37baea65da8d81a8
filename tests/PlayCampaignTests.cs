using System;
using System.IO;
using UnityEngine;
using Xunit;
using static PlayActions;

// J3, J4: a campaign stage from the lobby to its result, and the help video after a failed stage, each from the program's
// start on a save whose training is cleared; J6: the first run's training, from an empty save. All by the taps, touches and
// drags a player makes.
public class PlayCampaignTests
{
	// A save of a player who chose English, saw the intro and finished the training, last played today (no daily gift
	// waits); `change` adds the rest.
	static string Save(Action change)
	{
		return SavedGame.Make(() =>
		{
			GameData.tutorial.AttackInTraining.set(1);
			GameData.eventdata.LastLoginTime = DateTime.Now.Date;
			if (change != null)
				change();
		});
	}

	// From the lobby to the match of the map's next stage: the mission button, the first episode of the map, the
	// episode's and the stage's bundles, the stage's play button, the ready popup's start (and, under the stage's demand
	// spec, the advice box's play); the loading screen then waits for a touch. A player reads each step before the next tap.
	static void PlayNextStage(GameRun run)
	{
		run.StartToTitleTouch();
		run.TouchToLobby(60);

		run.Tap("Mng_PopupInLobby.Show_PopupStageMap");
		run.Frames(60);
		Assert.True(GameRun.TapListItem(GameRun.Find<Popup_StageMap>().scrollList, 0));
		run.Frames(60);
		Popup_StageInfo stageInfo = GameRun.Find<Popup_StageInfo>();
		Assert.True(stageInfo.gameObject.activeInHierarchy);
		run.DownloadStageBundles(stageInfo);
		Assert.Equal(GameData.user.NextStage.get(), stageInfo.CurrentStageIndex.get());
		run.Frames(60);
		Assert.True(run.Tap("UI_StageInfo.Click_BtnPlay"));
		run.Frames(60);
		Assert.True(GameRun.Find<Popup_ReadyToPlay>().gameObject.activeInHierarchy);
		StartStage(run);
	}

	static bool OnTarget()
	{
		Collider c = UnderCrosshair();
		return c != null && c.GetComponent<TargetTrainingCollider>() != null;
	}

	// The lesson's dialogue on the screen, if any.
	static DialogueInPlay Dialogue()
	{
		foreach (DialogueInPlay dialogue in (DialogueInPlay[])UnityEngine.Object.FindObjectsOfType(typeof(DialogueInPlay)))
			if (dialogue.gameObject.activeInHierarchy)
				return dialogue;
		return null;
	}

	// The bull's eye of the training target up.
	static Transform TrainingTarget()
	{
		foreach (TargetTrainingCollider target in (TargetTrainingCollider[])UnityEngine.Object.FindObjectsOfType(typeof(TargetTrainingCollider)))
			if (target.gameObject.activeInHierarchy && target.targetCollider != null && target.targetCollider.enabled)
				return target.Tf_Head;
		return null;
	}

	[Fact]
	public void MissionStageIsPlayedWithThePlayersControlsWonAndRetried()
	{
		// Stage 3 of the first episode, the lessons learnt, one of each item (bazooka, medkit, slow time) in the bag.
		string prefs = Save(() =>
		{
			GameData.tutorial.SetAllValues(1);
			GameData.user.NextStage.set(2);
			GameData.user.Item0.set(1);
			GameData.user.Item1.set(1);
			GameData.user.Item2.set(1);
		});
		try
		{
			using (GameRun run = new GameRun(prefs))
			{
				PlayNextStage(run);
				Assert.Equal(PlayType.Mission, Mng_Scenes.instance.playData.playType);
				Assert.Equal(2, Mng_Scenes.instance.playData.StageIndex.get());
				int enemies = Mng_Spawner.instance.RemainCountOfEnemies;
				Assert.True(enemies > 1);
				int gold = GameData.user.Gold.get();
				int exp = GameData.user.Exp.get();
				PlayerData me = Mng_Players.instance.playerDatas[0];

				// The pause button pauses; the popup's continue plays on.
				run.Tap("GameManager.Click_BtnPause");
				Assert.Equal(GameState.Pause, GameManager.gameState);
				Assert.True(GameRun.Find<Popup_Pause>().gameObject.activeInHierarchy);
				run.Tap("Popup_Pause.Click_BtnContinue");
				Assert.Equal(GameState.Play, GameManager.gameState);

				// Slow time (item 2).
				run.Tap("Mng_Controller.Click_BtnItem2");
				Assert.Equal(0.2f, Mng_Timer.TimeScale);
				Assert.Equal(0, GameData.user.Item2.get());

				// A shot along the aim (the drags turned it onto an enemy) hits that enemy.
				GameRun.Check(run.RunUntil(() => NearestEnemy() != null, 600), "an enemy in the field");

				// The close-up that an arriving boss asks for holds the match, then gives the controls back.
				AIBase enemy = NearestEnemy().aiBase;
				Controls.CloseUpCamera(enemy.gameObject, enemy.transform.position, CloseUpType.Enemy);
				Assert.True(GameManager.OnStopAll);
				GameRun.Check(run.RunUntil(() => !GameManager.OnStopAll && !Controls.OnSpecialMoveCamera, 600), "the close-up's end");
				Vector3 view = Controls.Tf_CameraMainParent.eulerAngles;
				Shoot(run);
				Assert.NotEqual(view, Controls.Tf_CameraMainParent.eulerAngles);
				Assert.Equal(1, me.FireCount_Total.get());
				Assert.Equal(1, me.FireCount_Valid.get());

				// Hide behind the wall, reload there, come up again (zoom) and take the enemies' fire; the medkit (item 1)
				// heals.
				run.Tap("Mng_Controller.Click_BtnHide");
				GameRun.Check(run.RunUntil(() => Me.OnHide && !Me.Hiding && !Controls.OnAnimZoom, 300), "hidden");
				run.Tap("Mng_Controller.Click_BtnReload");
				GameRun.Check(run.RunUntil(() => !Me.Reloading && Me.GetCurrentBulletCount() == Me.PA.GetBulletCount(0), 600), "reloaded");
				run.Tap("Mng_Controller.Click_BtnZoom");
				GameRun.Check(run.RunUntil(() => Me.CurrentHealth < Me.PA.MaxHealth, 3000), "hit by an enemy");
				float health = Me.CurrentHealth;
				run.Tap("Mng_Controller.Click_BtnItem1");
				Assert.True(Me.CurrentHealth > health);
				Assert.Equal(0, GameData.user.Item1.get());

				// The bazooka (item 0): armed by its button, fired by the fire button at the aimed enemies.
				int before = Mng_Spawner.instance.RemainCountOfEnemies;
				run.Tap("Mng_Controller.Click_BtnItem0");
				Assert.True(Controls.OnReadyBazooka.get());
				Assert.True(Aim(run));
				run.Tap("Mng_Controller.Click_BtnFire");
				Assert.Equal(0, GameData.user.Item0.get());
				GameRun.Check(run.RunUntil(() => Mng_Spawner.instance.RemainCountOfEnemies < before, 300), "the rocket's kill");

				// The other weapon and back.
				run.Tap("Mng_Controller.Click_BtnChangeWeapon");
				Assert.Equal(1, Controls.PlayerWeaponType);
				run.Tap("Mng_Controller.Click_BtnChangeWeapon");
				Assert.Equal(0, Controls.PlayerWeaponType);

				// The rest are shot down: the last shot's bullet camera ends the match, won.
				for (int i = 0; i < 30 && GameManager.gameState == GameState.Play; i++)
					Shoot(run);
				GameRun.Check(run.RunUntil(() => GameManager.gameState == GameState.End, 600), "the end of the match");
				Popup_Result popup = GameRun.Find<Popup_Result>();
				GameRun.Check(run.RunUntil(() => popup.gameObject.activeInHierarchy && popup.CanClickBtn.get(), 900), "the result's buttons");

				// The result: gold, experience and stars granted, the stage recorded and the next one opened, all saved.
				GameResult result = GameManager.instance.gameResult;
				Assert.True(result.IsWin.get());
				Assert.Equal(AgentFinishGame.PlayerBullet, result.Agent);
				Assert.True(result.GetRewardGoldTotal() > 0);
				Assert.Equal(gold + result.GetRewardGoldTotal(), GameData.user.Gold.get());
				Assert.Equal(exp + result.GetRewardExpTotal(), GameData.user.Exp.get());
				Assert.InRange(result.StarCount.get(), 1, 3);
				Assert.Equal(3, GameData.user.NextStage.get());
				Assert.Equal(1u, GameData.record.PlayCount_Mission.get());
				Assert.Equal(3, SavedGame.Value("U", "NS"));
				Assert.Equal(GameData.user.Gold.get(), SavedGame.Value("U", "GD"));
				StageRecord record = StageRecords.GetStageRecord(0, 2);
				Assert.Equal(result.StarCount.get(), record.Quest0 + record.Quest1 + record.Quest2);

				// Retry: the same stage again, for one more coin.
				int coins = GameData.user.Coin.get();
				run.Tap("Popup_Result.Retry");
				GameRun.Check(run.RunUntil(() => GameRun.SceneLoaded("11_LoadingWithTips"), 300), "11_LoadingWithTips");
				Assert.Equal(coins - 1, GameData.user.Coin.get());
				Assert.Equal(2, Mng_Scenes.instance.playData.StageIndex.get());
			}
		}
		finally
		{
			File.Delete(prefs);
		}
	}

	[Fact]
	public void FailedStageOffersTheHelpVideoAndTheWayBackToTheLobby()
	{
		string prefs = Save(null);
		TextWriter console = Console.Out;
		StringWriter log = new StringWriter();
		try
		{
			using (GameRun run = new GameRun(prefs))
			{
				// The first stage; the player stays behind the wall until the clock runs out.
				PlayNextStage(run);
				GameRun.Check(run.RunUntil(() => GameManager.gameState == GameState.End, 6000), "the end of the match");
				Popup_Result popup = GameRun.Find<Popup_Result>();
				GameRun.Check(run.RunUntil(() => popup.gameObject.activeInHierarchy && popup.CanClickBtn.get(), 900), "the result's buttons");
				Assert.False(GameManager.instance.gameResult.IsWin.get());
				Assert.Equal(AgentFinishGame.Timer, GameManager.instance.gameResult.Agent);
				Assert.Equal(1, Mng_Scenes.instance.FailCount);
				Assert.Equal(0, GameData.user.NextStage.get());
				Assert.Equal(1u, GameData.record.PlayCount_Mission.get());

				// The help video of the stage: its address from the youtube bundle opens, and the server logs the failure.
				Assert.Equal("https://video.example/watch?stage=0_0", popup.URL);
				Console.SetOut(new Tee(console, log));
				run.Tap("Popup_Result.Click_BtnYouTube");
				run.Frames(5);
				Console.SetOut(console);
				Assert.Contains("Application.OpenURL: " + popup.URL, log.ToString());
				Assert.Contains("Log_YouTube_Fail", File.ReadAllText(Path.Combine(run.Folder, "gameserver", "log.txt")));

				run.Tap("Popup_Result.GoToMainMenu");
				GameRun.Check(run.RunUntil(() => GameRun.SceneLoaded("2_MainMenu"), 900), "2_MainMenu after the result");
			}
		}
		finally
		{
			Console.SetOut(console);
			File.Delete(prefs);
		}
	}

	// The first run's lesson on the training range, from the start to 2_MainMenu, by the player's reads, drags and taps.
	static void PlayLesson(GameRun run)
	{
		// An empty save: after the title's touch the training range, with its lesson.
		run.StartToTitleTouch();
		run.Do("touch");
		GameRun.Check(run.RunUntil(() => GameManager.instance != null && Mng_Map.instance != null && Mng_Map.instance.mapSection != null, 900), "3_Play and the range");
		Assert.Equal(PlayType.Training, Mng_Scenes.instance.playData.playType);
		Assert.Equal(TrainingType.TrainingCenter, Mng_Scenes.instance.playData.trainingType);
		run.Frames(150);
		run.Do("touch");
		GameRun.Check(run.RunUntil(() => GameManager.gameState == GameState.Play, 300), "the lesson starts");
		Assert.True(GameManager.instance.OnTutorial);

		// The team leader's three pages, each read and tapped away; then the aim marker is shown and the aim freed.
		for (int i = 0; i < 3; i++)
		{
			GameRun.Check(run.RunUntil(() => Dialogue() != null && Dialogue().listDialogueContent.Count == 2 - i && !Dialogue().OnReadText, 300), "page " + i);
			run.Tap("DialogueInPlay.Click_Hide");
		}
		GameRun.Check(run.RunUntil(() => !Controls.OnStopJoystick, 900), "the aim freed");

		// Three targets: each aimed at by drags, the zoom, the shot; the second also asks for the zoom slider pulled up;
		// after the first two, the player takes cover.
		for (int k = 0; k < 3; k++)
		{
			GameRun.Check(run.RunUntil(() => TrainingTarget() != null, 600), "target " + k);
			Assert.True(Aim(run, TrainingTarget, OnTarget), "the crosshair on target " + k);
			run.Frames(5);
			run.Tap("Mng_Controller.Click_BtnZoom");
			GameRun.Check(run.RunUntil(() => Controls.OnZoom && !Controls.OnAnimZoom, 120), "zoomed");
			if (k == 1)
			{
				run.Frames(5);
				Controls.SD_Zoom.Drag(1f);
				run.Frames(5);
			}
			Assert.True(Aim(run, TrainingTarget, OnTarget), "the crosshair on target " + k);
			run.Tap("Mng_Controller.Click_BtnFire");
			GameRun.Check(run.RunUntil(() => Mng_TargetTraining.instance.CountOfTargetTrainingFix <= 0, 300), "target " + k + " down");
			if (k < 2)
			{
				run.Frames(60);
				run.Tap("Mng_Controller.Click_BtnHide");
				GameRun.Check(run.RunUntil(() => Me.OnHide && !Me.Hiding, 300), "in cover");
			}
		}

		// The lesson reloads the rifle, the leader's closing words are read, and the cleared lesson is saved on the
		// way to the lobby.
		GameRun.Check(run.RunUntil(() => Dialogue() != null && Dialogue().OnBlockHide && !Dialogue().OnReadText, 900), "the closing words");
		run.Tap("DialogueInPlay.Click_Hide");
		GameRun.Check(run.RunUntil(() => GameRun.SceneLoaded("2_MainMenu"), 900), "2_MainMenu after the lesson");
	}

	[Fact]
	public void FirstRunTrainingTeachesTheControlsAndEndsInTheLobby()
	{
		using (GameRun run = new GameRun())
		{
			PlayLesson(run);
			Assert.Equal(1, GameData.tutorial.AttackInTraining.get());
			Assert.Equal(1, SavedGame.Value("T", "AT"));
			Assert.Contains("\"TutorialType\":\"AttackInTraining\"", File.ReadAllText(Path.Combine(run.Folder, "gameserver", "log.txt")));
		}
	}

	[Fact]
	public void ASecondDeviceRestoresTheFirstDevicesSaveInTheLessonAndReachesTheLobbyAsThatPlayer()
	{
		StringWriter log = new StringWriter();
		TextWriter console = Console.Out;
		using (GameRun run = new GameRun())
		{
			PlayLesson(run);
			string first = GameData.user.UserID.get();

			// The second device, on the same account: its lesson offers the first device's save.
			run.NewDevice(Path.Combine(run.Folder, "device2.txt"));
			Console.SetOut(new Tee(console, log));
			run.StartToTitleTouch();
			run.Do("touch");
			GameRun.Check(run.RunUntil(() => GameRun.SceneLoaded("3_Play") && GameManager.instance != null, 900), "3_Play");
			run.Frames(150);
			run.Do("touch");
			GameRun.Check(run.RunUntil(() => GameRun.Active<MessageBox_LoadUserDataFromOSID>(), 600), "the restore box");
			MessageBox_LoadUserDataFromOSID box = GameRun.Find<MessageBox_LoadUserDataFromOSID>();
			Assert.Equal(1, box.scrollList.Count);
			Assert.Equal("ID : " + first, box.scrollList.GetItem(0).gameObject.GetComponent<LIC_LoadUserDataFromOSID>().UT_UserID.Text);
			Assert.True(run.Tap("MessageBox_LoadUserDataFromOSID.Click_ScrollListItem", "0"));
			run.Frames(2);
			run.Tap("MessageBox_OKCancel.Click_BtnOK");
			GameRun.Check(run.RunUntil(() => GameRun.Active<MessageBox_OK>(), 300), "the restored save's message");
			run.Tap("MessageBox_OK.HideWithAudio");

			// Back at the title, its prompt; a touch reaches the lobby as the first device's player.
			GameRun.Check(run.RunUntil(GameRun.TitleWaitsForTouch, 3000), "the title's prompt");
			run.TouchToLobby(30);
			Assert.Equal(first, GameData.user.UserID.get());
			Assert.Equal(1, GameData.tutorial.AttackInTraining.get());
		}
		Console.SetOut(console);
		Assert.DoesNotContain("Exception: ", log.ToString());
	}
}
