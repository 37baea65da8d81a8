/*
 * Compares the player's mission weapon and armor against a stage's demand spec and displays the
 * result. Each of the two has a status sprite and an alert light, and there is also a difficulty
 * label plus an arrow placed between two markers. Renew computes all of this in one pass, may
 * start the upgrade tutorials for two specific stages, and then arms a four-step loop in
 * FixedUpdate that fades the alert lights in, holds, fades them out and holds again. The two
 * buttons open a speech bubble near the matching sprite, and clicking the same button again closes
 * it.
 */
using UnityEngine;

public class UI_DemandSpec : MonoBehaviour
{
    /// <summary>
    /// Sets the loop timing: 0.25 s fade in, 0.30 s hold, 0.25 s fade out and 0.30 s hold, so one
    /// cycle lasts 1.1 s. DelayTime is also the first value of the tutorial dialogue's Vector2.
    /// </summary>
    private const float FadeTime = 0.25f;
    private const float DelayTime = 0.30f;

    public GameObject UI_DemandSpec_Damage;
    public GameObject UI_DemandSpec_Health;

    public PackedSprite PS_DemandSpec_Damage;
    public PackedSprite PS_DemandSpec_Health;

    public Dialogue_DemandSpec dialogueDemandSpec;

    public PackedSprite PS_AlertLight_Damage;
    public PackedSprite PS_AlertLight_Health;

    public PackedSprite PS_Difficulty;
    public UnityText UT_DifficultyRate;
    public GameObject PS_DifficultyRateArrow;
    public Transform Tf_DifficultyRateStart;
    public Transform Tf_DifficultyRateEnd;

    /// <summary>
    /// OnAlertAnim gates FixedUpdate. AnimState and AnimDelta hold the current step and the time
    /// spent in it. The two target colors are the full-alpha alert colors chosen in Renew.
    /// </summary>
    private bool OnAlertAnim;
    private int AnimState; // 0 : Demage -> 1 : Hold -> 2 : Demage Clear -> 3 : Hold
    private float AnimDelta;
    private Color TargetColorDemage;
    private Color TargetColorHealth;

