using UnityEngine;

/// <summary>
/// Tutorial pointer line (prefab_ui_tutorial/Tutorial_Line, from Mng_MessageBox.GetTutorialLine,
/// which puts it in the default UI). It runs from a fixed point on the screen, given as a rate of
/// the screen (0..1 each way), to where a target in the play scene shows through the main camera,
/// and follows the target every frame; an optional text is shown at the screen point.
/// UI positions are screen-centred pixels, as Supporter.GetScreePosByRate gives them.
/// The line art (Tf_Line) is one unit long along its local x axis from its origin.
/// This object sits on the screen point (with the text); it hides itself once the target is gone
/// or inactive.
/// </summary>
public class Tutorial_Line : MonoBehaviour
{
	public Transform Tf_Line;			// line art, stretched from the screen point to the target
	public Transform Tf_End;			// mark on the target
	public UnityText UT_Text;			// optional text at the screen point

	private Transform Tf_Target = null;
	private Vector3 PosRate = Vector3.zero;
	private Vector3 AddPos = Vector3.zero;		// world offset from the target's origin
	private bool OnShow = false;

	/// <summary>
	/// Adds a world offset to the point aimed at on the target (e.g. up to an enemy's head). Set
	/// it before Show.
	/// </summary>
	public void AddAddPos(Vector3 TmpAddPos)
	{
		AddPos += TmpAddPos;
	}

	public void Show(MonoBehaviour Target, Vector3 TmpPosRate, string strText = null)
	{
		Show((Target != null) ? Target.gameObject : null, TmpPosRate, strText);
	}

	public void Show(GameObject Target, Vector3 TmpPosRate, string strText = null)
	{
		Tf_Target = (Target != null) ? Target.transform : null;
		PosRate = TmpPosRate;

		if (UT_Text != null)
		{
			bool HasText = !string.IsNullOrEmpty(strText);
			UT_Text.gameObject.SetActive(HasText);
			if (HasText)
			{
				UT_Text.Text = strText;
			}
		}

		OnShow = true;
		this.gameObject.SetActive(true);
		Renew();
	}

	public void Hide()
	{
		OnShow = false;
		Tf_Target = null;
		this.gameObject.SetActive(false);
	}

	void LateUpdate()
	{
		if (OnShow)
		{
			Renew();
		}
	}

	// Places the marks and stretches the line between the screen point and the target.
	private void Renew()
	{
		if (Tf_Target == null || !Tf_Target.gameObject.activeInHierarchy)
		{
			Hide();
			return;
		}

		float Z = transform.position.z;
		Vector3 StartPos = Supporter.GetScreePosByRate(PosRate.x, PosRate.y, Z);
		transform.position = StartPos;

		Camera TmpCamera = (Mng_Controller.instance != null) ? Mng_Controller.instance.CameraMain : null;
		if (TmpCamera == null)
		{
			SetLineActive(false);
			return;
		}

		Vector3 ViewPort = TmpCamera.WorldToViewportPoint(Tf_Target.position + AddPos);
		// Behind the camera there is nothing to point at.
		if (ViewPort.z <= 0f)
		{
			SetLineActive(false);
			return;
		}
		SetLineActive(true);

		Vector3 EndPos = Supporter.GetScreePosByRate(ViewPort.x, ViewPort.y, Z);
		if (Tf_End != null)
		{
			Tf_End.position = EndPos;
		}

		if (Tf_Line != null)
		{
			Vector3 Dir = EndPos - StartPos;
			Tf_Line.position = StartPos;
			Tf_Line.eulerAngles = new Vector3(0f, 0f, Mathf.Atan2(Dir.y, Dir.x) * Mathf.Rad2Deg);
			Vector3 TmpScale = Tf_Line.localScale;
			TmpScale.x = Dir.magnitude;
			Tf_Line.localScale = TmpScale;
		}
	}

	private void SetLineActive(bool State)
	{
		if (Tf_Line != null)
		{
			Tf_Line.gameObject.SetActive(State);
		}
		if (Tf_End != null)
		{
			Tf_End.gameObject.SetActive(State);
		}
	}
}
