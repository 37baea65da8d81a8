/*
 * Runs one combatant in a shooting game. Index 0 is the human player and any higher index is an
 * AI. Init sets up stats, the character model and audio from user play data, and must run first
 * because FixedUpdate, Fire and OnDamage read PA, CA, TfMy and the AI parameters it fills in.
 * FixedUpdate ticks rune healing and the fire cooldown, then drives one of two AIs: a non-PVP one
 * (AIType 0 or 1) that hunts AISoldier targets, or a league one (AIType 2) that turns toward the
 * other player and fires on delays taken from airecordInLeague. Hide, Appear and Reload run as
 * coroutines that guard one another through the OnHide, Hiding, Reloading and Dead flags. In
 * league play, Update and Fire time the human player's targeting and shots into playerDatas[0]'s
 * league record, using a five-lane x grid.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Player : MonoBehaviour {

	public GameObject Blood_Splatter;
	public Transform TfMy;
	public CharacterAnimation CA;

	/// <summary>
	/// 0 means the human player, and Init turns every higher index into an AI; the value also
	/// indexes Mng_Players.instance.playerDatas and picks the opponent in league play.
	/// </summary>
	public SInt PlayerIndex;
	/// <summary>
	/// Stays -1 unless AIType is 0, when Mng_Spawner assigns it; OnDamage only updates the profile
	/// AI while it is 0 or more.
	/// </summary>
	public SInt AIIndex;

	public UserPlayData userPlayData;

	/// <summary>
	/// League AI timing record: reset in Init, filled from userPlayData for AIType 2, then asked
	/// for targeting, first-fire and retry delays.
	/// </summary>
	public AIRecordInLeague airecordInLeague = new AIRecordInLeague();
	public PlayerAbilities PA;
	/// <summary>
	/// Starts at PA.MaxHealth; OnDamage lowers it, Heal caps it at PA.MaxHealth, and reaching 0 or
	/// below calls Die.
	/// </summary>
	public float CurrentHealth;

	/// <summary>
	/// 0 selects the sniper magazine and sound; any other value uses the rifle magazine and the
	/// reduced damage set in SetPlayerWeaponType.
	/// </summary>
	public SInt PlayerWeaponType;

	public SFloat Damage;				// 1火に当たる毎の攻撃力
	public SFloat FireDelayTime;		// 弾発射の幅

	public SInt CurrentBullet_Sniper;
	public SInt CurrentBullet_AssaultRifle;

	public bool Dead;
	public bool OnHide;				// 隠れた状態であるかどうか
	public bool Hiding;				// 隠れた動作中
	public bool Reloading;			// リロード中
	public bool Firing;				// 発砲中
	public bool OnDamagedAnim;		// ダメージを受けた時の発射モーション中

	/// <summary>
	/// Rune heal state; Init sets the class and slot to -1 and OnRuneHeal to false when no heal
	/// rune (category 3) is equipped.
	/// </summary>
	public bool OnRuneHeal;
	public float DeltaTimeRuneHeal;
	public SInt RuneClassHeal;
	public SFloat RuneHealRate;
	public SInt RuneSlotIndexHeal;
	public SBool IsAI;

	/// <summary>
	/// 0 and 1 share the non-PVP AI, and only 0 registers a profile AI with Mng_Spawner; 2 is the
	/// league AI, which League play forces in Init.
	/// </summary>
	public SInt AIType;

	public AISoldier TargetEnemy;

	/// <summary>
	/// Chance in 0..1 that an AI shot hits; for the league AI the easy adjustment clamps it to
	/// 0.15..1.
	/// </summary>
	public float AI_HitRate;

	/// <summary>
	/// The five rates are read as cumulative thresholds on one roll, so their sum must stay at or
	/// below 1; with the non-PVP values the head takes 0.7, each limb group 0.025, and the
	/// remaining 0.2 goes to the body.
	/// </summary>
	public float AI_SpecialShotRate_Head;
	public float AI_SpecialShotRate_Arm;
	public float AI_SpecialShotRate_Hand;
	public float AI_SpecialShotRate_Thigh;
	public float AI_SpecialShotRate_Leg;

	public float AI_NonPVP_FireIntervalTime_Min;
	public float AI_NonPVP_FireIntervalTime_Max;
	public float AI_NonPVP_HideTime_Min;
	public float AI_NonPVP_HideTime_Max;
	public float AI_NonPVP_ChangeTargetRate;
	public float AI_NonPVP_AvoidRate;
	public float AI_NonPVP_OtherHitRate;
	/// <summary>
	/// Absolute Mng_Timer.PlayTime of the next allowed AI shot; 0 means not scheduled, and
	/// FixedUpdate draws a fresh time once the AI faces its target.
	/// </summary>
	public float AI_NonPVP_NextFireTime;
	public float AI_NonPVP_NextAppearTime;
	/// <summary>
	/// 0 means no reload is pending; otherwise it is the absolute PlayTime at which the AI goes to
	/// reload.
	/// </summary>
	public float AI_NonPVP_NextReloadTime;
	/// <summary>
	/// Set to PlayTime + 0.2 after each non-PVP AI shot; while it is positive the non-PVP AI only
	/// waits for PlayTime to reach it and then zeroes it.
	/// </summary>
	public float AI_NonPVP_MuzzleDelay;

	/// <summary>
	/// Seconds since the last shot; FixedUpdate clears Firing once this reaches FireDelayTime.
	/// </summary>
	public float DeltaFireDelayTime;

	public SFloat MaxReloadTime;
	/// <summary>
	/// Remaining reload seconds, counted down by ReloadInCoroutine.
	/// </summary>
	public float TmpReloadTime;

	/// <summary>
	/// Vertical aim rate from GetTargetXAnimAngleRate, eased toward the target each step while the
	/// AI turns.
	/// </summary>
	float LastXAngleRate;

	Player OtherPlayer;
	bool OnMove;
	/// <summary>
	/// Lane-travel speed in world units per second, used by Update with MovingDirection (+1 right,
	/// -1 left) toward TargetPosX.
	/// </summary>
	float MovingSpeed;
	float MovingDirection;
	float TargetPosX;

	/// <summary>
	/// 0 while the league AI turns toward the other player, 1 once it is aiming and may fire.
	/// </summary>
	int AI_PVP_State;
	int AI_PVP_LineIndexFirstFocus;
	float AI_PVP_TargetingTime;
	float AI_PVP_DeltaTime;
	/// <summary>
	/// Compared with AI_PVP_DeltaTime, so it is a delay relative to the last reset, not an absolute
	/// time.
	/// </summary>
	float AI_PVP_NextFireTime;

	/// <summary>
	/// Set only for the human player in Init; None turns off league timing records.
	/// </summary>
	RecordType recordType;
	/// <summary>
	/// Recording stage for the human player in league play: Targeting, then FireFirst, then
	/// FireRetry repeating; None stops recording for the round.
	/// </summary>
	RecordTypeInLeague recordtypeInLeague;
	float StartTimeRecord;
	/// <summary>
	/// Camera-focus lane and opponent lane captured by StartNextRound; their absolute difference is
	/// the key for the recorded times.
	/// </summary>
	int LineIndex_Focus;
	int LineIndex_OtherPlayer;


	public AudioSource AS_Fire;
	public AudioSource AS_Conveyor;

	/// <summary>
	/// True while FocusTargetAfterFireDelayInCoroutine runs.
	/// </summary>
	public bool OnAnimFocusTargetAfterFireDelay;

	/// <summary>
	/// Zero means unscheduled, so the next step in which the AI faces its target draws a new time
	/// through RenewAINextFireTime.
	/// </summary>
	void ResetAINextFireTime() {
		AI_NonPVP_NextFireTime = 0.0f;
	}

	/// <summary>
	/// Draws an interval in [Min, Max] and scales it by a random 0..1.1, so the delay runs from 0
	/// up to 1.1 × Max; e.g. interval 1.0 and factor 0.5 schedule the shot 0.5 s after now.
	/// </summary>
	void RenewAINextFireTime() {
		float TmpIntervalTime = Random.Range(AI_NonPVP_FireIntervalTime_Min, AI_NonPVP_FireIntervalTime_Max);
		AI_NonPVP_NextFireTime = Mng_Timer.PlayTime + (TmpIntervalTime * Random.Range(0.0f, 1.1f));
	}

	/// <summary>
	/// Same scheme for the crouch time: a value in [HideTime_Min, HideTime_Max] scaled by 0..1.1
	/// and added to the current PlayTime.
	/// </summary>
	void ResetAINextAppearTime() {
		float TmpHideTime = Random.Range(AI_NonPVP_HideTime_Min, AI_NonPVP_HideTime_Max);
		AI_NonPVP_NextAppearTime = Mng_Timer.PlayTime + (TmpHideTime * Random.Range(0.0f, 1.1f));
	}

	/// <summary>
	/// Type 0 copies damage and fire delay straight from PA; any other type uses 15% of PA.Damage,
	/// and because the last set wins, FireDelayTime ends at a fixed 0.1 s.
	/// </summary>
	public void SetPlayerWeaponType(int TmpType) {
		PlayerWeaponType.set(TmpType);
		if (TmpType == 0) {
			Damage.set(PA.Damage);
			FireDelayTime.set(PA.FireDelayTime);
		}else {
			Damage.set(PA.Damage * 0.15f);
			FireDelayTime.set(PA.FireDelayTime * 0.15f);
			FireDelayTime.set(0.1f);

		}
	}

	/// <summary>
	/// Must run before the first FixedUpdate or Fire. It assigns TfMy and PA before CreateCharacter
	/// and SetPlayerWeaponType, which need them, and sets the AI parameters when PlayerIndex is
	/// above 0.
	/// </summary>
	public void Init(int TmpPlayerIndex, UserPlayData TmpUserPlayData) {

		TfMy = transform;
		PlayerIndex.set(TmpPlayerIndex);

		userPlayData = TmpUserPlayData;
		PA = userPlayData.GetPlayerAbilities();

		// Outside League play CreateCharacter also calls Hide(false), so those players begin
		// crouched with OnHide true.
		CreateCharacter(userPlayData.character.Type.get(), userPlayData.weapon.Type.get());

		// FireDelayTime set here is read further down as a floor for the non-PVP AI fire
		// intervals.
		SetPlayerWeaponType(0);				// 初期は狙撃銃

		CurrentHealth = PA.MaxHealth;
		CurrentBullet_Sniper.set(PA.GetBulletCount(0));
		CurrentBullet_AssaultRifle.set(PA.GetBulletCount(1));

		OnMove = false;
		MovingDirection = 0.0f;

		float Width = 5.5f;
		float TmpGameScreenTop = 12.7f;
		// 12.7 / 5.5 ≈ 2.31 world units per second of lane travel.
		MovingSpeed = TmpGameScreenTop / Width;
	
		TargetPosX = 0.0f;

		OnDamagedAnim = false;

		OnRuneHeal = false;
		DeltaTimeRuneHeal = 0.0f;
		RuneClassHeal.set(-1);
		RuneHealRate.set(0.0f);
		RuneSlotIndexHeal.set(-1);
		if (userPlayData != null) {
			int TmpRuneClass = -1;
			int TmpRuneIndex = -1;
			// Category 3 is the heal rune; both the class and the slot must come back non-negative
			// for it to count.
			userPlayData.GetRuneSkillClass(3, ref TmpRuneClass, ref TmpRuneIndex);
			if (TmpRuneClass >= 0 && TmpRuneIndex >= 0) {
				OnRuneHeal = true;
				// Heal fraction per tick, looked up by rune class and applied by FixedUpdate every
				// RuneAbility_Heal_TimeInterval seconds.
				float TmpRuneHealRate = Supporter.GetValueInArray(TmpRuneClass, AbilitiesData.RuneAbility_Heal_HealRate);
				RuneClassHeal.set(TmpRuneClass);
				RuneHealRate.set(TmpRuneHealRate);
				RuneSlotIndexHeal.set(TmpRuneIndex);
			}
		}

		IsAI.set(false);
		AIIndex.set(-1);

		recordType = RecordType.None;

		airecordInLeague.Reset();
		// The league map index is copied even outside League play; the AIType 2 branch below uses
		// it to pick default timing data.
		airecordInLeague.LeagueMapIndex.set(Mng_Scenes.instance.playData.LeagueMapIndex.get());

		// Every index above 0 becomes an AI.
		if (PlayerIndex.get() > 0) {		// Default 0=プレイヤー
			IsAI.set(true);

			// League play forces the league AI; in other modes AIType keeps its assigned value.
			if (Mng_Scenes.instance.playData.playType == PlayType.League) {
				AIType.set(2);
			}

			if (AIType.get() <= 1) {
				AI_HitRate = 0.9f;
				
				AI_SpecialShotRate_Head = 0.7f;
				AI_SpecialShotRate_Arm = 0.025f;
				AI_SpecialShotRate_Hand = 0.025f;
				AI_SpecialShotRate_Thigh = 0.025f;
				AI_SpecialShotRate_Leg = 0.025f;
	
				// Only type 0 reserves an AI index and creates a profile AI, which is what lets
				// OnDamage call RenewProfileAI later.
				if (AIType.get() == 0) {
					AIIndex.set(Mng_Spawner.instance.GetAIIndex());
					Mng_Spawner.instance.CreateProfileAI(AIIndex.get(), false, ProfileType.TeamSniper, userPlayData.character.Type.get());
				}
	
				AI_NonPVP_AvoidRate = 0.8f;
				AI_NonPVP_OtherHitRate = 0.5f;
				AI_NonPVP_ChangeTargetRate = 0.2f;
				AI_NonPVP_FireIntervalTime_Min = 0.5f;

				// Floors both intervals at the weapon's fire delay so the AI never schedules shots
				// faster than the Firing cooldown; e.g. a FireDelayTime of 0.8 raises the 0.5
				// minimum to 0.8.
				if (AI_NonPVP_FireIntervalTime_Min < FireDelayTime.get()) {
					AI_NonPVP_FireIntervalTime_Min = FireDelayTime.get();
				}

				AI_NonPVP_FireIntervalTime_Max = 1.5f;
				if (AI_NonPVP_FireIntervalTime_Max < FireDelayTime.get()) {
					AI_NonPVP_FireIntervalTime_Max = FireDelayTime.get();
				}
	
				AI_NonPVP_HideTime_Min = 0.5f;
				AI_NonPVP_HideTime_Max = 1.5f;

				// The next fire time starts unscheduled, while the first appear time is drawn at
				// once from the hide range.
				ResetAINextFireTime();
				ResetAINextAppearTime();

				AI_NonPVP_NextReloadTime = 0.0f;
	
			}else if (AIType.get() == 2) {

	
				AI_HitRate = userPlayData.AI_HitRate;
				
				AI_SpecialShotRate_Head = userPlayData.AI_SpecialShotRate_Head;
				AI_SpecialShotRate_Arm = userPlayData.AI_SpecialShotRate_Arm;
				AI_SpecialShotRate_Hand = userPlayData.AI_SpecialShotRate_Hand;
				AI_SpecialShotRate_Thigh = userPlayData.AI_SpecialShotRate_Thigh;
				AI_SpecialShotRate_Leg = userPlayData.AI_SpecialShotRate_Leg;
	

				// Starts from the user's own record, lays in the GameData.airecordInLeagues entry
				// for this league map when one exists, then applies SetRandomValue.
				airecordInLeague.Copy(userPlayData.airecordInLeague);
				int TmpIndex = GameData.GetIndexAIRecordInLeague(Mng_Scenes.instance.playData.LeagueMapIndex.get());
				if (TmpIndex >= 0) {
					airecordInLeague.FillEmptyValue(GameData.airecordInLeagues[TmpIndex]);
				}
				airecordInLeague.SetRandomValue();

				float TmpEasyRate = userPlayData.easyRate;
				float TmpEasyTime = userPlayData.easyTime;
				float TmpEasyHitRate = userPlayData.easyHitRate;
				// With probability easyRate the AI is made easier: BeEasy(easyTime) and a lower
				// hit rate, clamped to 0.15..1; e.g. 0.6 − 0.5 = 0.1 becomes 0.15.
				if (TmpEasyRate > 0.0f) {
					float TmpRandomValue = UnityEngine.Random.Range(0.0f, 1.0f);
					if (TmpRandomValue <= TmpEasyRate) {
						airecordInLeague.BeEasy(TmpEasyTime);
						AI_HitRate -= TmpEasyHitRate;
						if (AI_HitRate < 0.15f) {
							AI_HitRate = 0.15f;
						}else if (AI_HitRate > 1.0f) {
							AI_HitRate = 1.0f;
						}
					}
				}

				// This branch only runs for PlayerIndex above 0, so OtherPlayer always ends up as
				// players[0].
				if (PlayerIndex.get() == 0) {
					OtherPlayer = Mng_Players.instance.players[1];
				}else {
					OtherPlayer = Mng_Players.instance.players[0];
				}
				AI_PVP_State = 0;
			}
		}else {
			// The human player's record mode depends on the play mode: Mission with a KillAll
			// goal, League, or none.
			if (PlayerIndex.get() == 0) {
				if (Mng_Scenes.instance.playData.playType == PlayType.Mission && Mng_Scenes.instance.playData.playGoalType == PlayGoalType.KillAll) {
					recordType = RecordType.Mission;
				}else if (Mng_Scenes.instance.playData.playType == PlayType.League) {
					recordType = RecordType.League;

					// The conveyor audio source is created only for the human player in League
					// play; its mute state follows Setting.OnAudioEffect at Init time.
					if (AS_Conveyor == null) {
						AS_Conveyor = gameObject.AddComponent<AudioSource>();
						AS_Conveyor.clip = Manager_Resources.instance.GetAudioClip("Conveyor_Start", "audio_play");
						AS_Conveyor.spatialBlend = 0.0f;
						AS_Conveyor.loop = true;
						AS_Conveyor.volume = 1.0f;
						AS_Conveyor.playOnAwake = false;
						if (Setting.OnAudioEffect == true) {
							AS_Conveyor.mute = false;
						}else {
							AS_Conveyor.mute = true;
						}
					}
				}else {
					recordType = RecordType.None;
				}
			}
		}

		// Each player gets a non-spatial, non-looping fire sound source, created only if none is
		// assigned.
		if (AS_Fire == null) {
			AS_Fire = gameObject.AddComponent<AudioSource>();
			AS_Fire.clip = Manager_Resources.instance.GetAudioClip("Play_Player_SniperGun_Fire", "audio_play");
			AS_Fire.spatialBlend = 0.0f;
			AS_Fire.loop = false;
			AS_Fire.volume = 1.0f;
			AS_Fire.playOnAwake = false;
		}
	}

	/// <summary>
	/// Picks a random lane and, if it differs from the current one, sets TargetPosX and the
	/// direction for Update to move along x; e.g. from x = 0 (lane 2) to lane 4, the target is 6.35
	/// and the direction +1.
	/// </summary>
	public void StartMoving() {

		OnMove = false;

		// Random.Range with int bounds excludes the upper bound, giving lanes 0 to 4.
		int TmpLineIndex = Random.Range(0, 5);		// 5本ある
		int TmpPVPLineIndex = GetPVPLineIndex(TfMy.position.x);
		if (TmpLineIndex != TmpPVPLineIndex) {
			TargetPosX = GetXPosPVPLine(TmpLineIndex);
			if (TfMy.position.x < TargetPosX) {

				MovingDirection = 1.0f;				// プラス値（右方向）
			}else {

				MovingDirection = -1.0f;			// マイナス値（左方向）
			}
			OnMove = true;
		}

		// The conveyor loop plays only when a move actually starts and sound effects are on;
		// Update stops it on arrival.
		if (OnMove == true && Setting.OnAudioEffect == true && AS_Conveyor != null) {
			if (Setting.OnAudioEffect == true) {
				AS_Conveyor.Play();
			}
		}
	}

	/// <summary>
	/// Spawns the character model under TfMy at zero local pose and 1.5 scale, attaches the weapon
	/// at CA.Tf_WeaponPos, and copies this object's layer to every child so layer-masked raycasts
	/// treat the model like this object.
	/// </summary>
	void CreateCharacter(int characterType, int weaponType) {

		string path = string.Empty;

		CA = Manager_Resources.instance.GetPlayerCharacter(characterType, TfMy.position, TfMy.rotation, ref path);
		if (CA != null) {
			CA.TfMy.parent = TfMy;
			CA.TfMy.localPosition = Vector3.zero;
			CA.TfMy.localEulerAngles = Vector3.zero;
			CA.TfMy.localScale = Vector3.one * 1.5f;

			PlayerWeapon weapon = Manager_Resources.instance.GetPlayerWeapon(weaponType, CA.Tf_WeaponPos.position, CA.Tf_WeaponPos.rotation, ref path);
			if (weapon != null) {
				CA.CreateWeapon(weapon);
			}
	
			Transform[] tfs = CA.GetComponentsInChildren<Transform>();
			if (tfs != null) {
				for (int i=0; i<tfs.Length; i++) {
					tfs[i].gameObject.layer = gameObject.layer;
				}
			}
			CA.SetPlayerIndex(PlayerIndex.get());
			// SetCollider gets true for every AI index and false for the human player.
			if (PlayerIndex.get() != 0) {
				CA.SetCollider(true);
			}else {
				CA.SetCollider(false);
			}
			CA.SetEyes(false);

		}

		// League players start standing idle; in other modes players start by crouching through
		// Hide(false).
		if (Mng_Scenes.instance.playData.playType == PlayType.League) {
			
			CA.PlayAnim_Idle();
		}else {
			Hide(false);
		}
	}

	public int GetCurrentBulletCount() {
		if (PlayerWeaponType.get() == 0) {
			return CurrentBullet_Sniper.get();
		}
		return CurrentBullet_AssaultRifle.get();
	}

	/// <summary>
	/// Runs nothing outside GameState.Play or while OnStopAll is set. The order matters: rune
	/// healing and the fire cooldown tick first, so they still advance while Reloading or Hiding
	/// returns early before the AI logic.
	/// </summary>
	void FixedUpdate() {

		if (GameManager.gameState != GameState.Play) return;
		if (GameManager.OnStopAll) return;

		if (OnRuneHeal) {
			// Inside FixedUpdate, Time.deltaTime returns the fixed timestep.
			DeltaTimeRuneHeal += Time.deltaTime;
			if (DeltaTimeRuneHeal >= AbilitiesData.RuneAbility_Heal_TimeInterval) {
				// The timer resets to 0 rather than keeping the overshoot, so each heal takes at
				// least one full interval.
				DeltaTimeRuneHeal = 0.0f;

				Heal(RuneHealRate.get());

				if (PlayerIndex.get() == 0) {
					Mng_Effect.instance.CreateHealEffect(TfMy.position, TfMy.eulerAngles, false);
				}
				// The heal effect appears only for the human player, but the rune bling shows for
				// both.
				Mng_Players.instance.ShowRuneUsingBling(PlayerIndex.get(), RuneSlotIndexHeal.get(), 3, RuneClassHeal.get(), RuneHealRate.get());
			}
		}

		// Fire sets Firing and zeroes DeltaFireDelayTime; the flag clears here once FireDelayTime
		// has passed, which allows the next shot.
		if (Firing && GameManager.OnStopAll == false) {
			DeltaFireDelayTime += Time.deltaTime;
			if (DeltaFireDelayTime >= FireDelayTime.get()) {
				Firing = false;
			}
		}

		// No AI decisions while a reload or a crouch/stand animation coroutine is running.
		if (Reloading || Hiding) return;

		if (IsAI.get() == false) return;
		if (AIType.get() <= 1) {
			if (GameManager.OnSilenceTime == true) return;

			// A positive MuzzleDelay skips the AI for 0.2 s after each of its shots; see the
			// else-if below.
			if (AI_NonPVP_MuzzleDelay <= 0.0f) {
				// ===================== 狙点AI

				if (TargetEnemy == null || TargetEnemy.gameObject.activeInHierarchy == false) {
					// Retargets whenever the current target is missing or deactivated.
					SetTargetEnemy();
				}

				// With no valid target the AI does nothing this step.
				if (TargetEnemy == null) {
					if (OnHide == false && Hiding == true) {
						Hide(false);
					}
					return;
				}

				// No reload pending: if there is ammo, the AI either stands up when its hide time
				// ends or aims and fires; with an empty magazine it crouches with a reload
				// reserved.
				if (AI_NonPVP_NextReloadTime <= 0.0f) {
					int TmpBulletCount = GetCurrentBulletCount();
					if (TmpBulletCount > 0) {

						if (OnHide == true) {
							if (Mng_Timer.PlayTime >= AI_NonPVP_NextAppearTime) {
								// When standing up, the AI switches target with probability
								// AI_NonPVP_ChangeTargetRate (0.2 by default) before computing the
								// aim angle.
								if (UnityEngine.Random.Range(0.0f, 1.0f) <= AI_NonPVP_ChangeTargetRate) {
									SetTargetEnemy();
								}
								LastXAngleRate = GetTargetXAnimAngleRate();
								Appear(LastXAngleRate);
							}
						}else {

							// The target's height is replaced with this player's, so only the
							// horizontal angle is checked; within 1° counts as facing.
							Vector3 TargetPos = TargetEnemy.TfMy.position;
							TargetPos.y = TfMy.position.y;
							float TmpAngle = Vector3.Angle(TfMy.forward, (TargetPos - TfMy.position).normalized);
							if (TmpAngle <= 1.0f) {
								// ロック中の敵の方向に正対している

								if (AI_NonPVP_NextFireTime <= 0.0f) {
									RenewAINextFireTime();
								}
								if (Mng_Timer.PlayTime >= AI_NonPVP_NextFireTime) {
									if (Firing == false) {
										if (Hiding == false) {
											Fire();
										}
									}
								}
							}else {

								// Eases the vertical aim rate by DeltaTime × 15 of the remaining
								// gap per step; e.g. a DeltaTime of 0.02 closes 30% of the gap.
								float TmpTargetLockRotation = 15.0f;
								LastXAngleRate = Mathf.Lerp(LastXAngleRate, GetTargetXAnimAngleRate(), Mng_Timer.DeltaTime * TmpTargetLockRotation);
								AimStand(LastXAngleRate);	// 狙いモーション

								LookAtTargetEnemy(true, TmpTargetLockRotation);	// ターゲットロック

								ResetAINextFireTime();
							}
						}
					}else {
						// Waits for the current shot's cooldown, then crouches with a reload
						// reserved.
						if (Firing == false) {
							Hide(true);
						}
					}
				}else {
					// Once the reload time arrives, a crouched AI reloads at once; a standing one
					// crouches first and Hide(true) starts the reload.
					if (Mng_Timer.PlayTime >= AI_NonPVP_NextReloadTime) {
						if (OnHide == true) {
							Reload();
						}else {
							Hide(true);
						}
					}
				}


				// ===================== 狙点AI
			}else if (Mng_Timer.PlayTime >= AI_NonPVP_MuzzleDelay) {
				AI_NonPVP_MuzzleDelay = 0.0f;
			}

		}else if (AIType.get() == 2) {
			// The league AI acts only while a fight is running.
			if (Mng_KillOtherPlayer.instance.OnFight.get() == false) return;

			AI_PVP_DeltaTime += Time.deltaTime;
			// State 0 turns toward the other player over AI_PVP_TargetingTime: t = elapsed /
			// TargetingTime, clamped to 1; e.g. 0.25 s into 0.5 s gives t = 0.5. At t = 1 the
			// slerp lands exactly on the target yaw and the AI switches to aiming.
			if (AI_PVP_State == 0) {

				Vector3 TargetPos = OtherPlayer.TfMy.position;
				TargetPos.y = TfMy.position.y;

				float TmpLerpTime = AI_PVP_DeltaTime / AI_PVP_TargetingTime;
				if (TmpLerpTime > 1.0f) {
					TmpLerpTime = 1.0f;
				}

				Vector3 TargetAngles = Vector3.zero;
				// Only the yaw is kept, so the AI never tilts.
				TargetAngles.y = Quaternion.Slerp(TfMy.rotation, Quaternion.LookRotation(TargetPos - TfMy.position, Vector3.up), TmpLerpTime).eulerAngles.y;
				TargetAngles.x = 0.0f;
				TargetAngles.z = 0.0f;

				TfMy.eulerAngles = TargetAngles;

				if (TmpLerpTime >= 1.0f) {
					StartAimTargetByAIInLeague();
				}
			}else {
				// ターゲットを見つけた後シューティング処理
				if (Firing == false) {
					if (OnHide == false) {
						if (Hiding == false) {
							if (AI_PVP_DeltaTime >= AI_PVP_NextFireTime) {
								Fire();
								AI_PVP_DeltaTime = 0.0f;
								AI_PVP_NextFireTime = airecordInLeague.GetFireRetryTime();
							}
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Smooth mode slerps the yaw by DeltaTime × Speed toward the target; otherwise it snaps with
	/// LookAt to a point flattened to this height. Does nothing if the target is null or inactive.
	/// </summary>
	void LookAtTargetEnemy(bool Smooth, float Speed) {
		if (TargetEnemy != null) {
			if (TargetEnemy.gameObject.activeInHierarchy == true) {
				if (Smooth == true) {
					Vector3 TargetAngles = Vector3.zero;
					TargetAngles.y = Quaternion.Slerp(TfMy.rotation, Quaternion.LookRotation(TargetEnemy.TfMy.position - TfMy.position, Vector3.up), Mng_Timer.DeltaTime * Speed).eulerAngles.y;
					TargetAngles.x = 0.0f;
					TargetAngles.z = 0.0f;

					TfMy.eulerAngles = TargetAngles;
	
				}else {

					Vector3 TargetPos = TargetEnemy.TfMy.position;
					TargetPos.y = TfMy.position.y;
					TfMy.LookAt(TargetPos, Vector3.up);
				}
			}
		}
	}

	/// <summary>
	/// Moves the player along its lane and, for the human player in League play, times how long it
	/// takes the camera to reach the opponent's lane.
	/// </summary>
	void Update() {

		if (OnMove == true) {
			// Moves in world space along x; crossing TargetPosX in the direction of travel ends
			// the move.
			TfMy.Translate(Vector3.right * MovingSpeed * Time.deltaTime * MovingDirection, Space.World);
			if (MovingDirection < 0.0f) {
				if (TfMy.position.x <= TargetPosX) {
					OnMove = false;
				}
			}else {
				if (TfMy.position.x >= TargetPosX) {
					OnMove = false;
				}
			}

			if (OnMove == false) {
				// Snaps x exactly to the lane centre so the last frame's overshoot does not build
				// up.
				Vector3 TmpPos = TfMy.position;
				TmpPos.x = TargetPosX;
				TfMy.position = TmpPos;

				if (AS_Conveyor != null) {
					AS_Conveyor.Stop();
					if (Setting.OnAudioEffect == true) {
						 Mng_Audios.instance.PlayOneShotAudioInPlay("Conveyor_End", 1.0f, true);
					}
				}
			}
		}

		// While Targeting, once the camera-focus lane matches the opponent's lane, stores the
		// elapsed time under the lane distance |Focus − Other| and moves on to FireFirst; e.g.
		// focus lane 1 and opponent lane 4 store under key 3.
		if (recordType == RecordType.League) {
			if (recordtypeInLeague == RecordTypeInLeague.Targeting) {
				int TmpLineIndex_CameraFocus = GetLineIndexByMyCameraFocus();
				int TmpPVPLineIndex_OtherPlayer = GetPVPLineIndex(Mng_Players.instance.players[1].TfMy.position.x);
				if (TmpLineIndex_CameraFocus == TmpPVPLineIndex_OtherPlayer) {
					float TmpTargetingTime = Time.time - StartTimeRecord;
					// A negative elapsed time drops recording to None for the round.
					if (TmpTargetingTime >= 0.0f) {
						int TmpTargetingLineIndex = Mathf.Abs(LineIndex_Focus - LineIndex_OtherPlayer);
						Mng_Players.instance.playerDatas[0].airecordInLeague.SetTargetingTime(TmpTargetingLineIndex, TmpTargetingTime);

						recordtypeInLeague = RecordTypeInLeague.FireFirst;
						StartTimeRecord = Time.time;
					}else {
						recordtypeInLeague = RecordTypeInLeague.None;
					}
				}
			}
		}
	}

	/// <summary>
	/// Aims at the active target, or else at a point 1 unit straight ahead; that point is level, so
	/// it gives the 50° middle value.
	/// </summary>
	float GetTargetXAnimAngleRate() {

		Vector3 TmpTargetPos;
		if (TargetEnemy != null) {
			if (TargetEnemy.gameObject.activeInHierarchy == true) {
				TmpTargetPos = TargetEnemy.TfMy.position;
			}else {
				TmpTargetPos = TfMy.TransformPoint(0,0,1.0f);
			}
		}else {
			TmpTargetPos = TfMy.TransformPoint(0,0,1.0f);
		}

		return GetTargetXAnimAngleRate(TmpTargetPos);
	}

	/// <summary>
	/// Measures the elevation between the target direction and its horizontal projection. At or
	/// below this height the value is 50 − angle (angle capped at 50); above it is 50 + angle
	/// (angle capped at 40), giving 0..90. The result is divided by Mng_Controller.IntervalOfXAngle
	/// and scaled by 0.75; e.g. a target 30° below gives 20 before the division.
	/// </summary>
	float GetTargetXAnimAngleRate(Vector3 TmpPos) {

		Vector3 TargetDirection = (TmpPos - TfMy.position).normalized;
		Vector3 TargetDirection_Horizontal = TargetDirection;
		TargetDirection_Horizontal.y = 0.0f;
		float TmpTargetXAngle = Vector3.Angle(TargetDirection_Horizontal, TargetDirection);
		if (TfMy.position.y >= TmpPos.y) {
			// 待機アニメの下向き角が50°なので、上向き角は50°
			if (TmpTargetXAngle > 50.0f) {
				TmpTargetXAngle = 50.0f;
			}
			TmpTargetXAngle = 50.0f - TmpTargetXAngle;
		}else {
			float TmpOgiLimit = 40.0f;
			if (TmpTargetXAngle > TmpOgiLimit) {
				TmpTargetXAngle = TmpOgiLimit;
			}
			TmpTargetXAngle = 50.0f + TmpTargetXAngle;
		}

		float TmpXAngleRate = TmpTargetXAngle / Mng_Controller.IntervalOfXAngle;
		TmpXAngleRate *= 0.75f;

		return TmpXAngleRate;
	}

	/// <summary>
	/// With probability AI_NonPVP_OtherHitRate it looks for soldiers whose TargetIndex is some
	/// other index; otherwise it looks for soldiers targeting this player. Candidates must be alive
	/// and inside the fight area.
	/// </summary>
	public void SetTargetEnemy() {
		bool SearLowHpRate = true;
		if (UnityEngine.Random.Range(0.0f, 1.0f) < AI_NonPVP_OtherHitRate) {
			SearLowHpRate = false;
		}

		// Scans the whole scene on every call.
		AISoldier[] TargetCandidates = FindObjectsOfType(typeof(AISoldier)) as AISoldier[];
		if (TargetCandidates != null && TargetCandidates.Length > 0) {
			// DeltaTime counts attempts, not time: the loop draws at most 11 random candidates. If
			// none passes, the last one drawn stays in TargetEnemy, and with no AISoldier at all
			// TargetEnemy is left unchanged.
			int DeltaTime = 0;
			while (true) {
				DeltaTime++;
				bool OK = false;
				TargetEnemy = TargetCandidates[Random.Range(0, TargetCandidates.Length)];
				if (TargetEnemy.CurrentHealth > 0.0f) {
					if (Mng_Map.instance.mapSection.IsInFightArea(TargetEnemy.TfMy.position, TargetEnemy.OnRooftop, true) == true) {
						if (SearLowHpRate) {
							if (TargetEnemy.TargetIndex == PlayerIndex.get()) {
								OK = true;
							}
						}else {
							if (TargetEnemy.TargetIndex != PlayerIndex.get()) {
								OK = true;
							}
						}
					}
				}

				if (OK) break;

				if (DeltaTime > 10) {
					break;
				}
			}
		}
	}

	/// <summary>
	/// The pose calls IdleSit, AimStand and AimSit each play only in the matching hide state and
	/// never during Hiding, Reloading or Dead.
	/// </summary>
	public void IdleSit() {
		if (OnHide == false) return;
		if (Hiding || Reloading || Dead) return;

		if (CA != null) {
			CA.PlayAnim_IdleSit();
		}
	}

	public void AimStand(float XAngleRate) {
		if (OnHide == true) return;
		if (Hiding || Reloading || Dead) return;

		if (CA != null) {
			CA.PlayAnim_AimStand(XAngleRate, 0.3f);
		}
	}

	public void AimSit() {
		if (OnHide == false) return;
		if (Hiding || Reloading || Dead) return;

		// The crouched aim animation is skipped in League play.
		if (CA != null && Mng_Scenes.instance.playData.playType != PlayType.League) {
			CA.PlayAnim_AimSit();
		}
	}

	/// <summary>
	/// Refuses while hidden, mid-animation, reloading, in cooldown, dead or out of ammo. It then
	/// works out the damage once and resolves the shot by camera raycast for the human player, by
	/// random rolls for the non-PVP AI, and by a hit roll on the opponent for the league AI. Ammo,
	/// effects and the cooldown are handled last.
	/// </summary>
	public void Fire() {
		if (OnHide == true) return;
		if (Hiding || Reloading || Firing || Dead) return;
		if (GetCurrentBulletCount() <= 0) return;

		if (IsAI.get() == true) {
			if (AIType.get() <= 1) {
				ResetAINextFireTime();

				// A non-PVP AI fires only at an active target that is inside the fight area, or,
				// outside it, when a ray from this AI first reaches a part of that same target.
				bool FireOK = false;
				if (TargetEnemy != null) {
					if (TargetEnemy.gameObject.activeInHierarchy == true) {
						if (Mng_Map.instance.mapSection.IsInFightArea(TargetEnemy.TfMy.position, TargetEnemy.OnRooftop, true)) {
							FireOK = true;
						}else {
							// AI同士でレイキャスト　相手が直接DamageAIメソッドを呼んでいるとオブジェクトに当たらなくても撃てしまうので処理追加
							Vector3 TargetPosOfMe = TfMy.position + new Vector3(0.0f, 1.5f * 1.4f, 0.0f);
							Vector3 TargetPosOfOtherAI = TargetEnemy.TfMy.position + new Vector3(0.0f, 1.5f * 1.4f, 0.0f);
							Vector3 TargetDirection = (TargetPosOfOtherAI - TargetPosOfMe).normalized;
							RaycastHit hit;
							if (Physics.Raycast(TargetPosOfMe, TargetDirection, out hit, Mathf.Infinity, Manager_Layer.instance.layer_PlayerTarget)) {
								if (hit.collider.CompareTag("EnemyPart")) {
									EnemyPartCollider EnemyPart = hit.collider.GetComponent<EnemyPartCollider>();
									if (EnemyPart != null) {
										if (EnemyPart.aiBase.AIIndex == TargetEnemy.AIIndex) {
											FireOK = true;
										}
									}
								}
							}
						}
					}
				}

				if (FireOK == false) {
					return;
				}
			}
		}

		//====================================
		// ルーンを使った場合の、ダメージ調整
		//====================================
		float FireDamage = Damage.get();
		int TmpRuneClass_BonusDamage = -1;
		float TmpRuneBonusDamageRate= 0.0f;
		int TmpRuneSlotIndex_BonusDamage = -1;
		bool ShowUsingBling_BonusDamage = false;
		if (userPlayData != null) {
			userPlayData.GetRuneSkillClass(0, ref TmpRuneClass_BonusDamage, ref TmpRuneSlotIndex_BonusDamage);
			if (TmpRuneClass_BonusDamage >= 0 && TmpRuneSlotIndex_BonusDamage >= 0) {
				float TmpCalcRate = Supporter.GetValueInArray(TmpRuneClass_BonusDamage, AbilitiesData.RuneAbility_BonusDamage_Rate);
				if (UnityEngine.Random.Range(0.0f, 1.0f) <= TmpCalcRate) {
					TmpRuneBonusDamageRate = Supporter.GetValueInArray(TmpRuneClass_BonusDamage, AbilitiesData.RuneAbility_BonusDamage_AddDamageRate);
					FireDamage *= (1.0f + TmpRuneBonusDamageRate);
					ShowUsingBling_BonusDamage = true;
				}
			}
		}

		// The human player's weapon disadvantage then scales it by (1 − rate); e.g. 120 at 0.25
		// becomes 90.
		if (PlayerIndex.get() == 0 && GameManager.instance.DisadvantageRateWeapon.get() > 0.0f) {
			FireDamage *= (1.0f - GameManager.instance.DisadvantageRateWeapon.get());
		}


		int TmpRuneClass_NotificationCritical = -1;
		int TmpRuneSlotIndex_NotificationCritical = -1;
		float TmpRuneAddCriticalRate = 0.0f;
		if (userPlayData != null) {
			// Rune category 1 only adds to the critical chance below.
			userPlayData.GetRuneSkillClass(1, ref TmpRuneClass_NotificationCritical, ref TmpRuneSlotIndex_NotificationCritical);
			if (TmpRuneClass_NotificationCritical >= 0 && TmpRuneSlotIndex_NotificationCritical >= 0) {
				TmpRuneAddCriticalRate = Supporter.GetValueInArray(TmpRuneClass_NotificationCritical, AbilitiesData.RuneAbility_CriticalRate_CriticalRate);
			}
		}

		//====================================
		float TmpCriticalRate = 0.0f;
		bool ShowUsingBling_AvoidRate = false;
		// One roll decides the critical: at or under CriticalRate plus the rune bonus applies
		// PA.CriticalDamageRate. A roll above the base rate means the rune made the difference, so
		// its bling shows; e.g. base 0.1, rune 0.05 and roll 0.12.
		float RateSeedHit = UnityEngine.Random.Range(0.0f, 1.0f);
		if (RateSeedHit <= (PA.CriticalRate + TmpRuneAddCriticalRate)) {
			TmpCriticalRate = PA.CriticalDamageRate;
			if (RateSeedHit > PA.CriticalRate) {
				ShowUsingBling_AvoidRate = true;
			}

		}

		bool TmpHit = false;
		PartOfBody TmpPartOfBody = PartOfBody.Body;
		if (PlayerIndex.get() == 0) {
			Vector3 TmpPos = Mng_Controller.instance.CameraMain.transform.position;

			// The human player's shot is a layer-masked RaycastAll along the main camera's forward
			// axis, not from the weapon.
			RaycastHit[] hits = Physics.RaycastAll(TmpPos, Mng_Controller.instance.CameraMain.transform.forward, Mathf.Infinity, Manager_Layer.instance.layer_PlayerTarget);
			if (hits != null && hits.Length > 0) {		// レイヤー指定で当たり判定を行っているため、対象以外のレイヤー部分(Shootableレイヤー等)はRayに当たらないことに対して念のためLength>0
				List<RaycastHit> hitList = new List<RaycastHit>();
				if (hits.Length > 1) {
					// 距離が近い順で比較のため並び替え
					for (int i=0; i<hits.Length; i++) {
						for (int j=0; j<hits.Length; j++) {
							if (Vector3.Distance(TmpPos, hits[i].point) < Vector3.Distance(TmpPos, hits[j].point)) {
								RaycastHit Tmp = hits[i];
								hits[i] = hits[j];
								hits[j] = Tmp;
							}
						}
					}

					// Merges runs of hits on the same character into one entry, preferring Head,
					// then Body or Ass, over other parts; e.g. arm then head of one enemy leaves
					// only the head. TmpIndexHitAI holds the last character index, shared between
					// enemy AIIndex and PlayerIndex values.
					int TmpIndexHitAI = -1;
					for (int i=0; i<hits.Length; i++) {
						if (hits[i].collider.CompareTag("EnemyPart")) {
							EnemyPartCollider TmpEnemyPart = hits[i].collider.GetComponent<EnemyPartCollider>();
							if (TmpEnemyPart != null) {
								if (TmpIndexHitAI < 0 || TmpIndexHitAI != TmpEnemyPart.aiBase.AIIndex) {
									hitList.Add(hits[i]);
								}else {
									if (TmpEnemyPart.enemyPart == PartOfBody.Head) {
										hitList[hitList.Count - 1] = hits[i];
									}else if (TmpEnemyPart.enemyPart == PartOfBody.Body || TmpEnemyPart.enemyPart == PartOfBody.Ass) {
										EnemyPartCollider TmpTargetingPart = hitList[hitList.Count - 1].collider.GetComponent<EnemyPartCollider>();
										if (TmpTargetingPart != null) {
											if (TmpTargetingPart.enemyPart != PartOfBody.Head) {
												hitList[hitList.Count - 1] = hits[i];
											}
										}
									}
								}
								TmpIndexHitAI = TmpEnemyPart.aiBase.AIIndex;
							}
						}else if (hits[i].collider.CompareTag("PlayerPart")) {
							PlayerPartCollider TmpPlayerPart = hits[i].collider.GetComponent<PlayerPartCollider>();
							if (TmpPlayerPart != null) {
								if (TmpIndexHitAI < 0 || TmpIndexHitAI != TmpPlayerPart.PlayerIndex.get()) {
									hitList.Add(hits[i]);
								}else {
									if (TmpPlayerPart.enemyPart == PartOfBody.Head) {
										hitList[hitList.Count - 1] = hits[i];
									}else if (TmpPlayerPart.enemyPart == PartOfBody.Body || TmpPlayerPart.enemyPart == PartOfBody.Ass) {
										PlayerPartCollider TmpTargetingPart = hitList[hitList.Count - 1].collider.GetComponent<PlayerPartCollider>();
										if (TmpTargetingPart != null) {
											if (TmpTargetingPart.enemyPart != PartOfBody.Head) {
												hitList[hitList.Count - 1] = hits[i];
											}
										}
									}
								}
								TmpIndexHitAI = TmpPlayerPart.PlayerIndex.get();
							}
						}else if (hits[i].collider.CompareTag("TargetPart")) {
							hitList.Add(hits[i]);
						}else {
							hitList.Add(hits[i]);
							break;
						}
					}
	
				}
				// Filtering only runs with more than one hit, so a single hit, or a filter that
				// kept nothing, falls back to hits[0].
				if (hitList.Count <= 0) {
					hitList.Add(hits[0]);
				}

				int HeadShotCount = 0;

				bool IsFinal = false;
				PartOfBody TmpFinalShotPartOfBody = PartOfBody.Body;
				bool ShowHitPoint = false;
				int CurrentMultiKillCount = 0;
				Vector3 HitTrainingPos = Vector3.zero;
	

				bool ShowDamaged = false;

				// Entries are processed nearest first; each one can damage, count kills or spawn
				// an impact effect.
				for (int i=0; i<hitList.Count; i++) {
					RaycastHit hit = hitList[i];

					if (hit.collider.CompareTag("EnemyPart")) {
						EnemyPartCollider TmpEnemyPart = hit.collider.gameObject.GetComponent<EnemyPartCollider>();
						if (TmpEnemyPart != null) {

							AIBase TargetEnemy = TmpEnemyPart.aiBase;
							if (TargetEnemy != null) {
								// Enemies flagged CanNotKill are passed over without damage or
								// feedback.
								if (TargetEnemy.runawayType != RunAwayType.CanNotKill) {
									ShowDamaged = true;
									string TmpPartName = TmpEnemyPart.name;

									PartOfBody TmpEnemyPartOfBody = TmpEnemyPart.enemyPart;
									TmpPartOfBody = TmpEnemyPartOfBody;
									TmpHit = true;

									// Damage is the part-adjusted FireDamage, times the critical
									// multiplier when one was rolled.
									float TmpRealDamage = CVPlay.GetDamageEnemyPart(TmpEnemyPartOfBody, FireDamage);
									if (TmpCriticalRate > 0.0f) {
										Mng_Controller.instance.ShowCriticalMessage(TmpCriticalRate);
										TmpRealDamage *= TmpCriticalRate;
									}

									bool FinalDamage = false;
									// A kill needs the damage to cover current health and the
									// enemy to have no run-away health threshold.
									if (TmpRealDamage >= TargetEnemy.CurrentHealth && TargetEnemy.RateHealthOfRunAway <= 0.0f) {
										FinalDamage = true;

										if (TmpEnemyPartOfBody == PartOfBody.Head) {		// Headに当たったとき
											HeadShotCount++;
										}
									}

									// The sniper shows the hit marker for any damaging hit, the
									// rifle only for kills; the first qualifying hit sets the
									// marker state, and a Head part is not overwritten.
									bool CheckShowHitPoint = false;
									if (PlayerWeaponType.get() == 0) {		// Sniper
										CheckShowHitPoint = true;
									}else {									// Rifle
										if (FinalDamage) {
											CheckShowHitPoint = true;
										}
									}

									if (ShowHitPoint == false && CheckShowHitPoint) {
										if (TmpFinalShotPartOfBody != PartOfBody.Head) {
											TmpFinalShotPartOfBody = TmpPartOfBody;
										}
										ShowHitPoint = CheckShowHitPoint;
									}

									// Kills on AIEnemyParent enemies add to the multi-kill count;
									// head hits on bosses count as headshots even without a kill.
									AIEnemyParent TmpParent = TargetEnemy.GetComponent<AIEnemyParent>();
									if (TmpParent != null) {
										if (FinalDamage) {
											HitTrainingPos = hit.point;
											CurrentMultiKillCount++;
										}else if (TmpParent.enemyCategory == EnemyCategory.Boss || TmpParent.enemyCategory == EnemyCategory.MiddleBoss) {
											if (TmpEnemyPartOfBody == PartOfBody.Head) {		// Headに当たったとき
												HeadShotCount++;
											}
										}

										// In Mission and RankEpisode a kill is final when it ends
										// the objective: the last bomber or researcher, any boss,
										// or the last enemy on a non-BombObject goal with nothing
										// left to spawn. It is cancelled by a multi-kill, a hit
										// beyond MaxDistanceOfCamera from players[0], or a
										// BodyGaurdIndex of 0 or more.
										if (FinalDamage) {
											if (Mng_Scenes.instance.playData.playType == PlayType.Mission || Mng_Scenes.instance.playData.playType == PlayType.RankEpisode) {

												if (TmpParent.enemyCategory == EnemyCategory.Bomber) {
													if (Mng_Spawner.instance.RemainCountOfBomber <= 1) {
														IsFinal = true;
													}
												}else if (TmpParent.enemyCategory == EnemyCategory.Researcher) {
													if (Mng_Spawner.instance.RemainCountOfResearcher <= 1) {
														IsFinal = true;
													}
												}else if (TmpParent.enemyCategory == EnemyCategory.Boss || TmpParent.enemyCategory == EnemyCategory.MiddleBoss) {
													IsFinal = true;
												}else {
													if (Mng_Scenes.instance.playData.playGoalType != PlayGoalType.BombObject && Mng_Spawner.instance != null && Mng_Spawner.instance.CountOfEnemies <= 1 && Mng_Spawner.instance.listEnemies.Count <= 0) {
														IsFinal = true;
													}
												}

												if (IsFinal) {
													if (CurrentMultiKillCount > 1) {
														IsFinal = false;
													}

													// 射程を超えた場合はキル判定無し
													float TmpSniperRange = Mng_Map.instance.mapSection.MaxDistanceOfCamera;
													if (TmpSniperRange > 0.0f) {
														if (Vector3.Distance(Mng_Players.instance.players[0].TfMy.position, hit.point) > TmpSniperRange) {
															IsFinal = false;
														}
													}

													if (TmpParent.BodyGaurdIndex >= 0) {
														IsFinal = false;
													}
												}
											}
										}
									}

									// Normal hits call OnDamage right away; a final kill instead
									// fires a slow-mode bullet that carries the damage and ends
									// the loop, so later entries take no damage.
									if (IsFinal == false) {
										TmpEnemyPart.OnDamage(PlayerIndex.get(), TmpRealDamage, hit.point, Mng_Controller.instance.CameraMain.transform.forward, PA.BulletType);
									}else if (CA != null) {
										Vector3 Velocity = (hit.point - CA.playerWeapon.Tf_FirePos.position).normalized;
										SpawnBullet(TargetEnemy, TmpRealDamage, hit.point, Velocity, true, TmpPartOfBody, TmpPartName);
										break;
									}
								}
							}
						}
					}else if (hit.collider.CompareTag("PlayerPart")) {
						PlayerPartCollider TmpPlayerPart = hit.collider.gameObject.GetComponent<PlayerPartCollider>();
						if (TmpPlayerPart != null) {
							ShowDamaged = true;
							TmpHit = true;

							// Player targets get the raw FireDamage and rune bonus; their own
							// OnDamage works out the actual loss.
							TmpPlayerPart.OnDamage(PlayerIndex.get(), FireDamage, TmpRuneBonusDamageRate, hit.point, Mng_Controller.instance.CameraMain.transform.forward, PA.BulletType);
						}
					}else if (hit.collider.CompareTag("TargetPart")) {
						TargetTrainingCollider TmpPart = hit.collider.gameObject.GetComponent<TargetTrainingCollider>();
						if (TmpPart != null) {
							ShowDamaged = true;
							TmpHit = true;

							// Every training-target hit counts toward the multi-kill, and a head
							// result counts as a headshot.
							CurrentMultiKillCount++;
							HitTrainingPos = hit.point;

							PartOfBody TmpHitCheck = TmpPart.OnDamage(PlayerIndex.get(), hit.point, Mng_Controller.instance.CameraMain.transform.forward);
							if (TmpHitCheck == PartOfBody.Head) {
								HeadShotCount++;
							}

							if (TmpFinalShotPartOfBody != PartOfBody.Head) {
								TmpFinalShotPartOfBody = TmpHitCheck;
							}
						}
					}else if (hit.collider.CompareTag("Ground")) {
						// Impact effects get a true third argument only while nothing has been
						// damaged earlier along this ray.
						Mng_Effect.instance.CreateHitObstacle(ObstacleMaterial.Ground, hit.point, ShowDamaged == true ? false : true);
					}else if (hit.collider.CompareTag("Obstacle_Concrete")) {
						Mng_Effect.instance.CreateHitObstacle(ObstacleMaterial.Concrete, hit.point, ShowDamaged == true ? false : true);
					}else if (hit.collider.CompareTag("Obstacle_Metal")) {
						Mng_Effect.instance.CreateHitObstacle(ObstacleMaterial.Metal, hit.point, ShowDamaged == true ? false : true);
					}else if (hit.collider.CompareTag("Obstacle_Wood")) {
						Mng_Effect.instance.CreateHitObstacle(ObstacleMaterial.Wood, hit.point, ShowDamaged == true ? false : true);
					}else if (hit.collider.CompareTag("BombObject")) {
						AIBombObject TmpBombObject = hit.collider.gameObject.GetComponent<AIBombObject>();
						if (TmpBombObject != null) {
							TmpHit = true;
							TmpBombObject.OnDamage(FireDamage);
						}
					}else if (hit.collider.CompareTag("Barrel")) {
						// The barrel component is looked up on the parent of the hit's transform.
						AIBarrel TmpBarrel = hit.transform.parent.GetComponent<AIBarrel>();
						if (TmpBarrel != null) {
							TmpHit = true;
							TmpBarrel.OnDamage(PlayerIndex.get());
						}
					}
				}

				// Rune blings show only when the shot damaged something.
				if (ShowDamaged == true) {
					if (ShowUsingBling_BonusDamage) {
						Mng_Players.instance.ShowRuneUsingBling(PlayerIndex.get(), TmpRuneSlotIndex_BonusDamage, 0, TmpRuneClass_BonusDamage, TmpRuneBonusDamageRate);
					}
					if (ShowUsingBling_AvoidRate) {
						Mng_Players.instance.ShowRuneUsingBling(PlayerIndex.get(), TmpRuneSlotIndex_NotificationCritical, 1, TmpRuneClass_NotificationCritical, TmpRuneAddCriticalRate);
					}
				}

				// Zero or one kill: show the hit marker and, with a headshot plus at least one
				// kill or training hit, the headshot effect. A final kill shows neither here. Two
				// or more kills add multi-kill score: 2 is a double, 3 a triple, more a multi
				// kill.
				if (CurrentMultiKillCount <= 1) {
					if (IsFinal == false) {
						if (ShowHitPoint == true) {
							Mng_Controller.instance.ShowHitPoint(SpecialShotEffectType.Off, TmpFinalShotPartOfBody);
						}
						if (HeadShotCount > 0 && CurrentMultiKillCount > 0) {
							Mng_Effect.instance.Show_HeadShot(SpecialShotEffectType.HeadShot);

							Mng_Effect.instance.PS_HeadShotCircle.Play();	// パーティクルを再生
						}
					}
				}else {
					Mng_Players.instance.AddScoreByMultiKill(PlayerIndex.get(), CurrentMultiKillCount, HitTrainingPos);

					SpecialShotEffectType TmpSpecialShotEffectType = SpecialShotEffectType.DoubleKill;
					if (CurrentMultiKillCount == 2) {
						TmpSpecialShotEffectType = SpecialShotEffectType.DoubleKill;
					}else if (CurrentMultiKillCount == 3) {
						TmpSpecialShotEffectType = SpecialShotEffectType.TrippleKille;
					}else {
						TmpSpecialShotEffectType = SpecialShotEffectType.MultiKill;
					}

					Mng_Players.instance.AddSpecialShotEffectType(PlayerIndex.get(), TmpSpecialShotEffectType);
					Mng_Effect.instance.Show_HeadShot(TmpSpecialShotEffectType);

					Mng_Controller.instance.ShowHitPoint(TmpSpecialShotEffectType, PartOfBody.Body);

					Mng_Effect.instance.PS_HeadShotCircle.Play();	// パーティクルを再生
				}
			}

			// League timing for the human player: the first shot after Targeting stores the time
			// under the lane distance and moves to FireRetry; every later shot stores the time
			// since the previous shot and stays in FireRetry.
			if (recordType == RecordType.League) {
				if (recordtypeInLeague == RecordTypeInLeague.FireFirst) {
					float TmpFireFirstTime = Time.time - StartTimeRecord;
					if (TmpFireFirstTime >= 0.0f) {
						int TmpTargetingLineIndex = Mathf.Abs(LineIndex_Focus - LineIndex_OtherPlayer);
						Mng_Players.instance.playerDatas[0].airecordInLeague.SetFireFirstTime(TmpTargetingLineIndex, TmpFireFirstTime);

						recordtypeInLeague = RecordTypeInLeague.FireRetry;
						StartTimeRecord = Time.time;
					}else {
						recordtypeInLeague = RecordTypeInLeague.None;
					}
				}else if (recordtypeInLeague == RecordTypeInLeague.FireRetry) {
					float TmpFireRetryTime = Time.time - StartTimeRecord;
					if (TmpFireRetryTime >= 0.0f) {
						Mng_Players.instance.playerDatas[0].airecordInLeague.SetFireRetryTime(TmpFireRetryTime);

						recordtypeInLeague = RecordTypeInLeague.FireRetry;
						StartTimeRecord = Time.time;
					}else {
						recordtypeInLeague = RecordTypeInLeague.None;
					}
				}
			}

		}else if (AIType.get() <= 1) {		// AI Fire

			LookAtTargetEnemy(false, 1.0f);

			ResetAINextFireTime();
			AI_NonPVP_MuzzleDelay = Mng_Timer.PlayTime + 0.2f;
			if (TargetEnemy != null) {
				if (TargetEnemy.gameObject.activeInHierarchy == true) {

					float TmpDamage = 0.0f;
					// A hit roll against AI_HitRate, then a part roll against the cumulative
					// thresholds; with the default rates a roll of 0.71 hits an arm (≤ 0.725),
					// 0.74 a hand (≤ 0.75) and 0.9 the body. Left and right sides are a coin flip.
					if (UnityEngine.Random.Range(0.0f, 1.0f) <= AI_HitRate) {
						TmpHit = true;

						RateSeedHit = UnityEngine.Random.Range(0.0f, 1.0f);
						if (RateSeedHit <= AI_SpecialShotRate_Head) {
							TmpPartOfBody = PartOfBody.Head;
						}else if (RateSeedHit <= (AI_SpecialShotRate_Head + AI_SpecialShotRate_Arm)) {
							if (UnityEngine.Random.Range(0.0f, 1.0f) <= 0.5f) {
								TmpPartOfBody = PartOfBody.Arm_L;
							}else {
								TmpPartOfBody = PartOfBody.Arm_R;
							}
						}else if (RateSeedHit <= (AI_SpecialShotRate_Head + AI_SpecialShotRate_Arm + AI_SpecialShotRate_Hand)) {
							if (UnityEngine.Random.Range(0.0f, 1.0f) <= 0.5f) {
								TmpPartOfBody = PartOfBody.Hand_L;
							}else {
								TmpPartOfBody = PartOfBody.Hand_R;
							}
						}else if (RateSeedHit <= (AI_SpecialShotRate_Head + AI_SpecialShotRate_Arm + AI_SpecialShotRate_Hand + AI_SpecialShotRate_Thigh)) {
							if (UnityEngine.Random.Range(0.0f, 1.0f) <= 0.5f) {
								TmpPartOfBody = PartOfBody.Thigh_L;
							}else {
								TmpPartOfBody = PartOfBody.Thigh_R;
							}
						}else if (RateSeedHit <= (AI_SpecialShotRate_Head + AI_SpecialShotRate_Arm + AI_SpecialShotRate_Hand + AI_SpecialShotRate_Thigh + AI_SpecialShotRate_Leg)) {
							if (UnityEngine.Random.Range(0.0f, 1.0f) <= 0.5f) {
								TmpPartOfBody = PartOfBody.Leg_L;
							}else {
								TmpPartOfBody = PartOfBody.Leg_R;
							}
						}else {
							TmpPartOfBody = PartOfBody.Body;
						}

						TmpDamage = CVPlay.GetDamageEnemyPart(TmpPartOfBody, FireDamage);
						if (TmpCriticalRate > 0.0f) {
							TmpDamage *= TmpCriticalRate;
						}
					}

					// Only a successful hit roll produces positive damage.
					if (TmpDamage > 0.0f) {
						Vector3 TmpHitObjective = TargetEnemy.TfMy.position + new Vector3(0.0f, 1.5f * 1.05f, 0.0f);
						Vector3 TmpVelocity = (TargetEnemy.TfMy.position - CA.playerWeapon.Tf_FirePos.position).normalized;
						TargetEnemy.OnDamage(PlayerIndex.get(), TmpDamage, TmpHitObjective, TmpVelocity, TmpPartOfBody, string.Empty, BulletType.PlayerToAI, PA.BulletType, AIAttackType.Sniper);
					}

					// A count of 1 before the decrement below means this shot empties the
					// magazine, so a reload is scheduled 0.2 to 0.5 s later.
					if (GetCurrentBulletCount() == 1) {
						AI_NonPVP_NextReloadTime = Mng_Timer.PlayTime + Random.Range(0.2f, 0.5f);
					}
				}
			}
		}else if (UnityEngine.Random.Range(0.0f, 1.0f) <= AI_HitRate) {		// League AI Fire
			TmpHit = true;

			RateSeedHit = UnityEngine.Random.Range(0.0f, 1.0f);
			if (RateSeedHit <= AI_SpecialShotRate_Head) {
				TmpPartOfBody = PartOfBody.Head;
			}else if (RateSeedHit <= (AI_SpecialShotRate_Head + AI_SpecialShotRate_Arm)) {
				if (UnityEngine.Random.Range(0.0f, 1.0f) <= 0.5f) {
					TmpPartOfBody = PartOfBody.Arm_L;
				}else {
					TmpPartOfBody = PartOfBody.Arm_R;
				}
			}else if (RateSeedHit <= (AI_SpecialShotRate_Head + AI_SpecialShotRate_Arm + AI_SpecialShotRate_Hand)) {
				if (UnityEngine.Random.Range(0.0f, 1.0f) <= 0.5f) {
					TmpPartOfBody = PartOfBody.Hand_L;
				}else {
					TmpPartOfBody = PartOfBody.Hand_R;
				}
			}else if (RateSeedHit <= (AI_SpecialShotRate_Head + AI_SpecialShotRate_Arm + AI_SpecialShotRate_Hand + AI_SpecialShotRate_Thigh)) {
				if (UnityEngine.Random.Range(0.0f, 1.0f) <= 0.5f) {
					TmpPartOfBody = PartOfBody.Thigh_L;
				}else {
					TmpPartOfBody = PartOfBody.Thigh_R;
				}
			}else if (RateSeedHit <= (AI_SpecialShotRate_Head + AI_SpecialShotRate_Arm + AI_SpecialShotRate_Hand + AI_SpecialShotRate_Thigh + AI_SpecialShotRate_Leg)) {
				if (UnityEngine.Random.Range(0.0f, 1.0f) <= 0.5f) {
					TmpPartOfBody = PartOfBody.Leg_L;
				}else {
					TmpPartOfBody = PartOfBody.Leg_R;
				}
			}else {
				TmpPartOfBody = PartOfBody.Body;
			}

			float TmpDamage = CVPlay.GetDamageEnemyPart(TmpPartOfBody, FireDamage);
			if (TmpCriticalRate > 0.0f) {
				TmpDamage *= TmpCriticalRate;
			}

			OtherPlayer.OnDamage(TmpDamage, TmpRuneBonusDamageRate, false, EnemyWeaponType.M24SWS, true, TmpPartOfBody, CA.playerWeapon.Tf_FirePos.position);
			Mng_Effect.instance.CreateBloodEffectByPlayer(OtherPlayer.TfMy.position + new Vector3(0.0f, 2.1f, 0.0f), TfMy.forward, PA.BulletType);
		}

		// Only the sniper magazine plays the fire sound.
		if (PlayerWeaponType.get() == 0) {
			CurrentBullet_Sniper.Add(-1);

			if (Setting.OnAudioEffect == true) {
				if (AS_Fire != null) {
					AS_Fire.Play();
				}
			}

		}else {
			CurrentBullet_AssaultRifle.Add(-1);
		}

		Mng_Players.instance.AddFireCount(PlayerIndex.get(), TmpHit);
		
		if (CA != null) {
			if (Mng_Effect.instance != null) {
				Mng_Effect.instance.CreateMuzzleEffect(MuzzleType.Player, CA.playerWeapon.Tf_FirePos.position, CA.playerWeapon.Tf_FirePos.rotation);
			}
		}

		if (PlayerIndex.get() == 0) {
			Mng_Controller.instance.ShowUIMuzzle();
		}

		// Set last, starting the cooldown that FixedUpdate measures against FireDelayTime.
		Firing = true;
		DeltaFireDelayTime = 0.0f;
		GameManager.instance.StopSilenceTime();
	}

	/// <summary>
	/// Takes a pooled bullet effect at the muzzle; slow mode uses a separate effect and reactivates
	/// the weapon object. The bullet's Init receives the target, damage and part, which is how a
	/// final-kill shot delivers its damage.
	/// </summary>
	void SpawnBullet(AIBase TmpTargetEnemy, float TmpDamage, Vector3 HitPoint, Vector3 Velocity, bool SlowMode, PartOfBody enemyPart, string partName) {

		Weapon_Bullet TmpWeapon_Bullet;
		if (SlowMode == false) {
			TmpWeapon_Bullet = Mng_Pooling.instance.GetGameObject(PoolingListType.EffectsSlow, "Effect_BulletPlayer", CA.playerWeapon.Tf_FirePos.position, CA.playerWeapon.Tf_FirePos.rotation, false, false, true).GetComponent<Weapon_Bullet>();
		}else {
			CA.playerWeapon.gameObject.SetActive(true);
			TmpWeapon_Bullet = Mng_Pooling.instance.GetGameObject(PoolingListType.EffectsSlow, "Effect_BulletSlowMode", CA.playerWeapon.Tf_FirePos.position, CA.playerWeapon.Tf_FirePos.rotation, false, false, true).GetComponent<Weapon_Bullet>();
		}
		if (TmpWeapon_Bullet != null) {
			TmpWeapon_Bullet.Init(PlayerIndex.get(), PA.BulletType, TmpTargetEnemy, TmpDamage, HitPoint, Velocity, SlowMode, enemyPart, partName);
		}
	}

	/// <summary>
	/// Refuses while hiding, already reloading or dead.
	/// </summary>
	public void Reload() {

		if (Hiding || Reloading || Dead) return;

		StartCoroutine(ReloadInCoroutine());
	}

	IEnumerator ReloadInCoroutine() {

		Reloading = true;

		// The existing note says reload time depends on player data; here it comes from PA.
		float TmpMaxReloadTime = PA.ReloadTime;		// Playerデータによってリロード時間を変更

		if (PlayerIndex.get() == 0 && Setting.OnAudioEffect == true) {
			AudioClip TmpAudioClip = Manager_Resources.instance.GetAudioClip("Play_Player_SniperGun_Reload", "audio_play");
			OneShot_Audio TmpOneShot_Audio = Mng_Audios.instance.PlayOneShotAudioReturnOneShotAudio(TmpAudioClip, 1.0f, true);
			if (TmpOneShot_Audio != null) {
				// Sound pitch = 4 / reload time, based on the time before any rune cut; e.g. a 2 s
				// reload plays at pitch 2.
				float ReloadSpeedRate = 4.0f / TmpMaxReloadTime;
				TmpOneShot_Audio.EffectAudioSource.pitch = 1.0f * ReloadSpeedRate;
			}
		}

		if (userPlayData != null) {
			int TmpRuneClass = -1;
			int TmpRuneSlotIndex = -1;
			// Rune category 2 rolls once; on success the reload time is multiplied by (1 −
			// factor); e.g. 3 s with 0.3 becomes 2.1 s.
			userPlayData.GetRuneSkillClass(2, ref TmpRuneClass, ref TmpRuneSlotIndex);
			if (TmpRuneClass >= 0 && TmpRuneSlotIndex >= 0) {
				float TmpRuneReduceReloadTimeRate = Supporter.GetValueInArray(TmpRuneClass, AbilitiesData.RuneAbility_ReduceReloadTime_Rate);
				float Rate = Random.Range(0.0f, 1.0f);
				if (Rate <= TmpRuneReduceReloadTimeRate) {
					float TmpRuneReduceReloadTimeFactor = Supporter.GetValueInArray(TmpRuneClass, AbilitiesData.RuneAbility_ReduceReloadTime_TimeRate);
					TmpMaxReloadTime *= (1.0f - TmpRuneReduceReloadTimeFactor);
					Mng_Players.instance.ShowRuneUsingBling(PlayerIndex.get(), TmpRuneSlotIndex, 2, TmpRuneClass, TmpRuneReduceReloadTimeFactor);
				}
			}
		}

		MaxReloadTime.set(TmpMaxReloadTime);
		TmpReloadTime = TmpMaxReloadTime;
		if (CA != null) {
			CA.PlayAnim_Reload(TmpReloadTime);
		}

		// The countdown pauses during OnStopAll, advances once per fixed step, and is cut short if
		// a hide animation starts.
		while (true) {
			if (GameManager.OnStopAll == false) {
				TmpReloadTime -= Time.deltaTime;
				if (TmpReloadTime <= 0.0f || Hiding) {
					break;
				}
			}
			yield return new WaitForFixedUpdate();
		}
		

		// The magazine refills only when the countdown finished without a hide interrupting it.
		if (Hiding == false) {
			if (TmpReloadTime <= 0.0f) {
				if (PlayerWeaponType.get() == 0) {
					CurrentBullet_Sniper.set(PA.GetBulletCount(0));
				}else {
					CurrentBullet_AssaultRifle.set(PA.GetBulletCount(1));
				}
			}
		}

		Reloading = false;
		// Clears any pending reload; a non-PVP AI also draws a new appear time so it stays
		// crouched for a while.
		AI_NonPVP_NextReloadTime = 0.0f;

		if (IsAI.get() == true) {
			if (AIType.get() <= 1) {
				ResetAINextAppearTime();
			}
		}
	}

	/// <summary>
	/// Refuses if already hidden, mid-animation or dead.
	/// </summary>
	public void Hide(bool ReserveReload) {

		if (OnHide || Hiding || Dead) return;
		StartCoroutine(HideInCoroutine(ReserveReload));
	}

	/// <summary>
	/// OnHide is set at once, so Fire is blocked from the first frame. Hiding lasts 0.3 s with a
	/// reload reserved, 0.5 s without, and is cleared before Reload because Reload refuses while
	/// Hiding.
	/// </summary>
	IEnumerator HideInCoroutine(bool ReserveReload) {

		if (GameManager.gameState == GameState.Play && PlayerIndex.get() == 0) {
			Mng_Audios.instance.PlayOneShotAudioInPlay("Play_Player_SitDown", 0.5f, true);
		}

		OnHide = true;
		Hiding = true;

		if (CA != null) {
			CA.PlayAnim_SitDown(0.5f);
		}

		if (ReserveReload) {
			yield return new WaitForSeconds(0.3f);		// 立ち位置から待機位置まで思ったより短い時間なので、リロード予約を先に
		}else {
			yield return new WaitForSeconds(0.5f);
		}

		Hiding = false;

		if (ReserveReload == true) {
			Reload();
		}

		// In League play during Play, each crouch starts a lane move; an AI's model is parked at
		// local y 10000 until StartNextRound resets it to zero.
		if (Mng_Scenes.instance.playData.playType == PlayType.League) {
			if (GameManager.gameState == GameState.Play) {
				if (Mng_KillOtherPlayer.instance != null) {
					StartMoving();
					if (PlayerIndex.get() != 0) {
						CA.TfMy.localPosition = new Vector3(0.0f, 10000.0f, 0.0f);
					}
				}
			}
		}
	}

	/// <summary>
	/// The flag covers the aim animation only when the player is standing; otherwise it is set and
	/// cleared in the same call.
	/// </summary>
	public void FocusTargetAfterFireDelay(float XAngleRate, float TmpAnimTime) {
		StartCoroutine(FocusTargetAfterFireDelayInCoroutine(XAngleRate, TmpAnimTime));
	}
	IEnumerator FocusTargetAfterFireDelayInCoroutine(float XAngleRate, float TmpAnimTime) {

		OnAnimFocusTargetAfterFireDelay = true;
		if (OnHide == false && Hiding == false) {

			if (CA != null) {
				CA.PlayAnim_AimStand(XAngleRate, TmpAnimTime);
			}
			yield return new WaitForSeconds(TmpAnimTime);
		}
		OnAnimFocusTargetAfterFireDelay = false;
	}


	/// <summary>
	/// Refuses unless hidden and idle.
	/// </summary>
	public void Appear(float XAngleRate) {

		if (OnHide == false || Hiding || Dead) return;
		StartCoroutine(AppearInCoroutine(XAngleRate));
	}

	/// <summary>
	/// Hiding covers the 0.3 s stand animation and OnHide stays true until it ends, so the player
	/// cannot fire before fully standing.
	/// </summary>
	IEnumerator AppearInCoroutine(float XAngleRate) {

		Hiding = true;

		if (PlayerIndex.get() == 0) {
			Mng_Audios.instance.PlayOneShotAudioInPlay("Play_Player_StandUp", 0.5f, true);
		}

		if (CA != null) {
			CA.PlayAnim_AimStand(XAngleRate, 0.3f);
		}

		yield return new WaitForSeconds(0.3f);

		OnHide = false;
		Hiding = false;

		// A league AI that stands up during a fight shows an attack alert above its position.
		if (Mng_Scenes.instance.playData.playType == PlayType.League) {
			if (Mng_KillOtherPlayer.instance != null) {
				if (Mng_KillOtherPlayer.instance.OnKillOtherPlayer) {
					if (Mng_KillOtherPlayer.instance.OnFight.get()) {
						if (IsAI.get() == true) {
							if (AIType.get() == 2) {
								Mng_Effect.instance.CreateAlert_EnemyAttack(null, TfMy.TransformPoint(0,2.35f,0), 0);
							}
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Returns whether health was reduced. ByPlayer false means enemy AI fire: TmpDamage is scaled
	/// by weapon rates, and crouching blocks most of it. ByPlayer true means the league opponent:
	/// the loss is recomputed as a fraction of own MaxHealth from armor and weapon types. Both
	/// paths then face the avoid roll.
	/// </summary>
	public bool OnDamage(float TmpDamage, float TmpRuneBonusDamageRate, bool IsCritical, EnemyWeaponType TmpEnemyWeaponType, bool ByPlayer, PartOfBody partofbody, Vector3 BulletStartingPos) {

		if (gameObject.activeInHierarchy == false) return false;

		if (GameManager.gameState != GameState.Play || Dead) return false;
		if (GameManager.OnStopAll) return false;

		bool Damaged = true;
		bool IsAvoided = false;

		if (ByPlayer == false) {
			// A critical enemy hit counts as an attack on this player.
			if (IsCritical) {
				Mng_Players.instance.playerDatas[PlayerIndex.get()].AttackedCount.Add(1);
			}

			if (PlayerIndex.get() == 0) {
				
				// The human player's armor disadvantage scales incoming damage by (1 + rate).
				if (GameManager.instance.DisadvantageRateArmor.get() > 0.0f) {
					TmpDamage *= (1.0f + GameManager.instance.DisadvantageRateArmor.get());
				}

			}else {

				// An AI hit critically while standing may dodge by crouching, with a reload
				// reserved if the magazine is empty or, half the time, at 34% or less; e.g. 3 of
				// 10 bullets is 0.3. Each of its AI timers is also redrawn with probability 0.34.
				if (IsCritical && OnHide == false && UnityEngine.Random.Range(0.0f, 1.0f) < AI_NonPVP_AvoidRate) {
					bool TmpReverseHide = false;
					int TmpBulletCount = GetCurrentBulletCount();
					if (TmpBulletCount > 0) {
						float TmpBulletCountRate = (float)TmpBulletCount / (float)PA.GetBulletCount(PlayerWeaponType.get());
						if (TmpBulletCountRate <= 0.34f) {
							if (UnityEngine.Random.Range(0.0f, 1.0f) <= 0.5f) {
								TmpReverseHide = true;
							}
						}
					}else {
						TmpReverseHide = true;
					}

					if (UnityEngine.Random.Range(0.0f, 1.0f) <= 0.34f) {
						ResetAINextAppearTime();
					}

					if (UnityEngine.Random.Range(0.0f, 1.0f) <= 0.34f) {
						ResetAINextFireTime();
					}

					Hide(TmpReverseHide);
				}
			}

			// Non-critical enemy hits are scaled by a per-weapon rate; a weapon type missing from
			// the switch leaves the rate at 0, so damage becomes 0.
			if (IsCritical == false) {
				float TmpEnemyWeaponDamageRate = 0.0f;
				switch (TmpEnemyWeaponType) {
				case EnemyWeaponType.Colt:
					TmpEnemyWeaponDamageRate = Manager_CV.NormalDamageRate_Enemy_Pistol_ToPlayer.get();
					break;
				case EnemyWeaponType.Lamington:
					TmpEnemyWeaponDamageRate = Manager_CV.NormalDamageRate_Enemy_Lamington_ToPlayer.get();
					break;
				case EnemyWeaponType.MP40:
					TmpEnemyWeaponDamageRate = Manager_CV.NormalDamageRate_Enemy_MP40_ToPlayer.get();
					break;
				case EnemyWeaponType.AK47:
					TmpEnemyWeaponDamageRate = Manager_CV.NormalDamageRate_Enemy_AK47_ToPlayer.get();
					break;
				case EnemyWeaponType.M24SWS:
					TmpEnemyWeaponDamageRate = Manager_CV.NormalDamageRate_Enemy_M24SWS_ToPlayer.get();
					break;
				case EnemyWeaponType.Bazooka0:
					TmpEnemyWeaponDamageRate = Manager_CV.NormalDamageRate_Enemy_Bazooka0_ToPlayer.get();
					break;
				case EnemyWeaponType.Gatling0:
					TmpEnemyWeaponDamageRate = Manager_CV.NormalDamageRate_Enemy_Gatling0_ToPlayer.get();
					break;
				}
				TmpDamage *= TmpEnemyWeaponDamageRate;
			}

			// Crouching blocks the hit, and a blocked critical counts as an avoid; bazooka rounds
			// still get through at 5% damage.
			if (OnHide) {
				Damaged = false;
				IsAvoided = true;

				if (IsCritical) {
					if (PlayerIndex.get() >= 0 && PlayerIndex.get() < Mng_Players.instance.playerDatas.Length) {
						Mng_Players.instance.playerDatas[PlayerIndex.get()].AvoidCount.Add(1);
					}
				}


				if (TmpEnemyWeaponType == EnemyWeaponType.Bazooka0) {		// バズーカ弾はダメージを通す
					Damaged = true;
					IsAvoided = false;

					TmpDamage *= 0.05f;
				}

			}
		}else {

			// The attacker is the player at the other index.
			int TmpPlayerIndex = 0;
			if (PlayerIndex.get() == 0) {
				TmpPlayerIndex = 1;
			}else {
				TmpPlayerIndex = 0;
			}
			UserPlayData TmpUserPlayData = Mng_Players.instance.players[TmpPlayerIndex].userPlayData;
			PlayerAbilities pa = Mng_Players.instance.players[TmpPlayerIndex].PA;

			float TmpRate = 0.0f;
			// Base loss fraction: 0.34 when this armor type is below the attacker's weapon type,
			// 0.29 when equal, and 0.24 when above.
			if (userPlayData.armor.Type.get() < TmpUserPlayData.weapon.Type.get()) {
				TmpRate = 0.34f;
			}else if (userPlayData.armor.Type.get() == TmpUserPlayData.weapon.Type.get()) {
				TmpRate = 0.29f;
			}else {
				TmpRate = 0.24f;
			}

			// The fraction is adjusted for the body part, the attacker's critical multiplier, the
			// rune bonus and, for character type 2, divided by (1 + armor); e.g. 0.29 with a 0.2
			// bonus becomes 0.348 before the part and armor steps.
			TmpRate = CVPlay.GetDamageEnemyPart(partofbody, TmpRate);
			if (IsCritical) {
				TmpRate *= pa.CriticalDamageRate;
			}
			if (TmpRuneBonusDamageRate > 0.0f) {
				TmpRate *= (1.0f + TmpRuneBonusDamageRate);
			}

			// キャラクター確認
			if (userPlayData.character.Type.get() == 2) {
				float TmpMaxHealth = 0.0f;
				float TmpDamage_Character = 0.0f;
				float TmpArmor = 0.0f;
				int TmpBulletCount = 0;
				AbilitiesData.SetCharacterAbilities(2, ref TmpMaxHealth, ref TmpDamage_Character, ref TmpArmor, ref TmpBulletCount);
				TmpRate /= (1.0f + TmpArmor);
			}
			// The final loss is that fraction of this player's own MaxHealth.
			TmpDamage = PA.MaxHealth * TmpRate;
		}

		if (Damaged == true) {
			Mng_Players.instance.playerDatas[PlayerIndex.get()].DamagedCount.Add(1);

			{
				int TmpRuneClass = -1;
				float TmpRuneAddAvoidRate = 0.0f;
				int TmpRuneSlotIndex_AvoidRate = -1;
				if (userPlayData != null) {
					userPlayData.GetRuneSkillClass(4, ref TmpRuneClass, ref TmpRuneSlotIndex_AvoidRate);
					if (TmpRuneClass >= 0 && TmpRuneSlotIndex_AvoidRate >= 0) {
						TmpRuneAddAvoidRate = Supporter.GetValueInArray(TmpRuneClass, AbilitiesData.RuneAbility_AvoidRate_AvoidRate);
					}
				}
				float Rate = Random.Range(0.0f, 1.0f);
				if (Rate <= (PA.AvoidRate + TmpRuneAddAvoidRate)) {
					Damaged = false;
					IsAvoided = false;
					if (Rate > PA.AvoidRate) {
						Mng_Players.instance.ShowRuneUsingBling(PlayerIndex.get(), TmpRuneSlotIndex_AvoidRate, 4, TmpRuneClass, TmpRuneAddAvoidRate);
					}
				}
			}
		}

		if (Damaged == true) {
			CurrentHealth -= TmpDamage;
			Mng_Players.instance.RenewPrgHealth(PlayerIndex.get(), GetCurrentHealthRate());

			if (PlayerIndex.get() == 0) {		// Player

				// Outside League play the critical presentation follows IsCritical; in League play
				// every hit from the opponent is shown as critical.
				bool Critical = false;
				if (Mng_Scenes.instance.playData.playType != PlayType.League) {
					Critical = IsCritical;
				}else {
					if (ByPlayer == true) {
						Critical = true;
					}
				}
				Mng_Effect.instance.ShowDamagedBlood(Critical, CurrentHealth);
				Mng_Controller.instance.DamagedCamera(Critical);

				Mng_Effect.instance.CreateAlert_Damage(BulletStartingPos);
				Mng_Effect.instance.CreateBloodSplatter();

				if (PlayerIndex.get() == 0) {
					if (Critical) {
						Mng_Audios.instance.PlayOneShotAudioInPlay("Voice_Player_Damaged_" + UnityEngine.Random.Range(0,12).ToString(), true);
						if (Setting.OnVibration == true) {
							Handheld.Vibrate();
						}
					}
					Mng_Audios.instance.PlayOneShotAudioInPlay("Play_Player_Damaged_Normal", true);

				}
				
			}
			// A profile-backed AI reports its new health rate to the spawner.
			if (IsAI.get() == true) {		// ProfileAI
				if (AIIndex.get() >= 0) {
					Mng_Spawner.instance.RenewProfileAI(AIIndex.get(), GetCurrentHealthRate());
				}
			}

			// Death ends the game: a loss for the human player, and a win when the league opponent
			// dies. In League play it also spawns a bullet effect carrying the entry fee.
			if (CurrentHealth <= 0.0f) {
				Die();
				GameManager.instance.FinalShotPartOfBody = partofbody;

				if (PlayerIndex.get() == 0) {
					if (GameManager.instance != null) {
						GameManager.instance.FinishGame(AgentFinishGame.Player, false, 1.0f);
					}
				}else if (Mng_Scenes.instance.playData.playType == PlayType.League) {
					if (GameManager.instance != null) {
						GameManager.instance.FinishGame(AgentFinishGame.Player, true, 1.0f);
					}
				}
				
				if (Mng_Scenes.instance.playData.playType == PlayType.League) {
					float YPos = 2.1f * UnityEngine.Random.Range(0.75f, 1.0f);
					int TmpEntryFee = Mng_Scenes.instance.playData.LeagueEntryFee.get();
					Mng_Effect.instance.SpawnPlayerBullet(transform.position + new Vector3(0.0f, YPos, 0.0f), -transform.forward, TmpEntryFee, 1);
				}
			}else {
				// A non-lethal hit from the league opponent plays the damaged animation, which
				// ends in a hide or a reload.
				if (Mng_Scenes.instance.playData.playType == PlayType.League) {
					if (ByPlayer == true) {
						StartCoroutine(PlayDamagedAnimInCoroutine());
					}
				}
			}

			// Any damaging hit in League play stops the current fight.
			if (Mng_Scenes.instance.playData.playType == PlayType.League) {
				if (Mng_KillOtherPlayer.instance != null) {
					if (Mng_KillOtherPlayer.instance.OnKillOtherPlayer) {
						if (Mng_KillOtherPlayer.instance.OnFight.get()) {
							Mng_KillOtherPlayer.instance.StopFight(false);
						}
					}
				}
			}

		}else {

			// For enemy AI fire, only critical hits show feedback; for the league opponent, every
			// blocked or dodged hit does. Avoid text means crouch-blocked and miss text means
			// dodged by roll.
			bool IsPlayVoice = false;
			string TmpText = string.Empty;
			if (ByPlayer == false) {
				if (IsCritical == true) {

					IsPlayVoice = true;
					if (IsAvoided == true) {		// 見切り

						TmpText = "TextAvoid";
					}else {

						TmpText = "TextMiss";
					}
				}
			}else {

				if (IsAvoided == true) {		// 見切り

					IsPlayVoice = true;
					TmpText = "TextAvoid";

				}else {

					IsPlayVoice = true;
					TmpText = "TextMiss";
				}
			}

			if (IsPlayVoice) {
				if (PlayerIndex.get() == 0) {
					int TmpVoiceIndex = UnityEngine.Random.Range(0, 4);
					Mng_Audios.instance.PlayOneShotAudioInPlay("Play_Player_Avoid_"+TmpVoiceIndex.ToString(), true);
				}
			}

			if (TmpText != string.Empty) {

				// Text is cyan over the human player and red over others, at half opacity.
				Color TmpMessageColor = Color.white;
				if (PlayerIndex.get() == 0) {
					TmpMessageColor = Color.cyan;
				}else {
					TmpMessageColor = Color.red;
				}
				TmpMessageColor.a = 0.5f;

				Text_Avoid text_avoid = Mng_Pooling.instance.GetGameObject(PoolingListType.EffectsMiddle, "Text_Avoid", CVPlay.GetPositionOfPoolingObjects(), Quaternion.identity, false, false, true).GetComponent<Text_Avoid>();
				if (text_avoid != null) {

					Vector3 TmpPos = TfMy.position + new Vector3(Random.Range(-0.25f, 0.25f), Random.Range(0.75f, 1.0f) * 2.1f, 0.0f);
					text_avoid.Init(TmpPos, 14999.9f);
					text_avoid.SetText(Localization.instance.Get(TmpText), TmpMessageColor);
					text_avoid.transform.parent = Mng_Effect.instance.UIs.transform;
				}
			}
		}

		return Damaged;
	}

	/// <summary>
	/// The human player is zoomed out first. After the 1 s damaged animation, in Play state an AI
	/// crouches with a reload reserved and the human player reloads through the controller.
	/// </summary>
	IEnumerator PlayDamagedAnimInCoroutine() {

		if (PlayerIndex.get() == 0) {
			if (Mng_Controller.instance.OnZoom) {
				Mng_Controller.instance.StartZoomOut(false, false);
			}
		}
		OnDamagedAnim = true;

		float AnimTime = 1.0f;
		CA.PlayAnim_Damaged(AnimTime);

		yield return new WaitForSeconds(AnimTime);

		OnDamagedAnim = false;

		if (GameManager.gameState == GameState.Play) {
			if (PlayerIndex.get() != 0) {
				Hide(true);
			}else {
				Mng_Controller.instance.Reload();
			}
		}
	}

	/// <summary>
	/// Runs once: later calls return at once because Dead is already set.
	/// </summary>
	public void Die() {

		if (Dead) return;

		CurrentHealth = 0.0f;
		Mng_Audios.instance.PlayOneShotAudioInPlay("Voice_Player_Die_" + UnityEngine.Random.Range(0, 7).ToString(), true);
		Dead = true;
		float TmpAnimTime = 0.0f;
		if (CA != null) {
			if (OnHide == false) {
				TmpAnimTime = CA.PlayAnim_DieStand();
			}else {
				TmpAnimTime = CA.PlayAnim_DieStand();
			}

		}

		if (PlayerIndex.get() == 0) {
			Mng_Controller.instance.StartDyingCamera(TmpAnimTime);
		}
	}

	/// <summary>
	/// Health as a fraction of PA.MaxHealth; it can be negative after an overkill until Die sets
	/// health to 0.
	/// </summary>
	public float GetCurrentHealthRate() {
		return CurrentHealth / PA.MaxHealth;
	}

	/// <summary>
	/// Adds Rate × MaxHealth, capped at MaxHealth; e.g. MaxHealth 200 and rate 0.05 add 10.
	/// </summary>
	public void Heal(float Rate) {

		float TmpAddHealth = Rate * PA.MaxHealth;
		CurrentHealth += TmpAddHealth;
		if (CurrentHealth > PA.MaxHealth) {
			CurrentHealth = PA.MaxHealth;
		}

		Mng_Players.instance.RenewPrgHealth(PlayerIndex.get(), GetCurrentHealthRate());
	}

	/// <summary>
	/// Intersects the camera's forward ray with the plane through players[1]'s z that faces the
	/// camera, then maps the x of that point to a lane.
	/// </summary>
	public int GetLineIndexByMyCameraFocus() {
		int TmpResult = 0;
		Vector3 IntersectionPoint = Vector3.zero;
		ThunderMath.LinePlaneIntersection(out IntersectionPoint, Mng_Controller.instance.CameraMain.transform.position, Mng_Controller.instance.CameraMain.transform.forward, -Vector3.forward, new Vector3(0.0f, 0.0f, Mng_Players.instance.players[1].TfMy.position.z));

		TmpResult = GetPVPLineIndex(IntersectionPoint.x);

		return TmpResult;
	}

	/// <summary>
	/// Lanes are 3.175 wide, with upper bounds −4.7625, −1.5875, 1.5875 and 4.7625; x past the last
	/// bound is lane 4. A value exactly on a bound falls in the lower lane; e.g. x = −2 is lane 1.
	/// </summary>
	public int GetPVPLineIndex(float XPos) {
		int TargetLine = -1;
		float TmpBottomOfLine = -4.7625f;
		for (int i=0; i<5; i++) {
			if (XPos <= TmpBottomOfLine) {
				TargetLine = i;
				break;
			}
			TmpBottomOfLine += 3.175f;
		}
		if (TargetLine < 0) {
			TargetLine = 4;	// Line[4]
		}
		return TargetLine;
	}

	/// <summary>
	/// Lane centres are −6.35 + index × 3.175: −6.35, −3.175, 0, 3.175 and 6.35, halfway between
	/// the bounds used by GetPVPLineIndex; an index of 0 or below returns −6.35.
	/// </summary>
	public float GetXPosPVPLine(int TmpLineIndex) {
		float TmpResult = -6.35f;
		if (TmpLineIndex > 0) {
			TmpResult += TmpLineIndex * 3.175f;
		}

		return TmpResult;
	}

	/// <summary>
	/// League only. For the human player it records the starting lanes and the start time, choosing
	/// Targeting or, if the camera already covers the opponent's lane, FireFirst. A league AI
	/// brings its model back, picks a random first-focus lane, takes its turn time and first-fire
	/// delay from the record by lane distance, faces that lane and stands up.
	/// </summary>
	public void StartNextRound() {

		if (Mng_Scenes.instance.playData.playType != PlayType.League)
			return;

		if (recordType == RecordType.League) {
			LineIndex_Focus = GetLineIndexByMyCameraFocus();
			LineIndex_OtherPlayer = GetPVPLineIndex(Mng_Players.instance.players[1].TfMy.position.x);

			StartTimeRecord = Time.time;


			if (LineIndex_Focus != LineIndex_OtherPlayer) {
				recordtypeInLeague = RecordTypeInLeague.Targeting;
			}else {
				recordtypeInLeague = RecordTypeInLeague.FireFirst;
			}
		}

		if (IsAI.get() == true) {		// Default 0=プレイヤー
			if (AIType.get() == 2) {
				CA.TfMy.localPosition = Vector3.zero;
				AI_PVP_LineIndexFirstFocus = Random.Range(0, 5);
				int TmpPVPLineIndex = GetPVPLineIndex(Mng_Players.instance.players[0].TfMy.position.x);
				AI_PVP_DeltaTime = 0.0f;
				AI_PVP_TargetingTime = 0.5f;
				Vector3 TargetPos = OtherPlayer.TfMy.position;
				int TmpTargetingLineIndex = Mathf.Abs(AI_PVP_LineIndexFirstFocus - TmpPVPLineIndex);
				// A different lane means the AI must turn first (state 0) over the recorded
				// targeting time; in the same lane it starts aiming at once.
				if (AI_PVP_LineIndexFirstFocus != TmpPVPLineIndex) {
					
					AI_PVP_State = 0;
					AI_PVP_TargetingTime = airecordInLeague.GetTargetingTime(TmpTargetingLineIndex);
					// Only x moves to the focus lane centre; the opponent's y and z are kept, so
					// the initial LookAt and aim angle point at that lane.
					TargetPos.x = GetXPosPVPLine(AI_PVP_LineIndexFirstFocus);
				}else {
					StartAimTargetByAIInLeague();
				}
				AI_PVP_NextFireTime = airecordInLeague.GetFireFirstTime(TmpTargetingLineIndex);

				TfMy.LookAt(TargetPos, Vector3.up);

				LastXAngleRate = GetTargetXAnimAngleRate(TargetPos);
				Appear(LastXAngleRate);
			}
		}else {
			if (PlayerIndex.get() == 0) {
				Appear(Mng_Controller.instance.GetCameraXAngleRate());
			}
		}
	}

	/// <summary>
	/// Switches the league AI to aiming and restarts its fire clock. The sniper light goes on the
	/// left when players[1]'s lane is lower than players[0]'s; in the same lane it compares this
	/// player's x with where the camera ray meets players[1]'s plane.
	/// </summary>
	void StartAimTargetByAIInLeague() {
		AI_PVP_DeltaTime = 0.0f;
		AI_PVP_State = 1;

		bool TmpIsInLeftArea = true;
		int TmpPlayerLineIndex = this.GetPVPLineIndex(Mng_Players.instance.players[1].TfMy.position.x);
		int TmpLineIndex = this.GetPVPLineIndex(Mng_Players.instance.players[0].TfMy.position.x);
		if (TmpPlayerLineIndex != TmpLineIndex) {
			if (TmpPlayerLineIndex < TmpLineIndex) {
				TmpIsInLeftArea = true;
			}else {
				TmpIsInLeftArea = false;
			}
		}else {
			Vector3 IntersectionPoint = Vector3.zero;
			ThunderMath.LinePlaneIntersection(out IntersectionPoint, Mng_Controller.instance.CameraMain.transform.position, Mng_Controller.instance.CameraMain.transform.forward, -Vector3.forward, new Vector3(0.0f, 0.0f, Mng_Players.instance.players[1].TfMy.position.z));
			if (this.TfMy.position.x < IntersectionPoint.x) {
				TmpIsInLeftArea = true;
			}else {
				TmpIsInLeftArea = false;
			}
		}

		Mng_Effect.instance.ShowSniperLight(TmpIsInLeftArea);
	}
}
