/*
 * An enemy that carries briefcase models and runs from its spawn area to a different spawn area.
 * If it gets there with health left, the game finishes via FinishGame with
 * AgentFinishGame.Researcher. SetEnemyAbilities fixes the destination area and SetTargetPosMoving
 * turns it into a ground point. The arrival and stuck listeners both check whether the researcher
 * is inside that area before ending the game or moving again. During silence time it wanders to
 * nearby random fight positions or idles instead.
 */
using UnityEngine;

public class AIResearcher : AIEnemyParent {

	private ObjectFBXParent[] briefcaseFBX; // 브리프케이스 오브젝트
	private int OriginRunIndex;
	private int TargetRunIndex;

#region RESET

	protected override void ResetEnemyListener () {
		
		// The movement pattern is reassigned on every reset.
		enemyMovingPattern = EnemyMovingPattern.WalkAndRun;
		OriginRunIndex = -1;
		TargetRunIndex = -1;
	}
	
	protected override void OffOtherPoolingObjectsListener () {
		
		if (briefcaseFBX != null) {
			for (int i = 0; i < briefcaseFBX.Length; i ++) {
				if (briefcaseFBX[i] != null) {
					briefcaseFBX [i].Off ();
					briefcaseFBX[i] = null;
				}
			}
			briefcaseFBX = null;
		}			
	}
	
#endregion 

#region AI_SET
	
	protected override void SetEnemyAbilities (EnemySheet enemySheet) {
		OriginRunIndex = enemySheet.SpawnIndex;
		TargetRunIndex = enemySheet.OptionValue0;
		int RunRangeCount = Mng_Map.instance.mapSection.spawnArea.Count;
		// An out-of-range target, or one equal to the spawn area, is redrawn at random until it
		// differs from the spawn. Example: with 3 areas and spawn 1, a sheet value of 5 is redrawn
		// until it is 0 or 2.
		if (TargetRunIndex < 0 || TargetRunIndex >= RunRangeCount || OriginRunIndex == TargetRunIndex) {
			while (true) {
				TargetRunIndex = Random.Range (0, RunRangeCount);
				if (TargetRunIndex != OriginRunIndex) {
					break;
				}
			}
		}
	}
	
	protected override void SetFBX () {
		
		string AssetBundleName_AIAnimation = string.Empty;
		string FileName_AIAnimation = string.Empty;
		Manager_Resources.instance.SetAssetbundleData_AIAnimation (enemyCategory, EnemyWeaponType.Colt, ref AssetBundleName_AIAnimation, ref FileName_AIAnimation); // 콜트
		aiAnimation = Mng_Pooling.instance.GetGameObject(PoolingListType.AIs, AssetBundleName_AIAnimation, FileName_AIAnimation, TfMy.position, TfMy.rotation, false, true).GetComponent<AIAnimation>();	
		if (aiAnimation != null) {
			// aiFBX
			string FileName_AIFBX = string.Empty;
			Manager_Resources.instance.SetAssetbundleData_AIFBX_Enemy (Mng_Scenes.instance.playData.EpisodeIndex.get(), Mng_Scenes.instance.playData.StageIndex.get(), enemyCategory, EnemyWeaponType.Colt, appearanceType, ref AssetBundleName_AIFBX, ref FileName_AIFBX, ref FileName_RagDoll);
			aiFBX = Mng_Pooling.instance.GetGameObject(PoolingListType.AIs, AssetBundleName_AIFBX, FileName_AIFBX, TfMy.position, TfMy.rotation, false, true).GetComponent <AIFBX>();
			if (aiFBX != null) {
				// Category and weapon type are fixed and option -1 is passed. Every returned
				// briefcase is equipped.
				briefcaseFBX = aiFBX.SetWeapon (EnemyCategory.Researcher /*고정*/, EnemyWeaponType.Colt/*고정*/, -1);
				if (briefcaseFBX != null) {
					for (int i = 0; i < briefcaseFBX.Length; i ++) {
						briefcaseFBX [i].Equip (false);
					}
				}
			}
		}

		CreateTag (4);
		Mng_Effect.instance.CreateAlert_EnemyAttack (TfMy, TfMy.position, 1);
	}
	
#endregion
	
#region FIXED_UPDATE
	
	private void FixedUpdate () {
		
		if (GameManager.gameState != GameState.Play) {
			return;
		}
		if (GameManager.OnStopAll) {
			return;
		}
		if (!OnSilenceTime) {
			AIFight ();
		} else {
			AISilence ();
		}
	}
	
#endregion
	
#region AI_CONTROL

	protected override void StopSilenceTimeListener () {
		
		Move ();
	}
	
