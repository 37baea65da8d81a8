/*
 * Shows the player's runes as pages of fixed slots, one rune per slot in GameData.runes order,
 * with a detail panel for the selected rune. Init picks the starting page and selection, and
 * ShowListener then redraws the page. Every slot tap goes through SelectSlot, which stores the
 * slot position and rune code and redraws the panel in RenewRuneInfo. From the panel the player
 * can start equipping the rune in the separate equip popup, unequip it from all three equip slots,
 * or sell it after a confirmation dialog. A tutorial step highlights the first unequipped rune on
 * the page and then the equip button.
 */
using UnityEngine;

public class Popup_Runes : Popup_Parent
{
    /// <summary>
    /// Marker moved onto the selected slot; it is hidden whenever nothing valid is selected.
    /// </summary>
    public GameObject PS_Selected = null;
    /// <summary>
    /// Slot widgets of one page; their count is the page size used in every page and slot
    /// calculation.
    /// </summary>
    public RuneSlot[] RuneInventorys = null;
    public UIButton Btn_ArrowLeft = null;
    public UIButton Btn_ArrowRight = null;
    public UnityText UT_Page = null;

    public GameObject UI_RuneInfo = null;
    public PackedSprite PS_RuneImage = null;
    public PackedSprite PS_Class = null;
    public UnityText UT_RuneName = null;
    public UnityText UT_RuneAbilityValue = null;
    public UIButton Btn_Equip = null;
    public GameObject Btn_Remove = null;
    public GameObject Btn_Unequip = null;
    public UI_Price UI_Price_Remove = null;

    /// <summary>
    /// Zero-based page index; the rune list index of a slot is CurrentPage * RuneInventorys.Length
    /// + slot.
    /// </summary>
    int CurrentPage = 0;
    /// <summary>
    /// Code of the selected rune, or -1. RenewRuneInfo looks the rune up by this code, not by its
    /// position.
    /// </summary>
    SInt SelectedCode = new SInt(-1);
    /// <summary>
    /// Position of the selection within the page (0 to slot count - 1), or -1. It survives page
    /// changes, so the same position is reselected on the new page.
    /// </summary>
    SInt SelectedSlotIndex = new SInt(-1);

    protected override void ShowListener()
    {
        RenewAll();
        // Opening the popup clears the new-rune indicator.
        Manager_NewIcon.HideNew(NewIconType.Rune);
    }
    protected override void HideListener()
    {

    }

    void Awake()
    {
        // Each slot's sensor button reports taps to one shared handler, which finds the slot by
        // comparing game objects.
        for (int i = 0; i < RuneInventorys.Length; i++)
        {
            RuneInventorys[i].Btn_Sensor.AddValueChangedDelegate(InventorySlotValueChangedDelegate);
        }
    }

    /// <summary>
    /// Sets the page and the selection before the popup is shown and redraws nothing itself. A
    /// non-negative runeCode selects that rune: with 8 slots, list index 19 gives page 19 / 8 = 2
    /// and slot 19 % 8 = 3. A code that maps to no rune leaves page 0 with no selection. -100 and
    /// other negative codes open the last page without a selection.
    /// </summary>
    public void Init(int runeCode)
    {
        CurrentPage = 0;
        SelectedCode.set(-1);
        SelectedSlotIndex.set(-1);

        if (runeCode >= 0)
        {
            int runeIndex = PlayerPrefData.GetRuneIndex(runeCode);

            if (runeIndex >= 0 && runeIndex < GameData.runes.Count)
            {
                SelectedCode.set(runeCode);
                CurrentPage = runeIndex / RuneInventorys.Length;
                SelectedSlotIndex.set(runeIndex % RuneInventorys.Length);
            }
        }
        else if (runeCode == -100)
        {
            // 룬을 얻었을 때 마지막 페이지를 보여준다.
            CurrentPage = GetMaxPageOfRunes();
        }
        else
        {
            if (GameData.runes.Count > 0)
            {
                int index = GameData.runes.Count-1;
                CurrentPage = index / RuneInventorys.Length;
            }
        }
    }

    void InventorySlotValueChangedDelegate(IUIObject obj)
    {
        // Taps that AManager reports as a double tap are dropped without changing the selection.
        if (AManager.instance.IsDoubleTap())
        {
            return;
        }

        for (int i = 0; i < RuneInventorys.Length; i++)
        {
            if (obj.gameObject == RuneInventorys[i].Btn_Sensor.gameObject)
            {
                SelectSlot(i);

                break;
            }
        }
    }

