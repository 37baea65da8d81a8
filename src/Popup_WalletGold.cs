/*
 * Sells fixed gold packs for rubies from a scroll list of six slots. Showing the popup runs
 * RenewAll, which binds the scene items to slot indexes once and then refreshes each slot's
 * original amount, sale amount and ruby price from the lookup tables below. A click stores the
 * slot in SelectedItemIndex and opens a ruby confirmation; Purchase reads that slot back, charges
 * rubies, grants gold, saves, logs and clears the selection.
 */
using UnityEngine;
using System.Collections.Generic;

public class Popup_WalletGold : Popup_Parent
{
	public UIScrollList scrollList;

	private bool OnReserveShowFirst = false;
	private SInt SelectedItemIndex;
	private List<LIC_WalletGold> listLIC = new List<LIC_WalletGold>();

	protected override void ShowListener()
	{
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

		// Binding happens only while listLIC is empty; later calls skip straight to refreshing the
		// texts.
		if (listLIC.Count <= 0)
		{
			Rect rectView = Supporter.GetClipplingRect(scrollList);

			for (int i = 0; i < scrollList.sceneItems.Length; i++)
			{
				UIListItemContainer LIC = scrollList.sceneItems[i].GetComponent<UIListItemContainer>();
				// Data keeps the scene position, which Click_ScrollListItem casts back to the slot
				// index.
				LIC.Data = i;

				LIC_WalletGold lic = LIC.GetComponent<LIC_WalletGold>();
				if (lic != null)
				{
					lic.Init(rectView);
					listLIC.Add(lic);
				}
			}

			scrollList.repositionOnEnable = false;
			scrollList.Start();
		}

		// The slot passed is the position in listLIC, so it matches Data only when every scene
		// item carries LIC_WalletGold.
		for (int i = 0; i < listLIC.Count; i++)
		{
			listLIC[i].Renew(GetQuantityOrigin(i), GetQuantitySale(i), GetPrice(i));
		}

		if (OnReserveShowFirst)
		{
			OnReserveShowFirst = false;
			scrollList.ScrollPosition = 0f;
		}
	}

	private void Click_ScrollListItem()
	{
		UIListItemContainer LIC = scrollList.LastClickedControl.transform.parent.GetComponent<UIListItemContainer>();
		int index = (int)LIC.Data;

		Click_BtnSlot(index);
	}

	private void Click_BtnSlot(int SlotIndex)
	{
		SelectedItemIndex.set(SlotIndex);
		int price = GetPrice(SlotIndex);

		if (Mng_PopupInLobby.instance.IsEnoughWallet(WalletType.Ruby, price) == true)
		{
			Mng_MessageBox.instance.Purchase(WalletType.Ruby, price, base.gameObject, "Purchase");
		}
	}

	private void Purchase()
	{
		// The balance is checked again at confirm time rather than relying on the check made at
		// click time.
		if (SelectedItemIndex.get() >= 0)
		{
			int price = GetPrice(SelectedItemIndex.get());
			if (Mng_PopupInLobby.instance.IsEnoughWallet(WalletType.Ruby, price) == true)
			{
				int resultQuantity = GetQuantitySale(SelectedItemIndex.get());

				GameData.ModifyWallet(WalletType.Ruby, -price);
				GameData.GetReward(GiftType.Gold, resultQuantity);
				GameData.SaveGameData();

				Manager_Analytics.CustomEvent("Purchase_Gold", new TrackData("Type", SelectedItemIndex.get()));

				if (GameServerManager.Instance != null)
				{
					GameServerManager.Instance.Log("Log_Purchase_Gold",
					new PostDataSet("Type", SelectedItemIndex.get()));
				}

				Mng_Audios.instance.PlayOneShotAudioInMain(AudioEffectInMain.Gold);

				if (Mng_MainUI.instance != null)
				{
					Mng_MainUI.instance.RenewWallet();
				}
			}
		}

		SelectedItemIndex.set(-1);
	}

	private int GetQuantitySale(int SlotIndex)
	{
		int retVal = 0;

		// Slots outside 0 to 5 fall through to 0, so their price, amount and original amount are
		// all 0.
		switch (SlotIndex)
		{
			case 0: retVal = 5000; break;
			case 1: retVal = 12000; break;
			case 2: retVal = 30000; break;
			case 3: retVal = 50000; break;
			case 4: retVal = 95000; break;
			case 5: retVal = 220000; break;
		}

		return retVal;
	}

	private int GetPrice(int SlotIndex)
	{
		int retVal = 0;

		switch (SlotIndex)
		{
			case 0: retVal = 100; break;
			case 1: retVal = 220; break;
			case 2: retVal = 500; break;
			case 3: retVal = 800; break;
			case 4: retVal = 1400; break;
			case 5: retVal = 3000; break;
		}

		return retVal;
	}

	private int GetQuantityOrigin(int SlotIndex)
	{
		// The base rate is slot 0's gold per ruby: 5000 / 100 = 50, so slot 5 lists 3000 * 50 =
		// 150000 against 220000 sold, and slot 1 lists 11000 against 12000.
		float UnitPrice = (float)GetQuantitySale(0) / GetPrice(0);
		int QuantityOrigin = Mathf.CeilToInt(GetPrice(SlotIndex) * UnitPrice);

		return QuantityOrigin;
	}
}
