/*
 * Holds shared constants for counts, limits and the number of stages per episode, along with
 * GetCountOfStage. AbilitiesData reads several of them: MaxCountOfWeapons and MaxCountOfArmors cap
 * type numbers, MaxLevelOfWeapon caps the weapon level, and MaxWeaponAbilityPoint controls how a
 * weapon level splits into stat points. CVAD uses MaxLevelOfWeapon as the length of its
 * upgrade-time scan.
 */
using UnityEngine;

public static class CV {
    public const int ChargingMinuteOfCoin = 10;
    public const int MaxCountOfCoins_Default = 8;
    public const int MaxCountOfCoinLeagues_Default = 5;
    public const int MaxCountOfCoins_Add = 2;               // by Purchase
    public const int MaxCountLeagueStage = 3;               // For League Stage
    public const int MaxCountOfCharacters = 3;
    /// <summary>
    /// AbilitiesData clamps weapon types at or above this value down to 5, and pairs of types share
    /// a class through / 2.
    /// </summary>
    public const int MaxCountOfWeapons = 6;                 // For General Weapons
    public const int MaxClassOfWeapons = 3;                 // AR, SR, GL
    public const int MaxCountOfArmors = 6;
    public const int MaxCountOfRuneClass = 3;
    public const int MaxCountOfWeaponPartClass = 5;         // 1~4
    public const int MaxCountOfBullets = 5;                 // 1~5
    public const int MaxWeaponAbilityType = 3;              // damage, critical, accuracy
    /// <summary>
    /// AbilitiesData divides the weapon level by this value, so with 3 and the level cap of 18 each
    /// per-stat point count runs from 0 to 6.
    /// </summary>
    public const int MaxWeaponAbilityPoint = 3;             // 0~3
    public const int MaxLevelOfUser = 30;
    public const int MaxRankClass = 75;
    public const int MaxLevelOfWeapon = 18;
    public const int MaxLevelOfArmor = 4;
    public const int CountOfRuneType = 6;                   // For Slot
    public const int CountOfRuneSlots = 3;
    public const int CountOfRandomBox = 2;
    public const int CountOfEpisode = 3;
    public const string SecretKey = "YOUR_SECRET_KEY";
    public const int EncryptionKey = 175;
    public const int EncryptionByteSize = 3;
    public const int EncryptionBitInterval = 8;

    public const int TotalBossCount = 11;
    public const int AvailableUpgradeAbilityCountInWeapon = 3;
    public const int CountDailyQuest = 5;

    public const int FBXCount_Enemy_Normal = 14;
    public const int FBXCount_Enemy_Armor = 6;
    public const int FBXCount_Enemy_Suit = 3;
    public const int FBXCount_Enemy_Army = 3;
    public const int FBXCount_Enemy_Sniper = 1;
    public const int FBXCount_Enemy_Bazooka = 1;
    public const int FBXCount_Enemy_Gatling = 1;
    public const int FBXCount_Enemy_MiddleBoss = 3;

    public const int EpisodeAppearArmedSuit = 1;
    public const int EpisodeAppearArmedArmy = 2;
    public const int EpisodeAppearArmedMiddileBoss = 1;

    public const int TipCount = 12;
    public const int DayCountInvite = 7;

    public const int InAppCount = 12;

    public static int GetCountOfStage(int Episode) {
        // Episodes 0, 1 and 2 have 35, 40 and 45 stages; every other value, negative ones
        // included, falls through to 50.
        int TmpInteger = 0;

        switch (Episode) {
            case 0:
                TmpInteger = 35;
                break;
            case 1:
                TmpInteger = 40;
                break;
            case 2:
                TmpInteger = 45;
                break;
            default:
                TmpInteger = 50;
                break;
        }
        return TmpInteger;
    }

    public const string ReplaceKey = "$$@#PWB#@$$";
    public const int MaxLengthPlayerName = 25;
    public const int MaxLengthCoupon = 30;
}
