/*
 * Popup with empty show and hide hooks, adding no behaviour of its own.
 */
using UnityEngine;

public class Popup_Cheat : Popup_Parent
{
	// Function ///////////////////////////////////////////////////////////////////
	protected override void ShowListener()
	{
	}
	
	protected override void HideListener()
	{
	}
}
