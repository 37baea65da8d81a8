/*
 * Runs the bullet collection popup: a left list of five bullet types, a preview, and a right pane
 * with the story and unlock requirement of the selected type. Bullets are not bought with money;
 * Purchase grants one only when GameData reports that its requirement is met. Each change ends in
 * RenewAll, which builds the list once through Init, redraws the detail pane and restyles the
 * items in RenewLIC.
 */
using UnityEngine;

using System.Collections.Generic;
 
public class Popup_Bullets : Popup_Parent
{
    public UIScrollList scrollList_Left;
    public LIC_Bullet Prefab_LIC_Bullet;
    public UIButton Btn_Purchase;
    public GameObject GO_Equiped, Btn_Equip;


    public UnityText UT_Name;
    public UIScrollList scrollList_Right;
    public UnityText UT_Story;
    public PackedSprite PS_BlockStory;

    public UnityText UT_Requirement, UT_RequirementRate;
    public UIProgressBar Prg_RequirementRate;
    public GameObject[] GO_Clears;


    public PreviewBullet preview;

    /// <summary>
    /// Selected bullet type and index into listLIC; a negative value makes RenewAll return early.
    /// </summary>
    public SInt SelectedType;
    /// <summary>
    /// Set by InitEquiped and cleared after the single scroll it requests.
    /// </summary>
    private bool OnReserveSelect;


    /// <summary>
    /// Built once by Init in type order, so entry i is bullet type i.
    /// </summary>
    public List<LIC_Bullet> listLIC = new List<LIC_Bullet>();




    protected override void ShowListener()
    {
        RenewAll(true);
    }
    protected override void HideListener()
    {
        preview.RemoveAll();
    }