    void RenewAll()
    {
        RenewInventory();
    }
    /// <summary>
    /// Redraws the current page in order: it fills each slot from the rune list, marks equipped
    /// runes, repairs the selection, then enables the arrows for the page range.
    /// </summary>
    public void RenewInventory()
    {
        Manager_BackGround.instance.ShowBackGroundWithLight(UI_RuneInfo.transform.position, 1, BackGroundLayer.Main);

        PS_Selected.SetActive(false);
        int maxPageOfRepair = GetMaxPageOfRunes();
        // The page label is 1-based, e.g. page index 2 of maximum index 4 reads "3/5".
        UT_Page.Text = Mng_Text.CombineString((CurrentPage + 1).ToString(), "/", (maxPageOfRepair + 1).ToString());


        // The stored slot position is checked against this page's contents below and replaced if
        // that slot turns out empty.
        int renewSelectedSlot = SelectedSlotIndex.get();
        int lastClickableSlot = -1;
        // 룬 장착 튜토리얼
        bool onTutorial = false;
        // Only the first unequipped rune on the page gets the tutorial arrow, because onTutorial
        // is cleared once the arrow is placed.
        if (Manager_Tutorial_Main.instance.CheckTutorial(TutorialType.EquipRune, 2))
        {
            onTutorial = true;
        }


        for (int i = 0; i < RuneInventorys.Length; i++)
        {
            int runeIndex = CurrentPage * RuneInventorys.Length + i;
            RuneInventorys[i].Init();

            if (runeIndex < GameData.runes.Count)
            {
                lastClickableSlot = i;

                Rune rune = GameData.runes[runeIndex];
                RuneInventorys[i].Renew(rune);
                
                // 5 is a value no equip slot index can take, so it stays 5 only when none of the
                // three equip slots holds this rune.
                int equipedIndex = 5;
                for (int j = 0; j < 3; j++)
                {
                    if (rune.Code.get() == GameData.equipstate.GetRuneCode(j))
                    {
                        equipedIndex = j;
                        RuneInventorys[i].Equiped();
                        break;
                    }
                }
                    

                // 튜토 : 미장착 룬 하이라이트
                if (onTutorial && equipedIndex == 5)
                {
                    onTutorial = false;

                    TutoArrowForTouch tutoArrowForTouch = Mng_MessageBox.instance.GetTutoArrowForTouch();
                    if (tutoArrowForTouch != null)
                    {
                        ArrowData arrowData = new ArrowData(RuneInventorys[i].PS_Image.transform.position, 135F, RuneInventorys[i].Btn_Sensor,  RuneInventorys[i].gameObject);
                        tutoArrowForTouch.AddArrowData(arrowData);
                        tutoArrowForTouch.Show();

                        DialogueInPlay dialogueInPlay = Manager_Tutorial_Main.instance.GetDialogueInPlay(false);
                        dialogueInPlay.AddDialogue(new DialogueContent(DialogueCharacter.TeamLeader, Localization.instance.Get("Tuto_EquipRune2"), new Vector2(0.35F, 0.175F), true, true));
                        dialogueInPlay.Show();
                    }
                }
            }
            else if(renewSelectedSlot >= 0)
            {
                // 선택한 슬롯이 비어 있으면 마지막으로 선택 가능한 슬롯을 선택한다.

                if(i == renewSelectedSlot)
                {
                    // Slots fill in order, so lastClickableSlot is the last filled slot. With 8
                    // slots and 3 runes on the page, a stored slot 6 becomes 2; on an empty page
                    // it becomes -1 and nothing is selected.
                    renewSelectedSlot = lastClickableSlot;
                }
            }
        }
        // SelectSlot rewrites both selection fields from the page contents and redraws the info
        // panel.
        SelectSlot(renewSelectedSlot);

        // 페이지에 따른 버튼 상태 바꾸기
        if (CurrentPage == 0)
        {
            Btn_ArrowLeft.SetControlState(UIButton.CONTROL_STATE.DISABLED);
        }
        else
        {
            Btn_ArrowLeft.SetControlState(UIButton.CONTROL_STATE.NORMAL);
        }
        // The right arrow stays enabled only while pages remain after this one.
        if (CurrentPage < maxPageOfRepair)
        {
            Btn_ArrowRight.SetControlState(UIButton.CONTROL_STATE.NORMAL);
        }
        else
        {
            Btn_ArrowRight.SetControlState(UIButton.CONTROL_STATE.DISABLED);
        }
    }
    /// <summary>
    /// Clears every slot highlight first. The panel is shown only when the selected code still maps
    /// to a rune and the slot position is in range; otherwise the panel and the marker are hidden.
    /// </summary>
    public void RenewRuneInfo()
    {
        PS_Selected.SetActive(false);
        for (int i=0; i<RuneInventorys.Length; i++)
        {
            RuneInventorys[i].UnSelected();
        }

        int index = PlayerPrefData.GetRuneIndex(SelectedCode.get());
        if (index >= 0 && index < GameData.runes.Count && SelectedSlotIndex.get() >= 0 && SelectedSlotIndex.get() < RuneInventorys.Length)
        {
            Rune rune = GameData.runes[index];
            UI_RuneInfo.SetActive(true);
            UT_RuneName.Text = Mng_Text.GetRuneAbilityName(rune.Type.get());
            UT_RuneName.Color = Mng_Color.GetColorTextRuneCategory();
            UT_RuneAbilityValue.Text = Mng_Text.GetRuneFullAbilityValue(rune);

            RenderingEffect.instance.SetImageRune(PS_RuneImage, rune.Type.get(), rune.Class.get());

            int classIndex = rune.Class.get();
            // The class animation is played only when the class value is a valid animation index.
            if (classIndex >= 0 && classIndex < PS_Class.animations.Length)
            {
                PS_Class.PlayAnim(classIndex);
            }
            
            bool equiped = false;
            for (int i=0; i<3; i++)
            {
                if(SelectedCode.get() == GameData.equipstate.GetRuneCode(i))
                {
                    equiped = true;
                    break;
                }
            }

            // An equipped rune can only be unequipped; equip and sell are offered only for
            // unequipped runes.
            if (equiped)
            {
                Btn_Equip.gameObject.SetActive(false);
                Btn_Remove.SetActive(false);
                Btn_Unequip.SetActive(true);
            }
            else
            {
                Btn_Equip.gameObject.SetActive(true);
                // The sell price uses format N0, grouped digits with no decimals, e.g. 12500
                // becomes "12,500" under an English culture.
                UI_Price_Remove.Text = PriceData.GetPriceOfSellRunes(rune.Class.get()).ToString("N0");
                Btn_Remove.SetActive(true);
                Btn_Unequip.SetActive(false);

                // 튜토 : 룬 장착 버튼 하이라이트
                if (Manager_Tutorial_Main.instance.CheckTutorial(TutorialType.EquipRune, 3))
                {
                    TutoArrowForTouch tutoArrowForTouch = Mng_MessageBox.instance.GetTutoArrowForTouch();
                    if (tutoArrowForTouch != null)
                    {
                        ArrowData arrowData = new ArrowData(Btn_Equip.transform.position, 135F, Btn_Equip, UI_RuneInfo);
                        tutoArrowForTouch.AddArrowData(arrowData);
                        tutoArrowForTouch.Show();

                        DialogueInPlay dialogueInPlay = Manager_Tutorial_Main.instance.GetDialogueInPlay(false);
                        dialogueInPlay.AddDialogue(new DialogueContent(DialogueCharacter.TeamLeader, Localization.instance.Get("Tuto_EquipRune3"), new Vector2(0.7F, 0.175F), true, true));
                        dialogueInPlay.Show();
                    }
                }
            }

            if (SelectedSlotIndex.get() >= 0 && SelectedSlotIndex.get() < RuneInventorys.Length)
            {
                PS_Selected.transform.position = RuneInventorys[SelectedSlotIndex.get()].transform.position+new Vector3(0,0,-9);
                PS_Selected.SetActive(true);
                RuneInventorys[SelectedSlotIndex.get()].Selected();
            }
        }
        else
        {
            UI_RuneInfo.SetActive(false);
            PS_Selected.SetActive(false);
        }
    }

