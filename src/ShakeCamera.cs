using UnityEngine;

/// <summary>
/// Camera shake on the main camera (Mng_Controller.shakeCamera). The camera's local position is
/// offset around where it rests, so whatever moves the camera's parent is not disturbed.
/// Two shakes can run at once and add up:
/// - the timed shake (StartShake): amplitude and speed from SetOption, fading out over the duration;
/// - the damage jolt (StartShakeByDamage): a jolt of the given amount that settles back within
///   the given time; StopShakeByDamage cancels it at once.
/// The shakes run on game time, so they hold while the game is paused.
/// </summary>
public class ShakeCamera : MonoBehaviour
{
	// Timed shake.
	private float ShakeAmount = 0.1f;			// largest offset
	private float ShakeSpeed = 15f;				// oscillations per second
	private float ShakeDuration = 0f;
	private float ShakeDeltaTime = 0f;
	private bool OnShake = false;

	// Damage jolt.
	private float DamageAmount = 0f;
	private float DamageTime = 0f;				// time to settle
	private float DamageDeltaTime = 0f;
	private Vector3 DamageDirection = Vector3.zero;
	private bool OnShakeByDamage = false;

	private Vector3 OriginLocalPos;
	private bool IsOriginSaved = false;

	void Awake()
	{
		SaveOrigin();
	}

	private void SaveOrigin()
	{
		if (!IsOriginSaved)
		{
			OriginLocalPos = transform.localPosition;
			IsOriginSaved = true;
		}
	}

	/// <summary>
	/// Amplitude (largest offset, in world units) and speed (oscillations per second) of the next
	/// StartShake.
	/// </summary>
	public void SetOption(float Amount, float Speed)
	{
		ShakeAmount = Amount;
		ShakeSpeed = Speed;
	}

	/// <summary>
	/// Shakes for Duration seconds with the SetOption amplitude, fading to rest; restarts a shake
	/// already running.
	/// </summary>
	public void StartShake(float Duration)
	{
		SaveOrigin();

		ShakeDuration = Duration;
		ShakeDeltaTime = 0f;
		OnShake = Duration > 0f;

		if (!OnShake)
		{
			Apply();
		}
	}

	/// <summary>
	/// A hit on the player: the camera jolts by Amount in a random direction and settles back
	/// within SettleTime seconds. A new hit replaces the jolt still running.
	/// </summary>
	public void StartShakeByDamage(float SettleTime, float Amount)
	{
		SaveOrigin();

		DamageAmount = Amount;
		DamageTime = SettleTime;
		DamageDeltaTime = 0f;
		DamageDirection = Random.insideUnitSphere;
		if (DamageDirection.magnitude < 0.001f)
		{
			DamageDirection = Vector3.up;
		}
		DamageDirection = DamageDirection.normalized;
		OnShakeByDamage = (SettleTime > 0f && Amount > 0f);

		Apply();
	}

	public void StopShakeByDamage()
	{
		OnShakeByDamage = false;
		Apply();
	}

	void LateUpdate()
	{
		if (!OnShake && !OnShakeByDamage)
		{
			return;
		}

		float TmpDeltaTime = Time.deltaTime;

		if (OnShake)
		{
			ShakeDeltaTime += TmpDeltaTime;
			if (ShakeDeltaTime >= ShakeDuration)
			{
				OnShake = false;
			}
		}

		if (OnShakeByDamage)
		{
			DamageDeltaTime += TmpDeltaTime;
			if (DamageDeltaTime >= DamageTime)
			{
				OnShakeByDamage = false;
			}
		}

		Apply();
	}

	// Sets the local position from the running shakes, or back to rest when none runs.
	private void Apply()
	{
		Vector3 Offset = Vector3.zero;

		if (OnShake)
		{
			// Linear fade; two sines at unrelated rates so the path does not repeat as a line.
			float Fade = 1f - (ShakeDeltaTime / ShakeDuration);
			float Phase = ShakeDeltaTime * ShakeSpeed * 2f * Mathf.PI;
			Offset.x += Mathf.Sin(Phase) * ShakeAmount * Fade;
			Offset.y += Mathf.Sin(Phase * 1.3f + 1.7f) * ShakeAmount * Fade;
		}

		if (OnShakeByDamage)
		{
			// Settles along a damped swing: full jolt at the hit, rest at SettleTime.
			float Rate = DamageDeltaTime / DamageTime;
			float Swing = Mathf.Cos(Rate * 3f * Mathf.PI) * (1f - Rate);
			Offset += DamageDirection * (DamageAmount * Swing);
		}

		transform.localPosition = OriginLocalPos + Offset;
	}
}
