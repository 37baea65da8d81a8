/*
 * Shows one rune's details and equip state, keyed by the code that Init stores before the popup is
 * shown. On show, RenewAll looks the code up in GameData.runes, fills the ability texts and image,
 * and picks the buttons by whether any of three equip slots holds the code; an unknown code closes
 * the popup. Equip hands off to the equip popup, while Unequip and Remove clear matching slots,
 * save and close.
 */
using UnityEngine;
using System;

//======================================================================
// 마석 정보 팝업
//======================================================================

public class Popup_RuneInfo : Popup_Parent
{
    public PackedSprite     PS_Image;            // 마석 이미지
    public SpriteText       Lbl_Name;            // 마석 이름
    public SpriteText       Lbl_AbilityName;     // 능력치 이름
    public SpriteText       Lbl_AbilityValue;    // 능력치 값
    public GameObject       Btn_Equip;           // 장착 버튼
    public GameObject       Btn_Unequip;         // 장착 해제 버튼
    public GameObject       Btn_Remove;          // 삭제 버튼

    /// <summary>
    /// Code of the shown rune. Init must set it before the popup is shown, since every other method
    /// reads it.
    /// </summary>
    private SInt SelectedCode;
    protected override void ShowListener()
    {
        RenewAll();
    }
    protected override void HideListener()
    {

    }

    public void Init(Rune rune)
    {
        SelectedCode.set(rune.Code.get());
    }

    void RenewAll()
    {
        // A negative index means the code is not in the rune list, and the popup closes.
        int index = PlayerPrefData.GetRuneIndex(SelectedCode.get());
        if(index >= 0)
        {
            Rune rune = GameData.runes[index];
            // The six outputs start at zero and are filled by SetRuneAbility; the other slots of
            // GetExplanationOfAbility get 0.
            float damageAdd = 0f;
            float damageMultiply = 0f;
            float chargeSpeed = 0f;
            float one_Div_ChargeSpeed = 0f;
            float delay = 0f;
            float maxHpMultipy = 0f;
            AbilitiesData.SetRuneAbility(rune, ref damageAdd, ref damageMultiply, ref chargeSpeed, ref one_Div_ChargeSpeed, ref delay, ref maxHpMultipy);

            string sNameAbilty = string.Empty;
            string sValueAbilty = string.Empty;
            Mng_Text.GetExplanationOfAbility(ref sNameAbilty, ref sValueAbilty, 0f, damageAdd, 0f, damageMultiply, 0f, chargeSpeed, 0, 0f, 0f, 0f, one_Div_ChargeSpeed, 0f, delay, maxHpMultipy);

            this.Lbl_AbilityName.Text = sNameAbilty;
            this.Lbl_AbilityValue.Text = sValueAbilty;

            RenderingEffect.instance.SetImageRune(this.PS_Image, rune.Type.get(), rune.Class.get());

            bool IsEquiped = false;
            // All three equip slots are scanned, and a match in any of them counts as equipped.
            for(int i = 0; i < 3; i++)
            {
                if(this.SelectedCode.get() == GameData.equipstate.GetRuneCode(i))
                {
                    IsEquiped = true;
                    break;
                }
            }

            // An equipped rune only offers Unequip; Equip and Remove appear only when it sits in
            // no slot.
            if(IsEquiped)
            {
                this.Btn_Unequip.SetActive(true);
                this.Btn_Equip.SetActive(false);
                this.Btn_Remove.SetActive(false);
            }
            else
            {
                this.Btn_Unequip.SetActive(false);
                this.Btn_Equip.SetActive(true);
                this.Btn_Remove.SetActive(true);
            }
        }
        else
        {
            ClosePopup();
        }
    }
    void Equip()
    {
        // A negative code is ignored.
        if(this.SelectedCode.get() < 0)
            return;
        else
        {
            Mng_PopupInLobby.instance.popupEquipRunes.ReadyToEquip(this.SelectedCode.get());
            this.ClosePopup();
        }
    }
    void Unequip()
    {
        Mng_Audios.instance.PlayOneShotAudioInMain(AudioEffectInMain.UnequipMain, true);
        // Writes -1 to every slot holding this code, then saves and refreshes the equip rune
        // popup's slots.
        for(int i = 0; i < 3; i++)
        {
            if(this.SelectedCode.get() == GameData.equipstate.GetRuneCode(i))
            {
                GameData.equipstate.SetRuneCode(i,-1);
            }
        }
        GameData.SaveGameData();

        Mng_PopupInLobby.instance.popupEquipRunes.RenewEquipedRunes();
        this.ClosePopup();
    }
    // Click

    void Click_Compose() // 합성
    {

    }

    void Click_BtnRemove()  // 삭제
    {
        // Confirm dialog whose OK target is this object and the method name Remove.
        Mng_MessageBox.instance.OKCancel(Localization.instance.Get("QRemoveRune"), this.gameObject, "Remove");
    }

    void Remove()
    {
        // 장착되어있다면 해제
        for(int i = 0; i < 3; i++)
        {
            // Slots are cleared before the rune leaves the list, so no slot keeps its code.
            if(this.SelectedCode.get() == GameData.equipstate.GetRuneCode(i))
            {
                GameData.equipstate.SetRuneCode(i,-1);
            }
        }

        // The index is looked up again here, at removal time.
        GameData.runes.RemoveAt(PlayerPrefData.GetRuneIndex(this.SelectedCode.get()));
        GameData.SaveGameData();
        this.ClosePopup();
    }

    void ClosePopup()
    {
        Mng_PopupInLobby.instance.HidePopup();
    }
}
