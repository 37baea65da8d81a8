/*
 * Shows the equipped rune slots and lets the player equip a chosen rune into one of them.
 * EquipTargetCode holds the rune code waiting to be equipped, with -1 meaning none: ReadyToEquip
 * sets it, a slot click stores it in that slot and resets it, and hiding the popup resets it.
 * RenewAll redraws the slots and switches between normal mode and a highlight mode that dims the
 * screen and lights the unlocked slots. It also places the rune-equip tutorial arrow and dialogue
 * for the matching tutorial step. Slots at or beyond GetMaxSlotOfRune are locked and show a
 * purchase price.
 */
using UnityEngine;

public class Popup_EquipRunes : Popup_Parent
{
    /// <summary>
    /// Passed to the step-1 tutorial arrow together with slot 0's sensor button.
    /// </summary>
    public GameObject UI_Slot0;
    public RuneSlot[] RuneSlots;
    public UnityText[] UT_RuneName;
    public UnityText[] UT_RuneAbilityValue;
    /// <summary>
    /// Entry k shows the unlock price of rune slot k+1, so slot 0 has no price label.
    /// </summary>
    public UI_Price[] UI_PriceOfSlot;
    public UIButton Btn_Block;
    public GameObject UI_Bottom;

    /// <summary>
    /// -1 when no rune waits to be equipped; any value of 0 or more switches RenewAll into
    /// highlight mode.
    /// </summary>
    SInt EquipTargetCode;   // 장착할 룬 코드.

    protected override void ShowListener()
    {
        Init();
    }

    protected override void HideListener()
    {
        // HideAvailableSlots is needed only when highlight mode was on; it restores the top UI,
        // the bottom bar and the block button.
        if (EquipTargetCode.get() >= 0)
        {
            HideAvailableSlots();
        }

        EquipTargetCode.set( -1);
    }

    void Awake()
    {
        // Starts with no pending rune so the first RenewAll shows normal mode.
        EquipTargetCode.set( -1);
    }

    void Init()
    {
        RenewAll();
    }

    void Click_BtnSlot0()
    {
        Click_BtnSlot(0);
    }

    void Click_BtnSlot1()
    {
        Click_BtnSlot(1);
    }

    void Click_BtnSlot2()
    {
        Click_BtnSlot(2);
    }

    void Click_BtnSlot(int SlotIndex)
    {
        // A click arriving while the popup is inactive drops any pending rune, so it falls into
        // the open-or-purchase branch.
        if (this.gameObject.activeInHierarchy == false)
        {
            EquipTargetCode.set( -1);
        }

        // With no pending rune, an unlocked slot opens the rune popup focused on its equipped
        // rune, or with -1 when empty; a locked slot starts the slot purchase.
        if (EquipTargetCode.get() < 0)
        {
            if (SlotIndex < GameData.user.GetMaxSlotOfRune())
            {
                int RuneCode = GameData.equipstate.GetRuneCode(SlotIndex);
                int RuneIndex = PlayerPrefData.GetRuneIndex(RuneCode);
                if (RuneIndex >= 0)     // 룬이 장착되어 있는 상태라면...
                {
                    Mng_PopupInLobby.instance.Show_PopupRunes(GameData.runes[RuneIndex].Code.get());
                }
                else
                {
                    Mng_PopupInLobby.instance.Show_PopupRunes(-1);
                }
            }
            else
            {
                // 잠금된 슬롯인 경우.
                Mng_MainUI.instance.Click_PurchaseRuneSlot();
            }
        }
        else
        {
            if (SlotIndex < GameData.user.GetMaxSlotOfRune())    // 잠금되지 않은 슬롯이라면...
            {
                Mng_Audios.instance.PlayOneShotAudioInMain(AudioEffectInMain.EquipMain);

                // Clearing the rune from every slot that holds it keeps one rune in at most one
                // slot; for example, moving a rune from slot 2 to slot 0 empties slot 2.
                for (int i = 0; i < RuneSlots.Length; i++)
                {
                    if (EquipTargetCode.get() == GameData.equipstate.GetRuneCode(i))    // 장착할 룬이 해당 슬롯에 이미 있다면...
                    {
                        GameData.equipstate.SetRuneCode(i, -1); // 장착할 룬을 다른 슬롯에서 제거한다.
                    }
                }

                // Written after the clearing loop, so the target slot is not emptied again when
                // the rune already sat there.
                GameData.equipstate.SetRuneCode(SlotIndex, EquipTargetCode.get());

                // Equipping while the tutorial counter is at 0 or below completes the rune-equip
                // tutorial.
                if (GameData.tutorial.EquipRune.get() <= 0)     // 룬 장착 튜토리얼 중이라면...
                {
                    GameData.tutorial.ClearTutorial(TutorialType.EquipRune);
                }

                GameData.SaveGameData();

                // Reset before RenewAll so the popup redraws in normal mode.
                EquipTargetCode.set( -1);

                RenewAll();
            }
            else                                    // 잠금 된 슬롯이라면...
            {
                Mng_MessageBox.instance.OK(Localization.instance.Get("CanNotEquipByLockedSlot"));
            }
        }
    }

