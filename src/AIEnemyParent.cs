/*
 * A shared base for enemy AIs that adds category, appearance and bodyguard slot to AIBase. The
 * common fields are set first, then the ResetEnemyListener and SetEnemyAbilities hooks let
 * subclasses add their own.
 */
using UnityEngine;

public class AIEnemyParent : AIBase {
	
	public EnemyCategory enemyCategory;
	public int BodyGaurdIndex;
	public int appearanceType; // 외형 타입

#region RESET

	protected override void ResetListener () {

		BodyGaurdIndex = -1;
		appearanceType = 0; // 스테이지 별로 여러 FBX 형태가 설정됨. APP은 테이블에서 지정

		ResetEnemyListener ();
	}

	protected virtual void ResetEnemyListener () {
		
	}

#endregion

#region SET

	protected override void SetAbilities (EnemySheet enemySheet) {

		appearanceType = enemySheet.Appearance;
		enemyCategory = enemySheet.enemyCategory;

		SetEnemyAbilities (enemySheet);
	}

	protected virtual void SetEnemyAbilities (EnemySheet enemySheet) { // 추가 옵션 설정

	}
	
#endregion
	
#region DIE

	/// <summary>
	/// A bodyguard frees its spawner slot instead of lowering the enemy count. Other enemies lower
	/// the count unless their run-away type is CanNotKill.
	/// </summary>
	protected override void DieListener () {
		
		if (BodyGaurdIndex >= 0) {
			Mng_Spawner.instance.ResetBodyGaurdList (BodyGaurdIndex);
			BodyGaurdIndex = -1;
		} else {
			if (runawayType != RunAwayType.CanNotKill) {
				Mng_Spawner.instance.DecreaseCountOfEnemies (enemyCategory);
			}
		}
	}

#endregion
}
