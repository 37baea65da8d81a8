/*
 * Runs the end-of-match result popup. Show hides and resets every panel, then picks the layout,
 * texts, tints and an optional rewarded-video offer from the play type and the win or loss. It
 * passes the same GameResult to ShowInCoroutine, which fades the popup in, sweeps line lights
 * across the record rows and counts values up through IncreaseNumberInCoroutine. Each mode then
 * gets its own step, such as star drops, league coin flights with a rank-class bar, or item
 * reveals. OnAnim refuses a second Show until the sequence ends, and CanClickBtn keeps the buttons
 * inert until then. ADType, ADValue and URL carry Show's choices to the later steps.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Advertisements;

/// <summary>
/// The serialized references below are assigned in the scene or prefab. Show dereferences most of
/// them without null checks, so an unassigned one throws before the animation coroutine is ever
/// started.
/// </summary>
public class Popup_Result : MonoBehaviour
{
    public GameObject UI_Popup;

    /// <summary>
    /// Full-screen blocker behind the popup. Show gives it a win or loss tint with zero alpha, and
    /// the first coroutine phase raises its alpha to 0.9.
    /// </summary>
    public UIButton Btn_Block;
    /// <summary>
    /// Parent of the rotating light rays. Show zeroes its scale, and the first coroutine phase
    /// grows it back to 1 while turning it 15 degrees.
    /// </summary>
    public GameObject LightParent;
    public PackedSprite PS_BackLight;

    public GameObject UI_FrameBG_Small;
    public GameObject UI_FrameBG_Big;
    public GameObject UI_Mission;
    public GameObject UI_Mission_Clear;
    public GameObject UI_Mission_Clear_Star;
    public GameObject UI_Mission_Clear_StarList;
    public GameObject UI_Mission_Fail;
    public GameObject UI_Training;
    public GameObject UI_RankEpisode;
    public GameObject UI_League;
    public GameObject UI_NewWeapon;

    public GameObject UI_StageIndex;
    public UnityText UT_StageIndex;

    public GameObject Btn_StarList;

    public GameObject UI_YouTube;

    public GameObject UI_Btns;
    public UIButton Btn_Retry;
    public UIButton Btn_GoToMain;
    public UnityText UT_BtnGoToMain;

    /// <summary>
    /// Sprites recoloured together at the end of Show: animation 0 on a win, animation 1 on a loss.
    /// </summary>
    public PackedSprite[] PS_Colors;

    /// <summary>
    /// Three line lights are swept over the record rows in order. Index 0 covers play time and hit
    /// rate, and only when the small frame is active. Index 1 covers remaining time and fire count.
    /// Index 2 covers kill and head-shot counts. All three indices are read, so three entries are
    /// needed.
    /// </summary>
    public PackedSprite[] PS_LineLight_Record;
    public PackedSprite PS_LineLight_Reward;
    public PackedSprite PS_LineLight_Item;

    public GameObject UI_Reward;
    public GameObject GO_RewardGoldIcon;
    public UI_Price UI_Price_RewardGold;
    public GameObject GO_RewardExpIcon;
    public UI_Price UI_Price_RewardExp;

    public Transform Tf_Items;
    public UnityText UT_NoItem;

    public UnityText UT_PlayTimeTitle;
    public UnityText UT_PlayTime;

    public UnityText UT_RemainTimeTitle;
    public UnityText UT_RemainTime;

    public UnityText UT_KillCountTitle;
    public UnityText UT_KillCount;

    public UnityText UT_HitRateTitle;
    public UnityText UT_HitRate;

    public UnityText UT_FireCountTotalTitle;
    public UnityText UT_FireCountTotal;

    public UnityText UT_ShotCountHeadTitle;
    public UnityText UT_ShotCountHead;

    public PackedSprite PS_TitleMissionResult;
    /// <summary>
    /// Star sprites are paired by index with PS_ShockWave. The star step reads both arrays up to
    /// StarCount entries, so each needs at least as many entries as the largest star count a
    /// mission can award.
    /// </summary>
    public PackedSprite[] PS_StarCount;
    public ParticleSystem[] PS_ShockWave;

    public UnityText UT_FailBy;

    public PackedSprite PS_TrainingResult;

    public UI_Price UT_ScoreTotal;
    public UI_Price UT_ScoreKill;
    public UI_Price UT_ScoreTime;

    public GameObject UI_Result_LeaguePoint;
    public GameObject UI_Result_RankClass;
    public PackedSprite PS_TitleLeagueResult;

    public PreviewUser previewMy;
    public PreviewUser previewOther;
    public PackedSprite Prefab_LeaguePoint;
    /// <summary>
    /// League coin flights, built in Show and advanced each frame in ShowInCoroutine. Each passes
    /// through AnimState 0 (waiting for its StartTime), 1 (flying) and 2 (landed and hidden).
    /// </summary>
    public List<CoinAnimation> listCoinAnimation = new List<CoinAnimation>();
    public GameObject UI_LeaguePoint;
    public PackedSprite PS_LeaguePoint;
    public UnityText UT_Prize;
    public GameObject GO_LeaguePointWeeklyIcon;
    public UI_Price UI_Price_LeaguePointWeekly;
    public GameObject GO_LeaguePointIcon;
    public UI_Price UI_Price_LeaguePoint;

    public UnityText UT_Result;
    public PackedSprite PS_Bling;
    public PackedSprite PS_RankClass;
    public UnityText UT_RankClass;
    public UnityText UT_RankClassExp;
    /// <summary>
    /// Every bar gets the same value. Index 0 is shown on a league win and index 1 on a loss, so at
    /// least two entries are required.
    /// </summary>
    public UIProgressBar[] Prg_RankClass;

    public GameObject UI_MaxCoinLeague;

    public PackedSprite PS_Image;
    public UnityText UT_Name;

    public PackedSprite PS_Class;
    public UnityText UT_Class;

    public GameObject UI_ADGetDoubleReward;
    public Transform Tf_HidePos_ADGetDoubleReward;
    public Transform Tf_ShowPos_ADGetDoubleReward;
    public UnityText UT_ADName;
    public UI_Price UI_Price_DoubleReward;

    /// <summary>
    /// CanClickBtn gates Retry, GoToMainMenu, the star list and the ad-video button; it stays false
    /// from Show until the last step of ShowInCoroutine. OnAnim is true over the same span and
    /// makes a repeated Show return early.
    /// </summary>
    public SBool CanClickBtn;
    public SBool OnAnim;

    /// <summary>
    /// Quest rows for the star list. Click_BtnStarList fills goal text for as many rows as the
    /// stage has quests, then sets values on indices 0, 1 and 2 directly.
    /// </summary>
    public QuestState[] QuestStates;

    public PackedSprite PS_Exp;

    /// <summary>
    /// Rewarded-video offer chosen in Show. ADType holds an ADRewardType value, or -1 for no offer,
    /// and ADValue holds the amount displayed. Both the automatic offer and its button require
    /// ADType &gt;= 0 and ADValue &gt; 0.
    /// </summary>
    public SInt ADType;
    public SInt ADValue;

    /// <summary>
    /// Show sets these to 2 and 0.33. Each league coin waits a random start between 0 and
    /// 2*(1-0.33) = 1.34 s, then flies for 2*0.33 = 0.66 s. The latest landing is therefore at 2 s,
    /// the same time that drives the prize countdown.
    /// </summary>
    public float CoinTotalAnimTime;
    public float FlyingAnimRate;

    /// <summary>
    /// Both flags are cleared before deactivating, so the next Show is not refused. Deactivating
    /// the object also stops its running coroutines, including the endless fail-label blink.
    /// </summary>
    public void Hide()
    {
        OnAnim.Set(false);
        CanClickBtn.Set(false);

        gameObject.SetActive(false);
    }

    /// <summary>
    /// Synchronous setup only; everything timed is handed to ShowInCoroutine at the end.
    /// </summary>
    public void Show(GameResult gameResult)
    {
        // The item video panel is hidden and the UI camera enabled before the OnAnim check. These
        // two steps therefore still happen when a repeated call is refused.
        HideADVideo();

        if (GameManager.instance != null)
        {
            GameManager.instance.CameraUIDefault.SetActive(true);
        }

        // A Show arriving while the sequence is still running is ignored. The flag is cleared at
        // the end of ShowInCoroutine or by Hide.
        if (OnAnim.Get() == true)
        {
            return;
        }
        OnAnim.Set(true);
        CanClickBtn.Set(false);

        CoinTotalAnimTime = 2f;
        FlyingAnimRate = 0.33f;

        // Starts with no offer; the play-type checks below may choose one.
        ADType.Set(-1);
        ADValue.Set(0);

        gameObject.SetActive(true);

        // Every mode-specific panel starts hidden, and the play-type switch turns on only the ones
        // its mode uses.
        UI_Mission.SetActive(false);

        UI_Mission_Clear.SetActive(false);
        UI_Mission_Clear_Star.SetActive(false);
        UI_Mission_Clear_StarList.SetActive(false);

        UI_Mission_Fail.SetActive(false);

        UI_StageIndex.SetActive(false);

        UI_Training.SetActive(false);

        UI_RankEpisode.SetActive(false);

        UI_League.SetActive(false);

        UI_NewWeapon.SetActive(false);

        UI_Btns.SetActive(false);

        UI_ADGetDoubleReward.SetActive(false);
        // Parks the ad panel at its hidden anchor, so the later iTween move slides it in from
        // there.
        UI_ADGetDoubleReward.transform.position = Tf_HidePos_ADGetDoubleReward.position;

        PS_TitleMissionResult.gameObject.SetActive(false);
        PS_TitleLeagueResult.gameObject.SetActive(false);

        UI_YouTube.SetActive(false);

        // Cleared on every Show, so the video button stays hidden unless a mission failure sets a
        // link below.
        URL = string.Empty;

        // IsWin drives the tint, title, music and back light. WinSound picks the Next label over
        // the main-menu label and is cleared on a mission loss and for training. IsBigFrame is
        // cleared only for league.
        bool IsWin = false;
        bool WinSound = true;
        bool IsBigFrame = true;

        // AD
        bool CanShowAD = true;
        // Players with NextEpisode <= 0 and NextStage <= 3 get no ad offer. The same test is
        // repeated in ShowInCoroutine before the offer is displayed.
        if (GameData.user.NextEpisode.Get() <= 0 && GameData.user.NextStage.Get() <= 3)
        {
            CanShowAD = false;
        }

        if (CanShowAD == true)
        {
            // Mission, training and new-weapon wins offer to double the default gold. A league
            // loss offers the entry fee back, using its absolute value. Any other combination
            // leaves ADType at -1.
            if (Mng_Scenes.instance.playData.playType == PlayType.Mission)
            {
                if (gameResult.IsWin.Get() == true)
                {
                    ADType.Set((int)ADRewardType.DoubleReward);
                    ADValue.Set(GameManager.instance.gameResult.RewardGoldDefault.Get());
                }
            }
            else if (Mng_Scenes.instance.playData.playType == PlayType.Training)
            {
                if (gameResult.IsWin.Get() == true)
                {
                    ADType.Set((int)ADRewardType.DoubleReward);
                    ADValue.Set(GameManager.instance.gameResult.RewardGoldDefault.Get());
                }
            }
            else if (Mng_Scenes.instance.playData.playType == PlayType.NewWeapon)
            {
                if (gameResult.IsWin.Get() == true)
                {
                    ADType.Set((int)ADRewardType.DoubleReward);
                    ADValue.Set(GameManager.instance.gameResult.RewardGoldDefault.Get());
                }
            }
            else if (Mng_Scenes.instance.playData.playType == PlayType.League)
            {
                if (gameResult.IsWin.Get() == false)
                {
                    ADType.Set((int)ADRewardType.LeaguePointReturn);
                    ADValue.Set(Mathf.Abs(Mng_Scenes.instance.playData.LeagueEntryFee.Get()));
                }
            }
        }

        // Reset to the default animation here; the league branch switches it to the league one.
        PS_Exp.PlayAnim((int)AnimationExp.Default);

        switch (Mng_Scenes.instance.playData.playType)
        {
            case PlayType.Mission:
                // Indices are zero-based, so episode 0 stage 2 is shown as 1-3.
                UT_StageIndex.Text = Mng_Text.CombineString((Mng_Scenes.instance.playData.EpisodeIndex.Get() + 1).ToString(), "-", (Mng_Scenes.instance.playData.StageIndex.Get() + 1).ToString());
                UI_StageIndex.SetActive(true);

                PS_TitleMissionResult.gameObject.SetActive(true);

                UI_Mission.SetActive(true);

                if (GameManager.instance.gameResult.IsWin.Get() == true)
                {
                    IsWin = true;

                    UI_Mission_Clear.SetActive(true);

                    UI_Mission_Clear_Star.SetActive(true);
                    // The star list button stays hidden until the sequence ends. It is then
                    // enabled only if the clear-star panel is still active.
                    Btn_StarList.SetActive(false);

                    // Stars start hidden and are dropped one by one in the mission step of the
                    // coroutine.
                    for (int i = 0; i < PS_StarCount.Length; ++i)
                    {
                        PS_StarCount[i].gameObject.SetActive(false);
                    }
                }
                else
                {
                    IsWin = false;
                    WinSound = false;

                    UI_Mission_Fail.SetActive(true);
                    string keyFailBy = string.Empty;
                    // Maps the agent that ended the game to the localization key for the failure
                    // reason.
                    switch (GameManager.instance.gameResult.Agent)
                    {
                        case AgentFinishGame.Player:
                            keyFailBy = "FailByPlayer";
                            break;
                        case AgentFinishGame.Timer:
                            keyFailBy = "FailByTimer";
                            break;
                        case AgentFinishGame.Researcher:
                            keyFailBy = "FailByResearcher";
                            break;
                        case AgentFinishGame.Bomber:
                            keyFailBy = "FailByBomber";
                            break;
                        case AgentFinishGame.BombObject:
                            keyFailBy = "FailByBombObject";
                            break;
                        case AgentFinishGame.MyTeamLeader:
                            keyFailBy = "FailByMyTeamLeader";
                            break;
                        case AgentFinishGame.SaveObject:
                            keyFailBy = "FailBySaveObject";
                            break;
                        case AgentFinishGame.WithSniper:
                            keyFailBy = "FailByWithSniper";
                            break;
                        case AgentFinishGame.Barrel:
                            keyFailBy = "FailByBarrel";
                            break;
                        case AgentFinishGame.RunAway:
                            keyFailBy = "FailByRunAway";
                            break;
                    }
                    UT_FailBy.Text = Localization.instance.Get(keyFailBy);
                    // Starts an endless red blink of the reason label; it only stops when the
                    // object is deactivated.
                    StartCoroutine(BlingLblInCoroutine(UT_FailBy, Color.red));

                    // This mission-failure path is the only place in Show that sets a link, and
                    // that link later enables the video button.
                    URL = YouTubeVideo.GetURL(Mng_Scenes.instance.playData.EpisodeIndex.Get(), Mng_Scenes.instance.playData.StageIndex.Get());
                }
                break;
            case PlayType.Training:
                // Training clears WinSound on both outcomes, so it uses the main-menu label.
                WinSound = false;

                PS_TitleMissionResult.gameObject.SetActive(true);

                if (GameManager.instance.gameResult.IsWin.Get() == true)
                {
                    IsWin = true;

                    UI_Training.SetActive(true);

                    // ResultClass picks the grade animation, checked against the sprite's
                    // animation count. The sprite is then hidden so the coroutine can zoom it in
                    // from scale 7.
                    int PSIndex = gameResult.ResultClass.Get();

                    if (PSIndex >= 0 && PSIndex < PS_TrainingResult.animations.Length)
                    {
                        PS_TrainingResult.PlayAnim(PSIndex);
                    }
                    PS_TrainingResult.gameObject.SetActive(false);
                }
                else
                {
                    IsWin = false;

                    UI_Mission_Fail.SetActive(true);
                    // A training loss reports the timer as the reason, whatever ended the game.
                    UT_FailBy.Text = Localization.instance.Get("FailByTimer");
                    StartCoroutine(BlingLblInCoroutine(UT_FailBy, Color.red));
                }
                break;
            case PlayType.RankEpisode:
                PS_TitleMissionResult.gameObject.SetActive(false);

                IsWin = true;

                UI_RankEpisode.SetActive(true);

                // Score texts start at zero and count up in the RankEpisode step of the coroutine.
                UT_ScoreTotal.Text = "0";
                UT_ScoreKill.Text = "0";
                UT_ScoreTime.Text = "0";

                // Retry is not offered for this mode.
                Btn_Retry.gameObject.SetActive(false);
                break;
            case PlayType.League:
                // League shows the league-point panel first. The reward panel is swapped in after
                // the prize animation and bling.
                UI_Reward.SetActive(false);
                UI_LeaguePoint.SetActive(true);

                UI_Result_LeaguePoint.SetActive(true);
                UI_Result_RankClass.SetActive(false);

                UI_MaxCoinLeague.SetActive(false);

                PS_Exp.PlayAnim((int)AnimationExp.League);

                IsBigFrame = false;

                UI_League.SetActive(true);

                PS_TitleLeagueResult.gameObject.SetActive(true);

                // N0 formats with group separators and no decimals, for example 12500 as 12,500
                // under an English culture.
                UT_Prize.Text = Mng_Scenes.instance.playData.LeaguePrize.Get().ToString("N0");

                UI_Price_LeaguePointWeekly.Text = gameResult.CurrentLeaguePointWeekly.Get().ToString("N0");
                UI_Price_LeaguePoint.Text = gameResult.CurrentLeaguePoint.Get().ToString("N0");

                if (GameManager.instance.gameResult.IsWin.Get() == true)
                {
                    IsWin = true;
                    // The +prize or -fee text is built now but kept hidden at zero alpha; it fades
                    // in after the coin animation.
                    UT_Result.Text = Mng_Text.CombineString("+", Mng_Scenes.instance.playData.LeaguePrize.Get().ToString("N0"));
                }
                else
                {
                    IsWin = false;
                    UT_Result.Text = Mng_Text.CombineString("-", Mng_Scenes.instance.playData.LeagueEntryFee.Get().ToString("N0"));
                }
                UT_Result.gameObject.SetActive(false);
                UT_Result.Color = new Color(1f, 1f, 1f, 0f);

                previewMy.Renew(Mng_Scenes.instance.playData.MyUserPlayData, true);
                previewOther.Renew(Mng_Scenes.instance.playData.OtherUserPlayData, true);

                Color TmpColorAnim = Color.white;

                // One coin per prize point, capped at 100. The outer loop below spawns that set
                // twice, giving at most 200 coins.
                int CoinCount = Mng_Scenes.instance.playData.LeaguePrize.Get();
                if (CoinCount >= 100)
                {
                    CoinCount = 100;
                }

                Vector3 StartPosAnim;
                // Coins start around a portrait: the player's own on a win, the opponent's on a
                // loss.
                if (IsWin == true)
                {
                    StartPosAnim = previewMy.PS_Image.transform.position;
                }
                else
                {
                    StartPosAnim = previewOther.PS_Image.transform.position;
                }

                for (int i = 0; i < 2; ++i) 
                {
                    TmpColorAnim = Color.white;
                    TmpColorAnim.a = 0f;

                    // Coins sit 5 units nearer the camera than the league-point icon, and the
                    // start point is moved to the same depth.
                    Vector3 EndPos = PS_LeaguePoint.transform.position;
                    EndPos.z = EndPos.z - 5f;

                    StartPosAnim.z = EndPos.z;

                    for (int j = 0; j < CoinCount; ++ j)
                    {
                        Vector3 TmpEndPos = EndPos;

                        // Scatters each coin's start within a 75-unit radius of the portrait.
                        Vector3 TmpStartPos = StartPosAnim + (Vector3)(Random.insideUnitCircle * 75f);

                        // Each coin is spawned at the end point, fully transparent and randomly
                        // rotated, and parented to the popup. Its CoinAnimation gets a random
                        // delay in [0, CoinTotalAnimTime*(1-FlyingAnimRate)].
                        PackedSprite TmpPrefab = Instantiate(Prefab_LeaguePoint, TmpEndPos, Quaternion.identity);
                        if (TmpPrefab != null)
                        {
                            TmpPrefab.Color = TmpColorAnim;
                            TmpPrefab.transform.parent = this.transform;
                            TmpPrefab.transform.eulerAngles = new Vector3(0f, 0f, Random.Range(0f, 360f));

                            CoinAnimation tmpData = new CoinAnimation(TmpPrefab, CoinTotalAnimTime * Random.Range(0f, 1f - FlyingAnimRate), TmpEndPos, TmpStartPos);
                            listCoinAnimation.Add(tmpData);
                        }
                    }
                }

                PS_Bling.gameObject.SetActive(false);

                // Shows the current rank class now. The coroutine switches it to NextRankClass if
                // the bar crosses a level.
                RenderingEffect.instance.SetImageRankClass(PS_RankClass, UT_RankClass, gameResult.CurrentRankClass.Get(), 0);
                // Text reads exp / exp-to-next (percent). For example, 300, 1000 and a rate of 0.3
                // give 300/1,000 (30%).
                UT_RankClassExp.Text = Mng_Text.CombineString(gameResult.CurrentRankClassExp.Get().ToString("N0"), "/", gameResult.CurrentRankClassExpUp.Get().ToString("N0"),
                    " (", (gameResult.CurrentRankClassRate.Get() * 100f).ToString("N0"), "%", ")");

                // All bars are hidden and set to the current rate before one is picked by the
                // result.
                for (int i = 0; i < Prg_RankClass.Length; ++i)
                {
                    Prg_RankClass[i].gameObject.SetActive(false);
                    Prg_RankClass[i].Value = gameResult.CurrentRankClassRate.Get();
                }

                if (GameManager.instance.gameResult.IsWin.Get() == true)
                {
                    IsWin = true;
                    Prg_RankClass[0].gameObject.SetActive(true);
                }
                else
                {
                    IsWin = false;
                    Prg_RankClass[1].gameObject.SetActive(true);
                }

                Btn_Retry.gameObject.SetActive(false);
                break;
            case PlayType.NewWeapon:
                IsWin = true;

                UI_NewWeapon.SetActive(true);

                // ClassX2 is weaponType halved with integer division, so types 4 and 5 both give
                // 2.
                int weaponType = Mng_Scenes.instance.playData.MyUserPlayData.weapon.Type.Get();

                if (RenderingEffect.instance != null)
                {
                    RenderingEffect.instance.SetImageWeapon(PS_Image, weaponType);

                    int ClassX2 = weaponType / 2;
                    RenderingEffect.instance.SetClass(PS_Class, UT_Class, ClassX2);
                }
                UT_Name.Text = Localization.instance.Get(Mng_Text.CombineString("WeaponName", weaponType.ToString()));

                Btn_Retry.gameObject.SetActive(false);
                break;
        }

        // The frame choice and the reward panel's height follow IsBigFrame: 117.5 when it is set,
        // 87.5 for league.
        if (IsBigFrame == true)
        {
            UI_Reward.transform.localPosition = new Vector3(0f, 117.5f, 0f);

            UI_FrameBG_Big.SetActive(false);
            UI_FrameBG_Small.SetActive(true);
        }
        else
        {
            UI_Reward.transform.localPosition = new Vector3(0f, 87.5f, 0f);

            UI_FrameBG_Small.SetActive(false);
            UI_FrameBG_Big.SetActive(true);
        }

        // Aligns the league-point panel vertically with the reward panel just placed, keeping its
        // own x and z.
        Vector3 PosLeaguePoint = UI_LeaguePoint.transform.position;
        PosLeaguePoint.y = UI_Reward.transform.position.y;

        UI_LeaguePoint.transform.position = PosLeaguePoint;

        // Lights start at a random angle and zero scale; the coroutine's first phase scales them
        // up.
        LightParent.transform.localEulerAngles = new Vector3(0f, 0f, Random.Range(0f, 360f));
        LightParent.transform.localScale = Vector3.zero;
        // The back light starts transparent; the first phase raises its alpha from 0.1 to 0.6.
        RenderingEffect.instance.SetAlpha(PS_BackLight, 0f);
        if (IsWin == true)
        {
            PS_BackLight.PlayAnim((int)AnimationBackLight.Win);
        }
        else
        {
            PS_BackLight.PlayAnim((int)AnimationBackLight.Lose);
        }

        Color TmpColor = new Color(0f, 0f, 0f, 0f);
        if (IsWin == true)
        {
            TmpColor = Supporter.GetColorFromInteger(0, 15, 15, 0);
        }
        else
        {
            TmpColor = Supporter.GetColorFromInteger(15, 0, 0, 0);
        }
        // The blocker gets a win or loss tint here, and its alpha is animated in the first
        // coroutine phase.
        Btn_Block.Color = TmpColor;

        if (WinSound == true)
        {
            UT_BtnGoToMain.Text = Localization.instance.Get("Btn_Next");
        }
        else
        {
            UT_BtnGoToMain.Text = Localization.instance.Get("Btn_GoToMainMenu");
        }

        // Each title plays its win or lose animation only if its branch above activated it.
        if (PS_TitleMissionResult.gameObject.activeInHierarchy == true)
        {
            if (IsWin == true)
            {
                PS_TitleMissionResult.PlayAnim((int)AnimationMissionResult.Win);
            }
            else
            {
                PS_TitleMissionResult.PlayAnim((int)AnimationMissionResult.Lose);
            }
        }

        if (PS_TitleLeagueResult.gameObject.activeInHierarchy == true)
        {
            if (IsWin == true)
            {
                PS_TitleLeagueResult.PlayAnim((int)AnimationLeagueResult.Win);
            }
            else
            {
                PS_TitleLeagueResult.PlayAnim((int)AnimationLeagueResult.Lose);
            }
        }

        // Clear or fail music starts here, before the popup begins to appear.
        if (Mng_Audios.instance != null)
        {
            if (IsWin == true)
            {
                Mng_Audios.instance.PlayOneShotAudioInPlay("BGM_Clear", true);
            }
            else
            {
                Mng_Audios.instance.PlayOneShotAudioInPlay("BGM_Fail", true);
            }
        }

        if (PS_Colors != null)
        {
            if (IsWin == true)
            {
                for (int i = 0; i < PS_Colors.Length; ++i)
                {
                    PS_Colors[i].PlayAnim(0);
                }
            }
            else
            {
                for (int i = 0; i < PS_Colors.Length; ++i)
                {
                    PS_Colors[i].PlayAnim(1);
                }
            }
        }

        // Lights get their win or lose animation and are then hidden. ShowLineLightInCoroutine
        // activates each one only for the length of its sweep.
        if (PS_LineLight_Record != null)
        {
            TmpColor = new Color(1f, 1f, 1f, 0f);

            if (IsWin == true)
            {
                for (int i = 0; i < PS_LineLight_Record.Length; ++i)
                {
                    PS_LineLight_Record[i].PlayAnim((int)AnimationLineLight.Win);
                }
                PS_LineLight_Reward.PlayAnim((int)AnimationLineLight.Win);
                PS_LineLight_Item.PlayAnim((int)AnimationLineLight.Win);
            }
            else
            {
                for (int i = 0; i < PS_LineLight_Record.Length; ++i)
                {
                    PS_LineLight_Record[i].PlayAnim((int)AnimationLineLight.Lose);
                }
                PS_LineLight_Reward.PlayAnim((int)AnimationLineLight.Lose);
                PS_LineLight_Item.PlayAnim((int)AnimationLineLight.Lose);
            }

            for (int i = 0; i < PS_LineLight_Record.Length; ++i)
            {
                PS_LineLight_Record[i].gameObject.SetActive(false);
            }
            
            PS_LineLight_Reward.gameObject.SetActive(false);
            PS_LineLight_Item.gameObject.SetActive(false);
        }

        // Record values are reset to zero, so numbers from an earlier result are not shown before
        // counting starts.
        UI_Price_RewardGold.Text = "0";
        UI_Price_RewardExp.Text = "0";

        UT_PlayTime.Text = "0";

        UT_FireCountTotal.Text = "0";
        UT_HitRate.Text = "0%";

        UT_ShotCountHead.Text = "0";

        if (Mng_Scenes.instance.playData.playType != PlayType.League)
        {
            UT_RemainTimeTitle.Text = Localization.instance.Get("Result_RemainTime");
            UT_KillCountTitle.Text = Localization.instance.Get("Result_KillCount");

            // Without a running timer the remaining time stays a dash, because the coroutine skips
            // counting it.
            if (Mng_Timer.OnTimer == true)
            {
                UT_RemainTime.Text = "0";
            }
            else
            {
                UT_RemainTime.Text = "-";
            }

            UT_KillCount.Text = "0";
        }
        else
        {
            // League reuses the remaining-time and kill-count rows for the round count and the
            // damaged count.
            UT_RemainTimeTitle.Text = Localization.instance.Get("Result_RoundCount");
            UT_KillCountTitle.Text = Localization.instance.Get("Result_DamagedCount");

            UT_RemainTime.Text = "0";

            UT_KillCount.Text = "0";
        }

        UT_NoItem.Text = string.Empty;

        // Only the value row this mode uses is hidden here; the line-light sweep in the coroutine
        // reveals it.
        if (Mng_Scenes.instance.playData.playType != PlayType.League)
        {
            GO_RewardGoldIcon.SetActive(false);
            UI_Price_RewardGold.gameObject.SetActive(false);
            GO_RewardExpIcon.SetActive(false);
            UI_Price_RewardExp.gameObject.SetActive(false);
        }
        else
        {
            GO_LeaguePointWeeklyIcon.SetActive(false);
            UI_Price_LeaguePointWeekly.gameObject.SetActive(false);
            GO_LeaguePointIcon.SetActive(false);
            UI_Price_LeaguePoint.gameObject.SetActive(false);
        }

        // Every record label and value starts hidden. The line-light sweeps turn each one on as
        // the light passes its x position.
        UT_PlayTimeTitle.gameObject.SetActive(false);
        UT_PlayTime.gameObject.SetActive(false);

        UT_RemainTimeTitle.gameObject.SetActive(false);
        UT_RemainTime.gameObject.SetActive(false);

        UT_KillCountTitle.gameObject.SetActive(false);
        UT_KillCount.gameObject.SetActive(false);

        UT_FireCountTotalTitle.gameObject.SetActive(false);
        UT_FireCountTotal.gameObject.SetActive(false);

        UT_HitRateTitle.gameObject.SetActive(false);
        UT_HitRate.gameObject.SetActive(false);

        UT_ShotCountHeadTitle.gameObject.SetActive(false);
        UT_ShotCountHead.gameObject.SetActive(false);

        UT_NoItem.gameObject.SetActive(false);

        // Starts the staged reveal with the same result object.
        StartCoroutine(ShowInCoroutine(gameResult));
    }

    /// <summary>
    /// Plays the whole reveal as one coroutine. Each phase advances with Time.deltaTime and yields
    /// on WaitForFixedUpdate, so phase lengths are in seconds rather than frames. Counters and
    /// sweeps are started in parallel with StartCoroutine and are waited for with fixed delays, not
    /// joined.
    /// </summary>
    IEnumerator ShowInCoroutine(GameResult gameResult)
    {
        UI_Popup.transform.localScale = Vector3.zero;

        // Collects every sprite, button and text under the popup once; the second phase fades
        // these arrays in together.
        PackedSprite[] PSs = UI_Popup.GetComponentsInChildren<PackedSprite>();
        UIButton[] Btns = UI_Popup.GetComponentsInChildren<UIButton>();
        UnityText[] UTs = UI_Popup.GetComponentsInChildren<UnityText>();

        if (PSs != null)
        {
            for (int i = 0; i < PSs.Length; ++i)
            {
                RenderingEffect.instance.SetAlpha(PSs[i], 0f);
            }
        }

        if (Btns != null)
        {
            for (int i = 0; i < Btns.Length; ++i)
            {
                RenderingEffect.instance.SetAlpha(Btns[i], 0f);
            }
        }

        // Only active texts are zeroed here, but the fade-in phase later fades in every text that
        // is not Marked.
        if (UTs != null)
        {
            for (int i = 0; i < UTs.Length; ++i)
            {
                if (UTs[i].gameObject.activeInHierarchy == true)
                {
                    RenderingEffect.instance.SetAlpha(UTs[i], 0f);
                }
            }
        }

        float AnimTime = 0.3f;
        float AnimTime_GetReward = 1f;

        float DeltaTime = 0f;
        float TmpRate = 0f;

        Color TmpColor = Btn_Block.Color;

        // Lights turn 15 degrees from a random start angle between 0 and 180 while they grow.
        float StartRot = Random.Range(0, 180);
        float TargetRot = StartRot + 15f;

        while (true)
        {
            DeltaTime += Time.deltaTime;

            // The rate is clamped at 1 so the last frame lands exactly on the end values.
            // easeInQuad makes the growth start slowly.
            TmpRate = DeltaTime / AnimTime;
            if (TmpRate > 1f)
            {
                TmpRate = 1f;
            }

            float AnimRate = ThunderMath.GetAnimRate(TmpRate, ThunderEaseType.easeInQuad);

            LightParent.transform.localScale = Vector3.one * AnimRate;
            LightParent.transform.localEulerAngles = new Vector3(0f, 0f, Mathf.Lerp(StartRot, TargetRot, AnimRate));

            TmpColor = PS_BackLight.Color;
            TmpColor.a = Mathf.Lerp(0.1f, 0.6f, AnimRate);
            PS_BackLight.Color = TmpColor;

            TmpColor = Btn_Block.Color;
            TmpColor.a = Mathf.Lerp(0f, 0.9f, AnimRate);
            Btn_Block.Color = TmpColor;

            if (TmpRate >= 1f)
            {
                break;
            }

            yield return new WaitForFixedUpdate();
        }

        yield return new WaitForSeconds(0.15f);

        AnimTime = 0.25f;
        DeltaTime = 0f;
        TmpRate = 0f;
        TmpColor = new Color(1f, 1f, 1f, 0f);

        float MaxSizePopup = 1.3f;

        // The popup appears at 1.3 scale and shrinks to 1 over 0.25 s while all its parts fade in.
        UI_Popup.transform.localScale = Vector3.one * MaxSizePopup;

        while (true)
        {
            DeltaTime += Time.deltaTime;

            TmpRate = DeltaTime / AnimTime;
            if (TmpRate > 1f)
            {
                TmpRate = 1f;
            }

            float AnimRate = ThunderMath.GetAnimRate(TmpRate, ThunderEaseType.easeInQuad);

            UI_Popup.transform.localScale = Vector3.one * Mathf.Lerp(MaxSizePopup, 1f, AnimRate);

            if (PSs != null)
            {
                for (int i = 0; i < PSs.Length; ++i)
                {
                    RenderingEffect.instance.SetAlpha(PSs[i], AnimRate);
                }
            }

            if (Btns != null)
            {
                for (int i = 0; i < Btns.Length; ++i)
                {
                    RenderingEffect.instance.SetAlpha(Btns[i], AnimRate);
                }
            }

            if (UTs != null)
            {
                for (int i = 0; i < UTs.Length; ++i)
                {
                    if (UTs[i].Marked == false)
                    {
                        RenderingEffect.instance.SetAlpha(UTs[i], AnimRate);
                    }
                }
            }

            if (TmpRate >= 1f)
            {
                break;
            }

            yield return new WaitForFixedUpdate();
        }

        yield return new WaitForSeconds(0.1f);

        float AnimTime_ShowLight = 0.25f;
        float AnimDelay = 0.2f;

        AnimTime = 1f;

        // Music
        AudioSource AS_ResultUp = gameObject.AddComponent<AudioSource>();
        // Two looping sources are added to this object on each run. ResultUp plays while the
        // numbers count, and GoldUp plays only during the gold and exp count. Both follow the
        // sound-effect setting through mute.
        if (AS_ResultUp != null)
        {
            AS_ResultUp.spatialBlend = 0f;
            AS_ResultUp.loop = true;
            AS_ResultUp.volume = 1f;
            AS_ResultUp.playOnAwake = true;
            if (Setting.OnAudioEffect == true)
            {
                AS_ResultUp.mute = false;
            }
            else
            {
                AS_ResultUp.mute = true;
            }
            AS_ResultUp.clip = Manager_Resources.instance.GetAudioClip("Play_ResultUp", "audio_play");
            AS_ResultUp.Play();
        }

        AudioSource AS_GoldUp = gameObject.AddComponent<AudioSource>();
        if (AS_GoldUp != null)
        {
            AS_GoldUp.spatialBlend = 0f;
            AS_GoldUp.loop = true;
            AS_GoldUp.volume = 1f;
            AS_GoldUp.playOnAwake = false;
            if (Setting.OnAudioEffect == true)
            {
                AS_GoldUp.mute = false;
            }
            else
            {
                AS_GoldUp.mute = true;
            }
            AS_GoldUp.clip = Manager_Resources.instance.GetAudioClip("Play_GettingGold", "audio_play");
        }

        // Sweeps the reward row of whichever panel is active: gold and exp normally, weekly and
        // total league points for league.
        if (UI_Reward.activeInHierarchy == true)
        {
            StartCoroutine(ShowLineLightInCoroutine(PS_LineLight_Reward, AnimTime_ShowLight, 
                GO_RewardGoldIcon, UI_Price_RewardGold.gameObject, GO_RewardExpIcon, UI_Price_RewardExp.gameObject));
        }
        else if (UI_LeaguePoint.activeInHierarchy == true)
        {
            StartCoroutine(ShowLineLightInCoroutine(PS_LineLight_Reward, AnimTime_ShowLight, 
                GO_LeaguePointWeeklyIcon, UI_Price_LeaguePointWeekly.gameObject, GO_LeaguePointIcon, UI_Price_LeaguePoint.gameObject));
        }

        // Each sweep lasts 0.25 s. Waiting 0.85 of it, about 0.21 s, starts the next row before
        // the previous light finishes.
        yield return new WaitForSeconds(AnimTime_ShowLight * 0.85f);

        // Stats are read from the first entry of playerDatas.
        PlayerData Data = Mng_Players.instance.playerDatas[0];

        int TotalFireCount = Data.FireCount_Total.Get();

        // Hit rate is valid shots over total shots, and stays 0 when nothing was fired. For
        // example, 40 of 50 shows as 80%.
        float HitRate = 0f;
        if (TotalFireCount > 0)
        {
            HitRate = (float)Data.FireCount_Valid.Get() / (float)TotalFireCount;
        }

        float HeadShotKillCount = Data.ShotCount_Head.Get();

        // The play-time row appears only with the small frame, which Show selects for non-league
        // results.
        if (UI_FrameBG_Small.activeInHierarchy == true)
        {
            StartCoroutine(ShowLineLightInCoroutine(PS_LineLight_Record[0], AnimTime_ShowLight, 
                UT_PlayTimeTitle.gameObject, UT_PlayTime.gameObject, UT_HitRateTitle.gameObject, UT_HitRate.gameObject));

            yield return new WaitForSeconds(AnimTime_ShowLight * 0.85f);

            StartCoroutine(IncreaseNumberInCoroutine(UT_PlayTime,
                0f, Mng_Timer.ProgressTime, 0f, AnimTime, "N0", string.Empty));
            StartCoroutine(IncreaseNumberInCoroutine(UT_HitRate,
                0f, HitRate * 100f, 0f, AnimTime, "N0", "%"));
        }

        StartCoroutine(ShowLineLightInCoroutine(PS_LineLight_Record[1], AnimTime_ShowLight, 
            UT_RemainTimeTitle.gameObject, UT_RemainTime.gameObject, UT_FireCountTotalTitle.gameObject, UT_FireCountTotal.gameObject));
        yield return new WaitForSeconds(AnimTime_ShowLight * 0.85f);

        if (Mng_Scenes.instance.playData.playType != PlayType.League)
        {
            if (Mng_Timer.OnTimer == true)
            {
                StartCoroutine(IncreaseNumberInCoroutine(UT_RemainTime,
                    0f, Mng_Timer.TotalPlayTime - Mng_Timer.ProgressTime, 0f, AnimTime, "N0", string.Empty));
            }
        }
        else
        {
            // League shows rounds played as the zero-based RoundIndex plus one, or 1 when the
            // manager is missing.
            int RounIndex = 0;
            if (Mng_KillOtherPlayer.instance != null)
            {
                RounIndex = Mng_KillOtherPlayer.instance.RoundIndex.Get();
            }
            StartCoroutine(IncreaseNumberInCoroutine(UT_RemainTime,
                0f, RounIndex + 1, 0f, AnimTime, "N0", string.Empty));
        }

        StartCoroutine(IncreaseNumberInCoroutine(UT_FireCountTotal,
            0f, TotalFireCount, 0f, AnimTime, "N0", string.Empty));

        StartCoroutine(ShowLineLightInCoroutine(PS_LineLight_Record[2], AnimTime_ShowLight, UT_KillCountTitle.gameObject, UT_KillCount.gameObject,
            UT_ShotCountHeadTitle.gameObject, UT_ShotCountHead.gameObject));
        yield return new WaitForSeconds(AnimTime_ShowLight * 0.85f);

        if (Mng_Scenes.instance.playData.playType != PlayType.League)
        {
            StartCoroutine(IncreaseNumberInCoroutine(UT_KillCount,
                0f, Data.GetKillCountTotal(), 0f, AnimTime, "N0", string.Empty));
        }
        else
        {
            StartCoroutine(IncreaseNumberInCoroutine(UT_KillCount,
                0f, Data.DamagedCount.Get(), 0f, AnimTime, "N0", string.Empty));
        }

        StartCoroutine(IncreaseNumberInCoroutine(UT_ShotCountHead,
            0f, HeadShotKillCount, 0f, AnimTime, "N0", string.Empty));

        // Waits for the 1 s counters to finish before stopping the rising sound.
        yield return new WaitForSeconds(AnimTime);

        // Music
        if (AS_ResultUp != null)
        {
            AS_ResultUp.Stop();
        }

        // Non-league rewards count up over 1 s with the gold sound. League rewards are counted
        // later, in the league step.
        if (Mng_Scenes.instance.playData.playType != PlayType.League)
        {
            AS_GoldUp.Play();

            StartCoroutine(IncreaseNumberInCoroutine(UI_Price_RewardGold,
                0f, gameResult.RewardGoldDefault.Get(), 0f, AnimTime_GetReward, "N0", string.Empty));
            StartCoroutine(IncreaseNumberInCoroutine(UI_Price_RewardExp,
                0f, gameResult.RewardExpDefault.Get(), 0f, AnimTime_GetReward, "N0", string.Empty));

            yield return new WaitForSeconds(AnimTime_GetReward);

            // Music
            AS_GoldUp.Stop();

            // If either bonus is positive, after half a second the values are rewritten as total
            // (+bonus), for example 150 (+50).
            if (gameResult.RewardGoldBonus.Get() > 0 || gameResult.RewardExpBonus.Get() > 0)
            {
                yield return new WaitForSeconds(AnimTime_GetReward * 0.5f);

                if (gameResult.RewardGoldBonus.Get() > 0)
                {
                    UI_Price_RewardGold.Text = Mng_Text.CombineString(gameResult.GetRewardGoldTotal().ToString("N0"), " (+", gameResult.RewardGoldBonus.Get().ToString("N0"), ")");
                }

                if (gameResult.RewardExpBonus.Get() > 0)
                {
                    UI_Price_RewardExp.Text = Mng_Text.CombineString(gameResult.GetRewardExpTotal().ToString("N0"), " (+", gameResult.RewardExpBonus.Get().ToString("N0"), ")");
                }

                Mng_Audios.instance.PlayOneShotAudioInPlay("UI_BonusRankClassExp", true);
            }

            yield return new WaitForSeconds(AnimTime_GetReward * 0.5f);
        }

        // Resets the shared timing before the mode-specific step; RankEpisode counts over this 1
        // s.
        AnimDelay = 0.2f;
        AnimTime = 1f;

        DeltaTime = 0f;
        TmpRate = 0f;

        if (Mng_Scenes.instance.playData.playType == PlayType.Mission)
        {
            if (gameResult.IsWin.Get() == true)
            {
                // Stars drop one at a time. Each scales from 7 to 1 and fades in over 0.15 s, then
                // its shockwave and the star sound play, and 0.45 s passes before the next star.
                int StarCount = GameManager.instance.gameResult.StarCount.Get();
                
                if (StarCount > 0)
                {
                    AnimTime = 0.15f;

                    float MaxSizeOfStar = 7f;

                    for (int i = 0; i < StarCount; ++i)
                    {
                        RenderingEffect.instance.SetAlpha(PS_StarCount[i], 0f);
                        PS_StarCount[i].transform.localScale = Vector3.one * MaxSizeOfStar;
                        PS_StarCount[i].gameObject.SetActive(true);

                        DeltaTime = 0f;

                        while (true)
                        {
                            DeltaTime += Time.deltaTime;

                            TmpRate = DeltaTime / AnimTime;
                            if (TmpRate > 1f)
                            {
                                TmpRate = 1f;
                            }

                            float SizeRate = ThunderMath.GetAnimRate(TmpRate, ThunderEaseType.easeInQuad);

                            PS_StarCount[i].transform.localScale = Vector3.one * Mathf.Lerp(MaxSizeOfStar, 1f, SizeRate);

                            RenderingEffect.instance.SetAlpha(PS_StarCount[i], SizeRate);

                            if (TmpRate >= 1f)
                            {
                                PS_ShockWave[i].Play();
                                DeltaTime = 0f;
                                break;
                            }

                            yield return new WaitForFixedUpdate();
                        }
                        // Music
                        if (Mng_Audios.instance != null)
                        {
                            Mng_Audios.instance.PlayOneShotAudioInPlay("Play_Star", true);
                        }

                        PS_ShockWave[i].Play();

                        yield return new WaitForSeconds(0.45f);
                    }
                }
            }
        }
        else if (Mng_Scenes.instance.playData.playType == PlayType.Training)
        {
            if (gameResult.IsWin.Get() == true)
            {
                // The training grade zooms from 7 to 1 over 0.2 s, with alpha following the sine.
                // At half time, sin(pi/4) = 0.707 gives scale Lerp(1, 7, 0.293) = 2.76, so most of
                // the shrink happens early.
                AnimTime = 0.2f;

                float MaxSizeOfStar = 7f;

                RenderingEffect.instance.SetAlpha(PS_TrainingResult, 0f);
                PS_TrainingResult.transform.localScale = Vector3.one * MaxSizeOfStar;
                PS_TrainingResult.gameObject.SetActive(true);

                DeltaTime = 0f;

                while (true)
                {
                    DeltaTime += Time.deltaTime;

                    TmpRate = DeltaTime / AnimTime;
                    if (TmpRate > 1f)
                    {
                        TmpRate = 1f;
                    }

                    float SinRate = Mathf.Sin(TmpRate * 0.5f * Mathf.PI);

                    PS_TrainingResult.transform.localScale = Vector3.one * Mathf.Lerp(1f, MaxSizeOfStar, 1f - SinRate);

                    RenderingEffect.instance.SetAlpha(PS_TrainingResult, SinRate);

                    if (TmpRate >= 1f)
                    {
                        DeltaTime = 0f;
                        break;
                    }

                    yield return new WaitForFixedUpdate();
                }

                // Music
                if (Mng_Audios.instance != null)
                {
                    Mng_Audios.instance.PlayOneShotAudioInPlay("Play_Star", true);
                }

                yield return new WaitForSeconds(0.5f);
            }
        }
        else if (Mng_Scenes.instance.playData.playType == PlayType.RankEpisode)
        {
            AS_ResultUp.Play();

            // The total is the kill score plus the time score, and all three count up together
            // over 1 s.
            int TotalScore = gameResult.RankEpisodeScoreKill.Get() + gameResult.RankEpisodeScoreTime.Get();

            StartCoroutine(IncreaseNumberInCoroutine(UT_ScoreTotal,
                0f, TotalScore, 0f, AnimTime, "N0", string.Empty));

            StartCoroutine(IncreaseNumberInCoroutine(UT_ScoreKill,
                    0f, gameResult.RankEpisodeScoreKill.Get(), 0f, AnimTime, "N0", string.Empty));

            StartCoroutine(IncreaseNumberInCoroutine(UT_ScoreTime,
                    0f, gameResult.RankEpisodeScoreTime.Get(), 0f, AnimTime, "N0", string.Empty));

            yield return new WaitForSeconds(AnimTime);

            // Music
            AS_ResultUp.Stop();

            yield return new WaitForSeconds(0.5f);
        }
        else if (Mng_Scenes.instance.playData.playType == PlayType.League)
        {
            // League step: points count from their current to their next values over
            // CoinTotalAnimTime. Weekly points count only on a win.
            AnimTime = CoinTotalAnimTime;
            DeltaTime = 0f;

            if (gameResult.IsWin.Get() == true)
            {
                StartCoroutine(IncreaseNumberInCoroutine(UI_Price_LeaguePointWeekly,
                    gameResult.CurrentLeaguePointWeekly.Get(), gameResult.NextLeaguePointWeekly.Get(), 0f, AnimTime, "N0", string.Empty));
                StartCoroutine(IncreaseNumberInCoroutine(UI_Price_LeaguePoint,
                    gameResult.CurrentLeaguePoint.Get(), gameResult.NextLeaguePoint.Get(), 0f, AnimTime, "N0", string.Empty));
            }
            else
            {
                StartCoroutine(IncreaseNumberInCoroutine(UI_Price_LeaguePoint,
                    gameResult.CurrentLeaguePoint.Get(), gameResult.NextLeaguePoint.Get(), 0f, AnimTime, "N0", string.Empty));
            }

            // Each coin's flight lasts CoinTotalAnimTime * FlyingAnimRate, which is 0.66 s with
            // the values set in Show.
            float HalfAnimTime = CoinTotalAnimTime * FlyingAnimRate;

            float DeltaTimeCoinAnim = 0f;
            float DeltaTimeAudio = 0f;

            Color ColorStart = Color.white;
            ColorStart.a = 0f;
            Color ColorEnd = Color.white;

            while (true)
            {
                DeltaTimeCoinAnim += Time.deltaTime;

                for (int i = 0; i < listCoinAnimation.Count; ++i)
                {
                    // A waiting coin starts flying once the elapsed time reaches its StartTime.
                    // The coin sound is throttled to at most one per 0.05 s, however many coins
                    // launch together.
                    if (listCoinAnimation[i].AnimState == 0)
                    {
                        if (DeltaTimeCoinAnim >= listCoinAnimation[i].StartTime)
                        {
                            listCoinAnimation[i].AnimState = 1;

                            if (Time.time - DeltaTimeAudio >= 0.05f)
                            {
                                Mng_Audios.instance.PlayOneShotAudioInMain(AudioEffectInMain.LeaguePoint, false);
                                DeltaTimeAudio = Time.time;
                            }
                        }
                    }
                    else if (listCoinAnimation[i].AnimState == 1)
                    {
                        // Flight progress is eased with easeOutCubic. Alpha follows sin(pi*rate),
                        // so a coin fades in, peaks halfway and fades out as it lands, and is then
                        // hidden.
                        listCoinAnimation[i].DeltaTime += Time.deltaTime;
                        float Rate = listCoinAnimation[i].DeltaTime / HalfAnimTime;

                        float MathRate = ThunderMath.GetAnimRate(Rate, ThunderEaseType.easeOutCubic);

                        listCoinAnimation[i].PS.transform.position = Vector3.Lerp(listCoinAnimation[i].StartPos, listCoinAnimation[i].EndPos, MathRate);

                        float SinRate = Mathf.Sin(MathRate * Mathf.PI);
                        listCoinAnimation[i].PS.Color = Color.Lerp(ColorStart, ColorEnd, SinRate);

                        if (MathRate >= 1f)
                        {
                            listCoinAnimation[i].AnimState = 2;
                            listCoinAnimation[i].PS.gameObject.SetActive(false);
                        }
                    }
                }

                // The prize number and icon drain from the full prize to 0 and fade across
                // CoinTotalAnimTime; for example, 1000 after 0.5 s of 2 s shows 750. The loop ends
                // when that time is reached, and the start delays chosen in Show keep the flights
                // within it.
                float TotalRate = DeltaTimeCoinAnim / CoinTotalAnimTime;

                float TmpValue = Mathf.Lerp(Mng_Scenes.instance.playData.LeaguePrize.Get() , 0f, TotalRate);
                TmpColor = Color.Lerp(ColorEnd, ColorStart, TotalRate);

                UT_Prize.Text = TmpValue.ToString("N0");
                UT_Prize.Color = TmpColor;
                PS_LeaguePoint.Color = TmpColor;

                if (TotalRate >= 1f)
                {
                    break;
                }

                yield return new WaitForFixedUpdate();
            }

            yield return new WaitForSeconds(0.5f);

            // Fades the +prize or -fee text in over 0.5 s.
            if (UT_Result != null)
            {
                AnimTime = 0.5f;
                DeltaTime = 0f;
                TmpColor = new Color(1f, 1f, 1f, 0f);

                while (true)
                {
                    DeltaTime += Time.deltaTime;

                    float Rate = DeltaTime / AnimTime;

                    TmpColor.a = Mathf.Lerp(0f, 1f, Rate);

                    UT_Result.Color = TmpColor;

                    if (UT_Result.gameObject.activeInHierarchy == false)
                    {
                        UT_Result.gameObject.SetActive(true);
                    }

                    if (Rate >= 1f)
                    {
                        break;
                    }

                    yield return new WaitForFixedUpdate();
                }
            }

            // Bling

            PS_Bling.gameObject.SetActive(true);

            // The bling flashes from the win or loss tint toward white while fading in over 0.2 s,
            // then reverses over another 0.2 s.
            Color TmpColorOrigin = Color.white;
            if (gameResult.IsWin.Get() == true)
            {
                TmpColorOrigin = Supporter.GetColorFromInteger(0, 198, 255, 255);
            }
            else
            {
                TmpColorOrigin = Supporter.GetColorFromInteger(255, 62, 0, 255);
            }

            Color TmpColorTarget = Color.white;
            float AnimTimeBling = 0.2f;
            float DeltaTimeBling = 0f;

            while (true)
            {
                DeltaTimeBling += Time.deltaTime;

                float TmpRateColor = DeltaTimeBling / AnimTimeBling;

                if (TmpRateColor > 1f)
                {
                    TmpRateColor = 1f;
                }

                float SinRate = Mathf.Sin(TmpRateColor * 0.5f * Mathf.PI);

                Color TmpColorBling = Color.Lerp(TmpColorOrigin, TmpColorTarget, SinRate);

                TmpColorBling.a = Mathf.Lerp(0f, 1f, SinRate);

                PS_Bling.Color = TmpColorBling;

                if (TmpRateColor >= 1f)
                {
                    break;
                }

                yield return new WaitForFixedUpdate();
            }

            // The league-point panel is swapped for the rank-class panel while the bling is fully
            // opaque.
            UI_Result_LeaguePoint.SetActive(false);
            UI_Result_RankClass.SetActive(true);

            AnimTimeBling = 0.2f;
            DeltaTimeBling = 0f;

            while (true)
            {
                DeltaTimeBling += Time.deltaTime;

                float TmpRateColor = DeltaTimeBling / AnimTimeBling;

                if (TmpRateColor > 1f)
                {
                    TmpRateColor = 1f;
                }

                float SinRate = Mathf.Sin(TmpRateColor * 0.5f * Mathf.PI);

                Color TmpColorBling = Color.Lerp(TmpColorTarget, TmpColorOrigin, SinRate);

                TmpColorBling.a = Mathf.Lerp(1f, 0f, SinRate);

                PS_Bling.Color = TmpColorBling;

                if (TmpRateColor >= 1f)
                {
                    break;
                }

                yield return new WaitForFixedUpdate();
            }

            PS_Bling.gameObject.SetActive(false);

            // RankClass

            UI_Reward.SetActive(true);
            // Rank-class rewards replace the league-point panel. Gold counts to the default
            // reward, and exp counts to the rank-class exp.
            UI_LeaguePoint.SetActive(false);

            int LevelUpState = 0; // 0: default, 1: pos, -1: neg

            // A next rank class different from the current one sets the rise state.
            if (gameResult.CurrentRankClass.Get() != gameResult.NextRankClass.Get())
            {
                LevelUpState = 1;
            }

            StartCoroutine(IncreaseNumberInCoroutine(UI_Price_RewardGold,
                0f, gameResult.RewardGoldDefault.Get(), 0f, AnimTime_GetReward, "N0", string.Empty));
            StartCoroutine(IncreaseNumberInCoroutine(UI_Price_RewardExp,
                0f, gameResult.RewardExpRankClassDefault.Get(), 0f, AnimTime_GetReward, "N0", string.Empty));

            float StartValue = gameResult.CurrentRankClassRate.Get();
            float EndValue = gameResult.NextRankClassRate.Get();

            int StartRankClassExp = gameResult.CurrentRankClassExp.Get();
            int EndRankClassExp = gameResult.NextRankClassExp.Get();
            int RankClassExpForUp = gameResult.CurrentRankClassExpUp.Get();

            // On a rise the target is pushed past 1. For example, a current rate of 0.8 and a next
            // rate of 0.3 give an end value of 1.3.
            if (LevelUpState == 1)
            {
                EndValue = EndValue + 1f;
            }
            else if (LevelUpState == -1)
            {
                EndValue = EndValue - 1f;
            }

            AnimTime = 1f;
            DeltaTime = 0f;

            AS_ResultUp.Play();

            while (true)
            {
                DeltaTime += Time.deltaTime;

                // The bar uses AnimTime_GetReward, which is 1 s.
                float Rate = DeltaTime / AnimTime_GetReward;
                if (Rate > 1f)
                {
                    Rate = 1f;
                }

                bool ChangeRankClass = false;

                float TmpPrgRate = Mathf.Lerp(StartValue, EndValue, Rate);

                // When the bar passes 1 it is clamped, and StartValue becomes -(1-0.8) = -0.2 in
                // the example. With EndValue reset to 0.3 below, Lerp(-0.2, 0.3, 0.4) = 0 at the
                // crossing rate 0.4, so the bar restarts at 0 and ends at the next rate. Clearing
                // LevelUpState makes this happen once.
                if (LevelUpState != 0 && LevelUpState == 1 && TmpPrgRate >= 1f)
                {
                    TmpPrgRate = 1f;
                    StartValue = -(1f - gameResult.CurrentRankClassRate.Get());
                    ChangeRankClass = true;
                }

                // The exp text interpolates linearly from current to next exp on the same rate;
                // its percent comes from the bar value.
                int TmpRankClassExp = (int)Mathf.Lerp((float)StartRankClassExp, (float)EndRankClassExp, Rate);

                UT_RankClassExp.Text = Mng_Text.CombineString(TmpRankClassExp.ToString("N0"), "/", RankClassExpForUp.ToString("N0"),
                    " (", (TmpPrgRate * 100f).ToString("N0"), "%", ")");

                for (int i = 0; i < Prg_RankClass.Length; ++i)
                {
                    Prg_RankClass[i].Value = TmpPrgRate;
                }

                // Rank-up flash. The rising sound pauses and a bling fades in. The rank image and
                // exp-to-next switch to the next class with the level-up sound, then the bling
                // fades out. The outer DeltaTime does not advance during these 0.4 s, so the bar
                // resumes where it left off.
                if (ChangeRankClass == true)
                {
                    AS_ResultUp.Stop();

                    LevelUpState = 0;

                    PS_Bling.gameObject.SetActive(true);

                    TmpColorOrigin = Color.white;
                    if (gameResult.IsWin.Get() == true)
                    {
                        TmpColorOrigin = Supporter.GetColorFromInteger(0, 198, 255, 255);
                    }
                    else
                    {
                        TmpColorOrigin = Supporter.GetColorFromInteger(255, 62, 0, 255);
                    }

                    TmpColorTarget = Color.white;
                    AnimTimeBling = 0.2f;
                    DeltaTimeBling = 0f;

                    while (true)
                    {
                        DeltaTimeBling += Time.deltaTime;

                        float TmpRateColor = DeltaTimeBling / AnimTimeBling;

                        if (TmpRateColor > 1f)
                        {
                            TmpRateColor = 1f;
                        }

                        float SinRate = Mathf.Sin(TmpRateColor * 0.5f * Mathf.PI);

                        Color TmpColorBling = Color.Lerp(TmpColorOrigin, TmpColorTarget, SinRate);

                        TmpColorBling.a = Mathf.Lerp(0f, 1f, SinRate);

                        PS_Bling.Color = TmpColorBling;

                        if (TmpRateColor >= 1f)
                        {
                            break;
                        }

                        yield return new WaitForFixedUpdate();
                    }

                    EndValue = gameResult.NextRankClassRate.Get();

                    RankClassExpForUp = gameResult.NextRankClassExpUp.Get();

                    RenderingEffect.instance.SetImageRankClass(PS_RankClass, UT_RankClass, gameResult.NextRankClass.Get(), 0);

                    Mng_Audios.instance.PlayOneShotAudioInMain(AudioEffectInMain.LevelUp);

                    AnimTimeBling = 0.2f;
                    DeltaTimeBling = 0f;

                    while (true)
                    {
                        DeltaTimeBling += Time.deltaTime;

                        float TmpRateColor = DeltaTimeBling / AnimTimeBling;

                        if (TmpRateColor > 1f)
                        {
                            TmpRateColor = 1f;
                        }

                        float SinRate = Mathf.Sin(TmpRateColor * 0.5f * Mathf.PI);

                        Color TmpColorBling = Color.Lerp(TmpColorTarget, TmpColorOrigin, SinRate);

                        TmpColorBling.a = Mathf.Lerp(1f, 0f, SinRate);

                        PS_Bling.Color = TmpColorBling;

                        if (TmpRateColor >= 1f)
                        {
                            break;
                        }

                        yield return new WaitForFixedUpdate();
                    }

                    PS_Bling.gameObject.SetActive(false);

                    AS_ResultUp.Play();
                }

                if (Rate >= 1f)
                {
                    break;
                }

                yield return new WaitForFixedUpdate();
            }

            AS_ResultUp.Stop();

            // Same total (+bonus) rewrite as the non-league path, but using rank-class exp.
            if (gameResult.RewardGoldBonus.Get() > 0 || gameResult.RewardExpRankClassBonus.Get() > 0)
            {
                yield return new WaitForSeconds(AnimTime_GetReward * 0.5f);

                if (gameResult.RewardGoldBonus.Get() > 0)
                {
                    UI_Price_RewardGold.Text = Mng_Text.CombineString(gameResult.GetRewardGoldTotal().ToString("N0"), " (+", gameResult.RewardGoldBonus.Get().ToString("N0"), ")");
                }

                if (gameResult.RewardExpRankClassBonus.Get() > 0)
                {
                    UI_Price_RewardExp.Text = Mng_Text.CombineString(gameResult.GetRewardExpRankClassTotal().ToString("N0"), " (+", gameResult.RewardExpRankClassBonus.Get().ToString("N0"), ")");
                }

                Mng_Audios.instance.PlayOneShotAudioInPlay("UI_BonusRankClassExp", true);
            }

            // When IsUpRankClass is positive, the max-coin notice appears half a second later with
            // a coin sound.
            if (gameResult.IsUpRankClass.Get() > 0)
            {
                yield return new WaitForSeconds(0.5f);

                Mng_Audios.instance.PlayOneShotAudioInMain(AudioEffectInMain.Coin);

                UI_MaxCoinLeague.SetActive(true);
            }
        }

        // The item reveal runs only on wins. The item row sweeps in, then reward slots are spawned
        // and revealed in random order, or the no-item text is shown.
        if (gameResult.IsWin.Get() == true)
        {
            yield return new WaitForSeconds(0.5f);

            // Music
            Mng_Audios.instance.PlayOneShotAudioInPlay("Play_UI_GetItem", 0.75f, true);

            UT_NoItem.Text = string.Empty;
            StartCoroutine(ShowLineLightInCoroutine(PS_LineLight_Item, AnimTime_ShowLight, UT_NoItem.gameObject));
            yield return new WaitForSeconds(AnimTime_ShowLight * 0.85f);

            if (gameResult.listBoxReward.Count > 0)
            {
                List<BoxRewardSlot> listBoxRewardSlot = new List<BoxRewardSlot>();
                float XInterval = 115f;
                float XPosStarting = 0f;

                bool IsOdd = true;
                if (gameResult.listBoxReward.Count % 2 == 0)
                {
                    IsOdd = false;
                }

                // Slots are centred around x = 0, 115 units apart. Three rewards: GapCount 1 gives
                // -115, 0, 115. Four rewards: GapCount 2 gives a start of -(1.5*115) = -172.5, so
                // -172.5, -57.5, 57.5, 172.5.
                int GapCount = gameResult.listBoxReward.Count / 2;
                if (IsOdd == true)
                {
                    XPosStarting = -(GapCount * XInterval);
                }
                else
                {
                    XPosStarting = -((GapCount - 0.5f) * XInterval);
                }

                // The prefab is fetched from the asset bundle once and instantiated per reward at
                // the item row's height.
                BoxRewardSlot Prefab = Manager_AssetBundle.instance.GetGameObject("prefab_ui_messagebox_other", "BoxRewardSlot").GetComponent<BoxRewardSlot>();

                for (int i = 0; i < gameResult.listBoxReward.Count; ++i)
                {
                    Vector3 SpawnPos = Tf_Items.position;
                    SpawnPos.x = XPosStarting + (i * XInterval);

                    BoxRewardSlot TmpPrefab = Instantiate(Prefab, SpawnPos, Quaternion.identity);
                    if (TmpPrefab != null)
                    {
                        TmpPrefab.Init(gameResult.listBoxReward[i], 0.8f);
                        // Each slot is parented to the popup, then to Tf_Items, and scaled to 0.8.
                        TmpPrefab.transform.parent = this.transform;

                        listBoxRewardSlot.Add(TmpPrefab);

                        TmpPrefab.transform.parent = Tf_Items;
                        TmpPrefab.transform.localScale = Vector3.one * 0.8f;
                    }

                    // Half a second passes between spawns, with no wait after the last one.
                    if (i < gameResult.listBoxReward.Count - 1)
                    {
                        yield return new WaitForSeconds(0.5f);
                    }
                }

                // Waits until no slot reports OnAnim before any reveal starts.
                while (true)
                {
                    bool Escape = true;
                    for (int i = 0; i < gameResult.listBoxReward.Count; ++i)
                    {
                        if (listBoxRewardSlot[i].OnAnim == true)
                        {
                            Escape = false;
                            break;
                        }
                    }

                    if (Escape == true)
                    {
                        break;
                    }

                    yield return new WaitForFixedUpdate();
                }

                // Swaps each position with a random one, so the reveal order differs from the
                // layout order.
                for (int i = 0; i < listBoxRewardSlot.Count; ++i)
                {
                    int RndIndex = Random.Range(0, listBoxRewardSlot.Count);

                    BoxRewardSlot TmpBoxRewardSlot = listBoxRewardSlot[i];

                    listBoxRewardSlot[i] = listBoxRewardSlot[RndIndex];
                    listBoxRewardSlot[RndIndex] = TmpBoxRewardSlot;
                }

                // Slots are revealed 0.5 s apart. The loop below then waits until none is
                // animating, followed by AnimDelay (0.2 s).
                for (int i = 0; i < listBoxRewardSlot.Count; ++i)
                {
                    listBoxRewardSlot[i].Show();

                    yield return new WaitForSeconds(0.5f);
                }

                while (true)
                {
                    bool Escape = true;

                    for (int i = 0; i < listBoxRewardSlot.Count; ++i)
                    {
                        if (listBoxRewardSlot[i].OnAnim == true)
                        {
                            Escape = false;
                            break;
                        }
                    }

                    if (Escape == true)
                    {
                        break;
                    }

                    yield return new WaitForFixedUpdate();
                }

                yield return new WaitForSeconds(AnimDelay);
            }
            else
            {
                UT_NoItem.Text = Localization.instance.Get("Result_NoItem");
            }
        }

        // On a level-up the popup is opened, and the coroutine waits while the found
        // MessageBox_LevelUp exists. Unity's equality makes a destroyed object compare equal to
        // null, which ends the wait. If none is found, the wait ends at once.
        if (GameManager.instance.gameResult.IsLevelUp.Get() > 0)
        {
            if (Mng_MessageBox.instance != null)
            {
                Mng_MessageBox.instance.ShowLevelUpPopup();
            }

            MessageBox_LevelUp messageBoxLevelUp = FindObjectOfType(typeof(MessageBox_LevelUp)) as MessageBox_LevelUp;

            while (true)
            {
                if (messageBoxLevelUp == null)
                {
                    break;
                }

                yield return new WaitForFixedUpdate();
            }
        }

        yield return new WaitForSeconds(0.5f);

        // Repeats the progress test from Show. The offer also needs a chosen ADType, billing
        // permission and an available video.
        bool CanShowAD = true;
        if (GameData.user.NextEpisode.Get() <= 0 && GameData.user.NextStage.Get() <= 3)
        {
            CanShowAD = false;
        }

        if (CanShowAD == true)
        {
            if (ADType.Get() >= 0 && ADValue.Get() > 0)
            {
                if (Manager_Billing.Instance != null)
                {
                    if (Manager_Billing.Instance.CanWatchVideoAD((ADRewardType)ADType.Get()) == true)
                    {
                        if (Manager_Billing.Instance.IsThereAvailableVideo((ADRewardType)ADType.Get(), false) == true)
                        {
                            int AnimIndex = 0;
                            string strKey = string.Empty;
                            // The offer label and icon animation follow the reward type: 0 for
                            // double reward, 1 for league point return.
                            switch ((ADRewardType)ADType.Get())
                            {
                                case ADRewardType.DoubleReward:
                                    AnimIndex = 0;
                                    strKey = "Btn_DoubleRewardByAD";
                                    break;
                                case ADRewardType.LeaguePointReturn:
                                    AnimIndex = 1;
                                    strKey = "Btn_LeaguePointReturnByAD";
                                    break;
                            }

                            UT_ADName.Text = Localization.instance.Get(strKey);

                            float AnimTime_AD = 0.5f;
                            UI_Price_DoubleReward.PS_Icon.PlayAnim(AnimIndex);
                            UI_Price_DoubleReward.Text = Mng_Text.CombineString("+", ADValue.Get().ToString("N0"));
                            UI_ADGetDoubleReward.SetActive(true);
                            // Slides the panel from the hidden anchor set in Show to the show
                            // anchor with an overshooting ease. The wait covers the 0.5 s slide
                            // plus another 0.5 s.
                            iTween.MoveTo(UI_ADGetDoubleReward, iTween.Hash("position", Tf_ShowPos_ADGetDoubleReward,
                                "time", AnimTime_AD, "easeType", iTween.EaseType.easeOutBack));

                            Mng_Audios.instance.PlayOneShotAudioInMain(AudioEffectInMain.ADVideo);

                            yield return new WaitForSeconds(0.5f + AnimTime_AD);
                        }
                    }
                }
            }
        }

        // After a win, an interstitial is requested without forcing.
        if (gameResult.IsWin.Get() == true)
        {
            if (Manager_AdMob.instance != null)
            {
                bool Force = false;

                Manager_AdMob.instance.ShowInterstitial(Force);
            }
        }

        // The sequence ends here: Show is accepted again and the buttons respond.
        OnAnim.Set(false);
        CanClickBtn.Set(true);

        UI_Btns.SetActive(true);

        // The star list button appears only for mission clears, whose clear-star panel is still
        // active.
        if (UI_Mission_Clear_Star.activeInHierarchy == true)
        {
            Btn_StarList.SetActive(true);
        }

        if (!string.IsNullOrEmpty(URL))
        {
            UI_YouTube.SetActive(true);
        }

        // After a mission failure with an even FailCount, if the weapon or armor disadvantage rate
        // is positive, any open demand-spec box is closed and a new one is built from the player's
        // play data. With an odd count of at least 3 and progress past the early stages, the item
        // video offer appears when the interval check for its key with 5 passes.
        if (Mng_Scenes.instance.playData.playType == PlayType.Mission)
        {
            if (gameResult.IsWin.Get() == false)
            {
                if (Mng_Scenes.instance.FailCount % 2 == 0)
                {
                    if (GameManager.instance.DisadvantageRateWeapon.Get() > 0f || GameManager.instance.DisadvantageRateArmor.Get() > 0f)
                    {
                        MessageBox_DemandSpec messagebox = FindObjectOfType(typeof(MessageBox_DemandSpec)) as MessageBox_DemandSpec;
                        if (messagebox != null)
                        {
                            messagebox.Hide();
                        }

                        messagebox = Manager_AssetBundle.instance.GetGameObjectWithInstantiate("prefab_ui_messagebox_other", "MessageBox_DemandSpec"
                            , Vector3.zero, Quaternion.identity).GetComponent<MessageBox_DemandSpec>();
                        if (messagebox != null)
                        {
                            messagebox.Init(Mng_Scenes.instance.playData.MyUserPlayData);
                        }
                    }
                }
                else
                {
                    if (GameData.user.NextEpisode.Get() > 0 || GameData.user.NextStage.Get() > 3)
                    {
                        if (Mng_Scenes.instance.FailCount >= 3)
                        {
                            bool ShowBtnADVideoItem = true;
                            if (GameData.user.NextEpisode.Get() <= 0 && GameData.user.NextStage.Get() <= 3)
                            {
                                ShowBtnADVideoItem = false;
                            }

                            if (ShowBtnADVideoItem == true)
                            {
                                bool Ca = CVLeaderBoard.CheckIntervalTime("ADVideoItemItem", 5);
                                if (Ca == true)
                                {
                                    ShowADVideoItem();
                                }
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Counts a UnityText linearly from MinValue to MaxValue over AnimTime, writing the value in
    /// strFormat plus strUnit each frame. A positive PrgTotalValue appends the share of it as a
    /// percentage, so 50 of 200 adds (25%); every call in this class passes 0. With AnimTime 0 the
    /// rate becomes infinite, clamps to 1, and the final value is written on the first frame.
    /// </summary>
    IEnumerator IncreaseNumberInCoroutine(UnityText UT, float MinValue, float MaxValue, float PrgTotalValue, float AnimTime, string strFormat, string strUnit)
    {
        float DeltaTime = 0f;

        while (true) 
        {
            DeltaTime += Time.deltaTime;

            float TmpRate = DeltaTime / AnimTime;
            if (TmpRate > 1f)
            {
                TmpRate = 1f;
            }

            float CurValue = MinValue + ((MaxValue - MinValue) * TmpRate);
            UT.Text = CurValue.ToString(strFormat);
            if (string.IsNullOrEmpty(strUnit) == false)
            {
                UT.Text = Mng_Text.CombineString(UT.Text, strUnit);
            }

            if (PrgTotalValue > 0f)
            {
                float Rate = CurValue / PrgTotalValue;

                UT.Text = Mng_Text.CombineString(UT.Text, " (", (Rate * 100f).ToString("N0"), "%)");
            }

            if (TmpRate >= 1f)
            {
                break;
            }

            yield return new WaitForFixedUpdate();
        }
    }

    /// <summary>
    /// Same counter as the UnityText overload, for UI_Price targets.
    /// </summary>
    IEnumerator IncreaseNumberInCoroutine(UI_Price UT, float MinValue, float MaxValue, float PrgTotalValue, float AnimTime, string strFormat, string strUnit)
    {
        float DeltaTime = 0f;

        while (true)
        {
            DeltaTime += Time.deltaTime;

            float TmpRate = DeltaTime / AnimTime;
            if (TmpRate > 1f)
            {
                TmpRate = 1f;
            }

            float CurValue = MinValue + ((MaxValue - MinValue) * TmpRate);
            UT.Text = CurValue.ToString(strFormat);
            if (string.IsNullOrEmpty(strUnit) == false)
            {
                UT.Text = Mng_Text.CombineString(UT.Text, strUnit);
            }

            if (PrgTotalValue > 0f)
            {
                float Rate = CurValue / PrgTotalValue;

                UT.Text = Mng_Text.CombineString(UT.Text, " (", (Rate * 100f).ToString("N0"), "%)");
            }

            if (TmpRate >= 1f)
            {
                break;
            }

            yield return new WaitForFixedUpdate();
        }
    }

    /// <summary>
    /// Sweeps a line light horizontally from x -300 to 300 over TmpAnimTime, at the height of
    /// GOs[0] and 5 units nearer the camera. Each listed object is turned on once the light passes
    /// its x position. The light fades along an easeInQuad curve and is hidden at the end. GOs
    /// needs at least one entry.
    /// </summary>
    IEnumerator ShowLineLightInCoroutine(PackedSprite TmpPSLineLight, float TmpAnimTime, params GameObject[] GOs)
    {
        float DeltaTime = 0f;
        float AnimTime = TmpAnimTime;

        Vector3 StartingPos = GOs[0].transform.position + new Vector3(0f, 0f, -5f);
        StartingPos.x = -300f;
        Vector3 EndPos = GOs[0].transform.position + new Vector3(0f, 0f, -5f);
        EndPos.x = 300f;
        Color TmpColor = new Color(1f, 1f, 1f, 1f);

        TmpPSLineLight.gameObject.SetActive(true);

        while (true)
        {
            DeltaTime += Time.deltaTime;
            float TmpRate = DeltaTime / AnimTime;
            if (TmpRate > 1f)
            {
                TmpRate = 1f;
            }

            float AnimRate = ThunderMath.GetAnimRate(TmpRate, ThunderEaseType.easeInQuad);

            // Position moves linearly; only the fade uses the eased rate.
            Vector3 TmpPos = Vector3.Lerp(StartingPos, EndPos, TmpRate);

            TmpPSLineLight.transform.position = TmpPos;

            if (GOs != null)
            {
                for (int i = 0; i < GOs.Length; ++i)
                {
                    // Objects are only ever activated here, so one placed at x >= 300 is never
                    // turned on by the sweep.
                    if (GOs[i].transform.position.x < TmpPos.x)
                    {
                        GOs[i].gameObject.SetActive(true);
                    }
                }
            }

            TmpColor.a = Mathf.Lerp(1f, 0f, AnimRate);
            TmpPSLineLight.Color = TmpColor;

            if (TmpRate >= 1f)
            {
                break;
            }

            yield return new WaitForFixedUpdate();
        }

        TmpPSLineLight.gameObject.SetActive(false);
    }

    /// <summary>
    /// Ignored until the reveal has finished, then handed to GameManager; GoToMainMenu below
    /// follows the same pattern.
    /// </summary>
    public void Retry()
    {
        if (CanClickBtn.Get() == false)
        {
            return;
        }

        if (GameManager.instance != null)
        {
            GameManager.instance.Retry();
        }
    }

    public void GoToMainMenu()
    {
        if (CanClickBtn.Get() == false)
        {
            return;
        }

        if (GameManager.instance != null)
        {
            GameManager.instance.GoToMainMenu();
        }
    }

    /// <summary>
    /// Blinks a label in four states. State 0 fades from white to TmpColor over 0.25 s, state 1
    /// holds for 0.3 s, state 2 fades back over 0.25 s and state 3 holds for 0.3 s. The cycle
    /// repeats every 1.1 s and has no exit of its own, so only deactivating the object stops it.
    /// </summary>
    IEnumerator BlingLblInCoroutine(UnityText UT, Color TmpColor)
    {
        int AnimState = 0;
        float AnimDelta = 0f;

        float FadeTime = 0.25f;
        float DelayTime = 0.3f;

        while (true)
        {
            if (AnimState == 0)
            {
                AnimDelta += Time.deltaTime;

                float AnimRate = AnimDelta / FadeTime;
                if (AnimRate > 1f)
                {
                    AnimRate = 1f;
                }

                if (UT != null)
                {
                    UT.Color = Color.Lerp(Color.white, TmpColor, AnimRate);
                }

                if (AnimRate >= 1f)
                {
                    AnimState = 1;
                    AnimDelta = 0f;
                }
            }
            else if (AnimState == 1)
            {
                AnimDelta += Time.deltaTime;
                if (AnimDelta >= DelayTime)
                {
                    AnimState = 2;
                    AnimDelta = 0f;
                }
            }
            else if (AnimState == 2)
            {
                AnimDelta += Time.deltaTime;

                float AnimRate = AnimDelta / FadeTime;
                if (AnimRate > 1f)
                {
                    AnimRate = 1f;
                }
                AnimRate = 1f - AnimRate;

                if (UT != null)
                {
                    UT.Color = Color.Lerp(Color.white, TmpColor, AnimRate);
                }

                if (AnimRate <= 0f)
                {
                    AnimState = 3;
                    AnimDelta = 0f;
                }
            }
            else
            {
                AnimDelta += Time.deltaTime;
                if (AnimDelta >= DelayTime)
                {
                    AnimState = 0;
                    AnimDelta = 0f;
                }
            }

            yield return new WaitForFixedUpdate();
        }
    }

    /// <summary>
    /// Swaps the clear-star panel for the quest list and fills it. Goal texts come from the stage's
    /// quest definitions. A quest's progress is 1 if the stage state is 2 and its record is
    /// positive; otherwise it is the percent computed from the selected stage summary.
    /// </summary>
    void Click_BtnStarList()
    {
        if (CanClickBtn.Get() == false)
        {
            return;
        }

        // Opening the list a second time does nothing.
        if (UI_Mission_Clear_StarList.activeInHierarchy == true)
        {
            return;
        }

        Mng_Audios.instance.PlayOneShotAudioInMain(AudioEffectInMain.Click_BtnOn);

        UI_Mission_Clear_Star.SetActive(false);
        UI_Mission_Clear_StarList.SetActive(true);

        UI_StageIndex.SetActive(false);

        int EpisodeIndex = Mng_Scenes.instance.playData.EpisodeIndex.Get();
        int StageIndex = Mng_Scenes.instance.playData.StageIndex.Get();
        StageQuest[] Quests = CVStageQuest.GetQuest(EpisodeIndex, StageIndex);

        for (int i = 0; i < QuestStates.Length; ++i)
        {
            if (i < Quests.Length)
            {
                float Value = Mng_StageQuest.GetGoalValue(Quests[i], Mng_Scenes.instance.playData.SelectedSummeryStage);
                string GoalText = Mng_Text.GetStageQuestGoal(Quests[i].Type, Value);

                QuestStates[i].Init(GoalText);
            }
        }

        float ValueQuest0 = 0f;
        float ValueQuest1 = 0f;
        float ValueQuest2 = 0f;

        int StageState = new SInt(GameData.GetStageState(EpisodeIndex, StageIndex)).Get();

        if (StageState == 2)
        {
            StageRecord Record = StageRecords.GetStageRecord(EpisodeIndex, StageIndex);

            if (Record.Quest0 > 0)
            {
                ValueQuest0 = 1f;
            }

            if (Record.Quest1 > 0)
            {
                ValueQuest1 = 1f;
            }

            if (Record.Quest2 > 0)
            {
                ValueQuest2 = 1f;
            }
        }
        
        if (ValueQuest0 < 1f)
        {
            ValueQuest0 = Mng_StageQuest.GetPercentStageQuest(Quests[0], Mng_Scenes.instance.playData.SelectedSummeryStage);
        }

        if (ValueQuest1 < 1f)
        {
            ValueQuest1 = Mng_StageQuest.GetPercentStageQuest(Quests[1], Mng_Scenes.instance.playData.SelectedSummeryStage);
        }

        if (ValueQuest2 < 1f)
        {
            ValueQuest2 = Mng_StageQuest.GetPercentStageQuest(Quests[2], Mng_Scenes.instance.playData.SelectedSummeryStage);
        }

        QuestStates[0].SetValue(ValueQuest0);
        QuestStates[1].SetValue(ValueQuest1);
        QuestStates[2].SetValue(ValueQuest2);
    }

    /// <summary>
    /// Plays the rewarded video chosen in Show. The offer panel is hidden first, and only if
    /// billing allows the type and reports a video available.
    /// </summary>
    void Click_BtnADVideo()
    {
        if (CanClickBtn.Get() == false)
        {
            return;
        }

        if (ADType.Get() < 0 || ADValue.Get() <= 0)
        {
            return;
        }

        if (Manager_Billing.Instance.CanWatchVideoAD((ADRewardType)ADType.Get()) == true)
        {
            if (Manager_Billing.Instance.IsThereAvailableVideo((ADRewardType)ADType.Get(), true) == true)
            {
                UI_ADGetDoubleReward.SetActive(false);
                Manager_Billing.Instance.ShowVideo((ADRewardType)ADType.Get());
            }
        }
    }

    /// <summary>
    /// Panel for the item video offer; ShowADVideoItem slides it in and HideADVideo turns it off.
    /// </summary>
    public GameObject UI_ADVideoItem;

    /// <summary>
    /// Offers the item video unless the panel is already active. The panel slides up from 100 below
    /// to 100 above the y of minus half the screen height; ScreenHeight 1280 gives -740 to -540.
    /// Input and escape are locked while it moves.
    /// </summary>
    public void ShowADVideoItem()
    {
        if (UI_ADVideoItem.activeInHierarchy == true)
        {
            return;
        }

        if (Manager_Billing.Instance.CanWatchVideoAD(ADRewardType.Items) == true)
        {
            if (Manager_Billing.Instance.IsThereAvailableVideo(ADRewardType.Items, false) == true)
            {
                UI_ADVideoItem.SetActive(true);

                float Width = AManager.instance.ScreenHeight;

                Vector3 ShowPos = new Vector3(0f, (Width * -0.5f) + 100f, UI_ADVideoItem.transform.position.z);
                Vector3 HidePos = new Vector3(0f, (Width * -0.5f) - 100f, UI_ADVideoItem.transform.position.z);

                UI_ADVideoItem.transform.position = HidePos;

                float AnimTime = 0.5f;
                iTween.MoveTo(UI_ADVideoItem, iTween.Hash("position", ShowPos, "time", AnimTime, "easeType", iTween.EaseType.easeOutBack));

                StartCoroutine(ShowADVideoItemInCoroutine(AnimTime));

                Mng_Audios.instance.PlayOneShotAudioInMain(AudioEffectInMain.ADVideo);
            }
        }
    }

    /// <summary>
    /// Locks input and escape for twice the slide time, which is 1 s for the 0.5 s slide, then
    /// releases both.
    /// </summary>
    IEnumerator ShowADVideoItemInCoroutine(float AnimTime)
    {
        Mng_MessageBox.instance.SetStateBlockEscape(true);
        UIManager.instance.LockInput();
        yield return new WaitForSeconds(AnimTime * 2f);
        Mng_MessageBox.instance.SetStateBlockEscape(false);
        UIManager.instance.UnlockInput();
    }

    /// <summary>
    /// Called at the start of every Show and before the item video plays.
    /// </summary>
    public void HideADVideo()
    {
        UI_ADVideoItem.SetActive(false);
    }

    /// <summary>
    /// Uses the same billing checks as the offer before hiding the panel and playing the item
    /// video.
    /// </summary>
    void Click_BtnADVideoItem()
    {
        if (Manager_Billing.Instance.CanWatchVideoAD(ADRewardType.Items) == true)
        {
            if (Manager_Billing.Instance.IsThereAvailableVideo(ADRewardType.Items, false) == true)
            {
                HideADVideo();

                Manager_Billing.Instance.ShowVideo(ADRewardType.Items);
            }
        }
    }

    /// <summary>
    /// Set by Show on a mission failure and cleared on every Show. A non-empty value enables the
    /// video button at the end of the reveal.
    /// </summary>
    public string URL;

    /// <summary>
    /// Reports the failed episode, stage and FailCount to analytics and, when the server manager
    /// exists, to the game server log. It then opens URL.
    /// </summary>
    void Click_BtnYouTube()
    {
        Manager_Analytics.CustomEvent("YouTube_Fail", new TrackData[] {
            new TrackData("Episode", Mng_Scenes.instance.playData.EpisodeIndex.Get().ToString()),
            new TrackData("Stage", Mng_Scenes.instance.playData.StageIndex.Get().ToString()),
            new TrackData("FailCount", Mng_Scenes.instance.FailCount)
        });

        if (GameServerManager.Instance != null)
        {
            GameServerManager.Instance.Log("Log_YouTube_Fail", new PostDataSet("EpisodeIndex", Mng_Scenes.instance.playData.EpisodeIndex.Get().ToString()), new PostDataSet("StageIndex", Mng_Scenes.instance.playData.StageIndex.Get().ToString()), new PostDataSet("FailCount", Mng_Scenes.instance.FailCount));
        }

        Application.OpenURL(URL);
    }
}
