/*
 * One slot in the weapon upgrade popup, set by an Init method to mode 0 or mode 1. Mode 0 is a
 * level slot whose click scrolls the popup to its index; mode 1 is an ability choice whose click
 * selects it in the popup. Renew stores the upgrade state and picks the background frame through
 * GetAnimIndex. Selected and UnSelected show or hide the highlight, and in mode 1 they also change
 * the background.
 */
using UnityEngine;

public class WeaponUpgradeSlot : MonoBehaviour
{
    public PackedSprite PS_Icon;
    public PackedSprite PS_BG;
    public PackedSprite PS_Selected;
    public UIButton Btn_BG;
    public UnityText UT_Ability;

    public SInt SlotType;   // 0 : 업그레이드슬롯, 1 : 업그레이드어빌로티
    public SInt SlotIndex;  // 업그레이드슬롯 및 업그레이드어빌로티 인덱스
    public WeaponUpgradeState WUS;
    public string strAbility;

    public void InitForUpgradeLevel(int TmpSlotIndex, int TmpAbilityType, string TmpStrAbility)
    {
        SlotType.set(0);
        // The button is renamed to the slot index as text.
        Btn_BG.name = TmpSlotIndex.ToString();
        SlotIndex.set(TmpSlotIndex);
        PS_Icon.PlayAnim(TmpAbilityType);
        strAbility = TmpStrAbility;
    }

    public void InitForUpgradeAbilities(int TmpSlotIndex, string TmpStrAbility)
    {
        SlotType.set(1);
        SlotIndex.set(TmpSlotIndex);
        strAbility = TmpStrAbility;
    }

    /// <summary>
    /// The state is stored in WUS for UnSelected to read later. A frame outside PS_BG's animation
    /// range is skipped, leaving the old frame.
    /// </summary>
    public void Renew(WeaponUpgradeState TmpWUS)
    {
        WUS = TmpWUS;
        int AnimIndex = GetAnimIndex(TmpWUS);

        if (AnimIndex >= 0 && AnimIndex < PS_BG.animations.Length)
        {
            PS_BG.PlayAnim(AnimIndex);
        }

        // While the state is TimeProgress, the ability label keeps its previous text.
        if (WUS != WeaponUpgradeState.TimeProgress)
        {
            if (UT_Ability != null)
                UT_Ability.Text = strAbility;
        }
    }

    public void RenewTime()
    {
        
    }

    /// <summary>
    /// Unlike Renew, this does not store TmpWUS in WUS.
    /// </summary>
    public void Selected(WeaponUpgradeState TmpWUS)
    {
        int AnimIndex = GetAnimIndex(TmpWUS);

        if (AnimIndex >= 0 && AnimIndex < PS_Selected.animations.Length)
        {
            PS_Selected.gameObject.SetActive(true);
            PS_Selected.PlayAnim(AnimIndex);

            // 선택슬롯일 경우
            if (SlotType.get() == 1)
            {
                PS_BG.PlayAnim(AnimIndex);
            }
        }
    }

    /// <summary>
    /// A mode 1 slot resets its background to frame 0 only when its stored state is CanUpgrade.
    /// Other states keep the frame that Selected played.
    /// </summary>
    public void UnSelected()
    {
        PS_Selected.gameObject.SetActive(false);
        // 선택슬롯일 경우
        if (SlotType.get() == 1 && WUS == WeaponUpgradeState.CanUpgrade)
        {
            PS_BG.PlayAnim(0);
        }
    }

    /// <summary>
    /// Sends SlotIndex to the popup, choosing scrolling for mode 0 and selection for any other
    /// mode.
    /// </summary>
    public void Click_BtnBG()
    {
        if (SlotType.get() == 0)  // 상단 레벨 슬롯
        {
            Mng_PopupInLobby.instance.popupWeaponUpgrade.GoToTarget(SlotIndex.get(), 0.5f);
        }
        else                    // 하단 업그레이드 선택슬롯
        {
            Mng_PopupInLobby.instance.popupWeaponUpgrade.SelectSlot(SlotIndex.get());
        }
    }

    public void SetAlpha( float TmpAlpha )
    {
        // A white tint with the given alpha changes only transparency.
        Color tmpColor = new Color(1, 1, 1, TmpAlpha);

        PS_Icon.Color = tmpColor;
        PS_BG.Color = tmpColor;
        PS_Selected.Color = tmpColor;
        // UT_Ability is null-checked here, as in Renew.
        if (UT_Ability != null)
            UT_Ability.Color = tmpColor;
    }

    /// <summary>
    /// States not listed in the switch map to frame 0.
    /// </summary>
    int GetAnimIndex(WeaponUpgradeState TmpWUS)
    {
        int AnimIndex = 0;

        switch (TmpWUS)
        {
            case WeaponUpgradeState.CanNotUpgrade:
                AnimIndex = (int)IMAGENUMBER_WEAPONUPGRADE_SLOT.LOCKED;
                break;
            case WeaponUpgradeState.AlreadyUpgraded:
                AnimIndex = (int)IMAGENUMBER_WEAPONUPGRADE_SLOT.DOWNING;
                break;
            case WeaponUpgradeState.TimeProgress:
                AnimIndex = (int)IMAGENUMBER_WEAPONUPGRADE_SLOT.TIMEPROGRESS;
                break;
            case WeaponUpgradeState.CanUpgrade:
                AnimIndex = (int)IMAGENUMBER_WEAPONUPGRADE_SLOT.UPGRADEABLE;
                break;
        }

        return AnimIndex;
    }
}
