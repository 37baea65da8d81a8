/*
 * Turns character types, weapon types with level and ability points, and armor types with level
 * into stat values, using per-class tables and ref output parameters, plus a few fixed tuning
 * constants. SetWeaponAbilities does most of the work: it clamps its inputs against CV limits,
 * splits the level into per-stat point counts, and reads the zoom, stability and damage tables
 * through Supporter.GetValueInArray. It then adds the odd-type bonus and the three ability bonuses
 * on top. SetWeaponAbilitiesInterval runs that computation twice and returns the per-stat change
 * for a preview. Armor follows the same type-pair pattern, where type / 2 picks the table and an
 * odd type adds extra avoidance.
 */
using UnityEngine;

public static class AbilitiesData {
    public const float Default_MinZoom = 5f;
    public const float BreathSpeedMin = 90f;
    public const float BreathSpeedMax = 250f;
    public const float BreathForceMin = 0.7f;
    public const float BreathForceMax = 1f;
    /// <summary>
    /// Same 4.0 as the base reload time that SetWeaponAbilities assigns, though that method writes
    /// the literal rather than reading this constant.
    /// </summary>
    public const float DefaultReloadTime = 4.0f;
    public const float ValidShotRateInPreviewAbilities = 0.9f;
    public const float HeadShotRateInPreviewAbilities = 0.2f;
    
    /// <summary>
    /// Each rune table below has five entries that rise in even steps; for example, the damage add
    /// rate goes from 0.15 to 0.35 in steps of 0.05.
    /// </summary>
    public static readonly float[] RuneAbility_BonusDamage_Rate = { 0.1f, 0.1f, 0.1f, 0.1f, 0.1f };
    public static readonly float[] RuneAbility_BonusDamage_AddDamageRate = { 0.15f, 0.20f, 0.25f, 0.30f, 0.35f };
    public static readonly float[] RuneAbility_CriticalRate_CriticalRate = { 0.02f, 0.04f, 0.06f, 0.08f, 0.10f };
    public static readonly float[] RuneAbility_ReduceReloadTime_Rate = { 0.10f, 0.10f, 0.10f, 0.10f, 0.10f };
    public static readonly float[] RuneAbility_ReduceReloadTime_TimeRate = { 0.25f, 0.30f, 0.35f, 0.40f, 0.45f };
    /// <summary>
    /// A single interval, unlike the five-entry arrays around it.
    /// </summary>
    public static readonly float RuneAbility_Heal_TimeInterval = 15f;
    public static readonly float[] RuneAbility_Heal_HealRate = { 0.025f, 0.05f, 0.075f, 0.10f, 0.125f };
    public static readonly float[] RuneAbility_AvoidRate_AvoidRate = { 0.02f, 0.04f, 0.06f, 0.08f, 0.10f };
    public static readonly float[] RuneAbility_BonusGold_GoldBonusRate = { 0.03f, 0.06f, 0.09f, 0.12f, 0.15f };

    /// <summary>
    /// For Character
    /// </summary>
	public static void SetCharacterAbilities(int CharacterType, 
	                                  ref float CriticalRate, ref float ReloadTime, 
	                                  ref float HealthRate, ref int BulletCount) {
		// Every output is zeroed first, so each type gets at most one bonus: types 1 to 4 each
		// raise one stat, and any other type, including 0, leaves all four outputs at zero.
		CriticalRate = 0f;
		ReloadTime = 0f;
		HealthRate = 0f;
		BulletCount = 0;
		
		switch(CharacterType) {
		case 1:
			CriticalRate = 0.05f;
			break;
		case 2:
			HealthRate = 0.100f;
			break;
		case 3:
			BulletCount = 1;
			break;
		case 4:
			ReloadTime = 0.5f;
			break;
		default:break;
		}
	}

    /// <summary>
    /// Weapon types come in pairs that share one class; under integer division types 4 and 5 both
    /// give class 2, and the odd member of each pair gets the extra bonus in SetWeaponAbilities.
    /// </summary>
    public static int GetWeaponClass(EquipWeapon WeaponType) {
        return GetWeaponClass((int)WeaponType);
    }
    public static int GetWeaponClass(int WeaponType) {
        return WeaponType / 2;
    }

