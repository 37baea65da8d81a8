/*
 * A pooled shooting-range target that rises out of the ground, waits, and then either sinks back
 * or tips over after being shot before it is switched off. Init must run first: it fetches a big
 * or small collider model from the pool, parents it under Tf_TargetTraining and starts the Appear
 * state. SetFix or SetMove then decides whether the target times out in place or slides sideways
 * until it passes a given x. FixedUpdate steps through Appear, Wait, Damaged, Hide and a final
 * one-second wait, sharing the DeltaTime counter, while OnDamaged and Hide move it between states.
 * OffListener frees its spawner slot and releases the collider and bullet mark.
 */
using UnityEngine;

public class AITargetTraining : PoolingObject
{
	//Assign--
	public Transform Tf_TargetTraining;
	//--Assign
	
	//Components--
	TargetTrainingCollider targettrainingCollider;
	
	//--Components
	
	//Variables(Don't Assign in Inspector)--
	public TargetTrainingState State;
	
	float DelayTime;
	
	float DeltaTime;
	
	//HideMove---
	float MovingSpeed;
	
	float Direction;
	
	Vector3 TargetPos;
	//---HideMove

	bool ByAttacked;
	
	//Hide---
	float Height;
	
	bool OnMove;
	//---Hide
	
	//Position---
	int Index;
	//---Position

	//Shake---
	
	bool OnShake;
	
	float MaxAngleDamaged;
	
	float CurrentAngleDamaged;

	int MaxShakeCount;

	int CurrentShakeCount;

	float ShakeSpeed;
	//---Shake
	


	//--Variables(Don't Assign in Inspector)
	
	//Temp--
	PoolingObject TmpBulletMark;
	//--Temp
	
	
	void Reset()
	{
		// Index -1 means no spawner slot, so OffListener skips RemoveInSpawner for a target that
		// was never given an index by Init.
		Index = -1;
		
		if(targettrainingCollider != null)
		{
			targettrainingCollider.Off();
			targettrainingCollider = null;
		}
		if (TmpBulletMark != null)
		{
			TmpBulletMark.Off();
			TmpBulletMark = null;
		}
	}
	
	//when opened
	public void Init(bool IsBig, int TmpIndex)
	{
		// Reset releases any collider and bullet mark left from this object's previous use before
		// new ones are fetched.
		Reset();
		Index = TmpIndex;


		string resourceName = string.Empty;

		if (IsBig)
		{
			resourceName = "Training_TargetTraining_Big";

			// Height sets both the sink depth and the rise and sink speed (Height*2 per second),
			// so either move takes about 0.5 s; a big target starts at local y -1.8.
			Height = 1.8f;
		}
		else
		{
			resourceName = "Training_TargetTraining_Small";

			Height = 1.1f;
		}

		targettrainingCollider = Mng_Pooling.instance.GetGameObject(PoolingListType.AIs, "training_objects", resourceName, transform.position, transform.rotation).GetComponent<TargetTrainingCollider>();
		
		if(targettrainingCollider != null)
		{
			targettrainingCollider.Init(this);

			targettrainingCollider.transform.parent = Tf_TargetTraining;

			if (IsBig)
			{
                targettrainingCollider.transform.localPosition = Vector3.zero;
            }
			else
			{
				targettrainingCollider.transform.localPosition = new Vector3(0f, -0.734f, 0f);
			}
			
			// The collider gets one of two opposite facings, with about even odds.
			if(UnityEngine.Random.Range(0f, 1f) <= 0.5f)
			{
				targettrainingCollider.transform.localEulerAngles = new Vector3(-90f, -90f, 0f);
			}
			else
			{
				targettrainingCollider.transform.localEulerAngles = new Vector3(-90f, 90f, 0f);
			}
		}
		
		// Starts buried at -Height so that Appear raises it to local y 0.
		Tf_TargetTraining.localPosition = new Vector3(0f, -Height, 0f);

		Tf_TargetTraining.localEulerAngles = Vector3.zero;
		
		State = TargetTrainingState.Appear;
		
		DeltaTime = 0f;

		ByAttacked = false;

		//Shaking Settings
		OnShake = true;
		// With these values there are three swings of falling size: 10, about 6.67 and about 3.33
		// degrees.
		MaxAngleDamaged = 10f;
		CurrentAngleDamaged = MaxAngleDamaged;
		MaxShakeCount = 3;
		CurrentShakeCount = 0;
		ShakeSpeed = 7.5f;

		Mng_Audios.instance.PlayOneShotAudioInPlay("Play_TargetTraining_Appear", false);
	}
	
