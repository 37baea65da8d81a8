// GameManager: the play scene's (3_Play) controller, missing from the source and written from its callers.
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Procurios.Public;

/// <summary>
/// Owns the match: the loading steps that Mng_LoadingSceneToPlay calls in order (Reset, InitMap,
/// Init, InitSpawner, SpawnAIs, StartScene), the state every actor reads (gameState and the static
/// flags), pause, the in-play tutorials, and the end of the match: FinishGame fills gameResult,
/// grants and records it, then opens Popup_Result. Its object is kept across the map's Single-mode
/// load, so the play scene's objects are expected under it.
/// </summary>
public class GameManager : MonoBehaviour
{
	private static GameManager s_Instance = null;
	public static GameManager instance
	{
		get
		{
			if(s_Instance == null)
			{
				s_Instance = FindObjectOfType(typeof(GameManager)) as GameManager;
			}

			return s_Instance;
		}
	}

	// State of the match. Ready until StartGame, Play, Pause while the pause popup is open, End
	// from the first FinishGame on.
	public static GameState gameState = GameState.Ready;
	// Freezes actors and the clock while a special camera runs (close-up, bullet camera).
	public static bool OnStopAll;
	// The stage opens in the middle of a fight: its first wave is placed in the fight areas.
	public static bool OnStartingFight;
	// The stage opens quietly: enemies idle until the player's first shot.
	public static bool OnSilenceTime;
	// The fight is on: set once the silence or the opening wave is over.
	public static bool OnFight;
	// The last enemy has run away out of reach; the clock stops.
	public static bool OnRunAway;

	public GameObject CameraUIDefault;
	public UIButton Btn_Pause;
	public Popup_Pause popupPause;
	public Popup_Result popupResult;

	// Tutorial state, written by Manager_Tutorial_Play.
	public bool OnTutorial;
	public bool OnClearTutorial;
	public TutorialType tutorialType = TutorialType.Off;

	public GameResult gameResult = new GameResult();

	// Damage penalties of a mission played under its demand spec.
	public SFloat DisadvantageRateWeapon;
	public SFloat DisadvantageRateArmor;

	public PartOfBody FinalShotPartOfBody = PartOfBody.Body;

	public bool OnLoadScene;
	public bool OnSpawnCloseUpBullet;

	private StageSheet stageSheet = null;
	private bool OnFinishGame = false;
	private TutorialType StartedTutorialType = TutorialType.Off;
	private float TimeScaleBeforePause = 1f;

	void Awake()
	{
		s_Instance = this;

		// The map scene is loaded in Single mode after this scene, so the play scene lives on this
		// object until the loading screen of the next scene destroys it.
		DontDestroyOnLoad(gameObject);
	}

	void OnApplicationQuit()
	{
		s_Instance = null;
	}

	#region Loading steps

	/// <summary>
	/// First loading step, right after 3_Play is loaded and before the map is chosen.
	/// </summary>
	public void Reset()
	{
		gameState = GameState.Ready;
		OnStopAll = false;
		OnStartingFight = false;
		OnSilenceTime = false;
		OnFight = false;
		OnRunAway = false;

		OnTutorial = false;
		OnClearTutorial = false;
		tutorialType = TutorialType.Off;
		StartedTutorialType = TutorialType.Off;

		OnLoadScene = false;
		OnSpawnCloseUpBullet = false;
		OnFinishGame = false;
		FinalShotPartOfBody = PartOfBody.Body;

		gameResult = new GameResult();
		DisadvantageRateWeapon.set(0f);
		DisadvantageRateArmor.set(0f);

		stageSheet = null;

		Time.timeScale = 1f;
		TimeScaleBeforePause = 1f;

		Mng_Timer.Reset();
		if(Mng_Spawner.instance != null)
		{
			Mng_Spawner.instance.Reset();
		}

		// A hall-of-fame run plays the stage of its current attempt; the loader reads StageIndex
		// right after this step to pick the map.
		PlayData playData = Mng_Scenes.instance.playData;
		if(playData.playType == PlayType.RankEpisode)
		{
			int TmpIndex = GameData.GetIndexOfRankEpisode(playData.EpisodeIndex.get());
			if(TmpIndex >= 0)
			{
				int TmpPlayIndex = GameData.rankepisodedatas[TmpIndex].PlayIndex.get();
				if(TmpPlayIndex < 0)	TmpPlayIndex = 0;
				playData.StageIndex.set(CVRankEpisode.GetStageInEpisode(playData.EpisodeIndex.get(), TmpPlayIndex));
			}
		}

		if(CameraUIDefault != null)
		{
			CameraUIDefault.SetActive(false);
		}
		if(popupPause != null)
		{
			popupPause.gameObject.SetActive(false);
		}
		if(popupResult != null)
		{
			popupResult.Hide();
		}
	}

	/// <summary>
	/// Second step, once the map scene is loaded: keeps the map section of this stage. The loader
	/// waits for Mng_Map.mapSection.
	/// </summary>
	public void InitMap()
	{
		if(Mng_Map.instance != null)
		{
			Mng_Map.instance.SelectMapSection(Mng_Scenes.instance.playData.mapIndex);
		}
	}