    /// <summary>
    /// Clears the selection first, so -1 or a slot past the page's runes leaves nothing selected.
    /// It then takes the rune code from the page position and always ends in RenewRuneInfo.
    /// </summary>
    void SelectSlot(int SlotIndex)
    {
        SelectedSlotIndex.set(-1);
        SelectedCode.set(-1);

        if (SlotIndex >= 0)
        {
            int runeIndex = CurrentPage * RuneInventorys.Length + SlotIndex;
            if (runeIndex >= 0 && runeIndex < GameData.runes.Count)
            {
                SelectedSlotIndex.set(SlotIndex);
                SelectedCode.set(GameData.runes[runeIndex].Code.get());
            }
        }
        RenewRuneInfo();
    }
    /// <summary>
    /// Clamped at page 0. RenewAll keeps the same slot position selected on the new page when that
    /// slot holds a rune.
    /// </summary>
    private void Click_BtnArrowLeft()
    {
        CurrentPage--;
        if (CurrentPage < 0)
        {
            CurrentPage = 0;
        }
        RenewAll();
    }
    private void Click_BtnArrowRight()
    {
        CurrentPage++;
        int maxPage = GetMaxPageOfRunes();
        // Clamps at the last page, e.g. with 20 runes and 8 slots the maximum index is 19 / 8 = 2.
        if (CurrentPage >= maxPage + 1)
        {
            CurrentPage = maxPage;
        }
        RenewAll();
    }
    /// <summary>
    /// Rejects the rune when any equip slot holds a rune of the same Type. Otherwise it hands the
    /// code to the equip popup, closes this popup, and shows the equip popup if it is not already
    /// active.
    /// </summary>
    private void Click_BtnEquip()
    {
        if (SelectedCode.get() < 0)
        {
            return;
        }

        int index = PlayerPrefData.GetRuneIndex(SelectedCode.get());

        if (index >= 0)
        {
            Rune rune = GameData.runes[index];

            // 동일 타입 룬 착용 여부
            bool isAlreadyEquippedSameType = false;
            for (int i = 0; i < 3; i++)
            {
                int _code = GameData.equipstate.GetRuneCode(i);
                // Codes that map to no list index fail the range check and are skipped.
                int runeIndex = PlayerPrefData.GetRuneIndex(_code);
                if (0 <= runeIndex && runeIndex < GameData.runes.Count && rune.Type.get() == GameData.runes[runeIndex].Type.get())
                {
                    isAlreadyEquippedSameType = true;
                    break;
                }
            }

            if (!isAlreadyEquippedSameType)
            {
                Mng_PopupInLobby.instance.popupEquipRunes.ReadyToEquip(SelectedCode.get());
                ClosePopup();

                if (!Mng_PopupInLobby.instance.popupEquipRunes.gameObject.activeInHierarchy)
                {
                    Mng_PopupInLobby.instance.Show_PopupEquipRunes();
                }
            }
            else
            {
                Mng_MessageBox.instance.OK(Localization.instance.Get("CanNotEquipBySameTypeRune"));
                Mng_Audios.instance.PlayOneShotAudioInMain(AudioEffectInMain.CanNot, true);
            }
        }
    }
    /// <summary>
    /// Clears every equip slot that holds the selected code, saves, refreshes the equip popup's
    /// display and closes this popup.
    /// </summary>
    private void Click_BtnUnequip()
    {
        if (SelectedCode.get() < 0)
        {
            return;
        }

        Mng_Audios.instance.PlayOneShotAudioInMain(AudioEffectInMain.UnequipMain, true);
        for (int i = 0; i < 3; i++)
        {
            if (SelectedCode.get() == GameData.equipstate.GetRuneCode(i))
            {
                GameData.equipstate.SetRuneCode(i, -1);
            }
        }
        GameData.SaveGameData();
        Mng_PopupInLobby.instance.popupEquipRunes.RenewEquipedRunes();
        ClosePopup();
    }

