/*
 * Drives the in-play HUD: the league panels and round label, a league reload bar, the opponent
 * banner shown when a league match starts, a scaled-in timed message, a fading notice banner and a
 * bazooka alert sprite. One scene instance is reached through the lazy instance property. The
 * timed message and the alert animate in coroutines, while the notice fades through a small state
 * machine advanced in FixedUpdate. Every animation steps by Time.deltaTime and yields
 * WaitForFixedUpdate between steps. Awake hides the notice, the timed message and the alert, so
 * those three start hidden until a Show call.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Manager_UIInPlay : MonoBehaviour
{
    public GameObject[] UI_Leagues;
    public UnityText UT_RoundIndex;
    public UnityText UT_TimeCount;
    public UIProgressBar Prg_ReloadTimeInLeague;
    public UnityText UT_ReloadTimeInLeague;

    public GameObject UI_League_Starting;

    public UnityText UT_UserNickName;
    public PackedSprite PS_RankClass;
    public UnityText UT_RankClass;

    public GameObject UI_League_Starting_BGLeft;
    public GameObject UI_League_Starting_BGRight;

    public GameObject UI_Notice;
    public UnityText UT_Notice;
    public PackedSprite PS_BGNotice_Left;
    public PackedSprite PS_BGNotice_Center;
    public PackedSprite PS_BGNotice_Right;
    public PackedSprite PS_AlertBazooka = null;
    /// <summary>
    /// True while the notice animation runs; FixedUpdate leaves the notice alone otherwise.
    /// </summary>
    bool OnShowNotice;
    /// <summary>
    /// Notice phase: 0 fades in, 1 holds, any other value fades out. DeltaTimeNotice is the time
    /// spent in the current phase and is reset at each change.
    /// </summary>
    int StateNotice;
    float DeltaTimeNotice;
    /// <summary>
    /// Generation counter for the timed message: each ShowUITimeCount run takes a new value, and an
    /// older run that sees a different value stops without hiding the text.
    /// </summary>
    int AnimIndexTimeCount;
    /// <summary>
    /// Number of ShowAlertBazooka calls not yet matched by HideAlertBazooka; the alert stays shown
    /// while it is above zero.
    /// </summary>
    int AlertCountBazooka;





    // Static
    static Manager_UIInPlay s_Instance = null;
    /// <summary>
    /// Finds the component in the scene on first use and caches it; while none exists it returns
    /// null and repeats the search on the next access.
    /// </summary>
    public static Manager_UIInPlay instance
    {
        get
        {
            if (s_Instance == null)
            {
                s_Instance = FindObjectOfType(typeof(Manager_UIInPlay)) as Manager_UIInPlay;
            }

            return s_Instance;
        }
    }
    // ~ Static




    // Use this for initialization
    void Awake()
    {        
        HideNotice();
        HideUITimeCount();

        // Only the alert's GameObject is deactivated here; its alpha is set each time it is shown.
        PS_AlertBazooka.gameObject.SetActive(false);
    }





    #region UILeague

    public void HideUILeague()
    {
        for (int i = 0; i < UI_Leagues.Length; i++)
        {
            UI_Leagues[i].SetActive(false);
        }
    }

    public void ShowUILeague()
    {
        for (int i = 0; i < UI_Leagues.Length; i++)
        {
            UI_Leagues[i].SetActive(true);
        }

        // The league reload bar starts at zero and hidden; RenewPrgReloadTimeInLeague reveals it.
        Prg_ReloadTimeInLeague.Value = 0.0f;
        Prg_ReloadTimeInLeague.gameObject.SetActive(false);

        UI_League_Starting.SetActive(false);

        UT_RoundIndex.Text = Localization.instance.Get("ReadyToRound");
        // Only the hue is replaced: the label's current alpha is copied over, so its transparency
        // is not reset to opaque.
        Color TmpColor = Color.white;
        TmpColor.a = UT_RoundIndex.Color.a;
        UT_RoundIndex.Color = TmpColor;
    }

    public void RenewPrgReloadTimeInLeague(float TmpRate, string strTime)
    {
        // On the first update after the bar was hidden, the controller's fire-delay bar is hidden
        // before this bar appears, so the two are not shown together.
        if (!Prg_ReloadTimeInLeague.gameObject.activeInHierarchy)
        {
            Mng_Controller.instance.HidePrgFireDelayTime();
            Prg_ReloadTimeInLeague.gameObject.SetActive(true);
        }

        // TmpRate goes straight to the bar and strTime to its label; neither is checked or clamped
        // here.
        Prg_ReloadTimeInLeague.Value = TmpRate;
        UT_ReloadTimeInLeague.Text = strTime;
    }

    public void HidePrgReloadTimeInLeague()
    {
        Prg_ReloadTimeInLeague.gameObject.SetActive(false);
    }

    public void RenewUIRoundIndex()
    {
        // RoundIndex is shown one-based: a value of 0 reads as the localized round word followed
        // by 1.
        int KillCount = Mng_KillOtherPlayer.instance.RoundIndex.Get();

        UT_RoundIndex.Text = Mng_Text.CombineString(Localization.instance.Get("TextRound"), " ", (KillCount + 1).ToString());
        Color TmpColor = Color.white;
        // The label is red while OnFight is set and white otherwise, keeping its current alpha.
        if (Mng_KillOtherPlayer.instance.OnFight.Get())
        {
            TmpColor = Color.red;
        }
        TmpColor.a = UT_RoundIndex.Color.a;
        UT_RoundIndex.Color = TmpColor;
    }





    public void ShowUILeagueStarting()
    {
        UI_League_Starting.SetActive(true);

        // The banner shows the opponent's rank class and name, read from the scene manager's play
        // data.
        UserPlayData OtherUserPlayData = Mng_Scenes.instance.playData.OtherUserPlayData;

        RenderingEffect.instance.SetImageRankClass(PS_RankClass, UT_RankClass, OtherUserPlayData.RankClass, 0);
        UT_UserNickName.Text = OtherUserPlayData.PlayerName;
    }

    public void RenewUILeagueStarting(float TmpRate)
    {
    }

    public void HideUILeagueStarting()
    {
        UI_League_Starting.SetActive(false);
    }

    #endregion // ~UILeague

    

    #region UITimeCount

    public void ShowUITimeCount(string strMessage, Color TmpColor, bool OnHideAnim)
    {
        // Each call starts a new coroutine; a run still in progress sees the bumped counter at its
        // next step and stops.
        StartCoroutine(ShowUITimeCountnCoroutine(strMessage, TmpColor, OnHideAnim));
    }

    public void HideUITimeCount()
    {
        UT_TimeCount.Text = string.Empty;
        UT_TimeCount.gameObject.SetActive(false);
    }

    IEnumerator ShowUITimeCountnCoroutine(string strMessage, Color TmpColor, bool OnHideAnim)
    {
        // Claiming a new generation before touching the label lets this run take the label over
        // from any older run.
        AnimIndexTimeCount++;
        int AnimIndexTimeCountCurrent = AnimIndexTimeCount;

        UT_TimeCount.gameObject.SetActive(true);

        UT_TimeCount.Text = strMessage;
        UT_TimeCount.Color = TmpColor;

        // The text grows from zero to full scale over 0.2 s with easeInQuad.
        UT_TimeCount.transform.localScale = Vector3.zero;

        bool Escape = false;
        float AnimTime = 0.2f;
        float DeltaTime = 0.0f;
        while (true)
        {
            if (AnimIndexTimeCountCurrent != AnimIndexTimeCount)
            {
                Escape = true;
                break;
            }

            DeltaTime += Time.deltaTime;
            float Rate = DeltaTime / AnimTime;
            if (Rate > 1.0f)
            {
                Rate = 1.0f;
            }

            float AnimRate = ThunderMath.GetAnimRate(Rate, ThunderEaseType.easeInQuad);
            UT_TimeCount.transform.localScale = Vector3.one * Mathf.Lerp(0.0f, 1.0f, AnimRate);

            if (Rate >= 1.0f)
            {
                break;
            }

            yield return new WaitForFixedUpdate();
        }

        if (!Escape)
        {
            // Hold phase: the text stays 0.75 s, or only 0.1 s when a hide animation follows.
            AnimTime = 0.75f;
            if (OnHideAnim)
            {
                AnimTime = 0.1f;
            }
            DeltaTime = 0.0f;
            while (true)
            {
                if (AnimIndexTimeCountCurrent != AnimIndexTimeCount)
                {
                    Escape = true;
                    break;
                }

                DeltaTime += Time.deltaTime;
                float Rate = DeltaTime / AnimTime;
                if (Rate >= 1.0f)
                {
                    break;
                }

                yield return new WaitForFixedUpdate();
            }
        }

        // With OnHideAnim the text flashes toward white and back, waits 0.4 s, then fades out;
        // without it the text is hidden right after the hold.
        if (OnHideAnim)
        {
            if (!Escape)
            {
                Color TmpOriginColor = UT_TimeCount.Color;
                AnimTime = 0.25f;
                DeltaTime = 0.0f;
                while (true)
                {
                    if (AnimIndexTimeCountCurrent != AnimIndexTimeCount)
                    {
                        Escape = true;
                        break;
                    }

                    DeltaTime += Time.deltaTime;
                    float Rate = DeltaTime / AnimTime;
                    if (Rate > 1.0f)
                    {
                        Rate = 1.0f;
                    }

                    // sin(Rate·π) goes 0 to 1 to 0, so the color reaches white at 0.125 s and is
                    // back to its starting color at 0.25 s.
                    float SinRate = Mathf.Sin(Rate * Mathf.PI);
                    UT_TimeCount.Color = Color.Lerp(TmpOriginColor, Color.white, SinRate);

                    if (Rate >= 1.0f)
                    {
                        break;
                    }

                    yield return new WaitForFixedUpdate();
                }

                if (!Escape)
                {
                    yield return new WaitForSeconds(0.4f);
                }
            }

            if (!Escape)
            {
                // Alpha fades from 1 to 0 over 0.2 s with easeInQuad. The current color is the
                // starting point, so the hue stays the same.
                TmpColor = UT_TimeCount.Color;
                AnimTime = 0.2f;
                DeltaTime = 0.0f;
                while (true)
                {
                    if (AnimIndexTimeCountCurrent != AnimIndexTimeCount)
                    {
                        Escape = true;
                        break;
                    }

                    DeltaTime += Time.deltaTime;
                    float Rate = DeltaTime / AnimTime;
                    float AnimRate = ThunderMath.GetAnimRate(Rate, ThunderEaseType.easeInQuad);
                    TmpColor.a = Mathf.Lerp(1.0f, 0.0f, AnimRate);
                    UT_TimeCount.Color = TmpColor;

                    if (Rate >= 1.0f)
                    {
                        break;
                    }

                    yield return new WaitForFixedUpdate();
                }
            }
        }

        // A superseded run leaves the text alone, because a newer run now owns it.
        if (!Escape)
        {
            HideUITimeCount();
        }
    }

    #endregion //~UITimeCount



    #region Notice

    public void ShowNotice(string strNotice)
    {
        UI_Notice.SetActive(true);

        float Width = 0f;

        if (UT_Notice != null && UT_Notice.unityText != null)
        {
            // The text is set before measuring, so preferredWidth reflects the new message.
            UT_Notice.Text = strNotice;

            Width = UT_Notice.unityText.preferredWidth;
            // The width is capped at the text rect's width. With a preferred width of 300 and a
            // 400-wide rect, Width stays 300 and the end pieces sit at x = -150 and 150.
            if (Width >= UT_Notice.unityText.rectTransform.rect.width)
            {
                Width = UT_Notice.unityText.rectTransform.rect.width;
            }
        }

        PS_BGNotice_Left.transform.localPosition = new Vector3(-(Width * 0.5f), 0f, 0f);
        PS_BGNotice_Right.transform.localPosition = new Vector3(Width * 0.5f, 0f, 0f);
        // The center piece is Width minus the left piece's width. Width stays 0 when the text
        // component is missing.
        PS_BGNotice_Center.SetSize((Width - PS_BGNotice_Left.width), PS_BGNotice_Center.height);

        OnShowNotice = true;
        // Restarting at phase 0 with alpha 0 makes a new notice replace one still showing and fade
        // in from transparent.
        StateNotice = 0;
        DeltaTimeNotice = 0.0f;
        SetAlphaNotice(0.0f);
    }

    void HideNotice()
    {
        OnShowNotice = false;
        StateNotice = 0;
        DeltaTimeNotice = 0.0f;

        UT_Notice.Text = string.Empty;
        UI_Notice.SetActive(false);
    }

    void FixedUpdate()
    {
        if (OnShowNotice)
        {
            // The phases fade in over 0.15 s, hold for 1 s and fade out over 0.5 s, after which
            // HideNotice ends it, about 1.65 s in all.
            DeltaTimeNotice += Time.deltaTime;
            if (StateNotice == 0)
            {
                float TmpRate = DeltaTimeNotice / 0.15f;
                if (TmpRate > 1.0f)
                {
                    TmpRate = 1.0f;
                }
                SetAlphaNotice(TmpRate);

                if (TmpRate >= 1.0f)
                {
                    StateNotice = 1;
                    DeltaTimeNotice = 0.0f;
                }
            }
            else if (StateNotice == 1)
            {
                if (DeltaTimeNotice >= 1.0f)
                {
                    StateNotice = 2;
                    DeltaTimeNotice = 0.0f;
                }
            }
            else
            {
                float TmpRate = DeltaTimeNotice / 0.5f;
                if (TmpRate > 1.0f)
                {
                    TmpRate = 1.0f;
                }
                SetAlphaNotice(1.0f - TmpRate);

                if (TmpRate >= 1.0f)
                {
                    HideNotice();
                }
            }
        }
    }

    void SetAlphaNotice(float Alpha)
    {
        Color TmpColor = Color.white;

        TmpColor.a = Alpha;
        UT_Notice.Color = TmpColor;

        TmpColor = Color.black;
        // Backgrounds are black at 70% of the text's alpha, so at full opacity their alpha is 0.7.
        TmpColor.a = (Alpha * 0.7f);

        PS_BGNotice_Left.Color = TmpColor;
        PS_BGNotice_Right.Color = TmpColor;
        PS_BGNotice_Center.Color = TmpColor;
    }

    #endregion //~Notice




    public void ShowAlertBazooka()
    {
        // Only the first request activates the sprite and starts the fade-in; later ones just
        // count. For example, show, show, hide leaves the count at 1 and the alert visible.
        if (AlertCountBazooka <= 0)
        {
            AlertCountBazooka = 0;
            PS_AlertBazooka.gameObject.SetActive(true);

            StartCoroutine(ShowAlertBazookaInCoroutine());
        }

        AlertCountBazooka++;
    }

    IEnumerator ShowAlertBazookaInCoroutine()
    {
        float AnimTime = 0.1f;
        float DeltaTime = 0.0f;

        Color TmpColor = PS_AlertBazooka.Color;
        TmpColor.a = 0.0f;
        PS_AlertBazooka.Color = TmpColor;

        while (true)
        {
            DeltaTime += Time.deltaTime;
            float Rate = (DeltaTime / AnimTime);
            if (Rate > 1.0f)
            {
                Rate = 1.0f;
            }

            TmpColor.a = Rate;
            PS_AlertBazooka.Color = TmpColor;

            if (Rate >= 1.0f)
            {
                break;
            }

            yield return new WaitForFixedUpdate();
        }
    }

    public void HideAlertBazooka()
    {
        // The count is clamped at zero so extra hides do not leave it negative; the fade-out
        // starts once it reaches zero.
        AlertCountBazooka--;
        if (AlertCountBazooka <= 0)
        {
            AlertCountBazooka = 0;

            StartCoroutine(HideAlertBazookaInCoroutine());
        }
    }

    IEnumerator HideAlertBazookaInCoroutine()
    {
        float AnimTime = 0.1f;
        float DeltaTime = 0.0f;

        // Alpha is set to 0 before the loop, then driven from 1 to 0 over 0.1 s, and the object is
        // deactivated at the end unless the alert is requested again meanwhile.
        Color TmpColor = PS_AlertBazooka.Color;
        TmpColor.a = 0.0f;
        PS_AlertBazooka.Color = TmpColor;

        while (true)
        {
            if (AlertCountBazooka > 0)
            {
                yield break;
            }

            DeltaTime += Time.deltaTime;
            float Rate = (DeltaTime / AnimTime);
            if (Rate > 1.0f)
            {
                Rate = 1.0f;
            }

            TmpColor.a = 1.0f - Rate;
            PS_AlertBazooka.Color = TmpColor;

            if (Rate >= 1.0f)
            {
                break;
            }

            yield return new WaitForFixedUpdate();
        }

        PS_AlertBazooka.gameObject.SetActive(false);
    }
}
