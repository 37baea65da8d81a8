/*
 * Pooled muzzle flash: Init sizes it by shooter type, multiplies by a random factor between 1 and
 * 1.5 and rolls it randomly around z, then returns it to the pool after 0.05 seconds; e.g.
 * Helicopter 2 × 1.25 gives 2.5.
 */
using UnityEngine;
using System.Collections;

public class Muzzle : PoolingObject 
{
	public void Init(MuzzleType muzzleType)
	{
		switch(muzzleType)
		{
			case MuzzleType.Enemy:
				transform.localScale = Vector3.one * 0.5f;
				break;
			case MuzzleType.Player:
				transform.localScale = Vector3.one * 0.5f;
				break;
			case MuzzleType.Helicopter:
				transform.localScale = Vector3.one * 2f;
				break;
			case MuzzleType.ZoomCamera:
				transform.localScale = Vector3.one * 0.1f;
				break;
		}

		transform.localScale *= FrequentFunction.GetRandomValue(1f, 1.5f);

		Vector3 TmpVector3 = transform.localEulerAngles;

		TmpVector3.z = FrequentFunction.GetRandomValue(0f, 360f);

		transform.localEulerAngles = TmpVector3;

		StartCoroutine(MuzzleInCoroutine());
	}

	IEnumerator MuzzleInCoroutine()
	{
		yield return new WaitForSeconds(0.05f);

		Off();
	}
}