    /// <summary>
    /// For Weapon Preview
    /// </summary>
    public static void SetWeaponAbilitiesInterval(int WeaponType, int CurrentLevel, int TargetLevel, 
                                                  int CurrentAbility_Point0, int CurrentAbility_Point1, int CurrentAbility_Point2,
                                                  int TargetAbility_Point0, int TargetAbility_Point1, int TargetAbility_Point2,
                                                  ref float Damage, ref float CriticalRate, ref float CriticalDamageRate,
                                                  ref float FireDelayTime, ref float ReloadTime, ref int BulletCount,
                                                  ref float Rebound, ref float Stability, ref float Zoom) {
        // Current
        float CurrentDamage = 0f;
        float CurrentCriticalRate = 0f;
        float CurrentCriticalDamageRate = 0f;
        float CurrentFireDelayTime = 0f;
        float CurrentReloadTime = 0f;
        int CurrentBulletCount = 0;
        float CurrentRebound = 0f;
        float CurrentStability = 0f;
        float CurrentZoom = 0f;
        // SetWeaponAbilities overwrites all nine outputs, so these zero starting values only
        // satisfy C#'s rule that ref arguments be assigned before the call.
        SetWeaponAbilities(WeaponType, CurrentLevel, CurrentAbility_Point0, CurrentAbility_Point1, CurrentAbility_Point2,
                           ref CurrentDamage, ref CurrentCriticalRate, ref CurrentCriticalDamageRate, ref CurrentFireDelayTime, ref CurrentReloadTime, ref CurrentBulletCount,
                           ref CurrentRebound, ref CurrentStability, ref CurrentZoom);

        // Target
        float TargetDamage = 0f;
        float TargetCriticalRate = 0f;
        float TargetCriticalDamageRate = 0f;
        float TargetFireDelayTime = 0f;
        float TargetReloadTime = 0f;
        int TargetBulletCount = 0;
        float TargetRebound = 0f;
        float TargetStability = 0f;
        float TargetZoom = 0f;
        SetWeaponAbilities(WeaponType, TargetLevel, TargetAbility_Point0, TargetAbility_Point1, TargetAbility_Point2,
                           ref TargetDamage, ref TargetCriticalRate, ref TargetCriticalDamageRate, ref TargetFireDelayTime, ref TargetReloadTime, ref TargetBulletCount,
                           ref TargetRebound, ref TargetStability, ref TargetZoom);

        // Each output is target minus current, so a preview of a lower target gives negative
        // values; for example, raising Ability_Point2 from 1 to 3 at the same type and level gives
        // Zoom 6 - 1 = 5 and zero for every other stat.
        Damage = TargetDamage - CurrentDamage;
        CriticalRate = TargetCriticalRate - CurrentCriticalRate;
        CriticalDamageRate = TargetCriticalDamageRate - CurrentCriticalDamageRate;
        FireDelayTime = TargetFireDelayTime - CurrentFireDelayTime;
        ReloadTime = TargetReloadTime - CurrentReloadTime;
        BulletCount = TargetBulletCount - CurrentBulletCount;
        Rebound = TargetRebound - CurrentRebound;
        Stability = TargetStability - CurrentStability;
        Zoom = TargetZoom - CurrentZoom;
    }

