/*
 * Holds league constants, including wall X positions for the five player lines, and derives the
 * stage economy from one fee table: prize and point charging are both twice an entry fee.
 */
using UnityEngine;
using Procurios.Public;

public static class CVLeague {

    //Default
    public const int CountOfLeague = 5;
    public const int CountOfTier = 3;

    //Game Rule 1 - Kill Each Other
    public const float PlayTimeOfKillEachOther = 999999.0f;
    public const float WaitingTimeOfKillEachOther = 8.0f;
    public const float FightTimeOfKillEachOther = 10.0f;

    //Game Mode
    public const int PlayerLineCount = 5;
    public const float PlayerLineWidth = 3.175f;
    /// <summary>
    /// One X position per lane, 3.15 apart, matching a PlayerLineCount of five.
    /// </summary>
    public static float[] XPosOfWall = { -6.3f, -3.15f, 0.0f, 3.15f, 6.30f };
    public static float YPosOfWall = 0.676f;
    public static float ZPosOfWall = 1.165f;
    public const int LeagueMapCount = 3;

    public const int ChargingMinuteOfLeaguePoint = 15;

    /// <summary>
    /// Twice the stage 0 fee: 25 × 2 = 50.
    /// </summary>
    public static int GetLeaguePointCharging()
    {
        return GetLeagueStageEntryFee(0) * 2;
    }

    /// <summary>
    /// Twice the stage's entry fee, so stage 2 pays 300 × 2 = 600; indexes without a fee give 0.
    /// </summary>
    public static int GetLeagueStagePrize(int TmpLeagueStageIndex)
    {
        int TmpLeagueStagePrize = GetLeagueStageEntryFee(TmpLeagueStageIndex) * 2;
        return TmpLeagueStagePrize;
    }

    /// <summary>
    /// Covers stages 0–6. From stage 1 on, each fee is triple the one before (100, 300, 900, ...),
    /// and any other index costs 0.
    /// </summary>
    public static int GetLeagueStageEntryFee(int TmpLeagueStageIndex)
    {
        int TmpEntryFee = 0;
        switch(TmpLeagueStageIndex)
        {
            case 0:
                TmpEntryFee = 25;
                break;
            case 1:
                TmpEntryFee = 100;
                break;
            case 2:
                TmpEntryFee = 300;
                break;
            case 3:
                TmpEntryFee = 900;
                break;
            case 4:
                TmpEntryFee = 2700;
                break;
            case 5:
                TmpEntryFee = 8100;
                break;
            case 6:
                TmpEntryFee = 24300;
                break;
        }
        return TmpEntryFee;
    }

    /// <summary>
    /// Grows by 15 per stage, from 100 at index 0 to 160 at index 4; other indexes give 0.
    /// </summary>
    public static int GetLeagueStageDistance(int TmpLeagueStageIndex)
    {
        int TmpDistance = 0;
        switch (TmpLeagueStageIndex)
        {
            case 0:
                TmpDistance = 100;
                break;
            case 1:
                TmpDistance = 115;
                break;
            case 2:
                TmpDistance = 130;
                break;
            case 3:
                TmpDistance = 145;
                break;
            case 4:
                TmpDistance = 160;
                break;
        }
        return TmpDistance;
    }
}
