/*
 * Estimates how demanding a stage is by comparing the shots its enemies require against the shots
 * a given spec can land in the stage's play time. Init reads the stage sheet and enemy level
 * sheets, then gets one max-health value for each enemy class and the enemy counts for each class.
 * It then fills three SimulateData profiles in turn: the total demand spec, the same spec with
 * weapon damage only, and, when player abilities are given, the player's own spec. Each profile
 * stores shots per enemy for body and head hits, scales them by enemy counts, and calls
 * SetTotalShotCountBySheet last to derive a minimum play time and a difficulty rate.
 */
#define GG_DEBUG_LOG
#define _DEBUG_LOG_IN_INFORMATION

using UnityEngine;

//==========================================================================
public struct CheckDifficulty
{
    public int EpisodeIndex;
    public int StageIndex;
    public PlayGoalType GoalType;           // Play goal
    public float PlayTime;
    public int MySoldierCount;
    public int EnemyLevel;
    /// <summary>
    /// Max health for each enemy class at this stage's enemy level, filled by GetHealthOfEnemy.
    /// Normal0 to Normal3 use the Colt, Lamington, MP40 and AK47 weapon types, Special uses
    /// Bazooka0, and the middle boss and boss use Colt with their own categories.
    /// </summary>
    public float Health_Normal0;
    public float Health_Normal1;
    public float Health_Normal2;
    public float Health_Normal3;
    public float Health_Special;
    public float Health_MiddleBoss;
    public float Health_Boss;
    public float Damage_Normal0;
    public float Damage_Normal1;
    public float Damage_Normal2;
    public float Damage_Normal3;
    public float Damage_Special;
    public float Damage_MiddleBoss;
    public float Damage_Boss;
    /// <summary>
    /// Wave damage and health totals copied as-is from stageSheet.ELS; Init does no arithmetic with
    /// them.
    /// </summary>
    public float SumWaveDamage1Second;
    public float SumWaveDamage10Second;
    public float SumWaveDamage1Minute;
    public float AvgWaveDamage1Second;
    public float AvgWaveDamage10Second;
    public float AvgWaveDamage1Minute;
    public float AverageHealth;
    public float SumHealth;
    /// <summary>
    /// Per-class enemy counts for the stage. Normal2 adds MP40 and M24SWS counts, and Special adds
    /// Bazooka0 and Gatling0 counts, so each pairs with one health value. The two boss counts are
    /// tallied from the enemy list instead.
    /// </summary>
    public int EnemyCount_Normal0;
    public int EnemyCount_Normal1;
    public int EnemyCount_Normal2;
    public int EnemyCount_Normal3;
    public int EnemyCount_Special;
    public int EnemyCount_MiddleBoss;
    public int EnemyCount_Boss;
    /// <summary>
    /// Three result profiles built from the same enemy health and counts. They differ only in the
    /// damage, rates and fire timing used to turn health into shots.
    /// </summary>
    public SimulateData SD_DemandSpecTotal;
    public SimulateData SD_DemandSpecWeapon;
    public SimulateData SD_PlayerSpec;

