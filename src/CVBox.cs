/*
 * Builds the reward tables for box classes 0 and 1 and draws rewards from them by weighted random
 * selection. GetListBoxRewardPurchased asks GetListBoxReward for a fresh table and walks its
 * cumulative Rate values once per purchase. It fills in a random subtype for Item, WeaponParts and
 * Runes picks and returns independent BoxReward copies. For paid batches of ten or more, it then
 * makes sure at least one rune of the box's rune class is present by overwriting a random result.
 * BoxReward keeps its reward fields in SInt wrappers that are read and written through get and
 * set.
 */
using UnityEngine;
using System.Collections.Generic;

//-----------------------------------------------------------------------------
public static class CVBox
{
    /// <summary>
    /// Returns a new list on each call, so callers may change its entries freely. The constructor
    /// arguments are reward type, amount, class, subtype and rate. Class is -1 where it does not
    /// apply, and subtype stays -1 until a draw fills it in. Any Class other than 0 or 1 yields an
    /// empty list.
    /// </summary>
    public static List<BoxReward> GetListBoxReward(int Class)
    {
        List<BoxReward> listBoxReward = new List<BoxReward>();

        switch(Class)
        {
            // The rates in this case add up to 1.0: 0.135 for each of the three currency groups,
            // 0.15 for items, 0.295 for weapon parts (all class 0) and 0.15 for runes.
            case 0:
                listBoxReward.Add(new BoxReward(BoxRewardType.Gold, 350, -1, -1, 0.075f));
                listBoxReward.Add(new BoxReward(BoxRewardType.Gold, 500, -1, -1, 0.050f));
                listBoxReward.Add(new BoxReward(BoxRewardType.Gold, 750, -1, -1, 0.010f));

                listBoxReward.Add(new BoxReward(BoxRewardType.Coin, 4, -1, -1, 0.075f));
                listBoxReward.Add(new BoxReward(BoxRewardType.Coin, 5, -1, -1, 0.050f));
                listBoxReward.Add(new BoxReward(BoxRewardType.Coin, 8, -1, -1, 0.010f));

                listBoxReward.Add(new BoxReward(BoxRewardType.CoinLeague, 4, -1, -1, 0.075f));
                listBoxReward.Add(new BoxReward(BoxRewardType.CoinLeague, 5, -1, -1, 0.050f));
                listBoxReward.Add(new BoxReward(BoxRewardType.CoinLeague, 8, -1, -1, 0.010f));

                listBoxReward.Add(new BoxReward(BoxRewardType.Item, 3, -1, -1, 0.15f));

                listBoxReward.Add(new BoxReward(BoxRewardType.WeaponParts, 1, 0, -1, 0.210f));
                listBoxReward.Add(new BoxReward(BoxRewardType.WeaponParts, 2, 0, -1, 0.075f));
                listBoxReward.Add(new BoxReward(BoxRewardType.WeaponParts, 3, 0, -1, 0.010f));

                listBoxReward.Add(new BoxReward(BoxRewardType.Runes, 1, 0, -1, 0.150f));
                break;
            // These rates also total 1.0: 0.405 for currency, 0.13 for items, 0.105 for each of
            // the three weapon-part classes, and 0.15 for runes split across rune classes 0, 1 and
            // 2.
            case 1:
                listBoxReward.Add(new BoxReward(BoxRewardType.Gold, 1000, -1, -1, 0.075f));
                listBoxReward.Add(new BoxReward(BoxRewardType.Gold, 1500, -1, -1, 0.050f));
                listBoxReward.Add(new BoxReward(BoxRewardType.Gold, 2000, -1, -1, 0.010f));

                listBoxReward.Add(new BoxReward(BoxRewardType.Coin, 10, -1, -1, 0.075f));
                listBoxReward.Add(new BoxReward(BoxRewardType.Coin, 15, -1, -1, 0.050f));
                listBoxReward.Add(new BoxReward(BoxRewardType.Coin, 22, -1, -1, 0.010f));

                listBoxReward.Add(new BoxReward(BoxRewardType.CoinLeague, 10, -1, -1, 0.075f));
                listBoxReward.Add(new BoxReward(BoxRewardType.CoinLeague, 15, -1, -1, 0.050f));
                listBoxReward.Add(new BoxReward(BoxRewardType.CoinLeague, 22, -1, -1, 0.010f));

                listBoxReward.Add(new BoxReward(BoxRewardType.Item, 9, -1, -1, 0.13f));

                listBoxReward.Add(new BoxReward(BoxRewardType.WeaponParts, 3, 0, -1, 0.075f));
                listBoxReward.Add(new BoxReward(BoxRewardType.WeaponParts, 4, 0, -1, 0.020f));
                listBoxReward.Add(new BoxReward(BoxRewardType.WeaponParts, 5, 0, -1, 0.010f));

                listBoxReward.Add(new BoxReward(BoxRewardType.WeaponParts, 2, 1, -1, 0.075f));
                listBoxReward.Add(new BoxReward(BoxRewardType.WeaponParts, 3, 1, -1, 0.020f));
                listBoxReward.Add(new BoxReward(BoxRewardType.WeaponParts, 4, 1, -1, 0.010f));

                listBoxReward.Add(new BoxReward(BoxRewardType.WeaponParts, 1, 2, -1, 0.075f));
                listBoxReward.Add(new BoxReward(BoxRewardType.WeaponParts, 2, 2, -1, 0.020f));
                listBoxReward.Add(new BoxReward(BoxRewardType.WeaponParts, 3, 2, -1, 0.010f));

                listBoxReward.Add(new BoxReward(BoxRewardType.Runes, 1, 0, -1, 0.100f));
                listBoxReward.Add(new BoxReward(BoxRewardType.Runes, 1, 1, -1, 0.030f));
                listBoxReward.Add(new BoxReward(BoxRewardType.Runes, 1, 2, -1, 0.020f));
                break;
        }

        return listBoxReward;
    }

