/*
 * Base for popup message boxes. Subclasses call InitPopupParent to register the box with
 * Mng_MessageBox and, if AutoPosition is set, to place it by depth. Hide runs the overridable
 * HideListener, removes the box from the manager's list and destroys it, so subclass cleanup runs
 * first.
 */
using UnityEngine;

public class MessageBox_Parent : MonoBehaviour {
	public bool IsPopup = false;
	public GameObject GO_Calling = null;
	public bool AutoPosition = true;

	protected void InitPopupParent(){
		Mng_MessageBox.instance.AddMessageBoxToList (this, IsPopup);
		
		if(AutoPosition){
			DoAutoPosition ();
		}
	}

	public void DoAutoPosition(){
		int TmpCount = 0;

		// The count includes this box. With three boxes open, TmpCount is 2 and z becomes -30, so
		// each further box moves z by another -15.
		var TipObjects = FindObjectsOfType(typeof(MessageBox_Parent)) as MessageBox_Parent[];
		
		if(TipObjects != null){
			TmpCount = TipObjects.Length - 1;
		}

		if (TmpCount < 0) {
			TmpCount = 0;
		}

		Vector3 TmpPosion = this.transform.position;
		TmpPosion.z = TmpCount * -15;
		this.transform.position = TmpPosion;
	}

	public void HideWithAudio(){
		Mng_Audios.instance.PlayOneShotAudioInMain (AudioEffectInMain.Click_BtnOff);
		this.Hide ();
	}

	public void HideQuitPopup(){
		HideListener ();

		Mng_Audios.instance.PlayOneShotAudioInMain (AudioEffectInMain.Click_BtnOff);
		Destroy (this.gameObject);
	}

	public void Hide(){
		HideListener ();

		Mng_MessageBox.instance.RemoveMessageBoxFromList (this.gameObject);
		Destroy (this.gameObject);
	}

	protected virtual void HideListener(){}
}
