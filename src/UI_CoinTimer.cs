/*
 * Shows a coin gauge with a time text. ChangeCoinType swaps the coin and plus-button sprites to
 * the animation matching the type.
 */
using UnityEngine;

public class UI_CoinTimer : MonoBehaviour
{
    public PackedSprite PS_Coin;
    public PackedSprite PS_Btn_Plus;
    public UnityText UT_Time;

    public PackedSprite[] PS_Gauges;

    private int CoinType;

    public void ChangeCoinType(int TmpCoinType)
    {
        this.CoinType = TmpCoinType;
        this.PS_Coin.PlayAnim(this.CoinType);
        this.PS_Btn_Plus.PlayAnim(this.CoinType);
    }

    /// <summary>
    /// Slots below MaxCoin are shown and the rest hidden. Among the shown slots, those below
    /// CurCoin play 1 for coin type 0 or 2 otherwise, and the others play 0. For example, with
    /// CurCoin 2, MaxCoin 4 and five slots, slots 0–1 are filled, 2–3 empty and 4 hidden. The
    /// CoinType parameter is used here, not the stored field.
    /// </summary>
    public void Renew(int CurCoin, int MaxCoin, string strTime, int CoinType)
    {
        for (int i = 0; i < this.PS_Gauges.Length; i++)
        {
            if (i < MaxCoin)
            {
                // 활성화
                PS_Gauges[i].gameObject.SetActive(true);

                if (i < CurCoin)
                {
                    if (CoinType == 0)
                    {
                        PS_Gauges[i].PlayAnim(1);
                    }
                    else
                    {
                        PS_Gauges[i].PlayAnim(2);
                    }
                }
                else
                {
                    PS_Gauges[i].PlayAnim(0);
                }
            }
            else
            {
                // 비활성화
                PS_Gauges[i].gameObject.SetActive(false);
            }
        }
        this.UT_Time.Text = strTime;
    }
}
