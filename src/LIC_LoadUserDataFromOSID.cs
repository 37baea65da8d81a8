/*
 * Fills one saved-data row with the user ID, the level shown one-based and the save time as
 * 24-hour year-month-day hour:minute:second text, then clips its texts to the list rect.
 */
using UnityEngine;

public class LIC_LoadUserDataFromOSID : MonoBehaviour
{
	public UnityText	UT_UserID;
	public UnityText	UT_Level;
	public UnityText	UT_SavedTime;


	public void Renew(SavedDataFromOSID TmpSavedDataFromOSID, Rect ClipplingRect)
	{
		UT_UserID.Text = Mng_Text.CombineString(new string[]{"ID : ", TmpSavedDataFromOSID.userID});
		UT_Level.Text = Mng_Text.CombineString(new string[]{"LVL : ", (TmpSavedDataFromOSID.Level+1).ToString()});
		UT_SavedTime.Text = TmpSavedDataFromOSID.SavedTime.ToString("yyyy-MM-dd HH:mm:ss");
		
		Supporter.SetAllChildTextToClipping(transform, ClipplingRect);
	}
}
