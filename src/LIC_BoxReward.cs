/*
 * Shows one reward that a box can give and, while the player holds it, a tooltip dialogue. Init
 * builds a private BoxReward from the argument, has RenderingEffect draw it and hooks DragDelegate
 * to the sensor button. DragDelegate then opens a Dialogue_Box on press or drag and hides it on
 * release or tap.
 */
using UnityEngine;

public class LIC_BoxReward : MonoBehaviour
{
	public UnityText	UT_Name;
	public UnityText	UT_Value;
	public PackedSprite		PS_Class;
	public PackedSprite	PS_ImageDefault;
	public PackedSprite	PS_ImageForLoad;



	public Transform	Tf_DialogueSpawn;

	public UIButton 	Btn_Sensor;
	private	BoxReward	TmpBoxReward;

	Dialogue_Box	dialogue;

	public void Init(BoxReward boxReward, Rect ClipplingRect)
	{
		TmpBoxReward = new BoxReward(boxReward);
		
		if( RenderingEffect.instance != null )
		{
			RenderingEffect.instance.SetBoxReward(PS_ImageDefault, PS_ImageForLoad, UT_Name, UT_Value, PS_Class, TmpBoxReward);
		}
		
		Supporter.SetAllChildTextToClipping(transform, ClipplingRect);
		Btn_Sensor.AddInputDelegate(DragDelegate);
	}
	
	private void DragDelegate( ref POINTER_INFO ptr )
	{
		// Any touch on an entry turns off the purchase-box popup's auto scroll.
		if( Mng_PopupInLobby.instance != null )
		{
			Mng_PopupInLobby.instance.popupPurchaseBox.OnAutoScroll = false;
		}
		
		
		
		// Events not listed below leave this false, which hides the dialogue just as release and
		// tap do.
		bool TmpIsShowingInfo = false;
		
		if( ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS )
		{
			TmpIsShowingInfo = true;
		}
		else if( ptr.evt == POINTER_INFO.INPUT_EVENT.NO_CHANGE
			    || ptr.evt == POINTER_INFO.INPUT_EVENT.DRAG )
		{
			TmpIsShowingInfo = true;
		}
		else if( ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE_OFF
			    || ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE
			    || ptr.evt == POINTER_INFO.INPUT_EVENT.TAP )
		{
			TmpIsShowingInfo = false;
		}
		
		
		
		if( TmpIsShowingInfo )
		{
			// A new dialogue is built only while the field compares as null, so a held touch
			// creates one dialogue rather than one per event. Reward types other than runes and
			// items leave Title empty and show nothing.
			if( dialogue == null )
			{
				string	Title		= string.Empty;
				string	Contents	= string.Empty;

				switch( TmpBoxReward.boxRewardType )
				{
				case BoxRewardType.Runes:
				{
					Rune	r	= new Rune(TmpBoxReward.Type.get(), TmpBoxReward.Class.get(), 0);

					Title	= Mng_Text.GetRuneAbilityName(r.Type.get());
					Contents= Mng_Text.GetRuneFullAbilityValue(r);
					break;
				}
				case BoxRewardType.Item:
				{
					Title	= Localization.instance.Get(Mng_Text.CombineString(new string[]{"ConsumableItemName", TmpBoxReward.Type.get().ToString()}));
					Contents= Localization.instance.Get(Mng_Text.CombineString(new string[]{"ConsumableItemEx", TmpBoxReward.Type.get().ToString()}));
					break;
				}
				}

				if( !string.IsNullOrEmpty(Title)
				    && !string.IsNullOrEmpty(Contents) )
				{
					// The prefab is switched on just for Instantiate so the clone starts active,
					// then switched off again. The clone is then parented to the main canvas.
					Manager_PrefabsInMain.instance.Prefab_Dialogue_Box.gameObject.SetActive(true);
					dialogue = (Dialogue_Box)Instantiate(Manager_PrefabsInMain.instance.Prefab_Dialogue_Box, Tf_DialogueSpawn.position, Quaternion.identity);
					if( dialogue != null )
					{
						dialogue.Init(Title,
						              Contents,
						              Tf_DialogueSpawn.gameObject);
						dialogue.transform.parent = Mng_MainUI.instance.GO_Canvas0.transform;
					}
					Manager_PrefabsInMain.instance.Prefab_Dialogue_Box.gameObject.SetActive(false);
				}
			}
		}
		else
		{
			if( dialogue != null )
			{
				dialogue.Hide();
			}
		}
	}
}
