/*
 * Persistent singleton component that sets up the app at startup and watches pause and resume.
 * Awake keeps it across scene loads, runs Init once (frame rate, screen sleep, a 1280-wide virtual
 * screen size and the stored graphic quality) and copies the saved player settings into Setting.
 * Other scripts reach it through instance, which creates it if none exists, and use its helpers
 * for blocking overlays, memory cleanup, same-frame tap checks and the market-specific client
 * version. While OnCalcPlayTime is set it counts play minutes, and OnApplicationPause compares
 * server time across a pause to end the session or pause play.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System;
using System.Diagnostics;

public class AManager : MonoBehaviour {
	public bool OnDebugMan = false;

	public BuildType buildType;
	public OSType osType;
	public MarketType marketType;
	public PublisherType publisherType;
	public float Version_Google;
	public float Version_Apple;
	public float Version_OneStore;

	public AssetBundlePlatform assetbundlePlatform;
	public AssetBundleServer assetbundleServer;

	/// <summary>
	/// Filled lazily by the instance getter and cleared on quit.
	/// </summary>
	private static AManager s_Instance = null;
	public static AManager instance 
	{
		get
		{
			if( s_Instance == null ) {			
				s_Instance = GameObject.FindObjectOfType(typeof(AManager)) as AManager;
				
				// No AManager in the scene, so one is built on a new GameObject; Init's Inited
				// guard makes this call harmless if Awake already ran it.
				if(s_Instance == null)
				{
					GameObject SingletonObject = new GameObject( "AManager" );
					s_Instance = SingletonObject.AddComponent(typeof(AManager)) as AManager;
					s_Instance.Init();
				}
			}
			return s_Instance;
		}
	}

	[HideInInspector]
	public float ScreenWidth;
	[HideInInspector]
	public float ScreenHeight;
	[HideInInspector]
	public float ScreenModifyRate;

	[HideInInspector]
	private bool Inited = false;
	public string SpecialAssetBundleFolderName;
	public SInt AssetBundleListVersion;
	public SBool IsPreVersion;
	/// <summary>
	/// Static and set in Init from marketType: true only for MarketType.OneStore.
	/// </summary>
	public static bool IsBlackBlood = false;

	/// <summary>
	/// Each stored state maps to on only when it equals 1, so any other stored value turns the
	/// setting off.
	/// </summary>
	void Awake() {
		DontDestroyOnLoad(this.gameObject);

		Init ();

		DetectCheatProcess ();

		if (PlayerPrefData.GetStateAudioBGM () == 1) {
			Setting.OnAudioBGM = true;
		} else {
			Setting.OnAudioBGM = false;
		}

		if (PlayerPrefData.GetStateAudioEffect () == 1) {
			Setting.OnAudioEffect = true;
		} else {
			Setting.OnAudioEffect = false;
		}

		if (PlayerPrefData.GetStateBlood () == 1) {
			Setting.OnBlood = true;
		} else {
			Setting.OnBlood = false;
		}

		if (PlayerPrefData.GetStateSaveDataFee () == 1) {
			Setting.OnSaveDataFee = true;
		} else {
			Setting.OnSaveDataFee = false;
		}

		if (PlayerPrefData.GetStateVibration () == 1) {
			Setting.OnVibration = true;
		} else {
			Setting.OnVibration = false;
		}
	}

	/// <summary>
	/// Drops the static reference so the getter does not return this object after quit.
	/// </summary>
	void OnApplicationQuit() {
		s_Instance = null;
	}

	/// <summary>
	/// Runs at most once per component, because both Awake and the instance getter call it.
	/// </summary>
	void Init(){
		if (Inited) {
			return;
		}
		Inited = true;

		if (marketType == MarketType.OneStore)
			IsBlackBlood = true;
		else
			IsBlackBlood = false;
		
		Application.targetFrameRate = 60;
		Screen.sleepTimeout = (int)SleepTimeout.NeverSleep;

		// Width is fixed at 1280 and height follows the device aspect. On 1920x1080 the aspect is
		// 0.5625, giving height 720 and ScreenModifyRate 1.
		Vector2 TmpVec2 = new Vector2 (1280, 720);
		ScreenWidth = TmpVec2.x;
		float TmpRate = (float)Screen.height / (float)Screen.width;

		ScreenHeight = ScreenWidth * TmpRate;

		float TmpRate2 = (TmpVec2.y / TmpVec2.x);
		// On a wider 2400x1080 screen, TmpRate is 0.45, height is 576 and the width branch gives a
		// rate of 1. On a taller 1024x768 screen, height is 960 and the rate is 960/720 ≈ 1.33.
		if (TmpRate2 == TmpRate) {
			ScreenModifyRate = ScreenHeight / TmpVec2.y;
		} else if (TmpRate2 > TmpRate) {  // 기준 배율보다 큰경우
			ScreenModifyRate = ScreenWidth / TmpVec2.x;
		} else { // 기준 배율보다 작은경우
			ScreenModifyRate = ScreenHeight / TmpVec2.y;
		}

		// -1 means no stored value: the default is quality level 1 with full-size textures, and it
		// is saved. A stored 0 picks level 0 with masterTextureLimit 1, so textures load at half
		// resolution.
		int GraphicQuality = PlayerPrefs.GetInt ("GraphicQuality", -1);
		if (GraphicQuality >= 0) {
			if (GraphicQuality == 0) {
				QualitySettings.SetQualityLevel (0);
				QualitySettings.masterTextureLimit = 1;
			} else {
				QualitySettings.SetQualityLevel (1);
				QualitySettings.masterTextureLimit = 0;
			}
		} else {
			QualitySettings.SetQualityLevel (1);
			QualitySettings.masterTextureLimit = 0;
			PlayerPrefs.SetInt ("GraphicQuality", 1);
		}

	}

	public bool DetectCheatProcess(){
		bool flag = false;
		return flag;
	}

	/// <summary>
	/// Instantiates the Block prefab as a child of Tf, tinted black with the given alpha, at local
	/// z 1 and on Tf's layer.
	/// </summary>
	public GameObject CreateBlock(Transform Tf, float Alpha){
		UIButton newUIButton = Instantiate(Resources.Load<UIButton>("Prefabs/Etc/Block"), Tf.position, Quaternion.identity) as UIButton ;

		if(newUIButton != null){
			newUIButton.SetColor (new Color (0, 0, 0, Alpha));

			newUIButton.transform.parent = Tf;
			newUIButton.transform.localScale = Vector3.one;
			newUIButton.transform.localPosition = new Vector3 (0, 0, 1);
			newUIButton.gameObject.layer = Tf.gameObject.layer;
		}

		return newUIButton.gameObject;
	}

	public void CleanMemory(){
		Resources.UnloadUnusedAssets();
		System.GC.Collect ();
	}

	private float EventTime = 0;

	/// <summary>
	/// Returns true when called again while Time.time is unchanged, as with two calls in one frame.
	/// Otherwise it records the time and returns false.
	/// </summary>
	public bool IsDoubleTap(){
		if (EventTime == Time.time) {
			
			return true;
		}
		EventTime = Time.time;

		return false;
	}

	public void OnLevelWasLoaded (int level) {
	}

	/// <summary>
	/// Market types without a case return 0.
	/// </summary>
	public float GetClientVersion(){
		float TmpVersion = 0;
		switch (marketType) {
		case MarketType.Google:
			TmpVersion = Version_Google;
			break;
		case MarketType.Apple:
			TmpVersion = Version_Apple;
			break;
		case MarketType.OneStore:
			TmpVersion = Version_OneStore;
			break;
		}

		return TmpVersion;
	}

	// 시간을 잼.
	public bool OnCalcPlayTime = false;
	float DeltaTimeForPlay = 0f;
	/// <summary>
	/// Inside FixedUpdate, Time.deltaTime is the fixed step. The leftover past 60 seconds is kept,
	/// so 61.5 seconds adds one minute and starts the next one at 1.5.
	/// </summary>
	void FixedUpdate () {
		if (!OnCalcPlayTime)
			return;
		
		DeltaTimeForPlay += Time.deltaTime;

		if (DeltaTimeForPlay >= 60f) {
			DeltaTimeForPlay -= 60f;

			GameData.user.PlayMinute++;
		}
	}

	/// <summary>
	/// Each pause or resume callback while this is positive uses up one count and is otherwise
	/// ignored.
	/// </summary>
	public int BlockExit = 0;
	private bool OnReserveOut = false;
	private DateTime OutTime;

	void OnApplicationPause(bool focusStatus) {
		if (BlockExit > 0) {
			BlockExit--;
			if (BlockExit <= 0) {
				BlockExit = 0;
			}
			return;
		}

		if (!GameData.game.OnLogin.get()) {
			return;
		}
		
		string TmpScene = SceneManager.GetActiveScene ().name;
		if (string.Equals (TmpScene, "0_CI") || string.Equals(TmpScene, "15_Movie_Intro")) {
			return;
		}

		// focusStatus true means the app is pausing and records OutTime. False means it is
		// resuming and measures the time spent away against OutTime.
		DateTime finalReferenceTime = GameServerManager.GetCurrentServerTime();
		if (!focusStatus) {
			if (OnReserveOut) {
				TimeSpan TmpTimeSpan = finalReferenceTime - OutTime;
				float MembershipForTheMinute = (float)TmpTimeSpan.TotalMinutes;
				// A negative span means server time moved backwards, and it is treated like a
				// pause of five minutes or more.
				if (MembershipForTheMinute >= 5 || MembershipForTheMinute < 0) {
					if (Mng_PopupInLobby.instance != null) {
						if (Mng_PopupInLobby.instance.popupWalletFreeCash != null) {
							if (Mng_PopupInLobby.instance.popupWalletFreeCash.gameObject.activeInHierarchy) {
								return;
							}
						}
					}

					Manager_Analytics.CustomEvent ("Time_Out_5Mintues");
					// Closes every open message box so that the timeout box is the only one left.
					while (true) {
						if (Mng_MessageBox.instance.listMessageBox.Count > 0) {
							Mng_MessageBox.instance.CloseMessageBox ();
						} else {
							break;
						}
					}

					MessageBox_OK TmpMessageBox_OK = Mng_MessageBox.instance.OK (Localization.instance.Get ("MsgAlertTimeOut"), this.gameObject, "GoToTitle");
					if (TmpMessageBox_OK != null) {
						TmpMessageBox_OK.AddIgnore ();
					}
					// The game stays frozen until the OK callback runs: GoToTitle kills the
					// process and GoToMainMenu resets the time scale.
					Time.timeScale = 0;
					return;
				} else {
					if (!DetectCheatProcess ()) {
						if (GameManager.instance != null && Mng_LoadingSceneToPlay.instance == null) {
							if (GameManager.gameState != GameState.End) {
								// In League play the game is not paused. Three seconds or more
								// away ends the match through a message that returns to the main
								// menu.
								if (Mng_Scenes.instance.playData.playType != PlayType.League) {
									if (!Mng_MessageBox.instance.IsThereAnyDialogueInPlay () && !Mng_MessageBox.instance.IsThereAnyTutoArrowForTouch ()) {
										GameManager.instance.PauseOn (true);
									}
								} else {
									if (TmpTimeSpan.TotalSeconds >= 3) {
										Manager_Analytics.CustomEvent ("Time_Out_League");
										while (true) {
											if (Mng_MessageBox.instance.listMessageBox.Count > 0) {
												Mng_MessageBox.instance.CloseMessageBox ();
											} else {
												break;
											}
										}

										MessageBox_OK tmpMessageBox = Mng_MessageBox.instance.OK (Localization.instance.Get ("MsgLongTimeDelayInLeague"), this.gameObject, "GoToMainMenu");
										if (tmpMessageBox != null) {
											tmpMessageBox.AddIgnore ();
										}
										Time.timeScale = 0;
									}

								}

							}
						} else {
							if (Mng_PopupInLobby.instance != null) {
								// This if has no braces, so the three-second check runs only while
								// the league-ready popup is active.
								if (Mng_PopupInLobby.instance.popupLeagueReady.gameObject.activeInHierarchy)
								if (TmpTimeSpan.TotalSeconds >= 3) {
									UIManager.instance.UnlockInput ();
									Mng_MessageBox.instance.SetStateBlockEscape (false);
									Mng_PopupInLobby.instance.HidePopup ();
									MessageBox_OK tmpMessageBox = Mng_MessageBox.instance.OK (Localization.instance.Get ("MsgLongTimeDelayInLeague"));
									if (tmpMessageBox != null) {
										tmpMessageBox.AddIgnore ();
									}
								}
							} else {
								if (Mng_LoadingSceneToPlay.instance != null) {
									if (Mng_Scenes.instance.playData.playType == PlayType.League) {
										if (TmpTimeSpan.TotalSeconds >= 3) {
											Mng_Scenes.instance.playData.OnReserveEscapeInLeague = true;
										}

									}
								}
							}
						}
					}
				}
			} 
			// The pause record is used up on every resume that reaches this point.
			OnReserveOut = false;
		} else {
			OutTime = finalReferenceTime;
			OnReserveOut = true;
		}
	}

	/// <summary>
	/// Named as the callback of the league timeout box, and puts the time scale back to 1 after it
	/// was set to 0.
	/// </summary>
	void GoToMainMenu(){
		Time.timeScale = 1f;
		if (GameManager.instance != null) {
			GameManager.instance.GoToMainMenu ();
		}
	}

	void GoToTitle(){
		instance.Quit ();
	}

	public void Quit(){
		Process.GetCurrentProcess ().Kill ();
	}
}
