/*
 * Sets up the wallet popup: the event-cash banner appears only when the cash bonus rate is
 * positive, and the ad panel is hidden on the OneStore market. The ad button plays a cash reward
 * video only when billing reports that a video can be watched and one is available.
 */
using UnityEngine;

public class Popup_Wallet : Popup_Parent
{
	public GameObject UI_EventCash;
	public GameObject UI_AD;


	protected override void ShowListener()
	{
		RenewAll();
	}

	protected override void HideListener()
	{

	}
	
	private void RenewAll()
	{
		Manager_BackGround.instance.ShowBackGroundWithLight(Vector3.zero, 1f, BackGroundLayer.Main);

		UI_EventCash.SetActive(false);
		if (GameData.game.CashBonusRate.get() > 0)
		{
			UI_EventCash.SetActive(true);
		}

		if (UI_AD != null)
		{
			if (AManager.instance.marketType != MarketType.OneStore)
			{
				UI_AD.SetActive(true);
			}
			else
			{
				UI_AD.SetActive(false);
			}
		}
	}

	private void Click_BtnAD()
	{
		// If either check fails, the click does nothing.
		if (Manager_Billing.Instance.CanWatchVideoAD(ADRewardType.Cash) &&
			Manager_Billing.Instance.IsThereAvailableVideo(ADRewardType.Cash, true))
		{
			Manager_Billing.Instance.ShowVideo(ADRewardType.Cash);
		}
	}
}