	public void SetFix(float TmpDelayTime)
	{
		OnMove = false;
		
		// A DelayTime of 0 or less means a fixed target never hides by itself, because the Wait
		// branch only counts time when DelayTime > 0.
		DelayTime = TmpDelayTime;
	}
	
	public void SetMove(float TmpMovingSpeed, float TmpDirection, Vector3 TmpTargetPos)
	{
		OnMove = true;
		MovingSpeed = TmpMovingSpeed;
		Direction = TmpDirection;
		TargetPos = TmpTargetPos;
	}
	
	void FixedUpdate()
	{
		if (State == TargetTrainingState.Appear)
        {
            Vector3 tmpPos = Tf_TargetTraining.localPosition;

            tmpPos.y += Mng_Timer.DeltaTime * Height * 2f;
            
            Tf_TargetTraining.localPosition = tmpPos;
			
			if (Tf_TargetTraining.localPosition.y >= 0f)
			{
				State = TargetTrainingState.Wait;
			}
		}
		else if (State == TargetTrainingState.Wait)
		{
			// Once hit, the timeout and the movement stop here and the Damaged state takes over.
			if(!ByAttacked)
			{
				if (!OnMove)
				{
					if (DelayTime > 0f)
					{
						DeltaTime += Mng_Timer.DeltaTime;
						if (DeltaTime >= DelayTime)
						{
							Hide();
						}
					}
				}
				else
				{
					// Translate moves along the object's own right axis, but the end check
					// compares world x with TargetPos.x, and the sign of Direction chooses which
					// side counts as passed.
					transform.Translate(Vector3.right * MovingSpeed * Direction * Mng_Timer.DeltaTime);
					
					if (Direction > 0f)
					{
						if(transform.position.x > TargetPos.x)
						{
							Hide();
						}
					}
					else
					{
						if(transform.position.x < TargetPos.x)
						{
							Hide();
						}
					}
				}
			}
		}
		
		else if(State == TargetTrainingState.Damaged)
		{
			//Shake
			if(OnShake)
			{
                // At ShakeSpeed 7.5 each swing takes about 0.133 s, and sin(percent*π) goes from 0
                // to its peak and back to 0, so the target is upright again at the end of each
                // swing.
                DeltaTime += Mng_Timer.DeltaTime * ShakeSpeed;
                float TmpPercent = DeltaTime / 1f;
				if(TmpPercent > 1f)
				{
					TmpPercent = 1f;
				}
				float TmpLerp = Mathf.Sin(TmpPercent * Mathf.PI);
				
				Vector3 tmpAngle = Tf_TargetTraining.localEulerAngles;
				
				tmpAngle.x = TmpLerp * CurrentAngleDamaged;
				
				Tf_TargetTraining.localEulerAngles = tmpAngle;
				
				if(TmpPercent >= 1f)
				{
					DeltaTime = 0f;
					
					CurrentShakeCount += 1;
					
					// Each finished swing takes MaxAngleDamaged / MaxShakeCount off the amplitude:
					// 10 / 3 ≈ 3.33 degrees.
					float tmpShakeAngle = MaxAngleDamaged / MaxShakeCount;
						
					CurrentAngleDamaged -= tmpShakeAngle;
					
					if(CurrentShakeCount >= MaxShakeCount)
					{
						OnShake = false;
					}
				}
			}
			else
			{
				// After the shake it waits 0.5 s, then Hide; because ByAttacked is set, the Hide
				// state tips it over instead of sinking it.
				DeltaTime += Mng_Timer.DeltaTime;
				if(DeltaTime >= 0.5f)
				{
					Hide();
				}
			}
			//--Shake
		}
		else if (State == TargetTrainingState.Hide)
		{
			bool TmpOver = false;
			if (!ByAttacked)
			{
                Vector3 tmpPos = Tf_TargetTraining.localPosition;

                tmpPos.y -= Mng_Timer.DeltaTime * Height * 2f;

                Tf_TargetTraining.localPosition = tmpPos;

				if (Tf_TargetTraining.localPosition.y <= -Height)
				{
					TmpOver = true;
				}
			}
			else
			{
				Vector3 tmpAngle = Tf_TargetTraining.localEulerAngles;

				// The tilt grows 270 degrees per second, so it reaches 90 in about a third of a
				// second.
				tmpAngle.x += (Mng_Timer.DeltaTime * 90f) * 3f;

				Tf_TargetTraining.localEulerAngles = tmpAngle;

				if (tmpAngle.x >= 90f)
				{
					TmpOver = true;

					DeltaTime = 0f;
				}
			}
			
			if (TmpOver)
            {
                DeltaTime = 0f;

                State = TargetTrainingState.Die;
            }
		}
		else
		{
			// Die (and any other state) waits 1 s before Off returns the object to the pool.
			DeltaTime += Mng_Timer.DeltaTime;
			
			if(DeltaTime >= 1f)
			{
				Off();
			}
		}
	}
	
