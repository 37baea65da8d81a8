/*
 * Shows the player's pending gifts in a scroll list and grants their rewards, either one per click
 * or all at once. Showing the popup clears the post box's new-item marker and rebuilds the list
 * from the gifts in GameData. Each row keeps its gift's code as item data, so a click can find the
 * matching gift again. Claiming a gift grants its reward through GameData, removes the gift and
 * saves.
 */
using System;
using UnityEngine;

public class Popup_PostBox : Popup_Parent {

	public UIScrollList scrollList;
	public LIC_PostBox Prefab_LIC_PostBox;
	public GameObject UI_Empty;

	//-------------------------------

	protected override void ShowListener()
	{
		Prefab_LIC_PostBox.gameObject.SetActive(false);

		Manager_NewIcon.HideNew(NewIconType.PostBox);

		RenewAll();
	}
	protected override void HideListener()
	{
	}
	void RenewAll()
	{
		Manager_BackGround.instance.ShowBackGroundWithLight(Vector3.zero, 1f, BackGroundLayer.Main);
		UI_Empty.SetActive(false);
		scrollList.ClearList(true);
		scrollList.positionItemsImmediately = true;

		Gift[] gifts = GameData.GetGifts();
		if(gifts != null && gifts.Length > 0)
		{
			Rect rectClipping = Supporter.GetClipplingRect(scrollList);
			// The prefab is active only while it is being cloned, so the copies start active; it
			// is hidden again after the loop.
			Prefab_LIC_PostBox.gameObject.SetActive(true);
			for(int i=0; i<gifts.Length; i++)
			{
				LIC_PostBox postboxItem = Instantiate(Prefab_LIC_PostBox) as LIC_PostBox;

				// EndTime must match the 14-digit pattern exactly, or ParseExact throws and the
				// rebuild stops.
				DateTime dtEndTime = DateTime.ParseExact(gifts[i].EndTime, "yyyyMMddHHmmss", null);
				TimeSpan tsRemainTime = dtEndTime - GameServerManager.GetCurrentServerTime();
				string strRemainTime = string.Empty;

				// The cast truncates toward zero. For example, 1.9 days shows 1 day, while 0.9
				// days falls to the hours branch, which uses only the Hours component.
				int RemainDays = (int)tsRemainTime.TotalDays;
				if(RemainDays >= 1)
					strRemainTime = string.Format(Localization.instance.Get("RemainTimeDays"), RemainDays.ToString());
				else
				{
					int RemainHours = tsRemainTime.Hours;
					strRemainTime = string.Format(Localization.instance.Get("RemainTimeHours"), RemainHours.ToString());
				}

				postboxItem.Renew(gifts[i].Type, gifts[i].Count, gifts[i].GiftFrom, strRemainTime, rectClipping);

				UIListItemContainer itemContainer = postboxItem.GetComponent<UIListItemContainer>();
				if(itemContainer != null)
				{
					itemContainer.MakeChild(postboxItem.gameObject);
					itemContainer.Data = gifts[i].Code;
					scrollList.AddItem(itemContainer);
				}
			}
			Prefab_LIC_PostBox.gameObject.SetActive(false);
		}
		else
		{
			UI_Empty.SetActive(true);
		}
		
		scrollList.UpdateCamera();
	}
	void Click_ScrollListItem()
	{
		// This assumes the clicked control is a direct child of its row container, as MakeChild
		// sets up during the rebuild.
		UIListItemContainer itemContainer = scrollList.LastClickedControl.transform.parent.GetComponent<UIListItemContainer>();
		if(itemContainer != null && itemContainer.Data != null)
		{
			string strHash = (string)itemContainer.Data;
			if(!string.IsNullOrEmpty(strHash))
			{
				Gift[] gifts = GameData.GetGifts();
				if(gifts != null && gifts.Length > 0)
				{
					for(int i=0; i<gifts.Length; i++)
					{
						if(string.Equals(strHash, gifts[i].Code))
						{
							scrollList.RemoveItem(itemContainer, true);
							GetReward(gifts, i, true);
							GameData.SaveGameData();
							break;
						}
					}
				}
			}
		}
	}
	void GetAllReward()
	{
		Gift[] gifts = GameData.GetGifts();
		if(gifts != null && gifts.Length > 0)
		{
			// Rewards are granted without message boxes, then the data is saved once and the list
			// is rebuilt after the loop.
			for(int i=0; i<gifts.Length; i++)
			{
				GetReward(gifts, i, false);
			}
			GameData.SaveGameData();
			RenewAll();
		}
	}
	/// <summary>
	/// Index is not range-checked, so callers must pass a position inside gifts.
	/// </summary>
	void GetReward(Gift[] gifts, int Index, bool ShowMessageBox)
	{
		if(gifts != null && gifts.Length > 0)
		{
			GameData.GetReward(gifts[Index].Type, gifts[Index].Count, ShowMessageBox);
			GameData.RemoveGift(gifts[Index].Code);
			if(ShowMessageBox)
			{
				GameData.SaveGameData();
			}
		}
	}
	void ClosePopup()
	{
		scrollList.ClearList(true);
		Mng_PopupInLobby.instance.HidePopup();
	}
}