    /// <summary>
    /// Draws PurchaseCount rewards. When PurchaseCount is positive, Class must be 0 or 1, because
    /// with an empty base table the gold fallback indexes entry 0 and throws. IsFree above zero
    /// skips the rune guarantee. A PurchaseCount of zero or less returns an empty list.
    /// </summary>
    public static List<BoxReward> GetListBoxRewardPurchased(int Class, int PurchaseCount, int IsFree = 0)
    {
        List<BoxReward> listBoxReward = new List<BoxReward>();

        List<BoxReward> listBoxRewardBase = GetListBoxReward(Class);

        for(int i = 0; i < PurchaseCount; i++)
        {
            // 보상을 뽑는다.
            float fRandom = Random.Range(0.0f, 1.0f);
            // Keeps a running sum of Rate, and the first entry whose cumulative rate reaches
            // fRandom wins. Example for class 0 with fRandom 0.2: the sums go 0.075, 0.125, 0.135,
            // 0.21, so the fourth entry, 4 Coin, is chosen.
            float fRate = 0.0f;

            for(int j = 0; j < listBoxRewardBase.Count; j++)
            {
                fRate += listBoxRewardBase[j].Rate;

                if(fRandom <= fRate)
                {
                    if(listBoxRewardBase[j].boxRewardType == BoxRewardType.Item)
                    {
                        // The subtype is written onto the base entry and then copied, so each pick
                        // gets a fresh value. Random.Range with ints excludes the upper bound,
                        // giving 0 to 2 here and 0 to 5 for runes.
                        listBoxRewardBase[j].Type.set(Random.Range(0, 3)); // Crit, 5초, Life
                    }
                    else if(listBoxRewardBase[j].boxRewardType == BoxRewardType.WeaponParts)
                    {
                        listBoxRewardBase[j].Type.set(Random.Range(0, 3)); // Barrel, Magazine, Grip
                    }
                    else if(listBoxRewardBase[j].boxRewardType == BoxRewardType.Runes)
                    {
                        listBoxRewardBase[j].Type.set(Random.Range(0, 6)); // 제일 낮은 등급의 무기와 룬의 종류 갯수는 동일 : 6개
                    }

                    // The entry is copied rather than added directly, because its Type is
                    // overwritten the next time a draw picks it.
                    listBoxReward.Add(new BoxReward(listBoxRewardBase[j]));

                    // Marks this draw as filled so the gold fallback below is skipped.
                    fRandom = -1.0f;
                    break;
                }
            }

            // Reached when float rounding leaves the rate total just below fRandom, since the
            // float Random.Range can return 1.0. The first entry, the smallest gold reward, is
            // used, with its subtype still -1.
            if(fRandom >= 0.0f)
                listBoxReward.Add(new BoxReward(listBoxRewardBase[0])); // 0 : 골드
        }

        // 광고보고 뽑기가 아닌경우
        // 열 번 이상 결제했는데 해당 종류의 룬 세트 조각이 없는 경우, 아무 상자 종류에 무조건 룬 한개가 들어가도록 변경
        if(IsFree <= 0 && PurchaseCount >= 10)
        {
            bool bHasRune = false;

            // A class 0 box requires a class 0 rune and a class 1 box a class 1 rune; any other
            // class leaves RuneClass at 0.
            int RuneClass = 0;
            switch(Class)
            {
                case 0: RuneClass = 0; break;
                case 1: RuneClass = 1; break;
            }
            if(RuneClass >= 3) RuneClass = 2;

            for(int i = 0; i < listBoxReward.Count; i++)
            {
                // Only runes of exactly RuneClass count, so a class 1 box holding only class 0 or
                // class 2 runes still triggers the replacement.
                if(listBoxReward[i].boxRewardType == BoxRewardType.Runes && listBoxReward[i].Class.get() == RuneClass)
                {
                    bHasRune = true;
                    break;
                }
            }

            if(bHasRune == false)
            {
                // The replaced slot keeps its old Rate; only reward type, subtype, count and class
                // change. Because results are separate copies, the base table is not touched.
                int TmpIndex = Random.Range(0, listBoxReward.Count);
                listBoxReward[TmpIndex].boxRewardType = BoxRewardType.Runes;
                listBoxReward[TmpIndex].Type.set(Random.Range(0, 6));
                listBoxReward[TmpIndex].Count.set(1);
                listBoxReward[TmpIndex].Class.set(RuneClass);
            }
        }

        return listBoxReward;
    }
}

