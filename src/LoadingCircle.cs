/*
 * Turns a loading indicator in fixed steps: time accumulates each physics tick, and each time it
 * reaches RenewTime the object rotates AngleInterval degrees about z.
 */
using UnityEngine;

public class LoadingCircle : MonoBehaviour
{
	public float RenewTime;
	public float AngleInterval;

	private float DeltaTime;

	void OnEnable()
	{
		DeltaTime = 0f;

		Vector3 eulerAngles = transform.eulerAngles;
		eulerAngles.z = 0f;
		transform.eulerAngles = eulerAngles;
	}

	void FixedUpdate()
	{
		DeltaTime += Time.deltaTime;

		if (DeltaTime >= RenewTime)
		{
			// Resetting to zero drops any leftover time, so at most one step happens per tick.
			DeltaTime = 0f;

			Vector3 eulerAngles = transform.eulerAngles;
			eulerAngles.z += AngleInterval;
			transform.eulerAngles = eulerAngles;
		}
	}
}
