/*
 * A friendly AI soldier or team leader that targets the nearest live enemy and runs a state
 * machine of aiming, burst firing, reloading, hiding and moving while play runs. SetAbilities
 * copies stats from an EnemySheet, fills the magazine and burst counters and picks a first target;
 * SetFBX builds the animation, body and weapon models from pooled assets and sets up fire audio.
 * AIFight reads aiState each FixedUpdate and hands off to ReadyToAttack, Reload and Move, while
 * the base class calls the listener overrides on move end, stall, damage, ragdoll and death. Each
 * shot spends one from ContinuousFireCount, each finished burst one from MagazineCount, and Reload
 * refills both.
 */
using UnityEngine;
using System.Collections.Generic;

public class AITeamSoldier : AIBase
{
	//Assign--
	
	public MyTeamCategory myteamCategory;
	
	public WeaponFBX[] weaponFBX;
	//--Assign
	
	//PreSet--
	public AIAttackType aiAttackType;
	
	public EnemyWeaponType enemyWeaponType;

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

    //--PreSet
	
	//Variables(Don't Assign in Inspector)--
	
	public int MagazineCount;
	
	public int ContinuousFireCount;
	
	float AttackReadyDeltaTime;
	
	public float NextAttackTime;
	
	Vector3 TargetPosFire;
	
	public AIEnemyParent TargetEnemy;
	
	float NextSetTargetTime;
	
	bool GoToHideAreaByNonTarget;
	
	float ChangeHideAreaByNonTargetTime;
	
	/// <summary>
	/// Recent hide-position indices to avoid when choosing cover; SetTargetPosMoving caps it at
	/// five and sometimes clears it.
	/// </summary>
	public List<int> listIgnoreList = new List<int>();

    public AudioSource AS_Fire;

    //--Variables(Don't Assign in Inspector)
    
    protected override void ResetListener()
	{
		MagazineCount = 0;
		
		ContinuousFireCount = 0;
		
		AttackReadyDeltaTime = 0f;
		
		NextAttackTime = 0f;
		
		NextSetTargetTime = 0f;

		// Cleared so that a reused pooled unit does not carry over cover history from its last
		// life.
		listIgnoreList.Clear();
	}
	
	protected override void OffOtherPoolingObjectsListener()
	{
		if(weaponFBX != null)
		{
			for(int i=0; i<weaponFBX.Length; i++)
			{
				if(weaponFBX[i] != null)
				{
					// Weapon models go back to the pool and the array is dropped; SetFBX builds a
					// new one on the next spawn.
					weaponFBX[i].Off();
					weaponFBX[i] = null;
				}
			}
			weaponFBX = null;
		}
	}
	
	protected override void SetAbilities(EnemySheet enemySheet)
	{
		aiAttackType = enemySheet.GetAIAttackType();
		
		enemyWeaponType = enemySheet.WeaponType;

		this.Damage = enemySheet.Damage;

		this.HitRate = enemySheet.HitRate;

		this.AttackReadyTime = enemySheet.AttackReadyTime;

		this.MaxContinuousFireCount = enemySheet.MaxContinuousFireCount;

		this.ContinuousFireDelayTime = enemySheet.ContinuousFireDelayTime;

		this.AttackDelayTime = enemySheet.AttackDelayTime;

		// With AttackDelayTime 0 there is no pause between bursts, and AIFight then skips the
		// aiming wait after a burst.
		if (aiAttackType == AIAttackType.Gatling)
		{
			this.AttackDelayTime = 0f;
		}

		this.ReloadTime = enemySheet.ReloadTime;

		this.MaxMagazineCount = enemySheet.MaxMagazineCount;

		this.RateOfMoveAfterContinuousFire = enemySheet.RateOfMoveAfterContinuousFire;

		this.RateOfEscapeAfterDamaged = enemySheet.RateOfEscapeAfterDamaged;

		this.RateOfMoveAfterReload = enemySheet.RateOfMoveAfterReload;

		this.RateOfSitdown = enemySheet.RateOfSitdown;
		
		this.RateOfSafePos = enemySheet.RateOfSafePos;

		// The counters must be full before ReadyToAttack runs, or it goes straight to Reload.
		FillContinuousFireCount();

		FillMagazineCount();

		SetTarget();
	}
	
