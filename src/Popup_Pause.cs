/*
 * Runs the pause popup. Show records whether the default UI camera was active, turns it on, fills
 * the panel for the current play type and syncs the audio, vibration and controller widgets with
 * stored settings; Hide restores that camera state. In the sensitivity tutorial, Show also removes
 * the play dialogue and points the touch arrow at the OK button, and continuing ends that tutorial
 * step. The continue, main-menu and retry handlers each save the slider values before acting.
 */
using UnityEngine;

public class Popup_Pause : MonoBehaviour
{
    public GameObject UI_Mission;
    public GameObject UI_Training;
    public GameObject UI_RankEpisode;
    public GameObject UI_NewWeapon;

    public UnityText UT_Title;
    
    public QuestState[] QuestStates;

    public UnityText UT_ScoreInTraining;
    public UnityText[] UT_ScoreLimitInTraining;

    public UIStateToggleBtn TBtn_AudioBGM;
    public UIStateToggleBtn TBtn_AudioEffect;
    public UIStateToggleBtn TBtn_Vibration;

    public UISlider SL_SensitivityController;
    public UISlider SL_AccelerationController;

    public UI_Price UI_Price_RankEpisodeScore;

    public PackedSprite PS_Image;
    public UnityText UT_Name;
    public PackedSprite PS_Class;
    public UnityText UT_Class;

    public UIButton Btn_OK;

    /// <summary>
    /// Set by the first continue click, so repeated clicks run PauseOff and the rest only once;
    /// Show clears it.
    /// </summary>
    private bool BlockBtns;

    private bool OriginCameraState;
    
    public void Show()
    {
        gameObject.SetActive(true);

        BlockBtns = false;

        if (null != GameManager.instance)
        {
            // Saved before the camera is forced on, so Hide can put it back as it was.
            OriginCameraState = GameManager.instance.CameraUIDefault.activeInHierarchy;
            GameManager.instance.CameraUIDefault.SetActive(true);
        }

        UI_Mission.SetActive(false);
        UI_Training.SetActive(false);
        UI_RankEpisode.SetActive(false);
        UI_NewWeapon.SetActive(false);

        // Default title. Only Mission replaces it, with one-based episode and stage numbers. Play
        // types not listed leave all four panels hidden.
        string TmpTitle = Localization.instance.Get("Popup_Pause");
        switch (Mng_Scenes.instance.playData.playType)
        {
            case PlayType.Mission:
                {
                    TmpTitle = Mng_Text.CombineString(new string[] { (Mng_Scenes.instance.playData.EpisodeIndex.get() + 1).ToString(), "-",
                        (Mng_Scenes.instance.playData.StageIndex.get() + 1).ToString() });
                    ShowStarCount();                    
                    break;
                }
            case PlayType.Training:
                {
                    ShowTraining();
                    break;
                }
            case PlayType.RankEpisode:
                {
                    ShowRankEpisode();
                    break;
                }
            case PlayType.NewWeapon:
                {
                    ShowNewWeapon();
                    break;
                }
        }

        UT_Title.Text = TmpTitle;

        RenewBtnBGM();
        RenewBtnEffect();
        RenewBtnVibration();
        RenewController();
        
        //튜토리얼 일 때
        if (null != Manager_Tutorial_Play.instance && GameManager.instance.OnTutorial && TutorialType.Sensitivity == GameManager.instance.tutorialType)
        {
            //다이얼로그 오프
            DialogueInPlay TmpDialogueInPlay = FindObjectOfType(typeof(DialogueInPlay)) as DialogueInPlay;
            if (null != TmpDialogueInPlay)
            {
                Destroy(TmpDialogueInPlay.gameObject);
            }

            //퍼즈메뉴의 OK버튼의 손가락 띄우기
            TutoArrowForTouch TutoArrow = Mng_MessageBox.instance.GetTutoArrowForTouch();
            if (null != TutoArrow)
            {
                ArrowData TmpArrowData = new ArrowData(Btn_OK.transform.position, 45f, Btn_OK, null);
                TutoArrow.AddArrowData(TmpArrowData);
                TutoArrow.Show();
            }
        }
    }

    /// <summary>
    /// The camera is restored only if GameManager exists; the popup is deactivated either way.
    /// </summary>
    public void Hide()
    {
        if (null != GameManager.instance)
        {
            GameManager.instance.CameraUIDefault.SetActive(OriginCameraState);
        }
        
        gameObject.SetActive(false);
    }

