/*
 * Runs the lobby's main screen: the top bar, login-dependent widgets, animated gold and cash
 * counters, the coin recharge timer, timed weapon upgrades and popups reserved for scene entry.
 * Start runs the entry sequence once per scene load: it clears leftover locks, imports server
 * login gifts, refreshes every widget, reopens the screen matching how the player arrived, then
 * handles any reserved popup and the event check. FixedUpdate re-derives the coin count from
 * server time and finishes expired weapon upgrades at most once per accumulated second. LastGold
 * and LastCash link the instant and animated wallet refreshes. The demand-spec dialog is armed by
 * ShowDemandSpec and drawn only when RenewDemandSpec supplies a position.
 */
using System.Collections;
using System;
using System.Collections.Generic;
using UnityEngine;

public class Mng_MainUI : MonoBehaviour
{
    /// <summary>
    /// Cached instance behind the lazy static accessor; it stays null until the first access finds
    /// an object in the scene.
    /// </summary>
    private static Mng_MainUI s_Instance = null;
    public static Mng_MainUI instance
    {
        get
        {
            // The scene search runs only while the cache is empty, so later accesses reuse the
            // found object; if none exists the accessor keeps returning null and searching again.
            if (s_Instance == null)
            {
                s_Instance = FindObjectOfType(typeof(Mng_MainUI)) as Mng_MainUI;
            }
            return s_Instance;
        }
    }

    void OnApplicationQuit()
    {
        // Drops the static reference when the application quits so the cache does not keep
        // pointing at this object.
        s_Instance = null;
    }






    public GameObject GO_Canvas0;

    public GameObject UI_Top;
    public GameObject UI_Bottom;

    public Mng_Lobby MngLobby;

    // Top
    public UnityText UT_PopupTitle;
    public UIButton Btn_Back;

    public UnityText UT_Gold;
    public UnityText UT_Cash;
    public GameObject GO_UserInfo;
    public UnityText UT_Level;
    public UIProgressBar Prg_Exp;

    /// <summary>
    /// Selects which coin pool the timer shows: 0 uses Coin and CoinChargingTime, any other value
    /// uses CoinLeague and CoinLeagueChargingTime.
    /// </summary>
    public SInt CoinType;
    public UI_CoinTimer UICoinTimer;

    /// <summary>
    /// Last gold and cash written by RenewWalletImmediately; RenewWalletInCoroutine starts its
    /// count-up from these values, so they must be updated after every snap.
    /// </summary>
    private int LastGold = 0;
    private int LastCash = 0;

    /// <summary>
    /// Objects shown while logged in; UI_LogOut holds their opposites. Null slots in either array
    /// are skipped.
    /// </summary>
    public GameObject[] UI_LogIn;
    public GameObject[] UI_LogOut;
    
    public PackedSprite PS_UserImage;

    [HideInInspector]
    public string currentstrTitleKey;

    [HideInInspector]
    public bool OnInitMainUI = false;

    public GameObject UI_EventCash;

    public GameObject UI_Facebook;
    public GameObject UI_FacebookLoginReward;
    public UnityText UT_FacebookLoginReward;

