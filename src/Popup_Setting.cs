/*
 * Shows the settings popup. It displays the client version, user code, player name, language and
 * flag, plus toggles for notifications, data saving, graphics quality, blood, music, effects and
 * vibration, and two aiming sliders. ShowListener redraws everything from stored preferences and
 * arms a one-shot flag. HideListener uses that flag to write the slider values to PlayerPrefs, so
 * slider changes are stored only when the popup closes. Each toggle has a Renew method that maps
 * stored state to a toggle state and a click handler that writes the flipped state.
 */
using UnityEngine;

public class Popup_Setting : Popup_Parent
{
    //인포창. 
    public UnityText UT_Version = null;
    public UnityText UT_UserCode = null;
    public UnityText UT_PlayerName = null;
    public UnityText UT_LanguageName = null;
    public GameObject UT_Flag = null;
    public PackedSprite PS_Flag = null;

    //게임옵션
    public UIStateToggleBtn TBtn_LocalNoti = null;
    public UIStateToggleBtn TBtn_SaveDataFee = null; // 데이터 요금 절약
    public UIStateToggleBtn TBtn_Quality = null;
    public UIStateToggleBtn TBtn_Blood = null;
    public UIStateToggleBtn TBtn_AudioBGM = null;
    public UIStateToggleBtn TBtn_AudioEffect = null; 
    public UIStateToggleBtn TBtn_Vibration = null;
    public GameObject UI_Coupon = null;

    //조준 옵션
    public UISlider SL_SensitivityController = null;
    public UISlider SL_AccelerationController = null;

    /// <summary>
    /// Set on show and cleared after the first save, so slider values are written at most once per
    /// show.
    /// </summary>
    bool OnConfirmOptionState = false;

    protected override void ShowListener()
    {
        OnConfirmOptionState = true;
        Renew();
    }
    protected override void HideListener()
    {
        ConfirmOptionState();
    }

    public void Renew()
    {
        Manager_BackGround.instance.ShowBackGroundWithLight(Vector3.zero, 1, BackGroundLayer.Main);

        UT_Version.Text = AManager.instance.GetClientVersion().ToString();
        UT_UserCode.Text = GameData.user.UserID.get().ToString();

        // A positive IsBlackList value shows the player name in red.
        if (GameData.game.IsBlackList.get() <= 0)
        {
            UT_PlayerName.Color = Color.white;
        }
        else
        {
            UT_PlayerName.Color = Color.red;
        }

        UT_PlayerName.Text = GameData.user.GetPlayerName();

        RenewLanguage();
        RenewFlag();

        RenewBtnLocalNoti();
        RenewBtnSaveDataFee();
        RenewBtnQuality();
        RenewBtnBlood();
        RenewBtnBGM();
        RenewBtnEffect();
        RenewBtnVibration();

        RenewController();

        // 프리버전에서 쿠폰 비활성화
        if (UI_Coupon != null)
        {
            UI_Coupon.SetActive(true);

            if (AManager.instance.IsPreVersion.get())
            {
                UI_Coupon.SetActive(false);
            }
        }
    }

    //FAQ 버튼
    private void Click_BtnQnA()
    {
    }

    // 회사 소개
    private void Click_BtnCompany()
    {

    }

