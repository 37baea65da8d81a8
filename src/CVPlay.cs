/*
 * Gathers combat tuning for play: AI body sizes, camera heights, aim sensitivity ranges, item and
 * damage-effect timings, and recoil animation phases. Helpers turn a hit body part into a damage
 * multiplier or a score, turn a spec state into a weapon or armor disadvantage rate, and pick
 * random shotgun pellet counts and enemy bullet targets. Fields declared static rather than const
 * can be changed at run time, and every caller then sees the new value.
 */
using UnityEngine;
using System;

public static class CVPlay {

    public const float AIHeadHeightInFire = 1.4f;
    public const float AIHeight = 2.1f;
    public const float AIRadius = 0.35f;

    public const float PlayTimeOfLeague = 6000.0f;

    public const float CameraHeightOnRoof = 2.25f;
    public const float CameraHeightOnGround = 2.75f;
    public const float AddingCameraDistanceOnGround = -1.0f;

    public const float BarrelDistance = 8.0f;

    public const float ComboTime = 6.0f;

    /// <summary>
    /// Rotation speed limits are kept separately for normal and zoomed aim; the zoomed range is a
    /// tenth of the normal one (0.2–2 against 2–20).
    /// </summary>
    public const float SensitivityDefaultPlayerPrefValue = 0.233333f;
    public const float MinRotSpeedInNormal = 2.0f;
    public const float MaxRotSpeedInNormal = 20.0f;

    public const float MinRotSpeedInZoom = 0.2f;
    public const float MaxRotSpeedInZoom = 2.0f;

    public const float AccelerationDefaultPlayerPrefValue = 0.0f;
    public const float MinAcceleration = 0.0f;
    public const float MaxAcceleration = 0.1f;

    public const float ItemDelayTime = 20.0f;
    public static float EnlargingRateScopeAnimShot = 0.1f;
    public static float EnlargingRateScopeAnimMove = 0.075f;

    public static float AngleFireDelay = 4.5f;

    /// <summary>
    /// GetTotalTimeAnimRebounding sums the five fire-delay phases below; MoveLeft and MoveRight are
    /// not part of that sum.
    /// </summary>
    public static float AdobeTime_AnimFireDelay_DelayAfterFire = 0.015f;
    public static float AdobeTime_AnimFireDelay_ReboundUp = 0.005f;
    public static float AdobeTime_AnimFireDelay_DelayAfterReboundUp = 0.005f;
    public static float AdobeTime_AnimFireDelay_ReboundDown = 0.07f;
    public static float AdobeTime_AnimFireDelay_DelayAfterReboundDown = 0.02f;

    public static float AdobeTime_AnimFireDelay_MoveLeft = 0.075f;
    public static float AdobeTime_AnimFireDelay_MoveRight = 0.05f;

    /// <summary>
    /// Unity's integer Random.Range excludes the upper bound, so this yields 2 or 3.
    /// </summary>
    public static int GetBulletCountOfShotGun()
    {
        return UnityEngine.Random.Range(2, 4);
    }

    //Item 0 : Grenade
    public const float Item0_Range = 10.0f;

    //Item 1 : HP Recovery
    public const float Item1_HealRate = 0.5f;

    //Item 2 : Slow
    public const float Item2_SlowRate = 0.2f;
    public const float Item2_SlowTime = 7.0f;

    //Damage Effect
    public const float AnimTime_DamagedBlood_Nomral_Appear = 0.04f;
    public const float AnimTime_DamagedBlood_Nomral_Delay = 0.4f;
    public const float AnimTime_DamagedBlood_Nomral_Hide = 0.3f;
    public const float AnimTime_AlertLowHealth = 0.8f;
    public const float HealthRate_ForShowAlertLowHealth = 0.3f;
    public const float MaxAlpha_DamagedBlood_Normal = 0.8f;
    public const float MaxAlpha_DamagedBlood_Critical = 0.9f;
    public const float MaxAlpha_AlertLowHealth = 0.8f;
    public const float MaxAlpha_BloodSplatter = 0.7f;

    public static float PlayerWaistHeight = 1.5f;
    public static float PlayerWallHeight = 1.75f;
    public static float RateEnemyShotUnderPlayerWall = 0.2f;

    /// <summary>
    /// Scales damage by the part hit: arms 0.7, hands 0.5, thighs 0.8, legs 0.6, and body, ass or
    /// any unlisted part unchanged. For example, 50 damage to a hand becomes 25.
    /// </summary>
    public static float GetDamageEnemyPart(PartOfBody enemyPart, float TmpDamage)
    {
        switch (enemyPart)
        {
            case PartOfBody.Head:
                TmpDamage *= AIHeadHeightInFire;
                break;
            case PartOfBody.Arm_L:
			case PartOfBody.Arm_R:
                TmpDamage *= 0.7f;
                break;
            case PartOfBody.Hand_L:
			case PartOfBody.Hand_R:
                TmpDamage *= 0.5f;
                break;
            case PartOfBody.Thigh_L:
			case PartOfBody.Thigh_R:
                TmpDamage *= 0.8f;
                break;
            case PartOfBody.Leg_L:
			case PartOfBody.Leg_R:
                TmpDamage *= 0.6f;
                break;
            case PartOfBody.Ass:
            case PartOfBody.Body:
            default:
                TmpDamage *= 1.0f;
                break;
        }

        return TmpDamage;
    }