    /// <summary>
    /// Does not sell here. It opens the sell dialog with the price, passing this object and the
    /// method name "Remove"; Remove below carries out the sale.
    /// </summary>
    private void Click_BtnRemove()
    {
        if (SelectedCode.get() < 0)
        {
            return;
        }

        int index = PlayerPrefData.GetRuneIndex(SelectedCode.get());

        if (index >= 0)
        {
            Rune rune = GameData.runes[index];
            int rewardPig = PriceData.GetPriceOfSellRunes(rune.Class.get());
            Mng_MessageBox.instance.Sell(0, rewardPig, gameObject, "Remove", -1);
        }
    }
    /// <summary>
    /// Adds the sell price through GameData.ModifyWallet before removing the rune, then clears the
    /// code. SelectedSlotIndex is kept, so RenewAll selects whatever rune now sits at that
    /// position, or the last filled slot.
    /// </summary>
    void Remove()
    {
        if (SelectedCode.get() < 0)
        {
            return;
        }

        int index = PlayerPrefData.GetRuneIndex(SelectedCode.get());

        if (index >= 0)
        {
            Rune rune = GameData.runes[index];
            int rewardPig = PriceData.GetPriceOfSellRunes(rune.Class.get());
            GameData.ModifyWallet(0, rewardPig, true);
            GameData.RemoveRune(SelectedCode.get());
            SelectedCode.set(-1);
            RenewAll();
            RenewOtherUI();
        }
    }
    void RenewOtherUI()
    {

    }

    void ClosePopup()
    {
        Mng_PopupInLobby.instance.HidePopup();
    }

    private void Click_BtnPurchase()
    {
    }

    /// <summary>
    /// Zero-based index of the last page. With 8 slots, 16 runes give 15 / 8 = 1 and 17 runes give
    /// 2. With no runes, -1 / 8 truncates to 0, so page 0 is still shown.
    /// </summary>
    public int GetMaxPageOfRunes()
    {
        int maxPageOfRepair = 0;
        maxPageOfRepair = (GameData.runes.Count - 1) / RuneInventorys.Length;

        return maxPageOfRepair;
    }
}
