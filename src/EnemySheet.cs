/*
 * Describes one enemy: spawn and group placement, behaviour settings and combat stats. The copy
 * constructor and CopyEnemySheet always copy combat stats and copy placement and behaviour only on
 * request, so a sheet can take refreshed stats and keep its placement. SetDamageAverage turns the
 * combat stats into an estimated damage rate, and GetAIAttackType maps category and weapon to an
 * attack type; EnemyLevelSheet uses both when it builds wave statistics.
 */
using UnityEngine;
using System;

[Serializable]
public class EnemySheet
{
    public EnemySheet()
    {

    }

    public EnemySheet(EnemySheet ES,bool CopyPlayData)
    {
        CopyEnemySheet(ES, CopyPlayData);
    }

    public int SpawnIndex = -1;//어느 스폰 위치에서 생성되는지 index, 몇번째 enmy의 정보로 생성됨
    public int GroupIndex = -1;//어느 그룹에 속하는지, 그룹 = 몇번째 enemy
    public int FightIndex = -1;//싸우는 중인 그룹이 있는지 여부, 만약 있다면 다른 그룹은 대기한다.
    public int HideIndex = -1;//숨는 중인 그룹의 여부, 만약 있다면 같은 op는 대기한다.
    public int RunAwayIndex = -1;//도망가는 중인 그룹의 여부, 만약 있다면 같은 op는 대기한다.

    public int OptionValue0 = -1;//추가 옵션
    
    /// <summary>
    /// With CopyPlayData false only the fields from WeaponType onward are overwritten, so the
    /// receiver keeps its own category, level, spawn data, Puase, Appearance and IsNewSpawn.
    /// </summary>
    public void CopyEnemySheet(EnemySheet ES,bool CopyPlayData)
    {
        if (CopyPlayData)
        {
            enemyCategory = ES.enemyCategory;

            enemyLevel = ES.enemyLevel;
            
            spawnPosition = ES.spawnPosition;

            movingPattern = ES.movingPattern;

            MaxEnemyCount = ES.MaxEnemyCount;
            SpawnIndex = ES.SpawnIndex;//어느 스폰 위치에서 생성되는지 index, 몇번째 enmy의 정보로 생성됨
            GroupIndex = ES.GroupIndex;//어느 그룹에 속하는지, 그룹 = 몇번째 enemy
            FightIndex = ES.FightIndex ;//싸우는 중인 그룹이 있는지 여부, 만약 있다면 다른 그룹은 대기한다.
            HideIndex = ES.HideIndex;//숨는 중인 그룹의 여부, 만약 있다면 같은 op는 대기한다.
            RunAwayIndex = ES.RunAwayIndex;//도망가는 중인 그룹의 여부, 만약 있다면 같은 op는 대기한다.
            DelayTimeSpawn = ES.DelayTimeSpawn;
            OptionValue0 = ES.OptionValue0;//추가 옵션
            TargetOrder = ES.TargetOrder;
            Puase = ES.Puase;
            Appearance = ES.Appearance;
            RateHealthOfRunAway = ES.RateHealthOfRunAway;
            TimeOfRunAway = ES.TimeOfRunAway;
            // IsNewSpawn travels with play data, so wave snapshots in EnemyLevelSheet keep the
            // flag set when the enemy arrived in that step.
            IsNewSpawn = ES.IsNewSpawn;

        }

        WeaponType = ES.WeaponType;

        MaxHealth = ES.MaxHealth;

        MovingSpeed = ES.MovingSpeed;

        Damage = ES.Damage;

        HitRate = ES.HitRate;

        AttackReadyTime = ES.AttackReadyTime;

        MaxContinuousFireCount = ES.MaxContinuousFireCount;

        ContinuousFireDelayTime = ES.ContinuousFireDelayTime;

        AttackDelayTime = ES.AttackDelayTime;

        ReloadTime = ES.ReloadTime;

        MaxMagazineCount = ES.MaxMagazineCount;

        RateOfMoveAfterContinuousFire = ES.RateOfMoveAfterContinuousFire;

        RateOfEscapeAfterDamaged = ES.RateOfEscapeAfterDamaged;

        RateOfMoveAfterReload = ES.RateOfMoveAfterReload;

        RateOfSitdown = ES.RateOfSitdown;

        RateOfSafePos = ES.RateOfSafePos;

        DamagedAnimTime = ES.DamagedAnimTime;
    }

    public EnemyCategory enemyCategory;

    public int enemyLevel;

    public EnemySpawnPosition spawnPosition;

    public EnemyMovingPattern movingPattern;

    /// <summary>
    /// The wave replay in EnemyLevelSheet reads this as the alive-count limit that applies once
    /// this enemy has spawned.
    /// </summary>
    public int MaxEnemyCount;

