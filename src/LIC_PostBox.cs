/*
 * Fills one mailbox gift row. The sender code picks a localization key for the sender label. The
 * gift type picks both a sprite animation index for the icon and a localization key for the gift
 * name, and the count is appended to that name. Text clipping is applied to all child texts once
 * every text on the row has been set.
 */
using UnityEngine;

public class LIC_PostBox : MonoBehaviour
{
	public PackedSprite PS_IconReward;
	public UnityText UT_GiftFrom;
	public UnityText UT_Gift;
	public UnityText UT_EndTime;

	public void Renew(GiftType giftType, int Count, int GiftFrom, string EndTime, Rect ClipplingRect)
	{
		// These defaults remain when GiftFrom or giftType matches no case, so the icon plays
		// animation 0 and both labels are looked up with an empty key.
		int GiftIndex = 0;
		string strGiftFromKey = string.Empty;
		string strGiftNameKey = string.Empty;

		switch(GiftFrom)
		{
		case (int)eGIFT_FRON.CENTER:
			strGiftFromKey = "Mailbox_Sender_Center";
			break;
		case (int)eGIFT_FRON.MONTHVIP0:
			strGiftFromKey = "Mailbox_Sender_MonthVIP0";
			break;
		case (int)eGIFT_FRON.MONTHVIP1:
			strGiftFromKey = "Mailbox_Sender_MonthVIP1";
			break;
		}

		switch(giftType)
		{
		case GiftType.Gold:
			GiftIndex = (int)eASSET.GOLD;
			strGiftNameKey = "Gold";
			break;
		case GiftType.Cash:
			GiftIndex = (int)eASSET.CASH;
			strGiftNameKey = "Cash";
			break;
		case GiftType.Coin:
			GiftIndex = (int)eASSET.COIN;
			strGiftNameKey = "Coin";
			break;
		case GiftType.CoinLeague:
			GiftIndex = (int)eASSET.COIN_LEAGUE;
			strGiftNameKey = "CoinLeague";
			break;
		case GiftType.LeaguePoint:
			GiftIndex = (int)eASSET.LEAGUE_POINT;
			strGiftNameKey = "LeaguePoint";
			break;
		case GiftType.Item0:
			GiftIndex = (int)eASSET.ITEM0;
			strGiftNameKey = "ConsumableItemName0";
			break;
		case GiftType.Item1:
			GiftIndex = (int)eASSET.ITEM1;
			strGiftNameKey = "ConsumableItemName1";
			break;
		case GiftType.Item2:
			GiftIndex = (int)eASSET.ITEM2;
			strGiftNameKey = "ConsumableItemName2";
			break;
		case GiftType.Box0:
			GiftIndex = (int)eASSET.BOX0;
			strGiftNameKey = "BoxName0";
			break;
		case GiftType.Box1:
			GiftIndex = (int)eASSET.BOX1;
			strGiftNameKey = "BoxName1";
			break;
		case GiftType.Exp:
			GiftIndex = (int)eASSET.EXP;
			strGiftNameKey = "Exp";
			break;
		case GiftType.ExpRankClass:
			GiftIndex = (int)eASSET.EXP_RANKCLASS;
			strGiftNameKey = "ExpRankClass";
			break;
        case GiftType.FreeCharacter:
            GiftIndex = (int)eASSET.FREE_CHARACTER;
            strGiftNameKey = "FreeCharacter";
            break;
		}
		PS_IconReward.PlayAnim(GiftIndex);
		UT_GiftFrom.Text = Localization.instance.Get(strGiftFromKey);
		// Count is formatted with group separators, so a Gold gift of 1500 reads as the localized
		// Gold name, then " +", then "1,500" under a culture that groups with commas.
		UT_Gift.Text = Mng_Text.CombineString(new string[]{Localization.instance.Get(strGiftNameKey)
															, " +"
															, Count.ToString("N0")});
		// EndTime is shown exactly as passed in, with no formatting.
		UT_EndTime.Text = EndTime;
		Supporter.SetAllChildTextToClipping(this.transform, ClipplingRect);
	}
}
