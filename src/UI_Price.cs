/*
 * Lays out a price label next to an icon sprite. Setting Text writes the string and moves icon and
 * label according to alignmentType, while Color tints both. Because the layout reads the icon's
 * width and height, FixedUpdate runs it once more after the icon reports Started, and setting Text
 * again re-arms that pass.
 */
using UnityEngine;

public class UI_Price : MonoBehaviour
{
	public PackedSprite	PS_Icon;
	public UnityText	UT_Price;	public AlignmentType alignmentType;
	public float Interval = 0f;

	public string Text
	{
		get
		{
			if (UT_Price != null && UT_Price.unityText != null) return UT_Price.unityText.text;
			
			return string.Empty;
		}
		
		set
		{
			Renew(value, true);
		}
	}

	public Color Color
	{
		get
		{
			if (UT_Price != null && UT_Price.unityText != null) return UT_Price.Color;

			return Color.white;
		}
		
		set
		{
			if (PS_Icon != null) PS_Icon.Color = value;
			if (UT_Price != null) UT_Price.Color = value;
		}
	}

	private bool OnInit = false;

	void Renew(string strPrice, bool ReserveRenew)
	{
		if (ReserveRenew)	OnInit = false;

		if (UT_Price == null) return;
		if (UT_Price.unityText == null) return;

		if (PS_Icon == null) { UT_Price.Text = strPrice; return; }

		// The gap between icon and text defaults to a third of the icon height, and any nonzero
		// Interval overrides it.
		float TmpInterval = PS_Icon.height * 0.33f;
		if (Interval != 0)	TmpInterval = Interval;

		UT_Price.Text = strPrice;
		float TmpTextWidth = UT_Price.unityText.preferredWidth;
		// Measured text width is capped at the label's rect width, so a long price can't push the
		// icon further out than the rect.
		if (TmpTextWidth >= UT_Price.unityText.rectTransform.rect.width)
		{
			TmpTextWidth = UT_Price.unityText.rectTransform.rect.width;
		}
		
		float TmpWholeWidth = PS_Icon.width + TmpInterval + TmpTextWidth;

		switch (alignmentType)
		{
		// Centers icon, gap and text as one block on the local origin. With icon width 20, gap 6.6
		// and text 40, the total is 66.6, the icon x is -23.3 and the text x is 13.3.
		case AlignmentType.Center:
			Vector3 TmpLocalPos = PS_Icon.transform.localPosition;
			TmpLocalPos.x = TmpWholeWidth * -0.5f + PS_Icon.width * 0.5f;
			PS_Icon.transform.localPosition = TmpLocalPos;

			TmpLocalPos = UT_Price.transform.localPosition;
			TmpLocalPos.x = TmpWholeWidth * 0.5f - TmpTextWidth * 0.5f;
			UT_Price.transform.localPosition = TmpLocalPos;
			break;

		// Keeps the icon where it is and moves the text to half the icon width plus the gap to its
		// right.
		case AlignmentType.Left:
			TmpLocalPos = PS_Icon.transform.localPosition;
			TmpLocalPos.x = TmpLocalPos.x + PS_Icon.width * 0.5f + TmpInterval;
			TmpLocalPos.z = UT_Price.transform.localPosition.z;
			UT_Price.transform.localPosition = TmpLocalPos;
			break;

		// Keeps the text where it is and moves the icon left by the text width, the gap and half
		// its own width.
		case AlignmentType.Right:
			TmpLocalPos = UT_Price.transform.localPosition;
			TmpLocalPos.x = TmpLocalPos.x - TmpTextWidth - TmpInterval - PS_Icon.width * 0.5f;
			TmpLocalPos.z = PS_Icon.transform.localPosition.z;
			PS_Icon.transform.localPosition = TmpLocalPos;
			break;
		}
	}

	void FixedUpdate()
	{
		if (OnInit) return;
		
		if (PS_Icon == null)
		{
			OnInit = true;
			return;
		}

		if (PS_Icon.Started)
		{
			OnInit = true;

			if (UT_Price != null)
			{
				// Passing false keeps OnInit true, so this deferred pass happens only once.
				if (!string.IsNullOrEmpty(Text)) Renew(Text, false);
			}
		}
	}
}
