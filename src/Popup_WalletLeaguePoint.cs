/*
 * Sells league point packs for rubies with the same flow as the gold popup but its own amounts.
 * RenewAll binds the scroll items to slot indexes once and refreshes each slot from the price and
 * amount tables. A click stores the slot and opens a ruby confirmation whose callback name is
 * Purchase. Purchase re-checks the balance, charges rubies, grants league points, saves, logs and
 * refreshes the lobby's league stage map, then clears the selection.
 */
using UnityEngine;
using System.Collections.Generic;

public class Popup_WalletLeaguePoint : Popup_Parent
{
	public UIScrollList scrollList;

	private bool OnReserveShowFirst = false;
	private SInt SelectedItemIndex;
	private List<LIC_WalletLeaguePoint> listLIC = new List<LIC_WalletLeaguePoint>();

	protected override void ShowListener()
	{
		RenewAll();
	}

	protected override void HideListener()
	{
		// Hiding drops any pending selection, so a later Purchase call finds -1 and grants
		// nothing.
		SelectedItemIndex.set(-1);
	}

	public void ReserveShowFirst()
	{
		OnReserveShowFirst = true;
	}

	public void RenewAll()
	{
		Manager_BackGround.instance.ShowBackGroundWithLight(Vector3.zero, 1f, BackGroundLayer.Main);

		if (listLIC.Count <= 0)
		{
			Rect rectView = Supporter.GetClipplingRect(scrollList);

			for (int i = 0; i < scrollList.sceneItems.Length; i++)
			{
				UIListItemContainer LIC = scrollList.sceneItems[i].GetComponent<UIListItemContainer>();
				LIC.Data = i;

				LIC_WalletLeaguePoint lic = LIC.GetComponent<LIC_WalletLeaguePoint>();
				if (lic != null)
				{
					lic.Init(rectView);
					listLIC.Add(lic);
				}
			}

			scrollList.repositionOnEnable = false;
			scrollList.Start();
		}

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

		// With too few rubies no confirmation opens, and the slot stays selected until the next
		// hide or Purchase.
		if (Mng_PopupInLobby.instance.IsEnoughWallet(WalletType.Ruby, price) == true)
		{
			Mng_MessageBox.instance.Purchase(WalletType.Ruby, price, base.gameObject, "Purchase");
		}
	}

	private void Purchase()
	{
		if (SelectedItemIndex.get() >= 0)
		{
			int price = GetPrice(SelectedItemIndex.get());
			if (Mng_PopupInLobby.instance.IsEnoughWallet(WalletType.Ruby, price) == true)
			{
				// The cash sound plays only after the balance check passes, before the wallet is
				// changed.
				Mng_Audios.instance.PlayOneShotAudioInMain(AudioEffectInMain.Cash);

				int resultQuantity = GetQuantitySale(SelectedItemIndex.get());

				GameData.ModifyWallet(WalletType.Ruby, -price);
				GameData.GetReward(GiftType.LeaguePoint, resultQuantity);
				GameData.SaveGameData();

				Manager_Analytics.CustomEvent("Purchase_LeaguePoint", new TrackData("Type", SelectedItemIndex.get()));

				if (GameServerManager.Instance != null)
				{
					GameServerManager.Instance.Log("Log_Purchase_LeaguePoint",
					new PostDataSet("Type", SelectedItemIndex.get()));
				}

				// Refreshes the league point count shown on the league stage map popup.
				if (Mng_PopupInLobby.instance != null)
				{
					Mng_PopupInLobby.instance.popupLeagueStageMap.RenewLeaguePoint();
				}
			}
		}

		SelectedItemIndex.set(-1);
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

	private int GetQuantitySale(int SlotIndex)
	{
		int retVal = 0;

		// Indexes outside 0 to 5 return 0, just as GetPrice does.
		switch (SlotIndex)
		{
			case 0: retVal = 500; break;
			case 1: retVal = 1200; break;
			case 2: retVal = 3000; break;
			case 3: retVal = 5000; break;
			case 4: retVal = 9000; break;
			case 5: retVal = 21000; break;
		}

		return retVal;
	}

	private int GetQuantityOrigin(int SlotIndex)
	{
		// The base rate is slot 0's points per ruby: 500 / 100 = 5, so slot 5 lists 3000 * 5 =
		// 15000 against 21000 sold, and slot 1 lists 1100 against 1200.
		float UnitPrice = (float)GetQuantitySale(0) / GetPrice(0);
		int QuantityOrigin = Mathf.CeilToInt(GetPrice(SlotIndex) * UnitPrice);

		return QuantityOrigin;
	}
}
