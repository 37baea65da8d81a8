/*
 * Lobby stage-information panel filled in one of three modes by RenewMission, RenewTraining or
 * RenewNewWeapon. Each Renew records the play type, turns its own sub-panel on and the others off,
 * and writes goal text, gold and experience. Mission mode also decides whether the stage is open,
 * fills quest rows and works out a league play-count lock. The click handlers read the stored
 * playType, StageState and NeedPlayCount to choose between opening the ready popup and showing a
 * message. Hide and AllHide reset the mode to Mission and the state to 0.
 */
using System;
using UnityEngine;

public class UI_StageInfo : MonoBehaviour
{
    public GameObject UI_Show;
    public GameObject UI_Hide;
    public GameObject UI_Mission;
    public GameObject UI_Training;
    public GameObject UI_NewWeapon;
    public GameObject UI_GoldBonus;
    public GameObject GO_DemandSpec;
    public GameObject GO_Locked;
    public GameObject UI_StageIndex;
    public UnityText[] UT_StageIndex;
    public UnityText UT_Goal;
    public UnityText UT_GoalExplanation;
    public UnityText UT_Gold;
    public UI_Price UP_GoldBonus;
    public UnityText UT_Exp;
    public QuestState[] QuestStates;
    public ResultClass[] ResultClasses;
    public UI_DemandSpec UIDemandSpec;
    public UnityText UT_NeedWinCount;
    /// <summary>
    /// Holds the saved stage state in Mission mode. It is 0 in other modes and when the stage is
    /// closed. Click_BtnPlay treats 0 or less as a stage not yet played.
    /// </summary>
    SInt StageState;
    /// <summary>
    /// Above zero only when a league play-count lock applies to the shown mission stage.
    /// </summary>
    SInt NeedPlayCount;
    /// <summary>
    /// Set by each Renew method and reset to Mission by Hide and AllHide. The click handlers branch
    /// on it.
    /// </summary>
    PlayType playType;
    /// <summary>
    /// Only RenewMission assigns this, so it is read only in Mission mode.
    /// </summary>
    PlayGoalType goalType;
    public UIButton Btn_QStageMode;
	public UnityText UT_WeaponName;								//EndingCredit 무기 이름
	public UnityText UT_WeaponLevel;							//EndingCredit 무기 레벨
	public PackedSprite PS_WeaponClass;							//EndingCredit 무기 계급
	public UnityText UT_WeaponClass;							//EndingCredit 무기 계급
	public PackedSprite PS_ImageWeapon;							//EndingCredit 무기 이미지
	public PackedSprite PS_NewWeaponReward;						//EndingCredit 탐색 보상
	public PackedSprite[] PS_NewWeaponDailyCount;				//EndingCredit 일일 횟수
	public UnityText UT_NewWeaponRewardCount;					//EndingCredit 탐색 보상 희득 갯수
	public UIButton Btn_Ready;									//EndingCredit 출격하기 버튼(홈화면에서만 활성화)

    /// <summary>
    /// Shows StageIndex + 1 in every label, so index 0 displays "1". EpisodeIndex is not used.
    /// </summary>
    public void ShowStageIndex(int EpisodeIndex, int StageIndex)
    {
        if (UI_StageIndex != null)
            UI_StageIndex.SetActive(true);

        if (UT_StageIndex != null)
        {
            for (int i = 0; i < UT_StageIndex.Length; i++)
            {
                if (UT_StageIndex[i] != null)
                    UT_StageIndex[i].Text = (StageIndex + 1).ToString();
            }
        }
    }

    public void HideStageIndex()
    {
        if (UI_StageIndex != null)
            UI_StageIndex.SetActive(false);
    }

