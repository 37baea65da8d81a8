/*
 * Builds the pre-play popup: on show it sets the currency to league points or soul gel by play
 * type, may slide in a video-ad offer for consumable items, and refreshes the preview, item
 * counts, demand spec and tutorial arrows through RenewAll. The start button goes through
 * Click_BtnGameStart, which checks each play type (mission equipment requirements, training
 * tutorial clearing, league entry fee) before calling StartGame. StartGame checks coins, records
 * progress and hands off to Mng_Scenes or the league popup. Both start methods share IsBlock,
 * which is cleared on show and set after a successful start. Hiding restores the soul gel currency
 * and hides the preview and dialogue.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

//======================================================================
// 다음 플레이 준비 팝업
//======================================================================
public class Popup_ReadyToPlay : Popup_Parent 
{	
    public PreviewUser   previewUser;                     // 미리보기 유저 UI
    public UnityText[]   UT_ItemName;                     // 아이템 이름
	public UnityText[]   UT_ItemCount;                    // 아이템 개수
    public PackedSprite[] PS_ItemPlus;                    // 아이템 더하기 버튼
    public UIButton      Btn_ItemHeal;                    // 회복약 버튼
    public UI_DemandSpec UIDemandSpec;                    // 요구사항 UI
    public UIButton      Btn_Start;                       // 게임시작 버튼
    public UI_Price      UI_Price_Coin;                   // 가격 표시 UI
    public PackedSprite  PS_Coin;                         // 코인 Sprite
    /// <summary>
    /// Ad offer panel. ShowADVideoItem slides it in from below the screen and HideADVideo
    /// deactivates it; while it is active, a second slide-in is refused.
    /// </summary>
    public GameObject    UI_ADVideoItem;

    /// <summary>
    /// Tutorial picked by RenewAll. It stays Off unless NextEpisode is 0 and a tutorial check
    /// matches; when it is not Off, the mission requirement box is suppressed in
    /// Click_BtnGameStart.
    /// </summary>
    TutorialType tutorialType = TutorialType.Off;
    /// <summary>
    /// Set once StartGame hands off, so further start clicks do nothing until the popup is shown
    /// again and ShowListener clears it.
    /// </summary>
    bool IsBlock = false;

    protected override void ShowListener()
    {
        // Cleared on each show so a popup reopened after a start accepts clicks again.
        IsBlock = false;

        // 광고 삭제
        HideADVideo();

        // 코인타입 변경
        if(Mng_Scenes.instance.playData.playType == PlayType.League)
        {
            Mng_MainUI.instance.ChangeCoinType(1);  // 리그 포인트
        }
        else
        {
            Mng_MainUI.instance.ChangeCoinType(0);  // 소울젤

            // 소모 아이템 동영상 광고
            bool IsShow_ADVideoItem = true;

            // No ad offer while NextEpisode is 0 or less and NextStage is 3 or less; e.g.
            // NextEpisode 0 with NextStage 4 allows it.
            if(GameData.user.NextEpisode.get() <= 0 && GameData.user.NextStage.get() <= 3)
                IsShow_ADVideoItem = false;

            if(IsShow_ADVideoItem)
            {
                // The offer only appears when CheckIntervalTime reports that enough time has
                // passed for this key with the value 5.
                bool IsTimePassed = CVLeaderBoard.CheckIntervalTime("ADVideoItemItem", 5);
                if(IsTimePassed)
                {
                    ShowADVideoItem();
                }
            }
        }

        UIDemandSpec.HideDialogue();

        // Runs after the coin type is set, rebuilding every section from current data each time
        // the popup opens.
        RenewAll();
    }
    protected override void HideListener()
    {
        // 광고 삭제
        HideADVideo();

        // 코인타입 변경 (소울젤)
        Mng_MainUI.instance.ChangeCoinType(0);

        previewUser.Hide();
        UIDemandSpec.HideDialogue();
    }
    /// <summary>
    /// Loads the user's play data for the current play type first, because RenewPreview and
    /// Click_BtnGameStart read MyUserPlayData. It then renews each section and picks at most one
    /// tutorial to point at.
    /// </summary>
    public void RenewAll()
    {        
        // 유저 데이터
        Mng_Scenes.instance.playData.MyUserPlayData = GameData.GetMyUserPlayData(Mng_Scenes.instance.playData.playType);
        
        // 배경
        Manager_BackGround.instance.ShowBackGroundWithLight(Vector3.zero,1f, BackGroundLayer.Main);
        
        // 코인
        this.RenewCoinType();

		// 미리보기
		this.RenewPreview();

        // 아이템
        this.RenewUIItems();

		// 요구사항
		this.RenewDemandSpec();
		
        // 튜토리얼을 위한
        tutorialType = TutorialType.Off;
        // Tutorial arrows are only set up while NextEpisode is 0. Of the four checks, the first
        // one that matches sets tutorialType, in this priority order.
        if(GameData.user.NextEpisode.get() == 0)
        {
            // 임무
            if( Manager_Tutorial_Main.instance.CheckTutorial(TutorialType.GoToMission, 3))
                tutorialType = TutorialType.GoToMission;

            else if(Manager_Tutorial_Main.instance.CheckTutorial(TutorialType.UpgradeWeapon, 7))
                tutorialType = TutorialType.UpgradeWeapon;

            else if(Manager_Tutorial_Main.instance.CheckTutorial(TutorialType.PurchaseItems, 7))
                tutorialType = TutorialType.PurchaseItems;
            
            else if(Manager_Tutorial_Main.instance.CheckTutorial(TutorialType.Training, 1))
                tutorialType = TutorialType.Training;
            
            // If one of the four matched, the arrow points at the start button. The purchase and
            // league branches below are else-branches of this if, so they are only tried when none
            // of the four matched.
            if(tutorialType != TutorialType.Off)
            {
                // Only one touch arrow is kept at a time; if one already exists, nothing new is
                // added.
                if(!Mng_MessageBox.instance.IsThereAnyTutoArrowForTouch())
                {
                    TutoArrowForTouch arrow = Mng_MessageBox.instance.GetTutoArrowForTouch();
                    // A null arrow means no arrow and no dialogue change.
                    if(arrow != null)
                    {
                        // 게임시작버튼을, 튜토리얼 받는 버튼에 인식시킨다. (tutorialType을 통해 받는다)
                        ArrowData arrowData = new ArrowData(
                            Btn_Start.transform.position
                            , 0f
                            , Btn_Start
                            , Btn_Start.gameObject
                        );

                        arrow.AddArrowData(arrowData);

                        // 리그로 가는 튜토리얼 제외하고 튜토리얼이 끝나도 지우지 않는다.
                        if(tutorialType != TutorialType.GoToLeague)
                        {
                            arrow.BeDontDestroy();
                        }
                        arrow.Show();

                        // Hides the in-play dialogue so that only the arrow guides these
                        // tutorials.
                        Manager_Tutorial_Main.instance.GetDialogueInPlay(false).Hide();
                    }
                }
            }

            // 구매
            else if(Manager_Tutorial_Main.instance.CheckTutorial(TutorialType.PurchaseItems, 1) )
            {
                // Purchase tutorial at check value 1 points at the heal item button instead of the
                // start button.
                tutorialType = TutorialType.PurchaseItems;

                if(!Mng_MessageBox.instance.IsThereAnyTutoArrowForTouch())
                {
                    TutoArrowForTouch arrow = Mng_MessageBox.instance.GetTutoArrowForTouch();
                    if(arrow != null)
                    {
                        // 게임시작버튼을, 튜토리얼 받는 버튼에 인식시킨다. (tutorialType을 통해 받는다)
                        ArrowData arrowData = new ArrowData(
                            Btn_ItemHeal.transform.position
                            , 0f
                            , Btn_ItemHeal
                            , null
                        );

                        // This arrow targets Btn_ItemHeal and passes no GameObject, unlike the
                        // start-button arrows.
                        arrow.AddArrowData(arrowData);
                        arrow.Show();

                        DialogueInPlay dialogue = Manager_Tutorial_Main.instance.GetDialogueInPlay(false);
                        // Adds a team leader line from the key Tuto_PurchaseItems1 at offset (0.3,
                        // 0.175); the two true flags are passed through to DialogueContent.
                        dialogue.AddDialogue(new DialogueContent(DialogueCharacter.TeamLeader
                                , Localization.instance.Get("Tuto_PurchaseItems1")
                                , new Vector2(0.3f,0.175f)
                                , true
                                , true
                        ));
                        dialogue.Show();
                    }
                }
            }

            // 리그
            else 
            if(Manager_Tutorial_Main.instance.CheckTutorial(TutorialType.GoToLeague, 2) 
                || Manager_Tutorial_Main.instance.CheckTutorial(TutorialType.GoToLeague, 3))
            {
                // The league tutorial matches at check value 2 or 3.
                tutorialType = TutorialType.GoToLeague;
                if(!Mng_MessageBox.instance.IsThereAnyTutoArrowForTouch())
                {
                    TutoArrowForTouch arrow = Mng_MessageBox.instance.GetTutoArrowForTouch();
                    if(arrow != null)
                    {
                        // 게임시작버튼을, 튜토리얼 받는 버튼에 인식시킨다. (tutorialType을 통해 받는다)
                        ArrowData arrowData = new ArrowData(
                            Btn_Start.transform.position
                            , 0f
                            , Btn_Start
                            , Btn_Start.gameObject
                        );

                        arrow.AddArrowData(arrowData);

                        // 리그로 가는 튜토리얼 제외하고 튜토리얼이 끝나도 지우지 않는다.
                        if(tutorialType != TutorialType.GoToLeague)
                        {
                            arrow.BeDontDestroy();
                        }
                        arrow.Show();
                        
                        DialogueInPlay dialogue = Manager_Tutorial_Main.instance.GetDialogueInPlay(false);
                        dialogue.AddDialogue(new DialogueContent(DialogueCharacter.TeamLeader
                                , Localization.instance.Get("Tuto_GoToLeague1")
                                , new Vector2(0.3f,0.175f)
                                , true
                                , true
                        ));
                        dialogue.Show();
                    }
                }
            }
        }
    }

	public void RenewPreview()
	{
        // Depends on RenewAll having loaded MyUserPlayData first.
        this.previewUser.Renew(Mng_Scenes.instance.playData.MyUserPlayData, true);
        bool IsActiveWeapon = true;
        bool IsActiveArmor = true;
        // NewWeapon hides only the weapon, RankEpisode and League hide both weapon and armor, and
        // every other play type shows both.
        if (Mng_Scenes.instance.playData.playType == PlayType.NewWeapon)
        {
            IsActiveWeapon = false;
        }
        else if (Mng_Scenes.instance.playData.playType == PlayType.RankEpisode
            || Mng_Scenes.instance.playData.playType == PlayType.League)
        {
            IsActiveWeapon = false;
			IsActiveArmor = false;
        }
        this.previewUser.SetActiveWeapon(IsActiveWeapon);
		this.previewUser.SetActiveArmor(IsActiveArmor);
    }
    public void RenewUIItems()
    {
        for(int i = 0; i < this.UT_ItemName.Length; i++)
        {
            // Each name's localization key is combined from ConsumableItemName and the slot index.
            this.UT_ItemName[i].Text = Localization.instance.Get(Mng_Text.CombineString("ConsumableItemName", i.ToString()));
        }

        string sCount = string.Empty;
        sCount = "-";
        // A count above zero shows "x" combined with the amount; zero or less leaves "-". Either
        // is placed after the localized UnitCount label and a space. UT_ItemCount needs at least
        // three entries, one for each of Item0 to Item2.
        if(GameData.user.Item0.get() > 0)
		{
			sCount = Mng_Text.CombineString("x",GameData.user.Item0.get().ToString());
		}
        this.UT_ItemCount[0].Text = Mng_Text.CombineString(Localization.instance.Get("UnitCount") , " " , sCount);

        sCount = "-";
        if(GameData.user.Item1.get() > 0)
        {
            sCount = Mng_Text.CombineString("x",GameData.user.Item1.get().ToString());
        }
        this.UT_ItemCount[1].Text = Mng_Text.CombineString(Localization.instance.Get("UnitCount") , " " , sCount);
        
        sCount = "-";
        if(GameData.user.Item2.get() > 0)
        {
            sCount = Mng_Text.CombineString("x",GameData.user.Item2.get().ToString());
        }
        this.UT_ItemCount[2].Text = Mng_Text.CombineString(Localization.instance.Get("UnitCount") , " " , sCount);
        
        bool IsActivePlus = true;
        // In League the plus icons switch to animation 1 at 80% scale, which matches Click_BtnItem
        // refusing purchases there.
        if(Mng_Scenes.instance.playData.playType == PlayType.League) IsActivePlus = false;

        if(PS_ItemPlus != null)
        {
            for(int i = 0; i < PS_ItemPlus.Length; i++)
            {
                if(IsActivePlus)
                {
                    PS_ItemPlus[i].PlayAnim(0);
                    PS_ItemPlus[i].transform.localScale = Vector3.one;
                }
                else
                {
                    PS_ItemPlus[i].PlayAnim(1);
                    PS_ItemPlus[i].transform.localScale = Vector3.one * 0.8f;
                }
            }
        }
    }
    void Click_BtnItem0()
    {
        // Each of the three item button handlers forwards its slot number to Click_BtnItem.
        Click_BtnItem(0);
    }
    void Click_BtnItem1()
    {
        Click_BtnItem(1);
    }
    void Click_BtnItem2()
    {
        Click_BtnItem(2);
    }
    /// <summary>
    /// Outside League, opens the consumable item popup if the lobby popup manager exists. In
    /// League, shows a message instead.
    /// </summary>
    void Click_BtnItem(int ItemType)
    {
        bool IsactiveItempurchase = true;
        if(Mng_Scenes.instance.playData.playType == PlayType.League) IsactiveItempurchase = false;

        if(IsactiveItempurchase)
        {
            if (Mng_PopupInLobby.instance != null)
            {
                Mng_PopupInLobby.instance.Show_PopupConsumableItems();
            }
        }
        else
        {
            Mng_MessageBox.instance.OK(Localization.instance.Get("CanNotUseItemInLeague"));
        }
    }
	public void RenewDemandSpec()
	{
		// The requirement box is only active for Mission play and is filled from
		// Mng_Scenes.demandSpec.
		if(Mng_Scenes.instance.playData.playType == PlayType.Mission)
		{
            UIDemandSpec.gameObject.SetActive(true);
			UIDemandSpec.Renew(UI_DemandSpecFrom.ReadyToPlay, Mng_Scenes.instance.demandSpec);
            UIDemandSpec.HideDialogue();
		}
		else
		{
			UIDemandSpec.gameObject.SetActive(false);
		}
	}
    /// <summary>
    /// Start-button handler. It runs per-play-type checks and then calls StartGame, which makes its
    /// own coin checks.
    /// </summary>
    void Click_BtnGameStart()
    {
        if(IsBlock)
            return;

        switch(Mng_Scenes.instance.playData.playType)
        {
        case PlayType.Mission:
            {
                bool IsActiveDemandSpec = false;
                UserPlayData userPlayData = Mng_Scenes.instance.playData.MyUserPlayData;
                // The weapon fails if its class is lower, or if its class is equal and its level
                // is below both 18 and the required level. E.g. with required level 20, level 17
                // fails but level 18 passes, because 18 is not below 18.
                if(userPlayData.weapon.GetClass() < Mng_Scenes.instance.demandSpec.WeaponClass)
                {
                    IsActiveDemandSpec = true;
                }
                else if(userPlayData.weapon.GetClass() == Mng_Scenes.instance.demandSpec.WeaponClass
                    && userPlayData.weapon.Level.get() < 18
                    && userPlayData.weapon.Level.get() < Mng_Scenes.instance.demandSpec.WeaponLevel)
                {
                    IsActiveDemandSpec = true;
                }

                // The same rule applies to armor with a cap of 4. E.g. with required level 6,
                // level 3 fails and level 4 passes.
                if(userPlayData.armor.GetClass() < Mng_Scenes.instance.demandSpec.ArmorClass)
                {
                    IsActiveDemandSpec = true;
                }
                else if(userPlayData.armor.GetClass() == Mng_Scenes.instance.demandSpec.ArmorClass
                    && userPlayData.armor.Level.get() < 4
                    && userPlayData.armor.Level.get() < Mng_Scenes.instance.demandSpec.ArmorLevel)
                {
                    IsActiveDemandSpec = true;
                }

                // 튜토리얼 진행 중에는 요구사항을 띄우지 않는다.
                if(tutorialType != TutorialType.Off)
                {
                    // Any active tutorial suppresses the requirement box so the player can start.
                    IsActiveDemandSpec = false;
                }
                 
                // When IsEnoughCoin(1) is false, this click does nothing.
                if(GameData.IsEnoughCoin(1))
                {
                    if(IsActiveDemandSpec)
                    {
                        // Any existing requirement box is hidden before a new one is instantiated
                        // from the asset bundle and initialised with the player's data.
                        MessageBox_DemandSpec mb = FindObjectOfType(typeof(MessageBox_DemandSpec)) as MessageBox_DemandSpec;
                        if(mb != null) mb.Hide();
                        mb = Manager_AssetBundle.instance.GetGameObjectWithInstantiate("prefab_ui_messagebox_other", "MessageBox_DemandSpec",Vector3.zero,Quaternion.identity).GetComponent<MessageBox_DemandSpec>();
                        if(mb != null)  mb.Init(userPlayData);
                    }
                    else
                    {
                        this.StartGame();
                    }
                }
            }
        	break;
		case PlayType.Training:
            {
                // On the first training run (Training value 0 or less), the training tutorial is
                // marked cleared and saved before starting.
                if(GameData.tutorial.Training.get() <= 0)
                {
                    GameData.tutorial.ClearTutorial(TutorialType.Training);
                    GameData.SaveGameData();
                }
                    this.StartGame();
                    break;
            }
		case PlayType.RankEpisode:
            this.StartGame();
            break;
		case PlayType.NewWeapon:
            this.StartGame();
            break;

        case PlayType.League:
            // League needs LeaguePoint at least equal to the entry fee of the current league
            // stage; otherwise nothing happens.
            int nUseLeaguePoint = CVLeague.GetLeagueStageEntryFee(Mng_Scenes.instance.playData.LeagueStage.get());
            if(GameData.user.LeaguePoint.get() >= nUseLeaguePoint)
            {
                this.StartGame();
            }
            break;
        }
    }
    public void RenewCoinType()
    {
        if(Mng_Scenes.instance.playData.playType == PlayType.League)
        {
            // Animation 1 is the league point icon and 0 the coin icon; the price label is always
            // set to "-1".
            PS_Coin.PlayAnim(1); // 리그포인트
        }
        else
        {
            PS_Coin.PlayAnim(0); // 코인
        }

        UI_Price_Coin.Text = "-1";
    }
    /// <summary>
    /// Also guarded by IsBlock, so a call after a successful start returns early.
    /// </summary>
    public void StartGame()
    {
        // 중복 클릭 방지
        if(IsBlock)
            return;

        // Clears the other user's play data before any start attempt.
        Mng_Scenes.instance.playData.ResetOtherUserPlayData();

        switch(Mng_Scenes.instance.playData.playType)
        {
        case PlayType.Mission:  // 미션
            if(GameData.IsEnoughCoin(1))
            {
                int episode = Mng_Scenes.instance.playData.EpisodeIndex.get();
                int stage = Mng_Scenes.instance.playData.StageIndex.get();
                int stageMax = CV.GetCountOfStage(episode);
                // The try count only grows for episodes 0 to 2 with a stage index below that
                // episode's stage count, and only when GetStageState returns 1.
                if(episode < 3 && stage < stageMax)
                {
                    int stageState = GameData.GetStageState(episode,stage);
                    if(stageState == 1)
                    {
                        GameData.user.TryCount.Add(1);
                        GameData.SaveGameData();
                    }
                }
                this.UIDemandSpec.HideDialogue();
                Mng_Scenes.instance.StartGame(1);
                // IsBlock is set only after the hand-off, so a failed coin check leaves the popup
                // usable.
                IsBlock = true;
            }
            break;
        case PlayType.Training: // 튜토리얼
            if(GameData.IsEnoughCoin(1))
            {
                this.UIDemandSpec.HideDialogue();
                Mng_Scenes.instance.StartGame(1);
                IsBlock = true;
            }
            break;
        case PlayType.RankEpisode: // 명예의 전당 가상 일기장
            if(GameData.IsEnoughCoin(1))
            {
                this.UIDemandSpec.HideDialogue();
                int index = GameData.GetIndexOfRankEpisode(Mng_Scenes.instance.playData.EpisodeIndex.get() );
                // Finds this episode's rank record. Once PlayIndex reaches 4 the record is reset
                // before counting again. A missing record is appended and its index taken as the
                // last one, then the play is counted and saved.
                if(index >=0)
                {
                    // 4번플레이 시 리셋
                    if(GameData.rankepisodedatas[index].PlayIndex.get() >= 4)
                    {
                        GameData.rankepisodedatas[index].Reset(false);
                    }
                }
                else
                {
                    GameData.rankepisodedatas.Add(new RankEpisodeData(Mng_Scenes.instance.playData.EpisodeIndex.get()));
                    index = GameData.rankepisodedatas.Count -1;
                }

                GameData.rankepisodedatas[index].AddPlayIndex();
                GameData.SaveGameData();
                Mng_Scenes.instance.StartGame(1);
                IsBlock = true;
            }
            break;        
        case PlayType.NewWeapon: // 소세지 일기장
            
            // NewWeapon checks IsEnoughCoin(0, 0) and starts with argument 0, unlike the other
            // modes, which use 1.
            if(GameData.IsEnoughCoin(0, 0))
            {
                this.UIDemandSpec.HideDialogue();
                Mng_Scenes.instance.StartGame(0);
                IsBlock = true;
            }
            break;

        case PlayType.League:
            if(GameData.IsEnoughCoin(1,1)) // 리그포맷
            {
                this.UIDemandSpec.HideDialogue();

                // 게임씬으로 바로 가는게 아니고 LeaguePopup을 띄워준다.
                Mng_PopupInLobby.instance.Show_PopupLeagueReady();
                IsBlock = true;
            }
            break;
        }
    }

    /// Click

    void Click_BtnClose()
    {
        // When a helper was summoned, asks the player to confirm giving it up. This object and the
        // method name ClosePopup are passed as the confirm target.
        if(Mng_Scenes.instance.playData.OtherUserPlayData != null) // 용병을 소환했으면 게임을 시작 안해도 용병을 Give up하는 기회를 주자
        {
            Mng_MessageBox.instance.OKCancel(Localization.instance.Get("QGiveUpHelper"),this.gameObject,"ClosePopup");
        }
        else
        {
            this.ClosePopup();
        }
    }

    void ClosePopup()
    {
        Mng_PopupInLobby.instance.HidePopup();
    }

    // 소모 아이템 동영상 광고
    public void ShowADVideoItem()
    {
        // Returns while the panel is already active, so a repeat call does not restart the slide.
        if(UI_ADVideoItem.activeInHierarchy)
            return;

        bool isWatchableVido = Manager_Billing.Instance.CanWatchVideoAD(ADRewardType.Items);
        bool isThereVideo = Manager_Billing.Instance.IsThereAvailableVideo(ADRewardType.Items, false);

        // Both the watch allowance and an available video are needed.
        if(isWatchableVido && isThereVideo)
        {
            UI_ADVideoItem.SetActive(true);

            float height = AManager.instance.ScreenHeight;
            // The panel starts 100 below the bottom edge (−height/2 − 100) and moves to 100 above
            // it over 0.5 with ease-out-back. E.g. height 1280 gives a start y of −740 and a
            // target y of −540.
            Vector3 destiPos = new Vector3(0f, height * -0.5f + 100f, UI_ADVideoItem.transform.position.z);
            Vector3 ready = new Vector3(0f, height * -0.5f - 100f, UI_ADVideoItem.transform.position.z);
            UI_ADVideoItem.transform.position = ready;

            float time = 0.5f;
            iTween.MoveTo(UI_ADVideoItem, iTween.Hash("position", destiPos, "time",time, "easeType", iTween.EaseType.easeOutBack)); 
        
            // 애니메이션 도중 다른 버튼 클릭 방지
            StartCoroutine(ShowADVideoItemInCoroutine(time));
            // The ad sound plays as the panel starts moving.
            Mng_Audios.instance.PlayOneShotAudioInMain(AudioEffectInMain.ADVideo, true);
        }
    }
    /// <summary>
    /// Blocks escape and locks input for twice the animation time, e.g. 1 for 0.5, then releases
    /// both in that order.
    /// </summary>
    IEnumerator ShowADVideoItemInCoroutine(float AnimTime)
    {
        // 애니메이션 도중 ESC 키 방지
        Mng_MessageBox.instance.SetStateBlockEscape(true);
        
        // 애니메이션 도중 다른 버튼 클릭 방지
        UIManager.instance.LockInput();
        
        // AnimTime * 2 만큼 대기
        yield return new WaitForSeconds(AnimTime * 2f);

        // ESC 방지해제
        Mng_MessageBox.instance.SetStateBlockEscape(false);
        
        // 애니메이션 도중 다른 버튼 클릭 방지 해제
        UIManager.instance.UnlockInput();
    }
    public void HideADVideo()
    {
        UI_ADVideoItem.SetActive(false);
    }
    void Click_BtnADVideo()
    {
        // Availability is checked again on click, and the panel is hidden before the video is
        // shown.
        bool isWatchableVido = Manager_Billing.Instance.CanWatchVideoAD(ADRewardType.Items);
        bool isThereVideo = Manager_Billing.Instance.IsThereAvailableVideo(ADRewardType.Items, false);

        if(isWatchableVido && isThereVideo)
        {
            HideADVideo();
            Manager_Billing.Instance.ShowVideo(ADRewardType.Items);
        }
    }
}