	protected override void SetFBX()
    {
		string strAssetbundleName = string.Empty;
		string strFileName = string.Empty;


		Manager_Resources.instance.SetAssetbundleData_AIAnimationMyTeam(myteamCategory, enemyWeaponType, ref strAssetbundleName, ref strFileName);

		aiAnimation = Mng_Pooling.instance.GetGameObject(PoolingListType.AIs, strAssetbundleName, strFileName, TfMy.position, TfMy.rotation).GetComponent<AIAnimation>();
		
		if(aiAnimation != null)
		{
			string strFileNameFBX = string.Empty;

			Manager_Resources.instance.SetAssetbundleData_AIFBX_MyTeam(myteamCategory, enemyWeaponType, ref AssetBundleName_AIFBX, ref strFileNameFBX, ref FileName_RagDoll);

			aiFBX = Mng_Pooling.instance.GetGameObject(PoolingListType.AIs, AssetBundleName_AIFBX, strFileNameFBX, TfMy.position, TfMy.rotation).GetComponent<AIFBX>();
			
			if(aiFBX != null)
			{
				ObjectFBXParent[] weaponFBXParent = null;

				// One WeaponFBX is made per returned parent; firing loops over all of them, so
				// each spawns its own bullet and muzzle flash.
				weaponFBXParent = aiFBX.SetWeapon(EnemyCategory.Normal, enemyWeaponType, -1);

				if (weaponFBXParent != null)
				{
					weaponFBX = new WeaponFBX[weaponFBXParent.Length];

					for (int i = 0; i < weaponFBX.Length; i++)
					{
						weaponFBX[i] = weaponFBXParent[i].GetComponent<WeaponFBX>();
					}
				}
			}
		}
		
		if(aiAnimation != null)
		{
			// The reload and attack animation timings are matched to ReloadTime and
			// ContinuousFireDelayTime.
			aiAnimation.InitAnimTimeReload(ReloadTime);

			aiAnimation.SetAttackAnimTime(enemyWeaponType, ContinuousFireDelayTime);
		}
		
		if(weaponFBX != null)
		{
			for(int i=0; i<weaponFBX.Length; i++)
			{
				if(weaponFBX[i] != null)
				{
					weaponFBX[i].Equip(false);
				}
			}
		}


		CreateTag(eIndex_PoolingObject.TeamSoldier);



        // The AudioSource is added only once and kept when the object is reused; spatialBlend 0
        // makes it 2D, and the clip and volume are set again on every spawn to match the weapon.
        if (AS_Fire == null)
        {
            AS_Fire = gameObject.AddComponent<AudioSource>();

            AS_Fire.spatialBlend = 0f;
            AS_Fire.loop = false;
            AS_Fire.volume = 1f;
            AS_Fire.playOnAwake = false;
        }

        if (AS_Fire != null)
        {
            AS_Fire.clip = GetAudioClipFire(this.enemyWeaponType);
            AS_Fire.volume = GetAudioClipVolume(this.enemyWeaponType);
        }


		//Message
		if(myteamCategory == MyTeamCategory.Soldier)
		{
			if(CanPlayVoice())
			{
				Manager_Voice.instance.PlayAudioVoiceMyTeam(VoiceTypeMyTeam.Appear);
			}
		}
	}

    void FixedUpdate()
    {
		if (GameManager.gameState != GameState.Play)
		{
			return;
		}
		if (GameManager.OnStopAll)
		{
			return;
		}


		if (OnSilenceTime == false)
		{
			AIFight();
		}
		else
		{
			AISilence();
		}
	}
	