    /// <summary>
    /// Computes one weapon state from its type, level and three ability point counts; all nine
    /// outputs are reset and then rewritten, so their incoming values are never read.
    /// </summary>
    public static void SetWeaponAbilities(int WeaponType, int Level, int Ability_Point0, int Ability_Point1, int Ability_Point2,
                                          ref float Damage, ref float CriticalRate, ref float CriticalDamageRate,
                                          ref float FireDelayTime, ref float ReloadTime, ref int BulletCount,
                                          ref float Rebound, ref float Stability, ref float Zoom) {
        // Valid Param
        if (WeaponType >= CV.MaxCountOfWeapons) {
            // Types at or above CV.MaxCountOfWeapons are pulled down to the last type, which is 5
            // with the current constant.
            WeaponType = CV.MaxCountOfWeapons - 1;
        } 

        int Class = WeaponType / 2;

        // Level is held within 0 to CV.MaxLevelOfWeapon (18), so the split below gives Level_Main
        // from 0 to 6.
        if (Level < 0) {
            Level = 0;
        } else if (Level > CV.MaxLevelOfWeapon) {
            Level = CV.MaxLevelOfWeapon;
        }

        // Calc
        int Level_Main = Level / CV.MaxWeaponAbilityPoint;
        int Level_Part = Level % CV.MaxWeaponAbilityPoint;

        int Param_RatePoint = Level_Main;
        int Param_StabilityPoint = Level_Main;
        int Param_AmorPointer = Level_Main;

        if (Level_Part > 0) {
            for(int i = 0; i < Level_Part; i++) {
                switch(i) {
                case 0:
                    Param_RatePoint += 1;
                    break;
                case 1:
                    Param_StabilityPoint += 1;
                    break;
                case 2:
                    Param_AmorPointer += 1;
                    break;
                default: break;
                }
            }
        }

        Damage = 0;
        CriticalRate = 0;
        CriticalDamageRate = 0;
        FireDelayTime = 0;
        ReloadTime = 0;
        BulletCount = 0;
        Rebound = 0;
        Stability = 0;
        Zoom = 0;

        // The zoom and stability tables are the same for every class; only damage differs by
        // class. Stability is read from RebountArray, while Rebound keeps the fixed value set
        // further down.
        float[] RebountArray = { 1.01f, 1.02f, 1.03f, 1.04f, 1.05f, 1.06f, 1.07f };
        float[] ZoomArray = { 8f, 10f, 12f, 14f, 16f, 18f, 20f };
        float[] DamageArray = null;

        // The damage table is chosen by class = WeaponType / 2. Each table has seven entries, and
        // the armor point count passed to the lookup runs from 0 to 6.
        switch (Class) {
        case 0:     // AK47 Class
            DamageArray = new float[] { 60, 62, 64, 66, 68, 70, 72 };
            break;
        case 1:     // HK416 Class
            DamageArray = new float[] { 90, 94, 97, 101, 105, 109, 113 };
            break;
        case 2:     // M203 Class
            DamageArray = new float[] { 147, 154, 161, 168, 176, 183, 192 };
            break;
        case 3:     // M32 Class
            DamageArray = new float[] { 258, 272, 286, 300, 316, 332, 349 };
            break;
        case 4:     // Bazooka Class
            DamageArray = new float[] { 471, 496, 521, 548, 576, 605, 636 };
            break;
        case 5:     // Vulcan Class
            DamageArray = new float[] { 859, 904, 950, 999, 1050, 1104, 1160 };
            break;
        case 6:     // Type250 Class
            DamageArray = new float[] { 1566, 1647, 1731, 1820, 1913, 2011, 2115 };
            break;
        case 7:     // Type150 Class
            DamageArray = new float[] { 2855, 3002, 3156, 3318, 3488, 3667, 3855 };
            break;
        case 8:     // XM2010 Class
            DamageArray = new float[] { 5204, 5471, 5752, 6047, 6357, 6683, 7026 };
            break;
        case 9:     // Barrett Class
            DamageArray = new float[] { 9485, 9972, 10483, 11021, 11586, 12181, 12805 };
            break;
        case 10:    // G3 Class
            DamageArray = new float[] { 17287, 18174, 19106, 20086, 21116, 22199, 23338 };
            break;
        case 11:    // AA-12 Class
            DamageArray = new float[] { 31506, 33122, 34821, 36607, 38485, 40459, 42534 };
            break;
        case 12:    // XM32 Class
            DamageArray = new float[] { 57420, 60366, 63462, 66717, 70138, 73736, 77517 };
            break;
        case 13:    // THALES Class
            DamageArray = new float[] { 104648, 110016, 115658, 121590, 127827, 134383, 141275 };
            break;
        case 14:    // PKM Class
            DamageArray = new float[] { 190721, 200503, 210787, 221598, 232964, 244912, 257474 };
            break;
        case 15:    // DK09 Class
            DamageArray = new float[] { 347590, 365418, 384160, 403864, 424577, 446354, 469247 };
            break;
        case 16:    // XM10 Class
            DamageArray = new float[] { 633483, 665974, 700132, 736041, 773792, 813480, 855203 };
            break;
        case 17:    // RPL600 Class
            DamageArray = new float[] { 1154523, 1213738, 1275990, 1341435, 1410236, 1482567, 1558607}; 
            break;
        case 18:    // M8 Class
            DamageArray = new float[] { 2104119, 2212039, 2325493, 2444766, 2570156, 2701978, 2840561 };
            break;
        case 19:    // Z Class
            DamageArray = new float[] { 3834757, 4031440, 4238210, 4455585, 4684110, 4924355, 5176922 };
            break;
        case 20:    // XMACE Class
            DamageArray = new float[] { 6988845, 7347299, 7724138, 8120305, 8536790, 8974637, 9434941 };
            break;
        default: break;
        }

        // Fixed base values shared by every type, before the odd-type and ability adjustments
        // below.
        FireDelayTime = 2.0f;
        CriticalRate = 0.05f;
        Rebound = 1.0f;
        CriticalDamageRate = 1.25f;
        ReloadTime = 4.0f;
        BulletCount = 3;

        // Each lookup hands a point count and a table to Supporter.GetValueInArray: the rate point
        // selects zoom, the stability point selects stability, and the armor point selects damage.
        if (ZoomArray != null && ZoomArray.Length > 0) {
            Zoom = Supporter.GetValueInArray(Param_RatePoint, ZoomArray);
        }

        if (RebountArray != null && RebountArray.Length > 0) {
            Stability = Supporter.GetValueInArray(Param_StabilityPoint, RebountArray);
        }

        if (DamageArray != null && DamageArray.Length > 0) {
            Damage = Supporter.GetValueInArray(Param_AmorPointer, DamageArray); 
        }

        // Odd
        if (WeaponType % 2 == 1) {
            // The odd member of a type pair shifts the base values: fire delay 2.0 to 1.4,
            // critical rate 0.05 to 0.10, bullets 3 to 4, reload 4 to 3, zoom plus 2 and damage
            // times 1.25. This runs before the ability bonuses, so the damage bonus below is not
            // scaled by 1.25.
            FireDelayTime -= 0.6f;
            CriticalRate += 0.05f;
            Damage *= 1.25f;
            BulletCount += 1;
            Zoom += 2;
            ReloadTime -= 1f;
        }

        // Ability
        if (Ability_Point0 > 0) {
            // Bonus steps add up per point: one point gives 0.1, two give 0.225 and three give
            // 0.375; points beyond three add nothing more.
            float AbilityValue_0 = 0f;
            for(int i = 0; i < Ability_Point0; i++) {
                switch(i) {
                case 0:
                    AbilityValue_0 += 0.1f;
                    break;
                case 1:
                    AbilityValue_0 += 0.125f;
                    break;
                case 2:
                    AbilityValue_0 += 0.15f;
                    break;
                default: break;
                }
            }
            // The damage bonus is a share of the class table's last entry, not of the current
            // level's damage; with the first class table, two points add 72 * 0.225 = 16.2 at any
            // level.
            float BaseDamage = DamageArray[DamageArray.Length - 1];
            float TmpValue = BaseDamage * AbilityValue_0;
            Damage += TmpValue;
        }

        if (Ability_Point1 > 0) {
            // Critical rate gains 0.02, 0.05 or 0.09 for one, two or three points, added to the
            // base of 0.05 or 0.10.
            float AbilityValue_1 = 0f;
            for(int i = 0; i < Ability_Point1; i++) {
                switch(i) {
                case 0:
                    AbilityValue_1 += 0.02f;
                    break;
                case 1:
                    AbilityValue_1 += 0.03f;
                    break;
                case 2:
                    AbilityValue_1 += 0.04f;
                    break;
                default: break;
                }
            }
            CriticalRate += AbilityValue_1;
        }

        if (Ability_Point2 > 0) {
            // Zoom gains 1, 3 or 6 for one, two or three points.
            float AbilityValue_2 = 0f;
            for(int i = 0; i < Ability_Point2; i++) {
                switch(i) {
                case 0:
                    AbilityValue_2 += 1.0f;
                    break;
                case 1:
                    AbilityValue_2 += 2.0f;
                    break;
                case 2:
                    AbilityValue_2 += 3.0f;
                    break;
                default: break;
                }
            }
            Zoom += AbilityValue_2;
        }
    }