    /// <summary>
    /// When set, the wave replay in EnemyLevelSheet spawns nothing more after this enemy until
    /// every live enemy has been removed.
    /// </summary>
    public bool Puase;

    public int Appearance;

    
    public float RateHealthOfRunAway;//이 수치 밑으로 체력바가 빠지면 도망간다
    
    public float TimeOfRunAway;//도망가는 시간

    public float DelayTimeSpawn;

    public TargetOrderOfEnemy TargetOrder;


    public EnemyWeaponType WeaponType;

    public float MaxHealth;

    public float MovingSpeed;

    public float Damage;

    public float HitRate;

    public float AttackReadyTime;

    public int MaxContinuousFireCount;

    public float ContinuousFireDelayTime;

    public float AttackDelayTime;

    public float ReloadTime;

    public int MaxMagazineCount;

    public float RateOfMoveAfterContinuousFire;

    public float RateOfEscapeAfterDamaged;

    public float RateOfMoveAfterReload;

    public float RateOfSitdown;

    public float RateOfSafePos;

    public float DamagedAnimTime;

    /// <summary>
    /// Set on copies spawned in the current step of the wave replay and cleared after that wave's
    /// snapshot is taken.
    /// </summary>
    public bool IsNewSpawn;

    /// <summary>
    /// Models one attack cycle: ready time, MaxMagazineCount bursts of MaxContinuousFireCount shots
    /// spaced ContinuousFireDelayTime, AttackDelayTime between bursts, and one ReloadTime. Cycles
    /// per minute times MaxMagazineCount, HitRate and Damage give the per-minute value. The
    /// 10-second and 1-second values are a sixth and a sixtieth of it. Example: ready 1, 2 bursts
    /// of 3 shots at 0.5, AttackDelayTime 1 and ReloadTime 2 give 1 + 3 + 1 + 2 = 7 s and 60 / 7 ≈
    /// 8.57 cycles; HitRate 0.5 and Damage 10 then give about 85.7 per minute.
    /// </summary>
    public void SetDamageAverage(ref float DamageAverage1Second, ref float DamageAverage10Second, ref float DamageAverage1Minute)
    {
        int ShootCount = 0;
        int ReloadCount = 0;
        int ReadyCount = 0;


        for (int j = 0; j < MaxMagazineCount; j++)
        {
            for (int i = 0; i < MaxContinuousFireCount; i++)
            {
                if (i < MaxContinuousFireCount)
                {
                    ShootCount += 1;
                }
            }

            if (j < MaxMagazineCount - 1)
            {
                ReloadCount++;
            }
        }
        ReadyCount++;

        float TmpTime = AttackReadyTime + ShootCount * ContinuousFireDelayTime + ReloadCount * AttackDelayTime + ReadyCount * ReloadTime;



        float TmpCount = 60.0f / TmpTime;

        float TmpHit1Minute = MaxMagazineCount * TmpCount;
        float TmpHitRate = TmpHit1Minute * HitRate;
        DamageAverage1Minute = TmpHitRate * Damage;
        DamageAverage10Second = DamageAverage1Minute / 6.0f;
        DamageAverage1Second = DamageAverage1Minute / 60.0f;
    }

    /// <summary>
    /// Normal and MiddleBoss enemies map by weapon, and a Boss asks CVEnemiesAbilities using
    /// Appearance. Any other category, or an unlisted weapon, returns Pistol.
    /// </summary>
    public AIAttackType GetAIAttackType()
    {
        AIAttackType EnemyAttackType = AIAttackType.Pistol;

        switch (enemyCategory)
        {
            case EnemyCategory.Normal:
            case EnemyCategory.MiddleBoss:
                {
                    switch (WeaponType)
                    {
                        case EnemyWeaponType.Colt:
                            EnemyAttackType = AIAttackType.Pistol;
                            break;
                        case EnemyWeaponType.Lamington:
                        case EnemyWeaponType.MP40:
                        case EnemyWeaponType.AK47:
                            EnemyAttackType = AIAttackType.Rifle;
                            break;
                        case EnemyWeaponType.M24SWS:
                            EnemyAttackType = AIAttackType.Sniper;
                            break;
                        case EnemyWeaponType.Bazooka0:
                            EnemyAttackType = AIAttackType.Bazooka;
                            break;
                        case EnemyWeaponType.Gatling0:
                            EnemyAttackType = AIAttackType.Gatling;
                            break;
                    }
                }
                break;

            case EnemyCategory.Boss:
                {
                    EnemyAttackType = CVEnemiesAbilities.GetBossAttackType(Appearance);
                }
                break;
        }
        return EnemyAttackType;
    }
}
