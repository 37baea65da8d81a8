/*
 * An enemy that walks to a bomb spot and, once stopped, plants a bomb on a countdown shown by a
 * pooled circular bar. SetEnemyAbilities stores the target bomb index, a snapshot of the first
 * player's position and the episode's install time. SetFBX loads the animation, the body and the
 * held bomb model. FixedUpdate drives AIFight: the enemy moves until it reaches or gets stuck at
 * its destination, then StartInstallBomb switches it to Idle, where the countdown accumulates
 * until a mass-bomb effect is created.
 */
using UnityEngine;

public class AIBomber : AIEnemyParent {

	public ObjectFBXParent bombFBX;

	public AnimationClip AC_StartInstallBomb;
	public AnimationClip AC_InstallBomb;

	private PrgCircleEnemy PrgCircle;
	
	/// <summary>
	/// Set when the install animation starts. After a damage pause, this decides between resuming
	/// the install and moving again.
	/// </summary>
	private bool OnInstallBomb;
	/// <summary>
	/// Seconds spent installing so far. It is cleared only in ResetEnemyListener, so progress
	/// carries over when damage interrupts an install.
	/// </summary>
	private float InstallBombDeltaTime;
	private float InstallBombTime;	
	private int TargetBombIndex;
	/// <summary>
	/// Captured once in SetEnemyAbilities. The bomber turns toward this snapshot while walking, not
	/// toward the player's live position.
	/// </summary>
	private Vector3 TargetPosPlayer0;

#region RESET

	protected override void ResetEnemyListener () {

		OnInstallBomb = false;
		InstallBombDeltaTime = 0.0f;
		TargetBombIndex = -1;
	}
	
	protected override void OffOtherPoolingObjectsListener () {

		if (bombFBX != null) {
			bombFBX.Off();
			bombFBX = null;
		}
		if (PrgCircle != null) {
			PrgCircle.Off();
			PrgCircle = null;
		}
	}

#endregion 
	
#region SET

	protected override void SetEnemyAbilities (EnemySheet enemySheet) {

		TargetBombIndex = enemySheet.OptionValue0;
		TargetPosPlayer0 = Mng_Players.instance.players [0].TfMy.position;

		InstallBombTime = CVEnemiesAbilities.GetInstallBombTime (Mng_Scenes.instance.playData.EpisodeIndex.get()); // 설치 시간
	}
	
