/*
 * Shows the recommended paid offers, a monthly VIP pack, a consumable set and an item set, as
 * items in one scroll list. RenewAll asks GameData.CheckWalletRecommand to refresh the offer
 * flags, clears the list and re-adds only the offers whose flags are on, filling their texts,
 * prices and item images. FixedUpdate calls RenewTimer about once a second to redraw the
 * countdowns. RenewTimer rebuilds through RenewAll when a shown offer has ended or been switched
 * off. Clicks are checked against the same flags before the slot is handed to the message box.
 */
using UnityEngine;

public class Popup_WalletRecommand : Popup_Parent
{
	public UIScrollList scrollList;

	/// <summary>
	/// Data on these containers holds the slot read by Click_BtnSlot: 0 for the first VIP pack, 2
	/// for the consumable set and 3 for the item set.
	/// </summary>
	public UIListItemContainer LIC_MonthVIP0;
	public UIListItemContainer LIC_MonthVIP1;
	public UIListItemContainer LIC_ConsumableSet;
	public UIListItemContainer LIC_ItemSet;

	public UnityText UT_MonthVIP0_SaleRate;
	public UnityText UT_MonthVIP0_Count;
	public UnityText UT_MonthVIP0_TotalCount;
	public UnityText UT_MonthVIP0_Price;
	public UnityText UT_MonthVIP0_Timer;

	public UnityText UT_MonthVIP1_SaleRate;
	public UnityText UT_MonthVIP1_Count;
	public UnityText UT_MonthVIP1_TotalCount;
	public UnityText UT_MonthVIP1_Price;
	public UnityText UT_MonthVIP1_Timer;

	public UnityText UT_ConsumableSet_SaleRate;
	public UnityText UT_ConsumableSet_Timer;
	public UnityText UT_ConsumableSet_Price;

	public UnityText[] UT_ConsumableSet_Count;

	public UnityText UT_ItemSet_Name;
	public UnityText UT_ItemSet_SaleRate;
	public UnityText UT_ItemSet_Timer;
	public UnityText UT_ItemSet_Price;

	public UnityText UT_WeaponName;
	public PackedSprite PS_WeaponClass;
	public UnityText UT_WeaponClass;
	public PackedSprite PS_ImageWeapon;

	public UnityText UT_ArmorName;
	public PackedSprite PS_ImageArmor;
	public PackedSprite PS_ArmorClass;
	public UnityText UT_ArmorClass;

	private bool OnReserveShowFirst = false;

	/// <summary>
	/// Seconds since the last timer redraw; RenewTimer resets it to 0.
	/// </summary>
	private float DeltaTime = 0f;