    /// <summary>
    /// For Armor
    /// </summary>
    public static void SetArmorAbilities(int ArmorType, int ArmorLevel,
                                         ref float Health, ref float AvoidRate) {
        // Armor types above the last are pulled down to CV.MaxCountOfArmors - 1, and pairs of
        // types share a health table through type / 2, as with weapons.
        if (ArmorType >= CV.MaxCountOfArmors) {
            ArmorType = CV.MaxCountOfArmors - 1;
        }

        int Class = ArmorType / 2;

        Health = 0f;
        AvoidRate = 0f;

        float [] DamageArray = null;

        switch (Class) {
        case 0:     // A-10 Class
            DamageArray = new float[] { 70, 77, 85, 94, 104 };
            break;
        case 1:     // K-2 Class
            DamageArray = new float[] { 125, 138, 152, 168, 185 };
            break;
        case 2:     // M1A2 Class
            DamageArray = new float[] { 222, 245, 270, 297, 327 };
            break;
        case 3:     // BMP2 Class
            DamageArray = new float[] { 393, 433, 477, 525, 578 };
            break;
        case 4:     // BT-7 Class
            DamageArray = new float[] { 694, 764, 841, 926, 1019 };
            break;
        case 5:     // XM1 Class
            DamageArray = new float[] { 1223, 1346, 1481, 1630, 1793 };
            break;
        case 6:     // T-50 Class
            DamageArray = new float[] { 2152, 2368, 2605, 2866, 3153 };
            break;
        case 7:     // KF-51 Class
            DamageArray = new float[] { 3784, 4163, 4580, 5038, 5542 };
            break;
        case 8:     // ANNO1 Class
            DamageArray = new float[] { 6651, 7317, 8049, 8854, 9740 };
            break;
        case 9:     // M1E2 Class
            DamageArray = new float[] { 11688, 12857, 14143, 15558, 17114 };
            break;
        case 10:    // M9-2 Class
            DamageArray = new float[] { 20537, 22591, 24851, 27337, 30071 };
            break;
        default: break;
        }

        if (DamageArray != null && DamageArray.Length > 0) {
            // Health is looked up at ArmorLevel in the class table; each table has five entries,
            // and CV.MaxLevelOfArmor is 4.
            Health = Supporter.GetValueInArray(ArmorLevel, DamageArray); 
        }

        // Odd
        if (ArmorType % 2 == 1) {
            // Avoidance is 0.05 for an odd type plus 0.01 per armor level: type 3 at level 4 gives
            // 0.05 + 0.04 = 0.09, while type 2 at level 4 gives 0.04.
            AvoidRate = 0.05f;
        }
        AvoidRate += ((float)ArmorLevel * 0.01f);
    }


