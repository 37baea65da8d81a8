/*
 * Fills one character entry with its image and the name localized from "CharacterName" plus the
 * index, clipped to the list rect. Its toggles switch the background frame (0 owned, 1 not owned),
 * the selection highlight and the equipped marker.
 */
using UnityEngine;

public class LIC_Character : MonoBehaviour
{
	public PackedSprite		PS_Image;
	public UnityText	UT_Name;
	public PackedSprite	PS_BG;
	public GameObject		PS_Selected;
	public GameObject		PS_Equiped;

	// Initialize
	public void Init(int CharacterIndex, Rect ClipplingRect)
	{
		// Without a RenderingEffect instance the image is left unchanged, but the name is still
		// set.
		if( RenderingEffect.instance != null )
		{
			RenderingEffect.instance.SetImageCharacter(PS_Image, CharacterIndex);
		}
		
		UT_Name.Text = Localization.instance.Get(Mng_Text.CombineString(new string[]{"CharacterName", CharacterIndex.ToString()}));
		
		
		Supporter.SetAllChildTextToClipping(transform, ClipplingRect);
	}
	
	public void NotPurchased()
	{
		// 미보유시
		PS_BG.PlayAnim(1);
	}
	
	public void Purchased()
	{
		// 보유시
		PS_BG.PlayAnim(0);
	}
	
	public void UnSelected()
	{
		PS_Selected.SetActive(false);
	}
	
	public void Selected()
	{
		PS_Selected.SetActive(true);
	}
	
	public void Equiped()
	{
		PS_Equiped.SetActive(true);
	}
	
	public void UnEquiped()
	{
		PS_Equiped.SetActive(false);
	}
}