    private void RenewLanguage()
    {
        // Each language is shown by its own name; a language not covered by the switch leaves the
        // label empty.
        string languageName = string.Empty;

        switch (Localization.instance.currentLanguage)
        {
            case Language.English:
                languageName = "English";
                break;
            case Language.Korean:
                languageName = "한국어";
                break;
            case Language.Spanish:
                languageName = "Español";
                break;
            case Language.Portuguese:
                languageName = "Português";
                break;
            case Language.Indonesian:
                languageName = "Bahasa Indonesia";
                break;
            case Language.Vietnamese:
                languageName = "Tiếng Việt";
                break;
            case Language.ChineseTraditional:
                languageName = "繁體中文";
                break;
            case Language.ChineseSimplified:
                languageName = "简体中文";
                break;
            case Language.French:
                languageName = "Français";
                break;
            case Language.Italian:
                languageName = "Italiano";
                break;
            case Language.Russian:
                languageName = "Pусский";
                break;
            case Language.German:
                languageName = "Deutsch";
                break;
            case Language.Arabic:
                languageName = "العربية";
                break;
            case Language.Polish:
                languageName = "Polski";
                break;
            case Language.Japanese:
                languageName = "日本語";
                break;
            case Language.Thai:
                languageName = "ภาษาไทย";
                break;
        }

        UT_LanguageName.Text = languageName;
    }
    private void RenewFlag()
    {
        // A stored flag name shows the flag sprite; without one, the UT_Flag object is shown
        // instead.
        if (!string.IsNullOrEmpty(GameData.user.FlagName.get()))
        {
            PS_Flag.gameObject.SetActive(true);
            UT_Flag.SetActive(false);

            RenderingEffect.instance.SetFlag(PS_Flag, GameData.user.FlagName.get());
        }
        else
        {
            PS_Flag.gameObject.SetActive(false);
            UT_Flag.SetActive(true);
        }
    }

    // 지역 알림 설정
    private void RenewBtnLocalNoti()
    {
        // The stored value and the toggle state are inverted. Stored 0, which is also the default
        // when the key is missing, shows toggle state 1.
        int ion = PlayerPrefs.GetInt("StateLocalNoti", 0);
        if(ion==0)
            ion = 1;
        else
            ion = 0;

        TBtn_LocalNoti.SetToggleState(ion);
    }
    private void Click_TBtnLocalNoti()
    {
        // Flips the stored value, asks Manager_Notification to rebuild notifications, then redraws
        // the toggle from the new value.
        int ion = PlayerPrefs.GetInt("StateLocalNoti", 0);
        if (ion == 0)
            ion = 1;
        else
            ion = 0;

        PlayerPrefs.SetInt("StateLocalNoti", ion);
        Manager_Notification.instance.RenewNotification(true);
        RenewBtnLocalNoti();
    }

    // BGM 설정
    private void RenewBtnBGM()
    {
        // true maps to toggle state 1 and false to 0; the same mapping is used for every Setting
        // flag below.
        bool ion = Setting.OnAudioBGM;

        int state = 0;
        if (ion)
            state = 1;
        else
            state = 0;
        TBtn_AudioBGM.SetToggleState(state);
    }
    private void Click_TBtnBGM()
    {
        // Writes the opposite of the current flag, e.g. music on stores 0. The effect, vibration,
        // blood and data-saving handlers follow the same pattern.
        bool ion = Setting.OnAudioBGM;

        int state = 0;
        if (ion)
            state = 0;
        else
            state = 1;

        PlayerPrefData.SetStateAudioBGM(state);
    }

    private void RenewBtnEffect()
    {
        bool ion = Setting.OnAudioEffect;

        int state = 0;
        if (ion)
            state = 1;
        else
            state = 0;
        TBtn_AudioEffect.SetToggleState(state);
    }
    private void Click_TBtnEffect()
    {
        bool ion = Setting.OnAudioEffect;

        int state = 0;
        if (ion)
            state = 0;
        else
            state = 1;

        PlayerPrefData.SetStateAudioEffect(state);
    }

    private void RenewBtnVibration()
    {
        bool ion = Setting.OnVibration;

        int state = 0;
        if (ion)
            state = 1;
        else
            state = 0;
        TBtn_Vibration.SetToggleState(state);
    }
    private void Click_TBtnVibration()
    {
        bool ion = Setting.OnVibration;

        int state = 0;
        if (ion)
            state = 0;
        else
            state = 1;

        PlayerPrefData.SetStateVibration(state);
    }

    // 블러드 설정
    private void RenewBtnBlood()
    {
        bool ion = Setting.OnBlood;

        int state = 0;
        if (ion)
            state = 1;
        else
            state = 0;
        TBtn_Blood.SetToggleState(state);
    }
    private void Click_TBtnBlood()
    {
        bool ion = Setting.OnBlood;

        int state = 0;
        if (ion)
            state = 0;
        else
            state = 1;

        PlayerPrefData.SetStateBlood(state);
    }

