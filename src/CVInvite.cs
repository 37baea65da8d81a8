/*
 * Defines the invite milestone table: GetInviteRewardSet maps an index to a contact goal and a
 * cash reward, and InviteRewardSet keeps goal, gift type and value in SInt fields, with the gift
 * type stored as its int value.
 */
using UnityEngine;
using System;
using Procurios.Public;

public static class CVInvite {

    public const int FacebookLoginReward = 10;
    public const int FacebookInviteDefault = 5;

    /// <summary>
    /// Indexes 0–4 give goals 1, 5, 10, 30 and 50, each paying 4 cash per contact (4, 20, 40, 120,
    /// 200). Any other index returns goal 0, Gold, 0.
    /// </summary>
    public static InviteRewardSet GetInviteRewardSet(int Index)
    {
        InviteRewardSet TmpInviteRewardSet = new InviteRewardSet(0, GiftType.Gold, 0);

        switch(Index)
        {
            case 0: //Contact 1
                TmpInviteRewardSet = new InviteRewardSet(1, GiftType.Cash, 4);
                break;
            case 1: //Contact 5
                TmpInviteRewardSet = new InviteRewardSet(5, GiftType.Cash, 20);
                break;
            case 2: //Contact 10
                TmpInviteRewardSet = new InviteRewardSet(CVInvite.FacebookLoginReward, GiftType.Cash, 40);
                break;
            case 3: //Contact 30
                TmpInviteRewardSet = new InviteRewardSet(30, GiftType.Cash, 120);
                break;
            case 4: //Contact 50
                TmpInviteRewardSet = new InviteRewardSet(50, GiftType.Cash, 200);
                break;
        }

        return TmpInviteRewardSet;
    }
}

public struct InviteRewardSet
{
    public SInt Goal;
    public SInt giftType;
    public SInt giftValue;

    public InviteRewardSet(int G, GiftType GT, int GV)
    {
        Goal = new SInt(G);
        giftType = new SInt((int)GT);
        giftValue = new SInt(GV);
    }

    /// <summary>
    /// Casts the stored int back to GiftType.
    /// </summary>
    public GiftType GetGiftType()
    {
        return (GiftType)giftType.get();
    }
}