	public void SetTarget()
	{
		// A new target search is allowed again one second after this call, which AIFight uses to
		// throttle retries.
		NextSetTargetTime = Mng_Timer.PlayTime + 1f;
		TargetEnemy = null;
		
		// FindObjectsOfType scans the whole scene on every call.
		AIEnemyParent[] tmpEnemies = FindObjectsOfType(typeof(AIEnemyParent)) as AIEnemyParent[];
		
		if(tmpEnemies != null && tmpEnemies.Length > 0)
		{
			int minDistanceIndex = -1;
			
			float minDistance = 100000000f;
			
			for(int i=0; i<tmpEnemies.Length; i++)
			{
				// A candidate must be active, not dead and not on a rooftop; the nearest one wins.
				if(tmpEnemies[i].gameObject.activeInHierarchy == true && tmpEnemies[i].Dead == false && tmpEnemies[i].OnRooftop == false)
				{
					if(Vector3.Distance(TfMy.position, tmpEnemies[i].TfMy.position) < minDistance)
					{
						minDistanceIndex = i;
						
						minDistance = Vector3.Distance(TfMy.position, tmpEnemies[i].TfMy.position);
					}
				}
			}
			
			if(minDistanceIndex >= 0)
			{
				TargetEnemy = tmpEnemies[minDistanceIndex];
			}
			else
			{
				// If enemies exist but none qualifies, TargetEnemy stays null and the unit aims at
				// a random enemy's position instead; with no enemies TargetPosFire is left as it
				// was.
				TargetPosFire = tmpEnemies[UnityEngine.Random.Range(0, tmpEnemies.Length)].TfMy.position;
			}
		}
	}
	
	protected override void StopSilenceTimeListener()
	{
		ReadyToAttack();
	}
	
