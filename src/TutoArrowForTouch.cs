using UnityEngine;

/// <summary>
/// Tutorial "press here" arrow (prefab_ui_tutorial/TutoArrowForTouch, from
/// Mng_MessageBox.GetTutoArrowForTouch). It points at the ArrowData's position and, when the data
/// names a button, only that button can be touched (UIManager.OnlyCanTouchButton) until the
/// player presses it; the press removes the arrow.
/// The arrow art (Tf_Arrow) points down with its tip on this object's origin; the object is
/// turned by the data's angle and the art bobs back and forth along the pointing direction.
/// It runs on real time, so it keeps moving while the game time is stopped.
/// </summary>
public class TutoArrowForTouch : MonoBehaviour
{
	public Transform Tf_Arrow;				// the arrow art
	public GameObject UI_Block;				// screen block shown behind the awaited button
	public float MoveDistance = 20f;		// bob length, along the arrow
	public float MoveSpeed = 2f;			// bobs per second

	private ArrowData arrowData = null;
	private bool OnMove = true;
	private bool OnDontDestroy = false;
	private bool IsWaitingButton = false;
	private float MoveDeltaTime = 0f;
	private Vector3 FollowStartPos = Vector3.zero;	// FollowTarget's position when shown

	void Awake()
	{
		SetArrowActive(false);
		if (UI_Block != null)
		{
			UI_Block.SetActive(false);
		}
	}

	public void AddArrowData(ArrowData TmpArrowData)
	{
		arrowData = (TmpArrowData != null) ? new ArrowData(TmpArrowData) : null;
	}

	/// <summary>
	/// The arrow stays still instead of bobbing.
	/// </summary>
	public void DontMove()
	{
		OnMove = false;
		if (Tf_Arrow != null)
		{
			Tf_Arrow.localPosition = Vector3.zero;
		}
	}

	/// <summary>
	/// Pressing the button, or Die(false), then no longer removes the arrow: it stays in place, the
	/// touch restriction is lifted. Only Die(true) or leaving the scene removes it.
	/// </summary>
	public void BeDontDestroy()
	{
		OnDontDestroy = true;
	}

	/// <summary>
	/// Blocks touches other than the awaited button, without showing the arrow yet (while a
	/// dialogue is still typing its text); Show follows.
	/// </summary>
	public void ShowBlock()
	{
		Place();
		Block(true);
		SetArrowActive(false);
	}

	/// <summary>
	/// Shows the arrow and blocks touches other than the awaited button.
	/// </summary>
	public void Show()
	{
		Place();
		Block(true);
		SetArrowActive(true);
		MoveDeltaTime = 0f;
	}

	/// <summary>
	/// Gives this object and its children the layer of the pointed button, so the camera that draws
	/// the button draws the arrow too.
	/// </summary>
	public void CopyBtnLayer(GameObject TmpBtn)
	{
		if (TmpBtn != null)
		{
			Supporter.CopyLayer(TmpBtn, this.gameObject);
		}
	}

	/// <summary>
	/// Removes the arrow and lifts the touch restriction. After BeDontDestroy the arrow is only
	/// removed when DoDie is true; otherwise it stays shown without the restriction.
	/// </summary>
	public void Die(bool DoDie)
	{
		Block(false);

		if (OnDontDestroy && !DoDie)
		{
			return;
		}

		Destroy(this.gameObject);
	}

	void OnDestroy()
	{
		Block(false);
	}

	void Update()
	{
		if (arrowData == null)
		{
			return;
		}

		// Follows its object when that one moves.
		if (arrowData.FollowTarget != null)
		{
			Vector3 Moved = arrowData.FollowTarget.transform.position - FollowStartPos;
			Vector3 TmpPos = arrowData.Position + Moved;
			TmpPos.z = transform.position.z;
			transform.position = TmpPos;
		}

		if (OnMove && Tf_Arrow != null && Tf_Arrow.gameObject.activeInHierarchy)
		{
			// 0 → MoveDistance → 0 once per 1 / MoveSpeed seconds, away from the tip.
			MoveDeltaTime += Time.unscaledDeltaTime;
			float Rate = 0.5f - 0.5f * Mathf.Cos(MoveDeltaTime * MoveSpeed * 2f * Mathf.PI);
			Tf_Arrow.localPosition = new Vector3(0f, MoveDistance * Rate, 0f);
		}
	}

	// Puts the tip on the data's position, 5 units toward the camera so it draws in front of the
	// button, turned by the data's angle.
	private void Place()
	{
		if (arrowData == null)
		{
			return;
		}

		Vector3 TmpPos = arrowData.Position;
		TmpPos.z -= 5f;
		transform.position = TmpPos;
		transform.localEulerAngles = new Vector3(0f, 0f, -arrowData.Angle);

		if (arrowData.FollowTarget != null)
		{
			FollowStartPos = arrowData.FollowTarget.transform.position;
		}
	}

	private void SetArrowActive(bool State)
	{
		if (Tf_Arrow != null)
		{
			Tf_Arrow.gameObject.SetActive(State);
		}
	}

	// Turns the block and the wait for the button on or off.
	private void Block(bool State)
	{
		if (UI_Block != null)
		{
			UI_Block.SetActive(State);
		}

		UIButton TmpBtn = (arrowData != null) ? arrowData.TargetButton : null;
		if (TmpBtn == null)
		{
			return;
		}

		if (State)
		{
			if (UIManager.instance != null)
			{
				UIManager.instance.OnlyCanTouchButton = TmpBtn;
			}
			if (!IsWaitingButton)
			{
				TmpBtn.AddValueChangedDelegate(TargetValueChangedDelegate);
				IsWaitingButton = true;
			}
		}
		else
		{
			if (UIManager.instance != null && UIManager.instance.OnlyCanTouchButton == TmpBtn)
			{
				UIManager.instance.OnlyCanTouchButton = null;
			}
			if (IsWaitingButton)
			{
				TmpBtn.RemoveValueChangedDelegate(TargetValueChangedDelegate);
				IsWaitingButton = false;
			}
		}
	}

	// The awaited button was pressed.
	private void TargetValueChangedDelegate(IUIObject obj)
	{
		Die(false);
	}
}
