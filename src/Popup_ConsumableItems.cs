/*
 * Lobby popup for three consumable items, sold in packs of 3 at a fixed price of 7. It also shows
 * owned counts, and during the PurchaseItems tutorial it points arrows and dialogue at the heal
 * button or the back button. A click stores the item index, checks wallet slot 0 and opens a
 * purchase box whose callback is PurchaseItem on this object. That callback charges, grants 3 of
 * the item, saves and refreshes the counts. Showing refreshes everything; hiding only updates the
 * in-play controller.
 */
using UnityEngine;

public class Popup_ConsumableItems : Popup_Parent
{
	public UnityText[] UT_ItemName;
	public UI_Price[] UI_Price_ItemPrice;
	public UnityText[] UT_ItemCount;

	public UIButton Btn_ItemHeal;

	/// <summary>
	/// Holds the clicked index for PurchaseItem, which the purchase box calls by name without
	/// arguments.
	/// </summary>
	private SInt SelectedItemType;

	protected override void ShowListener()
	{
		RenewAll();
	}

	protected override void HideListener()
	{
		RenewUIInPlay();
	}

	public void RenewAll()
	{
		RenewPurchaseItems();
		RenewWalletItems();
		

		// Step 2 points at the heal button and sets FreePassCash, but only when no touch arrow
		// exists yet; step 6 points at the back button.
		if (Manager_Tutorial_Main.instance.CheckTutorial(TutorialType.PurchaseItems, 2))
		{
			// 체험단원이 냉찜질 준비 할 수 있는 튜토리얼 처리
			if (Mng_MessageBox.instance.IsThereAnyTutoArrowForTouch() == false)
			{
				TutoArrowForTouch TmpTutoArrowForTouch = Mng_MessageBox.instance.GetTutoArrowForTouch();
				if (TmpTutoArrowForTouch != null)
				{
					Mng_PopupInLobby.instance.FreePassCash.set(true);

					ArrowData TmpArrowData = new ArrowData(this.Btn_ItemHeal.transform.position, 0f, Btn_ItemHeal, null);
					TmpTutoArrowForTouch.AddArrowData(TmpArrowData);
					TmpTutoArrowForTouch.Show();

					DialogueInPlay TmpDialogueInPlay = Manager_Tutorial_Main.instance.GetDialogueInPlay(false);
					TmpDialogueInPlay.AddDialogue(new DialogueContent(DialogueCharacter.TeamLeader, Localization.instance.Get("Tuto_PurchaseItems2"), new Vector2(0.3f, 0.175f), true, true));
					TmpDialogueInPlay.Show();
				}
			}
		}
		else if (Manager_Tutorial_Main.instance.CheckTutorial(TutorialType.PurchaseItems, 6))
		{
			// 체험단원이 냉찜질 준비 할 수 있는 튜토리얼 처리
			TutoArrowForTouch TmpTutoArrowForTouch = Mng_MessageBox.instance.GetTutoArrowForTouch();
			if (TmpTutoArrowForTouch != null)
			{
				ArrowData TmpArrowData = new ArrowData(Mng_MainUI.instance.Btn_Back.transform.position, 135f, Mng_MainUI.instance.Btn_Back, null);
				TmpTutoArrowForTouch.AddArrowData(TmpArrowData);
				TmpTutoArrowForTouch.Show();

				DialogueInPlay TmpDialogueInPlay = Manager_Tutorial_Main.instance.GetDialogueInPlay(false);
				TmpDialogueInPlay.AddDialogue(new DialogueContent(DialogueCharacter.TeamLeader, Localization.instance.Get("Tuto_PurchaseItems3"), new Vector2(0.5f, 0.55f), true, true));
				TmpDialogueInPlay.Show();
			}
		}
	}

	private void RenewPurchaseItems()
	{
		// Loops over the price array and indexes the name array with the same i, so UT_ItemName
		// needs at least as many entries. At i = 1 it reads the key ConsumableItemName1 and shows
		// "<name> x3".
		for (int i = 0; i < UI_Price_ItemPrice.Length; ++i)
		{
			string TmpString = "ConsumableItemName" + i;
			UT_ItemName[i].Text = Localization.instance.Get(TmpString) + " x" + 3;
			int TmpPrice = 7;
			UI_Price_ItemPrice[i].Text = TmpPrice.ToString("N0");
		}
	}

	public void RenewWalletItems()
	{
		string NeedString = string.Empty;
		NeedString = "-";
		// A positive count shows as "x" plus the count, so 5 gives "<UnitCount> x5"; zero or less
		// shows "-".
		if (GameData.user.Item0.get() > 0)
			NeedString = "x" + GameData.user.Item0.get();
		UT_ItemCount[0].Text = Localization.instance.Get("UnitCount") + " " + NeedString;

		NeedString = "-";
		if (GameData.user.Item1.get() > 0)
			NeedString = "x" + GameData.user.Item1.get();
		UT_ItemCount[1].Text = Localization.instance.Get("UnitCount") + " " + NeedString;

		NeedString = "-";
		if (GameData.user.Item2.get() > 0)
			NeedString = "x" + GameData.user.Item2.get();
		UT_ItemCount[2].Text = Localization.instance.Get("UnitCount") + " " + NeedString;

		RenewUIInPlay();
	}

	private void Click_BtnItem0()
	{
		Click_BtnItem(0);
	}

	private void Click_BtnItem1()
	{
		Click_BtnItem(1);
	}

	private void Click_BtnItem2()
	{
		Click_BtnItem(2);
	}

	private void Click_BtnItem(int ItemType)
	{
		this.SelectedItemType.set(ItemType);

		int Need = 7;
		// The box receives 0 gold and 7 cash; when the check fails, no box is opened here.
		if (Mng_PopupInLobby.instance.IsEnoughWallet(0, Need))
		{
			Mng_MessageBox.instance.Purchase(0, Need, this.gameObject, "PurchaseItem", -1);
		}
	}

	private void PurchaseItem()
	{
		int Need = 7;
		// Step 4 of the tutorial makes the purchase free; FreePassCash is reset whether or not the
		// tutorial is active.
		if (Manager_Tutorial_Main.instance.CheckTutorial(TutorialType.PurchaseItems, 4))
		{
			Need = 0;
		}
		Mng_PopupInLobby.instance.FreePassCash.set(false);

		if (Need > 0)
		{
			GameData.ModifyWallet(0, -Need, true);
		}

		if (GameData.tutorial.PurchaseItems.get() <= 0)
		{
			GameData.tutorial.ClearTutorial(TutorialType.PurchaseItems);
		}

		GiftType GiftType = GiftType.Item0;
		// Indices outside 0 to 2 keep the default Item0.
		switch (this.SelectedItemType.get())
		{
			case 0:
				GiftType = GiftType.Item0;
				break;
			case 1:
				GiftType = GiftType.Item1;
				break;
			case 2:
				GiftType = GiftType.Item2;
				break;
		}

		// Grants 3 of the item, matching the x3 in the name label.
		GameData.GetReward(GiftType, 3, true);

		GameData.SaveGameData();
		RenewWalletItems();
	}

	private void RenewUIInPlay()
	{
		if (Mng_Controller.instance != null)
			Mng_Controller.instance.RenewItemCount();
	}

}