    //================================================
    public void Init(EnemyLevelSheetSet ELSS, StageSheet stageSheet, DemandSpec TmpDemandSpec, PlayerAbilities PA, float HitRatePlayer, float HeadRatePlayer)
    {
        // Init's steps depend on each other: health values and enemy counts must be set before any
        // shot-count line, because every per-profile count reads them.
        EpisodeIndex = stageSheet.EpisodeIndex;
        StageIndex = stageSheet.StageIndex;
        GoalType = stageSheet.playGoalType;
        PlayTime = stageSheet.playTime;
        MySoldierCount = 0;
        // MySoldierCount stays 0 when the stage lists no soldier sheets; otherwise it equals the
        // list's count.
        if (stageSheet.listMySoldierSheet.Count > 0)
        {
            MySoldierCount = stageSheet.listMySoldierSheet.Count;
        }

        //-----------------------------------------------
        SD_DemandSpecTotal.demandSpec.Copy(TmpDemandSpec);
        // Head-shot damage comes from CVPlay.GetDamageEnemyPart for the head, applied to the
        // spec's total damage. It is the divisor for every head-shot count of this profile.
        SD_DemandSpecTotal.DamageHeadShot = CVPlay.GetDamageEnemyPart(PartOfBody.Head, SD_DemandSpecTotal.demandSpec.DamageTotal);
        // Max shot count and shot count valid
        SD_DemandSpecTotal.MaxShotCount = Supporter.Truncate(PlayTime / 60f * SD_DemandSpecTotal.demandSpec.ShotCountIn60Sec);
        // Valid shots scale the maximum by the hit rate. For example, 60 shots at HitRate 0.5 give
        // 30 before Supporter.Truncate. SetTotalShotCountBySheet later divides by this value.
        SD_DemandSpecTotal.ShotCountValid = Supporter.Truncate(SD_DemandSpecTotal.MaxShotCount * SD_DemandSpecTotal.demandSpec.HitRate);

        //------------------------------------------------------------
        EnemyLevel = CVEnemiesAbilities.GetEnemyLevel(EpisodeIndex, StageIndex);
        Health_Normal0 = GetHealthOfEnemy(ELSS, EnemyCategory.Normal, EnemyWeaponType.Colt, EnemyLevel, -1);
        Health_Normal1 = GetHealthOfEnemy(ELSS, EnemyCategory.Normal, EnemyWeaponType.Lamington, EnemyLevel, -1);
        Health_Normal2 = GetHealthOfEnemy(ELSS, EnemyCategory.Normal, EnemyWeaponType.MP40, EnemyLevel, -1);
        Health_Normal3 = GetHealthOfEnemy(ELSS, EnemyCategory.Normal, EnemyWeaponType.AK47, EnemyLevel, -1);
        Health_Special = GetHealthOfEnemy(ELSS, EnemyCategory.Normal, EnemyWeaponType.Bazooka0, EnemyLevel, -1);
        Health_MiddleBoss = GetHealthOfEnemy(ELSS, EnemyCategory.MiddleBoss, EnemyWeaponType.Colt, EnemyLevel, -1);
        Health_Boss = GetHealthOfEnemy(ELSS, EnemyCategory.Boss, EnemyWeaponType.Colt, EnemyLevel, EpisodeIndex);
        //------------------------------------------------------------
        SumWaveDamage1Second = stageSheet.ELS.SumWaveDamage1Second;
        SumWaveDamage10Second = stageSheet.ELS.SumWaveDamage10Second;
        SumWaveDamage1Minute = stageSheet.ELS.SumWaveDamage1Minute;
        AvgWaveDamage1Second = stageSheet.ELS.AvgWaveDamage1Second;
        AvgWaveDamage10Second = stageSheet.ELS.AvgWaveDamage10Second;
        AvgWaveDamage1Minute = stageSheet.ELS.AvgWaveDamage1Minute;
        AverageHealth = stageSheet.ELS.AverageHealth;
        SumHealth = stageSheet.ELS.SumHealth;
        EnemyCount_Normal0 = stageSheet.ELS.EnemyCount_Colt;
        EnemyCount_Normal1 = stageSheet.ELS.EnemyCount_Lamington;
        EnemyCount_Normal2 = stageSheet.ELS.EnemyCount_MP40 + stageSheet.ELS.EnemyCount_M24SWS;
        EnemyCount_Normal3 = stageSheet.ELS.EnemyCount_AK47;
        EnemyCount_Special = stageSheet.ELS.EnemyCount_Bazooka0 + stageSheet.ELS.EnemyCount_Gatling0;
        EnemyCount_MiddleBoss = 0;
        EnemyCount_Boss = 0;
        // Middle bosses and bosses are counted by walking listEnemies and checking each entry's
        // category. Entries of any other category add nothing here. Both counters are zeroed just
        // above, so each Init recounts from scratch.
        for (int i = 0; i < stageSheet.ELS.listEnemies.Count; i++)
        {
            if (stageSheet.ELS.listEnemies[i].enemyCategory == EnemyCategory.MiddleBoss)
            {
                EnemyCount_MiddleBoss += 1;
            }
            else if (stageSheet.ELS.listEnemies[i].enemyCategory == EnemyCategory.Boss)
            {
                EnemyCount_Boss += 1;
            }
        }

        //-----------------------------------------------
        SD_DemandSpecTotal.NormalShotCount_Normal0 = Mathf.CeilToInt(Health_Normal0 / SD_DemandSpecTotal.demandSpec.DamageTotal);
        SD_DemandSpecTotal.NormalShotCount_Normal1 = Mathf.CeilToInt(Health_Normal1 / SD_DemandSpecTotal.demandSpec.DamageTotal);
        SD_DemandSpecTotal.NormalShotCount_Normal2 = Mathf.CeilToInt(Health_Normal2 / SD_DemandSpecTotal.demandSpec.DamageTotal);
        SD_DemandSpecTotal.NormalShotCount_Normal3 = Mathf.CeilToInt(Health_Normal3 / SD_DemandSpecTotal.demandSpec.DamageTotal);
        SD_DemandSpecTotal.NormalShotCount_Special = Mathf.CeilToInt(Health_Special / SD_DemandSpecTotal.demandSpec.DamageTotal);
        SD_DemandSpecTotal.NormalShotCount_MiddleBoss = Mathf.CeilToInt(Health_MiddleBoss / SD_DemandSpecTotal.demandSpec.DamageTotal);
        SD_DemandSpecTotal.NormalShotCount_Boss = Mathf.CeilToInt(Health_Boss / SD_DemandSpecTotal.demandSpec.DamageTotal);
        // Same rounding as the body-hit counts, but divided by head-shot damage. A higher head
        // damage gives a smaller count: health 250 and head damage 120 give 2.08, which becomes 3.
        SD_DemandSpecTotal.HeadShotCount_Normal0 = Mathf.CeilToInt(Health_Normal0 / SD_DemandSpecTotal.DamageHeadShot);
        SD_DemandSpecTotal.HeadShotCount_Normal1 = Mathf.CeilToInt(Health_Normal1 / SD_DemandSpecTotal.DamageHeadShot);
        SD_DemandSpecTotal.HeadShotCount_Normal2 = Mathf.CeilToInt(Health_Normal2 / SD_DemandSpecTotal.DamageHeadShot);
        SD_DemandSpecTotal.HeadShotCount_Normal3 = Mathf.CeilToInt(Health_Normal3 / SD_DemandSpecTotal.DamageHeadShot);
        SD_DemandSpecTotal.HeadShotCount_Special = Mathf.CeilToInt(Health_Special / SD_DemandSpecTotal.DamageHeadShot);
        SD_DemandSpecTotal.HeadShotCount_MiddleBoss = Mathf.CeilToInt(Health_MiddleBoss / SD_DemandSpecTotal.DamageHeadShot);
        SD_DemandSpecTotal.HeadShotCount_Boss = Mathf.CeilToInt(Health_Boss / SD_DemandSpecTotal.DamageHeadShot);
        // Stage-wide shots for a class weight the per-enemy count by the share of kills made with
        // body hits. For example, 10 enemies, a normal-shot rate of 0.7 and 5 shots each give
        // ceil(35) = 35. Rounding up happens once per class, after the product.
        SD_DemandSpecTotal.NormalShotCount_Normal0BySheet = Mathf.CeilToInt(EnemyCount_Normal0 * SD_DemandSpecTotal.demandSpec.GetNormalShotRate() * SD_DemandSpecTotal.NormalShotCount_Normal0);
        SD_DemandSpecTotal.NormalShotCount_Normal1BySheet = Mathf.CeilToInt(EnemyCount_Normal1 * SD_DemandSpecTotal.demandSpec.GetNormalShotRate() * SD_DemandSpecTotal.NormalShotCount_Normal1);
        SD_DemandSpecTotal.NormalShotCount_Normal2BySheet = Mathf.CeilToInt(EnemyCount_Normal2 * SD_DemandSpecTotal.demandSpec.GetNormalShotRate() * SD_DemandSpecTotal.NormalShotCount_Normal2);
        SD_DemandSpecTotal.NormalShotCount_Normal3BySheet = Mathf.CeilToInt(EnemyCount_Normal3 * SD_DemandSpecTotal.demandSpec.GetNormalShotRate() * SD_DemandSpecTotal.NormalShotCount_Normal3);
        SD_DemandSpecTotal.NormalShotCount_SpecialBySheet = Mathf.CeilToInt(EnemyCount_Special * SD_DemandSpecTotal.demandSpec.GetNormalShotRate() * SD_DemandSpecTotal.NormalShotCount_Special);
        SD_DemandSpecTotal.NormalShotCount_MiddleBossBySheet = Mathf.CeilToInt(EnemyCount_MiddleBoss * SD_DemandSpecTotal.demandSpec.GetNormalShotRate() * SD_DemandSpecTotal.NormalShotCount_MiddleBoss);
        SD_DemandSpecTotal.NormalShotCount_BossBySheet = Mathf.CeilToInt(EnemyCount_Boss * SD_DemandSpecTotal.demandSpec.GetNormalShotRate() * SD_DemandSpecTotal.NormalShotCount_Boss);
        // Head-shot share of the stage-wide shots uses HeadRate in place of the normal-shot rate.
        // For example, 10 enemies, HeadRate 0.3 and 3 shots each give ceil(9) = 9.
        SD_DemandSpecTotal.HeadShotCount_Normal0BySheet = Mathf.CeilToInt(EnemyCount_Normal0 * SD_DemandSpecTotal.demandSpec.HeadRate * SD_DemandSpecTotal.HeadShotCount_Normal0);
        SD_DemandSpecTotal.HeadShotCount_Normal1BySheet = Mathf.CeilToInt(EnemyCount_Normal1 * SD_DemandSpecTotal.demandSpec.HeadRate * SD_DemandSpecTotal.HeadShotCount_Normal1);
        SD_DemandSpecTotal.HeadShotCount_Normal2BySheet = Mathf.CeilToInt(EnemyCount_Normal2 * SD_DemandSpecTotal.demandSpec.HeadRate * SD_DemandSpecTotal.HeadShotCount_Normal2);
        SD_DemandSpecTotal.HeadShotCount_Normal3BySheet = Mathf.CeilToInt(EnemyCount_Normal3 * SD_DemandSpecTotal.demandSpec.HeadRate * SD_DemandSpecTotal.HeadShotCount_Normal3);
        SD_DemandSpecTotal.HeadShotCount_SpecialBySheet = Mathf.CeilToInt(EnemyCount_Special * SD_DemandSpecTotal.demandSpec.HeadRate * SD_DemandSpecTotal.HeadShotCount_Special);
        SD_DemandSpecTotal.HeadShotCount_MiddleBossBySheet = Mathf.CeilToInt(EnemyCount_MiddleBoss * SD_DemandSpecTotal.demandSpec.HeadRate * SD_DemandSpecTotal.HeadShotCount_MiddleBoss);
        SD_DemandSpecTotal.HeadShotCount_BossBySheet = Mathf.CeilToInt(EnemyCount_Boss * SD_DemandSpecTotal.demandSpec.HeadRate * SD_DemandSpecTotal.HeadShotCount_Boss);
        // Must run after all fourteen BySheet fields and ShotCountValid are set, since it sums
        // them and divides by ShotCountValid.
        SD_DemandSpecTotal.SetTotalShotCountBySheet();

        //-----------------------------------------------
        SD_DemandSpecWeapon.demandSpec.Copy(TmpDemandSpec);
        SD_DemandSpecWeapon.demandSpec.DamageTotal = TmpDemandSpec.DamageWeapon;
        SD_DemandSpecWeapon.DamageHeadShot = CVPlay.GetDamageEnemyPart(PartOfBody.Head, SD_DemandSpecWeapon.demandSpec.DamageTotal);
        // Max and valid shots are recomputed from this profile's own copied spec, using the same
        // formula as the total profile.
        SD_DemandSpecWeapon.MaxShotCount = Supporter.Truncate(PlayTime / 60f * SD_DemandSpecWeapon.demandSpec.ShotCountIn60Sec);
        SD_DemandSpecWeapon.ShotCountValid = Supporter.Truncate(SD_DemandSpecWeapon.MaxShotCount * SD_DemandSpecWeapon.demandSpec.HitRate);
        SD_DemandSpecWeapon.NormalShotCount_Normal0 = Mathf.CeilToInt(Health_Normal0 / SD_DemandSpecWeapon.demandSpec.DamageTotal);
        SD_DemandSpecWeapon.NormalShotCount_Normal1 = Mathf.CeilToInt(Health_Normal1 / SD_DemandSpecWeapon.demandSpec.DamageTotal);
        SD_DemandSpecWeapon.NormalShotCount_Normal2 = Mathf.CeilToInt(Health_Normal2 / SD_DemandSpecWeapon.demandSpec.DamageTotal);
        SD_DemandSpecWeapon.NormalShotCount_Normal3 = Mathf.CeilToInt(Health_Normal3 / SD_DemandSpecWeapon.demandSpec.DamageTotal);
        SD_DemandSpecWeapon.NormalShotCount_Special = Mathf.CeilToInt(Health_Special / SD_DemandSpecWeapon.demandSpec.DamageTotal);
        SD_DemandSpecWeapon.NormalShotCount_MiddleBoss = Mathf.CeilToInt(Health_MiddleBoss / SD_DemandSpecWeapon.demandSpec.DamageTotal);
        SD_DemandSpecWeapon.NormalShotCount_Boss = Mathf.CeilToInt(Health_Boss / SD_DemandSpecWeapon.demandSpec.DamageTotal);
        SD_DemandSpecWeapon.HeadShotCount_Normal0 = Mathf.CeilToInt(Health_Normal0 / SD_DemandSpecWeapon.DamageHeadShot);
        SD_DemandSpecWeapon.HeadShotCount_Normal1 = Mathf.CeilToInt(Health_Normal1 / SD_DemandSpecWeapon.DamageHeadShot);
        SD_DemandSpecWeapon.HeadShotCount_Normal2 = Mathf.CeilToInt(Health_Normal2 / SD_DemandSpecWeapon.DamageHeadShot);
        SD_DemandSpecWeapon.HeadShotCount_Normal3 = Mathf.CeilToInt(Health_Normal3 / SD_DemandSpecWeapon.DamageHeadShot);
        SD_DemandSpecWeapon.HeadShotCount_Special = Mathf.CeilToInt(Health_Special / SD_DemandSpecWeapon.DamageHeadShot);
        SD_DemandSpecWeapon.HeadShotCount_MiddleBoss = Mathf.CeilToInt(Health_MiddleBoss / SD_DemandSpecWeapon.DamageHeadShot);
        SD_DemandSpecWeapon.HeadShotCount_Boss = Mathf.CeilToInt(Health_Boss / SD_DemandSpecWeapon.DamageHeadShot);
        SD_DemandSpecWeapon.NormalShotCount_Normal0BySheet = Mathf.CeilToInt(EnemyCount_Normal0 * SD_DemandSpecWeapon.demandSpec.GetNormalShotRate() * SD_DemandSpecWeapon.NormalShotCount_Normal0);
        SD_DemandSpecWeapon.NormalShotCount_Normal1BySheet = Mathf.CeilToInt(EnemyCount_Normal1 * SD_DemandSpecWeapon.demandSpec.GetNormalShotRate() * SD_DemandSpecWeapon.NormalShotCount_Normal1);
        SD_DemandSpecWeapon.NormalShotCount_Normal2BySheet = Mathf.CeilToInt(EnemyCount_Normal2 * SD_DemandSpecWeapon.demandSpec.GetNormalShotRate() * SD_DemandSpecWeapon.NormalShotCount_Normal2);
        SD_DemandSpecWeapon.NormalShotCount_Normal3BySheet = Mathf.CeilToInt(EnemyCount_Normal3 * SD_DemandSpecWeapon.demandSpec.GetNormalShotRate() * SD_DemandSpecWeapon.NormalShotCount_Normal3);
        SD_DemandSpecWeapon.NormalShotCount_SpecialBySheet = Mathf.CeilToInt(EnemyCount_Special * SD_DemandSpecWeapon.demandSpec.GetNormalShotRate() * SD_DemandSpecWeapon.NormalShotCount_Special);
        SD_DemandSpecWeapon.NormalShotCount_MiddleBossBySheet = Mathf.CeilToInt(EnemyCount_MiddleBoss * SD_DemandSpecWeapon.demandSpec.GetNormalShotRate() * SD_DemandSpecWeapon.NormalShotCount_MiddleBoss);
        SD_DemandSpecWeapon.NormalShotCount_BossBySheet = Mathf.CeilToInt(EnemyCount_Boss * SD_DemandSpecWeapon.demandSpec.GetNormalShotRate() * SD_DemandSpecWeapon.NormalShotCount_Boss);
        SD_DemandSpecWeapon.HeadShotCount_Normal0BySheet = Mathf.CeilToInt(EnemyCount_Normal0 * SD_DemandSpecWeapon.demandSpec.HeadRate * SD_DemandSpecWeapon.HeadShotCount_Normal0);
        SD_DemandSpecWeapon.HeadShotCount_Normal1BySheet = Mathf.CeilToInt(EnemyCount_Normal1 * SD_DemandSpecWeapon.demandSpec.HeadRate * SD_DemandSpecWeapon.HeadShotCount_Normal1);
        SD_DemandSpecWeapon.HeadShotCount_Normal2BySheet = Mathf.CeilToInt(EnemyCount_Normal2 * SD_DemandSpecWeapon.demandSpec.HeadRate * SD_DemandSpecWeapon.HeadShotCount_Normal2);
        SD_DemandSpecWeapon.HeadShotCount_Normal3BySheet = Mathf.CeilToInt(EnemyCount_Normal3 * SD_DemandSpecWeapon.demandSpec.HeadRate * SD_DemandSpecWeapon.HeadShotCount_Normal3);
        SD_DemandSpecWeapon.HeadShotCount_SpecialBySheet = Mathf.CeilToInt(EnemyCount_Special * SD_DemandSpecWeapon.demandSpec.HeadRate * SD_DemandSpecWeapon.HeadShotCount_Special);
        SD_DemandSpecWeapon.HeadShotCount_MiddleBossBySheet = Mathf.CeilToInt(EnemyCount_MiddleBoss * SD_DemandSpecWeapon.demandSpec.HeadRate * SD_DemandSpecWeapon.HeadShotCount_MiddleBoss);
        SD_DemandSpecWeapon.HeadShotCount_BossBySheet = Mathf.CeilToInt(EnemyCount_Boss * SD_DemandSpecWeapon.demandSpec.HeadRate * SD_DemandSpecWeapon.HeadShotCount_Boss);
        SD_DemandSpecWeapon.SetTotalShotCountBySheet();

        // The player profile is filled only when player abilities are given. Without them,
        // SD_PlayerSpec keeps whatever values it already held.
        if (PA != null)
        {
            //-----------------------------------------------
            SD_PlayerSpec.demandSpec.HitRate = HitRatePlayer;
            SD_PlayerSpec.demandSpec.HeadRate = HeadRatePlayer;
            SD_PlayerSpec.demandSpec.BulletCount = PA.BulletCount;
            SD_PlayerSpec.demandSpec.CycleTime = PA.GetCycleTime();
            SD_PlayerSpec.demandSpec.DamageTotal = PA.Damage;
            // Head damage is derived from the player's raw damage in the same way as the demand
            // profiles, so the three profiles stay comparable.
            SD_PlayerSpec.DamageHeadShot = CVPlay.GetDamageEnemyPart(PartOfBody.Head, SD_PlayerSpec.demandSpec.DamageTotal);
            // Shots per 60 seconds come from PA.GetFireCountInSecond(60f). MaxShotCount below then
            // scales this by the stage's play time.
            SD_PlayerSpec.demandSpec.ShotCountIn60Sec = PA.GetFireCountInSecond(60f);
            // Max shot count and shot count valid
            SD_PlayerSpec.MaxShotCount = Supporter.Truncate(stageSheet.playTime / 60f * SD_PlayerSpec.demandSpec.ShotCountIn60Sec);
            SD_PlayerSpec.ShotCountValid = Supporter.Truncate(SD_PlayerSpec.MaxShotCount * SD_PlayerSpec.demandSpec.HitRate);

            //------------------------------------------------------------
            SD_PlayerSpec.NormalShotCount_Normal0 = Mathf.CeilToInt(Health_Normal0 / SD_PlayerSpec.demandSpec.DamageTotal);
            SD_PlayerSpec.NormalShotCount_Normal1 = Mathf.CeilToInt(Health_Normal1 / SD_PlayerSpec.demandSpec.DamageTotal);
            SD_PlayerSpec.NormalShotCount_Normal2 = Mathf.CeilToInt(Health_Normal2 / SD_PlayerSpec.demandSpec.DamageTotal);
            SD_PlayerSpec.NormalShotCount_Normal3 = Mathf.CeilToInt(Health_Normal3 / SD_PlayerSpec.demandSpec.DamageTotal);
            SD_PlayerSpec.NormalShotCount_Special = Mathf.CeilToInt(Health_Special / SD_PlayerSpec.demandSpec.DamageTotal);
            SD_PlayerSpec.NormalShotCount_MiddleBoss = Mathf.CeilToInt(Health_MiddleBoss / SD_PlayerSpec.demandSpec.DamageTotal);
            SD_PlayerSpec.NormalShotCount_Boss = Mathf.CeilToInt(Health_Boss / SD_PlayerSpec.demandSpec.DamageTotal);
            SD_PlayerSpec.HeadShotCount_Normal0 = Mathf.CeilToInt(Health_Normal0 / SD_PlayerSpec.DamageHeadShot);
            SD_PlayerSpec.HeadShotCount_Normal1 = Mathf.CeilToInt(Health_Normal1 / SD_PlayerSpec.DamageHeadShot);
            SD_PlayerSpec.HeadShotCount_Normal2 = Mathf.CeilToInt(Health_Normal2 / SD_PlayerSpec.DamageHeadShot);
            SD_PlayerSpec.HeadShotCount_Normal3 = Mathf.CeilToInt(Health_Normal3 / SD_PlayerSpec.DamageHeadShot);
            SD_PlayerSpec.HeadShotCount_Special = Mathf.CeilToInt(Health_Special / SD_PlayerSpec.DamageHeadShot);
            SD_PlayerSpec.HeadShotCount_MiddleBoss = Mathf.CeilToInt(Health_MiddleBoss / SD_PlayerSpec.DamageHeadShot);
            SD_PlayerSpec.HeadShotCount_Boss = Mathf.CeilToInt(Health_Boss / SD_PlayerSpec.DamageHeadShot);
            SD_PlayerSpec.NormalShotCount_Normal0BySheet = Mathf.CeilToInt(EnemyCount_Normal0 * SD_PlayerSpec.demandSpec.GetNormalShotRate() * SD_PlayerSpec.NormalShotCount_Normal0);
            SD_PlayerSpec.NormalShotCount_Normal1BySheet = Mathf.CeilToInt(EnemyCount_Normal1 * SD_PlayerSpec.demandSpec.GetNormalShotRate() * SD_PlayerSpec.NormalShotCount_Normal1);
            SD_PlayerSpec.NormalShotCount_Normal2BySheet = Mathf.CeilToInt(EnemyCount_Normal2 * SD_PlayerSpec.demandSpec.GetNormalShotRate() * SD_PlayerSpec.NormalShotCount_Normal2);
            SD_PlayerSpec.NormalShotCount_Normal3BySheet = Mathf.CeilToInt(EnemyCount_Normal3 * SD_PlayerSpec.demandSpec.GetNormalShotRate() * SD_PlayerSpec.NormalShotCount_Normal3);
            SD_PlayerSpec.NormalShotCount_SpecialBySheet = Mathf.CeilToInt(EnemyCount_Special * SD_PlayerSpec.demandSpec.GetNormalShotRate() * SD_PlayerSpec.NormalShotCount_Special);
            SD_PlayerSpec.NormalShotCount_MiddleBossBySheet = Mathf.CeilToInt(EnemyCount_MiddleBoss * SD_PlayerSpec.demandSpec.GetNormalShotRate() * SD_PlayerSpec.NormalShotCount_MiddleBoss);
            SD_PlayerSpec.NormalShotCount_BossBySheet = Mathf.CeilToInt(EnemyCount_Boss * SD_PlayerSpec.demandSpec.GetNormalShotRate() * SD_PlayerSpec.NormalShotCount_Boss);
            SD_PlayerSpec.HeadShotCount_Normal0BySheet = Mathf.CeilToInt(EnemyCount_Normal0 * SD_PlayerSpec.demandSpec.HeadRate * SD_PlayerSpec.HeadShotCount_Normal0);
            SD_PlayerSpec.HeadShotCount_Normal1BySheet = Mathf.CeilToInt(EnemyCount_Normal1 * SD_PlayerSpec.demandSpec.HeadRate * SD_PlayerSpec.HeadShotCount_Normal1);
            SD_PlayerSpec.HeadShotCount_Normal2BySheet = Mathf.CeilToInt(EnemyCount_Normal2 * SD_PlayerSpec.demandSpec.HeadRate * SD_PlayerSpec.HeadShotCount_Normal2);
            SD_PlayerSpec.HeadShotCount_Normal3BySheet = Mathf.CeilToInt(EnemyCount_Normal3 * SD_PlayerSpec.demandSpec.HeadRate * SD_PlayerSpec.HeadShotCount_Normal3);
            SD_PlayerSpec.HeadShotCount_SpecialBySheet = Mathf.CeilToInt(EnemyCount_Special * SD_PlayerSpec.demandSpec.HeadRate * SD_PlayerSpec.HeadShotCount_Special);
            SD_PlayerSpec.HeadShotCount_MiddleBossBySheet = Mathf.CeilToInt(EnemyCount_MiddleBoss * SD_PlayerSpec.demandSpec.HeadRate * SD_PlayerSpec.HeadShotCount_MiddleBoss);
            SD_PlayerSpec.HeadShotCount_BossBySheet = Mathf.CeilToInt(EnemyCount_Boss * SD_PlayerSpec.demandSpec.HeadRate * SD_PlayerSpec.HeadShotCount_Boss);
            SD_PlayerSpec.SetTotalShotCountBySheet();
        }
    }

