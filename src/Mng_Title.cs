/*
 * Drives the title scene from start-up to the first game scene. Start picks the credit objects,
 * loads saved data from PlayerPrefs, initializes the ad managers present and starts the server
 * check. OnSuccessLogin leads to the asset bundle list, an OK prompt when essential bundles are
 * missing, the download, and LoadInCoroutine. That coroutine fills the knob bar in stages while
 * text, records, level sheets and pools are prepared, waits for a touch, then opens the tutorial
 * or the main menu. PrgValue and OnCompleteFillPrg are shared between the fill coroutine and the
 * loops that wait on it.
 */
using UnityEngine;
using System.Collections;

public class Mng_Title : MonoBehaviour {

	public SimpleSprite	SS_Title;

	public UnityText	UT_Version;
	public UnityText	UT_Message;

	// Knob
	public GameObject	GO_Knob;

	public GameObject	GO_CI_Jalleza;
	public GameObject	GO_UI_Developer;

	float				PrgValue = 0f;
	bool OnCompleteFillPrg = false;



	// Start is called before the first frame update
	IEnumerator Start () {
        
        // The publisher type decides which of the two credit objects is visible; exactly one is
        // active.
        if(AManager.instance.publisherType == PublisherType.MELVIFEN)
        {
            GO_CI_Jalleza.SetActive(true);
            GO_UI_Developer.SetActive(false);
        }
        else
        {
            GO_CI_Jalleza.SetActive(false);
            GO_UI_Developer.SetActive(true);
        }

        // OnSuccessLoad is cleared here and set only after LoadGameData returns, so other code can
        // tell whether saved data has been read.
        GameData.OnSuccessLoad.set(false);

		Mng_Scenes.instance.HideBlock();

		RenderingEffect.instance.SetGameTitle(SS_Title);

		UT_Version.Text = Mng_Text.CombineString("Ver ", AManager.instance.GetClientVersion().ToString());

		ShowPrg(0f);
		// 本地文件中读去全局存储信息的数据
		string EncrytData = PlayerPrefs.GetString("GameData", string.Empty);
		GameData.LoadGameData(EncrytData);
		GameData.OnSuccessLoad.set(true);
		if(Manager_AdColony.instance != null)
		{
			Manager_AdColony.instance.Init();
		}
		if(Manager_AdMob.instance != null)
		{
			// 初始化admob广告插件
			Manager_AdMob.instance.Init();
			// 重置时间
			Manager_AdMob.instance.ResetTime();
		}
		if(Manager_AppLovin.instance != null)
		{
			Manager_AppLovin.instance.LoadRewardedInterstitial();
		}

		UT_Message.Text = Localization.instance.Get("ConnectToServerForLogin");
		GameServerManager.Instance.CheckServer();

		// Short pause before the main UI music starts.
		yield return new WaitForSeconds(0.25f);

		if(Mng_Audios.instance != null)
		{
			Mng_Audios.instance.PlayBGM(BGMType.MainUI, true, 0);
		}
	}

	// 重启app时登录成功的回调
	public void OnSuccessLogin()
	{
		AManager.instance.OnCalcPlayTime = true;
		GameData.game.OnLogin.set(true);

		// Firebase登录信息
		Manager_Analytics.SetUserInfo(GameData.user.UserID.get());

		// 清除过期通知
		Manager_Notification.instance.RenewNotification(true);

		// The bundle check starts only after the login flags, analytics user and notifications are
		// set.
		DownloadAssetBundleList();
	}

	// 下载AB列表
	public void DownloadAssetBundleList()
	{
		UT_Message.Text = Localization.instance.Get("CheckAddFileDownload");
		StartCoroutine(DownloadAssetBundleListInCoroutine());
	}