    /// <summary>
    /// Counts as logged in when either Facebook or Game Center reports a session, but OneStore
    /// always forces the logged-out layout. Google and Apple show the Facebook widget and a "+10"
    /// reward badge while RewardLoginFacebook is 0 or below; Tstore, Olleh, OneStore and unknown
    /// markets hide the widget.
    /// </summary>
    public void RenewFacebookUI()
    {
        // Log Out
        bool OnLogIn = false;

        // Log In
        if (Manager_Facebook.instance.IsLogIn() || Manager_GameCenter.Instance.IsLogIn())
        {
            OnLogIn = true;

            if (PS_UserImage != null)
            {
                // The user image is requested at size 128 before the OneStore override below, so a
                // logged-in OneStore user can still get the picture while the logged-in groups
                // stay hidden.
                RenderingEffect.instance.SetUserImage(PS_UserImage, Manager_Facebook.instance.ID.get(), GameData.user.imageURL(), GameData.equipstate.CharacterType.get(), 128, true);
            }
        }

        if (AManager.instance.marketType == MarketType.OneStore)
        {
            OnLogIn = false;
        }

        for (int i = 0; i < UI_LogIn.Length; i++)
        {
            if (UI_LogIn[i] != null)
            {
                UI_LogIn[i].SetActive(OnLogIn);
            }
        }

        for (int i = 0; i < UI_LogOut.Length; i++)
        {
            if (UI_LogOut[i] != null)
            {
                UI_LogOut[i].SetActive(!OnLogIn);
            }
        }

        switch (AManager.instance.marketType)
        {
            case MarketType.Google:
                {
                    if (UI_Facebook != null)
                    {
                        UI_Facebook.SetActive(true);
                    }

                    // The badge is hidden first and re-shown only when the reward has not been
                    // claimed, so a claimed reward (value above 0) leaves it off.
                    UI_FacebookLoginReward.SetActive(false);

                    if (GameData.user.RewardLoginFacebook.get() <= 0)
                    {
                        UI_FacebookLoginReward.SetActive(true);
                        UT_FacebookLoginReward.Text = Mng_Text.CombineString("+", 10.ToString());
                    }
                }
                break;
            case MarketType.Tstore:
                {
                    if (UI_Facebook != null)
                    {
                        UI_Facebook.SetActive(false);
                    }
                }
                break;
            case MarketType.Apple:
                {
                    if (UI_Facebook != null)
                    {
                        UI_Facebook.SetActive(true);
                    }

                    UI_FacebookLoginReward.SetActive(false);

                    if (GameData.user.RewardLoginFacebook.get() <= 0)
                    {
                        UI_FacebookLoginReward.SetActive(true);
                        UT_FacebookLoginReward.Text = Mng_Text.CombineString("+", 10.ToString());
                    }
                }
                break;
            case MarketType.Olleh:
                {
                    if (UI_Facebook != null)
                    {
                        UI_Facebook.SetActive(false);
                    }
                }
                break;
            // OneStore shares the default branch and hides the Facebook widget.
            case MarketType.OneStore:
            default:
                {
                    if (UI_Facebook != null)
                    {
                        UI_Facebook.SetActive(false);
                    }
                }
                break;
        }
    }

    public void SetUITop(bool TmpState)
    {
        // Top and bottom bars are always toggled together.
        UI_Top.SetActive(TmpState);
        UI_Bottom.SetActive(TmpState);
    }

