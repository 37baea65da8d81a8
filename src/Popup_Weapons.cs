/*
 * Drives the weapon shop and equip screen: six list entries, one per weapon type, plus a 3D
 * preview, price or ownership controls and an ability table for the selected type. SelectedType is
 * the shared state. Each click handler changes it or the saved game data, then calls RenewAll,
 * which rebuilds the preview, buttons, ability rows and list entries from GameData and
 * PlayerPrefData. A negative PlayerPrefData.GetWeaponIndex result means not owned; any other value
 * indexes GameData.weapons. Buying takes two steps: Purchase checks the lock and the wallet and
 * opens a confirmation box, and PurchaseWeapon deducts the price, grants the weapon and equips it.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// Holds a class value and a count, each wrapped in an SInt when the object is constructed.
/// </summary>
public class PieceEquipData
{
    public SInt Class;
    public SInt Count;

    public PieceEquipData(int TmpClass, int TmpCount)
    {
        Class = new SInt(TmpClass);
        Count = new SInt(TmpCount);
    }
}

public class Popup_Weapons : Popup_Parent 
{
    public UIScrollList scrollList;
    public LIC_Weapon Prefab_LIC_Weapon;
    public PreviewWeapon preview;

    public Transform Tf_DialogueDemandSpec;

    public GameObject GO_Purchase;
    public UI_Price UIPrice_Gold;
    public UI_Price UIPrice_Cash;

    public GameObject GO_Equiped;
    public GameObject Btn_Equip;
    public GameObject Btn_Upgrade;
    public UnityText UT_CanNotPurchase;

    public GameObject UI_Level;
    public UnityText UT_Level;
    public PackedSprite[] PS_Level;

    public UnityText UT_Name;
    public PackedSprite PS_Star;
    public UnityText UT_WeaponClass;

    public UnityText[] UT_AbilitiesName;
    public UnityText[] UT_AbilitiesValue;
    public UnityText[] UT_AbilitiesOption;

    public UIButton Btn_Block;

    /// <summary>
    /// One entry per weapon type, filled once by Init. An entry's position in this list equals its
    /// type number and its container Data, so RenewLIC can index it by type.
    /// </summary>
    public List<LIC_Weapon> listLIC = new List<LIC_Weapon>();
    /// <summary>
    /// The weapon type currently shown. A negative value makes RenewAll and RenewAbilities stop
    /// after their setup steps.
    /// </summary>
    public SInt SelectedType;
    /// <summary>
    /// Set by InitEquiped so that the next RenewAll moves the scroll list to SelectedType once,
    /// then clears it.
    /// </summary>
    bool OnReserveSelect = false;

    ////////////////////////////////////////////////////////

    protected override void ShowListener()
    {
        // Opening the popup always does a full rebuild that includes a fresh preview model.
        RenewAll(true);        
    }
    
    protected override void HideListener()
    {
        // Releases the preview model and hides the shared demand-spec panel that RenewAll
        // positioned.
        preview.RemoveAll();
        
        Mng_MainUI.instance.HideDemandSpec();
    }

    /// <summary>
    /// Creates the six list entries on the first call only. Later calls find listLIC non-empty and
    /// do nothing.
    /// </summary>
    private void Init()
    {        
        if(listLIC.Count <= 0)
        {
            // The prefab is switched on only while cloning, so the clones start active. It is
            // switched off again at the end so the template itself stays hidden.
            Prefab_LIC_Weapon.gameObject.SetActive(true);  

            Rect clipplingRect = Supporter.GetClipplingRect(scrollList);
            scrollList.positionItemsImmediately = true;            
            for(int i = 0; i < 6; ++i)
            {
                LIC_Weapon lic = (LIC_Weapon)Instantiate(Prefab_LIC_Weapon, CVPlay.GetPositionOfPoolingObjects(),Quaternion.identity);
                if(lic != null)
                {
                    lic.Init(i, clipplingRect);
                    
                    UIListItemContainer container = lic.GetComponent<UIListItemContainer>();
                    if(container != null)
                    {
                        container.MakeChild(container.gameObject);
                        // Data stores the weapon type, which Click_ScrollListItem casts back to
                        // int to set SelectedType.
                        container.Data = i;

                        scrollList.AddItem(container);

                        // Only clones that carry a UIListItemContainer are added, so listLIC can
                        // hold fewer than six entries.
                        listLIC.Add(lic);
                    }                                    
                }
            }      
            
            // Once all items are added, positions are refreshed and item 0 is selected.
            scrollList.UpdateCamera();
            scrollList.repositionOnEnable = false;
            scrollList.SetSelectedItem(0);

            Prefab_LIC_Weapon.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Selects a type before the popup is shown and reserves a scroll jump, which RenewAll performs
    /// and then clears.
    /// </summary>
    public void InitEquiped(int WeaponType)
    {
        SelectedType.set(WeaponType);

        OnReserveSelect = true;
    }

    /// <summary>
    /// Init must run first so that RenewLIC has entries to walk. Every control is then hidden and
    /// only those matching the owned or unowned state are switched back on. Passing false for
    /// RenewPreview keeps the current model, as after equipping or buying the type already shown.
    /// </summary>
    public void RenewAll(bool RenewPreview)
    {
        Init();

        if(SelectedType.get() < 0) return;

        Manager_BackGround.instance.ShowBackGroundWithLight(preview.transform.position, 1.0f, BackGroundLayer.Main);

        if(RenewPreview)
        {
            preview.ResetChildVariables();
            preview.CreateWeapon(SelectedType.get());
        }

        //스크롤 리스트 인식이 안되는 Bug가 가끔 발생하여 Scroll Position 게임시작시 강제로 세팅하도록 함
        if(OnReserveSelect)
        {
            // Maps types 0 to 5 onto the scroll range 0 to 1; for example, type 3 gives 0.6.
            float pos = (float)SelectedType.get() / 5.0f;
            scrollList.ScrollPosition = pos;
            OnReserveSelect = false;
        }

        //UI 정리
        GO_Purchase.SetActive(false);

        GO_Equiped.SetActive(false);
        Btn_Equip.SetActive(false);
        Btn_Upgrade.SetActive(false);
        UI_Level.SetActive(false);
        UT_CanNotPurchase.gameObject.SetActive(false);

        UT_Name.Text = Localization.instance.Get(Mng_Text.CombineString(new string[] { "WeaponName", SelectedType.get().ToString() }));

        // Each pair of types shares one class. Type 7 gives class 3 and plays star frame 3. Type
        // 10 gives class 5, so it plays frame 0 and shows "x6" beside it.
        int WeaponClass = SelectedType.get() / 2;
        if(WeaponClass < 5)
        {
            //Star
            PS_Star.PlayAnim(WeaponClass);

            UT_WeaponClass.Text = string.Empty;
        }
        else
        {            
            //Star
            PS_Star.PlayAnim(0);

            UT_WeaponClass.Text = Mng_Text.CombineString(new string[] { "x", (WeaponClass + 1).ToString()});
        }
        
        int Price_Gold = 0;
        int Price_Cash = 0;

        // Owned branch: the upgrade button is always offered. Either the equip button or the
        // equipped marker shows, depending on whether this type matches GameData.equipstate.
        int SelectedIndex = GetSelectedIndex();
        if(SelectedIndex >= 0)
        {
            Btn_Upgrade.SetActive(true);
 
            if(SelectedType.get() != GameData.equipstate.WeaponType.get())
            {
                Btn_Equip.SetActive(true);
            }
            else
            {
                GO_Equiped.SetActive(true);
            }
            
            int WeaponIndex = GetSelectedIndex();
            if(WeaponIndex >= 0)
            {
                UI_Level.SetActive(true);

                Weapon weapon = GameData.weapons[WeaponIndex];
                UT_Level.Text = Mng_Text.GetFormatOfLevel(weapon.Level.get(), 1);

                // Pip i lights when the level is at least i, so pip 0 is lit for any level of 0 or
                // more. Level 2 lights pips 0, 1 and 2.
                for(int i = 0; i < PS_Level.Length; ++i)
                {
                    if(weapon.Level.get() >= i)
                    {
                        PS_Level[i].PlayAnim(1);
                    }
                    else
                    {
                        PS_Level[i].PlayAnim(0);
                    }
                }
            }
        }
        else
        {
            // Unowned branch: a positive gold price is shown, and otherwise the cash price is.
            // Only a gold-priced weapon is checked against the class lock, so a cash-priced one
            // always gets the purchase controls.
            bool isLocked = false;

            // Both prices are filled by reference and start at zero.
            PriceData.SetPriceOfPurchaseWeapon(SelectedType.get(), ref Price_Gold, ref Price_Cash);
            if(Price_Gold > 0)
            {
                isLocked = IsLockedWeapon(WeaponClass);

                UIPrice_Gold.gameObject.SetActive(true);
                UIPrice_Gold.gameObject.SetActive(true);
                // N0 adds group separators and drops decimals; for example, 12500 shows as 12,500
                // in a culture that uses commas.
                UIPrice_Gold.Text = Price_Gold.ToString("N0");

                UIPrice_Cash.gameObject.SetActive(false);
            }                
            else
            {
                UIPrice_Cash.gameObject.SetActive(true);
                UIPrice_Cash.Text = Price_Cash.ToString("N0");
                UIPrice_Gold.gameObject.SetActive(false);
            }
                

            // A locked weapon swaps the purchase group for the cannot-purchase text.
            if(isLocked)
            {
                GO_Purchase.SetActive(false);
                UT_CanNotPurchase.gameObject.SetActive(true);
            }
            else
            {
                GO_Purchase.SetActive(true);
                UT_CanNotPurchase.gameObject.SetActive(false);
            }
        }

        RenewAbilities();

        // The demand-spec panel is repositioned at this dialogue anchor on every refresh.
        Mng_MainUI.instance.RenewDemandSpec(Tf_DialogueDemandSpec.position);

        RenewLIC();
    }

    /// <summary>
    /// Fills the nine ability rows for SelectedType. An unowned type uses a new Weapon built from
    /// the type number; an owned type uses the player's stored weapon with its level. Either one is
    /// set into the mission play data, whose GetPlayerAbilities supplies the values.
    /// </summary>
    void RenewAbilities()
    {
        //초기화
        for(int i = 0; i < UT_AbilitiesOption.Length; ++i)
        {
            // Option texts are cleared and reset to green before the early return, so an invalid
            // type leaves them empty.
            UT_AbilitiesOption[i].Color = Color.green;
            UT_AbilitiesOption[i].Text = string.Empty;
        }

        if(SelectedType.get() < 0) return;

        Weapon weapon = new Weapon(SelectedType.get());
        int index = GetSelectedIndex();
        if(index >= 0)
            weapon = GameData.weapons[index];

        UserPlayData userPlayData = GameData.GetMyUserPlayData(PlayType.Mission);
        userPlayData.weapon = weapon;

        PlayerAbilities playerAbilities = userPlayData.GetPlayerAbilities();

        // Each of rows 0 to 8 shows the base value. Only when the matching Option_ value is above
        // zero is the bonus appended after a space, in yellow. The name and value arrays need at
        // least nine entries.
        string ColorOption = "yellow";

        UT_AbilitiesName[0].Text = Localization.instance.Get("PlayerAbility_Damage");
        string Data = Mng_Text.GetAbilityFormat(PlayerAbilityType.Damage, playerAbilities.Damage, false, true);
        if(playerAbilities.Option_Damage > 0)
            Data = Mng_Text.CombineString(new string[] { Data, " ", Mng_Text.GetColorString(Mng_Text.GetAbilityFormat(PlayerAbilityType.Damage, playerAbilities.Option_Damage, true, false, true), ColorOption) });
        UT_AbilitiesValue[0].Text = Data;

        UT_AbilitiesName[1].Text = Localization.instance.Get("PlayerAbility_CriticalRate");
        Data = Mng_Text.GetAbilityFormat(PlayerAbilityType.CriticalRate, playerAbilities.CriticalRate, false, true);
        if(playerAbilities.Option_CriticalRate > 0)
            Data = Mng_Text.CombineString(new string[] { Data, " ", Mng_Text.GetColorString(Mng_Text.GetAbilityFormat(PlayerAbilityType.CriticalRate, playerAbilities.Option_CriticalRate, true, false, true), ColorOption) });
        UT_AbilitiesValue[1].Text = Data;

        UT_AbilitiesName[2].Text = Localization.instance.Get("PlayerAbility_FireDelayTime");
        Data = Mng_Text.GetAbilityFormat(PlayerAbilityType.FireDelayTime, playerAbilities.FireDelayTime, false, true);
        if(playerAbilities.Option_FireDelayTime > 0)
            Data = Mng_Text.CombineString(new string[] { Data, " ", Mng_Text.GetColorString(Mng_Text.GetAbilityFormat(PlayerAbilityType.FireDelayTime, playerAbilities.Option_FireDelayTime, true, false, true), ColorOption) });
        UT_AbilitiesValue[2].Text = Data;

        UT_AbilitiesName[3].Text = Localization.instance.Get("PlayerAbility_CriticalDamageRate");
        Data = Mng_Text.GetAbilityFormat(PlayerAbilityType.CriticalDamageRate, playerAbilities.CriticalDamageRate, false, true);
        if(playerAbilities.Option_CriticalDamageRate > 0)
            Data = Mng_Text.CombineString(new string[] { Data, " ", Mng_Text.GetColorString(Mng_Text.GetAbilityFormat(PlayerAbilityType.CriticalDamageRate, playerAbilities.Option_CriticalDamageRate, true, false, true), ColorOption) });
        UT_AbilitiesValue[3].Text = Data;

        UT_AbilitiesName[4].Text = Localization.instance.Get("PlayerAbility_ReloadTime");
        Data = Mng_Text.GetAbilityFormat(PlayerAbilityType.ReloadTime, playerAbilities.ReloadTime, false, true);
        if(playerAbilities.Option_ReloadTime > 0)
            Data = Mng_Text.CombineString(new string[] { Data, " ", Mng_Text.GetColorString(Mng_Text.GetAbilityFormat(PlayerAbilityType.ReloadTime, playerAbilities.Option_ReloadTime, true, false, true), ColorOption) });
        UT_AbilitiesValue[4].Text = Data;

        UT_AbilitiesName[5].Text = Localization.instance.Get("PlayerAbility_BulletCount");
        Data = Mng_Text.GetAbilityFormat(PlayerAbilityType.BulletCount, playerAbilities.BulletCount, false, true);
        if(playerAbilities.Option_BulletCount > 0)
            Data = Mng_Text.CombineString(new string[] { Data, " ", Mng_Text.GetColorString(Mng_Text.GetAbilityFormat(PlayerAbilityType.BulletCount, playerAbilities.Option_BulletCount, true, false, true), ColorOption) });
        UT_AbilitiesValue[5].Text = Data;

        UT_AbilitiesName[6].Text = Localization.instance.Get("PlayerAbility_Rebound");
        Data = Mng_Text.GetAbilityFormat(PlayerAbilityType.Rebound, playerAbilities.Rebound, false, true);
        if(playerAbilities.Option_Rebound > 0)
            Data = Mng_Text.CombineString(new string[] { Data, " ", Mng_Text.GetColorString(Mng_Text.GetAbilityFormat(PlayerAbilityType.Rebound, playerAbilities.Option_Rebound, true, false, true), ColorOption) });
        UT_AbilitiesValue[6].Text = Data;

        UT_AbilitiesName[7].Text = Localization.instance.Get("PlayerAbility_Stability");
        Data = Mng_Text.GetAbilityFormat(PlayerAbilityType.Stability, playerAbilities.Stability, false, true);
        if(playerAbilities.Option_Stability > 0)
            Data = Mng_Text.CombineString(new string[] { Data, " ", Mng_Text.GetColorString(Mng_Text.GetAbilityFormat(PlayerAbilityType.Stability, playerAbilities.Option_Stability, true, false, true), ColorOption) });
        UT_AbilitiesValue[7].Text = Data;

        UT_AbilitiesName[8].Text = Localization.instance.Get("PlayerAbility_Zoom");
        Data = Mng_Text.GetAbilityFormat(PlayerAbilityType.Zoom, playerAbilities.Zoom, false, true);
        if(playerAbilities.Option_Zoom > 0)
            Data = Mng_Text.CombineString(new string[] { Data, " ", Mng_Text.GetColorString(Mng_Text.GetAbilityFormat(PlayerAbilityType.Zoom, playerAbilities.Option_Zoom, true, false, true), ColorOption) });
        UT_AbilitiesValue[8].Text = Data;
    }

    /// <summary>
    /// Updates every list entry, with entry i standing for weapon type i. Owned entries show
    /// purchased plus equipped or unequipped; unowned entries show not purchased and unequipped.
    /// The selection highlight follows SelectedType.
    /// </summary>
    void RenewLIC()
    {        
        for(int i = 0; i < listLIC.Count; ++i)
        {
            bool IsLocked = false;

            //자신이 보유중인 무기인지 체크
            int WeaponIndex = PlayerPrefData.GetWeaponIndex(i);
            if(WeaponIndex >= 0)
            {
                //보유중인 무기일 경우, 장착중인지 체크
                listLIC[i].Purchased();

                if(GameData.equipstate.WeaponType.get() == i)
                {
                    listLIC[i].Equiped();
                }
                else
                {
                    listLIC[i].UnEquiped();
                }
            }
            else
            {
                listLIC[i].NotPurchased();
                listLIC[i].UnEquiped();
             
                // Only even types are checked against the class lock, so an odd unowned type is
                // never shown locked.
                if(i % 2 == 0)
                {
                    //미보유 무기일 경우, 현재 플레이어 기준으로 제한됬는지 체크
                    int WeaonClass = AbilitiesData.GetWeaponClass(i);
                    IsLocked = IsLockedWeapon(WeaonClass);
                }
            }
            
            //현재 선택한 무기인지 체크
            if(SelectedType.get() == i)
            {    
                listLIC[i].Selected();
            }
            else
            {
                listLIC[i].UnSelected();
            }


            if(IsLocked)
            {
                listLIC[i].Lock();
            }
            else
            {
                listLIC[i].UnLock();
            }
        }
    }


    /// <summary>
    /// The clicked control is a child of the list item, so its parent holds the container whose
    /// Data is the weapon type.
    /// </summary>
    void Click_ScrollListItem()
    {
        UIListItemContainer lic = scrollList.LastClickedControl.transform.parent.GetComponent<UIListItemContainer>();
        SelectedType.set((int)lic.Data);

        RenewAll(true);
    }

    void Click_BtnEquip()
    {
        // Equips only an owned type that is not already equipped. The data is saved before the
        // refresh, so the list and buttons read the new equipped type.
        if(SelectedType.get() != GameData.equipstate.WeaponType.get())
        {
            int WeaponIndex = PlayerPrefData.GetWeaponIndex(SelectedType.get());
            if(WeaponIndex >= 0)
            {
                //Audio
                Mng_Audios.instance.PlayOneShotAudioInMain(AudioEffectInMain.EquipMain);

                GameData.equipstate.WeaponType.set(SelectedType.get());
                GameData.SaveGameData();

                RenewAll(false);
            }
        }
    }

    /// <summary>
    /// Passes the owned weapon record to the upgrade popup. For an unowned type nothing happens.
    /// </summary>
    void Click_BtnUpgrade()
    {
        int WeaponIndex = GetSelectedIndex();
        if(WeaponIndex >= 0)
        {
            Mng_PopupInLobby.instance.Show_PopupWeaponUpgrade(GameData.weapons[WeaponIndex], 0);
        }
    }

    /// <summary>
    /// First step of buying. It runs only for an unowned type, skips the lock check for odd types,
    /// and opens the confirmation box only when the wallet covers both prices.
    /// </summary>
    void Purchase()
    {
        int WeaponIndex = GetSelectedIndex();

        //미보유 상태
        if(WeaponIndex < 0)
        {
            //현재 플레이어의 무기 레벨 기준으로 제한 무기 처리
            //1렙부터 구매가능
            bool IsLocked = false;
            if(SelectedType.get() % 2 == 0)
            {
                int WeaonClass = AbilitiesData.GetWeaponClass(SelectedType.get());
                IsLocked = IsLockedWeapon(WeaonClass);
            }

            if(!IsLocked)
            {
                int Price_Gold = 0;
                int Price_Cash = 0;

                PriceData.SetPriceOfPurchaseWeapon(SelectedType.get(), ref Price_Gold, ref Price_Cash);

                if(Mng_PopupInLobby.instance.IsEnoughWallet(Price_Gold, Price_Cash))
                {
                    // The message box receives this object and a name matching the PurchaseWeapon
                    // method below.
                    Mng_MessageBox.instance.Purchase(Price_Gold, Price_Cash, gameObject, "PurchaseWeapon");                    
                }
            }
        }
    }

    /// <summary>
    /// Second step of buying. The price is looked up again from SelectedType, then the wallet is
    /// reduced and the weapon is granted and equipped. The data is saved before RenewAll so the
    /// refresh sees the weapon as owned. No wallet or lock check is repeated here.
    /// </summary>
    void PurchaseWeapon()
    {
        int Price_Gold = 0;
        int Price_Cash = 0;

        PriceData.SetPriceOfPurchaseWeapon(SelectedType.get(), ref Price_Gold, ref Price_Cash);

        GameData.ModifyWallet(-Price_Gold, -Price_Cash);

        GameData.PurchaseWeapon(SelectedType.get());

        GameData.equipstate.WeaponType.set(SelectedType.get());
        GameData.SaveGameData();

        //리스트 갱신
        RenewAll(false);

        //Analytics Event
        Manager_Analytics.CustomEvent
        (
            "Purchase_Weapon", 
            new TrackData[] 
            { 
                new TrackData("Class", AbilitiesData.GetWeaponClass(SelectedType.get())), 
                new TrackData("Type", SelectedType.get()) 
            }
        );
        // Server logging runs only when a server manager instance exists.
        if(GameServerManager.Instance != null)
        {
            GameServerManager.Instance.Log("Log_Purchase_Weapon", new PostDataSet[] {
                new PostDataSet("Class", AbilitiesData.GetWeaponClass(SelectedType.get())),
                new PostDataSet("Type", SelectedType.get()) });
        }

        if(Mng_PopupInLobby.instance != null)
        {
            Mng_PopupInLobby.instance.Show_EffectFire(false);

            // The purchase effect is shown at the preview's position, flattened to z = 0.
            Vector3 vPosition = preview.transform.position;
            vPosition.z = 0;
            Mng_PopupInLobby.instance.ShowPurchaseBling(vPosition, 0.25f);
        }
    }

    int GetSelectedIndex()
    {
        // Negative when the selected type is not owned; otherwise an index into GameData.weapons.
        return PlayerPrefData.GetWeaponIndex(SelectedType.get());
    }


    //=========================================================================================

    public bool IsLockedWeapon(int TargetWeaponClass)
    {
        // Returns false only if the player owns a weapon one class below the target at level 18 or
        // higher. For example, target class 3 is unlocked by an owned class 2 weapon at level 18.
        // With no weapons owned, the result stays true.
        bool IsLocked = true;
        for(int i = 0; i < GameData.weapons.Count; ++i)
        {
            //class조건 보다 1단계 하위 무기까지 처리가능 ( Class == TargetWeaponClass - 1 )
            //level은 Max 레벨이어야함.
            if(GameData.weapons[i].GetClass() == TargetWeaponClass - 1 && GameData.weapons[i].Level.get() >= 18)
            {
                IsLocked = false;
                break;
            }
        }

        return IsLocked;
    }
}