    // 그래픽 품질 설정
    private void RenewBtnQuality()
    {
        // Quality levels above 1 show as toggle state 1, e.g. level 3 shows 1.
        int q = QualitySettings.GetQualityLevel();
        if (q > 1)
            q = 1;

        TBtn_Quality.SetToggleState(q);
    }
    private void Click_TBtnQuality()
    {
        // Toggle animation 0 selects level 0 with masterTextureLimit 1, which makes Unity load
        // textures at half resolution. Any other index selects level 1 at full resolution. The
        // choice is saved under GraphicQuality, and the toggle is redrawn from the resulting
        // level.
        if (TBtn_Quality.CurAnimIndex == 0)
        {
            QualitySettings.SetQualityLevel(0, true);
            QualitySettings.masterTextureLimit = 1;
            PlayerPrefs.SetInt("GraphicQuality", 0);
        }
        else
        {
            QualitySettings.SetQualityLevel(1, true);
            QualitySettings.masterTextureLimit = 0;
            PlayerPrefs.SetInt("GraphicQuality", 1);
        }

        RenewBtnQuality();
    }
    
    //데이터 세이브 설정
    private void RenewBtnSaveDataFee()
    {
        bool ion = Setting.OnSaveDataFee;

        int state = 0;
        if (ion)
            state = 1;
        else
            state = 0;
        TBtn_SaveDataFee.SetToggleState(state);
    }
    private void Click_TBtnSaveDataFee()
    {
        bool ion = Setting.OnSaveDataFee;

        int state = 0;
        if (ion)
            state = 0;
        else
            state = 1;

        PlayerPrefData.SetStateSaveDataFee(state);
    }

    private void RenewController()
    {
        // Stored values are loaded into both the slider's default and its current value. The
        // literals are the defaults used when nothing has been saved.
        float s = PlayerPrefs.GetFloat("SensitivityController", 0.233333F);

        SL_SensitivityController.defaultValue = s;
        SL_SensitivityController.Value = s;

        float a = PlayerPrefs.GetFloat("AccelerationController", 0F);

        SL_AccelerationController.defaultValue = a;
        SL_AccelerationController.Value = a;

    }
    private void ConfirmOptionState()
    {
        // Only the first hide after a show writes the values; later calls do nothing until
        // ShowListener sets the flag again.
        if (OnConfirmOptionState)
        {
            OnConfirmOptionState = false;

            PlayerPrefs.SetFloat("SensitivityController", SL_SensitivityController.Value);
            PlayerPrefs.SetFloat("AccelerationController", SL_AccelerationController.Value);
        }
    }


    private void Click_BtnModifyPlayerName()
    {
        // The name is not changed here; the player only gets a localized message.
        Mng_MessageBox.instance.OK(Localization.instance.Get("MsgWeWillUpdate"));
    }

    private void Click_BtnCoupon()
    {
        Mng_MessageBox.instance.Coupon();
    }

    // FAQ 밑의 4개 버튼
    private void Click_BtnFAQ()
    {
        // Opens the page outside the game through Application.OpenURL.
        Application.OpenURL("https://helpdesk.example/hc/ko/categories/204234047-%EC%9E%90%EC%A3%BC-%EB%AC%BB%EB%8A%94-%EC%A7%88%EB%AC%B8-FAQ-");
    }
    private void Click_BtnQNA()
    {
        Application.OpenURL("https://helpdesk.example/hc/ko/requests/new");
    }
    private void Click_BtnInformation()
    {
        Application.OpenURL("https://helpdesk.example/hc/ko/articles/230690247-%EA%B0%9C%EC%9D%B8%EC%A0%95%EB%B3%B4%EC%B7%A8%EA%B8%89%EB%B0%A9%EC%B9%A8");
    }
    private void Click_BtnAccessTerm()
    {
        Application.OpenURL("https://helpdesk.example/hc/ko/articles/230826327-%EA%B2%8C%EC%9E%84%EC%9D%B4%EC%9A%A9%EC%95%BD%EA%B4%80");
    }
}
