/*
 * Runs one enemy soldier's combat behaviour on each physics step. The soldier picks a target (a
 * player, a team soldier or a protected object), aims, fires in bursts drawn from a magazine,
 * reloads, reacts to damage and chooses where to move. SetEnemyAbilities copies the sheet values
 * and seeds the counters and target. SetFBX, which relies on those values, builds the model,
 * weapons, sniper laser and fire audio. FixedUpdate then hands control to AIFight, a state machine
 * over aiState that shares AttackTargetType with its matching target reference, the burst and
 * magazine counters, and the NextActionTime and NextAttackTime gates. The base-class listener
 * hooks overridden here feed stop, move, stuck, damage, death and ragdoll events back into the
 * same state machine.
 */
using UnityEngine;
using System.Collections.Generic;//List를 사용하기 위해서는 꼭 명시해 줘야 한다.

/// <summary>
/// Enemy soldier built on AIEnemyParent; it supplies the attack logic and overrides the base
/// class's listener hooks for pooling, movement and damage.
/// </summary>
public class AISoldier : AIEnemyParent//병사 클래스
{
	/// <summary>
	/// One entry per weapon model returned by aiFBX.SetWeapon; every fire loop spawns a bullet from
	/// each non-null entry, so two entries mean two bullets per shot.
	/// </summary>
	public WeaponFBX[] weaponFBX;
	/// <summary>
	/// Fetched only for the Sniper attack type; drawn while aiming and hidden on firing, stopping,
	/// moving or retargeting.
	/// </summary>
	protected SniperLaser sniperLaser;

	AIAttackType aiAttackType;
	EnemyWeaponType enemyWeaponType;
	TargetOrderOfEnemy TargetOrder;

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
	/// <summary>
	/// Counts bursts, not bullets: it drops by one only on a burst's last shot. With
	/// MaxContinuousFireCount 3 and MaxMagazineCount 2, the soldier reloads after 6 shots.
	/// </summary>
	public int MagazineCount;
	public int ContinuousFireCount;
	public int TargetIndex; //공격할 플레이어 인덱스
	public int AttackTargetType; //공격할 타입 (0: 플레이어, 1: 팀원, 2: 보호대상 오브젝트)
	public AITeamSoldier TargetMyTeam; //(AttackTargetType: 1) 공격할 팀원
	public AISaveObject TargetSaveObject; //(AttackTargetType: 2) 공격할 보호대상 물체
   	Vector3 TargetPosFire; //TargetIndex(플레이어) or TargetMyTeam(팀원) 의 위치
	/// <summary>
	/// Seconds spent aiming at the current target; a shot is allowed once this reaches
	/// AttackReadyTime.
	/// </summary>
	public float AttackReadyDeltaTime;
	/// <summary>
	/// PlayTime before which the next shot may not fire; this spaces shots inside a burst and the
	/// pause after it.
	/// </summary>
	public float NextAttackTime;
	/// <summary>
	/// Rolled in FillContinuousFireCount; when set, the burst's last shot uses added damage.
	/// </summary>
	public bool ReserveCriticalAttack;
	/// <summary>
	/// Offset added to the target position for the aim point; it is re-rolled for each burst.
	/// </summary>
	protected Vector3 BulletTargetPos;
	/// <summary>
	/// Bursts since the last reserved critical, used to force one once it reaches 1/HitRate.
	/// </summary>
	int ShotCountForValid;
	/// <summary>
	/// Random delay that must run down, while the soldier faces the target, before aiming time
	/// starts to accumulate.
	/// </summary>
	float StartingDelay;

	/// <summary>
	/// Armed flag for the attack alert; the alert itself fires once when the flag is consumed.
	/// </summary>
	public bool OnShowAlertAttackPlayer;

	public AudioSource AS_Fire;

	/// <summary>
	/// Hide position indices to skip when looking for cover; at most 5 are kept, and the oldest is
	/// dropped first.
	/// </summary>
	public List<int> listIgnoreList = new List<int>();

	protected override void ResetEnemyListener()
	{
		// -1 marks a soldier that is not a bodyguard; every bodyguard check in this class tests
		// BodyGaurdIndex >= 0.
		BodyGaurdIndex = -1;

		// Clears per-life state so a pooled instance starts its next spawn with empty counters and
		// a player target.
		MagazineCount = 0;
		ContinuousFireCount = 0;
		AttackReadyDeltaTime = 0.0f;
		NextAttackTime = 0.0f;
		ReserveCriticalAttack = false;
		ShotCountForValid = 0;
		StartingDelay = 0.0f;

		AttackTargetType = 0;
		TargetMyTeam = null;
		TargetSaveObject = null;

		listIgnoreList.Clear();
	}

	protected override void OffOtherPoolingObjectsListener()
	{
		// Turns off the weapon models and laser and drops the references, so the next SetFBX
		// builds fresh ones; the laser is fetched again only when sniperLaser is null.
		if(weaponFBX != null)
		{
			for(int i = 0; i < weaponFBX.Length; i++)
			{
				if(weaponFBX[i] != null)
				{
					weaponFBX[i].Off();
					weaponFBX[i] = null;
				}
			}
			weaponFBX = null;
		}

		if(sniperLaser != null)
		{
			sniperLaser.Off();
			sniperLaser = null;
		}
	}

	protected override void SetEnemyAbilities(EnemySheet enemySheet)
	{
		// Order matters: FillContinuousFireCount reads HitRate and aiAttackType, and SetTarget
		// checks the index set by SetTargetPlayerIndex, so the sheet values are copied first.
		aiAttackType = enemySheet.GetAIAttackType();
		enemyWeaponType = enemySheet.WeaponType;
		TargetOrder = enemySheet.TargetOrder;

		Damage = enemySheet.Damage;
		HitRate = enemySheet.HitRate;
		AttackReadyTime = enemySheet.AttackReadyTime;
		// Floor on the aiming time, which also keeps the sniper laser's progress division well
		// away from zero. A sheet value of 0.2 becomes 0.35.
		if(AttackReadyTime < 0.35f) AttackReadyTime = 0.35f;
		MaxContinuousFireCount = enemySheet.MaxContinuousFireCount;
		ContinuousFireDelayTime = enemySheet.ContinuousFireDelayTime;
		AttackDelayTime = enemySheet.AttackDelayTime;
		// With a zero attack delay, the wait after a burst stays ContinuousFireDelayTime, and the
		// Attack state refills the aim timer instead of calling ReadyToAttack, so Gatling fire
		// continues without re-aiming.
		if(aiAttackType == AIAttackType.Gatling) AttackDelayTime = 0.0f;
		ReloadTime = enemySheet.ReloadTime;
		MaxMagazineCount = enemySheet.MaxMagazineCount;
		RateOfMoveAfterContinuousFire = enemySheet.RateOfMoveAfterContinuousFire;
		RateOfEscapeAfterDamaged = enemySheet.RateOfEscapeAfterDamaged;
		RateOfMoveAfterReload = enemySheet.RateOfMoveAfterReload;
		RateOfSitdown = enemySheet.RateOfSitdown;
		RateOfSafePos = enemySheet.RateOfSafePos;

      	FillContinuousFireCount();
		FillMagazineCount();

      	SetTargetPlayerIndex(); //공격할 플레이어의 인덱스를 설정 해 준다.
		
		SetTarget(); //공격 타겟 정한다. (내 병사나 보호대상이 있으면 공격 타겟으로 삼는 옵션에 의해 병사나 보호대상이 공격 타겟이 될 수 있다.)

		// Staggers the soldiers' first shots by a random 0 to 1 seconds during the fight start.
		if(GameManager.OnStartingFight) ResetStartingDelay(1.0f);
	}

	void ResetStartingDelay(float MaxDelay)
	{
		StartingDelay = Random.Range(0.0f, MaxDelay);
	}

	void SetTargetPlayerIndex()
	{
		// Normal soldiers pick a player uniformly by index; other categories take the index
		// Mng_Players chooses, and both go through the dead-player correction below.
		if(enemyCategory == EnemyCategory.Normal)
		{
			TargetIndex = Random.Range(0, Mng_Players.instance.playerDatas.Length);
		}
		else
		{
			TargetIndex = Mng_Players.instance.GetTargetPlayerIndex();
		}

		//보스나 보스 시종의 경우에는 Mng_Players.instance.GetTargetPlayerIndex()로 얻은 인덱스를 사용하고 있으나,
		//Revival 옵션에 의해서 죽은 사람이 공격 대상이 될 수 있으므로,
		//이를 방지하는 처리를 해준다.
		CheckWrongTargetPlayerIndex();
	}

