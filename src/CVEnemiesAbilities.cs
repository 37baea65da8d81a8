/*
 * Holds enemy tuning data: constant speed and distance values, damage and health multipliers,
 * per-boss rate tables, and routines that fill an EnemySheet with default combat and movement
 * values. SetDefaultAbilityOfEnemy first selects by enemyCategory. It then selects by WeaponType
 * for normal enemies and middle bosses, or by Appearance for bosses, and finally sets two fields
 * shared by every enemy. GetEnemyLevel and GetEpisodeAndStageByEnemyLevel convert between an
 * episode and stage pair and a single running stage index, using CV.GetCountOfStage.
 * GetBossAttackType and GetInstallBombTime are lookups that fall back to a default for indexes
 * outside their cases.
 */
using UnityEngine;

public static class CVEnemiesAbilities
{
    /// <summary>
    /// Public const values are copied into each referencing assembly at compile time, so a changed
    /// value only takes effect after those callers are rebuilt.
    /// </summary>
    public const float RateDistanceSlowSpeed    = 1.75f;
    public const float RateRunSpeed             = 3.0f;
    public const float RateBackWalkSpeed        = 0.5f;

    public const float MinDistanceOfMove        = 2.0f;

    public const float RateOfAnimIdleInSilenceTime  = 0.7f;

    public const float MaxCountOfRememberHidePos    = 5.0f;

    public const float RateOfRemoveRememberHidePos  = 0.2f;

    public const float DamageRateOfBazookaInHide    = 0.05f;

    public const float AttackRangeOfEnemyBazooka    = 10.0f;

    public const float MaxDistanceCanGoToHideArea   = 30.0f;
    #region [2.2. 캐릭터 상세 스펙 ( 체력, 공격력 ) , Rate]
    /// <summary>
    /// Multipliers for damage a middle boss deals to the player, one per weapon. M24SWS and
    /// Bazooka0 share the highest value, 3.2, and Pistol and Lamington the lowest, 1.2.
    /// </summary>
    public const float DamageRate_MiddleBoss_Pistol_ToPlayer    = 1.2f;
    public const float DamageRate_MiddleBoss_Lamington_ToPlayer = 1.2f;
    public const float DamageRate_MiddleBoss_MP40_ToPlayer      = 1.4f;
    public const float DamageRate_MiddleBoss_AK47_ToPlayer      = 1.8f;
    public const float DamageRate_MiddleBoss_M24SWS_ToPlayer    = 3.2f;
    public const float DamageRate_MiddleBoss_Bazooka0_ToPlayer  = 3.2f;
    public const float DamageRate_MiddleBoss_Gatling0_ToPlayer  = 1.4f;

    /// <summary>
    /// Health multipliers expressed relative to HealthRate_TeamSoldier at 1.0: a middle boss has
    /// 9.35, a team leader 2.0 and a save object 10.0.
    /// </summary>
    public const float HealthRate_MiddleBoss            = 9.35f;

    public const float HealthRate_TeamLeader            = 2.0f;
    public const float HealthRate_TeamSoldier           = 1.0f;

    public const float HealthRate_SaveObject            = 10.0f;

    /// <summary>
    /// Damage multipliers for shots aimed at AI characters, grouped by shooter (team leader, team
    /// soldier, enemy) and then by weapon.
    /// </summary>
    public const float DamageRate_TeamLeader_Colt_ToAI        = 0.2f;
    public const float DamageRate_TeamLeader_MP40_ToAI        = 0.3f;

    public const float DamageRate_TeamSoldier_Colt_ToAI = 0.1f;
    public const float DamageRate_TeamSoldier_Lamington_ToAI = 0.15f;
    public const float DamageRate_TeamSoldier_MP40_ToAI = 0.15f;

    /// <summary>
    /// For enemies, the multiplier rises from 0.1 for Colt to 0.3 for Bazooka0, and Gatling0
    /// matches AK47 at 0.15.
    /// </summary>
    public const float DamageRate_Enemy_Colt_ToAI        = 0.1f;
    public const float DamageRate_Enemy_Lamington_ToAI   = 0.12f;
    public const float DamageRate_Enemy_MP40_ToAI        = 0.13f;
    public const float DamageRate_Enemy_AK47_ToAI        = 0.15f;
    public const float DamageRate_Enemy_M24SWS_ToAI      = 0.25f;
    public const float DamageRate_Enemy_Bazooka0_ToAI    = 0.3f;
    public const float DamageRate_Enemy_Gatling0_ToAI = 0.15f;

