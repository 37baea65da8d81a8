/*
 * Lists cash products from the list's scene items. On first render it binds each item's
 * LIC_WalletCash with the clipping rect. Each render fills every slot with its derived original
 * quantity, sale quantity, localized price and the current cash bonus rate. A tap selects the slot
 * index and sends it to billing's Purchase, and the selection is then reset to -1. On the Google
 * market, ShowListener consumes all purchases before rendering.
 */
using System.Collections.Generic;

using UnityEngine;

public class Popup_WalletCash : Popup_Parent
{
	public UIScrollList scrollList;

	private bool OnReserveShowFirst = false;

	/// <summary>
	/// The selected slot index, or -1 when nothing is selected.
	/// </summary>
	SInt SelectedItemIndex;

	List<LIC_WalletCash> listLIC = new List<LIC_WalletCash>();






	protected override void ShowListener()
	{
        if (AManager.instance.marketType == MarketType.Google)
        {
            Manager_GooglePlay.ConsumeAll();
        }			

		RenewAll();
	}

	protected override void HideListener()
	{
		SelectedItemIndex.set(-1);
	}



	public void ReserveShowFirst()
	{
		OnReserveShowFirst = true;
	}

	public void RenewAll()
	{
		Manager_BackGround.instance.ShowBackGroundWithLight(Vector3.zero, 1f, BackGroundLayer.Main);

		// Items are bound once; Data = i is the slot index that the click handler reads back.
		if (listLIC.Count <= 0)
		{
			Rect rect = Supporter.GetClipplingRect(scrollList);
			for (int i = 0; i < scrollList.sceneItems.Length; i++)
			{
				UIListItemContainer uilic = scrollList.sceneItems[i].GetComponent<UIListItemContainer>();
				uilic.Data = i;

				LIC_WalletCash LIC = uilic.GetComponent<LIC_WalletCash>();
				if (LIC != null)
				{
					LIC.Init(rect);
					listLIC.Add(LIC);
				}
			}

			scrollList.repositionOnEnable = false;
			scrollList.Start();
		}


		float CashBonusRate = GameData.game.CashBonusRate.get();
		for (int i = 0; i < listLIC.Count; i++)
		{
			listLIC[i].Renew(i, GetQuantityOrigin(i), Manager_PlugIn.GetQuantitySale(i), Manager_Billing.Instance.GetLocalizedPrice(i), CashBonusRate);
		}


		if (OnReserveShowFirst)
		{
			OnReserveShowFirst = false;
			scrollList.ScrollPosition = 0;
		}
	}

	private void Click_ScrollListItem()
	{
		UIListItemContainer UILIC = scrollList.LastClickedControl.transform.parent.GetComponent<UIListItemContainer>();
		int Index = (int)UILIC.Data;

		Click_BtnSlot(Index);
	}

	private void Click_BtnSlot(int SlotIndex)
	{
		SelectedItemIndex.set(SlotIndex);
		Purchase();
	}

	private void Purchase()
	{
		// Billing is asked only when cheat detection returns false and billing exists; the
		// selection is reset either way.
		if (AManager.instance.DetectCheatProcess() == false &&
			Manager_Billing.Instance != null)
		{
			Manager_Billing.Instance.Purchase(SelectedItemIndex.get());
		}
		SelectedItemIndex.set(-1);
	}




	private int GetQuantityOrigin(int SlotIndex)
	{
		// Scales the slot's price by slot 0's sale quantity per price unit and rounds up, so slot
		// 0's original quantity always equals its sale quantity.
		float DiffPerGold = (((float)Manager_PlugIn.GetQuantitySale(0)) / Manager_PlugIn.GetPrice(0));
		int QuantityOrigin = Mathf.CeilToInt(Manager_PlugIn.GetPrice(SlotIndex) * DiffPerGold);

		return QuantityOrigin;
	}
}
