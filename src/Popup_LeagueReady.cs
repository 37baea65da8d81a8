/*
 * Prepares a league match. On show it blocks escape and input, then builds the set of asset
 * bundles the match needs: the player characters, the weapons of the stage's weapon class and the
 * league map. If any bundle is still missing, the download UI is shown, and FixedUpdate calls
 * Ready once that UI goes inactive; otherwise Ready runs at once. Ready shows the player's preview
 * and requests a match after one second. RenewOtherPlayer stores the opponent, pads the wait to a
 * random 2 to 5 seconds, reveals the opponent with a lightning effect, and then StartGame charges
 * the entry fee and starts the scene. CanNotFindUser unlocks input and closes the popup.
 */
using System.Collections;
using UnityEngine;

public class Popup_LeagueReady : Popup_Parent
{
	public GameObject UI_LeagueReady;
	public GameObject UI_Download;

	public GameObject PT_LighteningEffect;
	public PreviewUser previewMy, previewOther;
	public UnityText UT_Message;
	public GameObject UI_Loading;
	public GameObject Btn_GoToMainMenu;
	/// <summary>
	/// Time.time when matching started; RenewOtherPlayerDelayTime holds the seconds from then until
	/// the opponent arrived.
	/// </summary>
	private float RenewOtherPlayerTime;
	private float RenewOtherPlayerDelayTime;

	public UI_DownloadAssetBundle DownloadAssetBundle;
	/// <summary>
	/// True while the download UI is running; FixedUpdate clears it after calling Ready, so Ready
	/// runs once per download.
	/// </summary>
	public bool OnDownload;


	protected override void ShowListener()
	{
		Init();
	}

	protected override void HideListener()
	{
		Mng_MainUI.instance.SetUITop(true);
		previewMy.Hide();
		previewOther.Hide();
	}

	public void Init()
	{
		Mng_MessageBox.instance.SetStateBlockEscape(true);
		UIManager.instance.LockInput();

		// The download UI is created once, parented to this popup and given the same layer as
		// UI_Download; later shows reuse it.
		if (DownloadAssetBundle == null)
		{
			DownloadAssetBundle = Manager_PrefabsInMain.instance.GetGameObjectWithInstantiate("UI_DownloadAssetBundle",
				UI_Download.transform.position).GetComponent<UI_DownloadAssetBundle>();
			DownloadAssetBundle.transform.parent = this.transform;
			Supporter.CopyLayer(UI_Download, DownloadAssetBundle.gameObject);
		}

		OnDownload = false;
		
		if (DownloadAssetBundle != null)
		{
			DownloadAssetBundle.Hide();
		}
		
		Manager_BackGround.instance.ShowBackGroundWithLight(new Vector3(0.0f, 0.0f, 0.0f), 1.0f);
		
		Mng_MainUI.instance.SetUITop(false);
		previewMy.Hide();
		previewOther.Hide();
		Btn_GoToMainMenu.SetActive(false);

		// True means the bundle check runs. If either GoToLeague tutorial step is active, the
		// check is skipped and Ready runs at once.
		bool bUseTutorial = true;
		if (Manager_Tutorial_Main.instance.CheckTutorial(TutorialType.GoToLeague, (int)Tutorial_GoToLeague.WaitOtherPlayer1stTime) == true ||
		    Manager_Tutorial_Main.instance.CheckTutorial(TutorialType.GoToLeague, (int)Tutorial_GoToLeague.GoToLeagueOnceMore) == true)
		{
			bUseTutorial = false;
			Manager_Tutorial_Main.instance.GetDialogueInPlay().Hide();
			Btn_GoToMainMenu.SetActive(false);
		}
		
		if (GameData.tutorial.GoToLeague.get() <= 0)
		{
			GameData.tutorial.ClearTutorial(TutorialType.GoToLeague);
			GameData.SaveGameData();
		}

		if (bUseTutorial == true)
		{
			AssetBundlePackageForDownload AssetBundlePackage = new AssetBundlePackageForDownload("leagueready", false, true);

			// Adds the bundles for characters 0 to 2 and for every weapon from 0 to 5 whose class
			// equals LeagueStage, then the map for LeagueMapIndex. Bundles already downloaded are
			// removed, and the rest are sized before the empty check.
			for (int i = 0; i < 3; ++i)
			{
				AssetBundlePackage.AddAssetBundle("playercharacter_" + i.ToString());
			}

			for (int i = 0; i < 6; ++i)
			{
				int WeaponClass = AbilitiesData.GetWeaponClass((EquipWeapon)i);

				if (WeaponClass == Mng_Scenes.instance.playData.LeagueStage.get())
				{
					AssetBundlePackage.AddAssetBundle("playerweapon_" + i.ToString());
				}
			}

			AssetBundlePackage.AddAssetBundle("map_league_" + Mng_Scenes.instance.playData.LeagueMapIndex.get().ToString());

			Manager_AssetBundle.instance.RemoveAlreadyDownloadedInAssetBundlePackage(AssetBundlePackage);
			Manager_AssetBundle.instance.SetSizeAssetBundlePackage(AssetBundlePackage);

			if (AssetBundlePackage.listAssetBundlesDownload.Count <= 0)
			{
				Ready();
			}
			else
			{
				UI_LeagueReady.SetActive(false);
				UI_Download.SetActive(true);
				
				OnDownload = true;
				
				if (DownloadAssetBundle != null)
				{
					DownloadAssetBundle.Init(AssetBundlePackage);
				}
			}
		}
		else
		{
			Ready();
		}
	}
	
