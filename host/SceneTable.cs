// The scene table: what each scene of the game holds, as Unity's build settings and scene files would. Loading a scene makes
// one object per MonoBehaviour listed here; the engine stand-in fills the references the scene would wire in the inspector.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Host
{
	public static class SceneTable
	{
		// The first scene, as build index 0.
		public const string FirstScene = "0_CI";

		// Managers of 0_CI that are not DontDestroyOnLoad themselves but last the whole run: in the game they sit under
		// the persistent root object of 0_CI, so the host marks them DontDestroyOnLoad as that root would be.
		public static readonly Type[] PersistentInCI = {
			typeof(Manager_Billing),
			typeof(Manager_GameCenter),
			typeof(Manager_GooglePlay),
			typeof(Manager_IOS),
			typeof(Manager_OneStore),
			typeof(Manager_Notification),
			typeof(Manager_AppLovin),
			typeof(Manager_AdColony),
			typeof(Manager_AdMob),
			typeof(Manager_UnityAds),
			typeof(Manager_TapJoy),
			typeof(Manager_TapJoyPlacement),
			typeof(Manager_Facebook),
			typeof(Manager_Achievement),
		};

		// Scene names of SceneType (Mng_Scenes.SetAssetbundleNameByScene), in build order.
		public static readonly string[] Scenes = {
			"0_CI", "1_Title", "2_MainMenu", "3_Play", "10_LoadingDefault", "11_LoadingWithTips", "15_Movie_Intro", "League", "20_TestLogin",
		};

		// Map scenes (Mng_LoadingSceneToPlay: map_0/1/2, map_training, map_league_0..2).
		public static readonly string[] MapScenes = {
			"0_0", "0_1", "0_2", "0_3", "0_4",
			"1_0", "1_1", "1_2", "1_3",
			"2_0", "2_1", "2_2", "2_3",
			"Training",
			"0_Port", "1_Desert", "2_RockMountain",
		};

		// The map scenes holding more than one section (Mng_LoadingSceneToPlay's section indices); the others hold one.
		private static readonly Dictionary<string, int> SectionsOfMap = new Dictionary<string, int> {
			{ "0_0", 2 }, { "0_2", 2 }, { "0_3", 2 }, { "0_4", 2 },
			{ "1_0", 2 }, { "1_1", 3 }, { "1_2", 2 }, { "1_3", 2 },
			{ "2_0", 3 }, { "2_1", 3 }, { "2_2", 2 }, { "2_3", 3 },
		};

		// The league's maps (map_league_0..2).
		public static readonly string[] LeagueMapScenes = { "0_Port", "1_Desert", "2_RockMountain" };

		public static void Register()
		{
			// Persistent managers of the first scene; Mng_Scenes is placed here too, as its cover button (Btn_Block) is
			// a scene reference. AManager holds the build's settings (the store build: see ArrangeScene).
			List<Type> ci = new List<Type> {
				typeof(AManager),
				typeof(Mng_CI),
				typeof(Popup_Language),
				typeof(Mng_Scenes),
				typeof(GameServerManager),
				typeof(Mng_MessageBox),
				typeof(Manager_BackGround),
			};
			ci.AddRange(PersistentInCI);
			EngineLoop.RegisterScene("0_CI", ci.ToArray());

			EngineLoop.RegisterScene("1_Title",
				typeof(Mng_Title));

			// The lobby: its managers and every popup Mng_PopupInLobby names.
			EngineLoop.RegisterScene("2_MainMenu",
				typeof(Mng_MainUI),
				typeof(Mng_PopupInLobby),
				typeof(Mng_Lobby),
				typeof(Manager_Tutorial_Main),
				typeof(Manager_PrefabsInMain),
				typeof(Manager_Banner),
				typeof(Manager_GameNotification),
				typeof(Popup_Characters),
				typeof(Popup_Weapons),
				typeof(Popup_WeaponUpgrade),
				typeof(Popup_WeaponUpgradeSpecial),
				typeof(Popup_PurchaseBox),
				typeof(Popup_EquipRunes),
				typeof(Popup_Runes),
				typeof(Popup_Armors),
				typeof(Popup_Bullets),
				typeof(Popup_Achievement),
				typeof(Popup_MyInfo),
				typeof(Popup_Setting),
				typeof(Popup_PostBox),
				typeof(Popup_Invite),
				typeof(Popup_ReadyToPlay),
				typeof(Popup_DailyGift),
				typeof(Popup_StageMap),
				typeof(Popup_StageInfo),
				typeof(Popup_BossInfo),
				typeof(Popup_RankEpisode),
				typeof(Popup_LeagueLobby),
				typeof(Popup_LeagueInfo),
				typeof(Popup_LeagueReady),
				typeof(Popup_LeagueStageMap),
				typeof(Popup_LeagueResult),
				typeof(Popup_Wallet),
				typeof(Popup_WalletRecommand),
				typeof(Popup_WalletGold),
				typeof(Popup_WalletCash),
				typeof(Popup_WalletCoin),
				typeof(Popup_WalletFreeCash),
				typeof(Popup_WalletLeaguePoint),
				typeof(Popup_ConsumableItems),
				typeof(Popup_Tip),
				typeof(Popup_Language),
				typeof(Popup_UserInfo),
				typeof(Popup_Flags),
				typeof(Popup_Credit),
				typeof(Popup_Cheat),
				typeof(Popup_ComposeRunes));

			// The play scene sits under GameManager's object, which keeps it across the map's Single-mode load.
			EngineLoop.RegisterScene("3_Play",
				typeof(GameManager),
				typeof(Mng_Controller),
				typeof(Mng_Spawner),
				typeof(Mng_Players),
				typeof(Mng_Timer),
				typeof(Mng_Effect),
				typeof(Mng_StageQuest),
				typeof(Mng_TargetTraining),
				typeof(Manager_UIInPlay),
				typeof(Manager_Tutorial_Play),
				typeof(Manager_Helicopter),
				typeof(Manager_Voice),
				typeof(Manager_PrefabsInPlay),
				typeof(Manager_Layer),
				typeof(Popup_Result),
				typeof(Popup_Pause),
				typeof(CloseUpCamera),
				// The achievements reached in play (the training's welcome) show their notice here.
				typeof(Manager_GameNotification));

			EngineLoop.RegisterScene("10_LoadingDefault",
				typeof(Mng_LoadingSceneToDefault));

			EngineLoop.RegisterScene("11_LoadingWithTips",
				typeof(Mng_LoadingSceneToPlay));

			EngineLoop.RegisterScene("15_Movie_Intro",
				typeof(Manager_Movie_Intro));

			EngineLoop.RegisterScene("League",
				typeof(Mng_KillOtherPlayer),
				typeof(Mng_LeagueMap));

			// No class drives the test login scene.
			EngineLoop.RegisterScene("20_TestLogin");

			foreach (string map in MapScenes)
				EngineLoop.RegisterScene(map, typeof(Mng_Map), typeof(MapSection));

			EngineLoop.SceneMade = ArrangeScene;
			EngineLoop.PrefabMade = ArrangePrefab;
			// Soldiers are spawned; a reference to one (a target) is set by the code at run time, never by a scene.
			EngineLoop.LeftUnwired = t => typeof(AIBase).IsAssignableFrom(t);
		}

		// Inspector values the code leaves to the scene: each server request is sent up to RetryCount times, RetryTime
		// seconds apart, until one is answered.
		public const int ServerRetryCount = 3;
		public const float ServerRetryTime = 10f;

		// What the scene files hold beyond their objects: inspector values, the play scene under GameManager's object
		// (which keeps it across the map's Single-mode load), and a map's Mng_Map listing the map's section.
		// The lobby popups' types, as their scene objects set them in the inspector (the type names the popup's title and
		// its analytics).
		private static readonly Dictionary<Type, PopupType> PopupTypes = new Dictionary<Type, PopupType>
		{
			{ typeof(Popup_LeagueLobby), PopupType.LeagueLobby },
			{ typeof(Popup_LeagueInfo), PopupType.LeagueInfo },
			{ typeof(Popup_LeagueResult), PopupType.LeagueResult },
			{ typeof(Popup_MyInfo), PopupType.MyInfo },
			{ typeof(Popup_UserInfo), PopupType.UserInfo },
			{ typeof(Popup_Weapons), PopupType.Weapons },
			{ typeof(Popup_WeaponUpgrade), PopupType.WeaponUpgrade },
			{ typeof(Popup_WeaponUpgradeSpecial), PopupType.WeaponUpgradeSpecial },
			{ typeof(Popup_Armors), PopupType.Armors },
			{ typeof(Popup_Characters), PopupType.Characters },
			{ typeof(Popup_Bullets), PopupType.Bullets },
			{ typeof(Popup_Runes), PopupType.Runes },
			{ typeof(Popup_ComposeRunes), PopupType.ComposeRune },
			{ typeof(Popup_ConsumableItems), PopupType.ConsumableItems },
			{ typeof(Popup_Wallet), PopupType.Wallet },
			{ typeof(Popup_WalletRecommand), PopupType.WalletRecommand },
			{ typeof(Popup_WalletGold), PopupType.WalletGold },
			{ typeof(Popup_WalletCash), PopupType.WalletCash },
			{ typeof(Popup_WalletCoin), PopupType.WalletCoin },
			{ typeof(Popup_WalletFreeCash), PopupType.WalletFreeCash },
			{ typeof(Popup_WalletLeaguePoint), PopupType.WalletLeaguePoint },
			{ typeof(Popup_PurchaseBox), PopupType.PurchaseBox },
			{ typeof(Popup_ReadyToPlay), PopupType.ReadyToPlay },
			{ typeof(Popup_Achievement), PopupType.Achievement },
			{ typeof(Popup_StageMap), PopupType.StageMap },
			{ typeof(Popup_StageInfo), PopupType.StageInfo },
			{ typeof(Popup_BossInfo), PopupType.BossInfo },
			{ typeof(Popup_RankEpisode), PopupType.RankEpisode },
			{ typeof(Popup_LeagueReady), PopupType.LeagueReady },
			{ typeof(Popup_LeagueStageMap), PopupType.LeagueStageMap },
			{ typeof(Popup_Setting), PopupType.Setting },
			{ typeof(Popup_PostBox), PopupType.PostBox },
			{ typeof(Popup_DailyGift), PopupType.DailyGift },
			{ typeof(Popup_Tip), PopupType.Tip },
			{ typeof(Popup_Language), PopupType.Language },
			{ typeof(Popup_Flags), PopupType.Flags },
		};

		private static void ArrangeScene(string sceneName, Component[] made)
		{
			if (sceneName == "0_CI")
			{
				// The store build that players run, with its release-only paths (score posts, purchase tracking).
				Find<AManager>(made).buildType = BuildType.Release;
				GameServerManager server = Find<GameServerManager>(made);
				if (server != null)
				{
					server.RetryCount = ServerRetryCount;
					server.RetryTime = ServerRetryTime;
				}
			}
			else if (sceneName == "3_Play")
			{
				Component root = Find<GameManager>(made);
				if (root == null)
					return;
				foreach (Component c in made)
					if (c != root)
						c.transform.SetParent(root.transform, false);

				// The players (the user and the opponent or team sniper) with their HUD slots, and the three item
				// buttons of the controller.
				Mng_Players players = Find<Mng_Players>(made);
				if (players != null)
				{
					players.players = Own<Player>(players, 2);
					// A player's character takes its player's layer (Player.Init): the opponent is shot at it.
					foreach (Player player in players.players)
						player.gameObject.layer = LayerPlayerPart;
					players.playerUI = new PlayerUI[] { new PlayerUI(), new PlayerUI() };
					foreach (PlayerUI ui in players.playerUI)
						ui.runeSlots = Own<RuneSlot>(players, CV.CountOfRuneSlots);
				}
				ArrangePlayLayers(made);
				ArrangeResult(Find<Popup_Result>(made));
				ArrangePrefabsInPlay(Find<Manager_PrefabsInPlay>(made));
				Mng_Controller controller = Find<Mng_Controller>(made);
				if (controller != null)
				{
					// The main camera sits under its parent, which the controller turns and moves.
					controller.Tf_ControlPointParent = Own<Transform>(controller, 1)[0];
					controller.Tf_ControlPoint = Own<Transform>(controller.Tf_ControlPointParent, 1)[0];
					controller.Tf_CameraMainParent = Own<Transform>(controller, 1)[0];
					controller.CameraMain = Own<Camera>(controller.Tf_CameraMainParent, 1)[0];
					controller.Prg_Items = Own<UIProgressBar>(controller, 3);
					controller.UT_ItemCount = Own<UnityText>(controller, 3);
					controller.Btn_Items = Own<UIButton>(controller, 3);
					controller.Tf_CameraMain = controller.CameraMain.transform;
					// The user's player is the first of the players.
					if (players != null)
						controller.myPlayer = players.players[0];
					// The trigger over the enemies' fight zone ahead (tag "EnemyTag", not hit by shots): a soldier entering it
					// shows its marker, and a boss its close-up.
					controller.EnemyTagCollider = Own<Transform>(controller, 1)[0].gameObject;
					controller.EnemyTagCollider.name = "EnemyTagCollider";
					controller.EnemyTagCollider.tag = "EnemyTag";
					controller.EnemyTagCollider.layer = 2;
					controller.EnemyTagCollider.transform.localPosition = new Vector3(0f, 0f, EnemyDistance);
					BoxCollider zone = controller.EnemyTagCollider.AddComponent<BoxCollider>();
					zone.isTrigger = true;
					zone.size = new Vector3(30f, 20f, 30f);
				}
				ArrangePlayControls(made);
			}
			else if (sceneName == "15_Movie_Intro")
			{
				// The intro's two cuts (with or without blood) of each animated sprite.
				Manager_Movie_Intro intro = Find<Manager_Movie_Intro>(made);
				if (intro != null)
				{
					intro.SS_KillWolf_Blood = Own<SimpleSprite>(intro, 2);
					intro.SS_HitFather = Own<SimpleSprite>(intro, 2);
					intro.SS_FatherBeforeDie = Own<SimpleSprite>(intro, 2);
					intro.SS_FatherDie = Own<SimpleSprite>(intro, 2);
					intro.SS_FatherDieTopView = Own<SimpleSprite>(intro, 2);
				}
			}
			else if (sceneName == "2_MainMenu")
			{
				PopupType type;
				foreach (Component c in made)
					if (c is Popup_Parent && PopupTypes.TryGetValue(c.GetType(), out type))
						((Popup_Parent)c).popupType = type;
				ArrangeLobbyGear(made);
				ArrangeLobbyStage(made);
				ArrangeLobbySocial(made);
				ArrangeLobbyPlayModes(made);
				ArrangeLobbyLeague(made);
				ArrangeLobbyWallet(made);
			}
			else if (sceneName == "11_LoadingWithTips" || sceneName == "League")
			{
				ArrangeLeague(made);
			}
			else if (Array.IndexOf(MapScenes, sceneName) >= 0)
			{
				// The map's sections (Mng_LoadingSceneToPlay picks one by its index), each with the two player positions.
				Mng_Map map = Find<Mng_Map>(made);
				MapSection section = Find<MapSection>(made);
				if (map == null || section == null)
					return;
				int count;
				MapSection[] sections = new MapSection[SectionsOfMap.TryGetValue(sceneName, out count) ? count : 1];
				sections[0] = section;
				for (int i = 1; i < sections.Length; i++)
					sections[i] = Own<MapSection>(map, 1)[0];
				map.mapSections = sections;
				foreach (MapSection each in sections)
				{
					each.transform.SetParent(map.transform, false);
					each.Tf_PlayerPos = Own<Transform>(each, 2);
					ArrangeMapSection(each);
				}
				if (Array.IndexOf(LeagueMapScenes, sceneName) >= 0)
					ArrangeLeagueMap(map, section);
			}
		}

		// The lobby's popups of the hall of fame and the league: the episode list (its rows' buttons call the popup's
		// handler), the scores of the five plays and the leaderboard list of the hall of fame; the league's stage list; the
		// rows of the flag picker, each holding five flags with a button of their own.
		private static void ArrangeLobbyPlayModes(Component[] made)
		{
			Popup_RankEpisode rankEpisode = Find<Popup_RankEpisode>(made);
			if (rankEpisode != null)
			{
				rankEpisode.scrollList_Episode = List(rankEpisode, "Click_ScrollListItem");
				rankEpisode.Prefab_LIC_RankEpisode = Row<LIC_RankEpisode>(rankEpisode);
				rankEpisode.scoreSlots = Own<RankEpisodeScoreSlot>(rankEpisode, CVRankEpisode.CountStageOfRankEpisode);
				rankEpisode.scrollList_LeaderBoard = List(rankEpisode, null);
			}
			Popup_LeagueStageMap leagueStageMap = Find<Popup_LeagueStageMap>(made);
			if (leagueStageMap != null)
			{
				leagueStageMap.scrollList = List(leagueStageMap, "Click_ScrollListItem");
				leagueStageMap.Prefab_LIC_LeagueStageMap = Row<LIC_LeagueStageMap>(leagueStageMap, row => row.Btn_BG = RowButton(row, 150f, null).gameObject);
				leagueStageMap.SLCP = Sensor<ScrollListCollider_LeagueStageMap>(leagueStageMap.scrollList);
			}
			Popup_Flags flags = Find<Popup_Flags>(made);
			if (flags != null)
			{
				flags.scrollList = List(flags, null);
				UIListItemContainer row = Own<UIListItemContainer>(flags, 1)[0];
				foreach (FlagSlot slot in Own<FlagSlot>(row, 5))
					Button(slot, slot, "Click_Btn");
				row.gameObject.SetActive(false);
				flags.Prefab_FlagRow = row;
			}
		}

		// The lobby's league and profile popups: the league result's rows of lights, its reward icon with its label and
		// shock wave, and its rank label; the leaderboard's four tabs, its list and the player's own two rows (IsMine, as
		// their inspector sets); the league info's two pages and its list of rank classes; the leaderboards' row prefabs,
		// whose profile button calls the row's handler.
		private static void ArrangeLobbyLeague(Component[] made)
		{
			Popup_LeagueResult result = Find<Popup_LeagueResult>(made);
			if (result != null)
			{
				result.PS_LineLight_Record = Own<PackedSprite>(result, 6);
				result.PS_Reward = Own<PackedSprite>(result, 1);
				result.UT_Reward = Own<UnityText>(result, 1);
				result.PS_ShockWave = Own<ParticleSystem>(result, 1);
				result.UT_Rank = Own<UnityText>(result, 1)[0];
			}
			Popup_LeagueLobby board = Find<Popup_LeagueLobby>(made);
			if (board != null)
			{
				board.RBtns = Own<UIRadioBtn>(board, 4);
				board.scrollList = List(board, null);
				board.LIC_MyRankerLeague = Ranker(board, true);
				board.LIC_MyRankerOther = Ranker(board, true);
			}
			Manager_PrefabsInMain prefabs = Find<Manager_PrefabsInMain>(made);
			if (prefabs != null)
			{
				Transform parent = prefabs.PrefabParents != null ? prefabs.PrefabParents.transform : prefabs.transform;
				prefabs.Prefab_LIC_RankerInLeague = Ranker(parent, false);
				prefabs.Prefab_LIC_RankerInOther = Ranker(parent, false);
			}
			Popup_LeagueInfo info = Find<Popup_LeagueInfo>(made);
			if (info != null)
			{
				info.RBtns = Own<UIRadioBtn>(info, 2);
				info.scrollList_RankClass = List(info, null);
				info.Prefab_LIC_RankClassInfo = Row<LIC_RankClassInfo>(info);
			}
		}

		// A leaderboard row: the player's own row of the popup (mine), with its rank label; or a row prefab (inactive, as
		// prefabs are kept) whose list item is its own object and whose profile button calls its handler.
		private static LIC_Ranker Ranker(Component owner, bool mine)
		{
			LIC_Ranker row = Own<LIC_Ranker>(owner, 1)[0];
			row.IsMine = mine;
			if (mine)
				row.UT_Rank = Own<UnityText>(row, 1)[0];
			else
			{
				row.gameObject.AddComponent<UIListItemContainer>();
				row.Btn_UserInfo = Button(row, row, "Click_BtnUserInfo").gameObject;
				row.gameObject.SetActive(false);
			}
			return row;
		}

		// The play scene's pause button (it calls GameManager's handler) and the pause popup's three quests of a stage.
		private static void ArrangePlayControls(Component[] made)
		{
			GameManager game = Find<GameManager>(made);
			if (game != null)
				game.Btn_Pause = Button(game, game, "Click_BtnPause");
			Popup_Pause pause = Find<Popup_Pause>(made);
			if (pause != null)
			{
				pause.QuestStates = new QuestState[3];
				EngineLoop.Wire(pause);
			}
		}

		// The result popup's rows its code indexes: the three record lines, the two rank class bars (won, lost), the three
		// stars with their shock waves and the three quests of a stage; and the row of its reward boxes.
		private static void ArrangeResult(Popup_Result result)
		{
			if (result == null)
				return;
			result.PS_LineLight_Record = Own<PackedSprite>(result, 3);
			result.Prg_RankClass = Own<UIProgressBar>(result, 2);
			result.PS_StarCount = Own<PackedSprite>(result, 3);
			result.PS_ShockWave = Own<ParticleSystem>(result, 3);
			result.QuestStates = new QuestState[3];
			// The row the reward boxes are placed in (its own: a shared placeholder may be hidden by another user).
			result.Tf_Items = Own<Transform>(result, 1)[0];
			EngineLoop.Wire(result);
		}

		// The league's scenes: the loading screen's entry fee of each player (whose coins fly to the prize), and the League
		// scene's row of hiding walls of each player.
		private static void ArrangeLeague(Component[] made)
		{
			Mng_LoadingSceneToPlay loading = Find<Mng_LoadingSceneToPlay>(made);
			if (loading != null)
			{
				loading.UI_Price_EntryFee = Own<UI_Price>(loading, 2);
				loading.PS_EntryFee = Own<PackedSprite>(loading, 2);
			}
			Mng_KillOtherPlayer duel = Find<Mng_KillOtherPlayer>(made);
			if (duel != null)
			{
				duel.PlayerWall0 = Own<PlayerWall>(duel, 1);
				duel.PlayerWall1 = Own<PlayerWall>(duel, 1);
			}
		}

		// A league map: the opponent stands across, EnemyDistance ahead, facing the player. The League scene loads after
		// the map in Single mode (Mng_Scenes.LoadSceneAsync without the Pro licence), so the map is kept under GameManager's
		// object, as the play scene is, and goes with it at the next loading screen.
		private static void ArrangeLeagueMap(Mng_Map map, MapSection section)
		{
			section.Tf_PlayerPos[1].localPosition = new Vector3(0f, 0f, EnemyDistance);
			section.Tf_PlayerPos[1].localEulerAngles = new Vector3(0f, 180f, 0f);
			if (GameManager.instance != null)
				map.transform.SetParent(GameManager.instance.transform, true);
		}

		// Physics layers of the play scene's objects, and the masks of the play scene's managers that select them.
		public const int LayerGround = 8;
		public const int LayerWall = 9;
		public const int LayerEnemyPart = 12;
		public const int LayerTargetPart = 13;
		public const int LayerPlayerPart = 14;

		private static void ArrangePlayLayers(Component[] made)
		{
			Manager_Layer layers = Find<Manager_Layer>(made);
			if (layers != null)
			{
				layers.layer_PlayerTarget = Mask(LayerGround, LayerWall, LayerEnemyPart, LayerTargetPart, LayerPlayerPart);
				layers.layer_ObstacleToEnemies = Mask(LayerWall);
				layers.layer_GameWorld_Terrain = Mask(LayerGround);
				layers.layer_GameWorld_Obstacle = Mask(LayerWall);
			}
			Mng_Spawner spawner = Find<Mng_Spawner>(made);
			if (spawner != null)
			{
				spawner.layerGround = Mask(LayerGround);
				spawner.layerRoof = Mask(LayerGround);
			}
			Mng_Effect effect = Find<Mng_Effect>(made);
			if (effect != null)
			{
				effect.layerEnemies = Mask(LayerEnemyPart);
				effect.layerNormalWall = Mask(LayerWall);
			}
			Manager_Tutorial_Play tutorial = Find<Manager_Tutorial_Play>(made);
			if (tutorial != null)
			{
				tutorial.layerMaskTrainingTarget = Mask(LayerTargetPart);
				tutorial.layerMaskEnemies = Mask(LayerEnemyPart);
			}
		}

		// The pooled objects of the play scene that Manager_PrefabsInPlay holds under PrefabParents, by name (blank ones:
		// each takes the script the code asks of it).
		private static readonly string[] PrefabsInPlay = {
			"Alert_Damaged", "Alert_EnemyAttackOrtho", "Alert_EnemyAttackPers", "ArrowTag", "SniperLaser", "SpecialMark",
			"Text_Avoid", "Text_Score", "Training_SpawnWall_Short", "UI_BloodSplatter", "UI_ProfileAI", "Prg_HealthAIEnemy",
			"Prg_HealthAIMyTeam", "Effect_BazookaBomb_Enemy", "Effect_BazookaBomb_Player", "Effect_Blood", "Effect_Blood_Black",
			"Effect_Blood_ByAI", "Effect_Blood_ByAI_Black", "Effect_Blood_FountainLong", "Effect_Blood_FountainLong_Black",
			"Effect_BomberBomb", "Effect_BulletPlayer", "Effect_BulletSlowMode", "Effect_Bullet_Bazooka",
			"Effect_Bullet_Bazooka_Player", "Effect_Bullet_Helicopter", "Effect_Bullet_Normal_Miss",
			"Effect_Bullet_Normal_Valid", "Effect_Bullet_Sniper", "Effect_Casing_Pistol", "Effect_Casing_Player_Sniper",
			"Effect_Casing_Rifle", "Effect_Casing_ShotGun", "Effect_Casing_Sniper", "Effect_Heal_Long", "Effect_Heal_Short",
			"Effect_HitConcrete", "Effect_HitConcrete_Helicopter", "Effect_HitGround", "Effect_HitMetal", "Effect_HitWood",
			"Effect_Muzzle", "Effect_Muzzle_Pistol", "Effect_Muzzle_Rifle", "Effect_Muzzle_ShotGun", "Effect_Muzzle_Sniper",
			"Effect_Muzzle_Submachinegun", "Effect_SlowOff", "Effect_SlowOn",
		};


		private static void ArrangePrefabsInPlay(Manager_PrefabsInPlay prefabs)
		{
			if (prefabs == null)
				return;
			GameObject parent = new GameObject("PrefabParents");
			parent.transform.SetParent(prefabs.transform, false);
			prefabs.PrefabParents = parent;
			foreach (string name in PrefabsInPlay)
			{
				PoolingObject prefab = (PoolingObject)Resources.Load("PrefabsInPlay/" + name, typeof(PoolingObject));
				if (prefab != null)
					prefab.transform.SetParent(parent.transform, false);
			}
		}

		private static int Mask(params int[] layers)
		{
			int mask = 0;
			foreach (int l in layers)
				mask |= 1 << l;
			return mask;
		}

		// Where a map's fight takes place: the players stand at the origin looking along +z, over a flat ground (tag
		// "Ground"); the enemies come in and fight 25 m ahead, straight in the players' view, the team on their left.
		public const float EnemyDistance = 25f;

		private static void ArrangeMapSection(MapSection section)
		{
			section.playerPosition = PlayerPosition.Ground;
			section.MaxDistanceOfCamera = 100f;
			// The aim's limits, as Mng_Controller.SetCameraAngle reads them: below 180 (pitched down) up to LimitRotUp,
			// above 180 (pitched up) down to LimitRotDown.
			section.LimitRotUp = 50f;
			section.LimitRotDown = 320f;
			section.Tf_PlayerPos[1].localPosition = new Vector3(2f, 0f, 0f);

			GameObject ground = new GameObject("Ground");
			ground.transform.SetParent(section.transform, false);
			ground.tag = "Ground";
			ground.layer = LayerGround;
			BoxCollider box = ground.AddComponent<BoxCollider>();
			box.center = new Vector3(0f, -0.5f, 0f);
			box.size = new Vector3(400f, 1f, 400f);

			Vector3 enemies = new Vector3(0f, 0f, EnemyDistance);
			Vector3 team = new Vector3(-6f, 0f, 8f);
			section.spawnArea.Add(Area(section, "Area_Enemy_Spawn", enemies));
			section.fightArea.Add(Area(section, "Area_Enemy_Fight", enemies));
			section.hideArea.Add(new AIArea { Area = Area(section, "Area_Enemy_Hide", enemies) });
			section.sniperArea.Add(new SniperArea { spawnArea = Area(section, "Area_Enemy_Sniper_Spawn", enemies), fightArea = Area(section, "Area_Enemy_Sniper_Fight", enemies) });
			section.bomberTargetArea.Add(new AIArea { Area = Area(section, "Area_EnemyBomber_Target", team) });
			section.myteamspawnArea.Add(Area(section, "Area_MyTeam_Spawn", team));
			section.myteamfightArea.Add(Area(section, "Area_MyTeam_Fight", team));
			section.myteamhideArea.Add(new AIArea { Area = Area(section, "Area_MyTeam_Hide", team) });
			section.Tf_BombObjects.Add(Area(section, "BombObject", enemies + new Vector3(3f, 0f, 0f)).transform);
			section.Tf_SaveObjects.Add(Area(section, "SaveObject", team + new Vector3(0f, 0f, 4f)).transform);
			section.Tf_Barrels.Add(Area(section, "Barrel", enemies + new Vector3(-3f, 0f, 0f)).transform);
		}

		// A 4 m square area of the map, usable by every play type.
		private static MapArea Area(MapSection section, string name, Vector3 position)
		{
			GameObject go = new GameObject(name);
			go.transform.SetParent(section.transform, false);
			go.transform.localPosition = position;
			MapArea area = go.AddComponent<MapArea>();
			area.tfmy = go.transform;
			area.Width = 4f;
			area.Height = 4f;
			area.OnTraining = true;
			area.OnZombie = true;
			return area;
		}

		// What the prefabs that no bundle holds contain, by their names: a soldier's script; a soldier's model with its
		// hit colliders (a head over a body, on the enemy-part layer).
		private static void ArrangePrefab(string name, GameObject prefab)
		{
			switch (name)
			{
			case "AI_Enemy_Soldier": Soldier(prefab.AddComponent<AISoldier>()); return;
			case "AI_Enemy_Researcher": Soldier(prefab.AddComponent<AIResearcher>()); return;
			case "AI_Enemy_Bomber": Soldier(prefab.AddComponent<AIBomber>()); return;
			case "AI_MyTeam_Soldier": Soldier(prefab.AddComponent<AITeamSoldier>()); return;
			case "Effect_BulletPlayer":
			case "Effect_BulletSlowMode": ArrangeBullet(prefab); return;
			// The player's bazooka rocket: its flying speed (m/s).
			case "Effect_Bullet_Bazooka_Player": prefab.AddComponent<Bullet_Bazooka_Player>().Speed = 60f; return;
			// The shots of the soldiers and the helicopter, which fly to their mark (m/s).
			case "Effect_Bullet_Normal_Valid":
			case "Effect_Bullet_Normal_Miss": prefab.AddComponent<Bullet_Normal>().Speed = 150f; return;
			case "Effect_Bullet_Sniper": prefab.AddComponent<Bullet_Normal>().Speed = 300f; return;
			case "Effect_Bullet_Bazooka": prefab.AddComponent<Bullet_Bazooka>().Speed = 30f; return;
			case "Effect_Bullet_Helicopter": prefab.AddComponent<Bullet_Helicopter>().Speed = 150f; return;
			}
			// The coupon box's OK button; the list of saves to restore, whose rows (each with its button) report a tap to
			// the box.
			if (name == "MessageBox_Coupon")
			{
				MessageBox_Coupon box = prefab.AddComponent<MessageBox_Coupon>();
				box.Btn_Modify = Button(box, box, "Click_BtnOK");
				return;
			}
			if (name == "MessageBox_LoadUserDataFromOSID")
			{
				MessageBox_LoadUserDataFromOSID box = prefab.AddComponent<MessageBox_LoadUserDataFromOSID>();
				box.scrollList = List(box, "Click_ScrollListItem");
				box.Prefab_LIC_LoadUserDataFromOSID = Row<LIC_LoadUserDataFromOSID>(box);
				return;
			}
			// A training target: its script and the child it raises; its board, with its hit collider.
			if (name == "AI_TargetTraining")
			{
				AITargetTraining target = prefab.AddComponent<AITargetTraining>();
				target.Tf_TargetTraining = new GameObject("TargetTraining").transform;
				target.Tf_TargetTraining.SetParent(prefab.transform, false);
				return;
			}
			if (name.StartsWith("Training_TargetTraining_", StringComparison.Ordinal))
			{
				ArrangeTrainingTarget(prefab, name.EndsWith("_Big", StringComparison.Ordinal));
				return;
			}
			// A player character: its idle clips (the lobby and the previews play one).
			if (name.StartsWith("PlayerCharacter_", StringComparison.Ordinal))
			{
				CharacterAnimation character = prefab.AddComponent<CharacterAnimation>();
				character.AC_Idle = new AnimationClip[] { new AnimationClip() };
				// Its hit colliders: the league's opponent is shot at them.
				character.playerParts = new PlayerPartCollider[] {
					PlayerPart(prefab, "Head", PartOfBody.Head, new Vector3(0f, 1.6f, 0f), new Vector3(0.3f, 0.3f, 0.3f)),
					PlayerPart(prefab, "Body", PartOfBody.Body, new Vector3(0f, 0.8f, 0f), new Vector3(0.6f, 1.3f, 0.4f)),
				};
				return;
			}
			if (name.StartsWith("EnemiesNormal_", StringComparison.Ordinal) || name.StartsWith("AIFBX_", StringComparison.Ordinal))
			{
				AIFBX fbx = prefab.AddComponent<AIFBX>();
				fbx.Height = 1.8f;
				fbx.enemyParts = new EnemyPartCollider[] {
					Part(prefab, "Head", PartOfBody.Head, new Vector3(0f, 1.6f, 0f), new Vector3(0.3f, 0.3f, 0.3f)),
					Part(prefab, "Body", PartOfBody.Body, new Vector3(0f, 0.8f, 0f), new Vector3(0.6f, 1.3f, 0.4f)),
				};
				// The right hand, which holds the soldier's weapon.
				fbx.Tf_WeaponHand = new Transform[] { Child(prefab, "Hand_R", new Vector3(0.25f, 1.3f, 0.3f)) };
				return;
			}
			// An enemy's weapon: the muzzle its shots leave from and the port its casings fly from.
			if (name.StartsWith("EnemyWeapon_", StringComparison.Ordinal))
			{
				WeaponFBX weapon = prefab.AddComponent<WeaponFBX>();
				weapon.Tf_FirePos = Child(prefab, "FirePos", new Vector3(0f, 0.05f, 0.4f));
				weapon.Tf_CasingPos = Child(prefab, "CasingPos", new Vector3(0f, 0.05f, 0.1f));
			}
		}

		// A training target's board (AITargetTraining raises it by its height, 1.8 m big or 1.1 m small, and turns the
		// model's z up): a thin board on the target layer (tag "TargetPart") whose bull's eye, Tf_Head, sits near its top.
		// The small board stands 0.734 m higher in the model, as the target lowers it by that much.
		private static void ArrangeTrainingTarget(GameObject prefab, bool big)
		{
			float height = big ? 1.8f : 1.1f;
			float bottom = big ? 0f : 0.734f;
			prefab.tag = "TargetPart";
			prefab.layer = LayerTargetPart;
			BoxCollider box = prefab.AddComponent<BoxCollider>();
			box.center = new Vector3(0f, 0f, bottom + height * 0.5f);
			box.size = new Vector3(0.1f, height * 0.5f, height);
			TargetTrainingCollider target = prefab.AddComponent<TargetTrainingCollider>();
			target.targetCollider = box;
			GameObject head = new GameObject("Head");
			head.transform.SetParent(prefab.transform, false);
			head.transform.localPosition = new Vector3(0f, 0f, bottom + height * 0.8f);
			target.Tf_Head = head.transform;
		}

		private static PlayerPartCollider PlayerPart(GameObject prefab, string name, PartOfBody part, Vector3 position, Vector3 size)
		{
			GameObject go = new GameObject(name);
			go.transform.SetParent(prefab.transform, false);
			go.transform.localPosition = position;
			go.tag = "PlayerPart";
			go.AddComponent<BoxCollider>().size = size;
			PlayerPartCollider collider = go.AddComponent<PlayerPartCollider>();
			collider.enemyPart = part;
			return collider;
		}

		private static Transform Child(GameObject prefab, string name, Vector3 position)
		{
			GameObject go = new GameObject(name);
			go.transform.SetParent(prefab.transform, false);
			go.transform.localPosition = position;
			return go.transform;
		}

		// A soldier's own transform, which its code reads its position from, and its body (through which its hit colliders meet
		// triggers).
		private static void Soldier(AIBase soldier)
		{
			soldier.TfMy = soldier.transform;
			soldier.rigidBody = soldier.gameObject.AddComponent<Rigidbody>();
			soldier.rigidBody.isKinematic = true;
		}

		// The player's final bullet, which the camera follows to its target: the bullet under its parent (which flies), its
		// spinning wheel with the trail, the focus camera, and its inspector speeds (m/s): slow for its first half metre, then
		// faster and faster.
		private static void ArrangeBullet(GameObject prefab)
		{
			Weapon_Bullet bullet = prefab.AddComponent<Weapon_Bullet>();
			Transform parent = Child(prefab, "BulletParent", Vector3.zero);
			GameObject wheel = new GameObject("BulletWheel");
			wheel.transform.SetParent(parent, false);
			bullet.Tf_BulletParent = parent;
			bullet.Tf_BulletWheel = wheel.transform;
			bullet.TR = wheel.AddComponent<TrailRenderer>();
			Transform focus = Child(prefab, "CameraBlurFocus", Vector3.zero);
			bullet.CameraBlurFocus = focus.gameObject.AddComponent<Camera>();
			focus.gameObject.SetActive(false);
			bullet.SpeedStart = 2f;
			bullet.DistanceStart = 0.5f;
			bullet.SpeedMiddle = 20f;
			bullet.SpeedAccelerate = 20f;
			bullet.SpeedEnd = 1f;
		}

		private static EnemyPartCollider Part(GameObject prefab, string name, PartOfBody part, Vector3 position, Vector3 size)
		{
			GameObject go = new GameObject(name);
			go.transform.SetParent(prefab.transform, false);
			go.transform.localPosition = position;
			go.tag = "EnemyPart";
			go.layer = LayerEnemyPart;
			BoxCollider box = go.AddComponent<BoxCollider>();
			box.size = size;
			EnemyPartCollider collider = go.AddComponent<EnemyPartCollider>();
			collider.enemyPart = part;
			collider.enemypartCollider = box;
			return collider;
		}

		// The lobby's gear popups (weapons, weapon parts, armor, characters, bullets, runes, items): the inspector arrays
		// their code indexes, the rows of their lists (each row prefab holds the button a player taps, and the list calls
		// the popup's handler), a list object of its own for each list field, and a sensor button of its own per rune slot.
		private static void ArrangeLobbyGear(Component[] made)
		{

			Popup_Weapons weapons = Find<Popup_Weapons>(made);
			if (weapons != null)
			{
				weapons.UT_AbilitiesName = Own<UnityText>(weapons, 9);
				weapons.UT_AbilitiesValue = Own<UnityText>(weapons, 9);
				weapons.UT_AbilitiesOption = Own<UnityText>(weapons, 9);
				weapons.scrollList = List(weapons, "Click_ScrollListItem");
				weapons.Prefab_LIC_Weapon = Row<LIC_Weapon>(weapons);
			}
			Popup_WeaponUpgrade upgrade = Find<Popup_WeaponUpgrade>(made);
			if (upgrade != null)
			{
				upgrade.RBtn_UpgradeType = Own<UIRadioBtn>(upgrade, 2);
				upgrade.UT_AbilitiesName = Own<UnityText>(upgrade, 3);
				upgrade.UT_AbilitiesValue = Own<UnityText>(upgrade, 3);
				upgrade.UT_AbilitiesOption = Own<UnityText>(upgrade, 3);
				// The two tabs' panels, one shown at a time: the level list with its sensor and the level label, and the three
				// ability slots.
				upgrade.UI_UpgradeLevel = Objects(upgrade, 1);
				upgrade.UI_UpgradeAbilities = Objects(upgrade, 1);
				upgrade.abilitiesSlots = Own<WeaponUpgradeSlot>(upgrade.UI_UpgradeAbilities[0].transform, 3);
				upgrade.Prefab_WeaponUpgradeSlot = Row<WeaponUpgradeSlot>(upgrade, row => row.Btn_BG = RowButton(row, 100f, "Click_BtnBG"));
				upgrade.scrollList = List(upgrade, null);
				upgrade.scrollList.transform.SetParent(upgrade.UI_UpgradeLevel[0].transform, false);
				upgrade.SLCP = Sensor<ScrollListCollider_WeaponUpgrade>(upgrade.scrollList);
				upgrade.UT_Level = Own<UnityText>(upgrade.UI_UpgradeLevel[0].transform, 1)[0];
			}
			Popup_WeaponUpgradeSpecial special = Find<Popup_WeaponUpgradeSpecial>(made);
			if (special != null)
			{
				special.scrolllist_Equip = List(special, "Click_ScrollListEquip");
				special.scrolllist_Unequip = List(special, "Click_ScrollListUnequip");
				special.Prefab_LIC_WeaponPart = Row<LIC_WeaponPart>(special);
			}
			Popup_Armors armors = Find<Popup_Armors>(made);
			if (armors != null)
			{
				armors.UT_AbilitiesName = Own<UnityText>(armors, 2);
				armors.UT_AbilitiesValue = Own<UnityText>(armors, 2);
				armors.UT_AbilitiesValueOptionUp = Own<UnityText>(armors, 2);
				armors.scrollList = List(armors, "Click_ScrollListItem");
				armors.Prefab_LIC_Armor = Row<LIC_Armor>(armors);
			}
			Popup_Characters characters = Find<Popup_Characters>(made);
			if (characters != null)
			{
				characters.scrollList_Left = List(characters, "Click_ScrollListItem");
				characters.scrollList_Right = List(characters, null);
				characters.Prefab_LIC_Character = Row<LIC_Character>(characters);
			}
			Popup_Bullets bullets = Find<Popup_Bullets>(made);
			if (bullets != null)
			{
				bullets.scrollList_Left = List(bullets, "Click_ScrollListItem");
				bullets.scrollList_Right = List(bullets, null);
				bullets.Prefab_LIC_Bullet = Row<LIC_Bullet>(bullets);
			}
			Popup_EquipRunes equipRunes = Find<Popup_EquipRunes>(made);
			if (equipRunes != null)
			{
				equipRunes.RuneSlots = Slots(equipRunes, CV.CountOfRuneSlots);
				equipRunes.UT_RuneName = Own<UnityText>(equipRunes, CV.CountOfRuneSlots);
				equipRunes.UT_RuneAbilityValue = Own<UnityText>(equipRunes, CV.CountOfRuneSlots);
				equipRunes.UI_PriceOfSlot = Own<UI_Price>(equipRunes, CV.CountOfRuneSlots - 1);
			}
			Popup_Runes runes = Find<Popup_Runes>(made);
			if (runes != null)
				runes.RuneInventorys = Slots(runes, 6);
			Popup_ComposeRunes compose = Find<Popup_ComposeRunes>(made);
			if (compose != null)
			{
				compose.RunesCompose = Slots(compose, 3);
				compose.RunesInventorys = Slots(compose, 8);
			}
			// The purchase and upgrade effects, kept as templates under the prefab parent (hidden at Awake).
			Manager_PrefabsInMain prefabs = Find<Manager_PrefabsInMain>(made);
			if (prefabs != null)
			{
				if (prefabs.PrefabParents == null)
					prefabs.PrefabParents = Own<Transform>(prefabs, 1)[0].gameObject;
				prefabs.Prefab_Effect_PurchaseLight = Own<Effect_PurchaseLight>(prefabs.PrefabParents.transform, 1)[0];
				prefabs.Prefab_Effect_PurchaseLight.PS_Lights = Own<PackedSprite>(prefabs.Prefab_Effect_PurchaseLight, 1);
				prefabs.Prefab_Effect_UpArrow = Own<Effect_UpArrow>(prefabs.PrefabParents.transform, 1)[0];
				prefabs.Prefab_Effect_UpArrow.PS_Arrows = Own<PackedSprite>(prefabs.Prefab_Effect_UpArrow, 3);
			}
			Popup_ConsumableItems items = Find<Popup_ConsumableItems>(made);
			if (items != null)
			{
				items.UT_ItemName = Own<UnityText>(items, 3);
				items.UI_Price_ItemPrice = Own<UI_Price>(items, 3);
				items.UT_ItemCount = Own<UnityText>(items, 3);
			}
		}

		// The campaign's popups: the episode list of the stage map and the stage buttons of the stage info, each row a
		// prefab holding the button a player taps.
		private static void ArrangeLobbyStage(Component[] made)
		{
			Popup_StageMap stageMap = Find<Popup_StageMap>(made);
			if (stageMap != null)
			{
				stageMap.scrollList = List(stageMap, "Click_ScrollListItem");
				stageMap.Prefab_LIC_StageMap = Row<LIC_StageMap>(stageMap, row => row.Btn_BG = RowButton(row, 150f, null).gameObject);
				stageMap.SLCP = Sensor<ScrollListCollider_StageMap>(stageMap.scrollList);
			}
			Popup_StageInfo stageInfo = Find<Popup_StageInfo>(made);
			if (stageInfo != null)
			{
				stageInfo.scrollList = List(stageInfo, null);
				// Each stage's row holds its stage button, which reports a tap to the row.
				stageInfo.Prefab_LIC_StageButton = Row<UI_StageButton>(stageInfo, row => row.Btn_Stage = RowButton(row, 150f, "Click_BtnSensor"));
				stageInfo.SLCP = Sensor<ScrollListCollider_StageList>(stageInfo.scrollList);
				// The playable and locked views; in the locked one, a locked episode's four conditions, each with its check
				// mark and value.
				stageInfo.UI_CanPlay = Objects(stageInfo, 1);
				stageInfo.UI_CanNotPlay = Objects(stageInfo, 1);
				Transform locked = stageInfo.UI_CanNotPlay[0].transform;
				stageInfo.UI_CanNotPlayByMaxEpisode = Objects(locked, 1)[0];
				stageInfo.UI_CanNotPlayBySpec = Objects(locked, 1)[0];
				stageInfo.PS_Checked = Objects(stageInfo.UI_CanNotPlayBySpec.transform, 4);
				stageInfo.UT_CanNotPlayBySpecValue = Own<UnityText>(stageInfo.UI_CanNotPlayBySpec.transform, 4);
				// The badge of another player shown on the stage, a button of its own.
				stageInfo.Prefab_LIC_StageButton.UI_UserInfo = Button(stageInfo.Prefab_LIC_StageButton, stageInfo.Prefab_LIC_StageButton, "Click_BtnUser").gameObject;
				// The stage's panel, whose ready button plays the stage.
				stageInfo.popupStageInfo = Own<UI_StageInfo>(stageInfo, 1)[0];
				stageInfo.popupStageInfo.Btn_Ready = Button(stageInfo.popupStageInfo, stageInfo.popupStageInfo, "Click_BtnPlay");
				// The stage's three quests.
				stageInfo.popupStageInfo.QuestStates = new QuestState[3];
				EngineLoop.Wire(stageInfo.popupStageInfo);
			}
			// The lobby's mission button opens the stage map, its compose and invite buttons their popups; the ready popup's
			// start button starts the match.
			Mng_Lobby lobby = Find<Mng_Lobby>(made);
			Mng_PopupInLobby popups = Find<Mng_PopupInLobby>(made);
			if (lobby != null && popups != null)
			{
				lobby.Btn_Mission = Button(lobby, popups, "Show_PopupStageMap");
				Button(lobby, popups, "Show_PopupComposeRunes");
				Button(lobby, popups, "Show_PopupInvite");
			}
			Popup_ReadyToPlay ready = Find<Popup_ReadyToPlay>(made);
			if (ready != null)
			{
				ready.Btn_Start = Button(ready, ready, "Click_BtnGameStart");
				// The three consumable items: name, count and the plus button.
				ready.UT_ItemName = Own<UnityText>(ready, 3);
				ready.UT_ItemCount = Own<UnityText>(ready, 3);
				ready.PS_ItemPlus = Own<PackedSprite>(ready, 3);
			}
		}

		// A button of its own under the owner, calling the handler of the script when tapped.
		private static UIButton Button(Component owner, MonoBehaviour script, string handler)
		{
			UIButton button = Own<UIButton>(owner, 1)[0];
			button.name = handler;
			button.scriptWithMethodToInvoke = script;
			button.methodToInvoke = handler;
			return button;
		}

		// The lobby's other popups: the lobby's copy of the language popup saves the choice; the settings' toggles (each
		// its own button, calling its handler on a tap) and sliders; the daily gift's 20 day slots; the rows of the post box,
		// achievement and invite lists; the invite reward tiers.
		private static void ArrangeLobbySocial(Component[] made)
		{
			Popup_Language language = Find<Popup_Language>(made);
			if (language != null)
				language.OnUseInLobby = true;
			Popup_Setting setting = Find<Popup_Setting>(made);
			if (setting != null)
			{
				setting.TBtn_LocalNoti = Toggle(setting, "Click_TBtnLocalNoti");
				setting.TBtn_SaveDataFee = Toggle(setting, "Click_TBtnSaveDataFee");
				setting.TBtn_Quality = Toggle(setting, "Click_TBtnQuality");
				setting.TBtn_Blood = Toggle(setting, "Click_TBtnBlood");
				setting.TBtn_AudioBGM = Toggle(setting, "Click_TBtnBGM");
				setting.TBtn_AudioEffect = Toggle(setting, "Click_TBtnEffect");
				setting.TBtn_Vibration = Toggle(setting, "Click_TBtnVibration");
				setting.SL_SensitivityController = Own<UISlider>(setting, 1)[0];
				setting.SL_AccelerationController = Own<UISlider>(setting, 1)[0];
			}
			Popup_DailyGift dailyGift = Find<Popup_DailyGift>(made);
			if (dailyGift != null)
				dailyGift.Slots = Own<DailyGiftSlot>(dailyGift, 20);
			Popup_PostBox postBox = Find<Popup_PostBox>(made);
			if (postBox != null)
			{
				postBox.scrollList = List(postBox, "Click_ScrollListItem");
				postBox.Prefab_LIC_PostBox = Row<LIC_PostBox>(postBox);
			}
			Popup_Achievement achievement = Find<Popup_Achievement>(made);
			if (achievement != null)
			{
				achievement.Btn_GetReward = Button(achievement, achievement, "GetReward");
				achievement.scrollList_Right = List(achievement, null);
				achievement.Prefab_LIC_AchievementText = Row<LIC_AchievementText>(achievement, row => row.Btn_BG = RowButton(row, 60f, "Click_BtnBG").gameObject);
				achievement.scrollList_Right.orientation = UIScrollList.ORIENTATION.VERTICAL;
				achievement.SLCP = Sensor<ScrollListCollider_Achievement>(achievement.scrollList_Right);
			}
			Popup_Invite invite = Find<Popup_Invite>(made);
			if (invite != null)
			{
				invite.slots = Own<InviteRewardSlot>(invite, 5);
				invite.scrollList = List(invite, null);
				invite.Prefab_LIC_Friends = Row<LIC_Friends>(invite);
			}
		}

		// A toggle button of the popup's own whose tap steps its state and calls the popup's handler.
		private static UIStateToggleBtn Toggle(MonoBehaviour popup, string handler)
		{
			UIStateToggleBtn toggle = Own<UIStateToggleBtn>(popup, 1)[0];
			toggle.scriptWithMethodToInvoke = popup;
			toggle.methodToInvoke = handler;
			return toggle;
		}

		// A scroll list of the popup's own whose rows report a tap to the popup's handler (none: a list only scrolled).
		private static UIScrollList List(MonoBehaviour popup, string handler)
		{
			UIScrollList list = Own<UIScrollList>(popup, 1)[0];
			list.scriptWithMethodToInvoke = handler != null ? popup : null;
			list.methodToInvoke = handler ?? "";
			return list;
		}

		// A list row prefab (inactive, as prefabs are kept): the row's script, its list item and the row's button as its child
		// (`button` sets the row's own button field before the rest of the row is filled).
		private static T Row<T>(Component popup, Action<T> button = null) where T : Component
		{
			T row = Item<T>(popup, button);
			row.gameObject.SetActive(false);
			return row;
		}

		// A row placed in the scene: the row's script, its list item and the row's button as its child.
		private static T Item<T>(Component owner, Action<T> button = null) where T : Component
		{
			T row = Own<T>(owner, 1, button)[0];
			if (row.GetComponent<UIListItemContainer>() == null)
				row.gameObject.AddComponent<UIListItemContainer>();
			if (button == null)
				Own<UIButton>(row, 1);
			return row;
		}

		// The wallet's popups: the offers' list with its rows (each its own, tapped to the popup's handler) and the three
		// counts of the consumable set; each shop's list with its six tiers placed in the scene; the random boxes' list of box
		// kinds (its rows from a row prefab) and the list of the rewards a box may hold.
		private static void ArrangeLobbyWallet(Component[] made)
		{
			Popup_WalletRecommand offers = Find<Popup_WalletRecommand>(made);
			if (offers != null)
			{
				offers.scrollList = List(offers, "Click_ScrollListItem");
				offers.LIC_MonthVIP0 = Item<UIListItemContainer>(offers);
				offers.LIC_MonthVIP1 = Item<UIListItemContainer>(offers);
				offers.LIC_ConsumableSet = Item<UIListItemContainer>(offers);
				offers.LIC_ItemSet = Item<UIListItemContainer>(offers);
				offers.UT_ConsumableSet_Count = Own<UnityText>(offers, 3);
			}
			Popup_WalletGold gold = Find<Popup_WalletGold>(made);
			if (gold != null)
				gold.scrollList = Shop<LIC_WalletGold>(gold);
			Popup_WalletCash cash = Find<Popup_WalletCash>(made);
			if (cash != null)
				cash.scrollList = Shop<LIC_WalletCash>(cash);
			Popup_WalletCoin coin = Find<Popup_WalletCoin>(made);
			if (coin != null)
				coin.scrollList = Shop<LIC_WalletCoin>(coin);
			Popup_WalletLeaguePoint leaguePoint = Find<Popup_WalletLeaguePoint>(made);
			if (leaguePoint != null)
				leaguePoint.scrollList = Shop<LIC_WalletLeaguePoint>(leaguePoint);
			Popup_PurchaseBox boxes = Find<Popup_PurchaseBox>(made);
			if (boxes != null)
			{
				boxes.scrollList_Left = List(boxes, "Click_ScrollListItem");
				boxes.Prefab_LIC_Box = Row<LIC_Box>(boxes);
				boxes.scrollList_Reward = List(boxes, null);
			}
		}

		// A shop's list, tapped to the shop's handler, and its six tiers: rows of the shop's row type placed in the list.
		private static UIScrollList Shop<T>(MonoBehaviour shop) where T : Component
		{
			UIScrollList list = List(shop, "Click_ScrollListItem");
			list.sceneItems = new GameObject[6];
			for (int i = 0; i < 6; i++)
				list.sceneItems[i] = Item<T>(list).gameObject;
			return list;
		}

		// A list row's button (the row prefab's own, which the code names by the row's index), calling the row's handler when
		// one is given, with its collider as EZ GUI sizes it: the row's size, which spaces the rows along the list.
		private static UIButton RowButton(Component row, float size, string handler)
		{
			UIButton button = Own<UIButton>(row, 1)[0];
			button.gameObject.AddComponent<BoxCollider>().size = new Vector3(size, size, 1f);
			if (handler != null)
			{
				button.scriptWithMethodToInvoke = (MonoBehaviour)row;
				button.methodToInvoke = handler;
			}
			return button;
		}

		// A list's centre sensor (the popup's SLCP): the script that selects the row it meets, on a small trigger at the
		// list's centre with a kinematic body, so it meets the rows' colliders as they pass.
		private static T Sensor<T>(UIScrollList list) where T : ScrollListCollider_Parent
		{
			T sensor = Own<T>(list, 1)[0];
			BoxCollider box = sensor.gameObject.AddComponent<BoxCollider>();
			box.isTrigger = true;
			box.size = new Vector3(10f, 10f, 10f);
			sensor.gameObject.AddComponent<Rigidbody>().isKinematic = true;
			return sensor;
		}

		// Rune slots, each with a sensor button of its own.
		private static RuneSlot[] Slots(Component popup, int n)
		{
			RuneSlot[] slots = new RuneSlot[n];
			for (int i = 0; i < n; i++)
			{
				GameObject go = new GameObject("RuneSlot " + i);
				go.transform.SetParent(popup.transform, false);
				slots[i] = go.AddComponent<RuneSlot>();
				slots[i].Btn_Sensor = Own<UIButton>(slots[i], 1)[0];
				EngineLoop.Wire(slots[i]);
			}
			return slots;
		}

		private static T Find<T>(Component[] made) where T : Component
		{
			return (T)Array.Find(made, c => c is T);
		}

		// Entries of an inspector array: n blank objects of their own under the owner's object, each holding a component of
		// the element type (`arrange` sets its own fields before the rest are filled as the scene's are).
		private static T[] Own<T>(Component owner, int n, Action<T> arrange = null) where T : Component
		{
			T[] list = new T[n];
			for (int i = 0; i < n; i++)
			{
				GameObject go = new GameObject(typeof(T).Name + " " + i);
				go.transform.SetParent(owner.transform, false);
				list[i] = typeof(T) == typeof(Transform) ? (T)(Component)go.transform : go.AddComponent<T>();
				if (arrange != null)
					arrange(list[i]);
				if (typeof(T) != typeof(Transform))
					EngineLoop.Wire(list[i]);
			}
			return list;
		}

		// Entries of an inspector array of objects (panels, marks): n objects of their own under the owner's object.
		private static GameObject[] Objects(Component owner, int n)
		{
			return Array.ConvertAll(Own<Transform>(owner, n), t => t.gameObject);
		}

		// Loads the first scene, as the engine does at start, and keeps 0_CI's persistent managers.
		public static void LoadFirstScene()
		{
			EngineLoop.LoadFirstScene(FirstScene);
			foreach (Type t in PersistentInCI)
				foreach (Component c in FindAll(t))
					UnityEngine.Object.DontDestroyOnLoad(c.gameObject);
		}

		private static Component[] FindAll(Type t)
		{
			return (Component[])typeof(EngineLoop).GetMethod("FindAllInScene").MakeGenericMethod(t).Invoke(null, null);
		}
	}
}
