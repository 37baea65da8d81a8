/*
 * Keeps one persistent scene manager that starts play sessions, fades a full-screen blocker in and
 * out, and switches scenes after loading the asset bundle each scene needs. PlayData carries the
 * chosen mode, indices and both players' data across scene loads. StartGame spends coins and
 * records the last played mode and indices. It then calls LoadSceneWithLoading, which fades the
 * blocker in and loads either the target scene or, for Play, the tips loading scene. UserPlayData
 * describes one player or bot, round-trips through short-keyed Hashtables and JSON, and sums its
 * gear into a PlayerAbilities object. PlayerAbilities turns those totals into fire counts and
 * expected damage.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using Random = UnityEngine.Random;

public class Mng_Scenes : MonoBehaviour
{
	/// <summary>
	/// Seconds the blocker takes to fade fully in or fully out; both fade coroutines divide elapsed
	/// time by this value.
	/// </summary>
	public const float BlockAnimTime = 0.25f;

	/// <summary>
	/// Full-screen blocker whose active state doubles as a transition lock: while it is active,
	/// LoadSceneWithLoading refuses new requests.
	/// </summary>
	public UIButton				Btn_Block;

	public string				receipt = "";
	public string				productID = "";
	public string				originData = "";

	public MainSceneType		mainsceneType;
	public PlayType				LastPlay_PlayType;
	/// <summary>
	/// -1 means no episode was recorded; StartGame resets both indices to -1 and then fills only
	/// the ones its play type uses.
	/// </summary>
	public int					LastPlay_EpisodeIndex = -1;
	public int					LastPlay_StageIndex = -1;

	public int					FailCount;
	/// <summary>
	/// Start at -1 like the LastPlay indices; nothing in this file writes them.
	/// </summary>
	public int					LastFail_EpisodeIndex = -1;
	public int					LastFail_StageIndex = -1;

	public DemandSpec			demandSpec;


	public SceneType			NextSceneType;

	public EnemyLevelSheetSet	ELSS;

	
	// 무기 불이익, 갑옷 불이익
	public SInt					DisadvantageRateWeapon;
	public SInt					DisadvantageRateArmor;

	

	
	public SInt					ReserveUIIndex;
	public PlayData				playData = new PlayData();


	/// <summary>
	/// Cached singleton; cleared in OnApplicationQuit so the getter does not hand out an object
	/// being torn down.
	/// </summary>
	private static Mng_Scenes s_Instance = null;

	/// <summary>
	/// Lazily finds an existing Mng_Scenes in the scene, or creates a new GameObject with one, but
	/// only while the application is playing; in edit mode it returns whatever is cached, possibly
	/// null.
	/// </summary>
	public static Mng_Scenes instance
	{
		get {
			if (Application.isPlaying) {
				if (s_Instance == null)
				{
					s_Instance = FindObjectOfType(typeof(Mng_Scenes)) as Mng_Scenes;
					if (s_Instance == null)
					{
						GameObject obj = new GameObject("Mng_Scenes");
						s_Instance = obj.AddComponent(typeof(Mng_Scenes)) as Mng_Scenes;
					}				
				}
			}
			return s_Instance;
		}
	}

	void Awake () {
		// Keeps the manager and its playData alive across SceneManager.LoadScene calls, which is
		// how play settings reach the Play scene.
		DontDestroyOnLoad(gameObject);
	}


	// Use this for initialization
	public void Init()
	{
		if (Btn_Block != null) {
			// Starts the blocker fully transparent so the first ShowBlock fades up from alpha 0.
			Btn_Block.Color = new Color(0, 0, 0, 0);
		}
	}

	void OnApplicationQuit () {
		s_Instance = null;
	}

	/// <summary>
	/// A PriceOfCoin of 0 or less skips all coin handling but still saves, logs and loads the Play
	/// scene.
	/// </summary>
	public void StartGame(int PriceOfCoin)
	{
		if (0 < PriceOfCoin)
		{
			// MaxCount 에서 1 줄어든 것이었다면
			int TmpPlayType = 0;
			// League play draws from a separate coin pool, selected by passing 1 instead of 0 to
			// the coin helpers and the max-count lookup.
			if (playData.playType == PlayType.League) {
				TmpPlayType = 1;
			}
			
			// Spending from a full pool goes through ConsumeMaxCoin with the server time, while
			// any lower balance uses the plain ConsumeCoin path.
			if (GameData.user.Coin.get() == GameData.user.GetMaxCountOfCoins(GameData.iapdata.GetTotalCount(), TmpPlayType)) {
				// 코인 다시 충전시작하도록
				GameData.ConsumeMaxCoin(PriceOfCoin, GameServerManager.GetCurrentServerTime(), TmpPlayType);
			}
			else {
				GameData.ConsumeCoin(PriceOfCoin, TmpPlayType);
			}

			if (TmpPlayType == 0) {
				Mng_Audios.instance.PlayOneShotAudioInMain(AudioEffectInMain.Coin, true);
			}
			else {
				Mng_Audios.instance.PlayOneShotAudioInMain(AudioEffectInMain.CoinLeague, true);
			}
			
		}
		// Saves after the coin change so the spent coins persist even if the scene load is
		// interrupted.
		GameData.SaveGameData();

		Manager_Analytics.CustomEvent("StartGame", new TrackData("Type", playData.playType.ToString()));

		if (GameServerManager.Instance != null)
		{
			GameServerManager.Instance.Log("Log_StartGame", new PostDataSet("Type", playData.playType.ToString()));
		}
		
		// Lobby is the default for any play type not matched below; Mission records both episode
		// and stage, the other single-play types only the episode, and League neither.
		mainsceneType = MainSceneType.Lobby;
		LastPlay_PlayType = playData.playType;
		LastPlay_EpisodeIndex = -1;
		LastPlay_StageIndex = -1;

		if (playData.playType == PlayType.Mission)
		{
			mainsceneType = MainSceneType.SinglePlay;
			LastPlay_EpisodeIndex = playData.EpisodeIndex.get();
			LastPlay_StageIndex = playData.StageIndex.get();
		}
		else if (playData.playType == PlayType.RankEpisode)
		{
			mainsceneType = MainSceneType.SinglePlay;
			LastPlay_EpisodeIndex = playData.EpisodeIndex.get();
		}
		else if (playData.playType == PlayType.Training)
		{
			mainsceneType = MainSceneType.SinglePlay;
			LastPlay_EpisodeIndex = playData.EpisodeIndex.get();
		}
		else if (playData.playType == PlayType.NewWeapon)
		{
			mainsceneType = MainSceneType.SinglePlay;
			LastPlay_EpisodeIndex = playData.EpisodeIndex.get();
		}
		else if (playData.playType == PlayType.Zombie)
		{
			mainsceneType = MainSceneType.SinglePlay;
			LastPlay_EpisodeIndex = playData.EpisodeIndex.get();
		}
		else if (playData.playType == PlayType.League)
		{
			mainsceneType = MainSceneType.MultiPlay;
		}
		// Clears the league give-up flag so a previous session's escape request does not carry
		// into the new one.
		playData.OnReserveEscapeInLeague = false;

		LoadSceneWithLoading(SceneType.Play);
	}


	public void LoadEnemyLevelSheetSet()
	{
	 	ELSS = EnemyAbilitiesData.GetEnemyLevelSheetSet();
	}

	// Loading 하면서 넘어간다
	public void LoadSceneWithLoading(SceneType sceneType)
	{
		// An active blocker means a transition is already running or still shown, so the request
		// is dropped rather than queued.
		if (Btn_Block != null) {
			if (Btn_Block.gameObject.activeInHierarchy) {
				return;
			}
		}
		
		// Stored in a field because the coroutine reads it after the fade finishes.
		NextSceneType = sceneType;

		StartCoroutine(LoadSceneWithLoadingInCoroutine());
	}

	/// <summary>
	/// Input and the message box's escape key are locked only for the duration of the fade, then
	/// released before the scene switch.
	/// </summary>
	IEnumerator LoadSceneWithLoadingInCoroutine()
	{
		UIManager.instance.LockInput();
		if (Mng_MessageBox.instance != null)
		{
			Mng_MessageBox.instance.SetStateBlockEscape(true);
		}

		// 화면을 가린다
		yield return StartCoroutine(ShowBlockInCoroutine());

		UIManager.instance.UnlockInput();
		if (Mng_MessageBox.instance != null)
		{
			Mng_MessageBox.instance.SetStateBlockEscape(false);
		}

		// Non-Play targets reset loading state, unload every loaded bundle and load directly; Play
		// is always routed through the LoadingWithTips scene instead of being loaded here.
		if (NextSceneType != SceneType.Play)
		{
			Mng_LoadingParent.ResetBeforeScene();
			Manager_AssetBundle.instance.UnLoadAllLoadedAssetBundle();
			Mng_Scenes.instance.LoadScene(NextSceneType);
		}
		else
		{
			Mng_Scenes.instance.LoadScene(SceneType.LoadingWithTips);
		}
	}
	


	public void ShowBlock()
	{
		StartCoroutine(ShowBlockInCoroutine());
	}

	/// <summary>
	/// Fades the blocker from alpha 0 to 1 over BlockAnimTime; for example, after 0.1 s alpha is
	/// 0.1 / 0.25 = 0.4. If the blocker is missing or already active it ends at once, so callers
	/// that yield on it do not wait.
	/// </summary>
	public IEnumerator ShowBlockInCoroutine()
	{
		if (Btn_Block == null || Btn_Block.gameObject.activeInHierarchy) {
			yield break;
		}

		Btn_Block.Color = new Color(0, 0, 0, 0);
		Btn_Block.gameObject.SetActive(true);

		float DeltaTime = 0;
		float AnimTime = BlockAnimTime;
		while(true) {
			DeltaTime += Time.deltaTime;
			// The rate is clamped to 1 so a long frame cannot push alpha past fully opaque, and
			// the loop ends on the step that reaches 1.
			float TmpRate = DeltaTime / AnimTime;
			if (1 < TmpRate) {
				TmpRate = 1;
			}
			Color TmpColor = Btn_Block.Color;
			TmpColor.a = TmpRate;
			Btn_Block.Color = TmpColor;

			if (1 <= TmpRate) {
				break;
			}
			yield return new WaitForFixedUpdate();
		}

		yield return new WaitForFixedUpdate();

	}

	public void HideBlock()
	{
		StartCoroutine(HideBlockInCoroutine());
	}
	
	/// <summary>
	/// Mirror of ShowBlockInCoroutine: alpha goes from 1 - 0 down to 1 - 1, then the blocker is
	/// deactivated, which re-enables LoadSceneWithLoading.
	/// </summary>
	public IEnumerator HideBlockInCoroutine()
	{
		if (Btn_Block == null || Btn_Block.gameObject.activeInHierarchy == false) {
			yield break;
		}

		float DeltaTime = 0;
		float AnimTime = BlockAnimTime;
		while(true) {
			DeltaTime += Time.deltaTime;
			float TmpRate = DeltaTime / AnimTime;
			if (1 < TmpRate) {
				TmpRate = 1;
			}
			Color TmpColor = Btn_Block.Color;
			TmpColor.a = 1 - TmpRate;
			Btn_Block.Color = TmpColor;

			if (1 <= TmpRate) {
				break;
			}
			yield return new WaitForFixedUpdate();
		}
		Btn_Block.gameObject.SetActive(false);
		// Resets to transparent so the next ShowBlock starts from alpha 0 regardless of how this
		// fade ended.
		Btn_Block.Color = new Color(0, 0, 0, 0);

		yield return new WaitForFixedUpdate();
	}

	public void LoadScene(SceneType sceneType)
	{
		// The scene's asset bundle is loaded first so its contents are available when the scene
		// loads.
		string SceneName = LoadAssetBundleOfScene(sceneType);
		SceneManager.LoadScene(SceneName);
	}
	
	/// <summary>
	/// Returns null when Application.HasProLicense is false, because the scene is then loaded
	/// synchronously; callers must handle a null AsyncOperation.
	/// </summary>
	public AsyncOperation LoadSceneAsync(SceneType sceneType)
	{
		AsyncOperation ret = null;
		string SceneName = LoadAssetBundleOfScene(sceneType);
		if (Application.HasProLicense())
		{
			ret = SceneManager.LoadSceneAsync(SceneName);
		}
		else
		{
			SceneManager.LoadScene(SceneName);	// 프로버전이 아니면 Async를 지원하지 않는다
		}
		return ret;
	}


	/// <summary>
	/// Same as the single-argument overload, but the mode is only applied on the async path; the
	/// synchronous fallback ignores TmpLoadSceneMode.
	/// </summary>
	public AsyncOperation LoadSceneAsync(SceneType sceneType, LoadSceneMode TmpLoadSceneMode)
	{
		AsyncOperation ret = null;
		string SceneName = LoadAssetBundleOfScene(sceneType);
		if (Application.HasProLicense())
		{
			ret = SceneManager.LoadSceneAsync(SceneName, TmpLoadSceneMode);
		}
		else
		{
			SceneManager.LoadScene(SceneName);	// 프로버전이 아니면 Async를 지원하지 않는다
		}
		return ret;
	}

	/// <summary>
	/// Returns the scene name for sceneType and loads its bundle only when the mapping names one;
	/// scenes mapped without a bundle load from the build directly.
	/// </summary>
	private string LoadAssetBundleOfScene(SceneType sceneType)
	{
		string TmpStrAssetbundleName = string.Empty;
		string ret = string.Empty;

		SetAssetbundleNameByScene(sceneType, ref TmpStrAssetbundleName, ref ret);
		if (string.IsNullOrEmpty(TmpStrAssetbundleName) == false)
		{
			Manager_AssetBundle.instance.LoadAssetBundle(TmpStrAssetbundleName);
		}

		return ret;
	}

	/// <summary>
	/// Fixed map from SceneType to scene name and optional bundle. MainMenu, Play, LoadingWithTips
	/// and League need the scene_default bundle; CI, Title, LoadingDefault, MovieIntro and
	/// TestLogin need none. A type with no case leaves strSceneName as the caller passed it.
	/// </summary>
	private void SetAssetbundleNameByScene(SceneType sceneType, ref string strAssetbundleName, ref string strSceneName)
	{
		strAssetbundleName = string.Empty;
		switch (sceneType)
		{
		case SceneType.CI: 
			strSceneName = "0_CI";
			break;
		case SceneType.Title: 
			strSceneName = "1_Title";
			break;
		case SceneType.MainMenu: 
			strAssetbundleName = "scene_default";
			strSceneName = "2_MainMenu";
			break;
		case SceneType.Play: 
			strAssetbundleName = "scene_default";
			strSceneName = "3_Play";
			break;
		case SceneType.LoadingDefault: 
			strSceneName = "10_LoadingDefault";
			break;
		case SceneType.LoadingWithTips: 
			strAssetbundleName = "scene_default";
			strSceneName = "11_LoadingWithTips";
			break;
		case SceneType.MovieIntro: 
			strSceneName = "15_Movie_Intro";
			break;
		case SceneType.League: 
			strAssetbundleName = "scene_default";
			strSceneName = "League";
			break;
	

		case SceneType.TestLogin: 
			strSceneName = "20_TestLogin";
			break;
		}
	}
}


// 싱글톤으로 관리되는 PlayData
public class PlayData
{
	/// <summary>
	/// Weapon stats currently being aimed for.
	/// </summary>
	public Weapon				targetWeapon = new Weapon(); // 조준하는 무기 능력
	/// <summary>
	/// Armor stats currently being aimed for.
	/// </summary>
	public Armor				targetArmor = new Armor(); // 조준하는 방어구 능력

	public SummeryStage			SelectedSummeryStage;

	public SInt					EpisodeIndex;
	public SInt					StageIndex;
	public SInt					ClearCount;
	
	public SInt					LeagueStage;
	public SInt					LeaguePrize;
	public SInt					LeagueEntryFee;

	public MapType				mapType;
	public int					mapIndex;
	public SInt					LeagueMapIndex;

	/// <summary>
	/// Local player's data for the session.
	/// </summary>
	public UserPlayData			MyUserPlayData = null; // 나의 플레이 데이타
	/// <summary>
	/// Opponent's data; replacing or resetting it destroys the previous opponent's picture texture
	/// first.
	/// </summary>
	public UserPlayData			OtherUserPlayData = null; // 상대의 플레이 데이타

	public PlayType				playType;	
	public PlayGoalType			playGoalType;
	public TrainingType			trainingType;
	public OtherPlayerType		otherplayerType;

	
	// 리그에서 중도 포기를 했는지 여부
	public bool					OnReserveEscapeInLeague;


	// 상대 데이타 리셋
	public void ResetOtherUserPlayData()
	{
		// 기존 상대 데이타 Texture가 있으면 삭제한다
		if (OtherUserPlayData != null)
		{
			// Destroys the opponent's downloaded texture before dropping the reference so it is
			// not left in memory.
			OtherUserPlayData.ResetPicture();
		}	

		OtherUserPlayData = null;
	}
	

	// 상대의 플레이 데이타 설정
	public void SetOtherUserPlayData(UserPlayData userPlayData)
	{
		// 기존 상대 데이타 Texture가 있으면 삭제한다
		if (OtherUserPlayData != null)
		{
			OtherUserPlayData.ResetPicture();
		}	

		OtherUserPlayData = userPlayData;
	}
}


// Local, Web랭킹에서 등록되어있는 유저의 데이타 (로컬에서는 별로 사용할 일이 없겠네)
[System.Serializable]
public class UserPlayData
{
	public string				UserID = "";
	public string				PlayerName = "";
	public Texture2D			PlayerPicture = null;
	public string				FacebookID = "";
	public string				ImageURL = "";

	public int					RankClass = 0;
	public int					Top100 = 0;
	public int					BestLeaguePoint = 0;
	public uint					PlayCountLeague = 0;
	public uint					WinCount = 0;

	public uint					KillCountTotal = 0;
	public uint					killCountHead = 0;
	public uint					FireCountTotal = 0;
	public uint					FireCountValid = 0;
	public uint					FireCountHead = 0;
	public int					AchievementCount = 0;

	public int					NextEpisode = 0; // 본인이 플레이 할 다음 에피소드 인덱스
	public int					NextStage = 0; // 본인이 플레이 할 다음 스테이지 인덱스

	public int					StarCount = 0;
	public int					Level = 0;
	public int					RuneSlot = 0;
	public string				FlagName = string.Empty;

	public float				AI_HitRate = 0.0f;
	public float				AI_SpecialShotRate_Head = 0.0f;
	public float				AI_SpecialShotRate_Arm = 0.0f;
	public float				AI_SpecialShotRate_Hand = 0.0f;
	public float				AI_SpecialShotRate_Thigh = 0.0f;
	public float				AI_SpecialShotRate_Leg = 0.0f;
	public float				easyRate = 0f;
	public float				easyTime = 0f;
	public float				easyHitRate;

	public AIRecordInLeague		airecordInLeague = new AIRecordInLeague();

	// 아이템 정보
	public int					Item0 = 0;
	public int					Item1 = 0;
	public int					Item2 = 0;


	// 플레이어 성능
	public Character			character;
	public Weapon				weapon;
	public Armor				armor;
	public Rune[]				runes;
	public PlayerBullet			bullet;



	
	public UserPlayData()
	{
	}

	/// <summary>
	/// TmpPlayerName, when not empty, replaces the name stored in the table.
	/// </summary>
	public UserPlayData(Hashtable Ht_Parent, string TmpPlayerName = "")
	{
		SetHashtable(Ht_Parent, TmpPlayerName);
	}

	public UserPlayData(string JSON, string TmpPlayerName = "")
	{
		// Decodes the JSON into a Hashtable and reuses the Hashtable path, so both constructors
		// share the same key rules.
		Hashtable Ht_Parent = Procurios.Public.JSON.JsonDecode(JSON) as Hashtable;
		SetHashtable(Ht_Parent, TmpPlayerName);
	}


	public void ResetPicture()
	{
		if (PlayerPicture != null)
		{
			// Texture2D is a Unity object, so it is freed explicitly rather than left to the
			// garbage collector.
			UnityEngine.Object.DestroyImmediate(PlayerPicture);
		}

		PlayerPicture = null;
	}


	public void SetRankClassToMine()
	{
		RankClass = GameData.user.RankClass.get();

		// 랭크 74(7등급 1성) 미만만 주변 등급에서의 적 구성을 하도록 합시다
		// 상/하 3개 등급의 적이 나오도록 한다
		if (RankClass < (int)RankClassType.Degree_7_Star_1)
		{
			// Random.Range with ints excludes the upper bound, so the shift is -3 to +2. It is
			// then clamped to 0..Degree_7_Star_1; for example, rank 1 shifted by -3 becomes -2 and
			// is clamped to 0. Ranks at or above Degree_7_Star_1 keep the user's exact rank.
			RankClass += Random.Range(-3, 3);
			if (RankClass < 0)
			{
				RankClass = 0;
			}
			else if (RankClass > (int)RankClassType.Degree_7_Star_1)
			{
				RankClass = (int)RankClassType.Degree_7_Star_1;
			}
		}	
	}

	/// <summary>
	/// Fills identity fields for a bot opponent. It is named "Player_" plus a random name, and
	/// FacebookID and ImageURL are "-" placeholders. The flag is only chosen when none is set yet:
	/// 10% of the time it stays empty, otherwise it is picked uniformly from the flag list.
	/// </summary>
	public void BeBotUserInfo()
	{
		UserID = "Bot";
		PlayerName = GameData.GetRndPlayerName ();
		PlayerName = Mng_Text.CombineString("Player_", this.PlayerName);

		SetRankClassToMine();

		FacebookID = "-";
		ImageURL = "-";
		if (string.IsNullOrEmpty(FlagName)) {
			if (Random.Range(0f, 1f) <= 0.1f) {
				FlagName = string.Empty;
			}
			else {
				string[] FlagList = Popup_Flags.GetFlagList();
				FlagName = FlagList[Random.Range(0, FlagList.Length)];
			}
		}
	}


	// 아바타의 능력치 셋팅
	public void BeBotUserAbilities()
	{
		// Starts from the recorded AI data for the current league map before randomizing the
		// equipment below.
		LoadMyRecord(Mng_Scenes.instance.playData.LeagueMapIndex.get());

		// Integer Random.Range excludes 3, so the character type is 0, 1 or 2.
		character.Type.set(Random.Range(0, 3));	// 캐릭터 셋팅
		// An even weapon or armor type has a 50% chance of moving to the next odd type; odd types
		// are left as they are.
		if (weapon.Type.get() % 2 == 0)
		{
			if (Random.Range(0f, 1f) <= 0.5f)
			{
				weapon.Type.Add(1);
			}
		}
		if (armor.Type.get() % 2 == 0)
		{
			if (Random.Range(0f, 1f) <= 0.5f)
			{
				armor.Type.Add(1);
			}
		}

		
		if (runes != null)
		{
			// 먼저 장착하지 않은걸로 초기화 한다
			for (int i = 0; i < runes.Length; i ++) {
				if (runes[i] != null) {
					runes[i].Type.set((int)RuneType.None);
				}
			}
			
			for (int i = 0; i < runes.Length; i ++) {
				if (runes[i] != null) {
					// Only slots with a class of 0 or more get a new random type; slots with a
					// negative class stay at None.
					if (0 <= runes[i].Class.get()) {
						int TmpRuneType = runes[i].Type.get();

						// 중복되지 않도록
						int LoopCount = 0;
						while(true) {
							// Draws a type from 0 to RuneType.Size - 1 and rejects it if any other
							// slot already holds it.
							TmpRuneType = Random.Range(0, (int)RuneType.Size);

							bool CanUse = true;
							for (int j = 0; j < runes.Length; j ++) {
								if (i != j) {
									if (runes[j].Type.get() == TmpRuneType) {
										// 중복이다
										CanUse = false;
										break;
									}
								}
							}



							if (CanUse) {
								break;
							}

							LoopCount ++;
							// After 30 rejected draws the slot falls back to None, so the loop
							// always ends.
							if (30 <= LoopCount) {
								TmpRuneType = (int)RuneType.None;
								break;
							}
						}

						runes[i].Type.set(TmpRuneType);
					}
				}
			}
		}

		// A bot with any bullet type above 0 gets a random type from 0 to CV.MaxCountOfBullets -
		// 1; type 0 stays as it is.
		if (this.bullet.Type.get() > 0) {
			this.bullet.Type.set(Random.Range(0, CV.MaxCountOfBullets));
		}
	}


	/// <summary>
	/// Does nothing when the league map has no AI record (negative index). Otherwise it copies that
	/// record and sets the AI rates from it when it holds at least 10 shots; with fewer, the
	/// player's overall fire record is used.
	/// </summary>
	public void LoadMyRecord(int LeagueMapIndex)
	{
		int AIIndex = GameData.GetIndexAIRecordInLeague(LeagueMapIndex);
		if (0 <= AIIndex) {
			airecordInLeague.Copy(GameData.airecordInLeagues[AIIndex]);
			if (10 <= airecordInLeague.RF.FireCount.get()) {
				SetAIRateByRecordFire(airecordInLeague.RF);
			}
			else {
				SetAIRateByRecordFire(GameData.record.RF_Total);
			}
		}
	}

	/// <summary>
	/// Hit rate is valid shots over all shots, and each body-part rate is that part's hits over
	/// valid shots; for example, 50 valid of 100 fired with 10 head hits gives 0.5 and 0.2.
	/// </summary>
	void SetAIRateByRecordFire(RecordFire TmpRF)
	{
		AI_HitRate = TmpRF.FireCountValid.get() / (float)TmpRF.FireCount.get();
		AI_SpecialShotRate_Head = TmpRF.FireCount_Head.get() / (float)TmpRF.FireCountValid.get();
		AI_SpecialShotRate_Arm = TmpRF.FireCount_Arm.get() / (float)TmpRF.FireCountValid.get();
		AI_SpecialShotRate_Hand = TmpRF.FireCount_Hand.get() / (float)TmpRF.FireCountValid.get();
		AI_SpecialShotRate_Thigh = TmpRF.FireCount_Thigh.get() / (float)TmpRF.FireCountValid.get();
		AI_SpecialShotRate_Leg = TmpRF.FireCount_Leg.get() / (float)TmpRF.FireCountValid.get();
	}



	// 플레이어 성능 가져오기
	public PlayerAbilities GetPlayerAbilities()
	{
		// Base values come from weapon and armor, bonuses go into the Option_ fields, and
		// everything is merged at the end. A negative type skips that part.
		PlayerAbilities ret = new PlayerAbilities();

		float TmpArmorHP = 0;
		float TmpCharacterWipe = 0;
		float TmpWeaponFireDeLayTime = 0;
		float TmpCritRate = 0;
		float TmpWeaponDamage = 0;
		float TmpSkillDamageRate = 0;
		float TmpCritDamageRate = 0;
		float TmpWeaponRebound = 0;
		float TmpWeaponStability = 0;
		float TmpWeaponZoom = 0;
		int   TmpBulletCount = 0;
		float TmpAvoidRate = 0;
		float TmpSkillGoldRate = 0;
		float TmpReloadTime = 0;
		float TmpTotalSkillDamageRate = 0;
		float TmpOptionValue_Wipe = 0;

		// 무기
		if (0 <= weapon.Type.get()) {
			AbilitiesData.SetWeaponAbilities(weapon.Type.get(), 
			                                 weapon.Level.get(), 
			                                 weapon.Ability_Point[0].get(), 
			                                 weapon.Ability_Point[1].get(), 
			                                 weapon.Ability_Point[2].get(), 
			                                 ref TmpWeaponDamage, 
			                                 ref TmpCritRate,
			                                 ref TmpCritDamageRate,
			                                 ref TmpWeaponFireDeLayTime,
			                                 ref TmpReloadTime,
			                                 ref TmpBulletCount,
			                                 ref TmpWeaponRebound,
			                                 ref TmpWeaponStability,
			                                 ref TmpWeaponZoom);

			ret.Damage += TmpWeaponDamage;
			ret.CriticalRate += TmpCritRate;
			ret.CriticalDamageRate += TmpCritDamageRate;
			ret.FireDelayTime += TmpWeaponFireDeLayTime;
			ret.ReloadTime += TmpReloadTime;
			ret.BulletCount += TmpBulletCount;
			ret.Rebound += TmpWeaponRebound;
			ret.Stability += TmpWeaponStability;
			ret.Zoom += TmpWeaponZoom;
		}

		// 갑옷
		if (0 <= armor.Type.get()) {
			AbilitiesData.SetArmorAbilities(armor.Type.get(), armor.Level.get(), ref TmpArmorHP, ref TmpAvoidRate);
			// On a fresh PlayerAbilities, Option_DecreaseHealth and Option_DecreaseAvoidRate are
			// still 0 here.
			ret.MaxHealth += TmpArmorHP - ret.Option_DecreaseHealth;
			ret.AvoidRate += TmpAvoidRate - ret.Option_DecreaseAvoidRate;
		}

		// 캐릭터
		if (0 <= character.Type.get()) {	
			AbilitiesData.SetCharacterAbilities(character.Type.get(), ref TmpCritRate, ref TmpReloadTime, ref TmpCharacterWipe, ref TmpBulletCount);
			ret.Option_CriticalRate += TmpCritRate;
			ret.Option_ReloadTime += TmpReloadTime;
			// The character's wipe value is kept aside and applied at the end as a percentage of
			// total health.
			TmpOptionValue_Wipe += TmpCharacterWipe;
			ret.Option_BulletCount += TmpBulletCount;
		}	

		// 룬
		if (runes != null) {
			if (0 < runes.Length) {
				for (int i = 0; i < runes.Length; i ++) {
					// Rune slots are not null-checked here, so every slot is expected to hold a
					// Rune object, as ResetRunes guarantees.
					if (runes[i].IsEquiped()) {
						AbilitiesData.SetRuneAbility(runes[i], 
													 ref TmpSkillDamageRate, 
													 ref TmpCritDamageRate, 
													 ref TmpReloadTime, 
													 ref TmpArmorHP, 
													 ref TmpAvoidRate,
													 ref TmpSkillGoldRate);

						TmpTotalSkillDamageRate += TmpSkillDamageRate;
						ret.Option_CriticalDamageRate += TmpCritDamageRate;
						ret.Option_ReloadTime += TmpReloadTime;
						ret.Option_MaxHealth += TmpArmorHP;
						ret.Option_AvoidRate += TmpAvoidRate;
						ret.Option_GoldRate += TmpSkillGoldRate;
					}
				}
			}			
		}

		// 전체의 피해량 계산
		if (0 < TmpTotalSkillDamageRate) {
			// Skill damage rates from runes are summed and applied once to the base damage; for
			// example, Damage 100 with rates 0.1 and 0.2 gives Option_Damage 30 and Damage 130.
			ret.Option_Damage = ret.Damage * TmpTotalSkillDamageRate;
			ret.Damage += ret.Option_Damage;
		}

		// 체력 연산
		if (0 < TmpOptionValue_Wipe) {
			// The wipe bonus is rounded up from total health including rune bonuses. For example,
			// MaxHealth 200, Option_MaxHealth 50 and wipe 0.1 give ceil(25) = 25, so
			// Option_MaxHealth becomes 75 and MaxHealth 275.
			float TmpCrachHP = ret.MaxHealth + ret.Option_MaxHealth;
			float TmpAddHP = Mathf.CeilToInt(TmpCrachHP * TmpOptionValue_Wipe);
			ret.Option_MaxHealth += TmpAddHP;
		}

		ret.MaxHealth += ret.Option_MaxHealth;
		// Fire delay, rebound and reload time are reduced by their options because lower is better
		// for them; the other stats are increased.
		ret.FireDelayTime -= ret.Option_FireDelayTime;
		ret.CriticalRate += ret.Option_CriticalRate;
		ret.CriticalDamageRate += ret.Option_CriticalDamageRate;
		ret.Rebound -= ret.Option_Rebound;
		ret.Stability += ret.Option_Stability;
		ret.Zoom += ret.Option_Zoom;
		ret.BulletCount += ret.Option_BulletCount;
		ret.AvoidRate += ret.Option_AvoidRate;
		ret.GoldRate += ret.Option_GoldRate;
		ret.ReloadTime -= ret.Option_ReloadTime;

		ret.BulletType = this.bullet.Type.get();

		return ret;
	}
	

	// 룬의 슬롯 초기화 - 착용하지 않은 것으로 처리
	public void ResetRunes()
	{
		// Always produces exactly three unequipped Rune objects, which SetHashtable then
		// overwrites slot by slot.
		runes = new Rune[3];
		for (int i = 0; i < runes.Length; i ++) {
			runes[i] = new Rune();
			runes[i].BeUnequip();
		}
	}

	// 해당 룬 타입의 스킬클래스 가져오기
	public void GetRuneSkillClass(int RuneType, ref int RuneClass, ref int RuneSlotIndex)
	{
		// Returns the class and slot index of the first equipped rune of the given type, or the
		// None values when no equipped rune matches.
		RuneClass = (int)SkillClassType.None;
		RuneSlotIndex = (int)RuneSlotType.None;
		if (runes != null) {
			for (int i = 0; i < runes.Length; i ++) {
				if (runes[i] != null) {
					if (runes[i].IsEquiped()) {
						if (RuneType == runes[i].Type.get()) {
							RuneClass = runes[i].Class.get();
							RuneSlotIndex = i;
							break;
						}
					}
				}			
			}
		}
	}
	

	public Hashtable GetHashtable()
	{
		Hashtable Ht_Parent = new Hashtable();
		Ht_Parent["UI"] = UserID;
		Ht_Parent["PN"] = PlayerName;
		Ht_Parent["FI"] = FacebookID;

		// =을 변환해주어서 특수문자 에러 방지 
		string ConvertingImageURL = this.ImageURL.Replace("=", "$$@#PWB#@$$");
		Ht_Parent["URL"] = ConvertingImageURL;


		Ht_Parent["FN"] = FlagName;
		Ht_Parent["RC"] = RankClass;
		Ht_Parent["T1"] = Top100;
		Ht_Parent["BLP"] = BestLeaguePoint;
		Ht_Parent["PL"] = PlayCountLeague;
		Ht_Parent["WC"] = WinCount;
		Ht_Parent["KT"] = KillCountTotal;
		Ht_Parent["KH"] = killCountHead;
		Ht_Parent["FT"] = FireCountTotal;
		Ht_Parent["FV"] = FireCountValid;
		Ht_Parent["FH"] = FireCountHead;
		Ht_Parent["AC"] = AchievementCount;
		Ht_Parent["NE"] = NextEpisode;
		Ht_Parent["NS"] = NextStage;
		Ht_Parent["SC"] = StarCount;
		Ht_Parent["LV"] = Level;
		Ht_Parent["RS"] = RuneSlot;
		// Rates are stored as invariant-culture strings with at most two decimals, so 0.456
		// becomes "0.46" and precision is lost on the round trip.
		Ht_Parent["HR"] = AI_HitRate.ToString("0.##", CultureInfo.InvariantCulture);
		Ht_Parent["SR_HD"] = AI_SpecialShotRate_Head.ToString("0.##", CultureInfo.InvariantCulture);
		Ht_Parent["SR_AR"] = AI_SpecialShotRate_Arm.ToString("0.##", CultureInfo.InvariantCulture);
		Ht_Parent["SR_HN"] = AI_SpecialShotRate_Hand.ToString("0.##", CultureInfo.InvariantCulture);
		Ht_Parent["SR_TH"] = AI_SpecialShotRate_Thigh.ToString("0.##", CultureInfo.InvariantCulture);
		Ht_Parent["SR_LG"] = AI_SpecialShotRate_Leg.ToString("0.##", CultureInfo.InvariantCulture);
		
		Ht_Parent["C"] = character.GetHashtable();
		Ht_Parent["W"] = weapon.GetHashtable(true);
		Ht_Parent["A"] = armor.GetHashtable();
		Ht_Parent["B"] = bullet.GetHashtable();
		for (int i = 0; i < runes.Length; i ++) {
			// Every rune slot is written under the key R plus its index, for example R0, R1 and
			// R2.
			Ht_Parent[Mng_Text.CombineString("R", i.ToString())] = runes[i].GetHashtable(true);
		}
		Ht_Parent["RL"] = airecordInLeague.GetHashtable();

		return Ht_Parent;
	}

	// Hashtable에서 불러오기
	void SetHashtable(Hashtable Ht_Parent, string TmpPlayerName = "")
	{
		// Every key read with ToString or a direct cast must be present; only URL, the rune keys
		// and RL are optional.
		UserID = Ht_Parent["UI"].ToString();
		PlayerName = Ht_Parent["PN"].ToString();
		if (string.IsNullOrEmpty(TmpPlayerName) == false) {
			PlayerName = TmpPlayerName;
		}
		FacebookID = Ht_Parent["FI"].ToString();
		if (Ht_Parent["URL"] != null) {
			ImageURL = Ht_Parent["URL"].ToString();
		}
		// =을 변환해주어서 특수문자 에러 방지
		ImageURL = this.ImageURL.Replace("$$@#PWB#@$$", "=");
		FlagName = Ht_Parent["FN"].ToString();
		RankClass = Convert.ToInt32(Ht_Parent["RC"]);
		Top100 = Convert.ToInt32(Ht_Parent["T1"]);
		BestLeaguePoint = Convert.ToInt32(Ht_Parent["BLP"]);
		PlayCountLeague = Convert.ToUInt32(Ht_Parent["PL"]);
		WinCount = Convert.ToUInt32(Ht_Parent["WC"]);
		KillCountTotal = Convert.ToUInt32(Ht_Parent["KT"]);
		killCountHead = Convert.ToUInt32(Ht_Parent["KH"]);
		FireCountTotal = Convert.ToUInt32(Ht_Parent["FT"]);
		FireCountValid = Convert.ToUInt32(Ht_Parent["FV"]);
		FireCountHead = Convert.ToUInt32(Ht_Parent["FH"]);
		AchievementCount = Convert.ToInt32(Ht_Parent["AC"]);
		NextEpisode = Convert.ToInt32(Ht_Parent["NE"]);
		NextStage = Convert.ToInt32(Ht_Parent["NS"]);
		StarCount = Convert.ToInt32(Ht_Parent["SC"]);
		Level = Convert.ToInt32(Ht_Parent["LV"]);
		RuneSlot = Convert.ToInt32(Ht_Parent["RS"]);

		// Parsed with the invariant culture to match how GetHashtable wrote the rates.
		AI_HitRate = (float)Convert.ToDouble(Ht_Parent["HR"], CultureInfo.InvariantCulture);
		AI_SpecialShotRate_Head = (float)Convert.ToDouble(Ht_Parent["SR_HD"], CultureInfo.InvariantCulture);
		AI_SpecialShotRate_Arm = (float)Convert.ToDouble(Ht_Parent["SR_AR"], CultureInfo.InvariantCulture);
		AI_SpecialShotRate_Hand = (float)Convert.ToDouble(Ht_Parent["SR_HN"], CultureInfo.InvariantCulture);
		AI_SpecialShotRate_Thigh = (float)Convert.ToDouble(Ht_Parent["SR_TH"], CultureInfo.InvariantCulture);
		AI_SpecialShotRate_Leg = (float)Convert.ToDouble(Ht_Parent["SR_LG"], CultureInfo.InvariantCulture);

		character = new Character((Hashtable)Ht_Parent["C"]);
		weapon = new Weapon((Hashtable)Ht_Parent["W"]);
		armor = new Armor((Hashtable)Ht_Parent["A"]);
		bullet = new PlayerBullet((Hashtable)Ht_Parent["B"]);
		// Runes are reset first so slots missing from the table stay unequipped; only slots 0
		// through RuneSlot are read.
		ResetRunes();
		for (int i = 0; i < this.RuneSlot + 1; i ++) {
			string StringRune = Mng_Text.CombineString("R", i.ToString());
			if (Ht_Parent[StringRune] != null) {
				runes[i] = new Rune((Hashtable)Ht_Parent[StringRune]);
			}
		}
		if (Ht_Parent["RL"] != null) {
			airecordInLeague = new AIRecordInLeague((Hashtable)Ht_Parent["RL"]);
		}
	}

	public string GetJSON()
	{
		Hashtable Ht_Parent = GetHashtable();
		// Serializes the same short-keyed table, so the result can be read back by the JSON
		// constructor.
		string JSON_Parent = Procurios.Public.JSON.JsonEncode(Ht_Parent);
		return JSON_Parent;
	}

}




/// <summary>
/// Ability totals for one player; the plain fields hold final values after GetPlayerAbilities
/// merges in the Option_ bonuses.
/// </summary>
public class PlayerAbilities
{
	public float				MaxHealth = 0;
	public float				FireDelayTime = 0;
	public float				CriticalRate = 0;
	public float				Damage = 0;
	public float				CriticalDamageRate = 0;
	public float				Rebound = 0;
	public float				Stability = 0;
	public float				Zoom = 0;
	public int					BulletCount = 0;
	public float				AvoidRate = 0;
	public float				GoldRate = 0;
	public float				ReloadTime = 0;


	public float				Option_MaxHealth = 0;
	public float				Option_FireDelayTime = 0;
	public float				Option_CriticalRate = 0;
	public float				Option_Damage = 0;
	public float				Option_CriticalDamageRate = 0;
	public float				Option_Rebound= 0;
	public float				Option_Stability = 0;
	public float				Option_Zoom = 0;	
	public int					Option_BulletCount = 0;
	public float				Option_AvoidRate = 0;
	public float				Option_GoldRate = 0;
	public float				Option_ReloadTime = 0;
	public float				Option_DecreaseHealth = 0;
	public float				Option_DecreaseAvoidRate = 0;
	public int					BulletType;


	public PlayerAbilities()
	{
	}

	public int GetBulletCount(int PlayerWeaponType)
	{
		// Only the Realistic weapon rate uses the weapon's magazine size; every other rate uses a
		// fixed 30.
		if (PlayerWeaponType == (int)PlayerWeaponRate.Realistic) {
			return BulletCount;
		}
		else {
			return 30;
		}
	}


	public float GetTotalDamage(float TotalSecond)
	{
		// 장전될 시간까지 계산한 초당 발사탄 - ex) 2 = 7발
		int FireCountInSecond = GetFireCountInSecond(TotalSecond);

		// 내 발사체의 데미지를 계산할 때는 판정 범위에서 0.9의 수치를 적용하는데 정확히 명중은 0.2의 수치로 명중할 수 있게 설정한다.
		float TmpValidFireCount = FireCountInSecond * ED_Library.PlayValidRate;

		// 발사체 중 정확히 명중하는 횟수
		float TmpCrashFireCount = TmpValidFireCount * ED_Library.HitRate_Penetrate;

		// 정확히 명중하는 횟수를 제외한 나머지 발사체
		float TmpArmoredFireCount = TmpValidFireCount - TmpCrashFireCount;

		// 정확히 명중한 발사체의 데미지
		float TmpCrashDamage = TmpCrashFireCount * CVPlay.GetDamageEnemyPart(PartOfBody.Head, this.Damage);

		//갑옷에 맞은 발사체 - 도탄 된것 포함
		float TmpPlayerArmoredDamage = TmpArmoredFireCount * CVPlay.GetDamageEnemyPart(PartOfBody.Body, this.Damage);
		
		//정확히 명중한 발사체 + 갑옷에 맞은 발사체
		float TmpFirstDamage = TmpCrashDamage + TmpPlayerArmoredDamage;
		
		//(정확히 명중 + 갑옷에 맞은 발사체) '크리티컬율 + (정확히 명중 + 갑옷에 맞은 발사체)　크리티컬율× 크리티컬확률
		float TmpPlayerDamage = TmpFirstDamage * this.CriticalRate * this.CriticalDamageRate + 
			                    TmpFirstDamage * (1f - this.CriticalRate);		// 크리티컬 함수 처리

		// Expected damage averages critical and normal hits. For example, first damage 100 with
		// CriticalRate 0.2 and CriticalDamageRate 2 gives 100·0.2·2 + 100·0.8 = 120.
		return TmpPlayerDamage;
	}


	// 장전이 필요한 사이클 시간
	public float GetCycleTime()
	{
		// Time to empty one magazine and reload it; for example, 0.1 s delay × 30 bullets + 2 s
		// reload = 5 s.
		return (FireDelayTime * BulletCount) + ReloadTime;
	}

	// 초당 발사탄 수 - 량 ex) 2초에 7발.. 1초에 3.5발 이면 INT로 Return 3 
	public int GetFireCountInSecond(float TotalSecond)
	{
		// 장전탄에 -> 초 단위로 장전될 시간까지 계산해서 어느정도 된다는 값
		float TmpRate = TotalSecond / GetCycleTime();

		// ex) 2초에 7탄  - 초당 발사탄
		int ret = Supporter.Truncate(TmpRate * BulletCount);
		// With a 5 s cycle and 30 bullets, TotalSecond 10 gives 2 cycles, so 60 shots; 1 s gives
		// 0.2 × 30 = 6.
		return ret;
	}
}
