using System;
using System.IO;
using UnityEngine;
using Xunit;

// The lobby's screens as a player reads them: each label, row, list and button of a popup is its own, the arrays the
// code indexes hold their entries, and the rows copied from a row prefab hold their own parts; each from the program's
// start by the player's taps.
public class LobbyScreenTests
{
	// The program's start on a save past the tutorials (stage `nextStage` of the first episode, its stages before it
	// cleared with their three stars, English, last login today); `beforeLobby` runs at the title before its touch.
	static GameRun Lobby(int nextStage, Action save = null, Action beforeLobby = null)
	{
		string prefs = SavedGame.Make(() =>
		{
			GameData.tutorial.SetAllValues(1);
			GameData.user.NextStage.set(nextStage);
			GameData.eventdata.LastLoginTime = DateTime.Now.Date;
			if (save != null)
				save();
		});
		GameRun run = new GameRun(prefs);
		run.StartToTitleTouch();
		if (beforeLobby != null)
			beforeLobby();
		run.TouchToLobby(60);
		return run;
	}

	// A shown object of the type (not a blank placeholder), or null.
	static T Shown<T>() where T : Component
	{
		foreach (T found in EngineLoop.FindAllInScene<T>())
			if (found.gameObject.activeInHierarchy && !found.gameObject.name.EndsWith("(placeholder)", StringComparison.Ordinal))
				return found;
		return null;
	}

	// The game's log from the start: no exception on a player's path.
	static StringWriter Log()
	{
		StringWriter log = new StringWriter();
		Console.SetOut(TextWriter.Synchronized(new Tee(new StreamWriter(Console.OpenStandardOutput()) { AutoFlush = true }, log)));
		return log;
	}

	static void NoException(StringWriter log)
	{
		Assert.DoesNotContain("Exception: ", log.ToString());
	}

	[Fact]
	public void BackFromAWonStageTheStageInfoShowsItsClearedQuestsAndEachStageButtonIsItsOwn()
	{
		StringWriter log = Log();
		using (GameRun run = Lobby(3, () => StageRecords.ModifyRecords((System.Collections.Hashtable)Procurios.Public.JSON.JsonDecode(
			"{\"SR\":[{\"E\":0,\"S\":2,\"Q0\":1,\"Q1\":0,\"Q2\":1}]}")), () =>
		{
			// As the end of a won stage 3 leaves it: the lobby goes back to that stage.
			Mng_Scenes.instance.mainsceneType = MainSceneType.SinglePlay;
			Mng_Scenes.instance.LastPlay_PlayType = PlayType.Mission;
			Mng_Scenes.instance.LastPlay_EpisodeIndex = 0;
			Mng_Scenes.instance.LastPlay_StageIndex = 2;
		}))
		{
			Popup_StageInfo stageInfo = Shown<Popup_StageInfo>();
			run.DownloadStageBundles(stageInfo);
			run.Frames(30);
			Assert.Equal(2, stageInfo.CurrentStageIndex.get());
			// The stage's first and third quests shown done, the second not; the rest of the popup drawn after them.
			QuestState[] quests = stageInfo.popupStageInfo.QuestStates;
			Assert.Equal((int)IMAGENUMBER_INSLOT.QUEST_CLEAR, quests[0].PS_Star.CurAnimIndex);
			Assert.NotEqual((int)IMAGENUMBER_INSLOT.QUEST_CLEAR, quests[1].PS_Star.CurAnimIndex);
			Assert.Equal((int)IMAGENUMBER_INSLOT.QUEST_CLEAR, quests[2].PS_Star.CurAnimIndex);
			Assert.True(stageInfo.Btn_BossProfile.gameObject.activeSelf);
			Assert.False(stageInfo.Btn_Training.gameObject.activeSelf);

			// The first episode's left end disables the left arrow alone; stage 1's button, tapped, scrolls the list to it.
			Assert.Equal(UIButton.CONTROL_STATE.DISABLED, stageInfo.Btn_Left.controlState);
			UI_StageButton first = stageInfo.listStageBtns[0];
			Assert.NotSame(first.Btn_Stage, stageInfo.listStageBtns[1].Btn_Stage);
			Assert.True(first.Btn_Stage.controlIsEnabled);
			float position = stageInfo.scrollList.ScrollPosition;
			Assert.True(GameRun.TapControl(first.Btn_Stage));
			run.Frames(30);
			Assert.NotEqual(position, stageInfo.scrollList.ScrollPosition);
		}
		NoException(log);
	}

	[Fact]
	public void TheNextEpisodeShowsItsLockAndItsConditionsAndTheWayBackShowsTheFirstPlayable()
	{
		StringWriter log = Log();
		using (GameRun run = Lobby(3))
		{
			run.Tap("Mng_PopupInLobby.Show_PopupStageMap");
			run.Frames(30);
			Assert.True(GameRun.TapListItem(GameRun.Find<Popup_StageMap>().scrollList, 0));
			Popup_StageInfo stageInfo = Shown<Popup_StageInfo>();
			run.DownloadStageBundles(stageInfo);
			Assert.True(stageInfo.UI_CanPlay[0].activeSelf);

			// Episode 2 waits for the first's 3 stages of its N: unchecked, "3/N".
			run.Tap("Popup_StageInfo.Click_BtnRight");
			run.Frames(10);
			Assert.False(stageInfo.CanPlayThisEpisode);
			Assert.True(stageInfo.UI_CanNotPlayBySpec.activeInHierarchy);
			Assert.False(stageInfo.PS_Checked[0].activeSelf);
			Assert.StartsWith("3", stageInfo.UT_CanNotPlayBySpecValue[0].Text);
			Assert.Contains("/" + CV.GetCountOfStage(0), stageInfo.UT_CanNotPlayBySpecValue[0].Text);

			run.Tap("Popup_StageInfo.Click_BtnLeft");
			run.DownloadStageBundles(stageInfo);
			run.Frames(10);
			Assert.True(stageInfo.CanPlayThisEpisode);
			Assert.True(stageInfo.UI_CanPlay[0].activeSelf);
			Assert.False(stageInfo.UI_CanNotPlayBySpec.activeInHierarchy);
		}
		NoException(log);
	}
}