    public const float HitRateToMovingEnemyFromMyTeam    = 0.1f;

    //Boss - AKA, AmmoBoss, BazookaBoss, DualPistolBoss, GatlingBoss, LamingtonBoss, M24SWSBoss, MP40Boss, PistolBoss, RifleBoss
    public static readonly float[,] HealthRate_Boss =
    {
        { 13.05f, 13.05f },
        { 13.05f, 13.05f },
        { 13.05f, 13.05f },
        { 13.05f, 13.05f },
        { 13.05f, 13.05f },
        { 13.05f, 13.05f },
        { 13.05f, 13.05f },
        { 13.05f, 13.05f },
        { 13.05f, 13.05f },
        { 13.05f, 13.05f },
        { 13.05f, 13.05f },
    };

    /// <summary>
    /// Both boss tables are two-dimensional, with rows of two columns. HealthRate_Boss has 11 rows,
    /// all 13.05. This table has 10 rows, and its two columns are equal in every row. Only the
    /// array reference is readonly, so elements can still be changed at runtime, and a row index
    /// past the last row throws IndexOutOfRangeException.
    /// </summary>
    public static readonly float[,] DamageRate_Boss =
    {
        { 3.5f, 3.5f },
        { 3.5f, 3.5f },
        { 1.0f, 1.0f },
        { 1.7f, 1.7f },
        { 7.0f, 7.0f },
        { 4.0f, 4.0f },
        { 3.0f, 3.0f },
        { 2.0f, 2.0f },
        { 3.0f, 3.0f },
        { 7.0f, 7.0f },
    };

    /// <summary>
    /// Holds the same value, 10.0, as AttackRangeOfEnemyBazooka above but is a separate constant,
    /// so changing one does not change the other.
    /// </summary>
    public const float BazookaRange = 10.0f;
    #endregion