    /// <summary>
    /// ABP holds the essential bundles still to fetch. It is built by the list coroutine and read
    /// by the download coroutines, so DownloadAssetBundle must run only after the list step.
    /// </summary>
    AssetBundlePackageForDownload ABP; // 下载的AB包
    IEnumerator DownloadAssetBundleListInCoroutine()
    {
        if (Manager_AssetBundle.instance != null)
        {
            // 请求JSON中AB信息
            GameServerManager.Instance.GetAssetBundleListVersion();
            while (true)
            {
                // Polls each fixed step until the list version is non-negative, with no time
                // limit.
                if (AManager.instance.AssetBundleListVersion.get() >= 0)
                {
                    break;
                }

                yield return new WaitForFixedUpdate();
            }

            // 下载信息
            Manager_AssetBundle.instance.DownloadAssetBundleList();
            // 等待AB的下载
            while (true)
            {
                // Waits until at least one list entry has arrived.
                if (Manager_AssetBundle.instance.listAssetBundleListDatas.Count > 0)
                {
                    break;
                }

                yield return new WaitForFixedUpdate();
            }

            // 检查必需的文件，就是只检查一下是否下载
            ABP = new AssetBundlePackageForDownload("Essential", false, true);
            // Only entries flagged Essential are queued; the other bundles are not fetched in this
            // step.
            for (int i = 0; i < Manager_AssetBundle.instance.listAssetBundleListDatas.Count; ++i)
            {
                if (Manager_AssetBundle.instance.listAssetBundleListDatas[i].Essential)
                {
                    ABP.AddAssetBundle(Manager_AssetBundle.instance.listAssetBundleListDatas[i].AssetBundleName);
                }
            }

            //  将下载的文件看看哪些是已经下载的
            Manager_AssetBundle.instance.RemoveAlreadyDownloadedInAssetBundlePackage(ABP);
            // 设置AB包的文件大小
            Manager_AssetBundle.instance.SetSizeAssetBundlePackage(ABP);

            // If anything remains, the player sees the total size in MB with one decimal. This
            // object and the method name Click_BtnDown are passed to the message box as its OK
            // target. With nothing missing, loading starts at once.
            if (ABP.listAssetBundlesDownload.Count > 0)
            {
                Mng_Audios.instance.PlayOneShotAudioInMain(AudioEffectInMain.Click_BtnOn, true);
                string strMsg = Mng_Text.CombineString(Localization.instance.Get("QDownloadAssetbundle"), "\n\n", Supporter.GetMB(ABP.GetTotalFileSize()).ToString("N1"), "MB");
                Mng_MessageBox.instance.OK(strMsg, gameObject, "Click_BtnDown");
            }
            else
            {
                StartLoad();
            }
        }
    }

    void Click_BtnDown()
    {

        Mng_Audios.instance.PlayOneShotAudioInMain(AudioEffectInMain.Click_BtnOn, true);

        DownloadAssetBundle();
    }

    // 下载AB
    public void DownloadAssetBundle()
    {
        StartCoroutine(DownloadAssetBundleInCoroutine());
    }

    IEnumerator DownloadAssetBundleInCoroutine()
    {
        if (Manager_AssetBundle.instance != null)
        {
            // log ui AB下载
            StartCoroutine(ShowDownloadListInCoroutine(ABP));

            // The progress text coroutine runs alongside; this coroutine waits for the download to
            // finish before loading.
            yield return StartCoroutine(Manager_AssetBundle.instance.DownloadABPInCoroutine(ABP));
            
            StartLoad();
        }
    }

	void StartLoad()
	{
		StartCoroutine(LoadInCoroutine());
	}

    IEnumerator LoadInCoroutine()
    {
        if (Localization.instance != null)
        {
            // 读取lm文件
            Localization.instance.LoadTextAsset();
        }

        UT_Message.Text = Localization.instance.Get("OptimizePlayEnvironment");

        // 进度条随机填充 0.1f ~ 0.2f
        float TargetPrgRate = UnityEngine.Random.Range(0.1f, 0.2f);
        // The fill runs while records and level sheets are set up. The loop below waits for
        // OnCompleteFillPrg, which the fill clears when it starts and sets when it ends.
        StartCoroutine(FillPrgInCoroutine(TargetPrgRate, 0.5f));

        // 初始化记录文件
        Manager_CV.Init();
        Mng_Scenes.instance.LoadEnemyLevelSheetSet();

        while (true)
        {
            // 等待进度条完成
            if (OnCompleteFillPrg == true)
            {
                break;
            }

            yield return new WaitForFixedUpdate();
        }

        yield return new WaitForSeconds(0.25f);

        // OnUseInitialPooling is a local constant true, so the staged fills to 0.4–0.5 and then to
        // 1, plus the pool reset, always run.
        bool OnUseInitialPooling = true; // 池control
        if (OnUseInitialPooling == true)
        {
            // 进度条随机填充 0.4f ~ 0.5f
            TargetPrgRate = UnityEngine.Random.Range(0.4f, 0.5f);
            StartCoroutine(FillPrgInCoroutine(TargetPrgRate, 0.5f));
            while (true)
            {
                if (OnCompleteFillPrg == true)
                {
                    break;
                }

                yield return new WaitForFixedUpdate();
            }

            yield return new WaitForSeconds(0.25f);

            // The final stage fills from wherever the previous stage stopped up to 1, over 0.5 s.
            StartCoroutine(FillPrgInCoroutine(1f, 0.5f));
            while (true)
            {
                if (OnCompleteFillPrg == true)
                {
                    break;
                }

                yield return new WaitForFixedUpdate();
            }

            // 初始化池
            Mng_Pooling.instance.ReturnAll();
            yield return new WaitForSeconds(0.25f);
        }

        yield return new WaitForSeconds(0.5f);

        if (Manager_GameCenter.Instance != null)
        {
            // 登录gc
            Manager_GameCenter.Instance.LogIn();
        }

        // Every bundle in the ignore list except "prefab_ui_tutorial" is loaded now; a null list
        // skips this step.
        string[] IgnoreList = Manager_AssetBundle.instance.GetIgnoreList();
        if (IgnoreList != null)
        {
            for(int i = 0; i < IgnoreList.Length; ++i)
            {
                if (string.Equals(IgnoreList[i], "prefab_ui_tutorial") == false)
                {
                    Manager_AssetBundle.instance.LoadAssetBundle(IgnoreList[i]);
                }
            }
        }

        UT_Message.Text = Localization.instance.Get("Msg_Loading_Touch");
        // The blink repeats every 2 s until UT_Message becomes null.
        StartCoroutine(BlingTextInCoroutine(UT_Message, 2f));

        // 等待点击屏幕
        while (true)
        {
            // Only touch input ends this wait; Input.touchCount does not count mouse clicks.
            if (Input.touchCount > 0)
            {
                break;
            }

            yield return new WaitForFixedUpdate();
        }

        // 是育成教程
        bool GoToTutorial = false;
        // An AttackInTraining value of 0 or less sends the player into the training-center
        // tutorial through StartGame(0). Otherwise the main menu scene loads asynchronously.
        if (GameData.tutorial.AttackInTraining.get() <= 0)
        {
            GoToTutorial = true;
        }

		if(GoToTutorial == true)
		{
			Mng_Scenes.instance.playData.playType = PlayType.Training;
			Mng_Scenes.instance.playData.trainingType = TrainingType.TrainingCenter;
            Mng_Scenes.instance.StartGame(0);
		}
		else
		{
            Mng_Scenes.instance.LoadSceneAsync(SceneType.MainMenu);
        }    
    }