    /// <summary>
    /// First removes any bubble left over through Mng_MainUI. It then reads the selected episode
    /// and stage from the scene play data, and the gear and abilities from the Mission user data.
    /// </summary>
    public void Renew(UI_DemandSpecFrom UIDemandSpecFrom, DemandSpec demandSpec)
    {
        // 기존에 남아있을 수 있는 말풍선 정리
        Mng_MainUI.instance.DestroyDemandSpec();

        // 유저 데이터에서 능력치를 가져온 후, 능력치를 받아서 표시
        // {
        int SelectedMission = Mng_Scenes.instance.playData.EpisodeIndex.get();
        int SelectedStage = Mng_Scenes.instance.playData.StageIndex.get();
        // When the stage is blocked, the weapon result always gets the red under-requirement look
        // below, whatever its value.
        bool IsBlockedStage = Mng_PopupInLobby.instance.popupStageInfo.IsBlockedStage(SelectedMission, SelectedStage);
        UserPlayData TmpUserPlayData = GameData.GetMyUserPlayData(PlayType.Mission);
        PlayerAbilities TmpPlayerAbilities = TmpUserPlayData.GetPlayerAbilities();
        // }

        int Result;
        // 공격력에 대한 부분
        Result = DemandSpecs.GetRecommendActionInDemandSpecWeapon(TmpUserPlayData.weapon, demandSpec);
        // A result of -100 means no alert, so the sprite plays 0 and the light is hidden. Any
        // other negative value gets the over look in yellow (255, 214, 0), and zero or a positive
        // value gets the under look in red (250, 15, 51).
        if (Result == -100)
        { // 알람을 표시 안해도됨
            this.PS_DemandSpec_Damage.PlayAnim(0); // 알겠다 생겸
            this.PS_AlertLight_Damage.gameObject.SetActive(false);
        }
        else
        {
            this.PS_AlertLight_Damage.gameObject.SetActive(true);

            if ((IsBlockedStage == false) && (Result < 0))
            { // 초과
                this.PS_DemandSpec_Damage.PlayAnim(1);
                this.TargetColorDemage = Supporter.GetColorFromInteger(255, 214, 0, 255);
            }
            else
            { // 미달
                this.PS_DemandSpec_Damage.PlayAnim(2);
                this.TargetColorDemage = Supporter.GetColorFromInteger(250, 15, 51, 255);
            }
            // The weapon tutorial needs all of these: a call from StageInfo, a damage widget,
            // episode 0 and stage 1. StartTutorial is evaluated last, so it is asked only after
            // the other conditions pass.
            if ((UIDemandSpecFrom == UI_DemandSpecFrom.StageInfo)
                && (UI_DemandSpec_Damage != null)
                && (demandSpec.Episode == 0)
                && (demandSpec.Stage == 1)
                && (Manager_Tutorial_Main.instance.StartTutorial(TutorialType.UpgradeWeapon) == true))
            { // 첫번째 권장사항

                // 권장사항에 맞지 않는 능력치인 경우
                if (TmpUserPlayData.weapon.Type.get() <= 0 && TmpUserPlayData.weapon.Level.get() <= 0)
                {
                    // Gear with type and level both at most 0 still needs upgrading. In that case
                    // an arrow is pointed at the damage widget and the team leader line is queued.
                    TutoArrowForTouch TmpArrowForTouch = Mng_MessageBox.instance.GetTutoArrowForTouch();
                    // Without an arrow, neither the arrow nor the dialogue is shown.
                    if (TmpArrowForTouch != null)
                    {
                        ArrowData TmpArrowData = new ArrowData(UI_DemandSpec_Damage.transform.position, 0.0f, null, UI_DemandSpec_Damage);
                        TmpArrowForTouch.AddArrowData(TmpArrowData);
                        TmpArrowForTouch.Show();

                        {
                            DialogueInPlay TmpDialogueInPlay = Manager_Tutorial_Main.instance.GetDialogueInPlay(false);
                            TmpDialogueInPlay.AddDialogue(new DialogueContent(DialogueCharacter.TeamLeader, Localization.instance.Get("Tuto_UpgradeWeapon0"), new Vector2(DelayTime, 0.175f), true, true));
                            TmpDialogueInPlay.Show();
                        }
                    }
                    else { }
                }
                else
                {
                    // The gear is already upgraded, so the tutorial is marked cleared and saved
                    // before the tutorial manager is reset.
                    GameData.tutorial.ClearTutorial(TutorialType.UpgradeWeapon);
                    GameData.SaveGameData();
                    Manager_Tutorial_Main.instance.ResetTutorial();
                }
            }
            else { }
        }

        // 방어력에 대한 부분
        Result = DemandSpecs.GetRecommendActionInDemandSpecArmor(TmpUserPlayData.armor, demandSpec);
        // The armor check has only two looks: -100 hides the light, and any other value shows
        // sprite 1 in yellow. Unlike the weapon check, IsBlockedStage plays no part here.
        if (Result == -100)
        { // 알람을 표시 안해도됨
            this.PS_DemandSpec_Health.PlayAnim(0); // 알겠다 생겸
            this.PS_AlertLight_Health.gameObject.SetActive(false);
        }
        else
        {
            this.PS_AlertLight_Health.gameObject.SetActive(true);

            this.PS_DemandSpec_Health.PlayAnim(1); // 미달
            this.TargetColorHealth = Supporter.GetColorFromInteger(255, 214, 0, 255);

            // Follows the same tutorial flow as the weapon, for episode 0 stage 5 and
            // UpgradeArmor, with the arrow pointing at the health widget.
            if ((UIDemandSpecFrom == UI_DemandSpecFrom.StageInfo)
                && (UI_DemandSpec_Health != null)
                && (demandSpec.Episode == 0)
                && (demandSpec.Stage == 5)
                && (Manager_Tutorial_Main.instance.StartTutorial(TutorialType.UpgradeArmor) == true))
            { // 첫번째 권장사항

                // 권장사항에 맞지 않는 능력치인 경우
                if (TmpUserPlayData.armor.Type.get() <= 0 && TmpUserPlayData.armor.Level.get() <= 0)
                {
                    TutoArrowForTouch TmpArrowForTouch = Mng_MessageBox.instance.GetTutoArrowForTouch();
                    if (TmpArrowForTouch != null)
                    {
                        ArrowData TmpArrowData = new ArrowData(UI_DemandSpec_Health.transform.position, 0.0f, null, UI_DemandSpec_Health);
                        TmpArrowForTouch.AddArrowData(TmpArrowData);
                        TmpArrowForTouch.Show();

                        {
                            DialogueInPlay TmpDialogueInPlay = Manager_Tutorial_Main.instance.GetDialogueInPlay(false);
                            TmpDialogueInPlay.AddDialogue(new DialogueContent(DialogueCharacter.TeamLeader, Localization.instance.Get("Tuto_UpgradeArmor0"), new Vector2(DelayTime, 0.175f), true, true));
                            TmpDialogueInPlay.Show();
                        }
                    }
                    else { }
                }
                else
                {
                    GameData.tutorial.ClearTutorial(TutorialType.UpgradeArmor);
                    GameData.SaveGameData();
                    Manager_Tutorial_Main.instance.ResetTutorial();
                }
            }
            else { }
        }

        // 난이도 비율
        float Per = DemandSpecs.GetLODRateByWeapon(demandSpec, TmpPlayerAbilities.Damage);
        // The arrow sits between the two markers at fraction Per, so Per 0.5 puts it midway.
        // Vector3.Lerp clamps Per to 0..1, so values outside that range pin the arrow to an end.
        this.PS_DifficultyRateArrow.transform.position = Vector3.Lerp(this.Tf_DifficultyRateStart.position, this.Tf_DifficultyRateEnd.position, Per);
        string TmpDifficultyRateSTR = string.Empty;
        int TmpDifficultyRateIMG = 0;
        // The LOD state picks a localization key and one of three images: states 0–1 use image 0,
        // state 2 uses 1 and states 3–4 use 2. Any other state leaves the key empty and the image
        // at 0.
        switch (DemandSpecs.GetLODStateByWeapon(demandSpec, TmpUserPlayData.weapon, TmpPlayerAbilities.Damage))
        {
            case 0: TmpDifficultyRateSTR = "DifficultyRateVeryEasy"; TmpDifficultyRateIMG = 0; break;
            case 1: TmpDifficultyRateSTR = "DifficultyRateEasy"; TmpDifficultyRateIMG = 0; break;
            case 2: TmpDifficultyRateSTR = "DifficultyRateNormal"; TmpDifficultyRateIMG = 1; break;
            case 3: TmpDifficultyRateSTR = "DifficultyRateHard"; TmpDifficultyRateIMG = 2; break;
            case 4: TmpDifficultyRateSTR = "DifficultyRateVeryHard"; TmpDifficultyRateIMG = 2; break;
        }
        if (this.UT_DifficultyRate != null)
        {
            this.UT_DifficultyRate.Text = Localization.instance.Get(TmpDifficultyRateSTR);
        }
        if (this.PS_Difficulty != null)
        {
            // The image index is range-checked against the sprite's animations before it plays.
            if (0 <= TmpDifficultyRateIMG && TmpDifficultyRateIMG < this.PS_Difficulty.animations.Length)
            {
                this.PS_Difficulty.PlayAnim(TmpDifficultyRateIMG);
            }
        }


        // 애니메이션 시작 처리
        this.AnimState = 0; // Demage Start
        // Restarts the loop at the fade-in step. Each visible light is set to its target color at
        // zero alpha, so the fade starts from transparent.
        this.AnimDelta = 0.0f; // 초기화
        if (PS_AlertLight_Damage.gameObject.activeInHierarchy == true)
        {
            Color TmpColor = this.TargetColorDemage;
            TmpColor.a = 0.0f;
            this.PS_AlertLight_Damage.Color = TmpColor;
        }
        if (PS_AlertLight_Health.gameObject.activeInHierarchy == true)
        {
            Color TmpColor = this.TargetColorHealth;
            TmpColor.a = 0.0f;
            this.PS_AlertLight_Health.Color = TmpColor;
        }

        // The loop runs only when at least one light is visible. activeInHierarchy is read after
        // the SetActive calls above, so it also depends on the parents being active.
        if ((PS_AlertLight_Damage.gameObject.activeInHierarchy == true) || (PS_AlertLight_Health.gameObject.activeInHierarchy == true))
        {
            this.OnAlertAnim = true;
        }
        else
        {
            this.OnAlertAnim = false;
        }
    }

