/*
 * Runs the armor shop popup: a scroll list of six armor types, a 3D preview, price and upgrade
 * widgets, and the stat readout for the selected type. Every change of state ends in RenewAll,
 * which builds the list once through Init, redraws the detail panel for SelectedType and then
 * restyles each list item in RenewLIC. Buying and upgrading happen in two steps: Purchase and
 * Click_BtnUpgrade check the wallet and open a confirmation box that is handed this object and the
 * name PurchaseArmor or UpgradeArmor, and those methods read the price again before they change
 * GameData and save. InitEquiped sets the selection and a one-shot scroll request that the next
 * RenewAll, run when the popup is shown, consumes.
 */
using UnityEngine;

using System.Collections.Generic;
 
public class Popup_Armors : Popup_Parent
{
    public UIScrollList scrollList;
    /// <summary>
    /// Template cloned six times by Init; it is active only while the clones are made.
    /// </summary>
    public LIC_Armor Prefab_LIC_Armor;

    /// <summary>
    /// Its world position anchors the demand-spec bubble that RenewAll asks Mng_MainUI to refresh.
    /// </summary>
    public Transform            Tf_DialogueDemandSpec;
    public UIButton Btn_Upgrade;
    public GameObject GO_Purchase;
    public UI_Price UIPrice_Upgrade_Gold,
                    UIPrice_Purchase_Gold, UIPrice_Purchase_Cash;

    public GameObject GO_Equiped;
    public GameObject Btn_Equip;
    public UnityText UT_CanNotPurchase;

    public UnityText UT_Name;
    public UnityText[] UT_AbilitiesName;
    public UnityText[] UT_AbilitiesValue;
    public UnityText[] UT_AbilitiesValueOptionUp;
    public UnityText UT_Level;
    /// <summary>
    /// One sprite per upgrade level; RenewAll plays animation 1 on sprites whose index is at most
    /// the current level and animation 0 on the rest.
    /// </summary>
    public PackedSprite[] PS_Level;

    public PreviewArmor preview;

    /// <summary>
    /// Armor type being shown, and also the index into listLIC; a value below zero makes RenewAll
    /// and the action methods do nothing.
    /// </summary>
    private SInt SelectedType;
    /// <summary>
    /// Set by InitEquiped and cleared by the next RenewAll once it has scrolled the list to
    /// SelectedType, so the jump happens once and not on every refresh.
    /// </summary>
    private bool OnReserveSelect;


    /// <summary>
    /// Filled once by Init in armor-type order, so entry i is the item for type i; an empty list is
    /// what tells Init to build.
    /// </summary>
    public List<LIC_Armor> listLIC = new List<LIC_Armor>();




    /// <summary>
    /// Every showing rebuilds the preview because HideListener removes it.
    /// </summary>
    protected override void ShowListener()
    {
        RenewAll(true);
    }
    protected override void HideListener()
    {
        // Removes the preview model and the demand-spec bubble that RenewAll placed.
        preview.RemoveAll();

        Mng_MainUI.instance.HideDemandSpec();
    }