	private void Ready()
	{
		UI_LeagueReady.SetActive(true);
		UI_Download.SetActive(false);
		
		RenewMyPlayer();
		
		UT_Message.gameObject.SetActive(false);
		UI_Loading.SetActive(true);
		
		PT_LighteningEffect.SetActive(false);
		
		StartCoroutine(MatchInCoroutine());
	}

	IEnumerator MatchInCoroutine()
	{
		RenewOtherPlayerTime = Time.time;

		yield return new WaitForSeconds(1.0f);
		GameServerManager.Instance.Match(Mng_Scenes.instance.playData.LeagueStage.get(),
			Mng_Scenes.instance.playData.LeagueMapIndex.get());
	}

	public void CanNotFindUser()
	{
		Mng_MessageBox.instance.SetStateBlockEscape(false);
		UIManager.instance.UnlockInput();

		Mng_MessageBox.instance.OK(Localization.instance.Get("MsgCanNotMatch"));
		Mng_PopupInLobby.instance.HidePopup();
	}

	private void RenewMyPlayer()
	{
		previewMy.Renew(Mng_Scenes.instance.playData.MyUserPlayData, true);
	}

	public void RenewOtherPlayer(UserPlayData userPlayData)
	{
		// The opponent data is stored before the timing, so StartGame can use it.
		Mng_Scenes.instance.playData.SetOtherUserPlayData(userPlayData);
		RenewOtherPlayerDelayTime = Time.time - RenewOtherPlayerTime;

		StartCoroutine(RenewOtherPlayerInCoroutine());
	}

	IEnumerator RenewOtherPlayerInCoroutine()
	{
		float MinTime = 2.0f;
		float MaxTime = 5.0f;

		// Example: if the opponent arrived 1.5 s after matching began and the random total is 3.0
		// s, it waits another 1.5 s. If the total is already used up, there is no wait.
		float DelayTime = Random.Range(MinTime, MaxTime) - RenewOtherPlayerDelayTime;

		if (DelayTime > 0.0f)
			yield return new WaitForSeconds(DelayTime);

		UT_Message.gameObject.SetActive(true);
		UI_Loading.SetActive(false);
		Btn_GoToMainMenu.SetActive(false);

		previewOther.Renew(Mng_Scenes.instance.playData.OtherUserPlayData, true);
		ShowLighteningEffect();

		// After the opponent is shown, the game starts following a further 1 to 2 seconds.
		yield return new WaitForSeconds(Random.Range(1.0f, 2.0f));
		{
			StartGame();
		}
	}

	private void StartGame()
	{
		Mng_MessageBox.instance.SetStateBlockEscape(false);
		UIManager.instance.UnlockInput();

		previewMy.previewCharacter.RemoveAll ();
		previewOther.previewCharacter.RemoveAll ();

		// The stage fee is subtracted, added to the loss record and then clamped at 0. Example: 30
		// points with a fee of 50 gives -20, which becomes 0, while the record still grows by 50.
		int LeaguePointEntryFee = CVLeague.GetLeagueStageEntryFee(Mng_Scenes.instance.playData.LeagueStage.get()); 
		GameData.user.LeaguePoint.Add(-LeaguePointEntryFee);
		GameData.record.League_LeaguePointLose.Add(LeaguePointEntryFee);

		if (GameData.user.LeaguePoint.get() < 0)
		{
			GameData.user.LeaguePoint.set(0);
		}

		// When the points fall below the stage-0 fee, the charge time is set to 15 minutes after
		// the current server time.
		if (GameData.user.LeaguePoint.get() < CVLeague.GetLeagueStageEntryFee(0))
		{
			GameData.user.LeaguePointChargingTime = GameServerManager.GetCurrentServerTime().AddMinutes(15);
		}

		Mng_Scenes.instance.StartGame(1);
	}
	
	void ShowLighteningEffect()
	{
		StartCoroutine(ShowLighteningEffectInCoroutine());
	}
	
	/// <summary>
	/// Plays the find-player sound and shows the lightning effect for 0.75 seconds.
	/// </summary>
	IEnumerator ShowLighteningEffectInCoroutine()
	{
		Mng_Audios.instance.PlayOneShotAudioInMain(AudioEffectInMain.FindPlayer, true);
		
		PT_LighteningEffect.SetActive(true);
		
		yield return new WaitForSeconds(0.75f);
		
		PT_LighteningEffect.SetActive(false);
	}
	
	/// <summary>
	/// The download is treated as finished as soon as the download UI is inactive in the hierarchy.
	/// </summary>
	void FixedUpdate()
	{
		if (OnDownload == true && 
			DownloadAssetBundle != null)
		{
			if (DownloadAssetBundle.gameObject.activeInHierarchy == false)
			{
				Ready();
				OnDownload = false;
			}
		}
	}
}
