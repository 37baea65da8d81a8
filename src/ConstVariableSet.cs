/*
 * Holds fixed tuning values for free gold, cash and gifts, enemy health and damage multipliers,
 * boss regulation rates, video ad limits and per-episode gold rates, and packs them into a
 * Hashtable of strings. Each entry is keyed by its constant's own name, which is the same spelling
 * Manager_CV.Init looks up when it loads its SInt and SFloat fields. The class keeps no state, and
 * GetHashtable builds a new table on every call.
 */
using UnityEngine;
using System.Collections;

public static class ConstVariableSet
{
    public static Hashtable GetHashtable()
    {
        Hashtable Dic = new Hashtable();

        // Each entry here has a matching const below and a matching read in Manager_CV.Init, so a
        // new tuning value needs all three with the same spelling.
        Dic["FreeGoldHours"] = FreeGoldHours.ToString();
        // Floats use the "0.###" format, which keeps at most three decimals and drops trailing
        // zeros: 1.5f becomes "1.5" and 1.0f becomes "1". Integer entries use plain ToString, so 6
        // becomes "6".
        Dic["FreeGoldRate"] = FreeGoldRate.ToString("0.###");
        Dic["FreeCashPlayCount"] = FreeCashPlayCount.ToString();
        Dic["FreeRandomGiftDayCount"] = FreeRandomGiftDayCount.ToString();

        Dic["HealthRate_Enemy_Class1"] = HealthRate_Enemy_Class1.ToString("0.###");
        Dic["HealthRate_Enemy_Class2"] = HealthRate_Enemy_Class2.ToString("0.###");
        Dic["HealthRate_Enemy_Class3"] = HealthRate_Enemy_Class3.ToString("0.###");
        Dic["HealthRate_Enemy_Class4"] = HealthRate_Enemy_Class4.ToString("0.###");
        Dic["DamageRate_Enemy_Lamington_ToPlayer"] = DamageRate_Enemy_Lamington_ToPlayer.ToString("0.###");
        Dic["DamageRate_Enemy_MP40_ToPlayer"] = DamageRate_Enemy_MP40_ToPlayer.ToString("0.###");
        Dic["DamageRate_Enemy_AK47_ToPlayer"] = DamageRate_Enemy_AK47_ToPlayer.ToString("0.###");
        Dic["DamageRate_Enemy_M24SWS_ToPlayer"] = DamageRate_Enemy_M24SWS_ToPlayer.ToString("0.###");
        Dic["DamageRate_Enemy_Bazooka0_ToPlayer"] = DamageRate_Enemy_Bazooka0_ToPlayer.ToString("0.###");
        Dic["DamageRate_Enemy_Gatling0_ToPlayer"] = DamageRate_Enemy_Gatling0_ToPlayer.ToString("0.###");
        Dic["NormalDamageRate_Enemy_Pistol_ToPlayer"] = NormalDamageRate_Enemy_Pistol_ToPlayer.ToString("0.###");
        Dic["NormalDamageRate_Enemy_Lamington_ToPlayer"] = NormalDamageRate_Enemy_Lamington_ToPlayer.ToString("0.###");
        Dic["NormalDamageRate_Enemy_MP40_ToPlayer"] = NormalDamageRate_Enemy_MP40_ToPlayer.ToString("0.###");
        Dic["NormalDamageRate_Enemy_AK47_ToPlayer"] = NormalDamageRate_Enemy_AK47_ToPlayer.ToString("0.###");
        Dic["NormalDamageRate_Enemy_M24SWS_ToPlayer"] = NormalDamageRate_Enemy_M24SWS_ToPlayer.ToString("0.###");
        Dic["NormalDamageRate_Enemy_Bazooka0_ToPlayer"] = NormalDamageRate_Enemy_Bazooka0_ToPlayer.ToString("0.###");
        Dic["NormalDamageRate_Enemy_Gatling0_ToPlayer"] = NormalDamageRate_Enemy_Gatling0_ToPlayer.ToString("0.###");
        Dic["RegulationRate_MiddleBoss_Damage"] = RegulationRate_MiddleBoss_Damage.ToString("0.###");
        Dic["RegulationRate_MiddleBoss_Health"] = RegulationRate_MiddleBoss_Health.ToString("0.###");
        Dic["RegulationRate_Boss_Damage"] = RegulationRate_Boss_Damage.ToString("0.###");
        Dic["RegulationRate_Boss_Health"] = RegulationRate_Boss_Health.ToString("0.###");

        // Limits of 0 are still written out as "0", so every key is present in the returned table
        // whatever its value.
        Dic["VideoADMaxCount_Cash"] = VideoADMaxCount_Cash.ToString();
        Dic["VideoADMaxCount_Coin"] = VideoADMaxCount_Coin.ToString();
        Dic["VideoADMaxCount_CoinLeague"] = VideoADMaxCount_CoinLeague.ToString();
        Dic["VideoADMaxCount_LeaguePoint"] = VideoADMaxCount_LeaguePoint.ToString();
        Dic["VideoADMaxCount_LeaguePointReturn"] = VideoADMaxCount_LeaguePointReturn.ToString();
        Dic["VideoADMaxCount_Items"] = VideoADMaxCount_Items.ToString();
        Dic["VideoADMaxCount_DoubleReward"] = VideoADMaxCount_DoubleReward.ToString();
        Dic["VideoADMaxCount_WeaponTime"] = VideoADMaxCount_WeaponTime.ToString();
        Dic["VideoADMaxCount_Box"] = VideoADMaxCount_Box.ToString();
        Dic["VideoADMaxCount_LevelUp"] = VideoADMaxCount_LevelUp.ToString();

        // These three use plain ToString rather than "0.###", so they follow the default float
        // formatting; at the current 0.0f each one is written as "0".
        Dic["GettingRateGold_Episode_0"] = GettingRateGold_Episode_0.ToString();
        Dic["GettingRateGold_Episode_1"] = GettingRateGold_Episode_1.ToString();
        Dic["GettingRateGold_Episode_2"] = GettingRateGold_Episode_2.ToString();

        return Dic;
    }

