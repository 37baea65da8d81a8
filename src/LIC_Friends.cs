/*
 * Shows one invited friend. RenewProfile stores the ID, loads the profile picture, sets a complete
 * or waiting label with its marker and clears the time text, which RenewTime fills later.
 */
using UnityEngine;

public class LIC_Friends : MonoBehaviour
{
	public PackedSprite		PS_Image;
	public UnityText		UT_Name;
	public UnityText		UT_Time;
	public GameObject		UI_Complete;

	public string	FBID;

	
	public void RenewProfile(string TmpFBID, bool IsComplete, Rect ClipplingRect)
	{
		FBID = TmpFBID;

		// PS_Image and UT_Time are optional; an unassigned one is skipped.
		if( PS_Image != null )
		{
			RenderingEffect.instance.SetUserImage(PS_Image, FBID, "-", 0, 32, true);
		}
		
		if( IsComplete )
		{
			UT_Name.Text = Localization.instance.Get("InviteComplete");
			UI_Complete.SetActive(true);
		}
		else
		{
			UT_Name.Text = Localization.instance.Get("InviteWait");
			UI_Complete.SetActive(false);
		}

		if( UT_Time != null )
		{
			UT_Time.Text = string.Empty;
		}
		
		Supporter.SetAllChildTextToClipping(transform, ClipplingRect);
	}

	public void RenewTime(string strTime)
	{
		if( UT_Time != null )
		{
			UT_Time.Text = strTime;
		}
	}
}