	void AIFight()
	{
		if(aiState == AIState.AttackReady)
		{
			// Without a target it retries once per second; the first failure sends it toward cover
			// for 5–9 s (integer range), and later failures only turn it toward TargetPosFire
			// until that time ends.
			if(TargetEnemy == null)
			{
				if(Mng_Timer.PlayTime >= NextSetTargetTime)
				{
					SetTarget();
					
					if(TargetEnemy == null)
					{
						if(GoToHideAreaByNonTarget == false)
						{
							ChangeHideAreaByNonTargetTime = Mng_Timer.PlayTime + UnityEngine.Random.Range(5, 10);
							
							GoToHideAreaByNonTarget = true;
							
							OnSetTargetPosMoving = false;
							
							Move();
						}
						else
						{
							Vector3 TmpLookAt = TargetPosFire;
							TmpLookAt.y = TfMy.position.y;
							
							if(IsLookAtTarget(TmpLookAt) == false)
							{
								LookAtTarget(TmpLookAt);
							}
							
							if(Mng_Timer.PlayTime >= ChangeHideAreaByNonTargetTime)
							{
								GoToHideAreaByNonTarget = false;
								
								ChangeHideAreaByNonTargetTime = 0f;
							}
						}
						
						return;
					}
					else
					{
						GoToHideAreaByNonTarget = false;
					}
				}
				else
				{
					// Between retries, an AttackReady unit with no target does nothing.
					return;
				}
			}
			
			//Exc
			if(TargetEnemy != null)
			{
				// A target that was deactivated or has died is replaced before aiming.
				if(TargetEnemy.gameObject.activeInHierarchy == false)
				{
					SetTarget();
				}
				else if(TargetEnemy.Dead == true)
				{
					SetTarget();
				}
			}
			
			if(TargetEnemy != null)
			{
				TargetPosFire = TargetEnemy.TfMy.position;
			}
			else
			{
				return;
			}
			//--Exc
		}
		
		if(aiState == AIState.Idle)
		{
			if(Mng_Timer.PlayTime > NextActionTime)
			{
				ReadyToAttack();
			}
		}
		else if(aiState == AIState.AttackReady)
		{
			Vector3 TmpLookAt = TargetPosFire;
			
			TmpLookAt.y = TfMy.position.y;
			
			if(IsLookAtTarget(TmpLookAt) == false)
			{
				LookAtTarget(TmpLookAt);
			}
			else
			{
				if(AttackReadyDeltaTime < AttackReadyTime)
				{
					AttackReadyDeltaTime += Mng_Timer.DeltaTime;
				}
				else
				{
					// Worked example: with 3 shots per burst, a delay of 0.1 and AttackDelayTime
					// 1, shots fall at t, t+0.1 and t+0.2, and the third sets the next shot to
					// t+1.2 and spends one magazine.
					if(Mng_Timer.PlayTime >= NextAttackTime)
					{
						aiState = AIState.Attack;

						ContinuousFireCount -= 1;
						
						float tmpAttackDelayTime = ContinuousFireDelayTime;
						
						if(ContinuousFireCount <= 0)
						{
							MagazineCount -= 1;
							
							if(AttackDelayTime > 0f)
							{
								tmpAttackDelayTime = AttackDelayTime;
							}
						}
						
						NextAttackTime = Mng_Timer.PlayTime + tmpAttackDelayTime;
						
						
						
						if(IsInHideArea(TfMy.position, true))
						{
							IsStanding = IsStandingInHideArea;
						}
						
						float TmpAnimTime = aiAnimation.PlayAnim_Attak(IsStanding, false, 0f);
						
						// The Attack state lasts as long as the animation, but never longer than
						// the delay before the next shot.
						if(TmpAnimTime > tmpAttackDelayTime)
						{
							TmpAnimTime = tmpAttackDelayTime;
						}
						
						NextActionTime = Mng_Timer.PlayTime + TmpAnimTime;
						
						

						int bulletCount = 1;

						if(this.enemyWeaponType == EnemyWeaponType.Lamington)
						{
							// The Lamington fires the number of pellets given by
							// CVPlay.GetBulletCountOfShotGun.
							bulletCount = CVPlay.GetBulletCountOfShotGun();
						}

						float tmpDamage = 0f;
						
						
						// Only the last shot of a burst deals damage, and the amount is a share of
						// MaxHealthOfEnemyPistol, not the sheet's Damage: a Soldier with a Colt
						// deals 10%. Weapon types not listed keep the full value.
						if(ContinuousFireCount <= 0)
						{
							bool OK = true;
							
							// Against a moving target the last shot deals damage only about 10% of
							// the time; Bazooka and Sniper always deal it.
							if(TargetEnemy.aiState == AIState.Move)
							{
								if(UnityEngine.Random.Range(0f, 1f) >= 0.1f)
								{
									OK = false;
								}
							}
							
							if (aiAttackType == AIAttackType.Bazooka || aiAttackType == AIAttackType.Sniper)
							{
								OK = true;
							}

							if(OK == true)
							{
								tmpDamage = Mng_Spawner.instance.MaxHealthOfEnemyPistol;
								
								if(myteamCategory == MyTeamCategory.TeamLeader)
								{
									switch(enemyWeaponType)
									{
										case EnemyWeaponType.Colt:
											tmpDamage *= 0.2f;
											break;
										case EnemyWeaponType.MP40:
											tmpDamage *= 0.3f;
											break;
									}
								}
								else if(myteamCategory == MyTeamCategory.Soldier)
								{
									switch(enemyWeaponType)
									{
										case EnemyWeaponType.Colt:
											tmpDamage *= 0.1f;
											break;
										case EnemyWeaponType.Lamington:
											tmpDamage *= 0.15f;
											break;
										case EnemyWeaponType.MP40:
											tmpDamage *= 0.15f;
											break;
									}
								}
							}
						}
						
						for(int i=0; i<bulletCount; i++)
						{
							// Only the first pellet carries damage; the others have zero damage.
							if(i > 0)
							{
								tmpDamage = 0f;
							}
							
							Vector3 TmpTargetPosFire = TargetPosFire;
							
							// Each bullet aims at a random height 1 to 2 units above the target's
							// position.
							TmpTargetPosFire.y += UnityEngine.Random.Range(1f, 2f);

							if (weaponFBX != null)
							{
								for (int j = 0; j < weaponFBX.Length; j++)
								{
									if (weaponFBX[j] != null)
									{
										Mng_Effect.instance.CreateComputerBullet(-1, TargetEnemy, null, tmpDamage, false, this.enemyWeaponType, this.aiAttackType, TmpTargetPosFire, BulletType.AIToAI, weaponFBX[j].Tf_FirePos.position);

										if (i == 0)
										{
											Mng_Effect.instance.CreateMuzzleAI(this.enemyWeaponType, weaponFBX[j].Tf_FirePos.position, weaponFBX[j].Tf_FirePos.rotation, weaponFBX[j].Tf_CasingPos);
										}
									}
								}
							}
						}
						
						//Message
						{
							// ContinuousFireCount has just been reduced, so this check is true on
							// the first shot of a burst, which plays the voice once per burst.
							if(ContinuousFireCount+1 == MaxContinuousFireCount)
							{
								if(myteamCategory == MyTeamCategory.Soldier && CanPlayVoice())
								{
									Manager_Voice.instance.PlayAudioVoiceMyTeam(VoiceTypeMyTeam.Fire);
								}
							}
						}

                        if (Setting.OnAudioEffect == true && AS_Fire != null)
                        {
                            AS_Fire.Play();
                        }
                    }
				}
			}
		}
		else if(aiState == AIState.Attack)
		{
			if(Mng_Timer.PlayTime > NextActionTime)
			{
				aiState = AIState.AttackReady;
				
				// After the shot animation, an empty magazine leads to Reload and a finished burst
				// refills and maybe moves; otherwise the state stays AttackReady and fires again
				// once NextAttackTime passes.
				if(MagazineCount <= 0)
				{
					Reload();
				}
				else if(ContinuousFireCount <= 0)
				{
					FillContinuousFireCount();
					
					if(UnityEngine.Random.Range(0f, 1f) <= RateOfMoveAfterContinuousFire)
					{
						Move();
					}
					else
					{
						if(AttackDelayTime > 0f)
						{
							ReadyToAttack();
						}
						else
						{
							// FillContinuousFireCount reset the aiming timer to 0, so setting it
							// back to AttackReadyTime lets the next burst fire without the aiming
							// wait.
							AttackReadyDeltaTime = AttackReadyTime;
						}
					}
				}
			}
		}
		else if(aiState == AIState.Reload)
		{
			if(Mng_Timer.PlayTime > NextActionTime)
			{
				if(OnRooftop == false)
				{
					if(UnityEngine.Random.Range(0f, 1f) <= RateOfMoveAfterReload)
					{
						Move();
					}
					else
					{
						ReadyToAttack();
					}
				}
				else
				{
					ReadyToAttack();
				}
			}
		}
		else if(aiState == AIState.Damaged)
		{
			if(Mng_Timer.PlayTime > NextActionTime)
			{
				// After the damage reaction ends, every path here leads to Move.
				if(runawayType == RunAwayType.Off)
				{
					if(Mng_Map.instance.mapSection.IsInFightArea(TfMy.position, OnRooftop))
					{
						if(UnityEngine.Random.Range(0f, 1f) <= 1f)
						{
							Move();
						}
						else
						{
							ReadyToAttack();
						}
					}
					else
					{
						Move();
					}
				}
				else
				{
					Move();
				}
			}
		}
		else if(aiState == AIState.Move)
		{
			if(OnRooftop == false)
			{
				if(OnReserveAnimBrake == true)
				{
					// Near the end of the path it switches to its arrival pose once: crouched in a
					// hide area, or else sitting or standing by RateOfSitdown in an aiming pose.
					if(SFPC._remainingTotalDistance <= SFPC.slowingDistance * 1.75f && SFPC._remainingTotalDistance > 0f)
					{
						if(IsInHideArea(TfMy.position, false))
						{
							IsStanding = false;
                            aiAnimation.PlayAnim_Hide(IsStanding);
                        }
						else
						{
							if(UnityEngine.Random.Range(0f, 1f) <= RateOfSitdown)
							{
								IsStanding = false;
							}
							else
							{
								IsStanding = true;
							}
							
							aiAnimation.PlayAnim_AttakReady(IsStanding, 0f);
						}
						
						OnReserveAnimBrake = false;
						
						SUC._currentAngularSpeed = 0f;
					}
				}
				else
				{
					// While walking it keeps turning to face an active target.
					if(TargetEnemy != null)
					{
						if(TargetEnemy.gameObject.activeInHierarchy == true)
						{
							Vector3 TmpLookAt = TargetEnemy.TfMy.position;

							TmpLookAt.y = TfMy.position.y;

							if(IsLookAtTarget(TmpLookAt) == false)
							{
								LookAtTarget(TmpLookAt);
							}
						}
					}
				}
			}
			else
			{
				MoveOnRoofTop();
			}
		}
		else  //Standing
		{
			// Any other state, such as Standing, starts moving.
			Move();
		}
	}
	