    /// <summary>
    /// Being const, these values are compiled into each place that reads them, so a change takes
    /// effect only once that code is rebuilt.
    /// </summary>
    public const int FreeGoldHours = 6;
    public const float FreeGoldRate = 1.5f;
    public const int FreeCashPlayCount = 5;
    public const int FreeRandomGiftDayCount = 3;
    public const float HealthRate_Enemy_Class1 = 1.29f;
    public const float HealthRate_Enemy_Class2 = 1.39f;
    public const float HealthRate_Enemy_Class3 = 1.85f;
    public const float HealthRate_Enemy_Class4 = 2.35f;
    public const float DamageRate_Enemy_Lamington_ToPlayer = 1.2f;
    public const float DamageRate_Enemy_MP40_ToPlayer = 1.4f;
    public const float DamageRate_Enemy_AK47_ToPlayer = 1.8f;
    public const float DamageRate_Enemy_M24SWS_ToPlayer = 3.2f;
    public const float DamageRate_Enemy_Bazooka0_ToPlayer = 3.2f;
    public const float DamageRate_Enemy_Gatling0_ToPlayer = 1.4f;
    /// <summary>
    /// The Normal* rates are a separate set from the DamageRate_* ones above: 0.2 for most weapons
    /// and 1.0 for M24SWS and Bazooka0.
    /// </summary>
    public const float NormalDamageRate_Enemy_Pistol_ToPlayer = 0.2f;
    public const float NormalDamageRate_Enemy_Lamington_ToPlayer = 0.2f;
    public const float NormalDamageRate_Enemy_MP40_ToPlayer = 0.2f;
    public const float NormalDamageRate_Enemy_AK47_ToPlayer = 0.2f;
    public const float NormalDamageRate_Enemy_M24SWS_ToPlayer = 1.0f;
    public const float NormalDamageRate_Enemy_Bazooka0_ToPlayer = 1.0f;
    public const float NormalDamageRate_Enemy_Gatling0_ToPlayer = 0.2f;
    public const float RegulationRate_MiddleBoss_Damage = 1.0f;
    public const float RegulationRate_MiddleBoss_Health = 1.0f;
    public const float RegulationRate_Boss_Damage = 1.0f;
    public const float RegulationRate_Boss_Health = 1.0f;
    public const int VideoADMaxCount_Cash = 10;
    public const int VideoADMaxCount_Coin = 0;
    public const int VideoADMaxCount_CoinLeague = 0;
    public const int VideoADMaxCount_LeaguePoint = 0;
    public const int VideoADMaxCount_LeaguePointReturn = 3;
    public const int VideoADMaxCount_Items = 2;
    public const int VideoADMaxCount_DoubleReward = 10;
    public const int VideoADMaxCount_WeaponTime = 0;
    public const int VideoADMaxCount_Box = 1;
    public const int VideoADMaxCount_LevelUp = 0;
    public const float GettingRateGold_Episode_0 = 0.0f;
    public const float GettingRateGold_Episode_1 = 0.0f;
    public const float GettingRateGold_Episode_2 = 0.0f;
}
