/*
 * Shows a purchase confirmation with a title, a message and gold or cash prices. Init stores a
 * target object, a method name and a value. Click_BtnOK later uses them to call that method
 * through SendMessage before hiding, so Init must run before the button is pressed.
 */
using UnityEngine;

public class MessageBox_Purchase : MessageBox_Parent {
	public UIButton Btn_Yes;
	public UnityText UT_Title;
	public UnityText UT_Message;
	public UI_Price UI_Price_Gold;
	public UI_Price UI_Price_Cash;

	/// <summary>
	/// Callback state set by Init. A Value of -1 makes Click_BtnOK call the method with no
	/// argument.
	/// </summary>
	GameObject TargetGameObject = null;
	string FunctionName = string.Empty;
	int Value = -1;

	public void Init(string TmpTitle, string TmpMessage, int Gold, int Cash, GameObject TmpGO, string TmpFunctionName, int TmpValue){
		InitPopupParent ();
		AManager.instance.CreateBlock (this.transform, 0.90f);

		if (!string.IsNullOrEmpty (TmpTitle)) {
			UT_Title.Text = TmpTitle;
		} else {
			UT_Title.Text = Localization.instance.Get("MessageBoxTitle_Purchase");
		}

		if (!string.IsNullOrEmpty (TmpMessage)) {
			UT_Message.Text = TmpMessage;
		} else {
			UT_Message.Text = Localization.instance.Get("QPurchase");
		}

		// Each price label is shown only for a positive amount. For 0 gold and 1200 cash, only the
		// cash label shows, reading 1,200 under the current culture's N0 grouping.
		UI_Price_Gold.gameObject.SetActive (false);
		if (Gold > 0) {
			UI_Price_Gold.gameObject.SetActive (true);
			UI_Price_Gold.Text = Gold.ToString("N0");
		}

		UI_Price_Cash.gameObject.SetActive (false);
		if (Cash > 0) {
			UI_Price_Cash.gameObject.SetActive (true);
			UI_Price_Cash.Text = Cash.ToString("N0");
		}

		TargetGameObject = TmpGO;
		FunctionName = TmpFunctionName;
		Value = TmpValue;

		if (Manager_Tutorial_Main.instance != null) {
			bool ShowArrow = false;

			// At step 3 of any of these three tutorials, an arrow points at the Yes button and the
			// tutorial dialogue is hidden.
			if (Manager_Tutorial_Main.instance.CheckTutorial (TutorialType.UpgradeWeapon, 3)) {
				ShowArrow = true;
			} else if (Manager_Tutorial_Main.instance.CheckTutorial (TutorialType.PurchaseItems, 3)) {
				ShowArrow = true;
			} else if(Manager_Tutorial_Main.instance.CheckTutorial (TutorialType.UpgradeArmor, 3)) {
				ShowArrow = true;
			}

			if (ShowArrow) {
				// 튜토리얼 중이라면 화살표를 표시해준다.
				TutoArrowForTouch objTutoArrowForTouch = Mng_MessageBox.instance.GetTutoArrowForTouch();
				
				if (objTutoArrowForTouch != null) {
					ArrowData objArrowData = new ArrowData(Btn_Yes.transform.position, 0.0f, Btn_Yes, this.gameObject);
					
					objTutoArrowForTouch.AddArrowData(objArrowData);
					objTutoArrowForTouch.Show();
					
					// Hide Dialogue
					Manager_Tutorial_Main.instance.GetDialogueInPlay(false).Hide();
				}
			}
		}
	}

	void Click_BtnOK () {
		if (this.TargetGameObject != null && !string.IsNullOrEmpty(this.FunctionName)) {
			// -1 therefore can never be sent as an argument, because it selects the parameterless
			// call.
			if(this.Value != -1){
				this.TargetGameObject.SendMessage(this.FunctionName, this.Value);
            }
            else
            {
                this.TargetGameObject.SendMessage(this.FunctionName);
            }
		}

		Mng_Audios.instance.PlayOneShotAudioInMain (AudioEffectInMain.Click_BtnOn);
		this.Hide ();
	}
}
