/*
 * Constantly pulses this object's uniform scale like NewIcon's badge, but without any condition.
 */
using UnityEngine;

public class NewIcon_NewWeapon : MonoBehaviour 
{
	public float DefaultRate = 1f;
	public float IntervalRate = 0.25f;
	public float SpeedRate = 1f;

	void FixedUpdate() 
	{
		Vector3 TmpScale = Vector3.one * (DefaultRate + Mathf.PingPong(Time.time * SpeedRate, IntervalRate));
		transform.localScale = TmpScale;
	}
}