    void Start()
    {
        // Escape blocking and the input lock counter are reset to zero so locks left by the
        // previous scene cannot freeze the lobby.
        Mng_MessageBox.instance.BlockEscape = 0;
        UIManager.instance.inputLockCount = 0;

        Manager_Tutorial_Main.instance.ResetTutorial();

        GameData.DailyReset();
        GameData.CheckMonthVIP();

        // Login gifts are imported before the widgets refresh, so the screens opened below already
        // see them.
        CheckGiftFromServer();

        Mng_Scenes.instance.playData.ResetOtherUserPlayData();

        // The effect-audio setting is saved and switched off while the widgets and popups below
        // are opened; the saved value is restored just before Start returns.
        bool OnOriginalAudioEffect = Setting.OnAudioEffect;
        Setting.OnAudioEffect = false;

        Mng_Scenes.instance.HideBlock();

        Mng_PopupInLobby.instance.Init();

        RenewFacebookUI();
        RenewUserInfo();
        RenewUICoin();
        RenewEventCashUI();

        if (Mng_Audios.instance != null)
        {
            Mng_Audios.instance.PlayBGM(BGMType.MainUI);
        }

        // Chooses the opening screen by how the scene was entered: Lobby shows the lobby,
        // SinglePlay reopens the stage map and stage info for the last episode and stage, and
        // MultiPlay opens leaderboard tab 0. Any other value opens nothing here.
        switch (Mng_Scenes.instance.mainsceneType)
        {
            case MainSceneType.Lobby:
                {
                    ShowLobby();
                }
                break;
            case MainSceneType.SinglePlay:
                {
                    Mng_PopupInLobby.instance.Show_PopupStageMap();
                    Mng_PopupInLobby.instance.Show_PopupStageInfo(Mng_Scenes.instance.LastPlay_PlayType, Mng_Scenes.instance.LastPlay_EpisodeIndex, Mng_Scenes.instance.LastPlay_StageIndex);

                    // For Training, RankEpisode and NewWeapon, the matching mode button is clicked
                    // programmatically so the player lands back on that mode's view; other play
                    // types stop at the stage info.
                    if (Mng_Scenes.instance.LastPlay_PlayType == PlayType.Training)
                    {
                        Mng_PopupInLobby.instance.popupStageInfo.Click_BtnTraining();
                    }
                    else if (Mng_Scenes.instance.LastPlay_PlayType == PlayType.RankEpisode)
                    {
                        Mng_PopupInLobby.instance.popupStageInfo.Click_BtnRankEpisode();
                    }
                    else if (Mng_Scenes.instance.LastPlay_PlayType == PlayType.NewWeapon)
                    {
                        Mng_PopupInLobby.instance.popupStageInfo.Click_BtnNewWeapon();
                    }
                }
                break;
            case MainSceneType.MultiPlay:
                {
                    Mng_PopupInLobby.instance.Show_PopupLeaderBoard(0);
                }
                break;
        }

        // Show ReserveUI
        if (Manager_Tutorial_Main.instance.tutorialType == TutorialType.Off)
        {
            if (Mng_Scenes.instance.ReserveUIIndex.get() > 0)
            {
                switch (Mng_Scenes.instance.ReserveUIIndex.get())
                {
                    case 1: // Characters
                        {
                            // Runs only when fewer than three characters are owned and rolls
                            // random types 0 to 2 until one is not owned. Example: owning types 0
                            // and 2, only a roll of 1 passes, so each try has a one-in-three
                            // chance.
                            if (GameData.characters.Count < 3)
                            {
                                int TmpCharacterType = 0;
                                int TmpCount = 0;

                                while (true)
                                {
                                    // The integer overload of Random.Range excludes its upper
                                    // bound, giving 0, 1 or 2.
                                    TmpCharacterType = UnityEngine.Random.Range(0, 3);
                                    bool EnoughRunes = true;

                                    for (int i = 0; i < GameData.characters.Count; i++)
                                    {
                                        if (TmpCharacterType == GameData.characters[i].Type.get())
                                        {
                                            // The flag ends true only when no owned character has
                                            // the rolled type; one match rejects the roll.
                                            EnoughRunes = false;
                                            break;
                                        }
                                    }

                                    if (EnoughRunes)
                                    {
                                        Mng_PopupInLobby.instance.Show_PopupCharacters(TmpCharacterType);
                                        break;
                                    }

                                    TmpCount++;

                                    // Caps the loop at 300 rolls so it cannot spin forever; if
                                    // every roll misses, no character popup opens.
                                    if (TmpCount >= 300)
                                    {
                                        break;
                                    }
                                }
                            }
                        }
                        break;
                    case 2: // Weapons
                        {
                            // Index 2 opens the market with argument 0 and index 3 with argument
                            // 1; indices 4 to 10 do nothing, and 100 opens the coin wallet popup.
                            Mng_PopupInLobby.instance.GoToMarketByDemandSpec(0);
                        }
                        break;
                    case 3: // CharacterItems
                        {
                            Mng_PopupInLobby.instance.GoToMarketByDemandSpec(1);
                        }
                        break;
                    case 4:
                        break;
                    case 5:
                        break;
                    case 6:
                        break;
                    case 7:
                        break;
                    case 8:
                        break;
                    case 9:
                        break;
                    case 10:
                        break;
                    case 100:
                        {
                            Mng_PopupInLobby.instance.Show_PopupWalletCoin();
                        }
                        break;
                }
            }

            // Cleared after handling so the reserved popup opens only once, even when the index
            // matched no case.
            Mng_Scenes.instance.ReserveUIIndex.set(0);

            bool TMP_ON = true;

            // Events are skipped only for a fresh player: NextEpisode at 0 or below, NextStage at
            // 3 or below and BossProfile at 0 or below. Example: episode 0, stage 2, BossProfile 0
            // skips the check; reaching stage 4 enables it.
            if (GameData.user.NextEpisode.get() <= 0 && GameData.user.NextStage.get() <= 3 && GameData.tutorial.BossProfile.get() <= 0)
            {
                TMP_ON = false;
            }

            if (TMP_ON)
            {
                // EventCheck
                CheckEvent();
            }
        }

        OnInitMainUI = true;
        Setting.OnAudioEffect = OnOriginalAudioEffect;

        if (Manager_AdMob.instance != null)
        {
            Manager_AdMob.instance.ShowInterstitial(false);
        }
    }

