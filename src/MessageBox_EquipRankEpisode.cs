/*
 * Equipment picker for rank episode play. Each episode offers two weapon and two armor item types,
 * numbered EpisodeIndex*2 plus the slot. EquipSlotRankEpisode draws one slot's image, class, name,
 * purchase state and selection. Init preselects an owned item of each kind, and Renew redraws
 * every slot from PlayerPrefData and the current selection. Clicking an owned slot selects it,
 * while an unowned one opens the shop popup for that item. Play copies the chosen weapon and armor
 * from GameData into the play data and opens the ready-to-play popup.
 */
using UnityEngine;
using System;

[Serializable] public class EquipSlotRankEpisode
{
	public PackedSprite PS_Image;
	public UnityText UT_Name;
	public PackedSprite PS_Class;
	public UnityText UT_Class;
	public PackedSprite PS_BG;
	public GameObject PS_Selected;
	public GameObject PS_Equiped;
	public GameObject UI_NotPurchase;

	/// <summary>
	/// ItemType picks the image and name key, and the class shown is ItemType/2, so types 6 and 7
	/// both show class 3.
	/// </summary>
	public void Init(int ItemType, bool IsWeapon)
	{
		if(IsWeapon)
		{
			// Without RenderingEffect the image and class are left as they are, but the name is
			// still set.
			if(RenderingEffect.instance != null)
			{
				RenderingEffect.instance.SetImageWeapon(PS_Image, ItemType);

				int ClassIndex = ItemType / 2;
				RenderingEffect.instance.SetClass(PS_Class, UT_Class, ClassIndex);
			}
			UT_Name.Text = Localization.instance.Get(Mng_Text.CombineString(new string[]{"WeaponName", ItemType.ToString()}));
		}
		else
		{
			if(RenderingEffect.instance != null)
			{
				RenderingEffect.instance.SetImageArmor(PS_Image, ItemType);

				int ClassIndex = ItemType / 2;
				RenderingEffect.instance.SetClass(PS_Class, UT_Class, ClassIndex);
			}
			UT_Name.Text = Localization.instance.Get(Mng_Text.CombineString(new string[]{"ArmorName", ItemType.ToString()}));
		}
	}

	/// <summary>
	/// An unowned slot plays background frame 1 and shows the not-purchased overlay. An owned slot
	/// plays frame 0 and hides it.
	/// </summary>
	public void NotPurchased()
	{
		PS_BG.PlayAnim(1);
		UI_NotPurchase.SetActive(true);
	}

	public void Purchased()
	{
		PS_BG.PlayAnim(0);
		UI_NotPurchase.SetActive(false);
	}

	public void UnSelected()
	{
		PS_Selected.SetActive(false);
		PS_Equiped.SetActive(false);
	}

	/// <summary>
	/// The selected and equipped markers are always switched together.
	/// </summary>
	public void Selected()
	{
		PS_Selected.SetActive(true);
		PS_Equiped.SetActive(true);
	}
}

public class MessageBox_EquipRankEpisode : MessageBox_Parent
{
	public EquipSlotRankEpisode[] weaponSlots;
	public EquipSlotRankEpisode[] armorSlots;

	/// <summary>
	/// -1 means no slot of that kind is chosen; otherwise the value is 0 or 1.
	/// </summary>
	public SInt SelectedWeaponSlotIndex;
	public SInt SelectedArmorSlotIndex;

	public void Init()
	{
		InitPopupParent();
		AManager.instance.CreateBlock(transform, 0.9f);

		int TmpEpisodeIndex = Mng_Scenes.instance.playData.EpisodeIndex.get();

		SelectedWeaponSlotIndex.set(-1);
		// Both slots are checked in order, so when both are owned slot 1 wins. An item counts as
		// owned when GetWeaponIndex returns 0 or more.
		for(int i=0; i<2; ++i)
		{
			// For episode 2 this gives item types 4 and 5.
			int ItemType = (TmpEpisodeIndex*2) + i;
			int EquipedIndex = PlayerPrefData.GetWeaponIndex(ItemType);
			if(EquipedIndex >= 0)
			{
				SelectedWeaponSlotIndex.set(i);
			}
		}

		SelectedArmorSlotIndex.set(-1);
		for(int i=0; i<2; ++i)
		{
			int ItemType = (TmpEpisodeIndex*2) + i;
			int EquipedIndex = PlayerPrefData.GetArmorIndex(ItemType);
			if(EquipedIndex >= 0)
			{
				SelectedArmorSlotIndex.set(i);
			}
		}

		Renew();
	}