	public void ReadyToAttack()
	{
		Stop();
		
		AttackReadyDeltaTime = 0f;
		
		// With no ammo left in the magazine or burst, it goes straight to Reload.
		if(MagazineCount > 0 && ContinuousFireCount > 0)
		{
			NextActionTime = Mng_Timer.PlayTime + AttackDelayTime;
			
			bool tmpIsInHideArea = IsInHideArea(TfMy.position, true);


			// Arriving in cover from any state other than Idle or Reload makes it crouch in Idle;
			// after AttackDelayTime, Idle calls this again, and because the state is now Idle it
			// takes the else branch and stands up if IsHaveToStandUp said so.
			if(tmpIsInHideArea == true && aiState != AIState.Idle && aiState != AIState.Reload)
			{
				if(TargetEnemy != null)
                {
                    IsStandingInHideArea = IsHaveToStandUp(TargetEnemy.TfMy.position, false);
                }
				
				aiState = AIState.Idle;

                IsStanding = false;

				aiAnimation.PlayAnim_Hide(IsStanding);
			}
			else
			{
				aiState = AIState.AttackReady;

				if (tmpIsInHideArea == true)
				{
					IsStanding = IsStandingInHideArea;
				}
				
				aiAnimation.PlayAnim_AttakReady(IsStanding, 0f);
			}
		}
		else
		{
			Reload();
		}
	}

