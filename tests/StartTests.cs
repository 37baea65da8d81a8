using System;
using System.IO;
using UnityEngine;
using Xunit;

// J1, J2, J6: the program's start as host/start.sh runs it, from 0_CI to the first-run training or the lobby.
public class StartTests
{
	[Fact]
	public void FirstRunChoosesLanguageLogsInDownloadsAndGoesToTheTrainingTutorial()
	{
		using (GameRun run = new GameRun())
		{
			run.Start();
			run.Frames(5);
			// No language saved: 0_CI shows the language popup and waits.
			Assert.True(GameRun.Find<Popup_Language>().gameObject.activeInHierarchy);
			Assert.Equal(-1, PlayerPrefs.GetInt("Language", -1));

			run.Tap("Popup_Language.Click_BtnEnglish");
			run.Tap("Popup_Language.Click_BtnGoToTitle");
			Assert.Equal((int)Language.English, PlayerPrefs.GetInt("Language", -1));

			// The intro has not been seen: it loads, and is skipped.
			GameRun.Check(run.RunUntil(() => GameRun.SceneLoaded("15_Movie_Intro"), 600), "15_Movie_Intro");
			run.Tap("Manager_Movie_Intro.Click_BtnSkip");
			GameRun.Check(run.RunUntil(() => GameRun.SceneLoaded("1_Title"), 600), "1_Title");
			Assert.Equal(1, PlayerPrefData.GetStateMovieIntro());

			// The title logs in (the server creates the user) and asks before downloading the essential bundles.
			GameRun.Check(run.RunUntil(() => GameRun.Find<MessageBox_OK>() != null, 1200), "the download question");
			Assert.True(GameData.game.OnLogin.get());
			Assert.False(string.IsNullOrEmpty(GameData.user.UserID.get()));
			Assert.True(Manager_AssetBundle.instance.listAssetBundleListDatas.Count > 0);
			Assert.False(Manager_AssetBundle.instance.IsVersionCached("constvariable"));

			// OK: the essential bundles download and the tables load.
			run.Tap("MessageBox_OK.HideWithAudio");
			GameRun.Check(run.RunUntil(GameRun.TitleWaitsForTouch, 3000), "the title's touch prompt");
			foreach (AssetBundleListData entry in Manager_AssetBundle.instance.listAssetBundleListDatas)
				if (entry.Essential)
					Assert.True(Manager_AssetBundle.instance.IsVersionCached(entry.AssetBundleName), entry.AssetBundleName);
			Assert.Equal(6, Manager_CV.FreeGoldHours.get());
			Assert.Equal(120, Mng_Scenes.instance.ELSS.enemyPistol.listEnemies.Count);
			Assert.Equal("Touch the screen", Localization.instance.Get("Msg_Loading_Touch"));

			// Training not done: a touch leads through 11_LoadingWithTips to 3_Play and the training range.
			Assert.True(GameData.tutorial.AttackInTraining.get() <= 0);
			run.Do("touch");
			GameRun.Check(run.RunUntil(() => GameRun.SceneLoaded("11_LoadingWithTips"), 300), "11_LoadingWithTips");
			GameRun.Check(run.RunUntil(() => GameRun.SceneLoaded("Training") && GameManager.instance != null, 600), "3_Play and its map");
			Assert.Equal(PlayType.Training, Mng_Scenes.instance.playData.playType);
			Assert.Equal(TrainingType.TrainingCenter, Mng_Scenes.instance.playData.trainingType);

			// The loading screen waits for a touch; then the match starts with the training tutorial.
			run.Frames(120);
			run.Do("touch");
			GameRun.Check(run.RunUntil(() => GameManager.gameState == GameState.Play, 300), "the match starts");
			Assert.True(GameManager.instance.OnTutorial);
			Assert.NotNull(Manager_Tutorial_Play.instance);
		}
	}

	[Fact]
	public void SavedGameWithTrainingDoneGoesToTheLobby()
	{
		// A save of a player who chose English, saw the intro, finished the training and last played yesterday.
		string prefs = SavedGame.Make(() =>
		{
			GameData.tutorial.AttackInTraining.set(1);
			GameData.eventdata.LastLoginTime = DateTime.Now.Date.AddDays(-1);
		});
		try
		{
			using (GameRun run = new GameRun(prefs))
			{
				run.StartToTitleTouch();
				Assert.False(GameRun.SceneLoaded("15_Movie_Intro"));
				Assert.Equal(1, GameData.tutorial.AttackInTraining.get());

				run.TouchToLobby(10);
				// Mng_MainUI.Start ran: the day's first login was counted and the lobby's popups were closed.
				Assert.Equal(GameServerManager.GetCurrentServerTime().Date, GameData.eventdata.LastLoginTime);
				Assert.False(GameRun.Find<Popup_Setting>().gameObject.activeInHierarchy);
				Assert.NotNull(Mng_MainUI.instance);
			}
		}
		finally
		{
			File.Delete(prefs);
		}
	}
}