    /// <summary>
    /// Index 0 is the damage bubble and 1 the health bubble. ShowDialogueDemandSpec uses the same
    /// index to pick the anchor sprite.
    /// </summary>
    private void Click_BtnDemandSpecDamage()
    {
        ShowDialogueDemandSpec(0);
    }

    private void Click_BtnDemandSpecHealth()
    {
        ShowDialogueDemandSpec(1);
    }

    // 권장사항 클릭시 팝업을 표시하는 개념
    private void ShowDialogueDemandSpec(int DialogueIndex)
    {
        // Any open bubble is hidden first. If it had the clicked index, the method stops there, so
        // a second click on the same button acts as a toggle.
        if (this.dialogueDemandSpec != null)
        {
            int Index = this.dialogueDemandSpec.SelectedDialogueIndex.get();
            // 정리 해주고 Index를 변경
            HideDialogue();

            // 해제 클릭 처리
            if (DialogueIndex == Index)
            { // 이전 말풍선을 표시중이였다면
                return;
            }
        }
        else { }

        // {
        Dialogue_DemandSpec TmpDialogue_DemandSpec = Manager_AssetBundle.instance.GetGameObjectWithInstantiate("prefab_ui_messagebox_other", "Dialogue_DemandSpec", Vector3.zero, Quaternion.identity).GetComponent<Dialogue_DemandSpec>();
        // A new bubble is instantiated from the asset bundle on each open. The field is replaced
        // with it, and HideDialogue and the next click act on that instance.
        this.dialogueDemandSpec = TmpDialogue_DemandSpec;
        if (TmpDialogue_DemandSpec != null)
        {
            Vector3 TmpTargetPosition = Vector3.zero;

            // The bubble is placed at the matching status sprite; any index other than 0 or 1
            // leaves it at the origin.
            switch (DialogueIndex)
            {
                case 0: TmpTargetPosition = PS_DemandSpec_Damage.transform.position; break;
                case 1: TmpTargetPosition = PS_DemandSpec_Health.transform.position; break;
            }

            TmpDialogue_DemandSpec.Init(DialogueIndex, TmpTargetPosition, false);
        }
        else { }

        // }
    }