	//공격 대상 플레이어가 죽어 있으면 살아 있는 플레이어가 공격 대상이 될 수 있도록 보정하는 함수.
	void CheckWrongTargetPlayerIndex()
	{
		// Acts only when the index is in range and that player is dead. The scan for a living
		// player comes first so that the random retry loop below can end; if every player is dead,
		// TargetIndex is left as it is.
		if(TargetIndex >= 0 && TargetIndex < Mng_Players.instance.players.Length && Mng_Players.instance.players[TargetIndex].Dead)
		{
			bool isExistLivesPlayer = false;

			for(int i = 0; i < Mng_Players.instance.players.Length; i++)
			{
				if(Mng_Players.instance.players[i].Dead == false)
				{
					isExistLivesPlayer = true;
					break;
				}
			}

			if(isExistLivesPlayer)
			{
				while(true)
				{
					// Rejection sampling: random indices are drawn until one hits a living player,
					// giving each living player an equal chance.
					int RandIndex = Random.Range(0, Mng_Players.instance.players.Length);
					if(Mng_Players.instance.players[RandIndex].Dead == false)
					{
						TargetIndex = RandIndex;
						break;
					}
				}
			}
		}
	}

	void SetTarget() //공격 타겟을 정한다. (내 병사나 보호대상이 있으면 공격 타겟으로 삼는 옵션에 의해 병사나 보호대상이 공격 타겟이 될 수 있다.)
	{
      	// Every early return below leaves the soldier on the player target, because the fields are
      	// reset to type 0 first; clearing AttackReadyDeltaTime also restarts any aim in progress.
      	CheckWrongTargetPlayerIndex();

		AttackTargetType = 0;
		TargetMyTeam = null;
		TargetSaveObject = null;
		AttackReadyDeltaTime = 0.0f;

		if(sniperLaser != null)
		{
			sniperLaser.Hide();
		}

		// A player-only order never considers team soldiers or protected objects.
		if(TargetOrder == TargetOrderOfEnemy.Player) return;

		//보호대상
		if(TargetOrder == TargetOrderOfEnemy.SaveObject && Mng_Scenes.instance.playData.playGoalType == PlayGoalType.SaveObject)
		{
			// Picks one protected object at random; if that pick is dead, the player stays the
			// target. The return below keeps a SaveObject order from falling through to team
			// selection.
			AISaveObject[] insts = GameObject.FindObjectsOfType(typeof(AISaveObject)) as AISaveObject[];
			if(insts != null && insts.Length > 0)
			{
				AISaveObject inst = insts[Random.Range(0, insts.Length)];
				if(!inst.IsDead())
				{
					TargetSaveObject = inst;
					AttackTargetType = 2;
				}
			}
			return;
		}

		if(Mng_Spawner.instance.CountOfMyTeam <= 0) return;

		//팀원
      int CountOfPlayers = Mng_Players.instance.players.Length;
		// For a MyTeam order, the player is kept with probability players/(players + team). With 2
		// players and 3 team soldiers, Random.Range(0,5) < 2 keeps the player 2 times in 5. Leader
		// and Soldier orders skip this roll.
		int Total_CountTargetObject = CountOfPlayers + Mng_Spawner.instance.CountOfMyTeam;
		if(TargetOrder == TargetOrderOfEnemy.MyTeam && Random.Range(0, Total_CountTargetObject) < CountOfPlayers)
		{
			//공격 대상 플레이어로 설정한다.
			return;
		}

		AITeamSoldier[] teams = GameObject.FindObjectsOfType(typeof(AITeamSoldier)) as AITeamSoldier[];

		if(teams != null && teams.Length > 0)
		{
			List<AITeamSoldier> posibleTargetsOnFight = new List<AITeamSoldier>();

			for(int i = 0; i < teams.Length; i++)
			{
				bool isPosibleTarget = false;

				// Filters team soldiers by the order's category; if none match, the fallback below
				// admits all of them.
				if(TargetOrder == TargetOrderOfEnemy.MyTeam)
				{
					isPosibleTarget = true;
				}
				else if(TargetOrder == TargetOrderOfEnemy.MyTeamLeader)
				{
					if(teams[i].myteamCategory == MyTeamCategory.TeamLeader) isPosibleTarget = true;
				}
				else if(TargetOrder == TargetOrderOfEnemy.MyTeamSoldier)
				{
					if(teams[i].myteamCategory == MyTeamCategory.Soldier) isPosibleTarget = true;
				}

				if(isPosibleTarget)
				{
					posibleTargetsOnFight.Add(teams[i]);
				}
			}

			if(posibleTargetsOnFight.Count <= 0) //아무리 찾아도 TargetOrder 에 적합한 대상을 찾지 못한 경우에는 teams 의 모든 객체가 공격 대상이 될 수 있도록 처리한다.
			{
				for(int i = 0; i < teams.Length; i++)
				{
					posibleTargetsOnFight.Add(teams[i]);
				}
			}


			// Chooses the nearest candidate that is active and alive. If every candidate is
			// inactive or dead, indexOfCloseTeam stays -1 and the player target stands.
			if(posibleTargetsOnFight != null && posibleTargetsOnFight.Count > 0)
			{
				int indexOfCloseTeam = -1;
				// Large starting distance, so the first valid candidate always becomes the nearest
				// so far.
				float minDist = 100000000.0f;

				for(int i = 0; i < posibleTargetsOnFight.Count; i++)
				{
					//(중요) 비활성화 상태인 모델 객체에 대한 처리가 중요한데, 
					//비활성화 상태는 포로 상태 또는 SituationRPG 에 의한 부활 대기 상태 때문이다.
					//OnBeCaptivity == true 이 조건으로 해도 될 것 같은데, 만약의 경우를 대비해서 게임오브젝트의 활성상태도 판단하도록 하였다.
					if(posibleTargetsOnFight[i].gameObject.activeInHierarchy == false 
						|| posibleTargetsOnFight[i].Dead == true) continue;

					if(Vector3.Distance(TfMy.position, posibleTargetsOnFight[i].TfMy.position) < minDist)
					{
						indexOfCloseTeam = i;
						minDist = Vector3.Distance(TfMy.position, posibleTargetsOnFight[i].TfMy.position);
					}
				}

				if(indexOfCloseTeam >= 0)
				{
					AttackTargetType = 1;
					TargetMyTeam = posibleTargetsOnFight[indexOfCloseTeam];
				}
			}
		}
	}