    /// <summary>
    /// Latch that lets the event coroutine start at most once per instance; nothing here resets it.
    /// </summary>
    private bool OnCheckEvent = false;

    public void CheckEvent()
    {
        if (OnCheckEvent)
        {
            return;
        }

        OnCheckEvent = true;
        StartCoroutine(CheckEventInCoroutine());
    }

    IEnumerator CheckEventInCoroutine()
    {
        // Runs the new-season check first, then polls every fixed step until the league result
        // popup is inactive, so the daily gift never opens on top of it.
        GameData.CheckNewSeason();

        while (true)
        {
            if (!Mng_PopupInLobby.instance.popupLeagueResult.gameObject.activeInHierarchy)
            {
                break;
            }

            yield return new WaitForFixedUpdate();
        }

        // Shows the daily gift only when its reward value is positive, then keeps the coroutine
        // alive until that popup closes; nothing follows the wait.
        if (GameData.eventdata.DailyGiftReward.get() > 0)
        {
            Mng_PopupInLobby.instance.Show_PopupDailyGift();

            while (true)
            {
                if (!Mng_PopupInLobby.instance.popupDailyGift.gameObject.activeInHierarchy)
                {
                    break;
                }

                yield return new WaitForFixedUpdate();
            }
        }
    }

    void CheckGiftFromServer()
    {
        // For each server login gift whose code is not yet recorded, every coupon entry is added
        // as a gift and the code is then recorded, so a code already seen in an earlier session is
        // not granted again.
        if (GameData.game.listLoginGift.Count > 0)
        {
            List<LoginGift> TmpListLoginGift = GameData.game.listLoginGift;

            if (TmpListLoginGift != null)
            {
                for (int i = 0; i < TmpListLoginGift.Count; i++)
                {
                    string TmpCode = TmpListLoginGift[i].Code.get();

                    if (!GameData.IsExistInGiftCode(TmpCode))
                    {
                        for (int j = 0; j < TmpListLoginGift[i].listCouponData.Count; j++)
                        {
                            // The coupon type is cast to GiftType and its count converted to int;
                            // the other arguments are fixed for every login gift.
                            GameData.AddGift((GiftType)TmpListLoginGift[i].listCouponData[j].Type.get(), Convert.ToInt32(TmpListLoginGift[i].listCouponData[j].Count.get()), 0, 30, string.Empty, false);
                        }

                        GameData.AddGiftCode(TmpCode);
                    }
                }

                // Saved once after the whole list, not per gift.
                GameData.SaveGameData();
            }
        }

        // The list is always cleared, even when nothing was granted, so the next scene entry does
        // not process it again.
        GameData.game.listLoginGift.Clear();
    }