	/// <summary>
	/// Third step, with the map (and for League the League scene) in place: reads the stage, sets
	/// the clock, places and builds the players and the controller.
	/// </summary>
	public void Init()
	{
		PlayData playData = Mng_Scenes.instance.playData;
		int EpisodeIndex = playData.EpisodeIndex.get();
		int StageIndex = playData.StageIndex.get();

		// A match started outside the ready popup (the first-run training) has no player data yet.
		if(playData.MyUserPlayData == null)
		{
			playData.MyUserPlayData = GameData.GetMyUserPlayData(playData.playType);
		}

		// Stage sheet, goal and play time
		float PlayTime = CVTraining.PlayTimeOfTraining;
		stageSheet = null;
		playData.playGoalType = PlayGoalType.KillAll;

		switch(playData.playType)
		{
			case PlayType.Mission:
			case PlayType.RankEpisode:
				stageSheet = LevelDesignData.GetStageSheet(EpisodeIndex, StageIndex);
				if(stageSheet != null)
				{
					stageSheet.FixEnemyAppearance();
					playData.playGoalType = stageSheet.playGoalType;
					PlayTime = stageSheet.playTime;
				}
				else
				{
					// Without the stage's level design the mission map is played as a training
					// round.
					stageSheet = CVTraining.GetTrainingSheetInMission(EpisodeIndex, GameData.GetClearCountTraining(EpisodeIndex));
				}
				break;
			case PlayType.Training:
				if(playData.trainingType == TrainingType.Mission)
				{
					stageSheet = CVTraining.GetTrainingSheetInMission(EpisodeIndex, GameData.GetClearCountTraining(EpisodeIndex));
				}
				break;
			case PlayType.NewWeapon:
				stageSheet = CVTraining.GetTrainingSheetInMission(EpisodeIndex, GameData.GetClearCountTraining(EpisodeIndex));
				break;
			case PlayType.League:
				PlayTime = CVPlay.PlayTimeOfLeague;
				break;
		}

		OnSilenceTime = false;
		OnStartingFight = false;
		OnFight = false;
		if(stageSheet != null)
		{
			OnSilenceTime = stageSheet.SilenceTime;
			OnStartingFight = stageSheet.StartingFight;
		}

		// Demand spec of the mission: playing under it lowers the damage dealt and raises the
		// damage taken.
		DisadvantageRateWeapon.set(0f);
		DisadvantageRateArmor.set(0f);
		if(playData.playType == PlayType.Mission && playData.MyUserPlayData != null)
		{
			DemandSpec demandSpec = Mng_Scenes.instance.demandSpec;
			if(demandSpec.Episode == EpisodeIndex && demandSpec.Stage == StageIndex)
			{
				PlayerAbilities TmpPA = playData.MyUserPlayData.GetPlayerAbilities();
				int StateWeapon = DemandSpecs.GetLODStateByWeapon(demandSpec, playData.MyUserPlayData.weapon, TmpPA.Damage);
				int StateArmor = DemandSpecs.GetLODStateByArmor(demandSpec, playData.MyUserPlayData.armor, TmpPA.MaxHealth);
				DisadvantageRateWeapon.set(CVPlay.GetDisadvantageRateWeapon(StateWeapon));
				DisadvantageRateArmor.set(CVPlay.GetDisadvantageRateArmor(StateArmor));
			}
		}

		// Clock and helicopter
		Mng_Timer.Reset();
		Mng_Timer.SetPlayTime(PlayTime);
		if(IsTutorialTraining())
		{
			// The first-run lesson has no time limit.
			Mng_Timer.OnTimer = false;
			Mng_Timer.instance.HideTimer();
		}
		if(Manager_Helicopter.instance != null)
		{
			Manager_Helicopter.instance.Init();
		}

		// Players: the user, plus the opponent in League or the team sniper of a WithSniper stage.
		int PlayerCount = 1;
		if(playData.playType == PlayType.League)
		{
			PlayerCount = 2;
		}
		else if(playData.playGoalType == PlayGoalType.WithSniper)
		{
			UserPlayData TmpSniper = GameData.GetMyUserPlayData(PlayType.Mission);
			if(TmpSniper != null)
			{
				int SniperType = (stageSheet != null) ? stageSheet.MyTeamSniperType : 0;
				if(SniperType < 0 || SniperType >= 3)	SniperType = 0;
				TmpSniper.character.Type.set(SniperType);
				playData.SetOtherUserPlayData(TmpSniper);
				PlayerCount = 2;
			}
		}
		if(PlayerCount > 1 && playData.OtherUserPlayData == null)
		{
			PlayerCount = 1;
		}

		MapSection mapSection = Mng_Map.instance.mapSection;
		Mng_Players TmpPlayers = Mng_Players.instance;
		if(mapSection.Tf_PlayerPos != null && mapSection.Tf_PlayerPos.Length > 0)
		{
			if(TmpPlayers.PlayersParent != null)
			{
				TmpPlayers.PlayersParent.position = mapSection.Tf_PlayerPos[0].position;
				TmpPlayers.PlayersParent.rotation = mapSection.Tf_PlayerPos[0].rotation;
			}
			for(int i = 0; i < PlayerCount && i < TmpPlayers.players.Length; i++)
			{
				int PosIndex = (i < mapSection.Tf_PlayerPos.Length) ? i : 0;
				TmpPlayers.players[i].transform.position = mapSection.Tf_PlayerPos[PosIndex].position;
				TmpPlayers.players[i].transform.rotation = mapSection.Tf_PlayerPos[PosIndex].rotation;
			}
		}
		TmpPlayers.InitUI(PlayerCount);

		// Controller: the player is built, so the camera can sit behind it.
		PlayerAbilities PA = playData.MyUserPlayData.GetPlayerAbilities();
		Mng_Controller.instance.Init();
		Mng_Controller.instance.SetAbilities(PA.Zoom, PA.Stability, PA.Rebound);
		Vector3 OriginCameraRot = Vector3.zero;
		if(mapSection.Tf_PlayerPos != null && mapSection.Tf_PlayerPos.Length > 0)
		{
			OriginCameraRot = mapSection.Tf_PlayerPos[0].eulerAngles;
		}
		Mng_Controller.instance.InitCameraPosAndRot(OriginCameraRot);
		Mng_Controller.instance.RenewItemCount();

		Mng_Spawner.instance.Init();
		if(Mng_TargetTraining.instance != null)
		{
			Mng_TargetTraining.instance.Init();
		}

		if(playData.playType == PlayType.League)
		{
			if(Mng_KillOtherPlayer.instance != null)
			{
				Mng_KillOtherPlayer.instance.Init();
			}
			if(Manager_UIInPlay.instance != null)
			{
				Manager_UIInPlay.instance.ShowUILeague();
			}
		}
		else
		{
			if(Manager_UIInPlay.instance != null)
			{
				Manager_UIInPlay.instance.HideUILeague();
			}
		}
	}

	/// <summary>
	/// Fourth step: hands the enemy list to the spawner, or sets up the shooting range.
	/// </summary>
	public void InitSpawner()
	{
		PlayData playData = Mng_Scenes.instance.playData;

		if(stageSheet != null)
		{
			Mng_Spawner.instance.SetSheet(stageSheet);
		}
		else if(playData.playType == PlayType.Training && playData.trainingType == TrainingType.TrainingCenter)
		{
			if(Mng_TargetTraining.instance != null)
			{
				float MaxDistance = Mng_Map.instance.mapSection.MaxDistanceOfCamera;
				if(IsTutorialTraining())
				{
					// The lesson spawns its targets one by one at these walls, at the distances of
					// the tutorial training data.
					float[] Lines = CVTraining.GetTrainingDataForTutorial().Fix_lines;
					float[] XRates = new float[] { 0f, -0.5f, 0.5f };
					List<Vector3> listSpawnPos = new List<Vector3>();
					for(int i = 0; i < Lines.Length; i++)
					{
						listSpawnPos.Add(new Vector3(XRates[i % XRates.Length], 0f, Lines[i]));
					}
					Mng_TargetTraining.instance.InitTargetTrainingForTutorial(listSpawnPos);
					Mng_TargetTraining.instance.InitMap(listSpawnPos.Count, MaxDistance, playData.playType);
				}
				else
				{
					int EpisodeIndex = playData.EpisodeIndex.get();
					Mng_TargetTraining.instance.InitTargetTraining(CVTraining.GetTrainingData(EpisodeIndex, GameData.GetClearCountTraining(EpisodeIndex)));
					Mng_TargetTraining.instance.InitMap(CVTraining.TargetCountKill, MaxDistance, playData.playType);
				}
			}
		}
		else
		{
			Mng_Spawner.instance.HideUIRemainCount();
		}
	}