    /// <summary>
    /// A stage is open if its demand spec has no episode or stage, or if its saved state is Playing
    /// or Clear. Open stages show details; closed ones show the hide panel.
    /// </summary>
    public void RenewMission(int EpisodeIndex, int StageIndex, StageRecord stageRecord, SummeryStage summaryStage, DemandSpec demandSpec)
    {
        playType = PlayType.Mission;
        goalType = summaryStage.goalType;

        gameObject.SetActive(true);

        bool Open = false;
        StageState.set(0);

        NeedPlayCount.set(0);

        // A negative Episode or Stage in demandSpec opens the stage without reading saved state,
        // so StageState stays 0.
        if (demandSpec.Episode >= 0 && demandSpec.Stage >= 0)
        {
            StageState.set(GameData.GetStageState(EpisodeIndex, StageIndex));
            if (StageState.get() == (int)StageState_.Playing || StageState.get() == (int)StageState_.Clear)
                Open = true;
		}
        else
        {
            Open = true;
        }

        UI_Mission.SetActive(true);
        UI_Training.SetActive(false);
        UI_NewWeapon.SetActive(false);
        UI_GoldBonus.SetActive(false);
        // Clears leftovers from a previous call before deciding what to show.
        UP_GoldBonus.Text = string.Empty;
        Btn_QStageMode.gameObject.SetActive(false);
        UT_NeedWinCount.Text = string.Empty;

        if (Open)
        {
            // Opening a stage records its indices in Mng_Scenes.instance.playData.
            Mng_Scenes.instance.playData.EpisodeIndex.set(EpisodeIndex);
            Mng_Scenes.instance.playData.StageIndex.set(StageIndex);

            UI_Show.SetActive(true);
            UI_Hide.SetActive(false);

            string strTmpGoalType = string.Empty;
            string strTmpGoalExplanation = string.Empty;
            Mng_Text.SetGoalAndExplanation(summaryStage.goalType, ref strTmpGoalType, ref strTmpGoalExplanation);
            UT_Goal.Text = strTmpGoalType;
            UT_GoalExplanation.Text = strTmpGoalExplanation;

            // The quest-mode button appears for every goal except KillAll, the same test
            // Click_BtnTutorialStageMode uses.
            if (summaryStage.goalType != PlayGoalType.KillAll)
                Btn_QStageMode.gameObject.SetActive(true);

            UT_Gold.Text = CVReward.GetGoldStage(EpisodeIndex, StageIndex).ToString("N0");
            // The gold bonus shows only while the stage is in the Playing state and only when it
            // is positive. A bonus of 1500 displays as "+1,500" under an English culture.
            if (StageState.get() == (int)StageState_.Playing)
            {
                int GoldBonus = CVReward.GetGoldBonusStage(EpisodeIndex, StageIndex);
                if (GoldBonus > 0)
                {
                    UI_GoldBonus.SetActive(true);
                    UP_GoldBonus.Text = Mng_Text.CombineString(new string[] { "+", GoldBonus.ToString("N0") });
                }
            }
            UT_Exp.Text = CVUserLevel.GetExpStage(EpisodeIndex).ToString("N0");

            // 퀘스트랑 스테이지 탐색 보상
            StageQuest[] PlayTimeQuest = CVStageQuest.GetQuest(EpisodeIndex, StageIndex);
            // Rows past the number of quests keep their earlier content.
            for (int i = 0; i < QuestStates.Length; i++)
            {
                if (i < PlayTimeQuest.Length)
                {
                    // 퀘스트 목표값을 구함
                    float TmpQuestGoalValue = Mng_StageQuest.GetGoalValue(PlayTimeQuest[i], summaryStage);
                    QuestStates[i].Init(Mng_Text.GetStageQuestGoal(PlayTimeQuest[i].Type, TmpQuestGoalValue));
                }
            }

            // Marks rows 0, 1 and 2 directly from the record, so QuestStates needs at least three
            // entries on this path.
            if (StageState.get() == (int)StageState_.Clear && stageRecord.EpisodeIndex >= 0 && stageRecord.StageIndex >= 0)
            {
                if (stageRecord.Quest0 > 0)
                    QuestStates[0].Clear();
                if (stageRecord.Quest1 > 0)
                    QuestStates[1].Clear();
                if (stageRecord.Quest2 > 0)
                    QuestStates[2].Clear();
            }

            // 리그전 플레이 횟수 제한
            bool Tf_LimitPlayCheck = true;
            // The lock is checked only for the user's next stage or later ones. With the next
            // stage at episode 2, stage 5, episode 2 stage 3 is exempt, while episode 2 stage 5 is
            // checked.
            if (GameData.user.NextEpisode.get() > EpisodeIndex)
            {
                Tf_LimitPlayCheck = false;
            }
            else if (GameData.user.NextEpisode.get() == EpisodeIndex)
            {
                if (GameData.user.NextStage.get() > StageIndex)
                {
                    Tf_LimitPlayCheck = false;
                }
            }

            if (Tf_LimitPlayCheck == true)
            {
                long LeaguePlayCount = CVStage.GetLeaguePlayCountPlayStage(EpisodeIndex, StageIndex);
                // The lock applies only when a positive requirement exists and the user's league
                // play count is below it. A requirement of 10 with 4 plays sets NeedPlayCount to
                // 10, and the label reads "4/10" with "/10" in cyan.
                if (LeaguePlayCount > 0 && GameData.record.PlayCount_League.get() < LeaguePlayCount)
                {
                    NeedPlayCount.set((int)LeaguePlayCount);
                }
            }

            // Without a lock, the demand-spec panel is shown and refreshed, along with its
            // dialogue when one exists.
            if (NeedPlayCount.get() <= 0)
            {
                GO_DemandSpec.SetActive(true);
                GO_Locked.SetActive(false);

                UIDemandSpec.Renew(UI_DemandSpecFrom.StageInfo, demandSpec);
                if (UIDemandSpec.dialogueDemandSpec != null)
                    UIDemandSpec.dialogueDemandSpec.Renew();
            }
            else
            {
                GO_Locked.SetActive(true);
                GO_DemandSpec.SetActive(false);

                string NeedCount = Mng_Text.CombineString(new string[] { "/", NeedPlayCount.get().ToString() });
                NeedCount = Mng_Text.GetColorString(NeedCount, "cyan");

                UT_NeedWinCount.Text = Mng_Text.CombineString(new string[] { GameData.record.PlayCount_League.get().ToString(), NeedCount });
            }
        }
        else
        {
            // For a closed stage, StageState is zeroed so Click_BtnPlay handles it as not yet
            // played.
            UI_Hide.SetActive(true);
            UI_Show.SetActive(false);

            StageState.set(0);
        }
    }

