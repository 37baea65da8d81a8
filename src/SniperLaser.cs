using UnityEngine;

/// <summary>
/// The enemy sniper's aiming laser, a pooled object (pool "SniperLaser"). While the sniper aims,
/// a line runs from the muzzle toward the aimed point and grows longer as the aim completes.
/// The aimed point is kept relative to the target, so the laser follows a moving target.
/// </summary>
public class SniperLaser : PoolingObject
{
	public LineRenderer LR_Laser;

	private Transform Tf_Target = null;
	private Vector3 TargetOffset = Vector3.zero;	// aimed point relative to the target
	private Vector3 TargetPos = Vector3.zero;		// aimed point when there is no target

	/// <summary>
	/// Starts a laser from FirePos at the point TargetPos on Target (Target may be null). Nothing is
	/// drawn until Renew gives the first progress.
	/// </summary>
	public void Show(Vector3 FirePos, Transform Target, Vector3 TargetPos)
	{
		Tf_Target = Target;
		this.TargetPos = TargetPos;
		TargetOffset = (Target != null) ? (TargetPos - Target.position) : Vector3.zero;

		if (LR_Laser != null)
		{
			LR_Laser.SetPosition(0, FirePos);
			LR_Laser.SetPosition(1, FirePos);
			LR_Laser.gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// Moves the start to FirePos and draws the line Percent (0..1) of the way to the aimed point.
	/// </summary>
	public void Renew(Vector3 FirePos, float Percent)
	{
		if (LR_Laser == null)
		{
			return;
		}

		if (Percent < 0f) Percent = 0f;
		if (Percent > 1f) Percent = 1f;

		Vector3 EndPos = (Tf_Target != null) ? (Tf_Target.position + TargetOffset) : TargetPos;

		LR_Laser.SetPosition(0, FirePos);
		LR_Laser.SetPosition(1, Vector3.Lerp(FirePos, EndPos, Percent));
	}

	public void Hide()
	{
		Tf_Target = null;

		if (LR_Laser != null)
		{
			LR_Laser.gameObject.SetActive(false);
		}
	}

	public override void OffListener()
	{
		Hide();
	}
}