    public void SetTitle(string strTitleKey)
    {
        // The title label gets the localized text while the raw key is kept.
        UT_PopupTitle.Text = Localization.instance.Get(strTitleKey);
        currentstrTitleKey = strTitleKey;
    }

    public void SetStateTopUI(bool IsLobby)
    {
        // The lobby shows the user info block; any other screen shows the title and back button
        // instead.
        GO_UserInfo.SetActive(IsLobby);
        UT_PopupTitle.gameObject.SetActive(!IsLobby);
        Btn_Back.gameObject.SetActive(!IsLobby);
    }

    // ------------------------------------------------------------
    public void ShowLobby()
    {
        SetStateTopUI(true);

        MngLobby.Show();

        // Other-user play data is reset again on every return to the lobby, not only in Start.
        Mng_Scenes.instance.playData.ResetOtherUserPlayData();
    }

    public void HideAllMainScenes()
    {
        SetStateTopUI(false);

        MngLobby.Hide();
    }

    public void RenewEventCashUI()
    {
        UI_EventCash.SetActive(false);

        // The bonus banner is visible only while CashBonusRate is above zero.
        if (GameData.game.CashBonusRate.get() > 0f)
        {
            UI_EventCash.SetActive(true);
        }
    }

    public void RenewUserInfo()
    {
        UT_Level.Text = Mng_Text.GetFormatOfLevel(GameData.user.Level.get(), 0);
        Prg_Exp.Value = GameData.user.GetExpRate();

        // Uses the instant wallet refresh, so level updates never animate the counters.
        RenewWalletImmediately();
    }

    public void RenewWallet()
    {
        StartCoroutine(RenewWalletInCoroutine());
    }

    /// <summary>
    /// Counts gold and cash from the last shown values to the current ones over 0.15 s. Example:
    /// LastGold 1000 and Gold 1300 give a speed of 2000 per second; a step with deltaTime 0.02 adds
    /// 40, showing 1,040.
    /// </summary>
    IEnumerator RenewWalletInCoroutine()
    {
        RenewUICoin();

        float LastTime = 0.15f;

        bool UpdateGold = false;
        float CurrentGold = LastGold;
        int TargetGold = GameData.user.Gold.get();
        float GoldSpeed = (TargetGold - CurrentGold) / LastTime;

        // A zero difference means that currency's label is not touched during the animation.
        if (GoldSpeed != 0f)
        {
            UpdateGold = true;
        }

        bool UpdateCash = false;
        float CurrentCash = LastCash;
        int TargetCash = GameData.user.Cash.get();
        float CashSpeed = (TargetCash - CurrentCash) / LastTime;

        if (CashSpeed != 0f)
        {
            UpdateCash = true;
        }

        // This local shadows UnityEngine.Time, which is why the frame delta is fully qualified
        // below.
        float Time = 0f;

        // Progress adds one frame delta per resumed step, not the real time spent in the 0.02 s
        // waits, so on screen the count runs longer than 0.15 s.
        while (Time < LastTime)
        {
            Time += UnityEngine.Time.deltaTime;

            if (UpdateGold)
            {
                CurrentGold += UnityEngine.Time.deltaTime * GoldSpeed;

                // Clamps any step that would pass the target in the direction of travel, so the
                // label never overshoots.
                if ((GoldSpeed < 0f && CurrentGold < TargetGold) || (GoldSpeed > 0f && CurrentGold > TargetGold))
                {
                    CurrentGold = TargetGold;
                }

                UT_Gold.Text = CurrentGold.ToString("N0");
            }

            if (UpdateCash)
            {
                CurrentCash += UnityEngine.Time.deltaTime * CashSpeed;

                if ((CashSpeed < 0f && CurrentCash < TargetCash) || (CashSpeed > 0f && CurrentCash > TargetCash))
                {
                    CurrentCash = TargetCash;
                }

                UT_Cash.Text = CurrentCash.ToString("N0");
            }

            yield return new WaitForSeconds(0.02f);
        }

        // The final snap writes the exact values and updates LastGold and LastCash for the next
        // animation.
        RenewWalletImmediately();
    }