	/// <summary>
	/// Fifth step: places the stage's objects: bomb targets, the object to protect and barrels.
	/// Soldiers come from the spawner once the game plays.
	/// </summary>
	public void SpawnAIs()
	{
		if(stageSheet == null)	return;

		PlayData playData = Mng_Scenes.instance.playData;
		MapSection mapSection = Mng_Map.instance.mapSection;
		float HealthPistol = Mng_Spawner.instance.MaxHealthOfEnemyPistol;

		// Bomb targets: the sheet lists the map's bomb points to use; a bomb stage without a list
		// uses them all.
		List<int> listBombObject = new List<int>(stageSheet.listBombObject);
		if(listBombObject.Count <= 0 && playData.playGoalType == PlayGoalType.BombObject)
		{
			for(int i = 0; i < mapSection.Tf_BombObjects.Count; i++)
			{
				listBombObject.Add(i);
			}
		}
		int CountBombObject = 0;
		for(int i = 0; i < listBombObject.Count; i++)
		{
			int TmpIndex = listBombObject[i];
			if(TmpIndex < 0 || TmpIndex >= mapSection.Tf_BombObjects.Count)	continue;

			Transform Tf = mapSection.Tf_BombObjects[TmpIndex];
			GameObject GO = Mng_Pooling.instance.GetGameObject(PoolingListType.AIs, string.Empty, "AI_BombObject", Tf.position, Tf.rotation, false, false, false);
			AIBombObject aiBombObject = (GO != null) ? GO.GetComponent<AIBombObject>() : null;
			if(aiBombObject != null)
			{
				aiBombObject.Init(HealthPistol * Manager_CV.HealthRate_Enemy_Class3.get());
				CountBombObject++;
			}
		}
		if(playData.playGoalType == PlayGoalType.BombObject)
		{
			Mng_Spawner.instance.RemainCountOfBombObject = CountBombObject;
			Mng_Spawner.instance.RenewUIRemainEnemies();
		}

		// The object to protect
		if(playData.playGoalType == PlayGoalType.SaveObject && mapSection.Tf_SaveObjects.Count > 0)
		{
			Transform Tf = mapSection.Tf_SaveObjects[0];
			GameObject GO = Mng_Pooling.instance.GetGameObject(PoolingListType.AIs, string.Empty, "AI_SaveObject", Tf.position, Tf.rotation, false, false, false);
			AISaveObject aiSaveObject = (GO != null) ? GO.GetComponent<AISaveObject>() : null;
			if(aiSaveObject != null)
			{
				// Same health as a team leader, which also has to be protected.
				aiSaveObject.Init(Mng_Spawner.instance.GetAIIndex(), stageSheet.SaveObjectType, HealthPistol * 2f);
			}
		}

		// Barrels at the map's barrel points listed in the sheet
		for(int i = 0; i < stageSheet.listBarrel.Count; i++)
		{
			int TmpIndex = stageSheet.listBarrel[i];
			if(TmpIndex < 0 || TmpIndex >= mapSection.Tf_Barrels.Count)	continue;

			Transform Tf = mapSection.Tf_Barrels[TmpIndex];
			Mng_Pooling.instance.GetGameObject(PoolingListType.AIs, string.Empty, "AI_Barrel", Tf.position, Tf.rotation, false, false, false);
		}
	}

	/// <summary>
	/// Last step, after the loading screen is gone. A mission whose special goal is seen for the
	/// first time explains it first; hiding that popup calls StartGame.
	/// </summary>
	public void StartScene()
	{
		PlayData playData = Mng_Scenes.instance.playData;

		// The loading screen covered the switch to play; the cover fades and the match shows.
		Mng_Scenes.instance.HideBlock();

		if(playData.playType == PlayType.League)
		{
			// The app went to the background for too long during the load: the match is given up.
			if(playData.OnReserveEscapeInLeague)
			{
				playData.OnReserveEscapeInLeague = false;
				if(Mng_MessageBox.instance != null)
				{
					MessageBox_OK TmpMessageBox = Mng_MessageBox.instance.OK(Localization.instance.Get("MsgLongTimeDelayInLeague"), gameObject, "GoToMainMenu");
					if(TmpMessageBox != null)
					{
						TmpMessageBox.AddIgnore();
					}
				}
				else
				{
					GoToMainMenu();
				}
				return;
			}
		}
		else if(playData.playType == PlayType.Mission && Mng_MessageBox.instance != null)
		{
			if(GetGoalTutorial(playData.playGoalType) == 0)
			{
				SetGoalTutorial(playData.playGoalType);
				GameData.SaveGameData();

				Mng_MessageBox.instance.ShowTutorialStageMode(playData.playGoalType);
				return;
			}
		}

		StartGame();
	}

	#endregion

	#region Play

	/// <summary>
	/// Starts the match once: the clock, the music, the league duel or the tutorial of this stage.
	/// </summary>
	public void StartGame()
	{
		if(gameState != GameState.Ready)	return;

		PlayData playData = Mng_Scenes.instance.playData;

		gameState = GameState.Play;
		Time.timeScale = 1f;
		Mng_Timer.SetGameStartTime();

		OnFight = (!OnSilenceTime && !OnStartingFight);
		if(OnStartingFight)
		{
			StartCoroutine(EndStartingFightInCoroutine());
		}

		// Music and ambience
		if(Mng_Audios.instance != null)
		{
			Mng_Audios.instance.PlayBGM(BGMType.InPlay_Mission);
			if(playData.playType != PlayType.League)
			{
				switch(playData.mapType)
				{
					case MapType.Training:	Mng_Audios.instance.PlayAmbience(AmbienceType.Training);	break;
					case MapType.Harlem:	Mng_Audios.instance.PlayAmbience(AmbienceType.Harlem);		break;
					case MapType.Airport:	Mng_Audios.instance.PlayAmbience(AmbienceType.Airport);	break;
					case MapType.Mine:		Mng_Audios.instance.PlayAmbience(AmbienceType.Mine);		break;
				}
			}
		}
		if(Mng_Map.instance != null)
		{
			Mng_Map.instance.PlayAmbienceAudio();
		}

		// A league duel cannot be paused.
		if(Btn_Pause != null)
		{
			Btn_Pause.gameObject.SetActive(playData.playType != PlayType.League);
		}
		if(CameraUIDefault != null)
		{
			CameraUIDefault.SetActive(false);
		}

		if(playData.playType == PlayType.League)
		{
			if(Mng_KillOtherPlayer.instance != null)
			{
				Mng_KillOtherPlayer.instance.StartKillOtherPlayer();
			}
			if(Manager_UIInPlay.instance != null)
			{
				Manager_UIInPlay.instance.ShowUILeagueStarting();
			}
		}

		StartTutorialInPlay();
	}

	/// <summary>
	/// The opening fight lasts until the first wave is out, so that wave is placed in the fight
	/// areas and later ones come from the spawn points.
	/// </summary>
	IEnumerator EndStartingFightInCoroutine()
	{
		while(true)
		{
			if(gameState == GameState.End)	yield break;
			if(!OnStartingFight)	yield break;

			Mng_Spawner TmpSpawner = Mng_Spawner.instance;
			if(TmpSpawner.listEnemies.Count <= 0 || TmpSpawner.OnPauseSpawnEnemy || TmpSpawner.CountOfEnemies >= TmpSpawner.MaxCountOfEnemies)
			{
				break;
			}
			yield return new WaitForFixedUpdate();
		}

		// Soldiers of the opening wave fire after a random delay of up to 1 s.
		yield return new WaitForSeconds(1f);

		OnStartingFight = false;
		OnFight = true;
	}