	protected override void SetFBX () {
		
		// aiAnimation
		string AssetBundleName_AIAnimation = string.Empty;
		string FileName_AIAnimation = string.Empty;
		Manager_Resources.instance.SetAssetbundleData_AIAnimation (enemyCategory, EnemyWeaponType.Colt, ref AssetBundleName_AIAnimation, ref FileName_AIAnimation);
		aiAnimation = Mng_Pooling.instance.GetGameObject(PoolingListType.AIs, AssetBundleName_AIAnimation, FileName_AIAnimation, TfMy.position, TfMy.rotation, false, true).GetComponent<AIAnimation>();	
		if (aiAnimation != null) {
			aiAnimation.SetAnimatiomClip (AC_StartInstallBomb, WrapMode.Once);
			aiAnimation.SetAnimatiomClip (AC_InstallBomb, WrapMode.Loop);

			// aiFBX
			string FileName_AIFBX = string.Empty;
			Manager_Resources.instance.SetAssetbundleData_AIFBX_Enemy (Mng_Scenes.instance.playData.EpisodeIndex.get(), Mng_Scenes.instance.playData.StageIndex.get(), enemyCategory, EnemyWeaponType.Colt, appearanceType, ref AssetBundleName_AIFBX, ref FileName_AIFBX, ref FileName_RagDoll);
			aiFBX = Mng_Pooling.instance.GetGameObject(PoolingListType.AIs, AssetBundleName_AIFBX, FileName_AIFBX, TfMy.position, TfMy.rotation, false, true).GetComponent <AIFBX>();
			if (aiFBX != null) {
				// Only element 0 of the returned array is kept as the bomb.
				ObjectFBXParent[] tmpWeaponFBX = aiFBX.SetWeapon (EnemyCategory.Bomber, EnemyWeaponType.Colt, 0);
				if (tmpWeaponFBX != null) {
					bombFBX = tmpWeaponFBX[0];
					bombFBX.Equip (false);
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
			AISilence();
		}
	}

#endregion

#region AI_CONTROL

	protected override void StopSilenceTimeListener () {

		Move ();
	}	

	private void AIFight () {		
	
		if (aiState == AIState.Idle) {
			if (GameManager.gameState != GameState.End) {
				// The circle gets the fraction done and the seconds left. Example: InstallBombTime
				// 10 with 4 seconds elapsed renews it with 0.4 and 6.
				InstallBombDeltaTime += Mng_Timer.DeltaTime;
				PrgCircle.Renew (InstallBombDeltaTime / InstallBombTime, InstallBombTime - InstallBombDeltaTime);
				// Reaching the install time creates the bomb effect tagged AgentFinishGame.Bomber.
				// The check repeats on each step while the state stays Idle.
				if (InstallBombDeltaTime >= InstallBombTime) {
					Mng_Effect.instance.CreateLotsBomb (AgentFinishGame.Bomber);
				}
			}
		} else if (aiState == AIState.Damaged) {
			if (Mng_Timer.PlayTime > NextActionTime) {
				// After the damage pause, a bomber that had begun installing returns to installing
				// instead of walking.
				if (OnInstallBomb) {
					StartInstallBomb();
				}
				else {
					Move();				
				}
			}			
		} else if (aiState == AIState.Move) {
			if (!OnRooftop) {
				if (OnReserveAnimBrake) {
					// Within 1.75 times the slowing distance of the end, but not at exactly zero,
					// the start-install animation plays and turning stops. Example: a slowing
					// distance of 2 triggers at 3.5 or less remaining.
					if (SFPC._remainingTotalDistance <= SFPC.slowingDistance * 1.75f && SFPC._remainingTotalDistance > 0) {
						IsStanding = false;
						OnInstallBomb = true;
						aiAnimation.PlayAnim (AC_StartInstallBomb.name);
						OnReserveAnimBrake = false;
						SUC._currentAngularSpeed = 0;
					}	
				} else {
					// Matching the target height to the bomber's own keeps the facing level.
					Vector3 TargetPos = TargetPosPlayer0;
					TargetPos.y = TfMy.position.y;
					if (!IsLookAtTarget (TargetPos)) {
						LookAtTarget (TargetPos);
					}
				}
			} else {
				MoveOnRoofTop ();
			}
		} else {
			Move();
		}
		// Once the bomb model sinks to within 0.025 above the bomber's origin, it is unparented
		// and no longer follows the bomber.
		if (bombFBX != null) {
			if (bombFBX.transform.parent != null) {
				if (bombFBX.transform.position.y < TfMy.position.y + 0.025f) {
					bombFBX.transform.parent = null;
				}
			}
		}
	}
	
	private void StartInstallBomb () {
		
		// Entering Idle is what makes AIFight advance the countdown. The mark and circle are
		// created only when no circle is held, so resuming after damage reuses the existing bar.
		Stop ();
		aiAnimation.PlayAnim (AC_InstallBomb.name);
		IsStanding = false;
		OnInstallBomb = true;
		aiState = AIState.Idle;
		
		if (PrgCircle == null) {
			Mng_Effect.instance.CreateSpecialMark ((TfMy.position + new Vector3 (0.0f, 2.1f, 0.0f)), 0);
			
			PrgCircle = Mng_Pooling.instance.GetGameObject (PoolingListType.EffectsSlow, "PrgCircleEnemy", CVPlay.GetPositionOfPoolingObjects (), Quaternion.identity, false, false, true).GetComponent <PrgCircleEnemy>();
			if (PrgCircle != null) {
				PrgCircle.transform.parent = null;
				// The bar is initialised while detached, then parented under the effect UI root.
				PrgCircle.Init (TfMy, aiFBX.Height, 15000.9f);
				PrgCircle.transform.parent = Mng_Effect.instance.UIs.transform;
			}
		}
	}

#endregion	 
	
#region MOVE

	protected override void SetTargetPosMoving () {
		
		// Returns early once a destination has been chosen, keeping the current TargetPosMoving.
		if (OnSetTargetPosMoving) {
			return;
		}

		OnSetTargetPosMoving = true;
		Vector3 TargetPos = TfMy.position;
		if (!OnRooftop) {
			int FightRangeIndex = -1;
			if (!OnSilenceTime) {
				// A non-negative index means a usable bomb range for TargetBombIndex was found
				// from here; the bomb area inside it becomes the destination.
				FightRangeIndex = Mng_Map.instance.mapSection.IsAvailableBombPos (TfMy.position, TargetBombIndex);
				if (FightRangeIndex >= 0) {
					TargetPos = Mng_Map.instance.mapSection.GetBombArea (TfMy.position, FightRangeIndex, AIIndex);
				}
			}
			if (FightRangeIndex < 0) {
				// Fallback: take a random fight area as the center, or the current position during
				// silence. Up to 100 random fight positions are tried for one within 15 units of
				// the bomber (30 if the center is outside a fight area) whose sphere 1.05 up is
				// clear. The last try is kept, and the outer loop repeats until the result is at
				// least 2 units away.
				while (true) {
					Vector3 FightCenterPos = TfMy.position;
					if (!OnSilenceTime) {
						int RndFightRange = Random.Range (0, Mng_Map.instance.mapSection.fightArea.Count);
						FightCenterPos = Mng_Map.instance.mapSection.fightArea [RndFightRange].transform.position;
					}
					float DistanceLimit = 15.0f;
					if (!Mng_Map.instance.mapSection.IsInFightArea (FightCenterPos, OnRooftop, true)) {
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
		} else {
			// On a rooftop, the sniper position for this AI index is used instead.
			TargetPos = Mng_Map.instance.mapSection.GetSniperFightPos (AIIndex, TfMy.position);
		}
		TargetPosMoving = TargetPos;
	}

	protected override void MoveDestinationReachedListener () {

		// Arrival and getting stuck are handled the same way: outside silence, the bomber plants
		// where it stands.
		ResetMovingPos ();
		if (!OnSilenceTime) {
			StartInstallBomb();
		}
		else {
			Idle();
		}
	}

	protected override void MoveStuckListener () {

		ResetMovingPos ();
		if (!OnSilenceTime) {
			StartInstallBomb();
		}
		else {
			Idle();
		}
	}	
	
#endregion	

#region DAMAGED
	
	protected override void OnDamageListener (bool ShowDamagedAnim, Vector3 direction) {
		
	}

#endregion
	
#region DIE

	protected override void CreateRagDollListener (Vector3 direction) {
		
		// On death the bomb is detached and unequipped with the hit direction. Clearing the
		// reference means OffOtherPoolingObjectsListener will not turn it off.
		if (bombFBX != null) {
			bombFBX.transform.parent = null;
			bombFBX.Unequip (direction);
			bombFBX = null;
		}
	}

	protected override void StopListener () {

	}

#endregion
}