    public void HideDialogue()
    {
        if (this.dialogueDemandSpec != null)
        {
            this.dialogueDemandSpec.Hide();
        }
    }

    /// <summary>
    /// Advances the alert loop once per physics step. State 0 fades in over FadeTime, 1 waits
    /// DelayTime, 2 fades out over FadeTime, and 3 waits again before returning to 0. Both lights
    /// are updated together.
    /// </summary>
    private void FixedUpdate()
    {
        if (this.OnAlertAnim == true)
        {
            if(this.AnimState == 0)
            { // AnimState : Demage
                this.AnimDelta = this.AnimDelta + Time.deltaTime;
                // Result is the fade fraction clamped to 1. For example, 0.1 s into the fade gives
                // 0.1 / 0.25 = 0.4, so each light is 40% of the way from transparent to its target
                // color.
                float Result = this.AnimDelta / FadeTime;
                if (Result > 1)
                {
                    Result = 1.0f;
                }
                else { }

                if (this.PS_AlertLight_Damage != null)
                {
                    Color TmpColor = TargetColorDemage;
                    TmpColor.a = 0.0f;
                    this.PS_AlertLight_Damage.Color = Color.Lerp(TmpColor, this.TargetColorDemage, Result);
                }
                else { }

                if (this.PS_AlertLight_Health != null)
                {
                    Color TmpColor = TargetColorHealth;
                    TmpColor.a = 0.0f;
                    this.PS_AlertLight_Health.Color = Color.Lerp(TmpColor, this.TargetColorHealth, Result);
                }
                else { }

                // AnimDelta is reset on each state change, so every step times itself from zero
                // and any time beyond the step length is dropped.
                if (Result >= 1.0f)
                {
                    this.AnimState = 1; // Hold Start
                    this.AnimDelta = 0.0f; // 초기화
                }
                else { }
            }
            else if(this.AnimState == 1)
            { // AnimState : Demage Hold
                this.AnimDelta = this.AnimDelta + Time.deltaTime;
                if (this.AnimDelta >= DelayTime)
                {
                    this.AnimState = 2; // Demage Clear Start
                    this.AnimDelta = 0.0f; // 초기화
                }
                else { }
            }
            else if(this.AnimState == 2)
            { // AnimState : Demage Clear
                this.AnimDelta = this.AnimDelta + Time.deltaTime;
                float Result = this.AnimDelta / FadeTime;
                if (Result > 1)
                {
                    Result = 1.0f;
                }
                else { }
                // Inverting the fraction runs the same blend backwards, from full color down to
                // transparent. At 0.25 s, Result reaches 0 and the loop moves to the second hold.
                Result = 1 - Result;

                if (this.PS_AlertLight_Damage != null)
                {
                    Color TmpColor = TargetColorDemage;
                    TmpColor.a = 0.0f;
                    this.PS_AlertLight_Damage.Color = Color.Lerp(TmpColor, this.TargetColorDemage, Result);
                }
                else { }

                if (this.PS_AlertLight_Health != null)
                {
                    Color TmpColor = TargetColorHealth;
                    TmpColor.a = 0.0f;
                    this.PS_AlertLight_Health.Color = Color.Lerp(TmpColor, this.TargetColorHealth, Result);
                }
                else { }

                if (Result <= 0.0f)
                {
                    this.AnimState = 3; // Hold Start
                    this.AnimDelta = 0.0f; // 초기화
                }
                else { }
            }
            else
            { // AnimState : Hold
                // After this hold the loop restarts with the fade-in, so the lights keep blinking
                // until a later Renew finds no visible light.
                this.AnimDelta = this.AnimDelta + Time.deltaTime;
                if (this.AnimDelta >= DelayTime)
                {
                    this.AnimState = 0; // Damage Demage Start
                    this.AnimDelta = 0.0f; // 초기화
                }
                else { }
            }
        }
        else { }
    }
}