    void RenewAll()
    {
        Manager_BackGround.instance.ShowBackGroundWithLight(RuneSlots[1].transform.position, 1.0f, BackGroundLayer.Main);

        RenewEquipedRunes();

        // Normal mode shows tutorial step 1 (pointing at slot 0) or step 5 (pointing at the back
        // button); highlight mode shows step 4.
        if (EquipTargetCode.get() < 0)
        {
            HideAvailableSlots();

            if (Manager_Tutorial_Main.instance.CheckTutorial(TutorialType.EquipRune, 1) == true)
            {
                TutoArrowForTouch arrowForTouch = Mng_MessageBox.instance.GetTutoArrowForTouch();   // 터치 지점 표시용 화살표.
                if (arrowForTouch != null)
                {
                    ArrowData arrowData = new ArrowData(RuneSlots[0].PS_Image.transform.position, 135.0f, RuneSlots[0].Btn_Sensor, UI_Slot0);
                    arrowForTouch.AddArrowData(arrowData);
                    arrowForTouch.Show();

                    DialogueInPlay dialogue = Manager_Tutorial_Main.instance.GetDialogueInPlay(false);  // 설명 대화창.
                    dialogue.AddDialogue(new DialogueContent(DialogueCharacter.TeamLeader, Localization.instance.Get("Tuto_EquipRune1"), new Vector2(0.7f, 0.175f), true, true));
                    dialogue.Show();
                }
            }
            else if (Manager_Tutorial_Main.instance.CheckTutorial(TutorialType.EquipRune, 5) == true)
            {
                TutoArrowForTouch arrowForTouch = Mng_MessageBox.instance.GetTutoArrowForTouch();   // 터치 지점 표시용 화살표.
                if (arrowForTouch != null)
                {
                    ArrowData arrowData = new ArrowData(Mng_MainUI.instance.Btn_Back.transform.position, 135.0f, Mng_MainUI.instance.Btn_Back);
                    arrowForTouch.AddArrowData(arrowData);
                    arrowForTouch.Show();

                    DialogueInPlay dialogue = Manager_Tutorial_Main.instance.GetDialogueInPlay(false);  // 설명 대화창.
                    dialogue.AddDialogue(new DialogueContent(DialogueCharacter.TeamLeader, Localization.instance.Get("Tuto_EquipRune5"), new Vector2(0.7f, 0.175f), true, true));
                    dialogue.Show();
                }
            }
        }
        else
        {
            ShowAvailableSlots();

            if (Manager_Tutorial_Main.instance.CheckTutorial(TutorialType.EquipRune, 4) == true)
            {
                TutoArrowForTouch arrowForTouch = Mng_MessageBox.instance.GetTutoArrowForTouch();   // 터치 지점 표시용 화살표.
                if (arrowForTouch != null)
                {
                    ArrowData arrowData = new ArrowData(RuneSlots[0].PS_Image.transform.position, 135.0f, RuneSlots[0].Btn_Sensor, RuneSlots[0].gameObject);
                    arrowForTouch.AddArrowData(arrowData);
                    arrowForTouch.Show();

                    DialogueInPlay dialogue = Manager_Tutorial_Main.instance.GetDialogueInPlay(false);  // 설명 대화창.
                    dialogue.AddDialogue(new DialogueContent(DialogueCharacter.TeamLeader, Localization.instance.Get("Tuto_EquipRune4"), new Vector2(0.7f, 0.175f), true, true));
                    dialogue.Show();
                }
            }
        }
    }

