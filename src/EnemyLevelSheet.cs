/*
 * Holds one level's enemy list and derives difficulty statistics from it. SetAbilities refreshes
 * each enemy's combat stats through the passed EnemyLevelSheetSet. When level design data is
 * requested, it then replays the spawn order into per-wave snapshots and sums each wave's
 * estimated damage for enemies that pass CheckFilter. It also averages filtered health and tallies
 * per-weapon counts and highest health. SetMinPlayTime reads those tallies, so it should follow a
 * SetAbilities call with LoadLevelDesignData set; otherwise it uses whatever an earlier call left.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[Serializable]
public class EnemyLevelSheet
{
	/// <summary>
	/// The level's enemies in spawn order; SetAbilities replaces each element with a refreshed copy
	/// and walks this order to build waves.
	/// </summary>
	public List<EnemySheet> listEnemies = new List<EnemySheet>();
	public List<bool> listShowEnemies = new List<bool>();
    public float PlayTime;
    public int AddIndex;

    /// <summary>
    /// One snapshot per element of listEnemies, so entry i holds the enemies alive after step i of
    /// the spawn replay in SetAbilities.
    /// </summary>
    public List<EnemySheet>[] listWaveEnemies;

	/// <summary>
	/// One entry per wave, each the sum of SetDamageAverage estimates for that wave's enemies that
	/// pass CheckFilter; the Sum and Avg fields total and average these over all waves.
	/// </summary>
	public List<float> listWaveDamage1Second = new List<float>();
	public List<float> listWaveDamage10Second = new List<float>();
	public List<float> listWaveDamage1Minute = new List<float>();

	public float SumWaveDamage1Second = 0.0f;
	public float SumWaveDamage10Second = 0.0f;
	public float SumWaveDamage1Minute = 0.0f;

	public float AvgWaveDamage1Second = 0.0f;
	public float AvgWaveDamage10Second = 0.0f;
	public float AvgWaveDamage1Minute = 0.0f;
	
	/// <summary>
	/// Mean MaxHealth over the enemies in listEnemies that pass CheckFilter; stays 0 when none do.
	/// </summary>
	public float AverageHealth = 0.0f;
	
	public float SumHealth = 0.0f;


	/// <summary>
	/// Per-weapon counts and highest MaxHealth, filled by the last loop of SetAbilities and read by
	/// SetMinPlayTime.
	/// </summary>
	public int EnemyCount_Colt = 0;
	public int EnemyCount_Lamington = 0;
	public int EnemyCount_MP40 = 0;
	public int EnemyCount_AK47 = 0;
	public int EnemyCount_M24SWS = 0;
	public int EnemyCount_Bazooka0 = 0;
	public int EnemyCount_Gatling0 = 0;
	
	public float MaxHealth_Colt = 0;
	public float MaxHealth_Lamington = 0;
	public float MaxHealth_MP40 = 0;
	public float MaxHealth_AK47 = 0;
	public float MaxHealth_M24SWS = 0;
	public float MaxHealth_Bazooka0 = 0;
	public float MaxHealth_Gatling0 = 0;

    /// <summary>
    /// Results of SetMinPlayTime: shots needed to kill every counted enemy and the time to fire
    /// them plus reloads, once with body damage and once with head damage.
    /// </summary>
    public int FireCount_Normal = 0;
    public int FireCount_HeadShot = 0;
    public float MinPlayTime_Normal = 0.0f;
    public float MinPlayTime_HeadShot = 0.0f;

	/// <summary>
	/// Only enemyLevel changes; waves and statistics are not rebuilt.
	/// </summary>
	public void SetLevel(int TmpLevel)
	{
		for(int i = 0;i < listEnemies.Count;i++)
		{
			listEnemies[i].enemyLevel = TmpLevel;
		}
	}

    /// <summary>
    /// The stat refresh always runs. With LoadLevelDesignData false the method returns right after
    /// it, leaving wave lists, sums, averages and weapon tallies as an earlier call set them. The
    /// Show flags decide only which enemies add to the damage and health figures, not which enemies
    /// enter waves.
    /// </summary>
    public void SetAbilities(EnemyLevelSheetSet ELSS, bool LoadLevelDesignData, float factorMultiply, bool ShowPistol, bool ShowRifle, bool ShowSniper, bool ShowBazooka, bool ShowGatling, bool ShowNormal, bool ShowBoss, float TmpPlayTime)
    {
        PlayTime = TmpPlayTime;
        
        // Each enemy is copied with its play data and passed by ref to ELSS.SetEnemyAbilities;
        // whatever TmpES refers to afterwards replaces the list element.
        for (int i = 0; i < listEnemies.Count; i++)
        {
            EnemySheet TmpES = new EnemySheet(listEnemies[i], true);
            ELSS.SetEnemyAbilities(ref TmpES, false);

            listEnemies[i] = TmpES;
        }

        if (!LoadLevelDesignData)
        {
            return;
        }



        if (factorMultiply < 1.0f)
        {
            factorMultiply = 1.0f;
        }

        // Sized to the enemy count, so the replay below runs exactly one step per enemy, though a
        // step may spawn several enemies or none.
        listWaveEnemies = new List<EnemySheet>[listEnemies.Count];


        // Cleared and zeroed so a repeated call does not add onto the previous figures.
        listWaveDamage1Second.Clear();
        listWaveDamage10Second.Clear();
        listWaveDamage1Minute.Clear();


        SumWaveDamage1Second = 0.0f;
        SumWaveDamage10Second = 0.0f;
        SumWaveDamage1Minute = 0.0f;

        AvgWaveDamage1Second = 0.0f;
        AvgWaveDamage10Second = 0.0f;
        AvgWaveDamage1Minute = 0.0f;

        AverageHealth = 0.0f;

        SumHealth = 0.0f;

		// Replay state: startIndex is the next enemy not yet spawned, maxEnemyCount is the alive
		// limit taken from the latest spawned enemy (1 before any), Puase blocks new spawns, and
		// listSpawningEnemy holds copies of the live enemies, oldest first.
		int startIndex = 0;
		int maxEnemyCount = 1;

		bool Puase = false;
		List<EnemySheet> listSpawningEnemy = new List<EnemySheet>();

        for (int i = 0; i < listWaveEnemies.Length; i++)//웨이브별로 적의 어빌리티 데이터를 셋팅한다.
        {
				if (!Puase)
				{
					// Spawns in order while the alive count is below the limit; each spawn sets
					// the limit to its own MaxEnemyCount, and a spawn with Puase set ends spawning
					// for this step. Example with A (limit 2), B (limit 2), C (limit 1): step 0
					// spawns A and B, then 2 < 2 fails and A is removed; step 1 spawns C and B is
					// removed; step 2 spawns nothing, giving waves [A,B], [B,C], [C].
					for(int j = startIndex;j < listEnemies.Count;j++)
					{
						if (listSpawningEnemy.Count < maxEnemyCount)
						{
							startIndex = j+1;

							listSpawningEnemy.Add(new EnemySheet(listEnemies[j],true));
							Puase = listEnemies[j].Puase;
							maxEnemyCount = listEnemies[j].MaxEnemyCount;
                            // Marks the copy as fresh so the snapshot below records which enemies
                            // arrived this step; the flag is cleared once the snapshot is taken.
                            listSpawningEnemy[listSpawningEnemy.Count - 1].IsNewSpawn = true;
                            if (Puase)
							{
								break;
							}
						}
						else
						{
							break;
						}
					}
                }

                if (i < listWaveEnemies.Length)
                {
                    this.listWaveEnemies[i] = new List<EnemySheet>();
                }


                float DamageAverage10Second = 0.0f;
                float DamageAverage1Second = 0.0f;
                float DamageAverage1Minute = 0.0f;

                // Each wave stores its own copies, so clearing IsNewSpawn or removing enemies
                // later leaves earlier snapshots unchanged.
                for (int j = 0; j < listSpawningEnemy.Count; j++)
                {
                    this.listWaveEnemies[i].Add(new EnemySheet(listSpawningEnemy[j], true));

                    if (CheckFilter(listSpawningEnemy[j].enemyCategory,listSpawningEnemy[j].GetAIAttackType(), ShowPistol, ShowRifle, ShowSniper, ShowBazooka, ShowGatling, ShowNormal, ShowBoss))
                    {
                        float TmpDamageAverage1Second = 0.0f;
                        float TmpDamageAverage10Second = 0.0f;
                        float TmpDamageAverage1Minute = 0.0f;

                        listSpawningEnemy[j].SetDamageAverage(ref TmpDamageAverage1Second, ref TmpDamageAverage10Second, ref TmpDamageAverage1Minute);
                        DamageAverage10Second += TmpDamageAverage10Second;
                        DamageAverage1Second += TmpDamageAverage1Second;
                        DamageAverage1Minute += TmpDamageAverage1Minute;
                    }
                    listSpawningEnemy[j].IsNewSpawn = false;
                }






                listWaveDamage1Second.Add(DamageAverage1Second);
                listWaveDamage10Second.Add(DamageAverage10Second);
                listWaveDamage1Minute.Add(DamageAverage1Minute);

                SumWaveDamage1Second += DamageAverage1Second;
                SumWaveDamage10Second += DamageAverage10Second;
                SumWaveDamage1Minute += DamageAverage1Minute;

            // One enemy, the oldest, leaves per step; this frees room under the limit for the next
            // spawns.
            if (listSpawningEnemy.Count > 0)
            {
                listSpawningEnemy.RemoveAt(0);
            } 


			// A pause lasts until every enemy then alive has been removed, one per step; spawning
			// resumes on the following step from startIndex.
			if (Puase)
			{
				if (listSpawningEnemy.Count <= 0)
				{
					Puase = false;
				}
			}
        }

        // The divisor is the wave count, which equals the enemy count; with no enemies the
        // averages stay 0.
        if (listWaveEnemies != null && listWaveEnemies.Length > 0)
        {
            AvgWaveDamage1Second = SumWaveDamage1Second / listWaveEnemies.Length;
            AvgWaveDamage10Second = SumWaveDamage10Second / listWaveEnemies.Length;
            AvgWaveDamage1Minute = SumWaveDamage1Minute / listWaveEnemies.Length;
        }
        
        int SumCount = 0;

        // Health is averaged over listEnemies, not over waves, so an enemy alive in several waves
        // counts once. Example: filtered enemies with 100 and 200 give SumHealth 300 and
        // AverageHealth 150.
        for (int i = 0; i < listEnemies.Count; i++)
        {
            if (CheckFilter(listEnemies[i].enemyCategory, listEnemies[i].GetAIAttackType(),ShowPistol, ShowRifle, ShowSniper, ShowBazooka, ShowGatling, ShowNormal, ShowBoss))
            {
                SumHealth += listEnemies[i].MaxHealth;
                SumCount++;
            }
        }

        if (SumCount > 0)
        {
            AverageHealth = SumHealth / (float)SumCount;
        }

        
        // These counts and maxima are reset here, so each call starts from zero; they ignore the
        // filter flags.
        EnemyCount_Colt = EnemyCount_Lamington = EnemyCount_MP40 = EnemyCount_AK47 = EnemyCount_M24SWS = EnemyCount_Bazooka0 = EnemyCount_Gatling0 = 0;
        MaxHealth_Colt = MaxHealth_Lamington = MaxHealth_MP40 = MaxHealth_AK47 = MaxHealth_M24SWS = MaxHealth_Bazooka0 = MaxHealth_Gatling0 = 0;
        // MaxHealth fields change only for Normal enemies with one of the seven listed weapons;
        // Boss and MiddleBoss enemies are not tallied.
        for (int i = 0; i < listEnemies.Count; i++)
        {
            switch (listEnemies[i].enemyCategory)
            {
                case EnemyCategory.Normal:
                    {
                            switch (listEnemies[i].WeaponType)
                            {
                                case EnemyWeaponType.Colt:
                                    EnemyCount_Colt++;
                                    if (listEnemies[i].MaxHealth > MaxHealth_Colt)
                                    {
                                        MaxHealth_Colt = listEnemies[i].MaxHealth;
                                    }
                                    break;
                                case EnemyWeaponType.Lamington:
                                    EnemyCount_Lamington++;
                                    if (listEnemies[i].MaxHealth > MaxHealth_Lamington)
                                    {
                                        MaxHealth_Lamington = listEnemies[i].MaxHealth;
                                    }
                                    break;
                                case EnemyWeaponType.MP40:
                                    EnemyCount_MP40++;
                                    if (listEnemies[i].MaxHealth > MaxHealth_MP40)
                                    {
                                        MaxHealth_MP40 = listEnemies[i].MaxHealth;
                                    }
                                    break;
                                case EnemyWeaponType.AK47:
                                    EnemyCount_AK47++;
                                    if (listEnemies[i].MaxHealth > MaxHealth_AK47)
                                    {
                                        MaxHealth_AK47 = listEnemies[i].MaxHealth;
                                    }
                                    break;
                                case EnemyWeaponType.M24SWS:
                                    EnemyCount_M24SWS++;
                                    if (listEnemies[i].MaxHealth > MaxHealth_M24SWS)
                                    {
                                        MaxHealth_M24SWS = listEnemies[i].MaxHealth;
                                    }
                                    break;

                                case EnemyWeaponType.Bazooka0:
                                    EnemyCount_Bazooka0++;
                                    if (listEnemies[i].MaxHealth > MaxHealth_Bazooka0)
                                    {
                                        MaxHealth_Bazooka0 = listEnemies[i].MaxHealth;
                                    }
                                    break;
                                case EnemyWeaponType.Gatling0:
                                    EnemyCount_Gatling0++;
                                    if (listEnemies[i].MaxHealth > MaxHealth_Gatling0)
                                    {
                                        MaxHealth_Gatling0 = listEnemies[i].MaxHealth;
                                    }
                                    break;
                            }
                        break;
                    }
                case EnemyCategory.Bomber:
                    {
                        EnemyCount_MP40++;
                    }
                    break;

                case EnemyCategory.Researcher:
                    {
                        EnemyCount_Lamington++;
                    }
                    break;
            }
        }
    }

	/// <summary>
	/// A Normal enemy needs ShowNormal plus the flag for its attack type when that type is one of
	/// the five listed. Boss and MiddleBoss need only ShowBoss, whatever their attack type. Every
	/// other category is excluded. Example: a Normal sniper with ShowNormal true and ShowSniper
	/// false returns false.
	/// </summary>
	bool CheckFilter(EnemyCategory enemyCategory, AIAttackType enemyAttackType, bool ShowPistol, bool ShowRifle, bool ShowSniper, bool ShowBazooka, bool ShowGatling,bool ShowNormal,bool ShowBoss)
	{
        bool Return = true;

        switch (enemyCategory)
        {
            case EnemyCategory.Normal:
                {
                    if (ShowNormal)
                    {
                        if (enemyAttackType == AIAttackType.Pistol && !ShowPistol)
                        {
                            Return = false;
                        }
                        if (enemyAttackType == AIAttackType.Rifle && !ShowRifle)
                        {
                            Return = false;
                        }
                        if (enemyAttackType == AIAttackType.Sniper && !ShowSniper)
                        {
                            Return = false;
                        }
                        if (enemyAttackType == AIAttackType.Bazooka && !ShowBazooka)
                        {
                            Return = false;
                        }
                        if (enemyAttackType == AIAttackType.Gatling && !ShowGatling)
                        {
                            Return = false;
                        }
                    }
                    else
                    {
                        Return = false;
                    }
                }
                break;
            case EnemyCategory.Boss:
            case EnemyCategory.MiddleBoss:
                {
                    if (!ShowBoss)
                    {
                        Return = false;
                    }
                }
                break;
            default:
                {
                    Return = false;
                }
                break;
        }
        return Return;
	}

    /// <summary>
    /// Estimates the fewest shots and the shortest time to clear the level, first with body damage,
    /// then with head damage, using the tallies SetAbilities left. Every enemy of a weapon type is
    /// costed as the toughest one of that type.
    /// </summary>
    public void SetMinPlayTime(PlayerAbilities PA)
    {
        for (int HeadShotValue = 0; HeadShotValue < 2; HeadShotValue++)//0:일반 공격, 1:해드샷
        {
            float TmpDamage = 0.0f;
            switch (HeadShotValue)
            {
                case 0:
                    TmpDamage = PA.Damage;
                    break;
                case 1:
                    TmpDamage = CVPlay.GetDamageEnemyPart(PartOfBody.Head, PA.Damage);
                    break;
            }


            // Shots per type are ceil(highest MaxHealth / damage) times the count. Example:
            // MaxHealth_Colt 250, damage 100 and four Colts give ceil(2.5) * 4 = 12 shots.
            int EnemyCount_Colt_Fire = Mathf.CeilToInt(MaxHealth_Colt / TmpDamage) * EnemyCount_Colt;
            int EnemyCount_Lamington_Fire = Mathf.CeilToInt(MaxHealth_Lamington / TmpDamage) * EnemyCount_Lamington;
            int EnemyCount_MP40_Fire = Mathf.CeilToInt(MaxHealth_MP40 / TmpDamage) * EnemyCount_MP40;
            int EnemyCount_AK47_Fire = Mathf.CeilToInt(MaxHealth_AK47 / TmpDamage) * EnemyCount_AK47;
            int EnemyCount_M24SWS_Fire = Mathf.CeilToInt(MaxHealth_M24SWS / TmpDamage) * EnemyCount_M24SWS;
            int EnemyCount_Bazooka0_Fire = Mathf.CeilToInt(MaxHealth_Bazooka0 / TmpDamage) * EnemyCount_Bazooka0;
            int EnemyCount_Gatling0_Fire = Mathf.CeilToInt(MaxHealth_Gatling0 / TmpDamage) * EnemyCount_Gatling0;
            int TmpFireCount = EnemyCount_Colt_Fire+ EnemyCount_Lamington_Fire+ EnemyCount_MP40_Fire+ EnemyCount_AK47_Fire+ EnemyCount_M24SWS_Fire+ EnemyCount_Bazooka0_Fire+ EnemyCount_Gatling0_Fire;
            // Reloads fall only between magazines, hence the minus one: 12 shots with BulletCount
            // 5 need ceil(2.4) = 3 magazines and 2 reloads, so the time is 12 * FireDelayTime + 2
            // * ReloadTime.
            int ReloadCount = Mathf.CeilToInt((float)(TmpFireCount)/PA.BulletCount) - 1;

            switch (HeadShotValue)
            {
                case 0:
                    {
                        FireCount_Normal = TmpFireCount;
                        MinPlayTime_Normal = TmpFireCount * PA.FireDelayTime + ReloadCount * PA.ReloadTime;
                    }
                    break;
                case 1:
                    {
                        FireCount_HeadShot = TmpFireCount;
                        MinPlayTime_HeadShot = TmpFireCount * PA.FireDelayTime + ReloadCount * PA.ReloadTime;
                    }
                    break;
            }
        }
    }
}
