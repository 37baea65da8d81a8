/*
 * Shows the free-cash list, whose only active slot opens the TapJoy offerwall. The first render
 * assigns each scene item its index and clips its child texts to the list's clipping rect.
 * Offerwall rewards are checked on every show and whenever the application regains focus.
 */
using UnityEngine;

public class Popup_WalletFreeCash : Popup_Parent
{
	public UIScrollList scrollList;

	private bool OnReserveShowFirst = false;
	/// <summary>
	/// Guards the one-time binding; this popup has no LIC list to test for emptiness.
	/// </summary>
	private bool OnInit = false;






	protected override void ShowListener()
	{
		Manager_Billing.Instance.CheckOfferwallReward();
		RenewAll();
	}

	protected override void HideListener()
	{

	}



	public void ReserveShowFirst()
	{
		OnReserveShowFirst = true;
	}

	public void RenewAll()
	{
		Manager_BackGround.instance.ShowBackGroundWithLight(Vector3.zero, 1f, BackGroundLayer.Main);

		if (OnInit == false)
		{
			OnInit = true;
			Rect rect = Supporter.GetClipplingRect(scrollList);
			for (int i = 0; i < scrollList.sceneItems.Length; i++)
			{
				UIListItemContainer uilic = scrollList.sceneItems[i].GetComponent<UIListItemContainer>();
				uilic.Data = i;

				Supporter.SetAllChildTextToClipping(uilic.transform, rect);
			}

			scrollList.repositionOnEnable = false;
			scrollList.Start();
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
		// Only slot 0 has an action, and only when the TapJoy manager exists.
		switch (SlotIndex)
		{
			case 0:
				if (Manager_TapJoy.instance != null)
				{
					Manager_TapJoy.instance.ShowOfferWall();
				}
				break;
		}
	}

	void OnApplicationFocus(bool focusStatus)
	{
		// Unity calls this when focus changes; rewards are checked only when focus is gained.
		if (focusStatus)
		{
			Manager_Billing.Instance.CheckOfferwallReward();
		}
	}
}
