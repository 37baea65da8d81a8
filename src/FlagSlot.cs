/*
 * Shows one selectable flag entry. Renew stores the name and shows the flag sprite only for a
 * non-empty name, Hide clears the name, and a click passes the stored name to the lobby flag
 * popup.
 */
using UnityEngine;

public class FlagSlot : MonoBehaviour
{
	public PackedSprite	PS_Flag;

	public string FlagName;

	public void Renew(string TmpFlagName)
	{
		FlagName = TmpFlagName;
		
		gameObject.SetActive(true);
		if( string.IsNullOrEmpty(TmpFlagName) == false )
		{
			PS_Flag.gameObject.SetActive(true);
			RenderingEffect.instance.SetFlag(PS_Flag, FlagName);
		}
		else
		{
			PS_Flag.gameObject.SetActive(false);
		}
	}

	public void Hide()
	{
		FlagName = string.Empty;
		gameObject.SetActive(false);
	}

	void Click_Btn()
	{
		Mng_Audios.instance.PlayOneShotAudioInMain(AudioEffectInMain.Click_BtnOn, true);
		Mng_PopupInLobby.instance.popupFlags.Select(FlagName);
	}
}