	protected override void SetFBX()
	{
		// Depends on SetEnemyAbilities having set the weapon type, attack type, reload and burst
		// timings and TargetIndex.
		string AssetBundleName_Anim = string.Empty;

		// Normal and MiddleBoss soldiers get a pooled animation rig plus a separate pooled model.
		// A Boss gets one prefab carrying both the AIAnimation and the AIFBX.
		switch(enemyCategory)
		{
		case EnemyCategory.Normal:
		case EnemyCategory.MiddleBoss:
			string FilePrefix_Anim = string.Empty;
			string FileName_Anim = string.Empty;
			Manager_Resources.instance.SetAssetbundleData_AIAnimation(enemyCategory, enemyWeaponType, ref FilePrefix_Anim, ref FileName_Anim);
			
			aiAnimation = Mng_Pooling.instance.GetGameObject(PoolingListType.AIs, FilePrefix_Anim, FileName_Anim, TfMy.position, TfMy.rotation, false, false, false).GetComponent<AIAnimation>();
			if(aiAnimation != null)
			{
				Manager_Resources.instance.SetAssetbundleData_AIFBX_Enemy(Mng_Scenes.instance.playData.EpisodeIndex.get(), Mng_Scenes.instance.playData.StageIndex.get(), enemyCategory, enemyWeaponType, appearanceType, ref AssetBundleName_AIFBX, ref AssetBundleName_Anim, ref FileName_RagDoll);
				GameObject tempFBX = Mng_Pooling.instance.GetGameObject(PoolingListType.AIs, AssetBundleName_AIFBX, AssetBundleName_Anim, TfMy.position, TfMy.rotation, false, false, false);
				if(tempFBX != null) aiFBX = tempFBX.GetComponent<AIFBX>();
			}
			break;
		case EnemyCategory.Boss:
			Manager_Resources.instance.SetAssetbundleData_AIFBX_Boss(appearanceType, ref AssetBundleName_AIFBX, ref AssetBundleName_Anim, ref FileName_RagDoll);
			
			string bossPrefabName = string.Empty;
			aiAnimation = Manager_Resources.instance.GetBoss(appearanceType, TfMy.position, TfMy.rotation, ref bossPrefabName);
			if(aiAnimation != null)
			{
				Supporter.CopyLayer(12, aiAnimation.gameObject);
				aiFBX = aiAnimation.GetComponent<AIFBX>();
			}
			break;
		}
		
		if(aiFBX != null)
		{
			int appearanceTypeForBoss = -1;
			if(enemyCategory == EnemyCategory.Boss) appearanceTypeForBoss = appearanceType; //보스의 경우 무기를 장착할 때 appearanceType 정보를 사용한다.
			
			// Bosses pass appearanceType so the weapon chosen matches their look; all other
			// categories pass -1.
			ObjectFBXParent[] weaponFBXParent = aiFBX.SetWeapon(enemyCategory, enemyWeaponType, appearanceTypeForBoss);
			
			if(weaponFBXParent != null)
			{
				// Rebuilt from the weapon parents; an entry with no WeaponFBX component stays
				// null, and every loop skips it.
				weaponFBX = new WeaponFBX[weaponFBXParent.Length];
				for(int i = 0; i < weaponFBX.Length; i++)
				{
					weaponFBX[i] = weaponFBXParent[i].GetComponent<WeaponFBX>();
				}
			}
		}

		//Sniper Laser
		if(aiAttackType == AIAttackType.Sniper && sniperLaser == null)
		{
			// Taken from the slow effects pool and hidden at once; AIFight shows it only partway
			// through an aim.
			sniperLaser = Mng_Pooling.instance.GetGameObject(PoolingListType.EffectsSlow, "SniperLaser", CVPlay.GetPositionOfPoolingObjects(), Quaternion.identity, false, false, true).GetComponent<SniperLaser>();
			if(sniperLaser != null) sniperLaser.Hide();
		}



		if(aiAnimation != null)
		{
			aiAnimation.InitAnimTimeReload(ReloadTime); //AIAnimation 클래스의 AnimTime_Reload 값을 재설정한다.
			aiAnimation.SetAttackAnimTime(enemyWeaponType, ContinuousFireDelayTime); //AIAnimation 클래스의 AnimTime_Attack 값을 재설정한다.
		}

		if(weaponFBX != null)
		{
			for(int i = 0; i < weaponFBX.Length; i++)
			{
				if(weaponFBX[i] != null) weaponFBX[i].Equip(false);
			}
		}

		//Target Set Index
		int Index_TargetSet = 0;
		// Normal soldiers start from set index 0 and bosses from 2; when other players count as
		// enemies, the target player's index is added, so a boss aimed at player 1 uses set 3.
		if(enemyCategory == EnemyCategory.Normal) Index_TargetSet = 0;
		else if(enemyCategory == EnemyCategory.Boss || enemyCategory == EnemyCategory.MiddleBoss) Index_TargetSet = 2;
		if(Mng_Scenes.instance.playData.otherplayerType == OtherPlayerType.Enemy)
		{
			Index_TargetSet += TargetIndex;
		}
		CreateTag(Index_TargetSet);

		//Audio
		if(AS_Fire == null)
		{
			// The AudioSource is added once and reused across pooled respawns; clip and volume are
			// reassigned below on each call to match the current weapon.
			AS_Fire = gameObject.AddComponent<AudioSource>();
			AS_Fire.spatialBlend = 0.0f; //2D 사운드로 설정, 적군의 사운드가 다른 플레이어 및 팀원의 사운드에 묻히지 않도록 하기 위함.
			AS_Fire.loop = false;
			AS_Fire.volume = 1.0f;
			AS_Fire.playOnAwake = false;
		}

		if(AS_Fire != null)
		{
			AS_Fire.clip = GetAudioClipFire(enemyWeaponType);
			AS_Fire.volume = GetAudioClipVolume(enemyWeaponType);
		}

		if(CanPlayVoice())
		{
			Manager_Voice.instance.PlayAudioVoice(VoiceType.Appear);
		}
	}

	void FixedUpdate()
	{
		// Does nothing unless the game is in Play and not fully stopped; during silence time
		// AISilence runs instead of combat.
		if(GameManager.gameState != GameState.Play) return;
		if(GameManager.OnStopAll) return;

		if(OnSilenceTime == false)
		{
			AIFight();
		}
		else
		{
			AISilence();
		}
	}

	protected override void StopSilenceTimeListener()
	{
		if(CanPlayVoice())
		{
			Manager_Voice.instance.PlayAudioVoice(VoiceType.Search);
		}
		
		// SetTarget runs first so the posture and attack setup read the new target. The 1 second
		// start delay set last replaces the 0.3 second one that ReadyToAttack sets.
		SetTarget();
		SetDefaultStandingState();
		ReadyToAttack();
		ResetStartingDelay(1.0f);
	}

	void CheckAttackTarget()
	{
		// Calls SetTarget when the current target has gone. For the player type that means
		// leftover team or object references; for types 1 and 2 it means a null, inactive or dead
		// target.
		if(AttackTargetType == 0)
		{
			if(TargetMyTeam != null || TargetSaveObject != null)
			{
				SetTarget();
			}
		}
		else if(AttackTargetType == 1)
		{
			if(TargetMyTeam == null)
			{
				SetTarget();
			}

			if(TargetMyTeam != null)
			{
				if(TargetMyTeam.gameObject.activeInHierarchy == false || TargetMyTeam.Dead == true)
				{
					SetTarget();
				}
			}
		}
		else if(AttackTargetType == 2)
		{
			if(TargetSaveObject == null)
			{
				SetTarget();
			}
			
			if(TargetSaveObject != null)
			{
				if(TargetSaveObject.gameObject.activeInHierarchy == false || TargetSaveObject.IsDead() == true)
				{
					SetTarget();
				}
			}
		}
	}

