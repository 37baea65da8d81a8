/*
 * Single-button message box. Init sets the title, falling back to a notice title when it is empty,
 * sets the message, and stores an optional callback. When the box hides, HideListener sends
 * FunctionName to the target, passing Value unless it is -1.
 */
using UnityEngine;

public class MessageBox_OK : MessageBox_Parent
{
	public UnityText UT_Title;
	public UnityText UT_Message;
	public UIButton Btn_OK;
	private GameObject TargetGameObject;
	private SString FunctionName;
	private SInt Value;

	public void Init(string TmpTitle, string TmpMessage, GameObject TmpGO, string TmpFunctionName, int TmpValue)
	{
		InitPopupParent();
		AManager.instance.CreateBlock(transform, 0.9f);

		ResetValues();

		if(!string.IsNullOrEmpty(TmpTitle))	UT_Title.Text = TmpTitle;
		else								UT_Title.Text = Localization.instance.Get("MessageBoxTitle_Notice");

		UT_Message.Text = TmpMessage;

		TargetGameObject = TmpGO;
		FunctionName.set(TmpFunctionName);
		Value.set(TmpValue);
	}

	private void ResetValues()
	{
		TargetGameObject = null;
		FunctionName.set(string.Empty);
		// -1 marks no argument, so an actual -1 is never passed to the callback.
		Value.set(-1);
	}

	public void AddIgnore()
	{
		if(Btn_OK != null)	UIManager.instance.AddBtnIgnore(Btn_OK);
	}

	protected override void HideListener()
	{
		// Nothing is sent without both a target and a non-empty function name.
		if(TargetGameObject != null && !string.IsNullOrEmpty(FunctionName.get()))
		{
			if(Value.get() != -1)	TargetGameObject.SendMessage(FunctionName.get(), Value.get());
			else					TargetGameObject.SendMessage(FunctionName.get());
		}
	}
}
