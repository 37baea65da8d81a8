/*
 * Writes two strings into the label at SlotIndex in each of two label arrays. An array that is
 * null or shorter than the index is skipped.
 */
using UnityEngine;

public class ItemsInfos : MonoBehaviour
{
	public SpriteText[]	Lbl_Contents0;
	public SpriteText[]	Lbl_Contents1;


	public void RenewSlots(int SlotIndex, string strContent0, string strContent1)
	{
		if( Lbl_Contents0 != null && SlotIndex < Lbl_Contents0.Length )
		{
			Lbl_Contents0[SlotIndex].Text = strContent0;
		}

		if( Lbl_Contents1 != null && SlotIndex < Lbl_Contents1.Length )
		{
			Lbl_Contents1[SlotIndex].Text = strContent1;
		}
	}
}