	protected override void ShowListener()
	{
		DeltaTime = 0f;

		Manager_NewIcon.HideNew(NewIconType.RecommandItem);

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

		GameData.CheckWalletRecommand();

		scrollList.ClearList(false);
		// The list is rebuilt here whenever it is empty after ClearList.
		if (scrollList.Count <= 0)
		{
			Rect rectView = Supporter.GetClipplingRect(scrollList);
			
			LIC_MonthVIP0.Data = 0;
			UT_MonthVIP0_SaleRate.Text = "+" + 400f.ToString("N0") + "%";
			string CountString = Localization.instance.Get("MonthVIP_Count_Now") + " : x" + 50.ToString("N0") + "\n";
			CountString += string.Format(Localization.instance.Get("MonthVIP_Count_EveryDay"), 15.ToString("N0"));
			UT_MonthVIP0_Count.Text = CountString;
			// The total is the immediate 50 plus 15 a day over 30 days: 50 + 450 = 500.
			int TotalCount = 50 + 15 * 30;
			UT_MonthVIP0_TotalCount.Text = "+" + TotalCount.ToString("N0");

			UT_MonthVIP0_Price.Text = Manager_Billing.Instance.GetLocalizedPrice(7);

			LIC_MonthVIP0.gameObject.SetActive(true);
			scrollList.AddItem(LIC_MonthVIP0.gameObject);

			// The end date is shown only while this VIP pack is active; it is stored as yyyyMMdd
			// and shown as yyyy-MM-dd.
			if (GameData.iapdata.MonthVIP0_On.get() <= 0)
			{
				UT_MonthVIP0_Timer.gameObject.SetActive(false);
			}
			else
			{
				System.DateTime datetime = System.DateTime.ParseExact(GameData.iapdata.MonthVIP0_EndTime.get(), "yyyyMMdd", null);
				UT_MonthVIP0_Timer.Text = datetime.ToString("yyyy-MM-dd");
				UT_MonthVIP0_Timer.gameObject.SetActive(true);
			}

			// The second VIP pack is never added, so slot 1 cannot be clicked from this list.
			LIC_MonthVIP1.gameObject.SetActive(false);

			LIC_ConsumableSet.Data = 2;
			if (GameData.iapdata.ConsumableSet_On.get() > 0)
			{
				// N0 rounds the rate to a whole number, so this reads "-30%".
				UT_ConsumableSet_SaleRate.Text = "-" + 30.000002f.ToString("N0") + "%";
				for (int i = 0; i < UT_ConsumableSet_Count.Length; i++)
				{
					UT_ConsumableSet_Count[i].Text = "x" + 5.ToString();
				}

				UT_ConsumableSet_Price.Text = Manager_Billing.Instance.GetLocalizedPrice(6);

				scrollList.AddItem(LIC_ConsumableSet.gameObject);
				LIC_ConsumableSet.gameObject.SetActive(true);
			}
			else
			{
				LIC_ConsumableSet.gameObject.SetActive(false);
			}

			LIC_ItemSet.Data = 3;
			if (GameData.iapdata.ItemSet_On.get() > 0)
			{
				// For example, class 2 gives weapon and armor index 2 * 2 + 1 = 5 and billing
				// price index 2 + 9 = 11.
				int ItemSetClass = GameData.iapdata.ItemSet_Class.get();
				
				// 웨폰 클래스의 첫번째 아이템 : Class * 2 + 1
				int weaponIndex = ItemSetClass * 2 + 1;

				// 이름
				UT_ItemSet_Name.Text = Localization.instance.Get("ItemSetName" + ItemSetClass.ToString());

				UT_ItemSet_SaleRate.Text = "-" + 30.000002f.ToString("N0") + "%";

				// 가격
				UT_ItemSet_Price.Text = Manager_Billing.Instance.GetLocalizedPrice(ItemSetClass + 9);

				if (UT_WeaponName != null)
				{
					UT_WeaponName.Text = Localization.instance.Get("WeaponName" + weaponIndex.ToString());
				}
				if (PS_WeaponClass != null && UT_WeaponClass != null)
				{
					// Classes 0 to 4 show their own class frame with no text; from 5 up, frame 0
					// is shown with a multiplier, so class 6 reads "x7".
					if (ItemSetClass < 5)
					{
						PS_WeaponClass.PlayAnim(ItemSetClass);
						UT_WeaponClass.Text = string.Empty;
					}
					else
					{
						PS_WeaponClass.PlayAnim(0);
						UT_WeaponClass.Text = "x" + (ItemSetClass + 1);
					}
				}
				if (PS_ImageWeapon != null)
				{
					int imageIndex = weaponIndex;

					if (RenderingEffect.instance != null)
					{
						RenderingEffect.instance.SetImageWeapon(PS_ImageWeapon, imageIndex);
					}
				}

				// 갑옷 방패
				int armorIndex = ItemSetClass * 2 + 1;
				if (UT_ArmorName != null)
				{
					UT_ArmorName.Text = Localization.instance.Get("ArmorName" + armorIndex.ToString());
				}
				if (PS_ArmorClass != null && UT_ArmorClass != null)
				{
					if (ItemSetClass < 5)
					{
						PS_ArmorClass.PlayAnim(ItemSetClass);
						UT_ArmorClass.Text = string.Empty;
					}
					else
					{
						PS_ArmorClass.PlayAnim(0);
						UT_ArmorClass.Text = "x" + (ItemSetClass + 1);
					}
				}
				if (PS_ImageArmor != null)
				{
					int imageIndex = armorIndex;

					if (RenderingEffect.instance != null)
					{
						RenderingEffect.instance.SetImageArmor(PS_ImageArmor, imageIndex);
					}
				}

				scrollList.AddItem(LIC_ItemSet.gameObject);
				LIC_ItemSet.gameObject.SetActive(true);
			}
			else
			{
				LIC_ItemSet.gameObject.SetActive(false);
			}

			scrollList.repositionOnEnable = false;
			scrollList.Start();
		}

		if (OnReserveShowFirst)
		{
			OnReserveShowFirst = false;
			scrollList.ScrollPosition = 0f;
		}

		// Countdowns are drawn right away instead of waiting for the first FixedUpdate tick.
		RenewTimer();
	}

