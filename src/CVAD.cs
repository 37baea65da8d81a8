/*
 * Defines video-ad reward amounts and small helpers that derive rewards from league data and
 * weapon upgrade times.
 */
using UnityEngine;

public static class CVAD {
    public const int VideoReward_Cash = 1;
    public const int VideoReward_Coin = 1;
    public const int VideoReward_CoinLeague = 1;
    public const int VideoReward_Items = 1;
    public const int VideoReward_Box = 1;
    public const int VideoIntervalTime_Item = 5;
    
    
    public static int VideoReward_LeaguePoint() {
        return CVLeague.GetLeaguePointCharging();
    }


    public static int VideoReward_WeaponTime(int WeaponClass, int WeaponLevel) {
        // The reward is one tenth of the upgrade time for this class and level, truncated to an
        // int, and it is raised to the first positive class-0 upgrade time found over levels 0 to
        // 17. For example, 250 gives 25, which becomes 30 if that floor is 30; if no level has a
        // positive time, the level 17 value is the floor.
        int TmpOneTime = (int)(PriceData.GetTimeOfUpgradeWeaponLevel(WeaponClass, WeaponLevel) * 0.1f);
        int Min_Time = 0;

        for(int i = 0; i < CV.MaxLevelOfWeapon; i++) {
            Min_Time = PriceData.GetTimeOfUpgradeWeaponLevel(0, i);
            if (Min_Time > 0) {
                break;
            }
        }

        if (TmpOneTime < Min_Time) {
            TmpOneTime = Min_Time;
        }

        return TmpOneTime;
    }

    public static bool IsRewardVideoType(ADRewardType TmpADRewardType) {
        bool Result = true;

        // Every reward type except LevelUp counts as a video reward.
        if (TmpADRewardType == ADRewardType.LevelUp) {
            Result = false;
        }

        return Result;
    }
}
