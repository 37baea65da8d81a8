/*
 * Passes a hit on one body-part collider to the player with a matching index and records hit and
 * kill counts for the attacker. For a non-zero index it also shows blood, hit-marker and headshot
 * effects.
 */
using UnityEngine;

public class PlayerPartCollider : MonoBehaviour 
{
	public PartOfBody enemyPart;

	public SInt PlayerIndex;

	public PlayerPartCollider ()
	{
	}

	public void Init(int TmpPlayerIndex)
	{
		PlayerIndex.set (TmpPlayerIndex);
	}

	public void OnDamage(int AttackerPlayerIndex, float Damage, float RuneBonusDamageRate, Vector3 HitPos, Vector3 Direction, int TmpBulletType)
	{
		Player TmpPlayer = GetPlayer ();

		if (TmpPlayer != null) 
		{
			// The weapon type and zero vector are fixed here, so HitPos, Direction and bullet type
			// only drive the effects below.
			bool TmpIsAddDamage = TmpPlayer.OnDamage (Damage, RuneBonusDamageRate, false, EnemyWeaponType.M24SWS, true, enemyPart, Vector3.zero);

			if (TmpIsAddDamage == true) 
			{
					Mng_Players.instance.AddHitPart(AttackerPlayerIndex, enemyPart);

					// This is tested after OnDamage, so the hit that kills the player also counts
					// as a kill.
					if(TmpPlayer.Dead == true)
					{
						Mng_Players.instance.AddKillCount(AttackerPlayerIndex, enemyPart);
					}

					if(PlayerIndex.get() != 0)
					{
						Mng_Effect.instance.CreateBloodEffectByPlayer(HitPos, Direction, TmpBulletType);

						Mng_Controller.instance.ShowHitPoint(SpecialShotEffectType.Off, enemyPart);

						if(enemyPart == PartOfBody.Head)
						{
							Mng_Effect.instance.Show_HeadShot(SpecialShotEffectType.HeadShot);
						}
					}
			}
		}
	}

	/// <summary>
	/// Returns the first player with the same index, or null if the manager is absent or nothing
	/// matches, in which case OnDamage does nothing.
	/// </summary>
	public Player GetPlayer()
	{
		Player TmpPlayer = null;

		if (Mng_Players.instance != null) 
		{
			for (int i = 0; i < Mng_Players.instance.players.Length; i++) 
			{
				if (Mng_Players.instance.players [i].PlayerIndex.get () == PlayerIndex.get ()) 
				{
					TmpPlayer = Mng_Players.instance.players [i];
					break;
				}
			}
		}

		return TmpPlayer;
	}

	public void SetCollider(bool TmpState)
	{
		if (GetComponent<Collider> () != null) 
		{
			GetComponent<Collider>().enabled = TmpState;
		}
	}
}
