/*
 * Holds the per-level base rows loaded from the CSV and derives a concrete enemy's stats from
 * them. SetEnemyAbilities looks up the row with the matching level, scales its health and damage
 * by rates chosen by category (boss tables, fixed middle-boss rates or the EnemyAbilitiesData
 * class rates), and copies the result back into the caller's sheet.
 */
using UnityEngine;

[System.Serializable]

public class EnemyLevelSheetSet
{
	/// <summary>
	/// Filled by EnemyAbilitiesData.GetEnemyLevelSheetSet; its rows are the base for every category
	/// and weapon.
	/// </summary>
	public EnemyLevelSheet enemyPistol = new EnemyLevelSheet();

	public void SetEnemyAbilities( ref EnemySheet enemySheet, bool CopyPlayData )
	{
		EnemySheet foundEnemySheet = null;
		// The first row with the same level wins; with no match the caller's sheet is left
		// unchanged.
		for( int i = 0; i < enemyPistol.listEnemies.Count; i++ )
		{
			if( enemySheet.enemyLevel == enemyPistol.listEnemies[i].enemyLevel )
			{
				foundEnemySheet = enemyPistol.listEnemies[i];
				break;
			}
		}

        if (foundEnemySheet != null)
        {
            EnemySheet es = new EnemySheet();
            // The copy runs before the overwrites below, so the boss appearance, category,
            // weapon, level and the scaled stats replace what came from the base row.
            es.CopyEnemySheet(foundEnemySheet, CopyPlayData);

            float healthRate = 1.0f;
            float damageRate = 1.0f;
            
            if (enemySheet.enemyCategory == EnemyCategory.Boss)
            {
                int Episode = 0;
                int Stage = 0;
                CVEnemiesAbilities.GetEpisodeAndStageByEnemyLevel(enemySheet.enemyLevel, ref Episode, ref Stage);

                int index = 0;
                // The last stage of an episode selects the second column of the boss rate tables.
                if (Stage >= CV.GetCountOfStage(Episode) - 1)
                {
                    index = 1;
                }

                // CRI入れ換え
                int Appearance = Episode;
                // Episodes 3 and above share the appearance and rates of row 2, e.g. episode 4
                // reads row 2.
                if (3 <= Appearance)
                {
                    Appearance = 2;
                }
                es.Appearance = Appearance;
                healthRate = CVEnemiesAbilities.HealthRate_Boss[Appearance, index];
                damageRate = CVEnemiesAbilities.DamageRate_Boss[Appearance, index];
                healthRate = healthRate * Manager_CV.RegulationRate_Boss_Health.get();
                damageRate = damageRate * Manager_CV.RegulationRate_Boss_Damage.get();
            }
			else if( enemySheet.enemyCategory        == EnemyCategory.MiddleBoss ){
				// Middle bosses use a fixed health rate and weapon-based damage rates, each then
				// scaled by tuned regulation values; an unlisted weapon keeps damage 1.0 before
				// scaling.
				healthRate = 9.35f;
				switch( enemySheet.WeaponType )
				{
					case EnemyWeaponType.Colt:
						damageRate = 1.2f;
						break;
					case EnemyWeaponType.Lamington:
						damageRate = 1.2f;
						break;
					case EnemyWeaponType.MP40:
						damageRate = 1.4f;
						break;
					case EnemyWeaponType.AK47:
						damageRate = 1.8f;
						break;
					case EnemyWeaponType.M24SWS:
						damageRate = 3.2f;
						break;
					case EnemyWeaponType.Bazooka0:
						damageRate = 3.2f;
						break;
					case EnemyWeaponType.Gatling0:
						damageRate = 1.4f;
						break;
					default:
						break;
				}
				healthRate = healthRate * Manager_CV.RegulationRate_MiddleBoss_Health.get();
				damageRate = damageRate * Manager_CV.RegulationRate_MiddleBoss_Damage.get();
			}
            else
            {
                int EnemyClass = EnemyAbilitiesData.GetEnemyClass(enemySheet.enemyCategory, enemySheet.WeaponType);
                healthRate = EnemyAbilitiesData.GetHealthRateOfEnemy(EnemyClass);
                damageRate = EnemyAbilitiesData.GetDamageRateOfEnemy(enemySheet.WeaponType);
            }
            
            es.enemyCategory = enemySheet.enemyCategory;
            es.WeaponType = enemySheet.WeaponType;
            es.enemyLevel = enemySheet.enemyLevel;
            // Stats scale the base row, e.g. MaxHealth 100 with class 3 outside play mode becomes
            // 185.
            es.MaxHealth = foundEnemySheet.MaxHealth * healthRate;
            es.Damage = foundEnemySheet.Damage * damageRate;
            CVEnemiesAbilities.SetDefaultAbilityOfEnemy(es);
            // Results reach the caller through CopyEnemySheet on the same object, not by replacing
            // the reference.
            enemySheet.CopyEnemySheet(es, CopyPlayData);
        }
	}
}
