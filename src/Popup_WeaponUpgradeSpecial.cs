/*
 * Runs a lobby popup that raises one special ability of one weapon by feeding it parts from the
 * inventory as experience. The popup has two lists with one row per part class, 0 to 4: one for
 * owned parts and one for staged parts. Clicking a row spawns an AnimWeaponPart that flies to the
 * other list. Staged totals live in listPieceEquipData and parts still in flight live in
 * listAnimWeaponPart. Renew rebuilds every label, bar and row count from those two lists plus
 * GameData. GetExp, reached after the player confirms, adds the capped experience, applies
 * level-ups, removes the parts from inventory, saves, and plays AnimInCoroutine.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text;

public class Popup_WeaponUpgradeSpecial : Popup_Parent
{
    #region UnityObject
    public PackedSprite PS_IconAbility;
    public PackedSprite PS_Bling;
    public UnityText UT_AbilityName;
    public UnityText UT_AbilityPoint;
    public UnityText UT_AbilityValue;
	public UnityText UT_Exp;
    public UIProgressBar Prg_ExpCurrent;
    public UIProgressBar Prg_ExpNext;
    public UIButton Btn_Auto;
    public UIButton Btn_GetExp;
    #endregion

    #region ChoiceUpgrade Info
    public UnityText UT_WeaponName;
    public PackedSprite PS_WeaponClass;
    public UnityText UT_WeaponClass;
    public PackedSprite PS_ImageWeapon;
    #endregion

    #region EquipedPart
    public UIScrollList scrolllist_Equip;
    public UIScrollList scrolllist_Unequip;
    #endregion

    #region IntValiable
    /// <summary>
    /// SInt values are read with get() and written with set(). The weapon type is turned into an
    /// index in GameData.weapons through PlayerPrefData. The ability type indexes the weapon's
    /// Ability_Point and Ability_Exp arrays and must match a part's Type for that part to count.
    /// </summary>
    private SInt SelectedWeaponType;
    private SInt SelectedAbilityType;
    #endregion

    #region BoolState   
    /// <summary>
    /// Set to true when the consume animation starts. It is cleared only by Init, or at the end of
    /// AnimInCoroutine when nothing levelled up. While it is set, the Get Exp and Auto buttons do
    /// nothing.
    /// </summary>
    private bool OnAnim;
    #endregion

    #region ETC
    public LIC_WeaponPart Prefab_LIC_WeaponPart;
    public AnimWeaponPart Prefab_AnimWeaponPart;
    /// <summary>
    /// Init adds rows in class order, so index i in each list is the row for part class i. Renew
    /// and both click handlers index these lists by class and depend on that order.
    /// </summary>
    public List<LIC_WeaponPart> listEquiped = new List<LIC_WeaponPart>();
    public List<LIC_WeaponPart> listUnequiped = new List<LIC_WeaponPart>();
    /// <summary>
    /// Staged parts, with at most one entry per class because EquipPiece merges counts. Nothing is
    /// taken from GameData.pieces until GetExp runs.
    /// </summary>
    public List<PieceEquipData> listPieceEquipData = new List<PieceEquipData>();
    /// <summary>
    /// Parts currently flying between lists. The click handlers set IsEquip to 1 for
    /// owned-to-staged moves and 0 for staged-to-owned moves. Their counts are subtracted from row
    /// counts so one part is never shown or clicked twice.
    /// </summary>
    public List<AnimWeaponPart> listAnimWeaponPart = new List<AnimWeaponPart>();
    #endregion

    #region Show / Hide
    /// <summary>
    /// The two templates are hidden so only their clones appear. Renew reads the weapon and ability
    /// types that Init stored.
    /// </summary>
    protected override void ShowListener()
    {
        Prefab_LIC_WeaponPart.gameObject.SetActive(false);
        Prefab_AnimWeaponPart.gameObject.SetActive(false);

        Renew();
    }

    protected override void HideListener()
    {

    }
    #endregion

    #region Init
    /// <summary>
    /// Stores the selection, resets staging and the animation flag, and builds the list rows the
    /// first time. It does not refresh the display itself; that happens when the popup is shown.
    /// </summary>
    public void Init(int TmpSelectedWeaponType, int TmpSelectedAbilityType)
    {
        SelectedWeaponType.set(TmpSelectedWeaponType);
        SelectedAbilityType.set(TmpSelectedAbilityType);

        listPieceEquipData.Clear();
        OnAnim = false;

        // Each row is given the clip rectangle of the list it joins, so parts scrolled outside the
        // list view are cut off.
        Rect UnequipClipping = Supporter.GetClipplingRect(scrolllist_Unequip);
        Rect EquipClipping = Supporter.GetClipplingRect(scrolllist_Equip);

        // Instantiate copies the template's active state, so the template is active only while
        // cloning and is hidden again after the loop.
        Prefab_LIC_WeaponPart.gameObject.SetActive(true);
        // Rows are built once: five classes times two lists. Later Init calls reuse the existing
        // rows and only change the selection.
        if (scrolllist_Equip.Count <= 0 || scrolllist_Unequip.Count <= 0)
        {
            for (int i = 0; i < 5; ++i)
            {
                for (int j = 0; j < 2; ++j)
                {
                    LIC_WeaponPart Clone_LIC_WeaponPart = Instantiate(Prefab_LIC_WeaponPart);
                    UIListItemContainer uiItem = Clone_LIC_WeaponPart.GetComponent<UIListItemContainer>();

                    if (uiItem != null)
                    {
                        uiItem.MakeChild(Clone_LIC_WeaponPart.gameObject);
                        // The class index is stored on the container and cast back to int in the
                        // click handlers to tell which row was pressed.
                        uiItem.Data = i;

                        if (j == 0)
                        {
                            Clone_LIC_WeaponPart.Init(UnequipClipping);
                            scrolllist_Unequip.AddItem(uiItem);
                            listUnequiped.Add(Clone_LIC_WeaponPart);
                        }
                        else
                        {
                            Clone_LIC_WeaponPart.Init(EquipClipping);
                            scrolllist_Equip.AddItem(uiItem);
                            listEquiped.Add(Clone_LIC_WeaponPart);
                        }
                    }
                }
            }

            // Called once after all rows are added so each list takes its new content into
            // account.
            scrolllist_Equip.UpdateCamera();
            scrolllist_Unequip.UpdateCamera();
        }
        Prefab_LIC_WeaponPart.gameObject.SetActive(false);

        // Clears the new badge for the part type of the chosen ability. Any other ability value
        // leaves every badge as it is.
        switch (SelectedAbilityType.get())
        {
            case (int)Popup_WeaponUpgrade.UpgradeAbilityTypes.Damage:
                Manager_NewIcon.HideNew(NewIconType.WeaponPart0);
                break;
            case (int)Popup_WeaponUpgrade.UpgradeAbilityTypes.CriticalRate:
                Manager_NewIcon.HideNew(NewIconType.WeaponPart1);
                break;
            case (int)Popup_WeaponUpgrade.UpgradeAbilityTypes.Zoom:
                Manager_NewIcon.HideNew(NewIconType.WeaponPart2);
                break;
        }
    }
    #endregion

    #region Renew
    /// <summary>
    /// Rebuilds the whole display from the stored weapon, the staged parts and the in-flight parts.
    /// It is called after every change to staging and on show. If the player no longer owns a
    /// weapon of the selected type, it closes the popup instead.
    /// </summary>
    public void Renew()
    {
        PS_Bling.gameObject.SetActive(false);
        
        int WeaponIndex = PlayerPrefData.GetWeaponIndex(SelectedWeaponType.get());

        if (WeaponIndex >= 0)
        {
            Weapon EquipedWeapon = GameData.weapons[WeaponIndex];
            
            // Ability points cap at 3. The same bound limits the icon to animation frames 0 to 2.
            int MaxLevel = 3;
            
            int Ability_Type = SelectedAbilityType.get();
            
            if (Ability_Type >= 0 && Ability_Type < MaxLevel)
            {
                PS_IconAbility.PlayAnim(Ability_Type);
            }

            // Zoom uses a y of -10 and Damage and CriticalRate use -5. Any other ability value
            // keeps the current y.
            Vector3 Pos = PS_IconAbility.transform.localPosition;

            switch (Ability_Type)
            {
                case (int)Popup_WeaponUpgrade.UpgradeAbilityTypes.Damage:
                    Pos.y = -5.0f;
                    break;
                case (int)Popup_WeaponUpgrade.UpgradeAbilityTypes.CriticalRate:
                    Pos.y = -5.0f;
                    break;
                case (int)Popup_WeaponUpgrade.UpgradeAbilityTypes.Zoom:
                    Pos.y = -10.0f;
                    break;
            }
            PS_IconAbility.transform.localPosition = Pos;
            
            string CaptionStr = string.Empty;
            switch (SelectedAbilityType.get())
            {
                case (int)Popup_WeaponUpgrade.UpgradeAbilityTypes.Damage:
                    CaptionStr = Localization.instance.Get("PlayerAbility_Damage");
                    break;
                case (int)Popup_WeaponUpgrade.UpgradeAbilityTypes.CriticalRate:
                    CaptionStr = Localization.instance.Get("PlayerAbility_CriticalRate");
                    break;
                case (int)Popup_WeaponUpgrade.UpgradeAbilityTypes.Zoom:
                    CaptionStr = Localization.instance.Get("PlayerAbility_Zoom");
                    break;
            }

            UT_AbilityName.Text = Mng_Text.CombineString(CaptionStr, " ", Localization.instance.Get("Title_Upgrade"));
            UT_AbilityName.Color = Supporter.GetColorFromInteger(255, 180, 0, 255);

			// 기본적인 것들
            // 가지고있는 능력과 점수
            int OriginCount = EquipedWeapon.Ability_Point[SelectedAbilityType.get()].get();
            int LevelUpCount = 0;
            int OriginExp = EquipedWeapon.Ability_Exp[SelectedAbilityType.get()].get();

            // GetTotalExpEquiped leaves out staged parts that are already flying back, so the
            // preview counts only parts that will stay staged.
            int EquipingExp = GetTotalExpEquiped();
            int TotalExp = (int)(OriginExp + EquipingExp);

			// 레벨업에 필요한 점수
            int NeedExp = 0;
            // Thresholds are cumulative: total experience is compared with each level's
            // requirement without being spent. For example, with requirements 100, 300 and 600 and
            // 250+100=350 experience, level 0 and level 1 pass, level 2 fails, LevelUpCount
            // becomes 2 and NeedExp is left at 600. When the loop stops because level 3 is
            // reached, NeedExp keeps the last requirement checked.
            while (true)
            {
                int TmpLevel = EquipedWeapon.Ability_Point[SelectedAbilityType.get()].get() + LevelUpCount;

                if (TmpLevel < MaxLevel)
                {
                    NeedExp = PriceData.GetExpForUpgradeWeaponAbility(EquipedWeapon.GetClass(), TmpLevel);

                    if (TotalExp >= NeedExp)
                    {
                        LevelUpCount++;
                    }
                    else
                    {
                        break;
                    }
                }
                else
                {
                    break;
                }
            }

            StringBuilder SB = new StringBuilder();
            string Caption = Mng_Text.GetColorString(Mng_Text.CombineString(Localization.instance.Get("Title_Level"), ": "), "#68e7ed");
            SB.Append(OriginCount.ToString());

            // The predicted level is appended in the highlight colour only when staged parts would
            // raise the level, for example "Level: 1   ▶   3".
            if (LevelUpCount > 0)
            {
                int AfterLevelUp = OriginCount + LevelUpCount;
                string sLevelUp = Mng_Text.GetColorString(Mng_Text.CombineString("   ▶   ", AfterLevelUp.ToString()), "#46dff9");
                SB.Append(sLevelUp);
            }

            UT_AbilityPoint.Text = Mng_Text.CombineString(Caption, SB.ToString());
            
            SB = new StringBuilder();
            
            // 프로그래스 
            Prg_ExpCurrent.Value = ((float)OriginExp / (float)NeedExp);
            // The current bar shows only the experience the weapon already has. The second bar
            // shows the total with staged parts and is hidden when nothing is staged.
            // AnimInCoroutine later uses the second bar's value as its target.
            if (EquipingExp > 0)
            {
                Prg_ExpNext.gameObject.SetActive(true);
                Prg_ExpNext.Value = ((float)TotalExp / (float)NeedExp);
            }
            else
            {
                Prg_ExpNext.gameObject.SetActive(false);
            }

            float Damage = 0.0f;
            float CriticalRate = 0.0f;
            float Zoom = 0.0f;
            float Energy = 0.0f;
            float CriticalDamage = 0.0f;
            int EnergyContiGain = 0;
            float Vampire = 0.0f;
            float ReloadSpeed = 0.0f;
            float CriticalDamageToEnergy = 0.0f;

            // Fills the ref outputs with every ability value for the current points. Only the
            // output for the selected ability is displayed.
            AbilitiesData.SetWeaponAbilities(
                EquipedWeapon.Type.get(), EquipedWeapon.Level.get(),
                EquipedWeapon.Ability_Point[0].get(), EquipedWeapon.Ability_Point[1].get(), EquipedWeapon.Ability_Point[2].get(),
                ref Damage, ref CriticalRate, ref CriticalDamageToEnergy, ref Energy, ref CriticalDamage, ref EnergyContiGain, ref Vampire, ref ReloadSpeed, ref Zoom);

            switch (SelectedAbilityType.get())
            {
                case (int)Popup_WeaponUpgrade.UpgradeAbilityTypes.Damage:
                    SB.Append(Mng_Text.GetAbilityFormat(PlayerAbilityType.Damage, Damage));
                    break;
                case (int)Popup_WeaponUpgrade.UpgradeAbilityTypes.CriticalRate:
                    SB.Append(Mng_Text.GetAbilityFormat(PlayerAbilityType.CriticalRate, CriticalRate));
                    break;
                case (int)Popup_WeaponUpgrade.UpgradeAbilityTypes.Zoom:
                    SB.Append(Mng_Text.GetAbilityFormat(PlayerAbilityType.Zoom, Zoom));
                    break;
            }

            // The second call raises all three points by LevelUpCount. Only the selected ability's
            // output is read, so raising the other two has no effect on what is shown.
            if (LevelUpCount > 0)
            {
                AbilitiesData.SetWeaponAbilities(
                    EquipedWeapon.Type.get(), EquipedWeapon.Level.get(),
                    EquipedWeapon.Ability_Point[0].get() + LevelUpCount, EquipedWeapon.Ability_Point[1].get() + LevelUpCount, EquipedWeapon.Ability_Point[2].get() + LevelUpCount,
                    ref Damage, ref CriticalRate, ref CriticalDamageToEnergy, ref Energy, ref CriticalDamage, ref EnergyContiGain, ref Vampire, ref ReloadSpeed, ref Zoom);

                string NextAbility = string.Empty;
                switch (SelectedAbilityType.get())
                {
                    case (int)Popup_WeaponUpgrade.UpgradeAbilityTypes.Damage:
                        NextAbility = Mng_Text.GetAbilityFormat(PlayerAbilityType.Damage, Damage);
                        break;
                    case (int)Popup_WeaponUpgrade.UpgradeAbilityTypes.CriticalRate:
                        NextAbility = Mng_Text.GetAbilityFormat(PlayerAbilityType.CriticalRate, CriticalRate);
                        break;
                    case (int)Popup_WeaponUpgrade.UpgradeAbilityTypes.Zoom:
                        NextAbility = Mng_Text.GetAbilityFormat(PlayerAbilityType.Zoom, Zoom);
                        break;
                }

                NextAbility = Mng_Text.GetColorString(Mng_Text.CombineString("   ▶   ", NextAbility), "#46dff9");
                SB.Append(NextAbility);
            }

            Caption = Mng_Text.GetColorString(Mng_Text.CombineString(CaptionStr, ": "), "#68e7ed");
            UT_AbilityValue.Text = Mng_Text.CombineString(Caption, SB.ToString());

            SB = new StringBuilder();
            // Builds text like "250+100/600": current experience, then the staged experience in
            // colour if any, then the requirement from the loop above.
            SB.Append(OriginExp.ToString());

            if (EquipingExp > 0)
            {
                string Bracket = Mng_Text.CombineString("+", EquipingExp.ToString());
                Bracket = Mng_Text.GetColorString(Bracket, "#46dff9");
                SB.Append(Bracket);
            }

            SB.Append("/");
            SB.Append(NeedExp.ToString());
            UT_Exp.Text = SB.ToString();

            // A staged row shows its staged count minus parts of that class already flying back to
            // the owned list.
            for (int i = 0; i < listEquiped.Count; ++i)
            {
                int Count = GetCountOfEquipedPiece(i) - GetCountOfAnimPiece(0, i);
                int EXP = PriceData.GetEXPOfWeaponPart(i);
                listEquiped[i].HideBling();
                listEquiped[i].Renew(SelectedAbilityType.get(), i, Count, EXP);
            }

            // An owned row shows inventory minus staged minus parts of that class already flying
            // toward the staged list.
            for (int i = 0; i < listUnequiped.Count; ++i)
            {
                int Count = GetCountOfPiece(i) - GetCountOfEquipedPiece(i) - GetCountOfAnimPiece(1, i);
                int EXP =  PriceData.GetEXPOfWeaponPart(i);
                listUnequiped[i].HideBling();
                listUnequiped[i].Renew(SelectedAbilityType.get(), i, Count, EXP);
            }

            int TotalPiecesExp = PriceData.GetExpForUpgradeWeaponAbility(EquipedWeapon.GetClass(), 2);
            int RemainExp = TotalPiecesExp - OriginExp;
            if (EquipingExp > RemainExp)
            {
                EquipingExp = RemainExp;
            }
            
            // 무기의 정보
            if (UT_WeaponName != null)
            {
                UT_WeaponName.Text = Localization.instance.Get(Mng_Text.CombineString("WeaponName", EquipedWeapon.Type.get().ToString()));
            }

            if (PS_WeaponClass != null && UT_WeaponClass != null)
            {
                // Classes 0 to 4 each have their own badge frame. Higher classes reuse frame 0
                // with a multiplier label, so class 6 shows "x7".
                if (EquipedWeapon.GetClass() < 5)
                {
                    PS_WeaponClass.PlayAnim(EquipedWeapon.GetClass());
                    UT_WeaponClass.Text = string.Empty;
                }
                else
                {
                    PS_WeaponClass.PlayAnim(0);
                    UT_WeaponClass.Text = Mng_Text.CombineString("x", (EquipedWeapon.GetClass() + 1).ToString());
                }
            }

            if (PS_ImageWeapon != null)
            {
                int Type = EquipedWeapon.Type.get();

                if (RenderingEffect.instance != null)
                {
                    RenderingEffect.instance.SetImageWeapon(PS_ImageWeapon, Type);
                }
            }

            // At step 2 of the part-equip tutorial, points an arrow at the Auto button and shows
            // the matching dialogue.
            if (Manager_Tutorial_Main.instance.CheckTutorial(TutorialType.EquipWeaponPart, 2))
            {
                TutoArrowForTouch TAFT = Mng_MessageBox.instance.GetTutoArrowForTouch();
                if (TAFT != null)
                {
                    ArrowData AD = new ArrowData(Btn_Auto.transform.position, 0, Btn_Auto, null);
                    TAFT.AddArrowData(AD);
                    TAFT.Show();

                    DialogueInPlay dialogue = Manager_Tutorial_Main.instance.GetDialogueInPlay();
                    dialogue.AddDialogue(new DialogueContent(DialogueCharacter.TeamLeader, Localization.instance.Get("Tuto_EquipWeaponPart2"), new Vector2(0.725f, 0.85f), true, true));
                    dialogue.Show();
                }
            }
        }
        else
        {
            // No weapon of the selected type was found, so the popup closes.
            if (Mng_PopupInLobby.instance != null)
            {
                Mng_PopupInLobby.instance.HidePopup();
            }
        }
    }
    #endregion

    #region Click
    /// <summary>
    /// Sends one staged part of the clicked class back to the owned list. It does nothing if every
    /// staged part of that class is already in flight.
    /// </summary>
    void Click_ScrollListEquip()
	{
        Prefab_AnimWeaponPart.gameObject.SetActive(true);

        // The clicked control's parent holds the list item container whose Data is the class
        // index.
        UIListItemContainer UIItem = scrolllist_Equip.LastClickedControl.transform.parent.GetComponent<UIListItemContainer>();
		if(UIItem != null)
		{
            int Class = (int)UIItem.Data;
            int TotalCount = GetCountOfEquipedPiece(Class) - GetCountOfAnimPiece(0, Class);

            if (TotalCount > 0)
            {
                // The template is active at this point, so the clone starts active. It is placed
                // on the clicked row.
                AnimWeaponPart Instance = (AnimWeaponPart)Instantiate(Prefab_AnimWeaponPart, UIItem.transform.position, Quaternion.identity);

                if (Instance != null)
                {
                    // Direction 0 marks a staged-to-owned move of one part. It flies from the
                    // staged row's image to the owned row's image.
                    Instance.Init(0, Class, 1);
                    Instance.StartAnim(listEquiped[Class].PS_Image, listEquiped[Class].PS_Image.transform, listUnequiped[Class].PS_Image.transform);
                    listAnimWeaponPart.Add(Instance);

                    // Called right away so the row counts drop while the part is still flying.
                    Renew();
                }
            }
		}
        Prefab_AnimWeaponPart.gameObject.SetActive(false);
	}

	/// <summary>
	/// Moves one owned part of the clicked class toward staging. This is allowed only while the
	/// weapon's current experience plus staged experience plus parts already flying in stays below
	/// the ability's final requirement.
	/// </summary>
	void Click_ScrollListUnequip()
	{
        Prefab_AnimWeaponPart.gameObject.SetActive(true);

        UIListItemContainer UIItem = scrolllist_Unequip.LastClickedControl.transform.parent.GetComponent<UIListItemContainer>();
		if(UIItem != null)
		{
            int Class = (int)UIItem.Data;
            // Parts already staged or already flying toward staging are not available again.
            int TotalCount = GetCountOfPiece(Class) - GetCountOfEquipedPiece(Class) - GetCountOfAnimPiece(1, Class);

            if (TotalCount > 0)
            {
                int WeaponIndex = PlayerPrefData.GetWeaponIndex(SelectedWeaponType.get());

                if (WeaponIndex >= 0)
                {
                    Weapon EquipedWeapon = GameData.weapons[WeaponIndex];

                    if (EquipedWeapon != null)
                    {
                        int OriginExp = EquipedWeapon.Ability_Exp[SelectedAbilityType.get()].get();
                        int EquipingExp = GetTotalExpEquiped();

                        // The requirement at level index 2, the last level below the cap of 3, is
                        // treated as the maximum experience the ability can use.
                        int TotalPiecesExp = PriceData.GetExpForUpgradeWeaponAbility(EquipedWeapon.GetClass(), 2);
                        // Experience settled in listPieceEquipData and parts still flying in both
                        // count here.
                        for (int k = 0; k < listAnimWeaponPart.Count; ++k)
                        {
                            if (listAnimWeaponPart[k].IsEquip.get() == 1)
                            {
                                EquipingExp += PriceData.GetEXPOfWeaponPart(listAnimWeaponPart[k].Class.get()) * listAnimWeaponPart[k].Count.get();
                            }
                        }
                        // The check is strict but looks only at experience already committed. With
                        // a cap of 600 and 590 committed, one more part is still accepted even if
                        // it is worth far more than 10.
                        if ((OriginExp + EquipingExp) < TotalPiecesExp)
                        {
                            AnimWeaponPart Instance = (AnimWeaponPart)Instantiate(Prefab_AnimWeaponPart, UIItem.transform.position, Quaternion.identity);

                            if (Instance != null)
                            {
                                Instance.Init(1, Class, 1);
                                Instance.StartAnim(listUnequiped[Class].PS_Image, listUnequiped[Class].PS_Image.transform, listEquiped[Class].PS_Image.transform);
                                listAnimWeaponPart.Add(Instance);
                            }

                            Renew();
                        }
                       else
                        {
                            // Nothing is spawned and the list is not refreshed.
                            Mng_MessageBox.instance.OK(Localization.instance.Get("CanNotEquipPieceByFullExp"));
                        }
                    }
                }
            }
		}
        Prefab_AnimWeaponPart.gameObject.SetActive(false);
	}


    /// <summary>
    /// Adds a count to the staged entry for a class, or creates one. This keeps one entry per
    /// class, which the count lookups rely on.
    /// </summary>
    public void EquipPiece(int TmpClass, int TmpCount)
    {
        bool FirstIn = true;

        if(listPieceEquipData.Count > 0)
        {
            for (int i = 0; i < listPieceEquipData.Count; ++i)
            {
                if(listPieceEquipData[i].Class.get() == TmpClass)
                {
                    FirstIn = false;
                    listPieceEquipData[i].Count.Add(TmpCount);
                    break;
                }
            }
        }

        if(FirstIn)
        {
            listPieceEquipData.Add(new PieceEquipData(TmpClass, TmpCount));
        }
    }

    /// <summary>
    /// Lowers the staged count for a class and drops the entry once it reaches zero or below. A
    /// class with no entry is ignored.
    /// </summary>
    public void UnequipPiece(int TmpClass, int TmpCount)
    {
        if (listPieceEquipData.Count > 0)
        {
            for (int i = 0; i < listPieceEquipData.Count; ++i)
            {
                if (listPieceEquipData[i].Class.get() == TmpClass)
                {
                    listPieceEquipData[i].Count.Add(-TmpCount);

                    if(listPieceEquipData[i].Count.get() <= 0)
                    {
                        listPieceEquipData.RemoveAt(i);
                    }
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Lowers the count of the first in-flight entry whose class matches, whatever its direction.
    /// The entry is removed from the list at zero or below.
    /// </summary>
    public void RemoveAnimPiece(int TmpClass, int TmpCount)
    {
        if (listAnimWeaponPart.Count > 0)
        {
            for (int i = 0; i < listAnimWeaponPart.Count; ++i)
            {
                if (listAnimWeaponPart[i].Class.get() == TmpClass)
                {
                    listAnimWeaponPart[i].Count.Add(-TmpCount);

                    if(listAnimWeaponPart[i].Count.get() <=0)
                    {
                        listAnimWeaponPart.RemoveAt(i);
                    }
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Returns the staged count for a class, or 0 when the class is not staged.
    /// </summary>
    int GetCountOfEquipedPiece(int TmpClass)
    {
        int TotalCount = 0;

        if (listPieceEquipData.Count > 0)
        {
            for (int i = 0; i < listPieceEquipData.Count; ++i)
            {
                if (listPieceEquipData[i].Class.get() == TmpClass)
                {
                    TotalCount = listPieceEquipData[i].Count.get();
                    break;
                }
            }
        }

        return TotalCount;
    }

    /// <summary>
    /// Returns the count of the first inventory entry with category 0, the selected ability type
    /// and the given class, or 0 when there is none.
    /// </summary>
    int GetCountOfPiece(int TmpClass)
    {
        int TotalCount = 0;

        if (GameData.pieces.Count > 0)
        {
            for (int i = 0; i < GameData.pieces.Count; ++i)
            {
                if (GameData.pieces[i].Category.get() == 0 && GameData.pieces[i].Type.get() == SelectedAbilityType.get() && GameData.pieces[i].Class.get() == TmpClass)
                {
                    TotalCount = GameData.pieces[i].Count.get();
                    break;
                }
            }
        }

        return TotalCount;
    }

    /// <summary>
    /// Sums the counts of every in-flight entry with the given direction and class.
    /// </summary>
    int GetCountOfAnimPiece(int TmpIsEquip, int TmpClass)
    {
        int TotalCount = 0;

        if (listAnimWeaponPart.Count > 0)
        {
            for (int i = 0; i < listAnimWeaponPart.Count; ++i)
            {
                if (listAnimWeaponPart[i].IsEquip.get() == TmpIsEquip && listAnimWeaponPart[i].Class.get() == TmpClass)
                {
                    TotalCount += listAnimWeaponPart[i].Count.get();
                }
            }
        }

        return TotalCount;
    }

    /// <summary>
    /// Adds up experience from staged parts, less any parts of the same class flying back out. For
    /// example, 3 staged parts of a class worth 50 each, with one part flying back, give 2×50=100.
    /// A class whose net count drops to zero or below adds nothing.
    /// </summary>
    int GetTotalExpEquiped()
    {
        int Exp = 0;

        if (listPieceEquipData.Count > 0)
        {
            for (int i = 0; i < listPieceEquipData.Count; ++i)
            {
                int Count = listPieceEquipData[i].Count.get();

                for(int j = 0; j < listAnimWeaponPart.Count; ++j)
                {
                    // Only the first outgoing in-flight entry of a matching class is subtracted,
                    // because the inner loop breaks on the first match.
                    if (listAnimWeaponPart[j].IsEquip.get() == 0 && listPieceEquipData[i].Class.get() == listAnimWeaponPart[j].Class.get())
                    {
                        Count -= listAnimWeaponPart[j].Count.get();
                        break;
                    }
                }

                if (Count > 0)
                {
                    Exp += PriceData.GetEXPOfWeaponPart(listPieceEquipData[i].Class.get()) * Count;
                }
            }
        }

        return Exp;
    }

	/// <summary>
	/// Checks that parts are staged and the ability is below its cap, then asks the player to
	/// confirm. If the ability is already at the cap, it returns silently.
	/// </summary>
	void Click_BtnGetExp()
	{
        // Blocked while the consume animation runs or any part is still flying, so the staged list
        // is stable when it is read.
        if (OnAnim || listAnimWeaponPart.Count > 0)
            return;

        if (listPieceEquipData.Count <= 0)
        {
            Mng_MessageBox.instance.OK(Localization.instance.Get("YouMustEquipEquipWeaponPart"));
            Mng_Audios.instance.PlayOneShotAudioInMain(AudioEffectInMain.CanNot);
            return;
        }

        int WeaponIndex = PlayerPrefData.GetWeaponIndex(SelectedWeaponType.get());

        if (WeaponIndex >= 0)
        {
            Weapon EquipedWeapon = GameData.weapons[WeaponIndex];

            if (EquipedWeapon != null)
            {
                int TotalPiecesExp = PriceData.GetExpForUpgradeWeaponAbility(EquipedWeapon.GetClass(), 2);
                int OriginExp = EquipedWeapon.Ability_Exp[SelectedAbilityType.get()].get();
                int RemainExp = TotalPiecesExp - OriginExp;

                if(RemainExp > 0)
                {
                    // 유저가 소모를 예정하고 있는 Exp가 RemainExp보다 많으면 조정해줌
                    int EquipingExp = GetTotalExpEquiped();
                    if (EquipingExp > RemainExp)
                    {
                        EquipingExp = RemainExp;
                    }

                    Mng_Audios.instance.PlayOneShotAudioInMain(AudioEffectInMain.Click_BtnOn);
                    
                    // GetExp has no other caller in this class. It is reached through this object
                    // and the method name passed here when the player confirms.
                    Mng_MessageBox.instance.OKCancel(Localization.instance.Get("QEquipWeaponParts"), gameObject, "GetExp", -1);
                }
            }
        }
	}

    /// <summary>
    /// Applies the staged parts to the weapon. It repeats the guard checks because the confirm box
    /// can be answered after the state has changed.
    /// </summary>
    void GetExp()
    {
        if (OnAnim || listAnimWeaponPart.Count > 0)
            return;

        if (listPieceEquipData.Count <= 0)
        {
            Mng_MessageBox.instance.OK(Localization.instance.Get("YouMustEquipEquipWeaponPart"));
            Mng_Audios.instance.PlayOneShotAudioInMain(AudioEffectInMain.CanNot);
            return;
        }

        int WeaponIndex = PlayerPrefData.GetWeaponIndex(SelectedWeaponType.get());

        if (WeaponIndex >= 0)
        {
            Weapon EquipedWeapon = GameData.weapons[WeaponIndex];

            if (EquipedWeapon != null)
            {
                if (listPieceEquipData.Count > 0)
                {
                    int TotalPiecesExp = PriceData.GetExpForUpgradeWeaponAbility(EquipedWeapon.GetClass(), 2);
                    int OriginExp = EquipedWeapon.Ability_Exp[SelectedAbilityType.get()].get();
                    int RemainExp = TotalPiecesExp - OriginExp;

                    if(RemainExp > 0)
                    {
                        // 유저가 소모를 예정하고 있는 Exp가 RemainExp보다 많으면 조정해줌
                        int EquipingExp = GetTotalExpEquiped();
                        if (EquipingExp > RemainExp)
                        {
                            EquipingExp = RemainExp;
                        }

                        // Only the experience left below the cap is added. With a cap of 600, 550
                        // current and 120 staged, just 50 is added. The whole staged count is
                        // still removed from inventory further down.
                        EquipedWeapon.Ability_Exp[SelectedAbilityType.get()].Add(EquipingExp);
                        
                        bool IsLevelUp = false;
                        int LevelUpCount = 0;
                        // Uses the same cumulative thresholds as the preview in Renew, but raises
                        // the stored points one at a time until the next requirement is not met or
                        // the points reach 3.
                        while (true)
                        {
                            if (EquipedWeapon.Ability_Point[SelectedAbilityType.get()].get() < 3)
                            {
                                int NeedExp = PriceData.GetExpForUpgradeWeaponAbility(EquipedWeapon.GetClass(), EquipedWeapon.Ability_Point[SelectedAbilityType.get()].get());

                                if (EquipedWeapon.Ability_Exp[SelectedAbilityType.get()].get() >= NeedExp)
                                {
                                    EquipedWeapon.Ability_Point[SelectedAbilityType.get()].Add(1);
                                    IsLevelUp = true;
                                    LevelUpCount++;
                                }
                                else
                                {
                                    break;
                                }
                            }
                            else
                            {
                                break;
                            }
                        }

                        if (LevelUpCount > 0)
                        {
                            if (Manager_Achievement.instance != null)
                            {
                                Manager_Achievement.instance.AddValue(AchievementType.SpecialUpgradeWeapon_0, LevelUpCount);
                                Manager_Achievement.instance.AddValue(AchievementType.SpecialUpgradeWeapon_1, LevelUpCount);
                            }

                            // Logged only when at least one level was gained, and it reports the
                            // new level.
                            if (GameServerManager.Instance != null)
                            {
                                GameServerManager.Instance.Log("Log_Upgrade_Weapon_Special", new PostDataSet[]
                                {
                                    new PostDataSet("Type", EquipedWeapon.Type.get()),
                                    new PostDataSet("Ability", SelectedAbilityType.get()),
                                    new PostDataSet("Level", EquipedWeapon.Ability_Point[SelectedAbilityType.get()].get())
                                });
                            }
                        }
                        
                        // Each staged class subtracts its count from the matching inventory entry
                        // and drops entries that reach zero or below. The classes are also
                        // collected so the animation can flash their rows.
                        List<int> EquipedSlots = new List<int>();

                        for (int i = 0; i < listPieceEquipData.Count; ++i)
                        {
                            for (int j = 0; j < GameData.pieces.Count; ++j)
                            {
                                if (GameData.pieces[j].Category.get() == 0 && GameData.pieces[j].Type.get() == SelectedAbilityType.get() && GameData.pieces[j].Class.get() == listPieceEquipData[i].Class.get())
                                {
                                    GameData.pieces[j].Count.Add(-listPieceEquipData[i].Count.get());
                                    if (GameData.pieces[j].Count.get() <= 0)
                                    {
                                        GameData.pieces.RemoveAt(j);
                                    }
                                }
                            }

                            EquipedSlots.Add(listPieceEquipData[i].Class.get());
                        }
                        listPieceEquipData.Clear();

                        // 튜토리얼 완료
                        if (Manager_Tutorial_Main.instance.CheckTutorial(TutorialType.EquipWeaponPart, 5))
                        {
                            // Step 5 clears the tutorial only if its stored progress is zero or
                            // below.
                            if (GameData.tutorial.EquipWeaponPart.get() <= 0)
                                GameData.tutorial.ClearTutorial(TutorialType.EquipWeaponPart);
                        }

                        // Save
                        GameData.SaveGameData();

                        // True when the ability has reached 3 points. It is passed to the
                        // coroutine as HideAfterAnim.
                        bool MaxLevel = false;
                        if (EquipedWeapon.Ability_Point[SelectedAbilityType.get()].get() < 3)
                        {
                            MaxLevel = false;
                        }
                        else
                        {
                            MaxLevel = true;
                        }

                        // Data is already saved and staging cleared before the animation. Because
                        // Renew has not run since, the bars still show the values from before the
                        // parts were used, and the coroutine animates between them.
                        StartCoroutine(AnimInCoroutine(EquipedSlots, MaxLevel, IsLevelUp));
                    }
                }
            }
        }
    }

    /// <summary>
    /// Plays the consume sequence with input and escape blocked: row flashes, a bar fill, and a
    /// flash if a level was gained. It then either refreshes the popup or closes it. On the
    /// level-up path, OnAnim stays true until the next Init.
    /// </summary>
    IEnumerator AnimInCoroutine(List<int> listEquipedSlots, bool HideAfterAnim, bool IsLevelUp)
    {
        // Lock Cursor
        UIManager.instance.LockInput();
        Mng_MessageBox.instance.SetStateBlockEscape(true);

        // Makes the button handlers ignore clicks for the rest of the sequence.
        this.OnAnim = true;

        yield return new WaitForSeconds(0.5f);

        Mng_Audios.instance.PlayOneShotAudioInMain(AudioEffectInMain.PartsRemove);

        {
            float AnimTime = 0.3f;

            // Rows flash one after another, 0.15 s apart, with no wait after the last. A fixed 0.3
            // s wait then lets the final flash finish.
            for (int i = 0; i < listEquipedSlots.Count; ++i)
            {
                int Class = listEquipedSlots[i];

                if(Class >= 0 && Class < this.listEquiped.Count)
                {
                    this.listEquiped[Class].Bling(AnimTime);
                }

                if (i < listEquipedSlots.Count - 1)
                {
                    yield return new WaitForSeconds(AnimTime * 0.5f);
                }
            }
            yield return new WaitForSeconds(AnimTime);
        }

        // Animates from the current bar value to the value Renew last gave the preview bar.
        float OriginValue = this.Prg_ExpCurrent.Value;
        float TargetValue = this.Prg_ExpNext.Value;

        Mng_Audios.instance.PlayOneShotAudioInMain(AudioEffectInMain.PartsProgress);

        {
            float DeltaTime = 0.0f;
            float AnimTime = 1.0f;

            // Each step adds Time.deltaTime, so the fill takes about one second, clamped so the
            // bar lands exactly on the target.
            while (true)
            {
                DeltaTime += Time.deltaTime;
                float Rate = DeltaTime / AnimTime;
                if (Rate > 1.0f)
                    Rate = 1.0f;

                this.Prg_ExpCurrent.Value = Mathf.Lerp(OriginValue, TargetValue, Rate);

                if (Rate >= 1.0f)
                {
                    break;
                }

                yield return new WaitForFixedUpdate();
            }
        }

        // The flash alpha follows sin(rate·π), rising from 0 to 1 and back to 0 over 0.3 s.
        if(IsLevelUp == true)
        {
            float DeltaTime = 0.0f;
            float AnimTime = 0.3f;

            this.PS_Bling.gameObject.SetActive(true);

            Color TmpColor = Color.white;
            TmpColor.a = 0.0f;
            this.PS_Bling.Color = TmpColor;

            while (true)
            {
                DeltaTime += Time.deltaTime;
                float Rate = DeltaTime / AnimTime;
                if (Rate > 1.0f)
                    Rate = 1.0f;

                float SinRate = Mathf.Sin(Rate * Mathf.PI);
                TmpColor.a = SinRate;
                this.PS_Bling.Color = TmpColor;

                if(Rate >= 1.0f)
                {
                    break;
                }

                yield return new WaitForFixedUpdate();
            }
        }

        yield return new WaitForSeconds(0.5f);

        // UnLock Cursor
        UIManager.instance.UnlockInput();
        Mng_MessageBox.instance.SetStateBlockEscape(false);

        // Asks the parent upgrade popup to refresh its own selection to match the changed weapon
        // data.
        Mng_PopupInLobby.instance.popupWeaponUpgrade.ReSelect();

        // With no level gained, the popup stays open and is refreshed with the now-empty staging.
        if (IsLevelUp == false)
        {
            this.OnAnim = false;

            Renew();

            if (Manager_Tutorial_Main.instance.CheckTutorial(TutorialType.EquipWeaponPart, 6))
            {
                TutoArrowForTouch TAFT = Mng_MessageBox.instance.GetTutoArrowForTouch();
                if (TAFT != null)
                {
                    ArrowData AD = new ArrowData(Mng_MainUI.instance.Btn_Back.transform.position, 135, Mng_MainUI.instance.Btn_Back, null);
                    TAFT.AddArrowData(AD);
                    TAFT.Show();

                    DialogueInPlay dialogue = Manager_Tutorial_Main.instance.GetDialogueInPlay();
                    dialogue.AddDialogue(new DialogueContent(DialogueCharacter.TeamLeader, Localization.instance.Get("Tuto_EquipWeaponPart4"), new Vector2(0.725f, 0.85f), true, true));
                    dialogue.Show();
                }
            }
        }
        else
        {
            // After a level-up, effects are shown and the popup closes. OnAnim stays true because
            // this path does not reset it.
            Mng_PopupInLobby.instance.Show_EffectFire(true);
            Mng_PopupInLobby.instance.ShowUpArrowEffect(Vector3.zero, 0.75f);

            if (Mng_PopupInLobby.instance != null)
            {
                Mng_PopupInLobby.instance.HidePopup();
            }
        }
    }

	/// <summary>
	/// Restages parts from scratch, taking the highest classes first, until the ability's remaining
	/// experience up to its cap is covered.
	/// </summary>
	void Click_BtnAutoEquip()
	{
        // Blocked while animating or while any part is flying, so the in-flight list is always
        // empty past this check.
        if (OnAnim || listAnimWeaponPart.Count > 0)
            return;
        
        {
            for (int i = 0; i < listAnimWeaponPart.Count; ++i)
            {
                if(listAnimWeaponPart[i] != null)
                {
                    Destroy(listAnimWeaponPart[i].gameObject);
                }
            }
            listAnimWeaponPart.Clear();
            
            // 일단 Clear
            listPieceEquipData.Clear();
        }

        // If no weapon of the selected type is found, nothing is staged, but the tutorial step
        // below still runs.
        int WeaponIndex = PlayerPrefData.GetWeaponIndex(SelectedWeaponType.get());

        if (WeaponIndex >= 0)
        {
            Weapon EquipedWeapon = GameData.weapons[WeaponIndex];

            // 능력의 기존 점수와, 장착으로 얻을 수 있는 점수의 합
            int OriginExp = EquipedWeapon.Ability_Exp[SelectedAbilityType.get()].get();
            // Staging was just cleared, so this is 0 and TotalExp equals the weapon's current
            // experience.
            int EquipingExp = GetTotalExpEquiped();
            int TotalExp = (int)(OriginExp + EquipingExp);

            // 현제 능력에 필요한 최대 Exp
            int RemainExp = PriceData.GetExpForUpgradeWeaponAbility(EquipedWeapon.GetClass(), 2) - TotalExp;

            // 탈착할 수 있는 파츠의 리스트업
            List<Piece> listPieces = new List<Piece>();
            // Only parts with category 0 and the selected ability type are eligible.
            if (GameData.pieces != null && GameData.pieces.Count > 0)
            {
                for (int i = 0; i < GameData.pieces.Count; ++i)
                {
                    if (GameData.pieces[i].Category.get() == 0 && GameData.pieces[i].Type.get() == SelectedAbilityType.get())
                    {
                        listPieces.Add(GameData.pieces[i]);
                    }
                }
            }

            // 솔팅. 높은 랭크의 파츠로 순서대로 장착하고, 만약 높은 랭크의 파츠의 필요 점수가 모자라면 낮은 랭크의 파츠로 대체함.
            if (listPieces.Count > 0)
            {
                // Comparing every i with every j and swapping when list[i]'s class is higher
                // leaves the list ordered from the highest class down to the lowest.
                for (int i = 0; i < listPieces.Count; ++i)
                {
                    for (int j = 0; j < listPieces.Count; ++j)
                    {
                        if (listPieces[i].Class.get() > listPieces[j].Class.get())
                        {
                            Piece TmpPiece = listPieces[i];
                            listPieces[i] = listPieces[j];
                            listPieces[j] = TmpPiece;
                        }
                    }
                }

                // This is a greedy fill. With 250 remaining, two parts worth 200 and one worth 100
                // as the last type: the first 200 part is staged, leaving 50, and the second is
                // skipped. The 100 part is staged anyway because the last type always passes,
                // ending at -50. The last type can therefore go over the cap.
                if (RemainExp > 0)
                {
                    for (int i = 0; i < listPieces.Count; ++i)
                    {
                        int Count = listPieces[i].Count.get();

                        for (int j = 0; j < Count; ++j)
                        {
                            int Exp = PriceData.GetEXPOfWeaponPart(listPieces[i].Class.get());
                            // A part fits if it is worth no more than what remains. The lowest
                            // class is always accepted so that any remainder still gets filled.
                            if (Exp <= RemainExp || i == listPieces.Count - 1)
                            {
                                this.EquipPiece(listPieces[i].Class.get(), 1);
                                RemainExp -= Exp;

                                if (RemainExp <= 0)
                                {
                                    break;
                                }
                            }
                        }

                        if (RemainExp <= 0)
                        {
                            break;
                        }
                    }
                }

                // Refreshes and plays the equip sound even when nothing was staged because the
                // ability was already full.
                Renew();
                Mng_Audios.instance.PlayOneShotAudioInMain(AudioEffectInMain.EquipMain);
            }
            else
            {
                Mng_MessageBox.instance.OK(Localization.instance.Get("YouDontHaveWeaponPart"));
                Mng_Audios.instance.PlayOneShotAudioInMain(AudioEffectInMain.CanNot);
            }
        }

        // At step 3 of the part-equip tutorial, points an arrow at the Get Exp button and shows
        // the matching dialogue.
        if (Manager_Tutorial_Main.instance.CheckTutorial(TutorialType.EquipWeaponPart, 3))
        {
            TutoArrowForTouch TAFT = Mng_MessageBox.instance.GetTutoArrowForTouch();
            if (TAFT != null)
            {
                ArrowData AD = new ArrowData(Btn_GetExp.transform.position, 0, Btn_GetExp, null);
                TAFT.AddArrowData(AD);
                TAFT.Show();

                DialogueInPlay dialogue = Manager_Tutorial_Main.instance.GetDialogueInPlay();
                dialogue.AddDialogue(new DialogueContent(DialogueCharacter.TeamLeader, Localization.instance.Get("Tuto_EquipWeaponPart3"), new Vector2(0.725f, 0.85f), true, true));
                dialogue.Show();
            }
        }
    }
	#endregion
}