	public void AIFight()
	{
		// A runaway scheduled by time fires once: TimeOfRunAway is cleared to zero before the
		// soldier starts moving away.
		if(TimeOfRunAway > 0.0f && Mng_Timer.ProgressTime >= TimeOfRunAway)
		{
			TimeOfRunAway = 0.0f;

			BeRunAway(RunAwayType.CanKill);
			ResetMovingPos();
			Move();
			return;
		}

		CheckAttackTarget();

		// Refreshes the aim position every step; for team or object targets whose reference is
		// null, the rest of the step is skipped.
		if(AttackTargetType == 0)
		{
			TargetPosFire = Mng_Players.instance.players[TargetIndex].TfMy.position;
		}
		else if(AttackTargetType == 1)
		{
			if(TargetMyTeam != null) TargetPosFire = TargetMyTeam.TfMy.position;
			else return;
		}
		else if(AttackTargetType == 2)
		{
			if(TargetSaveObject != null) TargetPosFire = TargetSaveObject.TfMy.position;
			else return;
		}

		if(aiState == AIState.Idle)
		{
			// The height is flattened so that turning only rotates the soldier around the vertical
			// axis.
			Vector3 TargetPosFire2 = TargetPosFire;
			TargetPosFire2.y = TfMy.position.y;

			if(IsLookAtTarget(TargetPosFire2) == false)
			{
				LookAtTarget(TargetPosFire2);
			}

			// Idle waits for NextActionTime, which ReadyToAttack set when it hid the soldier, and
			// then calls ReadyToAttack again; because the state is now Idle, that call moves on to
			// AttackReady.
			if(Mng_Timer.PlayTime > NextActionTime)
			{
				ReadyToAttack();
			}
		}


		else if(aiState == AIState.AttackReady) //지속적으로 타게팅을 하는 부분이다.
		{
			Vector3 TargetPosFire2 = TargetPosFire;
			TargetPosFire2.y = TfMy.position.y;
            
            if(sniperLaser != null)
			{
				// Nothing is drawn for the first 15% of the aim, and the rest is rescaled to 0..1.
				// With AttackReadyTime 2.0 and 1.15 seconds aimed, 0.575 becomes (0.575 - 0.15) /
				// 0.85 = 0.5.
				float SniperLaserPercent_NotDraw = 0.15f;
				float SniperLaserPercent = AttackReadyDeltaTime / AttackReadyTime;
				if(SniperLaserPercent >= SniperLaserPercent_NotDraw)
				{
					SniperLaserPercent = (SniperLaserPercent - SniperLaserPercent_NotDraw) / (1.0f - SniperLaserPercent_NotDraw);
					if(SniperLaserPercent > 1.0f) SniperLaserPercent = 1.0f;

					if(weaponFBX != null && weaponFBX.Length > 0 && weaponFBX[0] != null)
					{
						// Show is called only while the laser line is inactive, which is once per
						// aim; Renew updates the muzzle end and progress every step.
						if(sniperLaser.LR_Laser.gameObject.activeInHierarchy == false)
						{
							if(AttackTargetType == 0)
							{
								sniperLaser.Show(weaponFBX[0].Tf_FirePos.position, Mng_Players.instance.players[TargetIndex].TfMy, BulletTargetPos);
							}
							else if(AttackTargetType == 1)
							{
								if(TargetMyTeam != null) sniperLaser.Show(weaponFBX[0].Tf_FirePos.position, TargetMyTeam.TfMy, BulletTargetPos);
							}
							else if(AttackTargetType == 2)
							{
								if(TargetSaveObject != null) sniperLaser.Show(weaponFBX[0].Tf_FirePos.position, TargetSaveObject.TfMy, BulletTargetPos);
							}
						}

						sniperLaser.Renew(weaponFBX[0].Tf_FirePos.position, SniperLaserPercent);
					}
				}
			}

			// Aiming time and the start delay advance only while the soldier already faces the
			// target.
			if(IsLookAtTarget(TargetPosFire2) == false)
			{
				LookAtTarget(TargetPosFire2);
			}
			else
			{
				if(StartingDelay <= 0.0f)
				{
					if(AttackReadyDeltaTime < AttackReadyTime)
					{
						// Aim progress uses Mng_Timer.DeltaTime, while the start delay below
						// counts down with Time.deltaTime.
						AttackReadyDeltaTime += Mng_Timer.DeltaTime;

                        //플레이어를 공격하려 할 때에는 일정 시간이 남았을 때 붉은 화살표를 보여줌으로써 공격 방향을 플레이어에게 경고해 주는 기능.
                        if(AttackTargetType == 0 && TargetIndex == 0)
						{
							// Applies only to sniper or bazooka fire at player 0. The flag is
							// re-armed on every step while more than 0.75 seconds of aim remain,
							// then consumed once. With AttackReadyTime 2.0, one alert fires when
							// the aim passes 1.25 seconds.
							if(aiAttackType == AIAttackType.Sniper || aiAttackType == AIAttackType.Bazooka)
							{
								if((AttackReadyTime - AttackReadyDeltaTime) > 0.75f) //0.75초 전에 알림
								{
									OnShowAlertAttackPlayer = true;
								}
								else
								{
									if(OnShowAlertAttackPlayer == true)
									{
										OnShowAlertAttackPlayer = false;
										ShowAlertAttackPlayer();
									}
								}

							}
						}
					}
					else if(Mng_Timer.PlayTime >= NextAttackTime)
					{
						bool useAddedDamage = false;

						aiState = AIState.Attack;
						// A shot consumes one from the burst, clamped at zero. The aim timer stays
						// full through the burst, so only NextAttackTime spaces the later shots.
						ContinuousFireCount--;

						if(ContinuousFireCount < 0) ContinuousFireCount = 0;

						float WaitTime_NextAttack = ContinuousFireDelayTime;
						// The burst's last shot uses one magazine unit, adds damage when a
						// critical was reserved or the weapon is sniper or bazooka, and waits
						// AttackDelayTime if that is positive. With a 0.1 burst delay and a 1.5
						// attack delay, the shots of a 3-round burst fire at t, t+0.1 and t+0.2,
						// then wait until t+1.7.
						if(ContinuousFireCount <= 0)
						{
							if(ReserveCriticalAttack || aiAttackType == AIAttackType.Bazooka || aiAttackType == AIAttackType.Sniper) useAddedDamage = true;
							MagazineCount--;
							if(AttackDelayTime > 0.0f) WaitTime_NextAttack = AttackDelayTime;
						}
						
						NextAttackTime = Mng_Timer.PlayTime + WaitTime_NextAttack;

					
						// In cover, the soldier fires in the posture ReadyToAttack stored for that
						// hide area.
						if(IsInHideArea(TfMy.position, true))
						{
							IsStanding = IsStandingInHideArea;
						}

						float attackAnimTime = aiAnimation.PlayAnim_Attak(IsStanding, false, GetTargetAngle());
						// The animation wait is capped at the shot wait, so the Attack state never
						// holds longer than the gap to the next shot.
						if(attackAnimTime > WaitTime_NextAttack) attackAnimTime = WaitTime_NextAttack;
						NextActionTime = Mng_Timer.PlayTime + attackAnimTime;

                        int BulletCount = 1;
						if(enemyWeaponType == EnemyWeaponType.Lamington)
						{
							// The shotgun fires several pellets per shot, each from every weapon
							// model.
							BulletCount = CVPlay.GetBulletCountOfShotGun();
						}

						if(AttackTargetType == 0)
						{
							float ShootDamage = 0.0f; //0 값이면 기본 설정 데미지를 사용하게 됨.

							// Only the burst's last shot carries the sheet Damage; the other shots
							// pass 0, which makes the bullet use its own default.
							if(ContinuousFireCount <= 0)
							{
								ShootDamage = Damage;
							}

							for(int bulletCount = 0; bulletCount < BulletCount; bulletCount++) //BulletCount 는 주로 샷건에서만 2 이상의 값
							{
								// The default aim point is the target position plus this burst's
								// BulletTargetPos offset.
								Vector3 targetPosBullet = TargetPosFire + BulletTargetPos;

								// Pellets after the first never carry damage or added damage.
								if(bulletCount > 0)
								{
									ShootDamage = 0.0f;
									useAddedDamage = false;
								}

								// Zero-damage pistol, rifle or gatling shots are re-aimed at
								// random points inside a unit sphere around a point raised by
								// PlayerWallHeight. Points within 0.25 are rejected. In 90% of
								// shots only points at or above that height are kept, and in 10%
								// only points below.
								if(ShootDamage <= 0.0f)
								{
									if(aiAttackType == AIAttackType.Pistol || aiAttackType == AIAttackType.Rifle || aiAttackType == AIAttackType.Gatling)
									{
										bool isGoodWeapon = true;
										if(Random.Range(0.0f, 1.0f) <= 0.1f) isGoodWeapon = false;
                                       	
										Vector3 TmpTargetPosFire = TargetPosFire + new Vector3(0.0f, CVPlay.PlayerWallHeight, 0.0f);

										while(true)
										{
											targetPosBullet = TmpTargetPosFire + Random.insideUnitSphere * 1.0f; //AR, LMG 는 좀 흔들리게 처리
											if(Vector3.Distance(TmpTargetPosFire, targetPosBullet) < 0.25f) continue;
											
											if(isGoodWeapon)
											{
												if(targetPosBullet.y < TmpTargetPosFire.y) continue;
											}
											else
											{
												if(targetPosBullet.y >= TmpTargetPosFire.y) continue;
											}

											break;
										}
									}
								}

								if(weaponFBX != null)
								{
									for(int i = 0; i < weaponFBX.Length; i++)
									{
										if(weaponFBX[i] != null)
										{
											// A bullet is created per weapon model for each
											// pellet, but muzzle flash and casing appear only for
											// the first pellet.
											Mng_Effect.instance.CreateComputerBullet(TargetIndex, null, null, ShootDamage,
																					 useAddedDamage, enemyWeaponType, aiAttackType,
																					 targetPosBullet, BulletType.AIToPlayerOrPlayerToAI, weaponFBX[i].Tf_FirePos.position);
											if(bulletCount == 0)
											{
												//Muzzle & Casing
												Mng_Effect.instance.CreateMuzzleAI(enemyWeaponType, weaponFBX[i].Tf_FirePos.position, weaponFBX[i].Tf_FirePos.rotation, weaponFBX[i].Tf_CasingPos);
											}
										}
									}
								}
							}
                      	}
						else //AttackTargetType 1, 2
						{
							float ShootDamage = 0.0f; //0 값이면 기본 설정 데미지를 사용하게 됨.

							// Damage against team soldiers or objects scales the pistol enemy's
							// maximum health by weapon: with 100, an AK47 last shot deals 15.
							// Weapon types not listed keep the full value, and non-final shots
							// stay 0.
							if(ContinuousFireCount <= 0)
							{
								ShootDamage = Mng_Spawner.instance.MaxHealthOfEnemyPistol;
							}

							switch(enemyWeaponType)
							{
							case EnemyWeaponType.Colt:
								ShootDamage *= 0.10f;
								break;
							case EnemyWeaponType.Lamington:
								ShootDamage *= 0.12f;
								break;
							case EnemyWeaponType.MP40:
								ShootDamage *= 0.13f;
								break;
							case EnemyWeaponType.AK47:
								ShootDamage *= 0.15f;
								break;
							case EnemyWeaponType.M24SWS:
								ShootDamage *= 0.25f;
								break;
							case EnemyWeaponType.Bazooka0:
								ShootDamage *= 0.30f;
								break;
							case EnemyWeaponType.Gatling0:
								ShootDamage *= 0.15f;
								break;
							}
                          
                          	for(int bulletCount = 0; bulletCount < BulletCount; bulletCount++) //BulletCount 는 주로 샷건에서만 2 이상의 값
							{
								if(bulletCount > 0) ShootDamage = 0.0f;

								if(AttackTargetType == 1)
								{
									// The aim is raised by 1 unit. A damaging shot adds a random 0
									// to 1 units of height; a zero-damage shot is resampled
									// anywhere in a unit sphere, at least 0.1 away.
									Vector3 TmpTargetPosFire = TargetPosFire + new Vector3(0.0f, 1.0f, 0.0f);
									Vector3 targetPosBullet = TmpTargetPosFire;
									targetPosBullet.y += Random.Range(0.0f, 1.0f);

									if(ShootDamage <= 0.0f)
									{
										while(true)
										{
											targetPosBullet = TmpTargetPosFire + Random.insideUnitSphere * 1.0f; //AR, LMG 는 좀 흔들리게 처리 (팀원 경우에, 플레이어는 화면처리를 위해서 비활성 하였으나, 팀원에 대해서는 활성하자.)
											if(Vector3.Distance(TmpTargetPosFire, targetPosBullet) < 0.1f) continue;

											break;
										}
									}

									if(weaponFBX != null)
									{
										for(int i = 0; i < weaponFBX.Length; i++)
										{
											if(weaponFBX[i] != null)
											{
												// Team bullets pass -1 as the player index and never
												// use added damage.
												Mng_Effect.instance.CreateComputerBullet(-1, TargetMyTeam, null, ShootDamage,
                                                                                         false, enemyWeaponType, aiAttackType,
                                                                                         targetPosBullet, BulletType.AIToAI, weaponFBX[i].Tf_FirePos.position);
												if(bulletCount == 0)
												{
													//Muzzle & Casing
													Mng_Effect.instance.CreateMuzzleAI(enemyWeaponType, weaponFBX[i].Tf_FirePos.position, weaponFBX[i].Tf_FirePos.rotation, weaponFBX[i].Tf_CasingPos);
												}
											}
										}
									}
								}
								else //AttackTargetType 2
								{
									Vector3 TmpTargetPosFire = TargetPosFire + new Vector3(0.0f, 1.0f, 0.0f);
									Vector3 targetPosBullet = TmpTargetPosFire;
									targetPosBullet.y += Random.Range(0.0f, 1.0f);
									if(ShootDamage <= 0.0f)
									{
										while(true)
										{
											targetPosBullet = TmpTargetPosFire + Random.insideUnitSphere * 1.0f; //AR, LMG 는 좀 흔들리게 처리 (팀원 경우에, 플레이어는 화면처리를 위해서 비활성 하였으나, 팀원에 대해서는 활성하자.)
											if(Vector3.Distance(TmpTargetPosFire, targetPosBullet) < 0.1f) continue;

											break;
										}
									}
                                    
                                	if(weaponFBX != null)
									{
										for(int i = 0; i < weaponFBX.Length; i++)
										{
											if(weaponFBX[i] != null)
											{
												Mng_Effect.instance.CreateComputerBullet(-1, null, TargetSaveObject, ShootDamage,
                                                                                         false, enemyWeaponType, aiAttackType,
                                                                                         targetPosBullet, BulletType.AIToSaveObject, weaponFBX[i].Tf_FirePos.position);
												if(bulletCount == 0)
												{
													//Muzzle & Casing
													Mng_Effect.instance.CreateMuzzleAI(enemyWeaponType, weaponFBX[i].Tf_FirePos.position, weaponFBX[i].Tf_FirePos.rotation, weaponFBX[i].Tf_CasingPos);
												}
											}
										}
									}
								}
                            }
						}

						if(aiAttackType == AIAttackType.Pistol || aiAttackType == AIAttackType.Rifle || aiAttackType == AIAttackType.Gatling)
						{
							// The first shot of a burst with a reserved critical alerts player 0
							// for pistol, rifle and gatling fire; the sniper and bazooka alerts
							// come from the aiming phase instead.
							if(ReserveCriticalAttack && AttackTargetType == 0 && TargetIndex == 0 && ContinuousFireCount + 1 == MaxContinuousFireCount)
							{
								ShowAlertAttackPlayer();
							}
						}

                      	//AI 의 목소리 처리
						if(ContinuousFireCount + 1 == MaxContinuousFireCount)
						{
							// ContinuousFireCount + 1 == MaxContinuousFireCount holds only right
							// after the burst's first shot, so the fire voice plays once per
							// burst.
							if(CanPlayVoice())
							{
								Manager_Voice.instance.PlayAudioVoice(VoiceType.Fire);
							}
						}
						
						//Sniper Laser
						if(sniperLaser != null)
						{
							sniperLaser.Hide();
						}

						// The fire sound is played only while audio effects are enabled in
						// settings.
						if(Setting.OnAudioEffect && AS_Fire != null)
						{
							AS_Fire.Play();
						}
					}
				}
				else
				{
					StartingDelay -= Time.deltaTime;
				}
			}
		}
		else if(aiState == AIState.Attack)
		{
			// Once the attack animation time has passed, the soldier re-checks a dead player
			// target and returns to AttackReady. The magazine is tested before the burst counter
			// because both are zero at the end of a magazine, and Reload refills both.
			if(Mng_Timer.PlayTime > NextActionTime)
			{
				//플레이어 타겟에 대해서는 타겟 인덱스를 실시간으로 계산하도록 한다.
				if(AttackTargetType == 0)
				{
					CheckWrongTargetPlayerIndex();
				}
				

				aiState = AIState.AttackReady;

				if(MagazineCount <= 0)
				{
					Reload();
				}
				else if(ContinuousFireCount <= 0)
				{
					//보스나 보스시종의 경우에는 타겟팅 플레이어를 바꿔줘야 한다.
					if(enemyCategory == EnemyCategory.Boss || enemyCategory == EnemyCategory.MiddleBoss)
					{
						SetTargetPlayerIndex();
					}

					FillContinuousFireCount();

					if(UnityEngine.Random.Range(0.0f, 1.0f) <= RateOfMoveAfterContinuousFire)
					{
						Move();
					}
					else
					{
						if(AttackDelayTime > 0.0f)
						{
							ReadyToAttack();
						}
						else
						{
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
				//-OnRooftop => true 면 이동이 아니라 다시 ReadyToAttack() 으로 처리한다.
				if(OnRooftop == false)
				{
					// After a reload, a soldier on a rooftop always resumes attacking; on the
					// ground it moves with probability RateOfMoveAfterReload.
					if(UnityEngine.Random.Range(0.0f, 1.0f) <= RateOfMoveAfterReload)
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
				//맵의 전투지역 밖에 있으면 이동을 해주고,
				//맵의 전투지역 내에 있으면 랜덤 확률에 의해 도망 또는 전투모드 로 변환해 준다.

				if(runawayType == RunAwayType.Off)
				{
					// A soldier that is running away always moves; otherwise it stays to fight
					// only when inside the fight area and the escape roll fails.
					if(Mng_Map.instance.mapSection.IsInFightArea(TfMy.position, OnRooftop, true))
					{
						if(UnityEngine.Random.Range(0.0f, 1.0f) <= RateOfEscapeAfterDamaged)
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
			if(OnReserveCloseUp)
			{
				// A reserved close-up is triggered once the soldier enters the fight area or 2
				// seconds after spawning, whichever comes first.
				if(Mng_Map.instance.mapSection.IsInFightArea(TfMy.position, OnRooftop, true) || SpawnTime + 2.0f <= Mng_Timer.PlayTime)
				{
					CloseUp();
				}
			}

			float distToTargetPos = Vector3.Distance(TfMy.position, TargetPosMoving);
			// Within 0.7 units of the destination, a ray at body height toward it that hits an
			// enemy-layer collider ends the move on the spot.
			if(distToTargetPos < 0.7f)
			{
				RaycastHit rHit;
				Vector3 posFrom = TfMy.position + new Vector3(0.0f, 1.05f, 0.0f);
				Vector3 normalizedDir = (TargetPosMoving + new Vector3(0.0f, 1.05f, 0.0f) - posFrom).normalized;
				if(Physics.Raycast(posFrom, normalizedDir, out rHit, 0.7f, Mng_Effect.instance.layerEnemies))
				{
					Stop();
					MoveDestinationReachedListener();
					return;
				}
			}

			if(OnRooftop == false)
			{
				if(runawayType == RunAwayType.Off)
				{
					if(OnReserveAnimBrake)
					{
						// When the remaining path falls within 1.75 times the slowing distance,
						// the cover or aim animation starts early. The flag makes this happen once
						// per move, and the angular speed is zeroed.
						if(SFPC._remainingTotalDistance <= SFPC.slowingDistance * 1.75f &&
						   SFPC._remainingTotalDistance > 0)
						{
							if(IsInHideArea(TfMy.position, false) == true)
							{
								IsStanding = false;

								if(DontHideInHideArea == false)
								{
									aiAnimation.PlayAnim_Hide(IsStanding);
								}
								else
								{
									aiAnimation.PlayAnim_AttakReady(IsStanding, GetTargetAngle());
								}
							}
							else
							{
								SetDefaultStandingState();
								aiAnimation.PlayAnim_AttakReady(IsStanding, GetTargetAngle());
							}


							OnReserveAnimBrake = false;
							SUC._currentAngularSpeed = 0.0f;
						}
					}
					else
					{
						// Without a pending brake, the soldier keeps turning toward the last aim
						// position while walking.
						Vector3 TargetPos = TargetPosFire;
						TargetPos.y = TfMy.position.y;

						if(IsLookAtTarget(TargetPos) == false)
						{
							LookAtTarget(TargetPos);
						}
					}
				}
			}
			else
			{
				MoveOnRoofTop();
			}
		}
		else
		{
			// Any state not handled above starts a move.
			Move();
		}
	}
    

	void SetDefaultStandingState()
	{
		// Against a player target, the soldier stands when IsHaveToStandUp requires it; otherwise
		// it crouches with probability RateOfSitdown, so 0.3 gives a crouch 30% of the time.
		if(AttackTargetType == 0 && IsHaveToStandUp(Mng_Players.instance.players[TargetIndex].TfMy.position, true))
		{
			IsStanding = true;
		}
		else if(UnityEngine.Random.Range(0.0f, 1.0f) <= RateOfSitdown)
		{
			IsStanding = false;
		}
		else
		{
			IsStanding = true;
		}
	}

	public void ReadyToAttack()
	{
		// Applies a 0 to 0.3 second random start delay, halts movement and restarts the aim.
		ResetStartingDelay(0.3f);

		Stop();


		AttackReadyDeltaTime = 0.0f;

		if(MagazineCount > 0 && ContinuousFireCount > 0)
		{
			// With ammo left, the next Idle action waits AttackDelayTime. With none, the soldier
			// reloads instead.
			NextActionTime = Mng_Timer.PlayTime + AttackDelayTime;

			bool isInHideArea = IsInHideArea(TfMy.position, true);

			// Entering cover from any state but Idle or Reload is a two-step peek. The soldier
			// first goes Idle crouched, storing whether it must stand to fire; the Idle branch
			// later calls back here and takes the AttackReady path.
			if(isInHideArea == true && aiState != AIState.Idle && aiState != AIState.Reload)
			{
				if(AttackTargetType == 0)
				{
					IsStandingInHideArea = IsHaveToStandUp(Mng_Players.instance.players[TargetIndex].TfMy.position, true);
				}
				else if(AttackTargetType == 1)
				{
					if(TargetMyTeam != null) IsStandingInHideArea = IsHaveToStandUp(TargetMyTeam.TfMy.position, false);
				}
				else if(AttackTargetType == 2)
				{
					if(TargetSaveObject != null) IsStandingInHideArea = IsHaveToStandUp(TargetSaveObject.TfMy.position, false);
				}


				aiState = AIState.Idle;
				IsStanding = false;

				if(DontHideInHideArea == false)
				{
					aiAnimation.PlayAnim_Hide(IsStanding);
				}
				else
				{
					aiAnimation.PlayAnim_AttakReady(IsStanding, GetTargetAngle());
				}
			}
			else
			{
				aiState = AIState.AttackReady;

				if(isInHideArea) //자연스러운 애니메이션 전환을 위한 처리.
				{
					IsStanding = IsStandingInHideArea;
				}

				aiAnimation.PlayAnim_AttakReady(IsStanding, GetTargetAngle());
			}
		}
		else
		{
			//fill-up-clip
			Reload();
		}
	}

	void ShowAlertAttackPlayer()
	{
		// One alert is created at each weapon's muzzle.
		if(weaponFBX != null)
		{
			for(int i = 0; i < weaponFBX.Length; i++)
			{
				if(weaponFBX[i] != null)
				{
					Mng_Effect.instance.CreateAlert_EnemyAttack(null, weaponFBX[i].Tf_FirePos.position, 0);
				}
			}
		}
	}

	void Reload()
	{
		if(CanPlayVoice())
		{
			Manager_Voice.instance.PlayAudioVoice(VoiceType.Reload);
		}


		
		Stop();


		aiState = AIState.Reload;

		// Both counters are refilled at once, so Reload is held only by time. The first shot
		// afterwards waits 0.1 seconds past the end of the reload.
		FillMagazineCount();


		FillContinuousFireCount();

		// In cover, the reload plays crouched.
		if(IsInHideArea(TfMy.position, true) == true) //자연스러운 애니메이션 전환을 위한 처리.
		{
			IsStanding = false;
		}

		aiAnimation.PlayAnim_Reload(IsStanding, IsInHideArea(TfMy.position, true), GetTargetAngle());
		NextActionTime = Mng_Timer.PlayTime + ReloadTime;
		NextAttackTime = NextActionTime + 0.1f;
	}

	void FillMagazineCount()
	{
		MagazineCount = MaxMagazineCount;
	}

	protected void FillContinuousFireCount()
	{
		// Starts a new burst by resetting the aim timer, restoring the shot count and clearing the
		// reserved critical before re-rolling it.
		AttackReadyDeltaTime = 0.0f;
		ContinuousFireCount = MaxContinuousFireCount;
		ReserveCriticalAttack = false;
		ShotCountForValid++;

		if(HitRate > 0.0f)
		{
			// A critical is reserved on a HitRate roll, always for non-player targets, or once
			// ShotCountForValid reaches 1/HitRate. With HitRate 0.25 the count climbs 1, 2, 3, and
			// the 4th burst is forced. A HitRate of zero never reserves one.
			if(UnityEngine.Random.Range(0.0f, 1.0f) <= HitRate ||
			   AttackTargetType != 0 ||
			   ShotCountForValid >= (1.0f / HitRate))
			{
				ShotCountForValid = 0;
				ReserveCriticalAttack = true;
				
				OnShowAlertAttackPlayer = true;
			}
			else
			{
				OnShowAlertAttackPlayer = false;
			}
		}
		else
		{
			OnShowAlertAttackPlayer = false;
		}

		
		
		// Non-player targets are aimed 1 to 2 units above their origin; player targets take an
		// offset from CVPlay that depends on the attack type.
		if(AttackTargetType != 0)
		{
			BulletTargetPos = new Vector3(0.0f, UnityEngine.Random.Range(1.0f, 2.0f), 0.0f);
		}
		else
		{
			BulletTargetPos = CVPlay.GetBulletTargetPos(aiAttackType);
		}
	}

	protected override void SetTargetPosMoving() //이동할 위치 정하기
	{
		// Returns early while the flag is set, so a destination is chosen once until the flag is
		// cleared elsewhere.
		if(OnSetTargetPosMoving) return;
		OnSetTargetPosMoving = true;

		Vector3 TmpTargetPos = TfMy.position;

		if(runawayType == RunAwayType.Off)
		{
			bool canDoMoving = true; //true 면 일반적인 이동을, false 면 보디가드(시종)가 보스 주변으로 이동한다.

			// A bodyguard with a living boss heads to a random point around the first boss found,
			// or around that boss's destination if it is moving. It retries up to 5 times to land
			// at least BodyGaurdDistanceMin away and keeps the last sample if all 5 fall short.
			if(BodyGaurdIndex >= 0 && Mng_Spawner.instance.CurrentCountOfBoss > 0) //보스 시종의 경우
			{
				AIEnemyParent[] enemies = GameObject.FindObjectsOfType(typeof(AIEnemyParent)) as AIEnemyParent[];
				if(enemies != null)
				{
					for(int i = 0; i < enemies.Length; i++)
					{
						if(AIIndex != enemies[i].AIIndex && enemies[i].enemyCategory == EnemyCategory.Boss)
						{
							Vector3 TargetBossPos = TfMy.position;
							if(enemies[i].aiState == AIState.Move) TargetBossPos = enemies[i].TargetPosMoving;
							else TargetBossPos = enemies[i].TfMy.position;

							int whileCount = 0;

							while(true)
							{
								TmpTargetPos = Mng_Map.instance.mapSection.GetPosAround(TargetBossPos, Mng_Spawner.instance.BodyGaurdDistanceMax);
								
								if(Vector3.Distance(TargetBossPos, TmpTargetPos) >= Mng_Spawner.instance.BodyGaurdDistanceMin)
								{
									break;
								}
								else
								{
									whileCount++;
									if(whileCount >= 5) break;
								}
							}

							canDoMoving = false;
							break;
						}
					}
				}
			}

			if(canDoMoving)
			{
				if(OnRooftop == false)
				{
					//이전에 갔던 은신 위치는 잠깐 피한다.
					int MyHidePosIndex = Mng_Map.instance.mapSection.GeyMyHidePosIndex(AIIndex, true);
					if(MyHidePosIndex >= 0)
					{
						Mng_Map.instance.mapSection.ResetMyHidePosIndex(MyHidePosIndex, true);


						if(UnityEngine.Random.Range(0.0f, 1.0f) < 0.2f) //제외 목록을 20% 확률로 리셋해준다.
						{
							listIgnoreList.Clear();
						}
						else
						{
							//제외 목록은 5개까지만 유지한다.
							if(listIgnoreList.Count >= 5.0f)
							{
								listIgnoreList.RemoveAt(0);
							}
						}

						listIgnoreList.Add(MyHidePosIndex);
					}
					else //MyHidePosIndex < 0
					{
						listIgnoreList.Clear();
					}

					// A hide position already assigned and still free is used directly, and the
					// ignore list is cleared.
					if(HideIndex >= 0 && Mng_Map.instance.mapSection.IsAvailableHidePos(HideIndex, true)) //설정된 은신 위치로 이동한다.
					{
						listIgnoreList.Clear();

						TmpTargetPos = Mng_Map.instance.mapSection.GetHideArea(TfMy.position, HideIndex, AIIndex, true);
					}
					else
					{
						while(true)
						{
							int PosibleHideIndex = -1;
							// With probability RateOfSafePos, a free hide position outside the
							// ignore list is tried first; without one, the soldier goes to a fight
							// position.
							if(Random.Range(0.0f, 1.0f) <= RateOfSafePos) //안전 지대로 이동시킨다.
							{
								PosibleHideIndex = Mng_Map.instance.mapSection.IsAvailableHidePos(TfMy.position, listIgnoreList, true);
								if(PosibleHideIndex >= 0)
								{
									TmpTargetPos = Mng_Map.instance.mapSection.GetHideArea(TfMy.position, PosibleHideIndex, AIIndex, true);
									break; //while(true) 탈출
								}
							}

							if(PosibleHideIndex < 0) //전투 지대로 이동시킨다.
							{
								Mng_Map.instance.mapSection.ResetMyHideArea(AIIndex, true);

								// Fight positions must lie within 15 units, or 30 when the soldier
								// is outside the fight area, and have no collider in a 0.35 sphere
								// at body height. Sampling stops after 100 tries.
								float maxLength = 15.0f;
								if(Mng_Map.instance.mapSection.IsInFightArea(TfMy.position, OnRooftop, true) == false)
								{
									maxLength = 30.0f; //전투 지역 밖에 있을 때에는 더 먼 위치도 허용한다.
								}

								int whileCount = 0;
								
								while(true)
								{
									whileCount++;
									TmpTargetPos = Mng_Map.instance.mapSection.GetRndFightPos(true, FightIndex, TfMy.position, (OnSilenceTime == false));
									
                                    if(Vector3.Distance(TfMy.position, TmpTargetPos) < maxLength && Physics.CheckSphere((TmpTargetPos + new Vector3(0.0f, 1.05f, 0.0f)), 0.35f) == false)
                                    {
                                        break;
                                    }
									else
									{
										if(whileCount >= 100) break;
									}
								}

								// A point closer than 2 units is rejected and the whole choice is
								// repeated.
								if(Vector3.Distance(TfMy.position, TmpTargetPos) >= 2.0f) break; //while(true) 탈출
							}
							else
							{
								SetDontHideInHideArea(TmpTargetPos);
							}
						}
					}
				}
				else
				{
					// Rooftop soldiers take their sniper fight position instead of cover.
					TmpTargetPos = Mng_Map.instance.mapSection.GetSniperFightPos(AIIndex, TfMy.position);
				}
			}
		}
		else //도망 이동
		{
			if(BodyGaurdIndex < 0) //보스 시종은 AI 보스 주변에 있어야 되기에 보스 시종이 아닌 경우만 해당.
			{
				if(OnRooftop == false)
				{
					int spawnCount = Mng_Map.instance.mapSection.spawnArea.Count;

					// Running away on the ground goes to the indexed spawn position when
					// RunAwayIndex is valid, otherwise to the nearest ground spawn. On a rooftop
					// it goes to the soldier's own sniper spawn when it has one.
					if(RunAwayIndex >= 0 && RunAwayIndex < spawnCount)
					{
						TmpTargetPos = Mng_Map.instance.mapSection.GetSpawnPosOnGround(ref RunAwayIndex, true, -1);
					}
					else
					{
						TmpTargetPos = Mng_Map.instance.mapSection.GetNearSpawnPosOnGround(true, TfMy.position); //시작 지점에 가까운 GetSpawnPosOnGround 를 사용해야 한다.
					}
				}
				else
				{
					int MySniperAreaIndex = Mng_Map.instance.mapSection.GetMySniperAreaIndex(AIIndex);
					if(MySniperAreaIndex >= 0)
					{
						TmpTargetPos = Mng_Map.instance.mapSection.GetSniperSpawnPos(MySniperAreaIndex, AIIndex);
					}
					else
					{
						TmpTargetPos = Mng_Map.instance.mapSection.GetNearSpawnPosOnGround(true, TfMy.position); //시작 지점에 가까운 GetSpawnPosOnGround 를 사용해야 한다.
					}
				}
			}
			else //보스 시종
			{
				// A bodyguard running away follows the boss's destination; it stays put if no
				// other boss is found.
				TmpTargetPos = TfMy.position;

				AIEnemyParent[] enemies = GameObject.FindObjectsOfType(typeof(AIEnemyParent)) as AIEnemyParent[];
				if(enemies != null)
				{
					for(int i = 0; i < enemies.Length; i++)
					{
						if(AIIndex != enemies[i].AIIndex && enemies[i].enemyCategory == EnemyCategory.Boss)
						{
							TmpTargetPos = enemies[i].TargetPosMoving;
							break;
						}
					}
				}
			}
		}

		TargetPosMoving = TmpTargetPos;
		
		// After every destination choice, a boss also repositions its bodyguards.
		CallBodyGaurd(TargetPosMoving);
	}

	float GetTargetAngle() //타겟을 향한 상하 각도를 얻는다.
	{
		float result = 0.0f;

		// A null team or object reference leaves the target at the world origin.
		Vector3 posAI = TfMy.position;
		Vector3 posTarget = Vector3.zero;
		if(AttackTargetType == 0)
		{
			posTarget = Mng_Players.instance.players[TargetIndex].TfMy.position;
		}
		else if(AttackTargetType == 1)
		{
			if(TargetMyTeam != null) posTarget = TargetMyTeam.TfMy.position;
		}
		else if(AttackTargetType == 2)
		{
			if(TargetSaveObject != null) posTarget = TargetSaveObject.TfMy.position;
		}


		//Pitch
		bool isDeclining = false; //타겟이 AI 보다 아래에 있는지 확인한다.
		// Returns the pitch in degrees between the direction to the target and its horizontal
		// projection, negative when the target is lower. A target 3 units higher and 4 away
		// horizontally gives about 36.87.
		if(posTarget.y < posAI.y) isDeclining = true;
		Vector3 normalizedDir_Pitch = (posTarget - posAI).normalized;

		
		//Yaw
		posTarget.y = posAI.y;
		Vector3 normalizedDir_Yaw = (posTarget - posAI).normalized;



		result = Vector3.Angle(normalizedDir_Pitch, normalizedDir_Yaw);
		
		if(isDeclining)
		{
			result *= -1.0f;
		}

		return result;
	}

	protected override void StartMoveListener()
	{
      	if(sniperLaser != null)
		{
			sniperLaser.Hide();
		}
		
		// The move voice plays only for running moves; the laser is hidden for every move.
		if(IsRun)
		{
			//이동할 때
			if(CanPlayVoice())
			{
				Manager_Voice.instance.PlayAudioVoice(VoiceType.Move);
			}
		}
	}

	protected override void MoveDestinationReachedListener()
	{
		ResetMovingPos();
		CheckAttackTarget();

		// An arriving soldier that is not running away attacks only inside the fight area and
		// outside silence time. Outside the area it keeps moving, and during silence it idles.
		if(runawayType == RunAwayType.Off)
		{
			if(Mng_Map.instance.mapSection.IsInFightArea(TfMy.position, OnRooftop, true))
			{
				if(OnSilenceTime == false)
				{
					bool doBongkWani = true; //공격 준비 진행 여부

					// On the ground the soldier attacks only from cover or with a player in sight.
					// On a rooftop it always attacks, and a sniper triggers the team's sniper
					// warning voice once if the team has members who are not leaders.
					if(OnRooftop == false)
					{
						if(IsInHideArea(TfMy.position, true) == false && CanSeePlayer() == false)
						{
							doBongkWani = false;
						}
					}
					else
					{
						if(aiAttackType == AIAttackType.Sniper && OnSpecialVoice == false && Mng_Spawner.instance.CountOfMyTeam > 0 && Mng_Spawner.instance.CountOfMyTeam > Mng_Spawner.instance.CountOfMyTeamLeader)
						{
							OnSpecialVoice = true;

							if(CanPlayVoice())
							{
								Manager_Voice.instance.PlayAudioVoiceMyTeam(VoiceTypeMyTeam.Sniper);
							}
						}
					}

					if(doBongkWani)
					{
						SetTarget();
						ReadyToAttack();
						CallBodyGaurd(TfMy.position);

						// During the fight start, the soldier snaps straight to facing the target
						// rather than turning over several steps.
						if(GameManager.OnStartingFight)
						{
							CheckAttackTarget();

							if(AttackTargetType == 0)
							{
								TargetPosFire = Mng_Players.instance.players[TargetIndex].TfMy.position;
							}
							else if(AttackTargetType == 1)
							{
								if(TargetMyTeam != null) TargetPosFire = TargetMyTeam.TfMy.position;
								else return;
							}
							else if(AttackTargetType == 2)
							{
								if(TargetSaveObject != null) TargetPosFire = TargetSaveObject.TfMy.position;
								else return;
							}

							Vector3 TargetPosFire2 = TargetPosFire;
							TargetPosFire2.y = TfMy.position.y;

							LookAtTargetRightNow(TargetPosFire2);
						}
					}
					else
					{
						Debug.Log("Can Not See Player");
						Move();
					}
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
			// A runaway still inside the fight area keeps moving; once outside, it may end the
			// game and is then removed.
			if(Mng_Map.instance.mapSection.IsInFightArea(TfMy.position, OnRooftop, true))
			{
				Move();
			}
			else
			{
                if(enemyCategory == EnemyCategory.Boss)
				{
					// A fleeing boss ends the game only when no enemies remain to spawn or alive
					// in the list.
					if(Mng_Spawner.instance.CountOfEnemies <= 0 && Mng_Spawner.instance.listEnemies.Count <= 0) //생성 가능 적군이 남았으면 마저 처치해야 된다.
					{
						GameManager.instance.FinishGame(AgentFinishGame.Spawner, true, 1.0f);
					}
				}
				else if(enemyCategory == EnemyCategory.Normal && BodyGaurdIndex < 0 && runawayType == RunAwayType.CanKill)
				{
					// A normal, non-bodyguard soldier that escapes while killable ends the game
					// through the RunAway agent.
					GameManager.instance.FinishGame(AgentFinishGame.RunAway, false, 1.0f);
				}

				Die();
			}
		}
	}

	void CallBodyGaurd(Vector3 TmpTargetPos)
	{
		// Only bosses call their guards. Each bodyguard farther than BodyGaurdDistanceMax from the
		// given position either flees with the boss, as unkillable, or moves to a sampled point
		// around it using the same 5-try distance rule.
		if(enemyCategory == EnemyCategory.Boss)
		{
			AIEnemyParent[] enemies = GameObject.FindObjectsOfType(typeof(AIEnemyParent)) as AIEnemyParent[];

			if(enemies != null)
			{
				for(int i = 0; i < enemies.Length; i++)
				{
					if(AIIndex != enemies[i].AIIndex && enemies[i].BodyGaurdIndex >= 0)
					{
						if(Vector3.Distance(TmpTargetPos, enemies[i].TfMy.position) > Mng_Spawner.instance.BodyGaurdDistanceMax) //True: 시종과 보스의 현재 위치가 상당히 멀리 떨어졌을 때.
						{
							if(runawayType != RunAwayType.Off)
							{
								enemies[i].BeRunAway(RunAwayType.CanNotKill);
								enemies[i].ResetMovingPos();
								enemies[i].Move();
							}
							else
							{
								int whileCount = 0;
								Vector3 posAround = TmpTargetPos;

								while(true)
								{
									posAround = Mng_Map.instance.mapSection.GetPosAround(TmpTargetPos, Mng_Spawner.instance.BodyGaurdDistanceMax);
									
									if(Vector3.Distance(TmpTargetPos, posAround) >= Mng_Spawner.instance.BodyGaurdDistanceMin)
									{
										break;
									}
									else
									{
										whileCount++;
										if(whileCount >= 5) break;
									}
								}

								enemies[i].Move(posAround);
							}
						}
					}
				}
			}
		}
	}

	protected override void MoveStuckListener()
	{
		ResetMovingPos();
		CheckAttackTarget();

		// Like arrival, but without the line-of-sight check. A stuck runaway retries its move
		// inside the fight area and is removed outside it, unless the game is stopped.
		if(runawayType == RunAwayType.Off)
		{
			if(Mng_Map.instance.mapSection.IsInFightArea(TfMy.position, OnRooftop, true))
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
			if(GameManager.OnStopAll || GameManager.gameState != GameState.Play) return;
			
			if(Mng_Map.instance.mapSection.IsInFightArea(TfMy.position, OnRooftop, true))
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
		// A damage animation re-checks the target and, with ammo left, restarts the burst, which
		// re-rolls the critical and resets the aim.
		if(ShowDamagedAnim == true)
		{
			CheckAttackTarget(); //타겟팅이 될 수도 있음 (플레이어 공격 / 팀원 공격)

			if(MagazineCount > 0)
			{
				FillContinuousFireCount();
			}
		}


		//보스 데미지 처리
		if(enemyCategory == EnemyCategory.MiddleBoss || enemyCategory == EnemyCategory.Boss)
		{
			// Bosses report their health fraction to their profile; 300 of 1000 health reports
			// 0.3.
			float RateOfHealth = CurrentHealth / MaxHealth;
			Mng_Spawner.instance.RenewProfileAI(AIIndex, RateOfHealth);
			Mng_Spawner.instance.Renew_BossFinalData_Health(enemyCategory, appearanceType, AIIndex, CurrentHealth);
		}

		// A non-bodyguard running away as unkillable is taken off the profile list and the enemy
		// count when it is damaged.
		if(runawayType == RunAwayType.CanNotKill && BodyGaurdIndex < 0)
		{
			Mng_Spawner.instance.RemoveProfileAI(AIIndex);
			Mng_Spawner.instance.DecreaseCountOfEnemies(enemyCategory);
		}
    }

	protected override void OnDieListener(int PlayerIndex, PartOfBody partofBody)
	{
		if(aiAttackType == AIAttackType.Sniper && partofBody == PartOfBody.Head)
		{
			// A sniper headshot kill counts for the killer only when the index is a valid player;
			// a negative index is ignored.
			if(PlayerIndex >= 0 && PlayerIndex < Mng_Players.instance.playerDatas.Length)
			{
				Mng_Players.instance.playerDatas[PlayerIndex].KillCount_Head_Sniper.Add(1);
			}
		}
	}

	protected override void CreateRagDollListener(Vector3 direction)
	{
		// The weapon models are detached and thrown with a weapon-specific force along the hit
		// direction. The references are dropped so the pooling cleanup skips them.
		if(weaponFBX != null)
		{
			float weaponForce = GetForceOfWeaponFbx(enemyWeaponType);
			for(int i = 0; i < weaponFBX.Length; i++)
			{
				if(weaponFBX[i] != null)
				{
					weaponFBX[i].transform.parent = null;
					weaponFBX[i].Unequip(direction, weaponForce);
					weaponFBX[i] = null;
				}
			}
			weaponFBX = null;
		}
	}

	protected override void StopListener()
	{
		if(sniperLaser != null)
		{
			sniperLaser.Hide();
		}
	}

	public bool CanPlayVoice()
	{
		bool result = false;
		// Only normal pistol or rifle soldiers speak, and only in Play when the game is not in
		// silence time or the fight is just starting.
		if(GameManager.gameState == GameState.Play)
		{
			if(GameManager.OnSilenceTime == false || GameManager.OnStartingFight == true)
			{
				if(enemyCategory == EnemyCategory.Normal)
				{
					if(aiAttackType == AIAttackType.Pistol || aiAttackType == AIAttackType.Rifle)
					{
						result = true;
					}
				}
			}
		}
		return result;
	}
}