    /// <summary>
    /// Training mode has no quests and no lock. NeedPlayCount is left as it was, but it is read
    /// only in Mission mode.
    /// </summary>
    public void RenewTraining(int EpisodeIndex, int ClearCount)
    {
        StageState.set(0);

        playType = PlayType.Training;

        gameObject.SetActive(true);

        UI_Mission.SetActive(false);
        UI_Training.SetActive(true);
        UI_NewWeapon.SetActive(false);
        UI_GoldBonus.SetActive(false);
        Btn_QStageMode.gameObject.SetActive(false);

        UI_Show.SetActive(true);
        UI_Hide.SetActive(false);

        UT_Goal.Text = Localization.instance.Get("PlayTypeTraining");
        UT_GoalExplanation.Text = Localization.instance.Get("PlayTypeTrainingEx");

        int Gold = CVReward.GetGoldTraining(EpisodeIndex, ClearCount);
        UT_Gold.Text = Gold.ToString("N0");
        UT_Exp.Text = CVUserLevel.GetExpStage(EpisodeIndex).ToString("N0");

        // Each row shows its limit score and its bonus rate as a percentage. A rate of 0.25 gives
        // "+25%".
        for (int i = 0; i < ResultClasses.Length; i++)
        {
            int LimitScore = CVTraining.GetLimitScoreForResultClass(i);
            ResultClasses[i].UT_LimitScore.Text = LimitScore.ToString("N0");
            float BonusRate = CVReward.GetBonusGoldRateByTrainingResultClass(i);
            ResultClasses[i].UT_BonusRate.Text = Mng_Text.CombineString(new string[] { "+", (BonusRate * 100.0f).ToString("N0"), "%" });
        }
    }