    /// <summary>
    /// States 0–2 and any unlisted state give 0; state 3 gives 0.15 and state 4 gives 0.3.
    /// </summary>
    public static float GetDisadvantageRateWeapon(int DemandSpecState)
    {
        float TmpDamageAdvantageRateWeapon = 0.0f;
        switch (DemandSpecState)
        {
            case 0:
                break;
            case 1:
                break;
            case 2:
                break;
            case 3:
                TmpDamageAdvantageRateWeapon = 0.15f;
                break;
            case 4:
                TmpDamageAdvantageRateWeapon = 0.3f;
                break;
        }

        return TmpDamageAdvantageRateWeapon;
    }

    /// <summary>
    /// Follows the same steps as the weapon rate with larger values: 0.25 at state 3, 0.5 at state
    /// 4, otherwise 0.
    /// </summary>
    public static float GetDisadvantageRateArmor(int DemandSpecState)
    {
        float TmpDamageAdvantageRateArmor = 0.0f;
        switch (DemandSpecState)
        {
            case 0:
                break;
            case 1:
                break;
            case 2:
                break;
            case 3:
                TmpDamageAdvantageRateArmor = 0.25f;
                break;
            case 4:
                TmpDamageAdvantageRateArmor = 0.5f;
                break;
        }

        return TmpDamageAdvantageRateArmor;
    }

    /// <summary>
    /// A fixed point 10000 units up the Y axis, the same for every caller.
    /// </summary>
    public static Vector3 GetPositionOfPoolingObjects()
    {
        return new Vector3(0, 10000, 0);
    }

    /// <summary>
    /// Sum of the five recoil phases: 0.015 + 0.005 + 0.005 + 0.07 + 0.02 = 0.115 with the current
    /// values. It reads the static fields on each call, so changes to them are reflected.
    /// </summary>
    public static float GetTotalTimeAnimRebounding()
    {
        return (AdobeTime_AnimFireDelay_DelayAfterFire + AdobeTime_AnimFireDelay_ReboundUp + AdobeTime_AnimFireDelay_DelayAfterReboundUp + AdobeTime_AnimFireDelay_ReboundDown + AdobeTime_AnimFireDelay_DelayAfterReboundDown);
    }

    /// <summary>
    /// Picks a random target offset. Most attacks get ±0.1 on X and from waist height 1.5 up to 2.0
    /// on Y, while Bazooka gets ±0.3 on X and 0.75 to 1.5 on Y; Z is always 0.
    /// </summary>
    public static Vector3 GetBulletTargetPos(AIAttackType TmpAIAttackType)
    {
        if (TmpAIAttackType != AIAttackType.Bazooka)
        {
            return new Vector3(UnityEngine.Random.Range(-0.1f, 0.1f), UnityEngine.Random.Range(PlayerWaistHeight, PlayerWaistHeight + 0.5f), 0.0f);
        }
        else
        {
            return new Vector3(UnityEngine.Random.Range(-0.3f, 0.3f), UnityEngine.Random.Range(PlayerWaistHeight * 0.5f, PlayerWaistHeight), 0.0f);
        }
    }

    /// <summary>
    /// Head scores 10; body, ass or unlisted parts 6; arms and thighs 4; hands and legs 2.
    /// </summary>
    public static int GetScoreByPartOfBody(PartOfBody TmpPartOfBody)
    {
        int TmpScore = 0;
        switch (TmpPartOfBody)
        {
            case PartOfBody.Head:
                TmpScore = 10;
                break;

            case PartOfBody.Arm_L:
            case PartOfBody.Arm_R:
                TmpScore = 4;
                break;
            case PartOfBody.Hand_L:
            case PartOfBody.Hand_R:
                TmpScore = 2;
                break;

            case PartOfBody.Thigh_L:
            case PartOfBody.Thigh_R:
                TmpScore = 4;
                break;
            case PartOfBody.Leg_L:
            case PartOfBody.Leg_R:
                TmpScore = 2;
                break;

            case PartOfBody.Body:
            case PartOfBody.Ass:
            default:
                TmpScore = 6;
                break;
        }
        return TmpScore;
    }

    /// <summary>
    /// Each kill counts as a head hit, so 3 kills give 3 × 10 = 30.
    /// </summary>
    public static int GetScoreMultiKill(int KillCount)
    {
        return (KillCount * (GetScoreByPartOfBody(PartOfBody.Head)));
    }

}