    // For Rune
    /// <summary>
    /// Damage Rate, Critical Damage Rate, Reload Time, Health, Avoid Rate, Gold Rate
    /// </summary>
    public static void SetRuneAbility(Rune rune,
                                      ref float DamageRate, ref float CriticalDamageRate, 
                                      ref float ReloadTime, ref float Health, ref float AvoidRate, 
                                      ref float GoldRate) {

        DamageRate = 0f;
        CriticalDamageRate = 0f;
        ReloadTime = 0f;
        Health = 0f;
        AvoidRate = 0f;
        GoldRate = 0f;
    }

    /// <summary>
    /// Get The Fastest Shot Time From Character Contents
    /// </summary>
    public static float MinFireDelayTimeOfCharacter() {
        // Adds the seven CVPlay fire-delay animation timings, then converts the total with
        // Supporter into engine time.
        float TmpDelayTime = CVPlay.AdobeTime_AnimFireDelay_DelayAfterFire +
            CVPlay.AdobeTime_AnimFireDelay_ReboundUp + CVPlay.AdobeTime_AnimFireDelay_DelayAfterReboundUp +
            CVPlay.AdobeTime_AnimFireDelay_ReboundDown + CVPlay.AdobeTime_AnimFireDelay_DelayAfterReboundDown +
            CVPlay.AdobeTime_AnimFireDelay_MoveLeft + CVPlay.AdobeTime_AnimFireDelay_MoveRight;

        TmpDelayTime = Supporter.ConvertFromAdobeTimeToUnityTime(TmpDelayTime);

        return TmpDelayTime;
    }

    /// <summary>
    /// Get The magnification ratio of Scope function
    /// </summary>
    public static float GetMagnificationOfScope(float TmpFOV) {

        // Magnification is 60 divided by the given field of view: a field of view of 20 gives 3
        // and 60 gives 1, while 0 gives positive infinity under float division.
        return 60f / TmpFOV;
    }
}