    //----------------------------------------
    float GetHealthOfEnemy(EnemyLevelSheetSet ELSS, EnemyCategory enemyCategory, EnemyWeaponType enemyWeaponType, int enemyLevel, int appearance)
    {
        // Builds a temporary EnemySheet with only category, weapon type, level and appearance set.
        // ELSS fills in the rest through the ref call, and only MaxHealth is read back.
        EnemySheet enemySheet = new EnemySheet();
        enemySheet.enemyCategory = enemyCategory;
        enemySheet.WeaponType = enemyWeaponType;
        enemySheet.enemyLevel = enemyLevel;
        enemySheet.Appearance = appearance;
        float v = 0;
        // With no ELSS the health stays 0. Every shot count built on it then becomes 0 as well.
        if (ELSS != null)
        {
            ELSS.SetEnemyAbilities(ref enemySheet, false);
            v = enemySheet.MaxHealth;
        }
        return v;
    }
    
}

//==========================================================================
public struct SimulateData
{
    /// <summary>
    /// Each profile carries its own copy of the spec. Changing one profile's demandSpec values
    /// leaves the others untouched.
    /// </summary>
    public DemandSpec demandSpec;
    /// <summary>
    /// Per-shot damage on a head hit; every HeadShotCount field divides enemy health by it.
    /// </summary>
    public float DamageHeadShot;
    /// <summary>
    /// Shots the spec can fire in the stage's play time; ShotCountValid is the part of these
    /// expected to hit.
    /// </summary>
    public int MaxShotCount;
    public int ShotCountValid;
    public int NormalShotCount_Normal0;
    public int NormalShotCount_Normal1;
    public int NormalShotCount_Normal2;
    public int NormalShotCount_Normal3;
    public int NormalShotCount_Special;
    public int NormalShotCount_MiddleBoss;
    public int NormalShotCount_Boss;
    public int HeadShotCount_Normal0;
    public int HeadShotCount_Normal1;
    public int HeadShotCount_Normal2;
    public int HeadShotCount_Normal3;
    public int HeadShotCount_Special;
    public int HeadShotCount_MiddleBoss;
    public int HeadShotCount_Boss;
    public int NormalShotCount_Normal0BySheet;
    public int NormalShotCount_Normal1BySheet;
    public int NormalShotCount_Normal2BySheet;
    public int NormalShotCount_Normal3BySheet;
    public int NormalShotCount_SpecialBySheet;
    public int NormalShotCount_MiddleBossBySheet;
    public int NormalShotCount_BossBySheet;
    public int HeadShotCount_Normal0BySheet;
    public int HeadShotCount_Normal1BySheet;
    public int HeadShotCount_Normal2BySheet;
    public int HeadShotCount_Normal3BySheet;
    public int HeadShotCount_SpecialBySheet;
    public int HeadShotCount_MiddleBossBySheet;
    public int HeadShotCount_BossBySheet;
    /// <summary>
    /// Sum of all fourteen BySheet fields: the shots the whole stage's enemies require.
    /// </summary>
    public int TotalShotCountBySheet;
    /// <summary>
    /// Shortest time to fire TotalShotCountBySheet shots, built from magazine cycles plus
    /// single-shot delays.
    /// </summary>
    public float MinPlayTime;
    /// <summary>
    /// Required shots divided by valid shots, or 0 when no shot is valid.
    /// </summary>
    public float DifficultyRate;
    public void SetTotalShotCountBySheet()
    {
        // Every BySheet field must be set before this call, since the sum reads all of them at
        // once.
        TotalShotCountBySheet = 
              NormalShotCount_Normal0BySheet + NormalShotCount_Normal1BySheet + NormalShotCount_Normal2BySheet + NormalShotCount_Normal3BySheet + NormalShotCount_SpecialBySheet + NormalShotCount_MiddleBossBySheet + NormalShotCount_BossBySheet
            + HeadShotCount_Normal0BySheet + HeadShotCount_Normal1BySheet + HeadShotCount_Normal2BySheet + HeadShotCount_Normal3BySheet + HeadShotCount_SpecialBySheet + HeadShotCount_MiddleBossBySheet + HeadShotCount_BossBySheet;
        // With zero or negative BulletCount the timing step is skipped. MinPlayTime then keeps its
        // prior value before the clamp below.
        if (demandSpec.BulletCount > 0)
        {
            // v is the number of full magazines and m the leftover shots. For example, 35 shots
            // with 10 bullets give v = 3 and m = 5, so the time is 3 cycles plus 5 fire delays.
            int v = (int)TotalShotCountBySheet / (int)demandSpec.BulletCount;
            int m = (int)TotalShotCountBySheet % (int)demandSpec.BulletCount;
            MinPlayTime = v * demandSpec.CycleTime + m * demandSpec.FireDelayTime;
            // 마지막 사격 후 저장되는 시간을 빼준다
            if (m <= 0)
            {
                // When the shots divide evenly, for example 30 shots with 10 bullets (v = 3, m =
                // 0), the last cycle's reload and fire delay are taken off.
                MinPlayTime -= (demandSpec.ReloadTime + demandSpec.FireDelayTime);
            }
            else
            {
                // With leftover shots, only one fire delay is removed. In the 35-shot example the
                // time becomes 3 × CycleTime + 4 × FireDelayTime.
                MinPlayTime -= demandSpec.FireDelayTime;
            }
        }
        if (MinPlayTime <= 0)
        {
            // The floor of 0.001 keeps MinPlayTime positive. This covers a single cycle whose
            // reload and delay outweigh it, and the skipped branch on a fresh struct.
            MinPlayTime = 0.001f;
        }
        if (ShotCountValid > 0)
        {
            // For example, 36 required shots against 30 valid shots give 1.2. A value above 1
            // means the sheet needs more shots than the spec is expected to land in the play time.
            DifficultyRate = (float)TotalShotCountBySheet / (float)ShotCountValid;
        }
        else
        {
            // No valid shots gives 0 rather than dividing by zero. A rate of 0 can therefore mean
            // either no valid shots or no required shots.
            DifficultyRate = 0f;
        }
    }
}