	void Click_BtnPause()
	{
		if(gameState != GameState.Play)	return;
		if(OnStopAll || OnSpawnCloseUpBullet)	return;

		PauseOn(true);
	}

	/// <summary>
	/// Pauses play; ShowPopup opens the pause popup.
	/// </summary>
	public void PauseOn(bool ShowPopup)
	{
		if(gameState != GameState.Play)	return;

		gameState = GameState.Pause;

		TimeScaleBeforePause = Time.timeScale;
		Time.timeScale = 0f;

		if(Mng_Map.instance != null)
		{
			Mng_Map.instance.PauseOnOff(true);
		}

		if(ShowPopup)
		{
			Popup_Pause TmpPopup = GetPopupPause();
			if(TmpPopup != null)
			{
				TmpPopup.Show();
			}
		}
	}

	public void PauseOff()
	{
		if(gameState != GameState.Pause)	return;

		gameState = GameState.Play;

		Time.timeScale = (TimeScaleBeforePause > 0f) ? TimeScaleBeforePause : 1f;

		if(Mng_Map.instance != null)
		{
			Mng_Map.instance.PauseOnOff(false);
		}
	}

	public void StartStopAll()
	{
		OnStopAll = true;
	}

	public void StopStopAll()
	{
		OnStopAll = false;
	}

	/// <summary>
	/// Ends the silence at the player's first shot: the fight is on and every enemy still idle
	/// starts looking for the shooter.
	/// </summary>
	public void StopSilenceTime()
	{
		if(!OnSilenceTime)	return;

		OnSilenceTime = false;
		OnStartingFight = false;
		OnFight = true;

		AIBase[] TmpAIs = FindObjectsOfType(typeof(AIBase)) as AIBase[];
		if(TmpAIs != null)
		{
			for(int i = 0; i < TmpAIs.Length; i++)
			{
				if(TmpAIs[i] != null && TmpAIs[i].gameObject.activeInHierarchy && !TmpAIs[i].Dead && TmpAIs[i].OnSilenceTime)
				{
					TmpAIs[i].Search();
				}
			}
		}
	}

	/// <summary>
	/// Hides the play HUD that is not the controller's (the controller hides its own).
	/// </summary>
	public void OffAllPlayUIs()
	{
		if(Btn_Pause != null)
		{
			Btn_Pause.gameObject.SetActive(false);
		}
		if(Mng_Timer.instance != null)
		{
			Mng_Timer.instance.HideTimer();
		}
		if(Mng_Spawner.instance != null)
		{
			Mng_Spawner.instance.HideUIRemainCount();
		}
	}

	#endregion

	#region Tutorial

	bool IsTutorialTraining()
	{
		PlayData playData = Mng_Scenes.instance.playData;
		return (playData.playType == PlayType.Training
			&& playData.trainingType == TrainingType.TrainingCenter
			&& GameData.tutorial.AttackInTraining.get() <= 0);
	}

	/// <summary>
	/// Starts the lesson this match teaches, if any; otherwise Manager_Tutorial_Play removes
	/// itself. Items follow the first stages whose quests ask for them (episode 0: heal at stage
	/// 2, grenade at stage 5), the slow item the first bomber stage.
	/// </summary>
	void StartTutorialInPlay()
	{
		StartedTutorialType = TutorialType.Off;

		Manager_Tutorial_Play TmpTutorial = Manager_Tutorial_Play.instance;
		if(TmpTutorial == null)	return;

		PlayData playData = Mng_Scenes.instance.playData;
		TutorialType TmpType = TutorialType.Off;

		if(Mng_MessageBox.instance != null)
		{
			if(IsTutorialTraining())
			{
				TmpType = TutorialType.AttackInTraining;
			}
			else if(playData.playType == PlayType.Mission)
			{
				int EpisodeIndex = playData.EpisodeIndex.get();
				int StageIndex = playData.StageIndex.get();
				if(EpisodeIndex == 0)
				{
					if(StageIndex == 0 && GameData.tutorial.Sensitivity.get() <= 0)		TmpType = TutorialType.Sensitivity;
					else if(StageIndex == 1 && GameData.tutorial.Hide.get() <= 0)		TmpType = TutorialType.Hide;
					else if(StageIndex == 2 && GameData.tutorial.Item1.get() <= 0)		TmpType = TutorialType.Item1;
					else if(StageIndex == 5 && GameData.tutorial.Item0.get() <= 0)		TmpType = TutorialType.Item0;
				}
				if(TmpType == TutorialType.Off && playData.playGoalType == PlayGoalType.Bomber && GameData.tutorial.Item2.get() <= 0)
				{
					TmpType = TutorialType.Item2;
				}
				if(TmpType == TutorialType.Off && GameData.tutorial.MyTeam.get() <= 0 && HasTeamLeader())
				{
					TmpType = TutorialType.MyTeam;
				}
			}
		}

		StartedTutorialType = TmpType;

		switch(TmpType)
		{
			case TutorialType.AttackInTraining:	TmpTutorial.StartTutorialTraining();			break;
			case TutorialType.Sensitivity:		TmpTutorial.StartTutorialSensitivity();		break;
			case TutorialType.Hide:				TmpTutorial.StartTutorialHideInMission();		break;
			case TutorialType.MyTeam:			TmpTutorial.StartTutorialMyTeamInMission();	break;
			case TutorialType.Item0:			TmpTutorial.StartTutorialItem0();				break;
			case TutorialType.Item1:			TmpTutorial.StartTutorialItem1();				break;
			case TutorialType.Item2:			TmpTutorial.StartTutorialItem2();				break;
			default:							TmpTutorial.Die();								break;
		}
	}