    /// <summary>
    /// Shows the target weapon from playData, its reward icon and the daily-count pips. Gold here
    /// is twice the training gold for the same inputs, so 300 becomes 600.
    /// </summary>
    public void RenewNewWeapon(int EpisodeIndex, int ClearCount)
    {
        StageState.set(0);

        playType = PlayType.NewWeapon;

        gameObject.SetActive(true);

        UI_NewWeapon.SetActive(true);
        UI_Training.SetActive(false);
        UI_Mission.SetActive(false);
        UI_GoldBonus.SetActive(false);
        Btn_QStageMode.gameObject.SetActive(false);

        UI_Show.SetActive(true);
        UI_Hide.SetActive(false);

        UT_Goal.Text = Localization.instance.Get("PlayTypeNewWeapon");
        UT_GoalExplanation.Text = Localization.instance.Get("PlayTypeNewWeaponEx");

        int Gold = CVReward.GetGoldTraining(EpisodeIndex, ClearCount) * 2;
        UT_Gold.Text = Gold.ToString("N0");
        UT_Exp.Text = CVUserLevel.GetExpStage(EpisodeIndex).ToString("N0");

        int TmpWeaponType = Mng_Scenes.instance.playData.targetWeapon.Type.get();			
        int TmpWeaponLevel = Mng_Scenes.instance.playData.targetWeapon.Level.get();			
        int TmpWeaponClass = Mng_Scenes.instance.playData.targetWeapon.GetClass();			
        int TmpImageNumber = 0;

        if (UT_WeaponName != null)																
            UT_WeaponName.Text = Localization.instance.Get(Mng_Text.CombineString(new string[] { "WeaponName", TmpWeaponType.ToString() }));	
        UT_WeaponLevel.Text = Mng_Text.GetFormatOfLevel(TmpWeaponLevel, 1);						

        // Classes below 5 use their own sprite frame with an empty label. Class 5 and above use
        // frame 0 plus an "x" label of class + 1, so class 6 shows "x7".
        if (PS_WeaponClass != null && UT_WeaponClass != null)									
        {																						
            if (TmpWeaponClass < 5)																
            {																					
                PS_WeaponClass.PlayAnim(TmpWeaponClass);										
                UT_WeaponClass.Text = string.Empty;												
            }																					
            else																				
            {																					
                    PS_WeaponClass.PlayAnim(0);													
                    UT_WeaponClass.Text = Mng_Text.CombineString(new string[] { "x", (TmpWeaponClass + 1).ToString() });	
            }																					
        }																						

        if (PS_ImageWeapon != null)																
        {																						
            // The weapon image frame is the weapon type number.
            TmpImageNumber = TmpWeaponType;												
            if (RenderingEffect.instance != null)												
                RenderingEffect.instance.SetImageWeapon(PS_ImageWeapon, TmpImageNumber); 		
        }																						

        GiftType TmpGiftType = GiftType.Coin;													
        int TmpNumberOfReward = 1;																

        // Coin and 1 are the values passed in, and CVReward may overwrite them through the ref
        // arguments.
        CVReward.SetRewardPlayNewWeapon(GameData.user.NewWeaponRewardType.get(), ref TmpGiftType, ref TmpNumberOfReward);	

        // A gift type missing from the switch keeps -1, so the reward sprite is not changed.
        TmpImageNumber = -1;		
        switch (TmpGiftType)
        {
            case GiftType.Coin:
                TmpImageNumber = 0;
                break;
            case GiftType.Item0:
                TmpImageNumber = 1;
                break;
            case GiftType.Item1:
                TmpImageNumber = 2;
                break;
            case GiftType.Item2:
                TmpImageNumber = 3;
                break;
        }

        if(TmpImageNumber >= 0 && TmpImageNumber < PS_NewWeaponReward.animations.Length)
		{																						
            PS_NewWeaponReward.PlayAnim(TmpImageNumber);
		}
        UT_NewWeaponRewardCount.Text = Mng_Text.CombineString(new string[] { "x", TmpNumberOfReward.ToString() });	

        // The first TmpDailyCount pips play frame 1 and the rest play frame 0. A count of 2 with
        // five pips gives 1, 1, 0, 0, 0.
        if (PS_NewWeaponDailyCount != null)
        {
            int TmpDailyCount = GameData.user.NewWeaponDailyCount.get();						
            for (int i = 0; i < PS_NewWeaponDailyCount.Length; i++)								
            {
                if (PS_NewWeaponDailyCount[i] != null)											
                {																				
                    if (i < TmpDailyCount)													
                        PS_NewWeaponDailyCount[i].PlayAnim(1);									
                    else																		
                        PS_NewWeaponDailyCount[i].PlayAnim(0);									
                }																				
            }
        }
    }