    protected void Reload()
	{
		if(myteamCategory == MyTeamCategory.Soldier)
		{
			if(CanPlayVoice() == true)
			{
				Manager_Voice.instance.PlayAudioVoiceMyTeam(VoiceTypeMyTeam.Reload);
			}
		}
		
		Stop();
		
		aiState = AIState.Reload;
		
		// The counters are refilled when reloading starts, and NextAttackTime is set 0.1 s after
		// the reload ends, so no shot can come earlier.
		FillMagazineCount();
		
		FillContinuousFireCount();
		
		bool tmpHide = IsInHideArea(TfMy.position, true);
		if(tmpHide == true)
		{
			IsStanding = false;
		}
		
		aiAnimation.PlayAnim_Reload(IsStanding, tmpHide, 0f);
		
		NextActionTime = Mng_Timer.PlayTime + ReloadTime;
		
		NextAttackTime = NextActionTime + 0.1f;
	}
	
	void FillMagazineCount()
	{
		MagazineCount = MaxMagazineCount;
	}
	
	protected void FillContinuousFireCount()
	{
		// The aiming timer is reset so that a new burst waits AttackReadyTime again.
		AttackReadyDeltaTime = 0f;
		
		ContinuousFireCount = MaxContinuousFireCount;
	}

	protected override void SetTargetPosMoving()
	{
		// The flag stops the destination from being recomputed; AIFight clears it before calling
		// Move when there is no target.
		if(OnSetTargetPosMoving == true)
		{
			return;
		}
		OnSetTargetPosMoving = true;
		
		
		Vector3 TmpTargetPosMoving = TfMy.position;
		
		
		
		if(runawayType == RunAwayType.Off)
		{
			if(OnRooftop == false)
			{
				// The loop repeats until the chosen destination is at least 2 units away.
				while(true)
				{
					int SafeIndex = -1;
					

					// It frees its current hide slot and adds it to the ignore list so that
					// another slot is picked; there is a 20% chance the history is cleared,
					// otherwise at most five entries are kept by dropping the oldest.
					int myHideIndex = Mng_Map.instance.mapSection.GeyMyHidePosIndex(AIIndex, false);

					if (myHideIndex >= 0)
					{
						Mng_Map.instance.mapSection.ResetMyHidePosIndex(myHideIndex, false);

						if (UnityEngine.Random.Range(0f, 1f) < 0.2f)
						{
							listIgnoreList.Clear();
						}
						else
						{
							if (listIgnoreList.Count >= 5)
							{
								listIgnoreList.RemoveAt(0);
							}
						}

						listIgnoreList.Add(myHideIndex);
					}
					else
					{
						listIgnoreList.Clear();
					}
					

					// With no target it always looks for cover; otherwise it does so with
					// probability RateOfSafePos.
					if (UnityEngine.Random.Range(0f, 1f) <= RateOfSafePos || TargetEnemy == null)
					{
						SafeIndex = Mng_Map.instance.mapSection.IsAvailableHidePos(TfMy.position, listIgnoreList, false);

						if (SafeIndex >= 0)
						{
							TmpTargetPosMoving = Mng_Map.instance.mapSection.GetHideArea(TfMy.position, SafeIndex, AIIndex, false);
						}
					}
					



					if (SafeIndex < 0)
					{
						Mng_Map.instance.mapSection.ResetMyHideArea(AIIndex, false);
						
						// The fallback is a random fight position within 15 units (30 when outside
						// the fight area) where a sphere of radius 0.35 at height 1.05 touches no
						// collider; after 100 tries the last pick is used anyway.
						float minDistance = 15f;

						if (!Mng_Map.instance.mapSection.IsInFightArea(TfMy.position, OnRooftop, false))
						{
							minDistance = 30f;
						}

						int TryCount = 0;
						
						while(true)
						{
							TryCount += 1;

							TmpTargetPosMoving = Mng_Map.instance.mapSection.GetRndFightPos(false, FightIndex, TfMy.position, false);
							
							if(Vector3.Distance(TfMy.position, TmpTargetPosMoving) < minDistance)
							{
								if(!Physics.CheckSphere(TmpTargetPosMoving + new Vector3(0f, 1.05f, 0f), 0.35f))
								{
									break;
								}
							}
							
							if(TryCount >= 100)
							{
								break;
							}
						}
					}
					
					if(Vector3.Distance(TfMy.position, TmpTargetPosMoving) >= 2f)
					{
						break;
					}
				}
			}
			else
			{
				// Rooftop units take a sniper position, and running-away units head for the
				// nearest ground spawn point.
				TmpTargetPosMoving = Mng_Map.instance.mapSection.GetSniperFightPos(AIIndex, TfMy.position);
			}
		}
		else
		{
			TmpTargetPosMoving = Mng_Map.instance.mapSection.GetNearSpawnPosOnGround(false, TfMy.position);
		}
		
		
		TargetPosMoving = TmpTargetPosMoving;
	}

