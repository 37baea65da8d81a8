/*
 * Shows one of twelve tips and cycles through them with the left and right arrows, wrapping at
 * both ends. Each Renew destroys the previous tip instance, loads the tip prefab from the
 * "prefab_ui_tip" bundle under the key from Mng_Text.GetNameOfTip, and parents it under GO_Tip.
 * The same key is used to look up the localized tip text. Hiding the popup destroys the instance;
 * Init resets the index to the first tip.
 */
using UnityEngine;

public class Popup_Tip : Popup_Parent
{
	public UnityText UT_Tip;
	public GameObject GO_Tip;

	private GameObject TmpTip;
	/// <summary>
	/// Kept in 0 to 11 by the arrow handlers.
	/// </summary>
	private int TipIndex;



	protected override void ShowListener()
	{
		Renew();
	}

	protected override void HideListener()
	{
		DestroyTip();
	}

	public void Init()
	{
		TipIndex = 0;
	}

	private void Renew()
	{
		// Removes the previous instance first, so only one tip object sits under GO_Tip.
		DestroyTip();

		Manager_BackGround.instance.ShowBackGroundWithLight(Vector3.zero, 1f, BackGroundLayer.Main);

		string Key;
		Key = Mng_Text.GetNameOfTip(TipIndex);
		GameObject GO_Tmp = Manager_AssetBundle.instance.GetObject("prefab_ui_tip", Key, typeof(GameObject)) as GameObject;
		if (GO_Tmp != null)
		{
			TmpTip = Instantiate(GO_Tmp, GO_Tip.transform.position, Quaternion.identity);
			if (TmpTip != null)
			{
				TmpTip.SetActive(true);
				TmpTip.transform.parent = GO_Tip.transform;
				// Gives the instance the popup's layer.
				Supporter.CopyLayer(gameObject, TmpTip);
			}
		}

		if (Localization.instance != null)
		{
			UT_Tip.Text = Localization.instance.Get(Key);
		}
	}

	private void Click_BtnArrowLeft()
	{
		Mng_Audios.instance.PlayOneShotAudioInMain(AudioEffectInMain.Click_BtnOn, true);

		--TipIndex;
		if (TipIndex < 0)
		{
			// Stepping left from tip 0 wraps to tip 11; stepping right from 11 wraps back to 0.
			TipIndex = 11;
		}

		Renew();
	}

	private void Click_BtnArrowRight()
	{
		Mng_Audios.instance.PlayOneShotAudioInMain(AudioEffectInMain.Click_BtnOn, true);

		++TipIndex;
		if (TipIndex >= 12)
		{
			TipIndex = 0;
		}

		Renew();
	}


	private void DestroyTip()
	{
		if (TmpTip != null)
		{
			Destroy(TmpTip);
		}
	}
}