    //미션
    private void ShowStarCount()
    {
        UI_Mission.SetActive(true);

        int EpisodeIndex = Mng_Scenes.instance.playData.EpisodeIndex.get();
        int StageIndex = Mng_Scenes.instance.playData.StageIndex.get();

        StageQuest[] StageQuests = CVStageQuest.GetQuest(EpisodeIndex, StageIndex);

        // Quest slots beyond the stage's quest count keep whatever text they already had.
        for (int i = 0; i < QuestStates.Length; i++)
        {
            if (i < StageQuests.Length)
            {
                float Key = Mng_StageQuest.GetGoalValue(StageQuests[i], Mng_Scenes.instance.playData.SelectedSummeryStage);

                string Str = Mng_Text.GetStageQuestGoal(StageQuests[i].Type, Key);

                QuestStates[i].Init(Str);
            }
        }

        //미션 달성한 경우
        float Quest0 = 0;
        float Quest1 = 0;
        float Quest2 = 0;
        // When the stored stage state is 2, each quest with a positive record counts as fully met
        // (1). The others stay 0 and get their progress computed below.
        if (new SInt(GameData.GetStageState(EpisodeIndex, StageIndex)).get() == 2)
        {
            StageRecord TmpStageRecord = StageRecords.GetStageRecord(EpisodeIndex, StageIndex);
            if (0 < TmpStageRecord.Quest0) { Quest0 = 1; }
            if (0 < TmpStageRecord.Quest1) { Quest1 = 1; }
            if (0 < TmpStageRecord.Quest2) { Quest2 = 1; }
        }
        
        //미션 달성 도중인 경우

        if (Quest0 < 1)
        {
            Quest0 = Mng_StageQuest.GetPercentStageQuest(StageQuests[0], Mng_Scenes.instance.playData.SelectedSummeryStage);
        }
        if (Quest1 < 1)
        {
            Quest1 = Mng_StageQuest.GetPercentStageQuest(StageQuests[1], Mng_Scenes.instance.playData.SelectedSummeryStage);
        }
        if (Quest2 < 1)
        {
            Quest2 = Mng_StageQuest.GetPercentStageQuest(StageQuests[2], Mng_Scenes.instance.playData.SelectedSummeryStage);
        }

        QuestStates[0].SetValue(Quest0);
        QuestStates[1].SetValue(Quest1);
        QuestStates[2].SetValue(Quest2);
    }

    //트레이닝
    private void ShowTraining()
    {
        UI_Training.SetActive(true);

        // Shown with thousands separators, e.g. 12345 as 12,345 under an English culture.
        UT_ScoreInTraining.Text = Mng_Players.instance.playerDatas[0].Score.get().ToString("N0");

        for (int i = 0; i < UT_ScoreLimitInTraining.Length; i++)
        {
            // Label i shows the score limit for result class i.
            int Value = CVTraining.GetLimitScoreForResultClass(i);

            UT_ScoreLimitInTraining[i].Text = Value.ToString("N0");
        }
    }

    //챌린지
    private void ShowRankEpisode()
    {
        UI_RankEpisode.SetActive(true);
     
        // Rounded up before formatting, so 10.2 shows as 11.
        UI_Price_RankEpisodeScore.Text = Mathf.CeilToInt(Mng_Players.instance.playerDatas[0].Score.get()).ToString("N0");
    }

    //신무기
    private void ShowNewWeapon()
    {
        UI_NewWeapon.SetActive(true);

        int WeaponType = Mng_Scenes.instance.playData.MyUserPlayData.weapon.Type.get();

        if (null != RenderingEffect.instance)
        {
            RenderingEffect.instance.SetImageWeapon(PS_Image, WeaponType);
            // Integer division puts two weapon types in each class, e.g. types 4 and 5 both give
            // class index 2.
            int WeaponTypeForClassType = WeaponType / 2;
            RenderingEffect.instance.SetClass(PS_Class, UT_Class, WeaponTypeForClassType);
        }

        // The localization key is "WeaponName" joined with the type number.
        UT_Name.Text = Localization.instance.Get(Mng_Text.CombineString(new string[] { "WeaponName", WeaponType.ToString() }));
    }

    //옵션
    private void RenewBtnBGM()
    {
        // For all three option toggles, state 1 means on and 0 means off.
        bool BGMState = Setting.OnAudioBGM;

        int BGMStateNumber = 0;

        if (BGMState == true)
        { BGMStateNumber = 1; }
        else
        { BGMStateNumber = 0; }

        TBtn_AudioBGM.SetToggleState(BGMStateNumber);
    }

