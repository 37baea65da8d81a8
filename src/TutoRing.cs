using UnityEngine;

/// <summary>
/// Tutorial ring marking a spot to press (prefab_ui_tutorial/TutoRing, from
/// Mng_MessageBox.GetTutoRing, which sets its size). It pulses around that size on real time, so
/// it keeps pulsing while the game time is stopped.
/// </summary>
public class TutoRing : MonoBehaviour
{
	public float PulseRate = 0.15f;		// largest growth, as a share of the size
	public float PulseSpeed = 1.5f;		// pulses per second

	private Vector3 BaseScale = Vector3.one;
	private bool IsBaseSaved = false;
	private float DeltaTime = 0f;

	void Update()
	{
		// The size is given right after creation, so it is read on the first frame.
		if (!IsBaseSaved)
		{
			BaseScale = transform.localScale;
			IsBaseSaved = true;
		}

		DeltaTime += Time.unscaledDeltaTime;
		float Rate = 0.5f - 0.5f * Mathf.Cos(DeltaTime * PulseSpeed * 2f * Mathf.PI);
		transform.localScale = BaseScale * (1f + PulseRate * Rate);
	}

	public void Die()
	{
		Destroy(this.gameObject);
	}
}