	/// <summary>
	/// On arrival inside the fight area it picks a target and attacks, or goes Idle during silence;
	/// outside it keeps moving. Running-away units that have left the fight area die.
	/// </summary>
	protected override void MoveDestinationReachedListener()
	{
		ResetMovingPos();
		
		if(runawayType == RunAwayType.Off)
		{
			if(Mng_Map.instance.mapSection.IsInFightArea(TfMy.position, OnRooftop) == true)
			{
				if(OnSilenceTime == false)
				{
					SetTarget();
					
					ReadyToAttack();
				}
				else
				{
					Idle();
				}
			}
			else
			{
				Move();
			}
		}
		else
		{
			if(Mng_Map.instance.mapSection.IsInFightArea(TfMy.position, OnRooftop) == true)
			{
				Move();
			}
			else
			{
				Die();
			}
		}
    }
	
	/// <summary>
	/// This mirrors the arrival case, but does not search for a new target.
	/// </summary>
	protected override void MoveStuckListener()
	{
		ResetMovingPos();
		
		if(runawayType == RunAwayType.Off)
		{
			if(Mng_Map.instance.mapSection.IsInFightArea(TfMy.position, OnRooftop) == true)
			{
				if(OnSilenceTime == false)
				{
					ReadyToAttack();
				}
				else
				{
					Idle();
				}
			}
			else
			{
				Move();
			}
		}
		else
		{
			if(Mng_Map.instance.mapSection.IsInFightArea(TfMy.position, OnRooftop) == true)
			{
				Move();
			}
			else
			{
				Die();
			}
		}
    }
	
