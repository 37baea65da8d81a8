/*
 * GoToTargetUI reserves a UI index on Mng_Scenes and loads the main menu with a loading screen.
 * The OnSceneLoad flag makes any later call do nothing.
 */
using UnityEngine;

public class HowToGetPowerShot
{
	public SpriteText Lbl_Title;
	public PackedSprite PS_Image;
}

public class MessageBox_HowToGetPower : MessageBox_Parent
{
	private bool OnSceneLoad = false;

	public void Show()
	{
	}

	private void Click_Btn0()
	{
	}

	private void Click_Btn1()
	{
	}

	private void GoToTargetUI(int UIIndex)
	{
		if(OnSceneLoad)	return;

		OnSceneLoad = true;
		Mng_Scenes.instance.ReserveUIIndex.set(UIIndex);
		Mng_Scenes.instance.LoadSceneWithLoading(SceneType.MainMenu);
	}

	protected override void HideListener()
	{
	}
}
