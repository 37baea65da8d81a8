/*
 * Popup about required gear specs before a stage. Init fills the weapon and armor dialogues, then
 * picks a state: 0 when Mng_MainUI.instance exists, otherwise 1. That index drives every frame
 * animation and decides which of the three panels and texts appear. In state 0, IsBlockPlay
 * chooses between a suggestion and a must-upgrade message with a sound, and state 1 always shows a
 * tip. The play click starts the game through the ready-to-play popup at most once per Init.
 */
using UnityEngine;

public class MessageBox_DemandSpec : MessageBox_Parent
{
	public GameObject UI_CanPlay;
	public GameObject UI_CanNotPlay;
	public GameObject UI_Tip;
	
	public PackedSprite[] PS_Frames;
	public UnityText UT_Title;
	public UnityText UT_Explanation;

	public Dialogue_DemandSpec dialogueDemandSpec_Weapon;
	public Dialogue_DemandSpec dialogueDemandSpec_Armor;

	private bool OnStartGame = false;

	public void Init(UserPlayData playData)
	{
		InitPopupParent();
		AManager.instance.CreateBlock(transform, 0.9f);

		dialogueDemandSpec_Weapon.Init(0, Vector3.zero, true);
		dialogueDemandSpec_Armor.Init(1, Vector3.zero, true);

		int StateIndex = 0;

		if(Mng_MainUI.instance != null)	StateIndex = 0;
		else							StateIndex = 1;

		// PS_Frames may be unassigned, so a null array is skipped rather than iterated.
		if(PS_Frames != null)
		{
			for(int i=0; i<PS_Frames.Length; ++i)
			{
				PS_Frames[i].PlayAnim(StateIndex);
			}
		}

		string TmpTitle = string.Empty;
		string TmpEx = string.Empty;

		UI_CanPlay.SetActive(false);
		UI_CanNotPlay.SetActive(false);
		UI_Tip.SetActive(false);

		if(StateIndex == 0)
		{
			if(!IsBlockPlay())
			{
				UI_CanPlay.SetActive(true);

				TmpTitle = Localization.instance.Get("DemandSpecSuggest");
				TmpEx = Localization.instance.Get("DemandSpecSuggestEx");
			}
			else
			{
				UI_CanNotPlay.SetActive(true);

				TmpTitle = Localization.instance.Get("DemandSpecMust");
				TmpEx = Localization.instance.Get("DemandSpecMustEx");

				Mng_Audios.instance.PlayOneShotAudioInMain(AudioEffectInMain.CanNot, true);
			}
		}
		else
		{
			UI_Tip.SetActive(true);

			TmpTitle = Localization.instance.Get("DemandSpecSuggest");
			TmpEx = Localization.instance.Get("DemandSpecTip");
		}

		UT_Title.Text = TmpTitle;
		UT_Explanation.Text = TmpEx;

		// Reset here so a reused popup can start the game again.
		OnStartGame = false;
	}

	private void Click_BtnPlay()
	{
		if(IsBlockPlay())	return;
		if(OnStartGame)		return;

		// The flag is set before StartGame so repeated clicks are ignored.
		OnStartGame = true;
		Mng_PopupInLobby.instance.popupReadyToPlay.StartGame();
	}

	private bool IsBlockPlay()
	{
		bool BlockPlay = Mng_PopupInLobby.instance.popupStageInfo.IsBlockedStage(Mng_Scenes.instance.playData.EpisodeIndex.get(), Mng_Scenes.instance.playData.StageIndex.get());

		Debug.Log(BlockPlay + " : " + dialogueDemandSpec_Armor.NotEnough.get());

		// A blocked stage becomes playable when the weapon dialogue does not report NotEnough. An
		// unblocked stage becomes blocked when the weapon dialogue's IsBlockPlay is set.
		if(BlockPlay)
		{
			if(!dialogueDemandSpec_Weapon.NotEnough.get())	BlockPlay = false;
		}
		else
		{
			if(dialogueDemandSpec_Weapon.IsBlockPlay.get())	BlockPlay = true;
		}

		return BlockPlay;
	}
}
