/*
 * Shows a rank change. Init prepares the popup, creates a block through AManager and moves it
 * under UI_MessageBox, picks the title from IsUp, and writes the three given strings unchanged.
 * The OK click only hides the popup with audio.
 */
using UnityEngine;

public class MessageBox_ChangedRank : MessageBox_Parent
{
	public GameObject UI_MessageBox;
	public UnityText UT_Title;
	public PackedSprite PS_Arrow;
	public UnityText UT_Interval;
	public UnityText UT_RankBefore;
	public UnityText UT_RankNow;

	public void Init(bool IsUp, string Interval, string RankBefore, string RankNow)
	{
		InitPopupParent();

		GameObject TmpNewBlock = AManager.instance.CreateBlock(transform, 0.9f);
		// CreateBlock may return null, so the block is moved only when it exists.
		if(TmpNewBlock != null)	TmpNewBlock.transform.parent = UI_MessageBox.transform;

		if(IsUp)	UT_Title.Text = Localization.instance.Get("Title_RankUp");
		else		UT_Title.Text = Localization.instance.Get("Title_RankDown");

		UT_Interval.Text = Interval;
		UT_RankBefore.Text = RankBefore;
		UT_RankNow.Text = RankNow;
	}

	private void Click_BtnOK()
	{
		HideWithAudio();
	}

	protected override void HideListener()
	{
	}
}