    void RenewWalletImmediately()
    {
        LastGold = GameData.user.Gold.get();
        LastCash = GameData.user.Cash.get();

        UT_Gold.Text = LastGold.ToString("N0");
        UT_Cash.Text = LastCash.ToString("N0");

        RenewUICoin();
    }

    private void SetBackGround(string FileName)
    {
    }

    /// <summary>
    /// Starts at 1 so the first FixedUpdate refreshes the coins and checks upgrades at once.
    /// </summary>
    private float DeltaTime = 1f;

    private void FixedUpdate()
    {
        DeltaTime += UnityEngine.Time.deltaTime;

        // Resetting to 0 drops any time beyond the second, so the interval is at least one second
        // of fixed time.
        if (DeltaTime >= 1f)
        {
            DeltaTime = 0f;

            RenewUICoin();
            CheckTime();
        }
    }

    public void ChangeCoinType(int TmpCoinType)
    {
        // Changing the pool also switches the timer widget and redraws it at once.
        CoinType.set(TmpCoinType);

        UICoinTimer.ChangeCoinType(TmpCoinType);

        RenewUICoin();
    }

    /// <summary>
    /// Grants one coin per 10 minutes since the charging time. Above the maximum the label shows
    /// "+extra" and at the maximum "MAX". Below it, elapsed time either grants coins or becomes a
    /// countdown label.
    /// </summary>
    public void RenewUICoin()
    {
        // League Timer는 10분 고정
        int LeagueCoinTimer = 10;
        int MaxCount = GameData.user.GetMaxCountOfCoins(GameData.iapdata.GetTotalCount(), CoinType.get());

        int CurrentCount = 0;

        if (CoinType.get() == 0)
        {
            CurrentCount = GameData.user.Coin.get();
        }
        else
        {
            CurrentCount = GameData.user.CoinLeague.get();
        }
        
        string TmpString = string.Empty;

        if (CurrentCount > MaxCount)
        {
            TmpString = Mng_Text.CombineString("+", (CurrentCount - MaxCount).ToString("N0"));
        }
        else if (CurrentCount == MaxCount)
        {
            TmpString = "MAX";
        }
        else
        {
            DateTime TmpCurrentServerTime = GameServerManager.GetCurrentServerTime();
            TimeSpan TmpRemainTime;

            if (CoinType.get() == 0)
            {
                TmpRemainTime = TmpCurrentServerTime - GameData.user.CoinChargingTime;
            }
            else
            {
                TmpRemainTime = TmpCurrentServerTime - GameData.user.CoinLeagueChargingTime;
            }

            if (TmpRemainTime.TotalSeconds >= LeagueCoinTimer * 60)
            {
                // The cast applies to TotalMinutes before the integer division. Example: 25 min 30
                // s elapsed gives 2 coins, capped at the missing count, so holding 4 of 5 adds
                // only 1.
                int AddCount = (int)TmpRemainTime.TotalMinutes / LeagueCoinTimer;

                int RemainCount = MaxCount - CurrentCount;

                if (AddCount > RemainCount)
                {
                    AddCount = RemainCount;
                }

                // Moves the charging time back by the leftover seconds so partial progress is
                // kept. Example: 1530 s elapsed leaves 1530 % 600 = 330, so the new charging time
                // is now minus 330 s.
                int RemainSecond = (int)TmpRemainTime.TotalSeconds % (60 * LeagueCoinTimer);
                TmpCurrentServerTime = TmpCurrentServerTime.AddSeconds(-RemainSecond);

                GameData.AddCoin(AddCount, TmpCurrentServerTime, CoinType.get());
            }
            else
            {
                // The countdown is the remainder of the 10 minutes. Example: 3 min 20 s elapsed
                // shows 06:39.
                int TmpMinute = LeagueCoinTimer - 1 - TmpRemainTime.Minutes;
                int TmpSecond = 59 - TmpRemainTime.Seconds;

                if (TmpMinute >= 0 && TmpMinute < LeagueCoinTimer && TmpSecond < 60)
                {
                    TmpString = string.Format("{0:D2}:{1:D2}", TmpMinute, TmpSecond);
                }
                else
                {
                    // A negative elapsed time pushes the minute or second outside its range; the
                    // charging time is then reset to now without adding coins.
                    GameData.AddCoin(0, GameServerManager.GetCurrentServerTime(), CoinType.get());
                }
            }
        }

        // The count is read again after AddCoin, so coins granted this tick are displayed, with an
        // empty label string.
        int RenewCoin = 0;

        if (CoinType.get() == 0)
        {
            RenewCoin = GameData.user.Coin.get();
        }
        else
        {
            RenewCoin = GameData.user.CoinLeague.get();
        }

        UICoinTimer.Renew(RenewCoin, MaxCount, TmpString, CoinType.get());
    }