    /// <summary>
    /// Ignored unless the panel is in NewWeapon mode.
    /// </summary>
    void Click_BtnWeapon()
    {
        if (playType != PlayType.NewWeapon)
            return;
        Mng_PopupInLobby.instance.Show_PopupWeapons(Mng_Scenes.instance.playData.targetWeapon.Type.get());
    }

    /// <summary>
    /// Hides the demand-spec dialogue on every click. The tutorial is shown only in Mission mode
    /// with a non-KillAll goal.
    /// </summary>
    void Click_BtnTutorialStageMode()
    {
        UIDemandSpec.HideDialogue();

        if (playType == PlayType.Mission && goalType != PlayGoalType.KillAll)
        {
            Mng_MessageBox.instance.ShowTutorialStageMode(goalType);
        }
    }

    void Click_BtnPlay()
    {
        if (playType == PlayType.Mission)
        {
            // For a mission not yet played, if the popup shows the user's next episode, it scrolls
            // to the next stage over 0.5 and stops. Otherwise control falls through to the ready
            // popup.
            if (StageState.get() <= 0)
            {
                // 스테이지를 깨지 않았다면 여기는 항상 넘기 때문에
                // Band_Mission에서 처리하는 진행상황과 동일하게 잡았다.            
                if (Mng_PopupInLobby.instance.popupStageInfo.CurrentEpisodeIndex.get() == GameData.user.NextEpisode.get())
                {
                    Mng_PopupInLobby.instance.popupStageInfo.GoToTarget(GameData.user.NextStage.get(), 0.5f);
                    return;
                }
            }
            else
            {
                // 제한 : 필요한 리그 플레이 횟수를 채운 유저만 플레이를 할 수 있다.
                if (NeedPlayCount.get() > 0)
                {
                    // A locked stage shows an OK/Cancel message naming the required count,
                    // targeting GoToPopupLeagueStageMap on the lobby popup object. It then plays
                    // the refusal sound.
                    string strTmpMsg = string.Format(Localization.instance.Get("CanNotPlayStageByLocked"), NeedPlayCount.get().ToString());
                    Mng_MessageBox.instance.OKCancel(strTmpMsg, Mng_PopupInLobby.instance.gameObject, "GoToPopupLeagueStageMap");

                    Mng_Audios.instance.PlayOneShotAudioInMain(AudioEffectInMain.CanNot);
                    return;
                }
            }
        }
        else if (playType == PlayType.Training)
        {
            // 트레이닝은 바로 플레이 가능
        }
        else if (playType == PlayType.NewWeapon)
        {
            // 뉴 무기 획득은 하루 횟수 제한이 있음
            if (GameData.user.NewWeaponPlayToday.get() > 0)
            {
                // A new-weapon play already made today blocks another one.
                Mng_MessageBox.instance.OK(Localization.instance.Get("CanPlayNewWeaponAtTomorrow"));

                Mng_Audios.instance.PlayOneShotAudioInMain(AudioEffectInMain.CanNot);
                return;
            }
            // Five or more daily plays also block, with the same message.
            if (GameData.user.NewWeaponDailyCount.get() >= 5)
            {
                Mng_MessageBox.instance.OK(Localization.instance.Get("CanPlayNewWeaponAtTomorrow"));

                Mng_Audios.instance.PlayOneShotAudioInMain(AudioEffectInMain.CanNot);
                return;
            }
        }

        // Reached only when no branch above returned early.
        Mng_PopupInLobby.instance.Show_PopupReadyToPlay(playType);
    }

    /// <summary>
    /// Hide shows the hidden-state panel, while AllHide turns both panels off.
    /// </summary>
    public void Hide()
    {
        playType = PlayType.Mission;
        StageState.set(0);
        UI_Hide.SetActive(true);
        UI_Show.SetActive(false);
    }

    public void AllHide()
    {
        playType = PlayType.Mission;
        StageState.set(0);
        UI_Hide.SetActive(false);
        UI_Show.SetActive(false);
    }
}