	bool HasTeamLeader()
	{
		if(stageSheet == null)	return false;

		for(int i = 0; i < stageSheet.listMySoldierSheet.Count; i++)
		{
			if(stageSheet.listMySoldierSheet[i].myteamCategory == MyTeamCategory.TeamLeader)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// The lesson started in this match counts as learnt when it reported its clear, when it moved
	/// on to another step, or when it is over (the tutorial object is gone).
	/// </summary>
	void ClearTutorialInPlay()
	{
		if(StartedTutorialType == TutorialType.Off || StartedTutorialType == TutorialType.AttackInTraining)	return;

		if(OnClearTutorial || !OnTutorial || tutorialType != StartedTutorialType || Manager_Tutorial_Play.instance == null)
		{
			GameData.tutorial.ClearTutorial(StartedTutorialType);
		}
		StartedTutorialType = TutorialType.Off;
	}

	/// <summary>
	/// The stored state of the goal explanation: 0 not yet shown, 1 shown, -1 a goal without one.
	/// </summary>
	int GetGoalTutorial(PlayGoalType goalType)
	{
		switch(goalType)
		{
			case PlayGoalType.Bomber:			return (GameData.tutorial.Goal_Bomber.get() > 0) ? 1 : 0;
			case PlayGoalType.SaveTeamLeader:	return (GameData.tutorial.Goal_SaveTeamLeader.get() > 0) ? 1 : 0;
			case PlayGoalType.WithSniper:		return (GameData.tutorial.Goal_WithSniper.get() > 0) ? 1 : 0;
			case PlayGoalType.Barrel:			return (GameData.tutorial.Goal_Barrel.get() > 0) ? 1 : 0;
			case PlayGoalType.Researcher:		return (GameData.tutorial.Goal_Researcher.get() > 0) ? 1 : 0;
			case PlayGoalType.BombObject:		return (GameData.tutorial.Goal_BombObject.get() > 0) ? 1 : 0;
			case PlayGoalType.SaveObject:		return (GameData.tutorial.Goal_SaveObject.get() > 0) ? 1 : 0;
			case PlayGoalType.MiddileBoss:		return (GameData.tutorial.Goal_MiddileBoss.get() > 0) ? 1 : 0;
			case PlayGoalType.Boss:				return (GameData.tutorial.Goal_Boss.get() > 0) ? 1 : 0;
		}
		return -1;
	}

	void SetGoalTutorial(PlayGoalType goalType)
	{
		switch(goalType)
		{
			case PlayGoalType.Bomber:			GameData.tutorial.Goal_Bomber.set(1);			break;
			case PlayGoalType.SaveTeamLeader:	GameData.tutorial.Goal_SaveTeamLeader.set(1);	break;
			case PlayGoalType.WithSniper:		GameData.tutorial.Goal_WithSniper.set(1);		break;
			case PlayGoalType.Barrel:			GameData.tutorial.Goal_Barrel.set(1);			break;
			case PlayGoalType.Researcher:		GameData.tutorial.Goal_Researcher.set(1);		break;
			case PlayGoalType.BombObject:		GameData.tutorial.Goal_BombObject.set(1);		break;
			case PlayGoalType.SaveObject:		GameData.tutorial.Goal_SaveObject.set(1);		break;
			case PlayGoalType.MiddileBoss:		GameData.tutorial.Goal_MiddileBoss.set(1);		break;
			case PlayGoalType.Boss:				GameData.tutorial.Goal_Boss.set(1);				break;
		}
	}

	#endregion

	#region Finish

	/// <summary>
	/// Ends the match once: the first call fills gameResult, grants and records it at once, and
	/// opens Popup_Result after delay seconds. While the close-up bullet flies only its own call
	/// ends the match, so the bullet camera plays to its end.
	/// </summary>
	public void FinishGame(AgentFinishGame agent, bool isWin, float delay)
	{
		if(OnFinishGame)	return;
		if(OnSpawnCloseUpBullet && agent != AgentFinishGame.PlayerBullet)	return;

		OnFinishGame = true;
		gameState = GameState.End;
		Time.timeScale = 1f;
		Mng_Timer.SetTimeScale(1f);

		SetGameResult(agent, isWin);

		StartCoroutine(FinishGameInCoroutine(delay));
	}

	IEnumerator FinishGameInCoroutine(float delay)
	{
		if(delay > 0f)
		{
			yield return new WaitForSeconds(delay);
		}

		Popup_Pause TmpPopupPause = GetPopupPause();
		if(TmpPopupPause != null && TmpPopupPause.gameObject.activeInHierarchy)
		{
			TmpPopupPause.Hide();
		}

		if(Mng_Controller.instance != null && Mng_Controller.instance.OnZoom)
		{
			Mng_Controller.instance.StartZoomOut(false, false);
			Mng_Controller.instance.OnZoom = false;
		}

		OffAllPlayUIs();
		if(Mng_Effect.instance != null)
		{
			Mng_Effect.instance.SetPlayUI(false);
		}

		if(Mng_Audios.instance != null)
		{
			Mng_Audios.instance.StopBGM(true);
			Mng_Audios.instance.StopAmbience();
		}
		if(Mng_Map.instance != null)
		{
			Mng_Map.instance.StopAmbienceAudio();
		}

		Popup_Result TmpPopupResult = GetPopupResult();
		if(TmpPopupResult != null)
		{
			TmpPopupResult.Show(gameResult);
		}
	}

	/// <summary>
	/// Computes the result of the match from the CV tables, grants it to GameData and keeps the
	/// records (stage records, progress, play counters), then saves.
	/// </summary>
	void SetGameResult(AgentFinishGame agent, bool isWin)
	{
		PlayData playData = Mng_Scenes.instance.playData;
		int EpisodeIndex = playData.EpisodeIndex.get();
		int StageIndex = playData.StageIndex.get();

		gameResult = new GameResult();
		gameResult.OnInit.set(1);
		gameResult.IsWin.set(isWin);
		gameResult.Agent = agent;

		PlayerData Data = null;
		int BonusGold = 0;
		if(Mng_Players.instance != null)
		{
			if(Mng_Players.instance.playerDatas != null && Mng_Players.instance.playerDatas.Length > 0)
			{
				Data = Mng_Players.instance.playerDatas[0];
			}
			BonusGold = Mng_Players.instance.BonusGold.get();
		}
		if(Data == null)
		{
			Data = new PlayerData();
		}

		switch(playData.playType)
		{
			case PlayType.Mission:		SetResultMission(isWin, EpisodeIndex, StageIndex, Data, BonusGold);	break;
			case PlayType.Training:		SetResultTraining(isWin, EpisodeIndex, Data, BonusGold);		break;
			case PlayType.RankEpisode:	SetResultRankEpisode(isWin, EpisodeIndex, Data, BonusGold);	break;
			case PlayType.NewWeapon:	SetResultNewWeapon(isWin, EpisodeIndex, BonusGold);			break;
			case PlayType.League:		SetResultLeague(isWin, Data);									break;
		}

		// Grant
		int RewardGold = gameResult.GetRewardGoldTotal();
		if(RewardGold > 0)
		{
			GameData.ModifyWallet(RewardGold, 0, false);
		}
		int RewardExp = gameResult.GetRewardExpTotal();
		if(RewardExp > 0)
		{
			// Popup_Result shows the level-up box after its tally.
			if(GameData.AddExpLevel(RewardExp, false))
			{
				gameResult.IsLevelUp.set(1);
			}
		}

		AddRecordKillAndFire(playData.playType == PlayType.League, Data);

		ClearTutorialInPlay();

		GameData.SaveGameData();
	}

	void SetResultMission(bool isWin, int EpisodeIndex, int StageIndex, PlayerData Data, int BonusGold)
	{
		bool FirstClear = false;
		int TryCount = GameData.user.TryCount.get();
		int[] QuestStates = new int[3];
		if(isWin)
		{
			// Everything that depends on the progress is read before the progress moves on.
			FirstClear = (GameData.GetStageState(EpisodeIndex, StageIndex) == 1);

			gameResult.RewardGoldDefault.set(CVReward.GetGoldStage(EpisodeIndex, StageIndex, true));
			int GoldBonus = BonusGold;
			if(FirstClear)
			{
				GoldBonus += CVReward.GetGoldBonusStage(EpisodeIndex, StageIndex);
			}
			gameResult.RewardGoldBonus.set(GoldBonus);
			gameResult.RewardExpDefault.set(CVUserLevel.GetExpStage(EpisodeIndex));

			// One star per quest met in this play. The quests other than the clear are measured on
			// the players and the controller.
			StageQuest[] Quests = CVStageQuest.GetQuest(EpisodeIndex, StageIndex);
			bool CanMeasure = (Mng_Players.instance != null && Mng_Players.instance.playerDatas != null && Mng_Players.instance.playerDatas.Length > 0 && Mng_Controller.instance != null);
			int StarCount = 0;
			for(int i = 0; i < QuestStates.Length && i < Quests.Length; i++)
			{
				if(!CanMeasure && Quests[i].Type != StageQuestType.Clear)	continue;

				if(Mng_StageQuest.GetPercentStageQuest(Quests[i], Mng_Scenes.instance.playData.SelectedSummeryStage) >= 1f)
				{
					QuestStates[i] = 1;
					StarCount++;
				}
			}
			gameResult.StarCount.set(StarCount);
			gameResult.ResultClass.set(3 - StarCount);

			// A new star raises the total of the star leaderboard.
			int StarsBefore = 0, StarsAfter = 0, StarsMax = 0;
			StageRecords.SetStarCountData(ref StarsBefore, ref StarsMax);
			SaveStageRecord(EpisodeIndex, StageIndex, QuestStates);
			StageRecords.SetStarCountData(ref StarsAfter, ref StarsMax);
			if(StarsAfter > StarsBefore)
			{
				GameServerManager.Instance.PostScoreStarCount(Mng_Scenes.instance.playData.MyUserPlayData.character.Type.get(), StarsAfter);
			}

			// A weapon part may drop, at the episode's rate.
			float RateWeaponPart = CVReward.GetRateWeaponPart(EpisodeIndex);
			if(RateWeaponPart > 0f && Random.Range(0f, 1f) < RateWeaponPart)
			{
				int PartType = Random.Range(0, 3);
				int PartClass = Mathf.Clamp(EpisodeIndex, 0, 2);
				GameData.AddPiece(PieceCategory.WeaponPart, PartType, PartClass, 1);
				gameResult.listBoxReward.Add(new BoxReward(BoxRewardType.WeaponParts, 1, PartClass, PartType, RateWeaponPart));
			}

			if(FirstClear)
			{
				int NextStage = StageIndex + 1;
				if(NextStage >= CV.GetCountOfStage(EpisodeIndex))
				{
					GameData.user.NextEpisode.set(EpisodeIndex + 1);
					GameData.user.NextStage.set(0);
				}
				else
				{
					GameData.user.NextEpisode.set(EpisodeIndex);
					GameData.user.NextStage.set(NextStage);
				}
				GameData.user.TryCount.set(0);
			}

			Mng_Scenes.instance.FailCount = 0;
			GameData.record.WinCount_Single.Add(1);
		}
		else
		{
			// Repeated failures of the same stage drive the help offers of Popup_Result.
			if(Mng_Scenes.instance.LastFail_EpisodeIndex == EpisodeIndex && Mng_Scenes.instance.LastFail_StageIndex == StageIndex)
			{
				Mng_Scenes.instance.FailCount++;
			}
			else
			{
				Mng_Scenes.instance.FailCount = 1;
				Mng_Scenes.instance.LastFail_EpisodeIndex = EpisodeIndex;
				Mng_Scenes.instance.LastFail_StageIndex = StageIndex;
			}
		}

		GameData.record.PlayCount_Mission.Add(1);

		SendPlayLogMission(isWin, EpisodeIndex, StageIndex, FirstClear, TryCount, QuestStates, Data);
	}

	/// <summary>
	/// The stage log of this mission play. No measure of the play gives the damage totals or the
	/// demand spec's waste rate, so they stay 0.
	/// </summary>
	void SendPlayLogMission(bool isWin, int EpisodeIndex, int StageIndex, bool FirstClear, int TryCount, int[] QuestStates, PlayerData Data)
	{
		PlayLogMission Log = new PlayLogMission();
		Log.EpisodeIndex = EpisodeIndex;
		Log.StageIndex = StageIndex;
		Log.GoalType = (int)Mng_Scenes.instance.playData.playGoalType;
		Log.IsClear = isWin ? 1 : 0;
		Log.FirstClear = FirstClear ? 1 : 0;
		Log.TryCount = TryCount;
		Log.Star0 = QuestStates[0];
		Log.Star1 = QuestStates[1];
		Log.Star2 = QuestStates[2];
		Log.Level = GameData.user.Level.get();
		Log.TimeTotal = (int)Mng_Timer.TotalPlayTime;
		Log.TimePlay = (int)Mng_Timer.ProgressTime;
		Log.FireCountTotal = Data.FireCount_Total.get();
		Log.FireCountValid = Data.FireCount_Valid.get();
		Log.FireCountHead = Data.ShotCount_Head.get();
		if(Mng_Controller.instance != null)
		{
			Log.TimeWaste = (int)Mng_Controller.instance.WasteTime;
			Log.WasteTimeRateMySpec = (Mng_Timer.ProgressTime > 0f) ? (Mng_Controller.instance.WasteTime / Mng_Timer.ProgressTime * 100f) : 0f;
			Log.Item0 = Mng_Controller.instance.UseCountItems[0].get();
			Log.Item1 = Mng_Controller.instance.UseCountItems[1].get();
			Log.Item2 = Mng_Controller.instance.UseCountItems[2].get();
		}
		if(Mng_Players.instance != null && Mng_Players.instance.players.Length > 0 && Mng_Players.instance.players[0].PA != null)
		{
			Log.Health_Max = (int)Mng_Players.instance.players[0].PA.MaxHealth;
			Log.Health_Current = (int)Mng_Players.instance.players[0].CurrentHealth;
		}

		GameServerManager.Instance.Log_PlayStage(Log);
	}

	/// <summary>
	/// Adds or updates the stage's entry in the "SR" records, keeping every quest ever met.
	/// </summary>
	void SaveStageRecord(int EpisodeIndex, int StageIndex, int[] QuestStates)
	{
		Hashtable Records = JSON.JsonDecode(StageRecords.GetJSON()) as Hashtable;
		if(Records == null)
		{
			Records = new Hashtable();
		}
		ArrayList SRArray = Records["SR"] as ArrayList;
		if(SRArray == null)
		{
			SRArray = new ArrayList();
			Records["SR"] = SRArray;
		}

		Hashtable Entry = null;
		for(int i = 0; i < SRArray.Count; i++)
		{
			Hashtable Ht = SRArray[i] as Hashtable;
			if(Ht == null || Ht["E"] == null || Ht["S"] == null)	continue;

			if(System.Convert.ToInt32(Ht["E"]) == EpisodeIndex && System.Convert.ToInt32(Ht["S"]) == StageIndex)
			{
				Entry = Ht;
				break;
			}
		}
		if(Entry == null)
		{
			Entry = new Hashtable();
			Entry["E"] = EpisodeIndex;
			Entry["S"] = StageIndex;
			Entry["Q0"] = 0;
			Entry["Q1"] = 0;
			Entry["Q2"] = 0;
			SRArray.Add(Entry);
		}

		string[] Keys = new string[] { "Q0", "Q1", "Q2" };
		for(int i = 0; i < Keys.Length; i++)
		{
			int Old = (Entry[Keys[i]] != null) ? System.Convert.ToInt32(Entry[Keys[i]]) : 0;
			Entry[Keys[i]] = (QuestStates[i] > 0 || Old > 0) ? 1 : 0;
		}

		StageRecords.ModifyRecords(Records);
	}

	void SetResultTraining(bool isWin, int EpisodeIndex, PlayerData Data, int BonusGold)
	{
		if(isWin)
		{
			int ClearCount = GameData.GetClearCountTraining(EpisodeIndex);
			int ResultClass = CVTraining.GetResultClass(Data.Score.get());
			int Gold = CVReward.GetGoldTraining(EpisodeIndex, ClearCount);

			gameResult.ResultClass.set(ResultClass);
			gameResult.RewardGoldDefault.set(Gold);
			gameResult.RewardGoldBonus.set((int)(Gold * CVReward.GetBonusGoldRateByTrainingResultClass(ResultClass)) + BonusGold);
			gameResult.RewardExpDefault.set(CVUserLevel.GetExpStage(EpisodeIndex));

			int TmpIndex = GameData.GetIndexOfTrainingClearData(EpisodeIndex);
			if(TmpIndex < 0)
			{
				TrainingClearData TmpData = new TrainingClearData();
				TmpData.EpisodeIndex.set(EpisodeIndex);
				TmpData.ClearCount.set(0);
				GameData.trainingcleardatas.Add(TmpData);
				TmpIndex = GameData.trainingcleardatas.Count - 1;
			}
			GameData.trainingcleardatas[TmpIndex].ClearCount.Add(1);
		}

		GameData.record.PlayCount_Training.Add(1);
	}

	void SetResultRankEpisode(bool isWin, int EpisodeIndex, PlayerData Data, int BonusGold)
	{
		// Score of the kills, plus the seconds left on a cleared stage.
		int ScoreKill = Data.Score.get();
		int ScoreTime = 0;
		if(isWin && Mng_Timer.OnTimer)
		{
			ScoreTime = Mathf.CeilToInt(Mathf.Max(0f, Mng_Timer.TotalPlayTime - Mng_Timer.ProgressTime));
		}
		gameResult.RankEpisodeScoreKill.set(ScoreKill);
		gameResult.RankEpisodeScoreTime.set(ScoreTime);

		int TmpIndex = GameData.GetIndexOfRankEpisode(EpisodeIndex);
		if(TmpIndex >= 0)
		{
			GameData.rankepisodedatas[TmpIndex].SetScore(ScoreKill + ScoreTime);

			// The episode's board ranks its best run, the total board the sum of the episodes' bests.
			GameServerManager.Instance.PostScoreRankEpisode(EpisodeIndex, Mng_Scenes.instance.playData.MyUserPlayData.character.Type.get(), GameData.rankepisodedatas[TmpIndex].BestScore.get(), GameData.GetTotalScoreOfRankEpisodes(true));
		}

		if(isWin)
		{
			gameResult.RewardGoldBonus.set(BonusGold);
			gameResult.RewardExpDefault.set(CVUserLevel.GetExpStage(EpisodeIndex));
		}

		GameData.record.PlayCount_RankEpisode.Add(1);
	}

	void SetResultNewWeapon(bool isWin, int EpisodeIndex, int BonusGold)
	{
		if(isWin)
		{
			int ClearCount = GameData.GetClearCountTraining(EpisodeIndex);
			gameResult.RewardGoldDefault.set(CVReward.GetGoldTraining(EpisodeIndex, ClearCount) * CVReward.NewWeaponGoldRate);
			gameResult.RewardGoldBonus.set(BonusGold);
			gameResult.RewardExpDefault.set(CVUserLevel.GetExpStage(EpisodeIndex));

			// The reward of the day shown in the stage info
			GiftType TmpGiftType = GiftType.Coin;
			int TmpCount = 1;
			CVReward.SetRewardPlayNewWeapon(GameData.user.NewWeaponRewardType.get(), ref TmpGiftType, ref TmpCount);
			GameData.GetReward(TmpGiftType, TmpCount, false);

			switch(TmpGiftType)
			{
				case GiftType.Coin:		gameResult.listBoxReward.Add(new BoxReward(BoxRewardType.Coin, TmpCount, -1, -1, 1f));	break;
				case GiftType.Item0:	gameResult.listBoxReward.Add(new BoxReward(BoxRewardType.Item, TmpCount, -1, 0, 1f));	break;
				case GiftType.Item1:	gameResult.listBoxReward.Add(new BoxReward(BoxRewardType.Item, TmpCount, -1, 1, 1f));	break;
				case GiftType.Item2:	gameResult.listBoxReward.Add(new BoxReward(BoxRewardType.Item, TmpCount, -1, 2, 1f));	break;
			}
		}

		// One play a day, counted whatever the outcome.
		GameData.user.NewWeaponPlayToday.set(1);
		GameData.user.NewWeaponDailyCount.Add(1);

		GameData.record.PlayCount_NewWeapon.Add(1);
	}

	void SetResultLeague(bool isWin, PlayerData Data)
	{
		PlayData playData = Mng_Scenes.instance.playData;
		User user = GameData.user;
		Record record = GameData.record;

		// League points: the entry fee was paid at the start; a win brings the prize.
		int Prize = playData.LeaguePrize.get();
		gameResult.CurrentLeaguePointWeekly.set(user.LeaguePointWeekly.get());
		gameResult.CurrentLeaguePoint.set(user.LeaguePoint.get());
		if(isWin)
		{
			user.LeaguePoint.Add(Prize);
			user.LeaguePointWeekly.Add(Prize);
			record.League_LeaguePointGet.Add(Prize);

			record.WinCount_League.Add(1);
			record.League_WinCount.Add(1);

			record.ContinuousWin.Add(1);
			record.ContinuousFail.set(0);
			if(record.ContinuousWin.get() > record.ContinuousWinBest.get())
			{
				record.ContinuousWinBest.set(record.ContinuousWin.get());
			}
		}
		else
		{
			record.ContinuousFail.Add(1);
			record.ContinuousWin.set(0);
			if(record.ContinuousFail.get() > record.ContinuousFailBest.get())
			{
				record.ContinuousFailBest.set(record.ContinuousFail.get());
			}
		}
		gameResult.NextLeaguePointWeekly.set(user.LeaguePointWeekly.get());
		gameResult.NextLeaguePoint.set(user.LeaguePoint.get());
		if(user.LeaguePoint.get() > record.BestLeaguePoint.get())
		{
			record.BestLeaguePoint.set(user.LeaguePoint.get());
		}

		// Rank class: the opponent's class gives the experience, a loss a part of it.
		int OtherRankClass = (playData.OtherUserPlayData != null) ? playData.OtherUserPlayData.RankClass : user.RankClass.get();
		int ExpRankClass = CVUserLevel.GetExpRankClass(OtherRankClass);
		if(!isWin)
		{
			ExpRankClass = (int)(ExpRankClass * CVUserLevel.FailRateRankClass);
		}
		gameResult.RewardExpRankClassDefault.set(ExpRankClass);

		SetRankClassState(true);
		bool IsUp = GameData.AddExpRankClass(ExpRankClass, false);
		SetRankClassState(false);
		gameResult.IsUpRankClass.set(IsUp ? 1 : 0);

		record.PlayCount_League.Add(1);
		record.League_PlayCount.Add(1);

		// The user's reaction times of this duel become the opponent's record of this map.
		int LeagueMapIndex = playData.LeagueMapIndex.get();
		int TmpIndex = GameData.GetIndexAIRecordInLeague(LeagueMapIndex);
		if(TmpIndex >= 0)
		{
			GameData.airecordInLeagues[TmpIndex].Copy(Data.airecordInLeague);
		}
		else
		{
			AIRecordInLeague TmpRecord = new AIRecordInLeague();
			TmpRecord.Copy(Data.airecordInLeague);
			TmpRecord.LeagueMapIndex.set(LeagueMapIndex);
			GameData.airecordInLeagues.Add(TmpRecord);
		}

		// The season's score on the league board, with the play data the match hands to opponents;
		// the season and its score are kept for the season's reward.
		int Season = GameData.game.Season.get();
		user.LastSeason.set(Season);
		user.LastLeaguePoint.set(user.LeaguePointWeekly.get());
		UserPlayData MyData = playData.MyUserPlayData;
		GameServerManager.Instance.PostScore(0, user.RankClass.get(), playData.LeagueStage.get(), LeagueMapIndex, MyData.character.Type.get(), MyData.GetJSON(), user.LeaguePointWeekly.get(), Season);
	}

	void SetRankClassState(bool IsCurrent)
	{
		int RankClass = GameData.user.RankClass.get();
		int Exp = GameData.user.RankClassExp.get();
		int ExpUp = CVUserLevel.GetExpForUpRankClass(RankClass);
		float Rate = (ExpUp > 0) ? ((float)Exp / (float)ExpUp) : 0f;

		if(IsCurrent)
		{
			gameResult.CurrentRankClass.set(RankClass);
			gameResult.CurrentRankClassExp.set(Exp);
			gameResult.CurrentRankClassExpUp.set(ExpUp);
			gameResult.CurrentRankClassRate.set(Rate);
		}
		else
		{
			gameResult.NextRankClass.set(RankClass);
			gameResult.NextRankClassExp.set(Exp);
			gameResult.NextRankClassExpUp.set(ExpUp);
			gameResult.NextRankClassRate.set(Rate);
		}
	}

	/// <summary>
	/// Adds the user's kills and shots of this match to the lifetime records; League keeps its own
	/// kill record and the weekly shots of the season.
	/// </summary>
	void AddRecordKillAndFire(bool IsLeague, PlayerData Data)
	{
		RecordKill RK = IsLeague ? GameData.record.RK_League : GameData.record.RK_Single;
		RK.KillCount_Head.Add(ToUInt(Data.KillCount_Head.get()));
		RK.KillCount_Body.Add(ToUInt(Data.KillCount_Body.get()));
		RK.KillCount_Arms.Add(ToUInt(Data.KillCount_Arms.get()));
		RK.KillCount_Hands.Add(ToUInt(Data.KillCount_Hands.get()));
		RK.KillCount_Thighs.Add(ToUInt(Data.KillCount_Thighs.get()));
		RK.KillCount_Legs.Add(ToUInt(Data.KillCount_Legs.get()));

		AddRecordFire(GameData.record.RF_Total, Data);
		if(IsLeague)
		{
			AddRecordFire(GameData.record.RF_Weekly, Data);
		}
	}

	void AddRecordFire(RecordFire RF, PlayerData Data)
	{
		RF.FireCount.Add(ToUInt(Data.FireCount_Total.get()));
		RF.FireCountValid.Add(ToUInt(Data.FireCount_Valid.get()));
		RF.FireCount_Head.Add(ToUInt(Data.ShotCount_Head.get()));
		RF.FireCount_Arm.Add(ToUInt(Data.ShotCount_Arm.get()));
		RF.FireCount_Hand.Add(ToUInt(Data.ShotCount_Hand.get()));
		RF.FireCount_Thigh.Add(ToUInt(Data.ShotCount_Thigh.get()));
		RF.FireCount_Leg.Add(ToUInt(Data.ShotCount_Leg.get()));
	}

	uint ToUInt(int Value)
	{
		return (Value > 0) ? (uint)Value : 0u;
	}

	#endregion

	#region Scenes

	/// <summary>
	/// Plays the same match again, paying its coin as the ready popup does. The modes whose result
	/// offers no retry go back to the main menu.
	/// </summary>
	public void Retry()
	{
		if(OnLoadScene)	return;

		PlayData playData = Mng_Scenes.instance.playData;
		int PriceOfCoin = 1;

		switch(playData.playType)
		{
			case PlayType.Mission:
			case PlayType.Training:
				PriceOfCoin = 1;
				break;
			case PlayType.NewWeapon:
				if(GameData.user.NewWeaponPlayToday.get() > 0)
				{
					GoToMainMenu();
					return;
				}
				PriceOfCoin = 0;
				break;
			default:
				GoToMainMenu();
				return;
		}

		// Without the coin the box offers the way back to the menu.
		if(!GameData.IsEnoughCoin(PriceOfCoin, 0))	return;

		if(playData.playType == PlayType.Mission)
		{
			int EpisodeIndex = playData.EpisodeIndex.get();
			int StageIndex = playData.StageIndex.get();
			if(GameData.GetStageState(EpisodeIndex, StageIndex) == 1)
			{
				GameData.user.TryCount.Add(1);
			}
		}

		OnLoadScene = true;
		Time.timeScale = 1f;

		Mng_Scenes.instance.StartGame(PriceOfCoin);
	}

	public void GoToMainMenu()
	{
		if(OnLoadScene)	return;
		OnLoadScene = true;

		Time.timeScale = 1f;

		Mng_Scenes.instance.LoadSceneWithLoading(SceneType.MainMenu);
	}

	Popup_Pause GetPopupPause()
	{
		if(popupPause == null)
		{
			popupPause = FindObjectOfType(typeof(Popup_Pause)) as Popup_Pause;
		}
		return popupPause;
	}

	Popup_Result GetPopupResult()
	{
		if(popupResult == null)
		{
			popupResult = FindObjectOfType(typeof(Popup_Result)) as Popup_Result;
		}
		return popupResult;
	}

	#endregion
}