    /// <summary>
    /// Builds the list only on the first call; later calls return at once because listLIC is no
    /// longer empty.
    /// </summary>
    private void Init()
    {
        if (listLIC.Count <= 0)
        {
            // 개체 하나를 먼저 활성화시킨다.
            Prefab_LIC_Armor.gameObject.SetActive(true);

            // 클리핑 렉트 에러 해결을 위해 강제로 실행
            Rect R = Supporter.GetClipplingRect(scrollList);
            // Items are placed immediately rather than animated, and every clone gets the same
            // clip rect R, which is computed once from the list before the loop.
            scrollList.positionItemsImmediately = true;

            // 차례대로 아이템을 리스트에 추가한다.
            for (int i = 0; i < 6; i++)
            {
                LIC_Armor temp = (LIC_Armor)GameObject.Instantiate(Prefab_LIC_Armor,
                    CVPlay.GetPositionOfPoolingObjects(), Quaternion.identity);

                if (temp != null)
                {
                    // Index i is the armor type this item stands for.
                    temp.Init(i, R);

                    // UIListItemContainer을 스크롤 리스트에 추가한다. 
                    UIListItemContainer UILIC = temp.GetComponent<UIListItemContainer>();
                    if (UILIC != null)
                    {
                        UILIC.MakeChild(UILIC.gameObject);
                        // Data carries the armor type back to Click_ScrollListItem, which casts it
                        // to int.
                        UILIC.Data = i;
                        scrollList.AddItem(UILIC);

                        listLIC.Add(temp);
                    }
                }
            }

            // After all items are added, the camera is updated and repositioning on enable is
            // turned off so the built layout is kept; item 0 starts selected.
            scrollList.UpdateCamera();
            scrollList.repositionOnEnable = false;
            scrollList.SetSelectedItem(0);

            // 다시 비활성화
            Prefab_LIC_Armor.gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// Stores the type to show and requests a one-time scroll to it on the next RenewAll.
    /// </summary>
    public void InitEquiped(int ArmorType)
    {
        SelectedType.Set(ArmorType);
        OnReserveSelect = true;
    }
    /// <summary>
    /// Redraws the whole popup for SelectedType. RenewPreview is false after equip, purchase and
    /// upgrade, so the existing 3D model stays; list clicks and showing pass true. Every action
    /// widget is hidden first, and the owned or not-owned branch then turns on only what applies.
    /// </summary>
    private void RenewAll(bool RenewPreview)
    {
        Manager_BackGround.instance.ShowBackGroundWithLight(Vector3.zero, 1.0f, BackGroundLayer.Main);

        Init();
        // With no selection nothing below runs, so the list items are not restyled either.
        if (SelectedType.Get() < 0)
            return;


        if (RenewPreview)
        {
            preview.ResetChildVariables();
            preview.CreateArmor(SelectedType.Get());
        }
        if (OnReserveSelect)
        {
            // Maps types 0 to 5 onto scroll positions 0 to 1 in fifths; type 3 gives 0.6.
            float Pos = (float)SelectedType.Get() / 5f;
            scrollList.ScrollPosition = Pos;
            OnReserveSelect = false;
        }


        GO_Purchase.SetActive(false);
        Btn_Upgrade.gameObject.SetActive(false);
        GO_Equiped.SetActive(false);
        Btn_Equip.SetActive(false);
        UT_CanNotPurchase.gameObject.SetActive(false);

        // Stays 0 for armor that is not owned, so the level text and sprites show level 0.
        int Level = 0;
        UT_Name.Text = Localization.instance.Get(Mng_Text.CombineString(new string[] { "ArmorName", SelectedType.Get().ToString() }));

        // Two types share a class: types 0 and 1 give class 0, types 2 and 3 class 1, and types 4
        // and 5 class 2.
        int ArmorClass      = SelectedType.Get() / 2;
        int PriceGold       = 0;
        int PriceCash       = 0;


        // A non-negative index means the player owns this type, and it indexes GameData.armors.
        int SelectedIndex = GetSelectedIndex();
        if (SelectedIndex >= 0)
        {
            // Equiped 또는 Equip 버튼
            if (SelectedType.Get() != GameData.equipstate.ArmorType.Get())
                Btn_Equip.SetActive(true);
            else
                GO_Equiped.SetActive(true);



            Armor T = GameData.armors[SelectedIndex];
            Level = T.Level.Get();

            // Level 4 is the cap; at that level no upgrade button or price is shown.
            if (Level < 4)
            {
                Btn_Upgrade.gameObject.SetActive(true);

                PriceGold = PriceData.GetPriceOfUpgradeArmor(T.GetClass(), T.Type.Get(), T.Level.Get());
                UIPrice_Upgrade_Gold.Text = PriceGold.ToString("N0");

                // Tutorial step 2 for type 0 or lower: points an arrow at the upgrade button, sets
                // FreePassGold on the lobby manager, shows the team leader's line and removes the
                // demand-spec bubble.
                if (SelectedType.Get() <= 0 && Manager_Tutorial_Main.instance.CheckTutorial(TutorialType.UpgradeArmor, 2))
                {
                    TutoArrowForTouch TAFT = Mng_MessageBox.instance.GetTutoArrowForTouch();
                    if (TAFT != null)
                    {
                        Mng_PopupInLobby.instance.FreePassGold.Set(true);

                        ArrowData A = new ArrowData(Btn_Upgrade.transform.position, 0f, Btn_Upgrade, null);
                        TAFT.AddArrowData(A);
                        TAFT.Show();

                        DialogueInPlay DIP = Manager_Tutorial_Main.instance.GetDialogueInPlay(false);
                        DIP.AddDialogue(new DialogueContent(DialogueCharacter.TeamLeader,
                                                   Localization.instance.Get("Tuto_UpgradeArmor2"),
                                                   new Vector2(0.3f, 0.4f), true, true));
                        DIP.Show();

                        Mng_MainUI.instance.DestroyDemandSpec();
                    }
                }
            }
        }
        else
        {
            // Not owned: the purchase price decides the widgets; a gold price shows the gold label
            // and may be locked, otherwise the cash price is shown and isLock stays false.
            bool isLock = false;

            // 구매 버튼
            PriceData.SetPriceOfPurchaseArmor(SelectedType.Get(), ref PriceGold, ref PriceCash);
            if (PriceGold > 0)
            {
                // Gold-priced armor is locked until some owned armor one class below reaches level
                // 4; for type 4, which is class 2, that means a class-1 armor at level 4.
                isLock = IsLockedArmor(ArmorClass);

                UIPrice_Purchase_Gold.gameObject.SetActive(true);
                UIPrice_Purchase_Gold.Text = PriceGold.ToString("N0");

                UIPrice_Purchase_Cash.gameObject.SetActive(false);
            }
            else
            {
                UIPrice_Purchase_Cash.gameObject.SetActive(true);
                UIPrice_Purchase_Cash.Text = PriceCash.ToString("N0");

                UIPrice_Purchase_Gold.gameObject.SetActive(false);
            }
            // Locked armor hides the purchase group and shows the can-not-purchase text in its
            // place.
            if (isLock)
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
        Mng_MainUI.instance.RenewDemandSpec(Tf_DialogueDemandSpec.position);

        // 강화 레벨링
        UT_Level.Text = Mng_Text.GetFormatOfLevel(Level, 2);
        // Level 0 lights sprite 0 only; level 2 lights sprites 0, 1 and 2.
        for (int i = 0; i < PS_Level.Length; i++)
        {
            if (Level >= i)
                PS_Level[i].PlayAnim(1); // On
            else
                PS_Level[i].PlayAnim(0); // Off
        }


        // 리스트 갱신
        RenewLIC();
    }
    /// <summary>
    /// Restyles every list item from saved data, apart from the detail panel: owned or not,
    /// equipped or not, selected or not, locked or not.
    /// </summary>
    private void RenewLIC()
    {
        for (int i = 0; i < listLIC.Count; i++)
        {
            bool isLock = false;

            int index = PlayerPrefData.GetArmorIndex(i);
            if (index >= 0)
            {
                listLIC[i].Purchased();
                if (GameData.equipstate.ArmorType.Get() == i)
                    listLIC[i].Equiped();
                else
                    listLIC[i].UnEquiped();
            }
            else
            {
                listLIC[i].NotPurchased();
                listLIC[i].UnEquiped();

                // Only even types are checked for the lock, using the class from
                // AbilitiesData.GetWeaponClass; odd types and owned types are always unlocked.
                if (i % 2 == 0)
                {
                    int ArmorClass = AbilitiesData.GetWeaponClass(i);
                    isLock = IsLockedArmor(ArmorClass);
                }
            }

            if (SelectedType.Get() == i)
                listLIC[i].Selected();
            else
                listLIC[i].UnSelected();

            if (isLock)
                listLIC[i].Lock();
            else
                listLIC[i].UnLock();
        }
    }
    /// <summary>
    /// Fills the health and avoid-rate rows by running the selected armor through the player's
    /// mission play data.
    /// </summary>
    private void RenewAbilities()
    {
        // Bonus texts are cleared first so a bonus from the previous selection does not remain
        // when the new one has none.
        for (int i = 0; i < UT_AbilitiesValueOptionUp.Length; i++)
            UT_AbilitiesValueOptionUp[i].Text = string.Empty;

        if (SelectedType.Get() < 0)
            return;

        // Unowned armor is shown as a new level-0 instance of the type; owned armor uses the saved
        // instance with its level.
        Armor T = new Armor(SelectedType.Get(), 0);

        int SelectedIndex = GetSelectedIndex();
        if (SelectedIndex >= 0)
        {
            // 선택한 아머의 정보를 사용해서 선택한 능력치 갱신
            T = GameData.armors[SelectedIndex];
        }
       
        // 선택한 방어구로 MyUserPlayData에서 계산을 해서
        // 방어구의 Option_플레이어능력_옵션 변수에만 대입 후 UI 분리시켜주자.
        UserPlayData P = GameData.GetMyUserPlayData(PlayType.Mission);
        // The armor stays assigned to the mission play data after this method returns.
        P.armor = T;
        PlayerAbilities Abilities = P.GetPlayerAbilities();


        // 1. 체력
        UT_AbilitiesName[0].Text = Mng_Text.GetAbilityName(PlayerAbilityType.Health);
        UT_AbilitiesValue[0].Text = Mng_Text.GetAbilityFormat(PlayerAbilityType.Health, Abilities.MaxHealth);
        // The bonus row is filled only for a positive bonus and is otherwise left blank.
        if (Abilities.Option_MaxHealth > 0f)
            UT_AbilitiesValueOptionUp[0].Text = Mng_Text.GetAbilityFormatArmorOption(PlayerAbilityType.Health, Abilities.Option_MaxHealth);

        // 2. 회피
        UT_AbilitiesName[1].Text = Mng_Text.GetAbilityName(PlayerAbilityType.AvoidRate);
        UT_AbilitiesValue[1].Text = Mng_Text.GetAbilityFormat(PlayerAbilityType.AvoidRate, Abilities.AvoidRate);
        if (Abilities.Option_AvoidRate > 0f)
            UT_AbilitiesValueOptionUp[1].Text = Mng_Text.GetAbilityFormatArmorOption(PlayerAbilityType.AvoidRate, Abilities.Option_AvoidRate);
    }
 
 



    /// <summary>
    /// Reads the armor type from the Data that Init stored on the clicked control's parent
    /// container.
    /// </summary>
    private void Click_ScrollListItem()
    {
        // 리스트 선택

        UIListItemContainer Data =
            scrollList.LastClickedControl.transform.parent.GetComponent<UIListItemContainer>();

        SelectedType.Set((int)Data.Data);

        RenewAll(true);
    }
    /// <summary>
    /// Does nothing if the type is already equipped or not owned; otherwise it equips, saves and
    /// redraws without rebuilding the preview.
    /// </summary>
    private void Click_BtnEquip()
    {
        if (SelectedType.Get() != GameData.equipstate.ArmorType.Get())
        {
            int SelectedIndex = PlayerPrefData.GetArmorIndex(SelectedType.Get());

            if (SelectedIndex >= 0)
            {
                Mng_Audios.instance.PlayOneShotAudioInMain(AudioEffectInMain.EquipMain, true);

                GameData.equipstate.ArmorType.Set(SelectedType.Get());
                GameData.SaveGameData();

                RenewAll(false);
            }
        }
    }
    /// <summary>
    /// First step of buying: only for an unowned type, and only with enough money for the gold or
    /// cash price, does it open the confirmation box, passing this object and the method name
    /// PurchaseArmor.
    /// </summary>
    private void Purchase()
    {
        if (SelectedType.Get() < 0)
            return;

        int SelectedIndex = GetSelectedIndex();
        if (SelectedIndex < 0)
        {
            // 구매가능
            int PriceGold = 0;
            int PriceCash = 0;
            PriceData.SetPriceOfPurchaseArmor(SelectedType.Get(), ref PriceGold, ref PriceCash);


            if (Mng_PopupInLobby.instance.IsEnoughWallet(PriceGold, PriceCash))
            {
                Mng_MessageBox.instance.Purchase(PriceGold, PriceCash,
                                                 this.gameObject, "PurchaseArmor", -1);
            }
        }
    }
    /// <summary>
    /// Second step of buying; the price is read again from PriceData and not carried over from
    /// Purchase.
    /// </summary>
    private void PurchaseArmor()
    {
        if (SelectedType.Get() < 0)
            return;


        int PriceGold = 0;
        int PriceCash = 0;
        PriceData.SetPriceOfPurchaseArmor(SelectedType.Get(), ref PriceGold, ref PriceCash);

        // Money is deducted and the armor is added and equipped, and all of it is saved once
        // before the UI redraws.
        GameData.ModifyWallet(-PriceGold, -PriceCash, true);
        GameData.PurchaseArmor(SelectedType.Get());


        GameData.equipstate.ArmorType.Set(SelectedType.Get());
        GameData.SaveGameData();

        RenewAll(false);

        Manager_Analytics.CustomEvent("Purchase_Armor",
                                      new TrackData("Class", AbilitiesData.GetWeaponClass(SelectedType.Get())),
                                      new TrackData("Type", SelectedType.Get()));

        if (GameServerManager.Instance != null)
            GameServerManager.Instance.Log("Log_Purchase_Armor",
                new PostDataSet("Class", AbilitiesData.GetWeaponClass(SelectedType.Get())),
                new PostDataSet("Type", SelectedType.Get()));




        if (Mng_PopupInLobby.instance != null)
        {
            Mng_PopupInLobby.instance.Show_EffectFire(false);


            // The bling effect plays at the preview's position with z set to 0.
            Vector3 T = preview.transform.position;
            T.z = 0f;

            Mng_PopupInLobby.instance.
                ShowPurchaseBling(T, 0.25f);
        }
    }
    /// <summary>
    /// First step of upgrading: the type must be owned, below level 4 and affordable in gold before
    /// the confirmation box naming UpgradeArmor opens.
    /// </summary>
    private void Click_BtnUpgrade()
    {
        if (SelectedType.Get() < 0)
            return;

        int SelectedIndex = GetSelectedIndex();
        if (SelectedIndex >= 0)
        {
            Armor T = GameData.armors[SelectedIndex];
            if (T.Level.Get() < 4)
            {
                int PriceGold = PriceData.GetPriceOfUpgradeArmor(T.GetClass(), T.Type.Get(), T.Level.Get());

                if (Mng_PopupInLobby.instance.IsEnoughWallet(PriceGold, 0))
                {
                    Mng_MessageBox.instance.Purchase(PriceGold, 0, this.gameObject, "UpgradeArmor", -1);
                }
            }
        }
    }
    /// <summary>
    /// Second step of upgrading; it repeats the ownership, level and wallet checks of
    /// Click_BtnUpgrade before changing anything.
    /// </summary>
    private void UpgradeArmor()
    {
        if (SelectedType.Get() < 0)
            return;


        int SelectedIndex = GetSelectedIndex();
        if (SelectedIndex >= 0)
        {
            Armor T = GameData.armors[SelectedIndex];
            if (T.Level.Get() < 4)
            {
                int PriceGold = PriceData.GetPriceOfUpgradeArmor(T.GetClass(), T.Type.Get(), T.Level.Get());
                if (Mng_PopupInLobby.instance.IsEnoughWallet(PriceGold, 0))
                {
                    // 구매 가능하면

                    // 강화를 빠르게 실행
                    GameData.armors[SelectedIndex].Level.Add(1);
                    // Keeps the level at or below the cap of 4.
                    if (GameData.armors[SelectedIndex].Level.Get() > 4)
                        GameData.armors[SelectedIndex].Level.Set(4);

                    // During tutorial step 4 for type 0 or lower the upgrade is free; the price is
                    // zeroed after the wallet check, so only the deduction is skipped.
                    if (T.Type.Get() <= 0 && Manager_Tutorial_Main.instance.CheckTutorial(TutorialType.UpgradeArmor, 4))
                        PriceGold = 0;


                    // GUI
                    Mng_PopupInLobby.instance.FreePassGold.Set(false);
                    // FreePassGold, set during tutorial step 2 in RenewAll, is cleared above; gold
                    // is deducted only for a non-zero price.
                    if (PriceGold > 0)
                        GameData.ModifyWallet(-PriceGold, 0, false);

                    if (Manager_Achievement.instance != null)
                    {
                        // Both upgrade achievements advance by one for each upgrade.
                        Manager_Achievement.instance.AddValue(AchievementType.UpgradeArmor_0, 1, false, true);
                        Manager_Achievement.instance.AddValue(AchievementType.UpgradeArmor_1, 1, false, true);
                    }

                    GameData.SaveGameData();

                    Manager_Analytics.CustomEvent("Upgrade_Armor",
                                                  new TrackData("Type", GameData.armors[SelectedIndex].Type.Get()),
                                                  new TrackData("Level", GameData.armors[SelectedIndex].Level.Get()));

                    if (GameServerManager.Instance != null)
                        GameServerManager.Instance.Log("Log_Upgrade_Armor",
                            new PostDataSet("Type", T.Type.Get()),
                            new PostDataSet("Level", T.Level.Get()));

                    RenewAll(false);

                    // Effect
                    if (Mng_PopupInLobby.instance != null)
                    {
                        Mng_PopupInLobby.instance.Show_EffectFire(true);
                        Mng_PopupInLobby.instance.ShowUpArrowEffect(Vector3.zero, 0.75f);
                    }


                    // Tutorial step 5 finishes the armor-upgrade tutorial, saves, and points the
                    // arrow at the main back button.
                    if (T.Type.Get() <= 0 && Manager_Tutorial_Main.instance.CheckTutorial(TutorialType.UpgradeArmor, 5))
                    {
                        GameData.tutorial.ClearTutorial(TutorialType.UpgradeArmor);
                        GameData.SaveGameData();

                        // 튜토리얼 강제 미션을 출력한다.
                        TutoArrowForTouch TAFT = Mng_MessageBox.instance.GetTutoArrowForTouch();
                        if (TAFT != null)
                        {
                            ArrowData A = new ArrowData(Mng_MainUI.instance.Btn_Back.transform.position,
                                                            135f, Mng_MainUI.instance.Btn_Back, null);
                            TAFT.AddArrowData(A);
                            TAFT.Show();

                            DialogueInPlay DIP = Manager_Tutorial_Main.instance.GetDialogueInPlay(false);
                            DIP.AddDialogue(new DialogueContent(DialogueCharacter.TeamLeader,
                                                       Localization.instance.Get("Tuto_UpgradeArmor3"),
                                                       new Vector2(0.3f, 0.4f), true, true));
                            DIP.Show();

                            Mng_MainUI.instance.DestroyDemandSpec();
                        }
                    }
                }
            }
        }
    }
    /// <summary>
    /// Index into GameData.armors for the selected type, or a negative value when the type is not
    /// owned.
    /// </summary>
    private int GetSelectedIndex()
    {
        return PlayerPrefData.GetArmorIndex(SelectedType.Get());
    }

    /// <summary>
    /// Returns false only when some armor of class TargetArmorClass minus one is at level 4 or
    /// higher; with no such armor, including an empty list, it returns true.
    /// </summary>
    public bool IsLockedArmor(int TargetArmorClass)
    {
        bool result = true;

        for (int i = 0; i < GameData.armors.Count; i++)
        {
            if (GameData.armors[i].GetClass() == TargetArmorClass - 1)
            {
                if (GameData.armors[i].Level.Get() >= 4)
                {
                    result = false;
                    break;
                }
            }
        }


        return result;
    }
}