    public void CheckTime()
    {
        if (GameData.weapons.Count > 0)
        {
            for (int i = 0; i < GameData.weapons.Count; i++)
            {
                // Only weapons below level 18 with a non-empty end time are checked; an end time
                // at or before now completes the upgrade.
                if (GameData.weapons[i].Level.get() < 18)
                {
                    string TmpTimePoint = GameData.weapons[i].EndTimePoint.get();

                    if (!string.IsNullOrEmpty(TmpTimePoint))
                    {
                        // Current Server Time과 목표 날짜 차이값
                        TimeSpan TmpPoint = Supporter.GetRemainTime(TmpTimePoint);

                        if (TmpPoint.TotalSeconds <= 0)
                        {
                            GameData.weapons[i].CompleteUpgradeLevel();

                            // Each completed weapon is saved on its own before the notification,
                            // which reads the level after completion.
                            GameData.SaveGameData();

                            Manager_GameNotification.instance.AddNotificationWeaponUpgrade(GameData.weapons[i].Type.get(), Mng_Text.GetFormatOfLevel(GameData.weapons[i].Level.get(), 1).ToString());

                            ShowEffectWeaponUpgrade(i, 0);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Refreshes only popups showing the completed weapon. The upgrade popup also jumps to the new
    /// level when both the completion and the selection are upgrade type 0 and the level is below
    /// 17. The fire effect plays whenever the popup manager exists.
    /// </summary>
    private void ShowEffectWeaponUpgrade(int TmpIndex, int TmpUpgradeType)
    {
        if (Mng_PopupInLobby.instance != null)
        {
            if (Mng_PopupInLobby.instance.popupWeaponUpgrade.gameObject.activeInHierarchy)
            {
                if (GameData.weapons[TmpIndex].Type.get() == Mng_PopupInLobby.instance.popupWeaponUpgrade.SelectedWeaponType.get())
                {
                    Mng_PopupInLobby.instance.popupWeaponUpgrade.ReSelect();

                    if (TmpUpgradeType == 0 && Mng_PopupInLobby.instance.popupWeaponUpgrade.SelectedUpgradeType.get() == 0)
                    {
                        if (GameData.weapons[TmpIndex].Level.get() < 17)
                        {
                            Mng_PopupInLobby.instance.popupWeaponUpgrade.GoToTarget(GameData.weapons[TmpIndex].Level.get(), 0.5f);
                        }
                    }
                }
            }

            if (Mng_PopupInLobby.instance.popupWeapons.gameObject.activeInHierarchy)
            {
                if (GameData.weapons[TmpIndex].Type.get() == Mng_PopupInLobby.instance.popupWeapons.SelectedType.get())
                {
                    Mng_PopupInLobby.instance.popupWeapons.RenewAll(false);
                }
            }

            Mng_PopupInLobby.instance.Show_EffectFire(true);
        }
    }

    //-----------------------------------------------------------------------------------------------------------------//
    public void Click_PurchaseRuneSlot()
    {
        int TmpGoldNeeded = PriceData.GetPriceSlotRune();

        // Checks currency 0 before asking for confirmation. PurchaseRuneSlot is passed by name as
        // a string with this GameObject and has no direct caller here, so renaming it means
        // updating this string.
        if (Mng_PopupInLobby.instance.IsEnoughWallet(0, TmpGoldNeeded))
        {
            Mng_MessageBox.instance.Purchase(0, TmpGoldNeeded, this.gameObject, "PurchaseRuneSlot", -1);
        }
    }

    void PurchaseRuneSlot()
    {
        // The price is read again at confirmation rather than carried over from the click.
        int TmpGoldNeeded = PriceData.GetPriceSlotRune();

        GameData.ModifyWallet(0, -TmpGoldNeeded, true);

        GameData.user.RuneSlot.Add(1);

        GameData.SaveGameData();

        // Analytics and the server log both record the slot count after the increment.
        Manager_Analytics.CustomEvent("Purchase_RuneSlot", new TrackData[] { new TrackData("Type", GameData.user.RuneSlot.get()) });

        if (GameServerManager.Instance != null)
        {
            GameServerManager.Instance.Log("Log_Purchase_RuneSlot", new PostDataSet[] { new PostDataSet("Type", GameData.user.RuneSlot.get()) });
        }

        // Only popups that are currently open are refreshed to show the new slot.
        if (Mng_PopupInLobby.instance.popupEquipRunes.gameObject.activeInHierarchy)
        {
            Mng_PopupInLobby.instance.popupEquipRunes.RenewEquipedRunes();
        }

        if (Mng_PopupInLobby.instance.popupReadyToPlay.gameObject.activeInHierarchy)
        {
            Mng_PopupInLobby.instance.popupReadyToPlay.RenewPreview();
        }
    }

    public void ShowDemandSpec(int TmpDialogueIndex)
    {
        // Only arms the dialog and stores its index; nothing is drawn until RenewDemandSpec
        // supplies a position.
        DialogueIndex.set(TmpDialogueIndex);
        OnReserveShowDemandSpec.set(1);
    }

    /// <summary>
    /// Created on first use and reused after that; OnReserveShowDemandSpec holds 1 while armed and
    /// 0 after DestroyDemandSpec.
    /// </summary>
    private Dialogue_DemandSpec dialogueDemandSpec;
    private SInt OnReserveShowDemandSpec;
    private SInt DialogueIndex;

    public void RenewDemandSpec(Vector3 TmpPos)
    {
        if (OnReserveShowDemandSpec.get() > 0)
        {
            // The dialog is instantiated from the asset bundle only once, and only while armed.
            if (dialogueDemandSpec == null)
            {
                dialogueDemandSpec = Manager_AssetBundle.instance.GetGameObjectWithInstantiate("prefab_ui_messagebox_other", "Dialogue_DemandSpecSmall", Vector3.zero, Quaternion.identity).GetComponent<Dialogue_DemandSpec>();
            }

            if (dialogueDemandSpec != null)
            {
                // Each renew re-initializes the same instance at the new position with the stored
                // index.
                dialogueDemandSpec.Init(DialogueIndex.get(), TmpPos, false);
            }
        }
    }

    public void HideDemandSpec()
    {
        if (dialogueDemandSpec != null)
        {
            // Hiding leaves the reservation armed, so the next RenewDemandSpec shows the dialog
            // again.
            dialogueDemandSpec.gameObject.SetActive(false);
        }
    }

    public void DestroyDemandSpec()
    {
        // Disarms the reservation and asks the dialog to hide, but keeps the instance for reuse.
        OnReserveShowDemandSpec.set(0);

        if (dialogueDemandSpec != null)
        {
            dialogueDemandSpec.Hide();
        }
    }
}
