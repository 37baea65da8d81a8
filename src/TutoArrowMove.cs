using UnityEngine;

/// <summary>
/// Tutorial arrow showing a drag direction (prefab_ui_tutorial/TutoArrowMove, from
/// Mng_MessageBox.GetTutoArrowMove): it slides from the start to the end point in AnimTime
/// seconds, pointing that way, then starts again from the start. The arrow art points down, as
/// TutoArrowForTouch's does. Runs on real time.
/// </summary>
public class TutoArrowMove : MonoBehaviour
{
	private Vector3 PosStart = Vector3.zero;
	private Vector3 PosEnd = Vector3.zero;
	private float AnimTime = 1f;
	private float DeltaTime = 0f;
	private bool IsInit = false;

	public void Init(Vector3 TmpPosStart, Vector3 TmpPosEnd, float TmpAnimTime)
	{
		PosStart = TmpPosStart;
		PosEnd = TmpPosEnd;
		AnimTime = (TmpAnimTime > 0f) ? TmpAnimTime : 1f;
		DeltaTime = 0f;
		IsInit = true;

		// Turns the downward art toward the end point: down is -90 degrees from +x.
		Vector3 Dir = PosEnd - PosStart;
		float Angle = Mathf.Atan2(Dir.y, Dir.x) * Mathf.Rad2Deg + 90f;
		transform.localEulerAngles = new Vector3(0f, 0f, Angle);
		transform.position = PosStart;
	}

	void Update()
	{
		if (!IsInit)
		{
			return;
		}

		DeltaTime += Time.unscaledDeltaTime;
		if (DeltaTime > AnimTime)
		{
			DeltaTime %= AnimTime;
		}

		float Rate = ThunderMath.GetAnimRate(DeltaTime / AnimTime, ThunderEaseType.easeOutCubic);
		transform.position = Vector3.Lerp(PosStart, PosEnd, Rate);
	}

	public void Die()
	{
		Destroy(this.gameObject);
	}
}
