/*
 * Slides this panel between two anchor transforms with iTween and swaps which of two child UIs is
 * active. Show and Hide set IsShow first and start a 0.3-second ease-out-back move. They then run
 * a coroutine that switches the child UIs at once and, after the move time, snaps the panel to the
 * target. OnAnim blocks new toggles while that coroutine runs.
 */
using UnityEngine;
using System.Collections;

public class UI_PreviewLeaderboard : MonoBehaviour
{
	public Transform Tf_Show;
	public Transform Tf_Hide;

	public GameObject UI_Show;
	public GameObject UI_Hide;

	public bool IsShow = false;
	private bool OnAnim = false;

	public UIScrollList scrollList_Hide;
	public UIScrollList scrollList_Show;

	private void Click_BtnShowHide()
	{
		if (OnAnim) return;

		if (IsShow) Hide(false);
		else Show();
	}

	public void Show()
	{
		if (OnAnim || IsShow) return;

		IsShow = true;

		float TmpAnimTime = 0.3f;

		iTween.MoveTo(gameObject, iTween.Hash(	"position", Tf_Show.position, "time", TmpAnimTime, "easeType", iTween.EaseType.easeOutBack	));

		StartCoroutine(WaitAnimInCoroutine(false, TmpAnimTime, Tf_Show.position));
	}

	public void Hide(bool Immediately)
	{
		// Immediately skips the busy and already-hidden checks, and the coroutine then sets the
		// Tf_Hide position without waiting.
		if (!Immediately)
		{
			if (OnAnim || !IsShow) return;
		}

		IsShow = false;

		float TmpAnimTime = 0.3f;

		iTween.MoveTo(gameObject, iTween.Hash(	"position", Tf_Hide.position, "time", TmpAnimTime, "easeType", iTween.EaseType.easeOutBack	));

		StartCoroutine(WaitAnimInCoroutine(Immediately, TmpAnimTime, Tf_Hide.position));
	}

	IEnumerator WaitAnimInCoroutine(bool Immediately, float AnimTime, Vector3 TmpPos)
	{
		OnAnim = true;

		if (IsShow)	ShowUITotal();
		else		ShowUIHide();

		if (!Immediately)	yield return new WaitForSeconds(AnimTime);

		transform.position = TmpPos;

		OnAnim = false;
	}

	void ShowUIHide()
	{
		UI_Show.SetActive(false);
		UI_Hide.SetActive(true);
	}

	void ShowUITotal()
	{
		if (scrollList_Hide.gameObject.activeInHierarchy)
		{
			scrollList_Hide.ClearList(true);
		}
		
		UI_Show.SetActive(true);	
		UI_Hide.SetActive(false);
	}

	void Renew()
	{

	}
}