//-----------------------------------------------------------------------------
public class BoxReward
{
    /// <summary>
    /// Kept as an int inside SInt and exposed as the enum through boxRewardType.
    /// </summary>
    private SInt RewardType;
    public SInt Count;
    public SInt Class;
    public SInt Type;
    /// <summary>
    /// Probability weight used only while drawing; results carry it along unchanged.
    /// </summary>
    public float Rate;

    public BoxReward(BoxRewardType TmpBoxRewardType, int TmpCount, int TmpClass, int TmpType, float TmpRate)
    {
        RewardType = new SInt((int)TmpBoxRewardType);
        Count = new SInt(TmpCount);
        Class = new SInt(TmpClass);
        Type = new SInt(TmpType);
        Rate = TmpRate;
    }

    /// <summary>
    /// Copy constructor. It wraps each value in a new SInt, so later set calls on the copy do not
    /// reach the source.
    /// </summary>
    public BoxReward(BoxReward TmpBoxReward)
    {
        RewardType = new SInt(TmpBoxReward.RewardType.get());
        Count = new SInt(TmpBoxReward.Count.get());
        Class = new SInt(TmpBoxReward.Class.get());
        Type = new SInt(TmpBoxReward.Type.get());
        Rate = TmpBoxReward.Rate;
    }

    /// <summary>
    /// Casts between the enum and the stored int in both directions; set changes the existing SInt
    /// instead of replacing it.
    /// </summary>
    public BoxRewardType boxRewardType
    {
        get { return (BoxRewardType)this.RewardType.get(); }
        set { this.RewardType.set((int)value); }
    }
}
