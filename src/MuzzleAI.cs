/*
 * Pooled muzzle flash. Init hides the flash child at a random roll and starts a coroutine. The
 * coroutine shows the flash briefly, spawns a casing for the weapon type from the AICasings pool
 * at Tf_Casing, and then calls Off to return the object to the pool. OffListener repeats the same
 * reset when the object is pooled.
 */
using System.Collections;
using UnityEngine;

public class MuzzleAI : PoolingObject
{
    public float HideTime;
    public GameObject GO_Muzzle;

    void Reset()
    {
        GO_Muzzle.transform.localEulerAngles = new Vector3(0, 0, UnityEngine.Random.Range(0.0f, 360.0f));
        GO_Muzzle.SetActive(false);
    }

    public void Init(EnemyWeaponType WeaponType, Transform Tf_Casing)
    {
        Reset();
        StartCoroutine(MuzzleInCoroutine(WeaponType, Tf_Casing));
    }

    IEnumerator MuzzleInCoroutine(EnemyWeaponType WeaponType, Transform Tf_Casing)
    {
        // Timeline from Init: the flash is visible for 0.01 s, the casing spawns at 0.1 s, and Off
        // runs at HideTime. With HideTime 1.0, the last wait is 0.9 s.
        float BlingTime = 0.01f;
        float SpawnCasingTime = 0.1f;

        // A HideTime of zero or less is replaced by 1.0, and the field keeps that value for later
        // uses.
        if (HideTime <= 0.0f)
            HideTime = 1.0f;
        GO_Muzzle.SetActive(true);
        yield return new WaitForSeconds(BlingTime);
        GO_Muzzle.SetActive(false);
        yield return new WaitForSeconds(SpawnCasingTime - BlingTime);

        if (Tf_Casing != null)
        {
            // Weapon types not named below leave the name empty, so no casing is spawned.
            string strFileName = string.Empty;
            if (WeaponType == EnemyWeaponType.Colt)
                strFileName = "Effect_Casing_Pistol";
            else if (WeaponType == EnemyWeaponType.Lamington)
                strFileName = "Effect_Casing_ShotGun";
			else if (WeaponType == EnemyWeaponType.MP40 || WeaponType == EnemyWeaponType.AK47)
				strFileName = "Effect_Casing_Rifle";
			else if (WeaponType == EnemyWeaponType.Gatling0 || WeaponType == EnemyWeaponType.M24SWS)
				strFileName = "Effect_Casing_Sniper";


			if (!string.IsNullOrEmpty(strFileName))
            {
                Mng_Pooling.instance.GetGameObject(PoolingListType.AICasings,
                                                   strFileName,
                                                   Tf_Casing.position,
                                                   Tf_Casing.rotation);
            }
        }

        yield return new WaitForSeconds(HideTime - SpawnCasingTime);
        Off();
    }

    public override void OffListener()
    {
        Reset();
    }
}
