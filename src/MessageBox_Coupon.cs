/*
 * Coupon entry popup. Start wires the input field so every edit reruns ValueChangeCheck, which
 * enables the modify button only for non-empty text. On OK, a blacklisted user gets a message and
 * the popup closes. Otherwise IsAvailable checks length and characters, and only a code that
 * passes is sent to the game server before the popup hides. A rejected code hides the box and
 * shows an error, and dismissing that error calls Active, which brings the box back.
 */
using UnityEngine;

public class MessageBox_Coupon : MessageBox_Parent
{
	public GameObject UI_MessageBox;
	public UIButton Btn_Modify;
	public UnityEngine.UI.InputField IF_Coupon;

	void Start()
	{
		InitPopupParent();
		GameObject TmpNewBlock = AManager.instance.CreateBlock(transform, 0.9f);
		if(TmpNewBlock != null)	TmpNewBlock.transform.parent = UI_MessageBox.transform;

		IF_Coupon.caretBlinkRate = 1.0f;
		IF_Coupon.caretWidth = 10;
		// The listener ignores the new string and reads IF_Coupon.text again.
		IF_Coupon.onValueChanged.AddListener((string tmpStr) => {ValueChangeCheck();});
		IF_Coupon.text = string.Empty;
		// Run once directly so the button matches the empty field from the start.
		ValueChangeCheck();
	}

	public void ValueChangeCheck()
	{
		bool Available = true;

		string TmpStr = IF_Coupon.text;
		if(string.IsNullOrEmpty(TmpStr))	Available = false;

		if(Available)	Btn_Modify.SetControlState(UIButton.CONTROL_STATE.NORMAL);
		else			Btn_Modify.SetControlState(UIButton.CONTROL_STATE.DISABLED);
	}

	private void Click_BtnOK()
	{
		// Any value above zero counts as blacklisted.
		if(GameData.game.IsBlackList.get() > 0)
		{
			Mng_MessageBox.instance.OK(Localization.instance.Get("ExBlackList"));
			HideWithAudio();
		}
		else
		{
			if(IsAvailable())
			{
				IF_Coupon.readOnly = true;
				UI_MessageBox.SetActive(false);

				GameServerManager.Instance.CheckCoupon(IF_Coupon.text);

				HideWithAudio();
			}
		}
	}

	private bool IsAvailable()
	{
		bool Available = true;

		string TmpStr = IF_Coupon.text;
		string ErrMsg = string.Empty;

		if(string.IsNullOrEmpty(TmpStr))
		{
			Available = false;
		}
		else
		{
			// The limit is exclusive: 29 characters pass, while 30 are rejected with a message
			// naming 30.
			if(TmpStr.Length >= 30)
			{
				ErrMsg = string.Format(Localization.instance.Get("MsgCanNotUseMaxLength"), 30.ToString());
				Available = false;
			}
			else
			{
				// Any one of these symbols, including a space, rejects the whole code, and the
				// first match stops the scan.
				string[] LetterArray = {"~", "!", "@", "#", "$", "%", "^", "&", "*", "(", ")", "-", "+", "=", "`", " ", "{", "}", "[", "]", "\\", "|", "<", ">", "?", ",", ".", "/", ";", ":", "'", "\""};
				for(int i=0; i<LetterArray.Length; ++i)
				{
					if(TmpStr.Contains(LetterArray[i]))
					{
						ErrMsg = Localization.instance.Get("MsgCanNotUseEtcLetter");
						Available = false;
						break;
					}
				}
			}
		}

		// Empty text fails without a message, so nothing is shown and the box stays open.
		if(!string.IsNullOrEmpty(ErrMsg))
		{
			UI_MessageBox.SetActive(false);
			Mng_MessageBox.instance.BlockEscape = 0;
			// When the error is dismissed, Active is called on this object, which rechecks the
			// button and shows the box again.
			Mng_MessageBox.instance.OK(ErrMsg, gameObject, "Active");
		}

		return Available;
	}

	void Active()
	{
		ValueChangeCheck();
		UI_MessageBox.SetActive(true);
	}

	protected override void HideListener()
	{
	}
}