    /// <summary>
    /// Stores the opposite of the current setting, flipping BGM; the toggle itself is not redrawn
    /// here.
    /// </summary>
    private void Click_TBtnBGM()
    {
        bool BGMState = Setting.OnAudioBGM;

        int BGMStateNumber = 0;

        if (BGMState == true)
        { BGMStateNumber = 0; }
        else
        { BGMStateNumber = 1; }

        PlayerPrefData.SetStateAudioBGM(BGMStateNumber);//BGM 상태 전환
    }

    private void RenewBtnEffect()
    {
        bool EffectState = Setting.OnAudioEffect;

        int EffectStateNumber = 0;

        if (EffectState == true)
        { EffectStateNumber = 1; }
        else
        { EffectStateNumber = 0; }

        TBtn_AudioEffect.SetToggleState(EffectStateNumber);
    }

    /// <summary>
    /// Flips the effect-sound setting the same way as BGM.
    /// </summary>
    private void Click_TBtnEffect()
    {
        bool EffectState = Setting.OnAudioEffect;

        int EffectStateNumber = 0;

        if (EffectState == true)
        { EffectStateNumber = 0; }
        else
        { EffectStateNumber = 1; }

        PlayerPrefData.SetStateAudioEffect(EffectStateNumber);//효과음 상태 전환
    }

    private void RenewBtnVibration()
    {
        bool VibrationState = Setting.OnVibration;

        int VibrationStateNumber = 0;

        if (VibrationState == true)
        { VibrationStateNumber = 1; }
        else
        { VibrationStateNumber = 0; }

        TBtn_Vibration.SetToggleState(VibrationStateNumber);
    }

    /// <summary>
    /// Flips vibration the same way.
    /// </summary>
    private void Click_TBtnVibration()
    {
        bool VibrationState = Setting.OnVibration;

        int VibrationStateNumber = 0;

        if (VibrationState == true)
        { VibrationStateNumber = 0; }
        else
        { VibrationStateNumber = 1; }

        PlayerPrefData.SetStateVibration(VibrationStateNumber);//바이브레이션 상태 전환
    }

    private void RenewController()
    {
        //감도
        float PrevValueOfSensitivityController = PlayerPrefs.GetFloat("SensitivityController", 0.233333f);

        SL_SensitivityController.defaultValue = PrevValueOfSensitivityController;
        SL_SensitivityController.Value = PrevValueOfSensitivityController;

        //가속도
        float PrevValueOfAccelerationController = PlayerPrefs.GetFloat("AccelerationController", 0f);

        SL_AccelerationController.defaultValue = PrevValueOfAccelerationController;
        SL_AccelerationController.Value = PrevValueOfAccelerationController;
    }
    
    public void Click_BtnContinue()
    {
        // Guards against double clicks; the other handlers rely on GameManager.OnLoadScene
        // instead.
        if (BlockBtns) { return; }
        BlockBtns = true;

        GameManager.instance.PauseOff();

        ConfirmOptionState();

        //튜토리얼 일 때
        if (null != Manager_Tutorial_Play.instance && GameManager.instance.OnTutorial && TutorialType.Sensitivity == GameManager.instance.tutorialType)
        {
            GameManager.instance.OnTutorial = false;
            Mng_Controller.instance.OnStopJoystick = false;
            Manager_Tutorial_Play.instance.StartTutorialAttackInMission();
        }

        Hide();
    }

    private void Click_BtnGoToMainMenu()
    {
        // Settings are saved even when a scene load is already under way and the call then
        // returns.
        ConfirmOptionState();

        if (GameManager.instance.OnLoadScene) { return; }
        GameManager.instance.GoToMainMenu();
    }

    private void Click_BtnRetry()
    {
        ConfirmOptionState();

        if (GameManager.instance.OnLoadScene) { return; }
        GameManager.instance.Retry();
    }

    private void ConfirmOptionState()
    {
        // The sliders are saved first, then the controller renews its sensitivity so the new
        // values take effect in play.
        UnityEngine.PlayerPrefs.SetFloat("SensitivityController", SL_SensitivityController.Value);
        UnityEngine.PlayerPrefs.SetFloat("AccelerationController", SL_AccelerationController.Value);
        Mng_Controller.instance.RenewSensitivityController();
    }
}
