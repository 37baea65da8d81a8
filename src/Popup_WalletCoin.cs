/*
 * Sells coins for gold, where CoinType 0 means regular coins and 1 means league coins.
 * ReserveShowFirst sets the type and a scroll reset before showing. ShowListener switches the main
 * UI's coin display to that type, and HideListener switches it back to 0. A slot tap checks gold
 * and opens a confirmation that is given this GameObject and the method name "Purchase". Purchase
 * checks gold again, deducts it, grants the coins, saves, logs to analytics and the game server,
 * and refreshes the main UI wallet.
 */
using System.Collections.Generic;

using UnityEngine;

public class Popup_WalletCoin : Popup_Parent
{
	public UIScrollList scrollList;

	private bool OnReserveShowFirst = false;
	/// <summary>
	/// Slot chosen on tap; -1 means none, and Purchase does nothing then.
	/// </summary>
	SInt SelectedItemIndex;
	/// <summary>
	/// 0 for regular coins, 1 for league coins; it picks the sound, gift type and log names.
	/// </summary>
	SInt CoinType;

	List<LIC_WalletCoin> listLIC = new List<LIC_WalletCoin>();






	protected override void ShowListener()
	{
		Mng_MainUI.instance.ChangeCoinType(CoinType.get());
		RenewAll();
	}

	protected override void HideListener()
	{
		Mng_MainUI.instance.ChangeCoinType(0);

		SelectedItemIndex.set(-1);
	}



	public void ReserveShowFirst(int TmpCoinType)
	{
		OnReserveShowFirst = true;
		CoinType.set(TmpCoinType);
	}

	public void RenewAll()
	{
		Manager_BackGround.instance.ShowBackGroundWithLight(Vector3.zero, 1f, BackGroundLayer.Main);

		if (listLIC.Count <= 0)
		{
			Rect rect = Supporter.GetClipplingRect(scrollList);
			for (int i = 0; i<scrollList.sceneItems.Length; i++)
			{
				UIListItemContainer uilic = scrollList.sceneItems[i].GetComponent<UIListItemContainer>();
				uilic.Data = i;

				LIC_WalletCoin LIC = uilic.GetComponent<LIC_WalletCoin>();
				if (LIC != null)
				{
					LIC.Init(rect);
					listLIC.Add(LIC);
				}
			}

			scrollList.repositionOnEnable = false;
			scrollList.Start();
		}

		for (int i=0; i<listLIC.Count; i++)
		{
			listLIC[i].Renew(GetQuantityOrigin(i), GetQuantitySale(i), GetPrice(i), CoinType.get());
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
		int Price = GetPrice(SlotIndex);
		// The confirmation opens only when IsEnoughWallet returns true for the slot's gold price.
		if (Mng_PopupInLobby.instance.IsEnoughWallet(WalletType.Gold, Price))
		{
			Mng_MessageBox.instance.Purchase(WalletType.Gold, Price, gameObject, "Purchase", -1);
		}
	}

	private void Purchase()
	{
		if (SelectedItemIndex.get() >= 0)
		{
			int Price = GetPrice(SelectedItemIndex.get());
			// Gold is checked again when Purchase runs, not only when the slot was tapped.
			if (Mng_PopupInLobby.instance.IsEnoughWallet(WalletType.Gold, Price))
			{
				if (CoinType.get() == 0)
				{
					Mng_Audios.instance.PlayOneShotAudioInMain(AudioEffectInMain.Coin, true);
				}
				else
				{
					Mng_Audios.instance.PlayOneShotAudioInMain(AudioEffectInMain.CoinLeague, true);
				}

				int GetCount = GetQuantitySale(SelectedItemIndex.get());

                GiftType TmpGiftType = GiftType.Coin;
                string Analytics_Const = string.Empty;
                string GameServerLog_Const = string.Empty;
				// Any type other than 0 or 1 keeps GiftType.Coin with empty analytics and log
				// names.
				switch (CoinType.get())
				{
					case 0:
						TmpGiftType = GiftType.Coin;
						Analytics_Const = "Coin";
                        GameServerLog_Const = "Log_Purchase_Coin";
						break;

					case 1:
                        TmpGiftType = GiftType.CoinLeague;
						Analytics_Const = "CoinLeague";
                        GameServerLog_Const = "Log_Purchase_CoinLeague";
						break;
				}

				// Gold is deducted before the coins are granted, and both happen before the save.
				GameData.ModifyWallet(WalletType.Gold, -Price, false);
                GameData.GetReward(TmpGiftType, GetCount, true);
				GameData.SaveGameData();

				Manager_Analytics.CustomEvent("Purchase_" + Analytics_Const, new TrackData("Type", SelectedItemIndex.get()));

				if (GameServerManager.Instance != null)
				{
                    GameServerManager.Instance.Log(GameServerLog_Const, new PostDataSet("Type", SelectedItemIndex.get()));
				}

				if (Mng_MainUI.instance != null)
				{
					Mng_MainUI.instance.RenewWallet();
				}
			}
		}

		SelectedItemIndex.set(-1);
	}

	



	/// <summary>
	/// Gold price per slot 0 to 5; any other slot gets 0.
	/// </summary>
	private int GetPrice(int SlotIndex)
	{
		int Price = 0;
		switch (SlotIndex)
		{
			case 0:
				Price = 10;
				break;

			case 1:
				Price = 22;
				break;

			case 2:
				Price = 50;
				break;

			case 3:
				Price = 80;
				break;

			case 4:
				Price = 140;
				break;

			case 5:
				Price = 300;
				break;
		}
		return Price;
	}

	/// <summary>
	/// Coins received per slot 0 to 5; any other slot gets 0.
	/// </summary>
	private int GetQuantitySale(int SlotIndex)
	{
		int Quantity = 0;
		switch (SlotIndex)
		{
			case 0:
				Quantity = 5;
				break;

			case 1:
				Quantity = 12;
				break;

			case 2:
				Quantity = 30;
				break;

			case 3:
				Quantity = 50;
				break;

			case 4:
				Quantity = 90;
				break;

			case 5:
				Quantity = 210;
				break;
		}
		return Quantity;
	}

	private int GetQuantityOrigin(int SlotIndex)
	{
		// Slot 0 gives 5 coins per 10 gold, so the rate is 0.5; slot 5 at 300 gold shows an
		// original 150 against the 210 sold, and slot 1 at 22 shows 11 against 12.
		float DiffPerGold = (((float)GetQuantitySale(0)) / GetPrice(0));
		int QuantityOrigin = Mathf.CeilToInt(GetPrice(SlotIndex) * DiffPerGold);

		return QuantityOrigin;
	}
}