	private void Renew()
	{
		int TmpEpisodeIndex = Mng_Scenes.instance.playData.EpisodeIndex.get();
		// Each slot is set up again in full, and then its purchase and selection states are
		// applied.
		for(int i=0; i<weaponSlots.Length; ++i)
		{
			int ItemType = (TmpEpisodeIndex*2) + i;
			weaponSlots[i].Init(ItemType, true);

			int EquipedIndex = PlayerPrefData.GetWeaponIndex(ItemType);
			if(EquipedIndex >= 0)	weaponSlots[i].Purchased();
			else					weaponSlots[i].NotPurchased();

			if(SelectedWeaponSlotIndex.get() == i)	weaponSlots[i].Selected();
			else									weaponSlots[i].UnSelected();
		}

		for(int i=0; i<armorSlots.Length; ++i)
		{
			int ItemType = (TmpEpisodeIndex*2) + i;
			armorSlots[i].Init(ItemType, false);

			int EquipedIndex = PlayerPrefData.GetArmorIndex(ItemType);
			if(EquipedIndex >= 0)	armorSlots[i].Purchased();
			else					armorSlots[i].NotPurchased();

			if(SelectedArmorSlotIndex.get() == i)	armorSlots[i].Selected();
			else									armorSlots[i].UnSelected();
		}
	}

	private void Click_BtnWeapon0()
	{
		SelectWeapon(0);
	}

	private void Click_BtnWeapon1()
	{
		SelectWeapon(1);
	}

	private void SelectWeapon(int SlotIndex)
	{
		// Clicking the slot that is already selected does nothing.
		if(SlotIndex == SelectedWeaponSlotIndex.get())	return;

		int TmpEpisodeIndex = Mng_Scenes.instance.playData.EpisodeIndex.get();
		int ItemType = (TmpEpisodeIndex*2) + SlotIndex;
		int EquipedIndex = PlayerPrefData.GetWeaponIndex(ItemType);
		// An unowned item is not selected: the weapon shop popup opens on it and the current
		// selection stays.
		if(EquipedIndex >= 0)
		{
			SelectedWeaponSlotIndex.set(SlotIndex);
			Renew();
		}
		else
		{
			Mng_PopupInLobby.instance.Show_PopupWeapons(ItemType);
		}
	}

	private void Click_BtnArmor0()
	{
		SelectArmor(0);
	}

	private void Click_BtnArmor1()
	{
		SelectArmor(1);
	}

	private void SelectArmor(int SlotIndex)
	{
		if(SlotIndex == SelectedArmorSlotIndex.get())	return;

		int TmpEpisodeIndex = Mng_Scenes.instance.playData.EpisodeIndex.get();
		int ItemType = (TmpEpisodeIndex*2) + SlotIndex;
		int EquipedIndex = PlayerPrefData.GetArmorIndex(ItemType);
		if(EquipedIndex >= 0)
		{
			SelectedArmorSlotIndex.set(SlotIndex);
			Renew();
		}
		else
		{
			Mng_PopupInLobby.instance.Show_PopupArmors(ItemType);
		}
	}

	private void Click_BtnPlay()
	{
		// Both kinds must be chosen, and a missing one shows a message and stops.
		if(SelectedWeaponSlotIndex.get() < 0)
		{
			Mng_MessageBox.instance.OK(Localization.instance.Get("MsgDontHaveAvailableWeapon"));
			return;
		}
		
		if(SelectedArmorSlotIndex.get() < 0)
		{
			Mng_MessageBox.instance.OK(Localization.instance.Get("MsgDontHaveAvailableArmor"));
			return;
		}

		int TmpEpisodeIndex = Mng_Scenes.instance.playData.EpisodeIndex.get();

		int TargetWeaponItemType = (TmpEpisodeIndex*2) + SelectedWeaponSlotIndex.get();
		// Linear search by Type; if no GameData weapon matches, targetWeapon keeps whatever it
		// held before.
		for(int i=0; i<GameData.weapons.Count; ++i)
		{
			if(TargetWeaponItemType == GameData.weapons[i].Type.get())
			{
				Mng_Scenes.instance.playData.targetWeapon.Copy(GameData.weapons[i]);
				break;
			}
		}

		int TargetArmorItemType = (TmpEpisodeIndex*2) + SelectedArmorSlotIndex.get();
		for(int i=0; i<GameData.armors.Count; ++i)
		{
			if(TargetArmorItemType == GameData.armors[i].Type.get())
			{
				Mng_Scenes.instance.playData.targetArmor.Copy(GameData.armors[i]);
				break;
			}
		}

		Mng_PopupInLobby.instance.Show_PopupReadyToPlay(PlayType.RankEpisode);
		Hide();
	}
}