	private void AIFight () {
		
		// There is no Idle branch, so any state other than Damaged or Move restarts movement.
		if (aiState == AIState.Damaged) {
			if (Mng_Timer.PlayTime > NextActionTime) {
				Move ();
			}
		} else if (aiState == AIState.Move) {
			if (!OnRooftop) {
				if (OnReserveAnimBrake) {
					// Near the end of the path the brake flag is cleared and turning stops; unlike
					// the bomber, no animation is played here.
					if (SFPC._remainingTotalDistance <= SFPC.slowingDistance * 1.75f && SFPC._remainingTotalDistance > 0) {
						OnReserveAnimBrake = false;
						SUC._currentAngularSpeed = 0;
					}	
				}
			} else {
				MoveOnRoofTop ();
			}
		} else {
			Move();
		}
	}

#endregion
	
#region MOVE
	
	protected override void SetTargetPosMoving () {
		
		if (OnSetTargetPosMoving) {
			return;
		}

		Vector3 TargetPos = TfMy.position;
		// The guard flag is set only for a valid target index. An invalid index leaves the current
		// position as the destination, and a later call may pick again.
		if (!OnSilenceTime) {
			int RunRangeCount =  Mng_Map.instance.mapSection.spawnArea.Count;
			if (TargetRunIndex >= 0 && TargetRunIndex < RunRangeCount) {
				OnSetTargetPosMoving = true;
				// TargetRunIndex is passed by ref, so the lookup may change it, and the arrival
				// checks read the result.
				TargetPos = Mng_Map.instance.mapSection.GetSpawnPosOnGround (ref TargetRunIndex, true, -1);
			}
		} else {
			// During silence, up to 100 random fight positions are tried for one within 15 units
			// (30 outside a fight area) with a clear sphere 1.05 up. The loop repeats until the
			// result is at least 2 units away, and the guard flag is not set on this path.
			while (true) {
				float DistanceLimit = 15.0f;
				if (!Mng_Map.instance.mapSection.IsInFightArea (TfMy.position, OnRooftop, true)) {
					DistanceLimit = 30.0f;
				}
				for (int i = 1; ; i ++) {
					TargetPos = Mng_Map.instance.mapSection.GetRndFightPos (true, FightIndex, TfMy.position, false);
					if (Vector3.Distance(TfMy.position, TargetPos) < DistanceLimit && !Physics.CheckSphere(TargetPos + new Vector3(0, 1.05f, 0), 0.35f)) {
						break;
					}
					if (i >= 100) {
						break;
					}
				}
				if (Vector3.Distance(TfMy.position, TargetPos) >= 2.0f) {
					break;
				}
			}		
		}
		TargetPosMoving = TargetPos;
	}

	protected override void MoveDestinationReachedListener () {

		ResetMovingPos ();
		// Arrival counts only inside the target spawn area; otherwise the researcher keeps moving,
		// or idles during silence.
		if (!Mng_Map.instance.mapSection.spawnArea [TargetRunIndex].IsInside (TfMy.position)) {
			if (!OnSilenceTime) {
				Move ();
			}
			else {
				Idle ();
			}
		} else {
			// A researcher with positive health that reaches its area ends the game through
			// FinishGame with false.
			if (CurrentHealth > 0.0f) {
				if (GameManager.instance != null) {
					GameManager.instance.FinishGame (AgentFinishGame.Researcher, false, 0.0f);
				}
			}
		}
	}
	
	protected override void MoveStuckListener () {

		ResetMovingPos ();
		// Stuck is treated like arrival, so getting stuck inside the area also ends the game.
		if (!Mng_Map.instance.mapSection.spawnArea [TargetRunIndex].IsInside (TfMy.position)) {
			if (!OnSilenceTime) {
				Move ();
			}
			else {
				Idle ();
			}
		} else {
			if (CurrentHealth > 0.0f) {
				if (GameManager.instance != null) {
					GameManager.instance.FinishGame (AgentFinishGame.Researcher, false, 0.0f);
				}
			}
		}
	}
	
#endregion
	
#region DAMAGED

	protected override void OnDamageListener (bool ShowDamagedAnim, Vector3 direction) {
		
	}
	
#endregion
	
#region DIE
	
	protected override void CreateRagDollListener (Vector3 direction) {

		// Briefcases are dropped with the hit direction and the array is cleared, leaving nothing
		// for OffOtherPoolingObjectsListener to turn off.
		if (briefcaseFBX != null) {
			for (int i = 0; i < briefcaseFBX.Length; i ++) {
				if (briefcaseFBX[i] != null) {
					briefcaseFBX[i].transform.parent = null;
					briefcaseFBX[i].Unequip (direction);
					briefcaseFBX[i] = null;
				}
			}
			briefcaseFBX = null;
		}
	}
	
	protected override void StopListener () {
		
	}
	
#endregion
}
