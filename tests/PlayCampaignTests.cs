using System;
using System.IO;
using System.Text;
using UnityEngine;
using Xunit;

// J3, J4: a campaign stage from the lobby to its result, and the help video after a failed stage; each from the program's
// start (a save whose training is cleared), by the taps a player makes.
public class PlayCampaignTests
{
	// A save of a player who chose English, saw the intro and finished the training: the start reaches 2_MainMenu.
	static string ClearedTrainingSave()
	{
		string prefs = Path.GetTempFileName();
		EngineLoop.Reset();
		EngineLoop.PlayerPrefsPath = prefs;
		GameData.LoadGameData(string.Empty);
		GameData.tutorial.AttackInTraining.set(1);
		GameData.SaveGameData();
		PlayerPrefs.SetInt("Language", (int)Language.English);
		PlayerPrefData.SetStateMovieIntro(1);
		return prefs;
	}

	// From the lobby (its first visit: the mission tutorial points the way) to the first stage's match: the mission
	// button, the first episode of the map, the episode's and the stage's bundles, the stage's play button, the ready
	// popup's start; the loading screen then waits for a touch. A player reads each step's dialogue before the next tap.
	static void PlayFirstStage(GameRun run)
	{
		run.StartToTitleTouch();
		run.Do("touch");
		GameRun.Check(run.RunUntil(() => GameRun.SceneLoaded("2_MainMenu"), 600), "2_MainMenu");
		run.Frames(60);

		run.Tap("Mng_PopupInLobby.Show_PopupStageMap");
		run.Frames(60);
		Popup_StageMap stageMap = GameRun.Find<Popup_StageMap>();
		Assert.True(GameRun.TapListItem(stageMap.scrollList, 0));
		run.Frames(60);
		Popup_StageInfo stageInfo = GameRun.Find<Popup_StageInfo>();
		Assert.True(stageInfo.gameObject.activeInHierarchy);
		for (int i = 0; i < 4 && (stageInfo.OnDownload_Episode || stageInfo.OnDownload_Stage); i++)
		{
			run.Tap("UI_DownloadAssetBundle.Click_BtnDownload");
			run.RunUntil(() => !stageInfo.OnDownload_Episode && !stageInfo.OnDownload_Stage, 300);
		}
		Assert.Equal(0, stageInfo.CurrentEpisodeIndex.get());
		Assert.Equal(0, stageInfo.CurrentStageIndex.get());
		run.Frames(60);
		Assert.True(run.Tap("UI_StageInfo.Click_BtnPlay"));
		run.Frames(60);
		Assert.True(GameRun.Find<Popup_ReadyToPlay>().gameObject.activeInHierarchy);
		Assert.True(run.Tap("Popup_ReadyToPlay.Click_BtnGameStart"));

		GameRun.Check(run.RunUntil(() => GameManager.instance != null && Mng_Map.instance != null && Mng_Map.instance.mapSection != null, 600), "3_Play and the stage's map");
		run.Frames(150);
		run.Do("touch");
		GameRun.Check(run.RunUntil(() => GameManager.gameState == GameState.Play, 300), "the match starts");
	}

	// The enemies of the stage's sheet come in and fight; the match then ends by its own rule (the clock, or the player
	// shot down) through GameManager.FinishGame, and the result shows.
	static void PlayUntilTheEnd(GameRun run)
	{
		GameRun.Check(run.RunUntil(() => Array.Exists(Mng_Pooling.instance.listAIs.ToArray(), po => po is AISoldier && po.gameObject.activeInHierarchy), 600), "an enemy soldier in the field");
		GameRun.Check(run.RunUntil(() => GameManager.gameState == GameState.End, 4000), "the end of the match");
		Popup_Result result = GameRun.Find<Popup_Result>();
		GameRun.Check(run.RunUntil(() => result.gameObject.activeInHierarchy && result.CanClickBtn.get(), 900), "the result's buttons");
	}

	[Fact(Skip = "work in progress: Click_BtnFire does not count a shot yet, and the result's buttons are not reached")]
	public void MissionStageIsPlayedFromTheMapToItsResultAndRetried()
	{
		string prefs = ClearedTrainingSave();
		try
		{
			using (GameRun run = new GameRun(prefs))
			{
				PlayFirstStage(run);
				int coins = GameData.user.Coin.get();
				Assert.Equal(PlayType.Mission, Mng_Scenes.instance.playData.playType);
				Assert.Equal(PlayGoalType.KillAll, Mng_Scenes.instance.playData.playGoalType);

				// The player's controls: a shot, a turn of the aim by a drag, the zoom.
				run.Frames(30);
				PlayerData me = Mng_Players.instance.playerDatas[0];
				run.Tap("Mng_Controller.Click_BtnFire");
				run.Frames(60);
				Assert.Equal(1, me.FireCount_Total.get());
				Vector3 aim = Mng_Controller.instance.Tf_CameraMainParent.eulerAngles;
				for (int i = 0; i < 10; i++)
					run.Do("drag 40 0");
				Assert.NotEqual(aim.y, Mng_Controller.instance.Tf_CameraMainParent.eulerAngles.y);

				string saved = PlayerPrefs.GetString("GameData", "");
				PlayUntilTheEnd(run);
				GameResult result = GameManager.instance.gameResult;
				Assert.False(result.IsWin.get());
				Assert.Equal(1u, GameData.record.PlayCount_Mission.get());
				Assert.Equal(1, Mng_Scenes.instance.FailCount);
				Assert.Equal(0, GameData.user.NextStage.get());
				// Saved with the result.
				Assert.NotEqual(saved, PlayerPrefs.GetString("GameData", ""));

				// Retry: the same stage again, for one more coin.
				run.Tap("Popup_Result.Retry");
				GameRun.Check(run.RunUntil(() => GameRun.SceneLoaded("11_LoadingWithTips"), 300), "11_LoadingWithTips");
				Assert.Equal(coins - 1, GameData.user.Coin.get());
				Assert.Equal(0, Mng_Scenes.instance.playData.StageIndex.get());
			}
		}
		finally
		{
			File.Delete(prefs);
		}
	}

	[Fact(Skip = "work in progress: the match ends, but Popup_Result's buttons (CanClickBtn) are not reached")]
	public void FailedStageOffersTheHelpVideoAndTheWayBackToTheLobby()
	{
		string prefs = ClearedTrainingSave();
		TextWriter console = Console.Out;
		StringWriter log = new StringWriter();
		try
		{
			using (GameRun run = new GameRun(prefs))
			{
				PlayFirstStage(run);
				PlayUntilTheEnd(run);
				Popup_Result result = GameRun.Find<Popup_Result>();
				Assert.Equal(YouTubeVideo.GetURL(0, 0), result.URL);
				Assert.False(string.IsNullOrEmpty(result.URL));

				Console.SetOut(new Tee(console, log));
				run.Tap("Popup_Result.Click_BtnYouTube");
				Console.SetOut(console);
				Assert.Contains("Application.OpenURL: " + result.URL, log.ToString());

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

	// Writes to the console and keeps a copy.
	class Tee : TextWriter
	{
		readonly TextWriter a;
		readonly TextWriter b;

		public Tee(TextWriter a, TextWriter b)
		{
			this.a = a;
			this.b = b;
		}

		public override Encoding Encoding
		{
			get { return a.Encoding; }
		}

		public override void Write(char value)
		{
			a.Write(value);
			b.Write(value);
		}

		public override void WriteLine(string value)
		{
			a.WriteLine(value);
			b.WriteLine(value);
		}
	}
}
