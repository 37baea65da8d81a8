/*
 * Pulses the scale between DefaultRate and DefaultRate + IntervalRate. With the defaults it goes
 * from 1 to 1.25 and back every 0.5 s.
 */
using UnityEngine;

public class FreeGoldIcon : MonoBehaviour
{
	public float	DefaultRate	=1f;
	public float	IntervalRate=0.25f;
	public float	SpeedRate	=1f;

	void FixedUpdate()
	{
		Vector3	TmpScale = Vector3.one * (DefaultRate + Mathf.PingPong(Time.time * SpeedRate, IntervalRate) );
		transform.localScale = TmpScale;
	}
}