	public void OnDamaged(int playerIndex, PartOfBody part, Vector3 HitPos, Vector3 direction)
	{
		if (ByAttacked)
		{
			return;
		}

		// A target that is already sinking or gone cannot be hit and scored.
		if (State == TargetTrainingState.Die || State == TargetTrainingState.Hide)
		{
			return;
		}

		ByAttacked = true;

		// Pulling the hit point back along forward puts the bullet mark just in front of the
		// surface.
		HitPos -= (transform.forward * 0.01f);

		string poolName = "training_objects";

		// The integer Random.Range excludes its upper bound, so variants 0 to 4 are picked.
		string strResourceName = Mng_Text.CombineString("Training_BulletMark_", UnityEngine.Random.Range(0, 5).ToString());

		TmpBulletMark = Mng_Pooling.instance.GetGameObject(PoolingListType.AIs, poolName, strResourceName, HitPos, Quaternion.identity).GetComponent<PoolingObject>();

		if (TmpBulletMark != null)
		{
			// Parenting keeps the mark on the target as it shakes and tips.
			TmpBulletMark.transform.parent = Tf_TargetTraining;
		}



		// Only player index 0 gets bonus gold, and only for head hits.
		if (playerIndex == 0)
		{
			if (part == PartOfBody.Head)
			{
				Mng_Players.instance.AddBonusGold(HitPos, direction);
			}
		}
		
		
		Mng_Players.instance.AddHitPart(playerIndex, part);
		
		Mng_Players.instance.AddKillCount(playerIndex, part);
		
		Mng_Players.instance.AddScore(playerIndex, part, HitPos, direction);


		
		// Each hit target counts as one Normal enemy removed from the spawner.
		Mng_Spawner.instance.DecreaseCountOfEnemies(EnemyCategory.Normal);


		DeltaTime = 0f;

		State = TargetTrainingState.Damaged;

		Mng_Audios.instance.PlayOneShotAudioDelayWithAssetBundleInPlay("Play_TargetTraining_Hit", 1f, 0.2f, true);
	}
	
	public void Hide()
	{
		// This guard makes DecreaseCountOfTargetTraining and the disappear sound happen once per
		// target.
		if (State == TargetTrainingState.Hide || State == TargetTrainingState.Die)
		{
			return;
		}
		
		DeltaTime = 0f;
		
		State = TargetTrainingState.Hide;
		
		Mng_TargetTraining.instance.DecreaseCountOfTargetTraining(OnMove);

		Mng_Audios.instance.PlayOneShotAudioInPlay("Play_TargetTraining_Disappear", false);
	}
	
	public override void OffListener()
	{
		if (Index >= 0)
		{
			Mng_TargetTraining.instance.RemoveInSpawner(Index);
		}
		
		Reset();
	}

	public Vector3 GetHeadPos()
	{
		// Gives a point 1.5 units above the pivot in the target's local space, so it follows the
		// rise and tilt.
		return Tf_TargetTraining.TransformPoint(0f, 1.5f, 0f);
	}
}