    /// <summary>
    /// 장착된 룬 갱신.
    /// </summary>
    public void RenewEquipedRunes()
    {
        // All price and ability labels start hidden; the slot loop below shows only the ones it
        // needs.
        for (int i = 0; i < UI_PriceOfSlot.Length;i++)
        {
            UI_PriceOfSlot[i].gameObject.SetActive(false);
        }

        for (int i = 0; i < UT_RuneAbilityValue.Length;i++)
        {
            UT_RuneAbilityValue[i].gameObject.SetActive(false);
        }

        for (int i = 0; i < RuneSlots.Length; i++)
        {
            RuneSlots[i].Init();

            int RuneCode = GameData.equipstate.GetRuneCode(i);
            int RuneIndex = PlayerPrefData.GetRuneIndex(RuneCode);
            // The bounds check treats a missing or out-of-range rune code as an empty slot.
            if ((0 <= RuneIndex) && (RuneIndex < GameData.runes.Count))     // 룬이 존재한다면...
            {
                Rune rune = GameData.runes[RuneIndex];
                RuneSlots[i].Renew(rune);

                UT_RuneName[i].Text = Mng_Text.GetRuneAbilityName(rune.Type.get());            // 룬 이름 내용.
                UT_RuneName[i].Color = Mng_Color.GetColorTextRuneCategory();

                UT_RuneAbilityValue[i].gameObject.SetActive(true);
                UT_RuneAbilityValue[i].Text = Mng_Text.GetRuneFullAbilityValue(rune);            // 능력치 내용.
            }
            else
            {
                UT_RuneName[i].Color = Color.white;
                // An empty slot is locked when its index reaches the unlocked count; with 1
                // unlocked slot out of 3, slots 1 and 2 are locked.
                if (i >= GameData.user.GetMaxSlotOfRune())     // 잠금된 슬롯이라면...
                {
                    RuneSlots[i].Lock();

                    UT_RuneName[i].Text = Localization.instance.Get("LockedSlot"); // "잠금된 슬롯" 표기.

                    // The price label for slot i sits at index i-1, so in that example labels 0
                    // and 1 show the price.
                    int SlotIndex = i - 1;
                    if(0<=SlotIndex && SlotIndex < UI_PriceOfSlot.Length)
                    {
                        UI_PriceOfSlot[SlotIndex].gameObject.SetActive(true);
                        UI_PriceOfSlot[SlotIndex].Text = PriceData.GetPriceSlotRune().ToString("N0");
                    }
                }
                else                                            // 비어있는 슬롯이라면...
                {
                    UT_RuneName[i].Text = Localization.instance.Get("EmptySlot"); // "비어 있는 슬롯" 표기.
                }
            }
        }
    }

    /// <summary>
    /// Only stores the code; the slots light up at the next RenewAll, such as the one run when the
    /// popup is shown.
    /// </summary>
    public void ReadyToEquip(int Code)
    {
        EquipTargetCode.set( Code);
    }

    /// <summary>
    /// 장착 가능한 슬롯을 보여준다.
    /// </summary>
    public void ShowAvailableSlots()
    {
        Mng_Audios.instance.PlayOneShotAudioInMain(AudioEffectInMain.Show_RuneSlots);
        // The block button is tinted 80% opaque black to dim everything behind the lit slots.
        Btn_Block.SetColor(new Color(0f, 0f, 0f, 0.8f));
        Btn_Block.gameObject.SetActive(true);
        Mng_MainUI.instance.SetUITop(false);

        UI_Bottom.SetActive(false);

        for (int i = 0; i < RuneSlots.Length; i++)
        {
            if (i < GameData.user.GetMaxSlotOfRune())   // 장착가능한 슬롯이라면...
            {
                RuneSlots[i].ShowLight();
            }
        }

    }

    void HideAvailableSlots()
    {
        // Also clears the pending rune, so leaving highlight mode always returns to normal mode.
        EquipTargetCode.set( -1);

        Btn_Block.gameObject.SetActive(false);
        Mng_MainUI.instance.SetUITop(true);

        UI_Bottom.SetActive(true);

        for (int i = 0; i < RuneSlots.Length; i++)
        {
            RuneSlots[i].HideLight();
        }
    }

    /// <summary>
    /// Opens the rune popup with -1, the same value used for an empty slot.
    /// </summary>
    void Click_BtnInventory()
    {
        Mng_PopupInLobby.instance.Show_PopupRunes(-1);
    }

    void Click_BtnPurchase()
    {
    }
}
