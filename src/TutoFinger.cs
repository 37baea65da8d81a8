using UnityEngine;

/// <summary>
/// Tutorial finger showing a drag (prefab_ui_tutorial/TutoFinger, from Mng_MessageBox.GetTutoFinger).
/// On the left-hand guide (Init(true)) it swipes sideways, as when aiming; otherwise it is the
/// right hand, drawn mirrored, and swipes up and down, as on the zoom slider. Only the finger art
/// (Tf_Finger) moves, so the object itself can be placed or parented freely. Runs on real time.
/// </summary>
public class TutoFinger : MonoBehaviour
{
	public Transform Tf_Finger;				// the finger art
	public float MoveDistance = 40f;		// swipe length
	public float MoveSpeed = 1f;			// swipes per second

	private bool IsLeft = true;
	private float DeltaTime = 0f;

	public void Init(bool IsLeft)
	{
		this.IsLeft = IsLeft;
		DeltaTime = 0f;

		if (Tf_Finger != null)
		{
			Vector3 TmpScale = Tf_Finger.localScale;
			TmpScale.x = IsLeft ? Mathf.Abs(TmpScale.x) : -Mathf.Abs(TmpScale.x);
			Tf_Finger.localScale = TmpScale;
			Tf_Finger.localPosition = Vector3.zero;
		}
	}

	void Update()
	{
		if (Tf_Finger == null)
		{
			return;
		}

		DeltaTime += Time.unscaledDeltaTime;
		// Back and forth around the rest point, -MoveDistance/2 .. +MoveDistance/2.
		float Offset = Mathf.Sin(DeltaTime * MoveSpeed * 2f * Mathf.PI) * MoveDistance * 0.5f;
		Tf_Finger.localPosition = IsLeft ? new Vector3(Offset, 0f, 0f) : new Vector3(0f, Offset, 0f);
	}

	public void Die()
	{
		Destroy(this.gameObject);
	}
}
