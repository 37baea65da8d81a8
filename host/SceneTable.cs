// The scene table: what each scene of the game holds, as Unity's build settings and scene files would. Loading a scene makes
// one object per MonoBehaviour listed here; the engine stand-in fills the references the scene would wire in the inspector.
using System;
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

		public static void Register()
		{
			// Persistent managers of the first scene; Mng_Scenes is placed here too, as its cover button (Btn_Block) is
			// a scene reference.
			EngineLoop.RegisterScene("0_CI",
				typeof(Mng_CI),
				typeof(Popup_Language),
				typeof(Mng_Scenes),
				typeof(GameServerManager),
				typeof(Mng_MessageBox),
				typeof(Manager_BackGround),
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
				typeof(Manager_Achievement));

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
				typeof(Popup_Cheat));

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
				typeof(CloseUpCamera));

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
		}

		// Inspector values the code leaves to the scene: each server request is sent up to RetryCount times, RetryTime
		// seconds apart, until one is answered.
		public const int ServerRetryCount = 3;
		public const float ServerRetryTime = 10f;

		// What the scene files hold beyond their objects: inspector values, the play scene under GameManager's object
		// (which keeps it across the map's Single-mode load), and a map's Mng_Map listing the map's section.
		private static void ArrangeScene(string sceneName, Component[] made)
		{
			if (sceneName == "0_CI")
			{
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
					players.players = Blank<Player>(players, 2);
					players.playerUI = new PlayerUI[] { new PlayerUI(), new PlayerUI() };
					foreach (PlayerUI ui in players.playerUI)
						ui.runeSlots = Blank<RuneSlot>(players, CV.CountOfRuneSlots);
				}
				Mng_Controller controller = Find<Mng_Controller>(made);
				if (controller != null)
				{
					controller.Prg_Items = Blank<UIProgressBar>(controller, 3);
					controller.UT_ItemCount = Blank<UnityText>(controller, 3);
					controller.Btn_Items = Blank<UIButton>(controller, 3);
				}
			}
			else if (Array.IndexOf(MapScenes, sceneName) >= 0)
			{
				// The map's section, with the two player positions.
				Mng_Map map = Find<Mng_Map>(made);
				MapSection section = Find<MapSection>(made);
				if (map == null || section == null)
					return;
				section.transform.SetParent(map.transform, false);
				map.mapSections = new MapSection[] { section };
				section.Tf_PlayerPos = Blank<Transform>(section, 2);
			}
		}

		private static T Find<T>(Component[] made) where T : Component
		{
			return (T)Array.Find(made, c => c is T);
		}

		// Entries of an inspector array: n blank objects under the owner's object, each holding a component of the
		// element type (its own references filled as the scene's are).
		private static T[] Blank<T>(Component owner, int n) where T : Component
		{
			T[] list = new T[n];
			for (int i = 0; i < n; i++)
			{
				GameObject go = new GameObject(typeof(T).Name + " " + i);
				go.transform.SetParent(owner.transform, false);
				list[i] = typeof(T) == typeof(Transform) ? (T)(Component)go.transform : go.AddComponent<T>();
				if (typeof(T) != typeof(Transform))
					EngineLoop.Wire(list[i]);
			}
			return list;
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
