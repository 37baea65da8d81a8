/*
 * Fills one league-point shop slot with the original and sale quantities, the price and the bonus
 * rate. Any unassigned label is skipped.
 */
using UnityEngine;

public class LIC_WalletLeaguePoint : MonoBehaviour 
{
    public UnityText UT_QuantityOrigin;
    public UnityText UT_QuantitySale;
    public UI_Price UI_Price;
	public UnityText UT_BonusRate;

	public void Init(Rect ClipplingRect)
	{
		Supporter.SetAllChildTextToClipping(this.transform, ClipplingRect);
	}

    public void Renew(int QuantityOrigin, int QuantitySale, int Price)
    {
        if (UT_QuantityOrigin != null)
        {
            UT_QuantityOrigin.Text = QuantityOrigin.ToString("N0");
        }

        if (UT_QuantitySale != null)
        {
            UT_QuantitySale.Text = QuantitySale.ToString("N0");
        }

        if (UI_Price != null)
        {
            UI_Price.Text = Price.ToString("N0");
        }

        if (UT_BonusRate != null)
        {
            // A sale of 75 over an original of 50 gives 0.5, shown as "+50%". The percentage is
            // rounded to a whole number by "N0".
            float TmpRate = ((float)QuantitySale) / ((float)QuantityOrigin) - 1.0f;
            UT_BonusRate.Text = Mng_Text.CombineString(new string[] { "+" , (TmpRate * 100f).ToString("N0"), "%" });
        }
    }
}