	protected override void OnDamageListener(bool ShowDamagedAnim, Vector3 direction)
	{
		if(myteamCategory == MyTeamCategory.TeamLeader)
		{
			if(Mng_Spawner.instance != null)
			{
				// Reports the leader's health fraction to the spawner, for example 30 / 100 → 0.3.
				float TmpPer = CurrentHealth / MaxHealth;

				Mng_Spawner.instance.RenewProfileAI(this.AIIndex, TmpPer);
			}
		}
		
		if(ShowDamagedAnim == true)
		{
			// A hit that shows the damaged animation starts a fresh burst count, as long as the
			// magazine is not empty.
			if(MagazineCount > 0)
			{
				FillContinuousFireCount();
			}
		}
    }
	
	protected override void CreateRagDollListener(Vector3 direction)
	{
		if(weaponFBX != null)
		{
			// Weapons are detached and thrown with a force that depends on the weapon type;
			// nulling the array stops OffOtherPoolingObjectsListener from calling Off on them.
			float fWeaponPower = GetForceOfWeaponFbx(this.enemyWeaponType);

			for(int i=0; i<weaponFBX.Length; i++)
			{
				if(weaponFBX[i] != null)
				{
					weaponFBX[i].transform.parent = null;
					
					weaponFBX[i].Unequip(direction, fWeaponPower);
					
					weaponFBX[i] = null;
				}
			}
			weaponFBX = null;
		}
    }
	
	protected override void StopListener()
	{
    }
	
	protected override void DieListener()
	{
		// In SaveTeamLeader mode, a team leader that dies while not running away ends the game.
		if(runawayType == RunAwayType.Off)
		{
			if(GameManager.instance != null)
			{
				if(Mng_Scenes.instance.playData.playGoalType == PlayGoalType.SaveTeamLeader)
				{
					if(myteamCategory == MyTeamCategory.TeamLeader)
					{
						GameManager.instance.FinishGame(AgentFinishGame.MyTeamLeader, false, 0f);
					}
				}
			}
		}

		// Every death lowers the spawner's count of team members.
		Mng_Spawner.instance.DecreaseCountOfMyTeam();
    }
	
	public bool CanPlayVoice()
	{
		bool tmpOK = false;

		if (GameManager.gameState == GameState.Play)
		{
			// Voices play only during play, outside silence time or while the fight is starting,
			// and only for pistol or rifle units.
			if(GameManager.OnSilenceTime == false || GameManager.OnStartingFight == true)
			{
				if(aiAttackType == AIAttackType.Pistol || aiAttackType == AIAttackType.Rifle)
				{
					tmpOK = true;
				}
			}
		}

		return tmpOK;
	}
}
