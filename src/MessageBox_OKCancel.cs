/*
 * Two-button confirmation box. Init stores the OK callback, clears the cancel callback, and during
 * one tutorial step points an arrow at the yes button. SetCancelValues must be called after Init,
 * because Init resets those values. OK sends its message, clears the cancel callback and hides;
 * any hide that is not through OK runs HideListener, which sends the cancel message if one is set.
 */
using UnityEngine;

public class MessageBox_OKCancel : MessageBox_Parent
{
	public UIButton Btn_Yes;
	public UnityText UT_Title;
	public UnityText UT_Message;
	private GameObject OK_TargetGameObject;
	private SString OK_FunctionName;
	private SInt OK_Value;

	private GameObject Cancel_TargetGameObject;
	private SString Cancel_FunctionName;
	private SInt Cancel_Value;

	public void Init(string TmpTitle, string TmpMessage, GameObject TmpGO, string TmpFunctionName, int TmpValue)
	{
		InitPopupParent();
		AManager.instance.CreateBlock(transform, 0.9f);

		ResetOKValues();
		ResetCancelValues();

		if(!string.IsNullOrEmpty(TmpTitle))	UT_Title.Text = TmpTitle;
		else								UT_Title.Text = Localization.instance.Get("MessageBoxTitle_Notice");

		UT_Message.Text = TmpMessage;

		OK_TargetGameObject = TmpGO;
		OK_FunctionName.set(TmpFunctionName);
		// As in MessageBox_OK, -1 means the callback is sent without an argument.
		OK_Value.set(TmpValue);

		if(Manager_Tutorial_Main.instance != null)
		{
			bool IsExistTutoArrow = false;

			// Only step 4 of the EquipWeaponPart tutorial gets the arrow.
			if(Manager_Tutorial_Main.instance.CheckTutorial(TutorialType.EquipWeaponPart, 4))
			{
				IsExistTutoArrow = true;
			}

			if(IsExistTutoArrow)
			{
				TutoArrowForTouch TmpArrow = Mng_MessageBox.instance.GetTutoArrowForTouch();
				if(TmpArrow != null)
				{
					ArrowData TmpData = new ArrowData(Btn_Yes.transform.position, 0, Btn_Yes, gameObject);
					TmpArrow.AddArrowData(TmpData);

					TmpArrow.Show();
					// The in-play tutorial dialogue is hidden while the arrow points at the yes
					// button.
					Manager_Tutorial_Main.instance.GetDialogueInPlay(false).Hide();
				}
			}
		}
	}

	public void SetCancelValues(GameObject TmpGO, string TmpFunctionName, int TmpValue)
	{
		Cancel_TargetGameObject = TmpGO;
		Cancel_FunctionName.set(TmpFunctionName);
		Cancel_Value.set(TmpValue);
	}

	private void ResetOKValues()
	{
		OK_TargetGameObject = null;
		OK_FunctionName.set(string.Empty);
		OK_Value.set(-1);
	}

	private void ResetCancelValues()
	{
		Cancel_TargetGameObject = null;
		Cancel_FunctionName.set(string.Empty);
		Cancel_Value.set(-1);
	}

	private void Click_BtnOK()
	{
		if(OK_TargetGameObject != null && !string.IsNullOrEmpty(OK_FunctionName.get()))
		{
			if(OK_Value.get() != -1)	OK_TargetGameObject.SendMessage(OK_FunctionName.get(), OK_Value.get());
			else						OK_TargetGameObject.SendMessage(OK_FunctionName.get());
		}

		Mng_Audios.instance.PlayOneShotAudioInMain(AudioEffectInMain.Click_BtnOn, true);
		// Clearing the cancel callback before Hide stops HideListener from firing it too, so only
		// the OK message is sent.
		ResetCancelValues();
		Hide();
	}

	protected override void HideListener()
	{
		if(Cancel_TargetGameObject != null && !string.IsNullOrEmpty(Cancel_FunctionName.get()))
		{
			if(Cancel_Value.get() != -1)	Cancel_TargetGameObject.SendMessage(Cancel_FunctionName.get(), Cancel_Value.get());
			else							Cancel_TargetGameObject.SendMessage(Cancel_FunctionName.get());
		}
	}
}