	/// <summary>
	/// Moves PrgValue linearly from its current value to TargetValue over AnimTime. From 0.15 to
	/// 0.45 in 0.5 s the speed is 0.6 per second. The loop stops on the first step at or past the
	/// target, then snaps to it exactly. If the target is not above the current value, the first
	/// check already passes. There is one completion flag, so the callers run one fill at a time.
	/// </summary>
	IEnumerator FillPrgInCoroutine(float TargetValue, float AnimTime)
	{
		OnCompleteFillPrg = false;

		float IncreasingValue = TargetValue - PrgValue; // 总生长
		float SpeedPrg = IncreasingValue / AnimTime; // 生长速度

		while (true) {
			PrgValue += SpeedPrg * Time.deltaTime;

			ShowPrg(PrgValue);

			if (PrgValue >= TargetValue) {
				break;
			}

			yield return new WaitForFixedUpdate ();
		}

		PrgValue = TargetValue;
		ShowPrg(PrgValue);

		OnCompleteFillPrg = true;
	}

	// 进度条
	void ShowPrg(float TmpValue)
	{
		// Maps 0..1 to a knob x position from -360 to 360, so 0.5 puts the knob at x 0; z stays at
		// -1.
		float PrgLength = 360f;
		Vector3 xyz = new Vector3 (Mathf.Lerp (-PrgLength, PrgLength, TmpValue), 0f, -1f);
		GO_Knob.transform.localPosition = xyz;
	}

	/// <summary>
	/// Each fixed step writes the current and total download size to the message. The loop ends
	/// once the package is null or its list is empty. The text is not updated while DownloadError
	/// is set or DownloadingIndex is out of range.
	/// </summary>
	IEnumerator ShowDownloadListInCoroutine (AssetBundlePackageForDownload ABP) {
		while (true) {
			bool Escape = true;

			if (ABP != null) {
				if (ABP.listAssetBundlesDownload.Count > 0) {
					Escape = false;

					// 是否可以得到下载 error 确认窗口
					if (ABP.DownloadError == false) {
						// 下载的Index是否合法
						if (ABP.DownloadingIndex >= 0 && ABP.DownloadingIndex < ABP.listAssetBundlesDownload.Count) {
							// 当前下载的AB的size
							long CurrentFileSize = ABP.GetCurrentFileSize ();
							// 所有文件的大小
							long TotalFileSize = ABP.GetTotalFileSize ();
							UT_Message.Text = Mng_Text.GetFormatDownloadProgress (CurrentFileSize, TotalFileSize);
						}
					}
				}
			}

			if (Escape == true) {
				break;
			}

			yield return new WaitForFixedUpdate ();
		}
	}

	//========================================================
	// UI亮晃晃
	public IEnumerator BlingTextInCoroutine(UnityText UT, float AnimTime)
	{
		// Alpha follows Sin(Rate·π), fading in and out once per AnimTime. Resetting DeltaTime
		// restarts the cycle, so the blink repeats until UT is null. It waits for the end of each
		// frame, not for fixed steps.
		if (UT != null) {
			Color TmpColor = new Color (1f, 1f, 1f, 0f);
			UT.Color = TmpColor;

			float DeltaTime = 0f;

			while (true) {
				if (UT != null) {
					DeltaTime += Time.deltaTime;
					float Rate = DeltaTime / AnimTime;
					if (Rate > 1f) {
						Rate = 1f;
					}

					TmpColor.a = Mathf.Sin (Rate * Mathf.PI);
					UT.Color = TmpColor;

					if (Rate >= 1f) {
						DeltaTime = 0f;
					}

					yield return new WaitForEndOfFrame ();
				} else {
					break;
				}
			}
		}
	}
}