    //-----------------------------------------------------------------------------
    public static int GetEnemyLevel(int EpisodeIndex, int StageIndex)
    {
        // Counts every stage that comes before the target across episodes 0 to 2. Example: with 10
        // stages per episode, episode 1 stage 3 gives 10 + 3 = 13. A pair outside those three
        // episodes is never matched, so the result is then the total stage count of episodes 0 to
        // 2.
        int EnemyLevel = 0;

        for(int i = 0; i < 3; ++i)
        {
            bool bFind = false;

            // The stage count is queried on every call, so the result follows whatever
            // CV.GetCountOfStage returns at that moment.
            int iNumberOfStage = CV.GetCountOfStage(i);
            for(int j = 0; j < iNumberOfStage; ++j)
            {
                // The match is tested before the increment, so the target stage itself is not
                // counted and the first stage of episode 0 is level 0.
                if(i == EpisodeIndex && j == StageIndex)
                {
                    bFind = true;
                    break;
                }

                EnemyLevel++;
            }

            // Also stops the outer loop; without it, later episodes would keep adding to
            // EnemyLevel.
            if(bFind)
                break;
        }

        return EnemyLevel;
    }
    //-----------------------------------------------------------------------------
    public static void GetEpisodeAndStageByEnemyLevel(int EnemyLevel, ref int EpisodeIndex, ref int StageIndex)
    {
        // Inverse of GetEnemyLevel. It adds each episode's stage count to Level until the total
        // passes EnemyLevel, then subtracts the stages before that episode. Example: with 10
        // stages per episode, level 13 stops in episode 1 with Level 20 and StageIndex 13 - 10 =
        // 3. Unlike GetEnemyLevel it is not limited to three episodes, and the loop exits only
        // through the break. A negative EnemyLevel gives a negative StageIndex in episode 0.
        EpisodeIndex = 0;
        StageIndex   = 0;

        int Level = 0;
        while(true)
        {
            int iNumberOfStage = CV.GetCountOfStage(EpisodeIndex);
            Level += iNumberOfStage;

            if(EnemyLevel < Level)
            {
                // Level - iNumberOfStage is the number of stages in all earlier episodes.
                StageIndex = EnemyLevel - (Level - iNumberOfStage);
                break;
            }

            EpisodeIndex++;
        }
    }
    //-----------------------------------------------------------------------------
    public static void SetDefaultAbilityOfEnemy(EnemySheet enemySheet)
    {
        // Every branch writes the same twelve fields. A category, weapon or appearance with no
        // case leaves those fields as they were, and only the two assignments after this switch
        // always run.
        switch(enemySheet.enemyCategory)
        {
            //-------------------------------------------------------------------------
            case EnemyCategory.Normal:
            {
                // Normal enemies are tuned per weapon. The four Rate fields (0.2, 0.3, 0.2, 0.3)
                // are the same for every weapon here; only the firing and movement values differ.
                switch(enemySheet.WeaponType)
                {
                    // Colt has the highest MovingSpeed, 1.6, and the lowest HitRate, 0.125, of the
                    // Normal weapons.
                    case EnemyWeaponType.Colt:
                    {
                        enemySheet.MovingSpeed = 1.6f;
                        enemySheet.HitRate = 0.125f;
                        enemySheet.AttackReadyTime = 0.3f;
                        enemySheet.MaxContinuousFireCount = 3;
                        enemySheet.ContinuousFireDelayTime = 0.5f;
                        enemySheet.AttackDelayTime = 2.0f;
                        enemySheet.ReloadTime = 2.0f;
                        enemySheet.MaxMagazineCount = 3;

                        enemySheet.RateOfMoveAfterContinuousFire = 0.2f;
                        enemySheet.RateOfEscapeAfterDamaged = 0.3f;
                        enemySheet.RateOfMoveAfterReload = 0.2f;
                        enemySheet.RateOfSafePos = 0.3f;
                    } break;

                    // Lamington fires at most two shots per burst, 1.0 second apart, which is the
                    // longest burst delay among weapons that fire more than once.
                    case EnemyWeaponType.Lamington:
                    {
                        enemySheet.MovingSpeed = 1.4f;
                        enemySheet.HitRate = 0.15f;
                        enemySheet.AttackReadyTime = 0.35f;
                        enemySheet.MaxContinuousFireCount = 2;
                        enemySheet.ContinuousFireDelayTime = 1.0f;
                        enemySheet.AttackDelayTime = 2.0f;
                        enemySheet.ReloadTime = 2.0f;
                        enemySheet.MaxMagazineCount = 3;

                        enemySheet.RateOfMoveAfterContinuousFire = 0.2f;
                        enemySheet.RateOfEscapeAfterDamaged = 0.3f;
                        enemySheet.RateOfMoveAfterReload = 0.2f;
                        enemySheet.RateOfSafePos = 0.3f;
                    } break;

                    case EnemyWeaponType.MP40:
                    {
                        enemySheet.MovingSpeed = 1.5f;
                        enemySheet.HitRate = 0.175f;
                        enemySheet.AttackReadyTime = 0.35f;
                        enemySheet.MaxContinuousFireCount = 5;
                        // Takes the value of DamageRate_Enemy_M24SWS_ToAI, 0.25, as the delay
                        // between shots in a burst; changing that constant also changes this
                        // delay.
                        enemySheet.ContinuousFireDelayTime = DamageRate_Enemy_M24SWS_ToAI;
                        enemySheet.AttackDelayTime = 2.0f;
                        enemySheet.ReloadTime = 2.0f;
                        enemySheet.MaxMagazineCount = 3;

                        enemySheet.RateOfMoveAfterContinuousFire = 0.2f;
                        enemySheet.RateOfEscapeAfterDamaged = 0.3f;
                        enemySheet.RateOfMoveAfterReload = 0.2f;
                        enemySheet.RateOfSafePos = 0.3f;
                    } break;

                    case EnemyWeaponType.AK47:
                    {
                        enemySheet.MovingSpeed = 1.5f;
                        enemySheet.HitRate = 0.2f;
                        enemySheet.AttackReadyTime = 0.35f;
                        enemySheet.MaxContinuousFireCount = 4;
                        enemySheet.ContinuousFireDelayTime = 0.33f;
                        enemySheet.AttackDelayTime = 2.0f;
                        enemySheet.ReloadTime = 2.5f;
                        enemySheet.MaxMagazineCount = 3;

                        enemySheet.RateOfMoveAfterContinuousFire = 0.2f;
                        enemySheet.RateOfEscapeAfterDamaged = 0.3f;
                        enemySheet.RateOfMoveAfterReload = 0.2f;
                        enemySheet.RateOfSafePos = 0.3f;
                    } break;

                    // M24SWS fires a single shot per magazine with HitRate 1.0, after a 10 second
                    // AttackReadyTime, the longest of any case.
                    case EnemyWeaponType.M24SWS:
                    {
                        enemySheet.MovingSpeed = 1.3f;
                        enemySheet.HitRate = 1.0f;
                        enemySheet.AttackReadyTime = 10.0f;
                        enemySheet.MaxContinuousFireCount = 1;
                        enemySheet.ContinuousFireDelayTime = 0.0f;
                        enemySheet.AttackDelayTime = 0.0f;
                        enemySheet.ReloadTime = 2.5f;
                        enemySheet.MaxMagazineCount = 1;

                        enemySheet.RateOfMoveAfterContinuousFire = 0.2f;
                        enemySheet.RateOfEscapeAfterDamaged = 0.3f;
                        enemySheet.RateOfMoveAfterReload = 0.2f;
                        enemySheet.RateOfSafePos = 0.3f;
                    } break;

                    // Bazooka0 also fires single shots with HitRate 1.0, but it is ready after 5
                    // seconds and has the longest ReloadTime here, 3.5 seconds.
                    case EnemyWeaponType.Bazooka0:
                    {
                        enemySheet.MovingSpeed = 1.3f;
                        enemySheet.HitRate = 1.0f;
                        enemySheet.AttackReadyTime = 5.0f;
                        enemySheet.MaxContinuousFireCount = 1;
                        enemySheet.ContinuousFireDelayTime = 0.0f;
                        enemySheet.AttackDelayTime = 1.0f;
                        enemySheet.ReloadTime = 3.5f;
                        enemySheet.MaxMagazineCount = 1;

                        enemySheet.RateOfMoveAfterContinuousFire = 0.2f;
                        enemySheet.RateOfEscapeAfterDamaged = 0.3f;
                        enemySheet.RateOfMoveAfterReload = 0.2f;
                        enemySheet.RateOfSafePos = 0.3f;
                    } break;

                    // Gatling0 fires bursts of up to 11 shots 0.1 seconds apart, with no
                    // AttackDelayTime between bursts.
                    case EnemyWeaponType.Gatling0:
                    {
                        enemySheet.MovingSpeed = 1.3f;
                        enemySheet.HitRate = 0.175f;
                        enemySheet.AttackReadyTime = 0.35f;
                        enemySheet.MaxContinuousFireCount = 11;
                        enemySheet.ContinuousFireDelayTime = 0.1f;
                        enemySheet.AttackDelayTime = 0.0f;
                        enemySheet.ReloadTime = 2.0f;
                        enemySheet.MaxMagazineCount = 3;

                        enemySheet.RateOfMoveAfterContinuousFire = 0.2f;
                        enemySheet.RateOfEscapeAfterDamaged = 0.3f;
                        enemySheet.RateOfMoveAfterReload = 0.2f;
                        enemySheet.RateOfSafePos = 0.3f;
                    } break;
                }
            }
            break;

            //-------------------------------------------------------------------------
            case EnemyCategory.MiddleBoss:
            {
                // Middle bosses get values identical to the Normal branch for every weapon, so a
                // change to one branch does not carry over to the other unless it is made in both.
                switch(enemySheet.WeaponType)
                {
                    case EnemyWeaponType.Colt:
                    {
                        enemySheet.MovingSpeed = 1.6f;
                        enemySheet.HitRate = 0.125f;
                        enemySheet.AttackReadyTime = 0.3f;
                        enemySheet.MaxContinuousFireCount = 3;
                        enemySheet.ContinuousFireDelayTime = 0.5f;
                        enemySheet.AttackDelayTime = 2.0f;
                        enemySheet.ReloadTime = 2.0f;
                        enemySheet.MaxMagazineCount = 3;

                        enemySheet.RateOfMoveAfterContinuousFire = 0.2f;
                        enemySheet.RateOfEscapeAfterDamaged = 0.3f;
                        enemySheet.RateOfMoveAfterReload = 0.2f;
                        enemySheet.RateOfSafePos = 0.3f;
                    } break;

                    case EnemyWeaponType.Lamington:
                    {
                        enemySheet.MovingSpeed = 1.4f;
                        enemySheet.HitRate = 0.15f;
                        enemySheet.AttackReadyTime = 0.35f;
                        enemySheet.MaxContinuousFireCount = 2;
                        enemySheet.ContinuousFireDelayTime = 1.0f;
                        enemySheet.AttackDelayTime = 2.0f;
                        enemySheet.ReloadTime = 2.0f;
                        enemySheet.MaxMagazineCount = 3;

                        enemySheet.RateOfMoveAfterContinuousFire = 0.2f;
                        enemySheet.RateOfEscapeAfterDamaged = 0.3f;
                        enemySheet.RateOfMoveAfterReload = 0.2f;
                        enemySheet.RateOfSafePos = 0.3f;
                    } break;

                    case EnemyWeaponType.MP40:
                    {
                        enemySheet.MovingSpeed = 1.5f;
                        enemySheet.HitRate = 0.175f;
                        enemySheet.AttackReadyTime = 0.35f;
                        enemySheet.MaxContinuousFireCount = 5;
                        // Like the Normal MP40 entry, this takes DamageRate_Enemy_M24SWS_ToAI,
                        // 0.25, as the burst delay.
                        enemySheet.ContinuousFireDelayTime = DamageRate_Enemy_M24SWS_ToAI;
                        enemySheet.AttackDelayTime = 2.0f;
                        enemySheet.ReloadTime = 2.0f;
                        enemySheet.MaxMagazineCount = 3;

                        enemySheet.RateOfMoveAfterContinuousFire = 0.2f;
                        enemySheet.RateOfEscapeAfterDamaged = 0.3f;
                        enemySheet.RateOfMoveAfterReload = 0.2f;
                        enemySheet.RateOfSafePos = 0.3f;
                    } break;

                    case EnemyWeaponType.AK47:
                    {
                        enemySheet.MovingSpeed = 1.5f;
                        enemySheet.HitRate = 0.2f;
                        enemySheet.AttackReadyTime = 0.35f;
                        enemySheet.MaxContinuousFireCount = 4;
                        enemySheet.ContinuousFireDelayTime = 0.33f;
                        enemySheet.AttackDelayTime = 2.0f;
                        enemySheet.ReloadTime = 2.5f;
                        enemySheet.MaxMagazineCount = 3;

                        enemySheet.RateOfMoveAfterContinuousFire = 0.2f;
                        enemySheet.RateOfEscapeAfterDamaged = 0.3f;
                        enemySheet.RateOfMoveAfterReload = 0.2f;
                        enemySheet.RateOfSafePos = 0.3f;
                    } break;

                    case EnemyWeaponType.M24SWS:
                    {
                        enemySheet.MovingSpeed = 1.3f;
                        enemySheet.HitRate = 1.0f;
                        enemySheet.AttackReadyTime = 10.0f;
                        enemySheet.MaxContinuousFireCount = 1;
                        enemySheet.ContinuousFireDelayTime = 0.0f;
                        enemySheet.AttackDelayTime = 0.0f;
                        enemySheet.ReloadTime = 2.5f;
                        enemySheet.MaxMagazineCount = 1;

                        enemySheet.RateOfMoveAfterContinuousFire = 0.2f;
                        enemySheet.RateOfEscapeAfterDamaged = 0.3f;
                        enemySheet.RateOfMoveAfterReload = 0.2f;
                        enemySheet.RateOfSafePos = 0.3f;
                    } break;

                    case EnemyWeaponType.Bazooka0:
                    {
                        enemySheet.MovingSpeed = 1.3f;
                        enemySheet.HitRate = 1.0f;
                        enemySheet.AttackReadyTime = 5.0f;
                        enemySheet.MaxContinuousFireCount = 1;
                        enemySheet.ContinuousFireDelayTime = 0.0f;
                        enemySheet.AttackDelayTime = 1.0f;
                        enemySheet.ReloadTime = 3.5f;
                        enemySheet.MaxMagazineCount = 1;

                        enemySheet.RateOfMoveAfterContinuousFire = 0.2f;
                        enemySheet.RateOfEscapeAfterDamaged = 0.3f;
                        enemySheet.RateOfMoveAfterReload = 0.2f;
                        enemySheet.RateOfSafePos = 0.3f;
                    } break;

                    case EnemyWeaponType.Gatling0:
                    {
                        enemySheet.MovingSpeed = 1.3f;
                        enemySheet.HitRate = 0.175f;
                        enemySheet.AttackReadyTime = 0.35f;
                        enemySheet.MaxContinuousFireCount = 11;
                        enemySheet.ContinuousFireDelayTime = 0.1f;
                        enemySheet.AttackDelayTime = 0.0f;
                        enemySheet.ReloadTime = 2.0f;
                        enemySheet.MaxMagazineCount = 3;

                        enemySheet.RateOfMoveAfterContinuousFire = 0.2f;
                        enemySheet.RateOfEscapeAfterDamaged = 0.3f;
                        enemySheet.RateOfMoveAfterReload = 0.2f;
                        enemySheet.RateOfSafePos = 0.3f;
                    } break;
                }
            }
            break;

            //-------------------------------------------------------------------------
            case EnemyCategory.Boss:
            {
                // Bosses are selected by Appearance rather than WeaponType. Cases 0 to 8 are
                // handled here and cases 9 and 10 in the second switch below, so any other
                // Appearance leaves the fields unchanged.
                switch(enemySheet.Appearance)
                {
                    case 0: // AmmoBoss
                    {
                        // Appearance 0, 1 and 2 are the only cases with HitRate 0.99 and with
                        // movement and escape rates above 0.3.
                        enemySheet.MovingSpeed = 2.0f;
                        enemySheet.HitRate = 0.99f;
                        enemySheet.AttackReadyTime = 0.35f;
                        enemySheet.MaxContinuousFireCount = 5;
                        enemySheet.ContinuousFireDelayTime = DamageRate_Enemy_M24SWS_ToAI;
                        enemySheet.AttackDelayTime = 2.0f;
                        enemySheet.ReloadTime = 2.0f;
                        enemySheet.MaxMagazineCount = 3;

                        enemySheet.RateOfMoveAfterContinuousFire = 0.33f;
                        enemySheet.RateOfEscapeAfterDamaged = 0.9f;
                        enemySheet.RateOfMoveAfterReload = 0.33f;
                        enemySheet.RateOfSafePos = 0.33f;
                    } break;

                    case 1: // BazookaBoss
                    {
                        enemySheet.MovingSpeed = 2.3f;
                        enemySheet.HitRate = 0.99f;
                        enemySheet.AttackReadyTime = 0.35f;
                        enemySheet.MaxContinuousFireCount = 10;
                        enemySheet.ContinuousFireDelayTime = 0.1f;
                        enemySheet.AttackDelayTime = 2.0f;
                        enemySheet.ReloadTime = 3.0f;
                        enemySheet.MaxMagazineCount = 3;

                        enemySheet.RateOfMoveAfterContinuousFire = 0.4f;
                        enemySheet.RateOfEscapeAfterDamaged = 0.9f;
                        enemySheet.RateOfMoveAfterReload = 0.8f;
                        enemySheet.RateOfSafePos = 0.9f;
                    } break;

                    case 2: // DualPistolBoss
                    {
                        // Appearance 2 has the shortest burst delay of any case, 0.08 seconds, and
                        // no AttackDelayTime between bursts.
                        enemySheet.MovingSpeed = 2.3f;
                        enemySheet.HitRate = 0.99f;
                        enemySheet.AttackReadyTime = 0.3f;
                        enemySheet.MaxContinuousFireCount = 10;
                        enemySheet.ContinuousFireDelayTime = 0.08f;
                        enemySheet.AttackDelayTime = 0.0f;
                        enemySheet.ReloadTime = 2.5f;
                        enemySheet.MaxMagazineCount = 3;

                        enemySheet.RateOfMoveAfterContinuousFire = 0.8f;
                        enemySheet.RateOfEscapeAfterDamaged = 0.95f;
                        enemySheet.RateOfMoveAfterReload = 0.95f;
                        enemySheet.RateOfSafePos = 0.4f;
                    } break;

                    case 3: // GatlingBoss
                    {
                        // Same values as the Normal Colt entry; case 7 below repeats them.
                        enemySheet.MovingSpeed = 1.6f;
                        enemySheet.HitRate = 0.125f;
                        enemySheet.AttackReadyTime = 0.3f;
                        enemySheet.MaxContinuousFireCount = 3;
                        enemySheet.ContinuousFireDelayTime = 0.5f;
                        enemySheet.AttackDelayTime = 2.0f;
                        enemySheet.ReloadTime = 2.0f;
                        enemySheet.MaxMagazineCount = 3;

                        enemySheet.RateOfMoveAfterContinuousFire = 0.2f;
                        enemySheet.RateOfEscapeAfterDamaged = 0.3f;
                        enemySheet.RateOfMoveAfterReload = 0.2f;
                        enemySheet.RateOfSafePos = 0.3f;
                    } break;

                    case 4: // LamingtonBoss
                    {
                        // Same values as the Normal Bazooka0 entry.
                        enemySheet.MovingSpeed = 1.3f;
                        enemySheet.HitRate = 1.0f;
                        enemySheet.AttackReadyTime = 5.0f;
                        enemySheet.MaxContinuousFireCount = 1;
                        enemySheet.ContinuousFireDelayTime = 0.0f;
                        enemySheet.AttackDelayTime = 1.0f;
                        enemySheet.ReloadTime = 3.5f;
                        enemySheet.MaxMagazineCount = 1;

                        enemySheet.RateOfMoveAfterContinuousFire = 0.2f;
                        enemySheet.RateOfEscapeAfterDamaged = 0.3f;
                        enemySheet.RateOfMoveAfterReload = 0.2f;
                        enemySheet.RateOfSafePos = 0.3f;
                    } break;

                    case 5: // M24SWSBoss
                    {
                        // Same values as the Normal AK47 entry.
                        enemySheet.MovingSpeed = 1.5f;
                        enemySheet.HitRate = 0.2f;
                        enemySheet.AttackReadyTime = 0.35f;
                        enemySheet.MaxContinuousFireCount = 4;
                        enemySheet.ContinuousFireDelayTime = 0.33f;
                        enemySheet.AttackDelayTime = 2.0f;
                        enemySheet.ReloadTime = 2.5f;
                        enemySheet.MaxMagazineCount = 3;

                        enemySheet.RateOfMoveAfterContinuousFire = 0.2f;
                        enemySheet.RateOfEscapeAfterDamaged = 0.3f;
                        enemySheet.RateOfMoveAfterReload = 0.2f;
                        enemySheet.RateOfSafePos = 0.3f;
                    } break;

                    case 6: // MP40Boss
                    {
                        // Matches the Normal Gatling0 entry except that bursts are capped at 5
                        // shots instead of 11; case 8 below uses these same values.
                        enemySheet.MovingSpeed = 1.3f;
                        enemySheet.HitRate = 0.175f;
                        enemySheet.AttackReadyTime = 0.35f;
                        enemySheet.MaxContinuousFireCount = 5;
                        enemySheet.ContinuousFireDelayTime = 0.1f;
                        enemySheet.AttackDelayTime = 0.0f;
                        enemySheet.ReloadTime = 2.0f;
                        enemySheet.MaxMagazineCount = 3;

                        enemySheet.RateOfMoveAfterContinuousFire = 0.2f;
                        enemySheet.RateOfEscapeAfterDamaged = 0.3f;
                        enemySheet.RateOfMoveAfterReload = 0.2f;
                        enemySheet.RateOfSafePos = 0.3f;
                    } break;

                    case 7: // PistolBoss
                    {
                        enemySheet.MovingSpeed = 1.6f;
                        enemySheet.HitRate = 0.125f;
                        enemySheet.AttackReadyTime = 0.3f;
                        enemySheet.MaxContinuousFireCount = 3;
                        enemySheet.ContinuousFireDelayTime = 0.5f;
                        enemySheet.AttackDelayTime = 2.0f;
                        enemySheet.ReloadTime = 2.0f;
                        enemySheet.MaxMagazineCount = 3;

                        enemySheet.RateOfMoveAfterContinuousFire = 0.2f;
                        enemySheet.RateOfEscapeAfterDamaged = 0.3f;
                        enemySheet.RateOfMoveAfterReload = 0.2f;
                        enemySheet.RateOfSafePos = 0.3f;
                    } break;

                    case 8: // RifleBoss
                    {
                        enemySheet.MovingSpeed = 1.3f;
                        enemySheet.HitRate = 0.175f;
                        enemySheet.AttackReadyTime = 0.35f;
                        enemySheet.MaxContinuousFireCount = 5;
                        enemySheet.ContinuousFireDelayTime = 0.1f;
                        enemySheet.AttackDelayTime = 0.0f;
                        enemySheet.ReloadTime = 2.0f;
                        enemySheet.MaxMagazineCount = 3;

                        enemySheet.RateOfMoveAfterContinuousFire = 0.2f;
                        enemySheet.RateOfEscapeAfterDamaged = 0.3f;
                        enemySheet.RateOfMoveAfterReload = 0.2f;
                        enemySheet.RateOfSafePos = 0.3f;
                    } break;
                }

                // A second switch over the same Appearance. Its cases do not overlap those of the
                // first switch, so only one of the two ever assigns.
                switch(enemySheet.Appearance)
                {
                    case 9: // 데빌보스
                    {
                        // Appearance 9 and 10 both take the Normal Bazooka0 values.
                        enemySheet.MovingSpeed = 1.3f;
                        enemySheet.HitRate = 1.0f;
                        enemySheet.AttackReadyTime = 5.0f;
                        enemySheet.MaxContinuousFireCount = 1;
                        enemySheet.ContinuousFireDelayTime = 0.0f;
                        enemySheet.AttackDelayTime = 1.0f;
                        enemySheet.ReloadTime = 3.5f;
                        enemySheet.MaxMagazineCount = 1;

                        enemySheet.RateOfMoveAfterContinuousFire = 0.2f;
                        enemySheet.RateOfEscapeAfterDamaged = 0.3f;
                        enemySheet.RateOfMoveAfterReload = 0.2f;
                        enemySheet.RateOfSafePos = 0.3f;
                    } break;

                    case 10: // 야차보스
                    {
                        enemySheet.MovingSpeed = 1.3f;
                        enemySheet.HitRate = 1.0f;
                        enemySheet.AttackReadyTime = 5.0f;
                        enemySheet.MaxContinuousFireCount = 1;
                        enemySheet.ContinuousFireDelayTime = 0.0f;
                        enemySheet.AttackDelayTime = 1.0f;
                        enemySheet.ReloadTime = 3.5f;
                        enemySheet.MaxMagazineCount = 1;

                        enemySheet.RateOfMoveAfterContinuousFire = 0.2f;
                        enemySheet.RateOfEscapeAfterDamaged = 0.3f;
                        enemySheet.RateOfMoveAfterReload = 0.2f;
                        enemySheet.RateOfSafePos = 0.3f;
                    } break;
                }
            }
            break;
        }

        // Set for every enemy after the category switch, so any per-case value for these two
        // fields would be overwritten here.
        enemySheet.RateOfSitdown = 0.5f;
        enemySheet.DamagedAnimTime = 1.0f;
    }
    //-----------------------------------------------------------------------------
    public static AIAttackType GetBossAttackType(int BossIndex)
    {
        // Pistol is the result for any BossIndex outside 0 to 9, including 10 and negative values.
        AIAttackType AttackType = AIAttackType.Pistol;
        switch(BossIndex)
        {    
            case 0: // AmmoBoss
                AttackType = AIAttackType.Rifle;
                break;
            case 1: // BazookaBoss
                AttackType = AIAttackType.Rifle;
                break;
            case 2: // DualPistolBoss
                AttackType = AIAttackType.Rifle;
                break;
            case 3: // GatlingBoss
                AttackType = AIAttackType.Pistol;
                break;
            case 4: // LamingtonBoss
                AttackType = AIAttackType.Bazooka;
                break;
            case 5: // M24SWSBoss
                AttackType = AIAttackType.Rifle;
                break;
            case 6: // MP40Boss
                AttackType = AIAttackType.Gatling;
                break;
            case 7: // PistolBoss
                AttackType = AIAttackType.Pistol;
                break;
            case 8: // RifleBoss
                AttackType = AIAttackType.Rifle;
                break;
            case 9: // DevilBoss
                AttackType = AIAttackType.Bazooka;
                break;
        }

        return AttackType;
    }
    //-----------------------------------------------------------------------------
    // 폭탄 설치 시간
    public static float GetInstallBombTime(int Episode)
    {
        // Returns 20 seconds for any episode outside 0 to 10, including negative values. Episode 0
        // gets 15, episode 1 gets 12, and episodes 2 through 10 get 10.
        float InstallBombTime = 20.0f;
        switch(Episode)
        {
            case 0: InstallBombTime = 15.0f; break;
            case 1: InstallBombTime = 12.0f; break;
            case 2: InstallBombTime = 10.0f; break;
            case 3: InstallBombTime = 10.0f; break;
            case 4: InstallBombTime = 10.0f; break;
            case 5: InstallBombTime = 10.0f; break;
            case 6: InstallBombTime = 10.0f; break;
            case 7: InstallBombTime = 10.0f; break;
            case 8: InstallBombTime = 10.0f; break;
            case 9: InstallBombTime = 10.0f; break;
            case 10: InstallBombTime = 10.0f; break;
        }

        return InstallBombTime;
    }
}
