/*
 * Two xUnit tests build a fresh mission match with Setup, then end or pause it and read the
 * outcome from gm.gameResult, the static GameManager.gameState, Time.timeScale and GameData. Setup
 * resets the engine loop and points PlayerPrefs at a new temporary file. It also gives GameData a
 * new user, record and tutorial, so each case starts from a known, empty save.
 */
using Xunit;
using UnityEngine;
using System.Collections.Generic;

// FinishGame from its callers: the result Popup_Result shows and the records GameData keeps.
public class GameManagerTests
{
	/// <summary>
	/// ep and st are the stage played; nextEp and nextStage are the user's furthest stage, so the
	/// equal values both tests pass make the match the newest stage, and a win moves NextStage on
	/// by one (3 to 4 below).
	/// </summary>
	GameManager Setup(int ep, int st, int nextEp, int nextStage)
	{
		EngineLoop.Reset();
		EngineLoop.PlayerPrefsPath = System.IO.Path.GetTempFileName();
		GameData.user = new User();
		GameData.record = new Record();
		GameData.tutorial = new Tutorial();
		GameData.user.NextEpisode.set(nextEp);
		GameData.user.NextStage.set(nextStage);
		GameData.user.Level.set(0);
		Mng_Scenes.instance.playData.playType = PlayType.Mission;
		Mng_Scenes.instance.playData.EpisodeIndex.set(ep);
		Mng_Scenes.instance.playData.StageIndex.set(st);
		// What the first scene and the ready popup leave for the match: the server's manager and the player's data.
		GameObject server = new GameObject("GameServerManager");
		server.SetActive(false);
		EngineLoop.Wire(server.AddComponent<GameServerManager>());
		server.SetActive(true);
		Mng_Scenes.instance.playData.MyUserPlayData = GameData.GetMyUserPlayData(PlayType.Mission);
		GameObject go = new GameObject("GameManager");
		GameManager gm = go.AddComponent<GameManager>();
		// gameState is static and shared by every manager, so each Setup puts it back to Play
		// after an earlier case may have left it at End.
		GameManager.gameState = GameState.Play;
		return gm;
	}

	[Fact]
	public void MissionWinAndLoss()
	{
		// A win at stage 0-3 gives one star, a positive gold reward, a NextStage of 4, quest 0
		// recorded, one mission play counted and a stage state of 2.
		GameManager gm = Setup(0, 3, 0, 3);
		gm.FinishGame(AgentFinishGame.Spawner, true, 1f);
		Assert.True(gm.gameResult.IsWin.Get());
		Assert.Equal(GameState.End, GameManager.gameState);
		Assert.True(gm.gameResult.RewardGoldDefault.Get() > 0);
		Assert.Equal(1, gm.gameResult.StarCount.Get());
		Assert.Equal(4, GameData.user.NextStage.get());
		// The user is new, so gold equal to the reward total means the whole reward and nothing
		// else was added.
		Assert.Equal(gm.gameResult.GetRewardGoldTotal(), GameData.user.Gold.get());
		StageRecord r = StageRecords.GetStageRecord(0, 3);
		Assert.Equal(1, r.Quest0);
		Assert.Equal(1u, GameData.record.PlayCount_Mission.get());
		Assert.Equal(2, GameData.GetStageState(0, 3));
		// A second end of the same match is ignored.
		gm.FinishGame(AgentFinishGame.Player, false, 0f);
		Assert.True(gm.gameResult.IsWin.Get());

		// A loss by timer at stage 0-4 pays nothing, leaves NextStage at 4 and raises the scene
		// manager's fail count to 1.
		gm = Setup(0, 4, 0, 4);
		gm.FinishGame(AgentFinishGame.Timer, false, 1f);
		Assert.False(gm.gameResult.IsWin.Get());
		Assert.Equal(0, gm.gameResult.GetRewardGoldTotal());
		Assert.Equal(4, GameData.user.NextStage.get());
		Assert.Equal(1, Mng_Scenes.instance.FailCount);
		Assert.Equal(AgentFinishGame.Timer, gm.gameResult.Agent);
	}

	[Fact]
	public void PauseAndStopAll()
	{
		GameManager gm = Setup(0, 0, 0, 0);
		gm.PauseOn(false);
		Assert.Equal(GameState.Pause, GameManager.gameState);
		Assert.Equal(0f, Time.timeScale);
		gm.PauseOff();
		Assert.Equal(GameState.Play, GameManager.gameState);
		Assert.Equal(1f, Time.timeScale);
		// With OnSpawnCloseUpBullet set, the spawner's finish leaves the game in Play, and only
		// the later finish from PlayerBullet ends it.
		gm.OnSpawnCloseUpBullet = true;
		gm.FinishGame(AgentFinishGame.Spawner, true, 1f);
		Assert.Equal(GameState.Play, GameManager.gameState);
		gm.FinishGame(AgentFinishGame.PlayerBullet, true, 0.5f);
		Assert.Equal(GameState.End, GameManager.gameState);
	}
}
