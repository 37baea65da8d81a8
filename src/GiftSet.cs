/*
 * Pairs a gift type, stored as its int value, with an amount.
 */
using UnityEngine;

public struct GiftSet 
{
    public SInt giftType;
    public SInt Value;

    public GiftSet(GiftType TmpGiftType, int TmpValue)
    {
        giftType = new SInt((int)TmpGiftType);
        Value = new SInt(TmpValue);
    }
}