    /// <summary>
    /// Builds the five items once, each active clone sharing the clip rect of the left list; later
    /// calls return because listLIC is not empty.
    /// </summary>
    private void Init()
    {
        if (listLIC.Count <= 0)
        {
            // 개체 하나를 먼저 활성화시킨다.
            Prefab_LIC_Bullet.gameObject.SetActive(true);

            // 클리핑 렉트 에러 해결을 위해 강제로 실행
            Rect R = Supporter.GetClipplingRect(scrollList_Left);
            scrollList_Left.positionItemsImmediately = true;

            // 차례대로 아이템을 리스트에 추가한다.
            for (int i = 0; i < 5; i++)
            {
                LIC_Bullet temp = (LIC_Bullet)GameObject.Instantiate(Prefab_LIC_Bullet,
                    CVPlay.GetPositionOfPoolingObjects(), Quaternion.identity);

                if (temp != null)
                {
                    temp.Init(i, R);

                    // UIListItemContainer을 스크롤 리스트에 추가한다. 
                    UIListItemContainer UILIC = temp.GetComponent<UIListItemContainer>();
                    if (UILIC != null)
                    {
                        UILIC.MakeChild(UILIC.gameObject);
                        // The type is stored in Data for Click_ScrollListItem to read back.
                        UILIC.Data = i;
                        scrollList_Left.AddItem(UILIC);

                        listLIC.Add(temp);
                    }
                }
            }

            scrollList_Left.UpdateCamera();
            scrollList_Left.repositionOnEnable = false;
            scrollList_Left.SetSelectedItem(0);

            // 다시 비활성화
            Prefab_LIC_Bullet.gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// Restyles each item for ownership, equipped state and selection; bullets have no lock state.
    /// </summary>
    private void RenewLIC()
    {
        for (int i = 0; i < listLIC.Count; i++)
        {
            int index = PlayerPrefData.GetBulletIndex(i);
            if (index >= 0)
            {
                listLIC[i].Purchased();
                if (GameData.equipstate.BulletType.Get() == i)
                    listLIC[i].Equiped();
                else
                    listLIC[i].UnEquiped();
            }
            else
            {
                listLIC[i].NotPurchased();
                listLIC[i].UnEquiped();
            }

            if (SelectedType.Get() == i)
                listLIC[i].Selected();
            else
                listLIC[i].UnSelected();
        }
    }
    public void InitEquiped(int BulletType)
    {
        SelectedType.Set(BulletType);
        OnReserveSelect = true;
    }
    public void RenewAll(bool RenewPreview)
    {
        Manager_BackGround.instance.ShowBackGroundWithLight(Vector3.zero, 1.0f, BackGroundLayer.Main);

        Init();
        if (SelectedType.Get() < 0)
            return;   


        // A new preview also scrolls the story pane back to the top.
        if (RenewPreview)
        {
            preview.ResetChildVariables();
            preview.CreateBullet(SelectedType.Get());

            scrollList_Right.ScrollPosition = 0f;
        }
        // Pos is used again further down as the requirement ratio.
        float Pos = 0f;
        if (OnReserveSelect)
        {
            // Five types map to scroll positions 0 to 1 in quarters; type 2 gives 0.5.
            Pos = (float)SelectedType.Get() / 4f;
            scrollList_Left.ScrollPosition = Pos;
            OnReserveSelect = false;
        }



        Btn_Purchase.gameObject.SetActive(false);
        Btn_Equip.SetActive(false);
        GO_Equiped.SetActive(false);

        UT_Name.Text = Localization.instance.Get(Mng_Text.CombineString(new string[] { "BulletName", SelectedType.Get().ToString() }));
        if (UT_Story != null && UT_Story.unityText != null)
        {
            // 이야기꺼리
            UT_Story.Text = Localization.instance.Get(Mng_Text.CombineString(new string[] { "BulletStory", SelectedType.Get().ToString() }));

            UT_Story.unityText.SetClipRect(Supporter.GetClipplingRect(scrollList_Right), true);
            // The story backing takes the text's preferred height before the right list is
            // repositioned.
            PS_BlockStory.SetSize(1f, UT_Story.unityText.preferredHeight);
        }
        scrollList_Right.RepositionItems();





        int SelectedIndex = GetSelectedIndex();
        if (SelectedIndex >= 0)
        {
            // Equiped 또는 Equip 버튼
            if (SelectedType.Get() != GameData.equipstate.BulletType.Get())
                Btn_Equip.SetActive(true);
            else
                GO_Equiped.SetActive(true);



            // Owned bullets show the requirement in gray with every clear marker on; unowned ones
            // use white and teal with the markers off.
            Color OKColor = Supporter.GetColorFromInteger(70, 70, 70);
            UT_Requirement.Color = OKColor;
            UT_RequirementRate.Color = OKColor;
            for (int i = 0; i < GO_Clears.Length; i++)
                GO_Clears[i].SetActive(true);
        }
        else
        {
            Btn_Purchase.gameObject.SetActive(true);



            Color DefaultColor = Supporter.GetColorFromInteger(28, 98, 109);
            UT_Requirement.Color = Color.white;
            UT_RequirementRate.Color = DefaultColor;
            for (int i = 0; i < GO_Clears.Length; i++)
                GO_Clears[i].SetActive(false);
        }

        UT_Requirement.Text =
            Localization.instance.Get(Mng_Text.CombineString(new string[] { "RequirementBullet", SelectedType.Get().ToString() }));


        // The defaults keep the ratio finite if GameData leaves the values unchanged; progress
        // above the goal is clamped so the bar and percentage stop at 100.
        int nowValue = 0;
        int goalValue = 1;
        GameData.SetBulletRequirement(SelectedType.Get(), ref nowValue, ref goalValue);
        if (nowValue > goalValue)
            nowValue = goalValue;


        // For 3 of 4 the bar gets 0.75, and the text is assembled from "75", "% (", "3", "/", "4"
        // and ")".
        Pos = (float)nowValue / (float)goalValue;
        UT_RequirementRate.Text =
            Mng_Text.CombineString(new string[] {
                (Pos*100f).ToString("N0"), "% (",
                nowValue.ToString(), "/", goalValue.ToString(), ")" });

        Prg_RequirementRate.Value = Pos;



        // 리스트 갱신
        RenewLIC();
    }





    private void Click_ScrollListItem()
    {
        // 리스트 선택

        UIListItemContainer Data =
            scrollList_Left.LastClickedControl.transform.parent.GetComponent<UIListItemContainer>();

        SelectedType.Set((int)Data.Data);

        RenewAll(true);
    }
    /// <summary>
    /// Grants the bullet at no price once its requirement is met; otherwise it shows the
    /// can-not-get message and sound. Owned bullets do nothing.
    /// </summary>
    private void Purchase()
    {
        int SelectedIndex = PlayerPrefData.GetBulletIndex(SelectedType.Get());

        if (SelectedIndex < 0)
        {
            // 구매가능
            int nowValue = 0;
            int goalValue = 1;
            GameData.SetBulletRequirement(SelectedType.Get(), ref nowValue, ref goalValue);
               
            if (nowValue >= goalValue)
                PurchaseBullet();
            else
            {
                Mng_MessageBox.instance.OK(
                    Localization.instance.Get("MsgCanNotGetBullet"));
                Mng_Audios.instance.PlayOneShotAudioInMain(AudioEffectInMain.CanNot, true);
            }
        }
    }
    /// <summary>
    /// Adds, equips and saves the bullet, then redraws without rebuilding the preview and logs the
    /// type.
    /// </summary>
    private void PurchaseBullet()
    {
        GameData.PurchaseBullet(SelectedType.Get());


        GameData.equipstate.BulletType.Set(SelectedType.Get());
        GameData.SaveGameData();

        RenewAll(false);

        Manager_Analytics.CustomEvent("Purchase_Bullet",
                                      new TrackData("Type", SelectedType.Get()));

        if (GameServerManager.Instance != null)
            GameServerManager.Instance.Log("Log_Purchase_Bullet",
                new PostDataSet("Type", SelectedType.Get()));




        if (Mng_PopupInLobby.instance != null)
        {
            Mng_PopupInLobby.instance.Show_EffectFire(false);
            Mng_PopupInLobby.instance.
                ShowPurchaseBling(Vector3.zero, 0.25f);
        }
    }
    /// <summary>
    /// Equips an owned type that is not yet equipped, saves, and redraws while keeping the preview.
    /// </summary>
    private void Click_BtnEquip()
    {
        if (SelectedType.Get() != GameData.equipstate.BulletType.Get())
        {
            int SelectedIndex = PlayerPrefData.GetBulletIndex(SelectedType.Get());

            if (SelectedIndex >= 0)
            {
                Mng_Audios.instance.PlayOneShotAudioInMain(AudioEffectInMain.EquipMain, true);

                GameData.equipstate.BulletType.Set(SelectedType.Get());
                GameData.SaveGameData();

                RenewAll(false);
            }
        }
    }

    private int GetSelectedIndex()
    {
        return PlayerPrefData.GetBulletIndex(SelectedType.Get());
    }
}
