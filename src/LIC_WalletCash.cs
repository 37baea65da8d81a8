/*
 * Fills one cash shop slot with the original and sale quantities, the store's localized price, an
 * optional event bonus panel and a bonus-rate label. When the event bonus rate is positive, the
 * bonus is computed from the sale quantity and added to the displayed sale total. The max-coin
 * marker is shown only while the IAP data's total count is zero or less.
 */
using UnityEngine;

public class LIC_WalletCash : MonoBehaviour
{
	public UnityText UT_QuantityOrigin;
	public UnityText UT_QuantitySale;
	public UnityText UT_Price;
	public GameObject UI_Event;
	public UnityText UT_TitleEvent;
	public UnityText UT_EventBonusRate;
	public UnityText UT_EventBonusQuantity;
	public UnityText UT_BonusRate;
	public GameObject UI_AddMaxCoin;

	public void Init(Rect ClipplingRect)
	{
		Supporter.SetAllChildTextToClipping(this.transform, ClipplingRect);
	}

	public void Renew(int SlotIndex, int QuantityOrigin, int QuantitySale, string LocalizedPrice, float EventCashBonusRate)
	{
        if (UT_QuantityOrigin != null)
        {
            UT_QuantityOrigin.gameObject.SetActive(true);
            UT_QuantityOrigin.Text = QuantityOrigin.ToString("N0");
        }

		if(UT_Price != null)
		{
			UT_Price.Text = LocalizedPrice;
		}

		float TmpEventBonusQuantity = 0.0f;

		// Without an event, slot 0 hides its original-quantity text, and the event panel is
		// hidden.
		if(EventCashBonusRate <= 0.0f)
		{
			if(SlotIndex == 0)
			{
				UT_QuantityOrigin.gameObject.SetActive(false);
			}

            if (UT_QuantitySale != null)
            {
                UT_QuantitySale.Text = QuantitySale.ToString("N0");
            }
				
			UI_Event.SetActive(false);
		}
		else
		{
			UI_Event.SetActive(true);

			UT_TitleEvent.Text = Localization.instance.Get("Title_Event");
			// A rate of 0.15 is shown as "+15%".
			UT_EventBonusRate.Text = Mng_Text.CombineString(new string[]{"+"
				, (EventCashBonusRate * 100.0f).ToString("N0")
				, "%"});
			// The bonus is truncated to a whole number. A sale of 1000 at 0.15 gives 150 and a
			// sale text of "1,150", while a sale of 100 at 0.333 gives 33.
			TmpEventBonusQuantity = (int)(((float)QuantitySale) * EventCashBonusRate);
			UT_EventBonusQuantity.Text = Mng_Text.CombineString(new string[]{"+", TmpEventBonusQuantity.ToString("N0")});

			if(UT_QuantitySale != null)
			{
				UT_QuantitySale.Text = (QuantitySale + TmpEventBonusQuantity).ToString("N0");
			}
		}

        if (UT_BonusRate != null)
        {
            // This label compares the sale quantity to the original quantity without the event
            // bonus, so 1200 over 1000 gives "+20%".
            float TmpRate = ((float)QuantitySale)/((float)QuantityOrigin) - 1.0f;
            UT_BonusRate.Text = Mng_Text.CombineString(new string[] { "+" , (TmpRate * 100f).ToString("N0"), "%" });
        }

		if(GameData.iapdata.GetTotalCount() <= 0)
		{
			UI_AddMaxCoin.SetActive(true);
		}
		else
		{
			UI_AddMaxCoin.SetActive(false);
		}
    }
}
