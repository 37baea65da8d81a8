/*
 * Fills one wallet row. Renew writes the quantity and price labels, picks the item icon frame, and
 * shows or hides the price icon by item type.
 */
using UnityEngine;

public class WalletSlot : MonoBehaviour
{
    public PackedSprite PS_IconOfItem;
    public SpriteText Lbl_ItemQuantity;
    public GameObject PS_IconOfPrice;
    public SpriteText Lbl_Price;

    public void Renew(int ItemType, string Quantity, string Price)
    {
        Lbl_ItemQuantity.Text = Quantity;
        Lbl_Price.Text = Price;

        // When PS_IconOfPrice is unset, both the item icon frame and the price-icon toggle are
        // skipped, and only the labels change.
        if (PS_IconOfPrice != null)
        {
            if (ItemType < PS_IconOfItem.animations.Length)
            {
                PS_IconOfItem.PlayAnim(ItemType);
            }


            // Item types not listed leave the price icon in its previous state.
            switch (ItemType)
            {
                case (int)ShopItemType.Coin_Normal:
                    PS_IconOfPrice.SetActive(true);
                    break;
                case (int)ShopItemType.Ticket:
                    PS_IconOfPrice.SetActive(false);
                    break;
                case (int)ShopItemType.Coin_High:
                    PS_IconOfPrice.SetActive(true);
                    break;
                case (int)ShopItemType.Diamond:
                    PS_IconOfPrice.SetActive(false);
                    break;
            }
        }
    }
}
