/*
 * Holds the transforms of a pooled weapon model and spawns a spent casing at its casing point,
 * with a random casing sound for weapon type 0.
 */
using UnityEngine;

public class PlayerWeapon : PoolingObject 
{

	public Transform Tf_Weapon;

	public Transform Tf_FirePos;

	public Transform Tf_CasingPos;

	public float XPos;

	public float YPos;

	public PlayerWeapon ()
	{
	}

	/// <summary>
	/// Puts the weapon at its parent's origin whatever the argument is.
	/// </summary>
	public void RenewLocalPos(bool UsePlayPos = false)
	{
		Tf_Weapon.localPosition = Vector3.zero;
	}

	public void SpawnCasing(int PlayerWeaponType)
	{
		if(Tf_CasingPos != null)
		{
			string TmpEffectName = string.Empty;

			if(PlayerWeaponType == 0)
			{
				TmpEffectName = "Effect_Casing_Player_Sniper";

				// Integer Random.Range excludes its upper bound, so the suffix is 0 to 3, one of
				// four clips.
				string TmpSFXName = Mng_Text.CombineString ("Play_Player_SniperGun_Casing_", Random.Range(0, 4).ToString());
				Mng_Audios.instance.PlayOneShotAudioDelayWithAssetBundleInPlay(TmpSFXName, 0.5f, 0.75f, true);
			}
			else
			{
				TmpEffectName = "Effect_Casing_Rifle";
			}

			if(string.IsNullOrEmpty(TmpEffectName) == false)
			{
				Mng_Pooling.instance.GetGameObject(PoolingListType.AICasings, TmpEffectName, Tf_CasingPos.position, Tf_CasingPos.rotation, false, false, true);
			}
		}
	}
}
