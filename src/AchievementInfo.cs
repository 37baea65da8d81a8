/*
 * Describes one achievement: which counter it tracks, a maximum value, a gift type and gift
 * amount, and a display category. The int arguments are wrapped in SInt when constructed, and the
 * gift type is stored as its integer enum value. GetAnimIndexAchievementCategory turns the
 * category into an animation index.
 */
using UnityEngine;

public struct AchievementInfo 
{
    public AchievementType achievementType;

    public SInt MaxValue;
    public SInt giftType;
    public SInt giftValue;
    public AchievementCategory achievementCategory;

    public AchievementInfo(AchievementType TmpAchievementType, int TmpMaxValue, GiftType TmpGiftType, int TmpGiftValue , AchievementCategory TmpAchievementCategory)
    {
        achievementType = TmpAchievementType;
        MaxValue = new SInt(TmpMaxValue);
        giftType = new SInt((int)TmpGiftType);
        giftValue = new SInt(TmpGiftValue);
        achievementCategory = TmpAchievementCategory;
    }

    public int GetAnimIndexAchievementCategory()
    {
        // Play, Bullet, Aim and Etc become 0 to 3 in that order. Any other category value keeps
        // the default 0, the same index as Play.
        int result = 0;
        switch(achievementCategory)
        {
            case AchievementCategory.Play:       result = 0;  break;
            case AchievementCategory.Bullet:     result = 1;  break;
            case AchievementCategory.Aim:        result = 2;  break;
            case AchievementCategory.Etc:        result = 3;  break;
        }
        return result;
    }
}