	private void Click_ScrollListItem()
	{
		UIListItemContainer LIC = scrollList.LastClickedControl.transform.parent.GetComponent<UIListItemContainer>();
		int index = (int)LIC.Data;

		Click_BtnSlot(index);
	}

	private void Click_BtnSlot(int SlotIndex)
	{
		// Flags are refreshed first, so a click on an offer that has just ended is judged by its
		// current state.
		GameData.CheckWalletRecommand();

		switch( SlotIndex )
		{
			case 0: 
				if( GameData.iapdata.MonthVIP0_On.get() > 0 )
				{
					Mng_MessageBox.instance.OK(Localization.instance.Get("AlreadyPurchased"));
					return;
				}
				break;

			case 1: 
				if( GameData.iapdata.MonthVIP1_On.get() > 0 )
				{
					Mng_MessageBox.instance.OK(Localization.instance.Get("AlreadyPurchased"));
					return;
				}
				break;

			case 2: 
				// Sets that are no longer on are ignored without a message, unlike owned VIP
				// packs.
				if( GameData.iapdata.ConsumableSet_On.get() <= 0 )
				{
					return;
				}
				break;
				
			case 3: 
				if( GameData.iapdata.ItemSet_On.get() <= 0 )
				{
					return;
				}
				break;
		}

		// Any slot that passes the checks, including numbers with no case above, goes to the
		// message box.
		Mng_MessageBox.instance.WalletRecommand(SlotIndex, true);
	}

	void FixedUpdate()
	{
		DeltaTime += Time.deltaTime;

		// Time.deltaTime inside FixedUpdate is the fixed step, so the timers redraw about once per
		// second of game time.
		if( DeltaTime >= 1f )
		{
			RenewTimer();
		}
	}

	public void RenewTimer()
	{
		DeltaTime = 0f;

		bool Recalc = false;
		// Only offers currently shown are checked, so a hidden offer never triggers a rebuild.
		if( LIC_ConsumableSet.gameObject.activeInHierarchy )
		{
			if( GameData.iapdata.ConsumableSet_On.get() > 0 )
			{
				// End times are stored as yyyyMMddHHmmss and compared against server time.
				System.DateTime datetime = System.DateTime.ParseExact(GameData.iapdata.ConsumableSet_EndTime.get(), "yyyyMMddHHmmss", null);
				System.TimeSpan deltaResult = datetime - GameServerManager.GetCurrentServerTime();
				
				if( deltaResult.TotalSeconds > 0f )
				{
					// Hours is the hours part of the span, 0 to 23, so whole days are not shown: 1
					// day 2 h 5 min reads "02:05:00".
					string timerResult = deltaResult.Hours.ToString("00") + ":" + deltaResult.Minutes.ToString("00") + ":"+deltaResult.Seconds.ToString("00");
					UT_ConsumableSet_Timer.Text = timerResult;
				}
				else
				{
					Recalc = true;
				}
			}
			else
			{
				Recalc = true;
			}
		}

		if( LIC_ItemSet.gameObject.activeInHierarchy )
		{
			if( GameData.iapdata.ItemSet_On.get() > 0 )
			{
				System.DateTime datetime = System.DateTime.ParseExact(GameData.iapdata.ItemSet_EndTime.get(), "yyyyMMddHHmmss", null);
				System.TimeSpan deltaResult = datetime - GameServerManager.GetCurrentServerTime();
				
				if( deltaResult.TotalSeconds > 0f )
				{
					string timerResult = deltaResult.Hours.ToString("00") + ":" + deltaResult.Minutes.ToString("00") + ":" + deltaResult.Seconds.ToString("00");
					UT_ItemSet_Timer.Text = timerResult;
				}
				else
				{
					Recalc = true;
				}
			}
			else
			{
				Recalc = true;
			}
		}

		// RenewAll rebuilds the list from the refreshed flags and then calls RenewTimer again.
		if( Recalc == true )
		{
			RenewAll();
		}
	}
}
