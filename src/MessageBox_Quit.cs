/*
 * Quit confirmation that pauses the game by setting Time.timeScale to 0 in Init. HideListener
 * restores the saved scale, and confirming quits through AManager.
 */
using UnityEngine;

public class MessageBox_Quit : MessageBox_Parent {
	public UIButton Btn_YES;
	public UIButton Btn_NO;

	private float DefaultTimeScale;

	public void Init(){
		// Play Sound.
		Mng_Audios.instance.PlayOneShotAudioInMain (AudioEffectInMain.Click_BtnOn);

		DoAutoPosition ();

		AManager.instance.CreateBlock (this.transform, 0.9f);

		UIManager.instance.AddBtnIgnore (Btn_YES);
		UIManager.instance.AddBtnIgnore (Btn_NO);

		// Saved so that HideListener can restore it.
		this.DefaultTimeScale = Time.timeScale;
		Time.timeScale = 0;
	}

	void Click_BtnOK(){
		AManager.instance.Quit ();
	}

	protected override void HideListener(){
		Time.timeScale = DefaultTimeScale;
	}

}
