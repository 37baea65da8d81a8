/*
 * Fills one box entry with its image, localized name and a one-element NewIcon type list. Selected
 * and UnSelected switch both the highlight and the background frame (0 selected, 1 not).
 */
using UnityEngine;

public class LIC_Box : MonoBehaviour
{
	public PackedSprite		PS_Image;
	public UnityText	UT_Name;
	public PackedSprite		PS_BG;
	public GameObject		PS_Selected;

	public NewIcon	newIcon;


	// Initialize
	public void Init(int BoxIndex, Rect ClipplingRect)
	{
		if( RenderingEffect.instance != null )
		{
			RenderingEffect.instance.SetImageBox(PS_Image, BoxIndex);
		}

		UT_Name.Text = Localization.instance.Get(Mng_Text.CombineString(new string[]{"BoxName", BoxIndex.ToString()}));
		
		
		Supporter.SetAllChildTextToClipping(transform, ClipplingRect);

		// Only boxes 0 and 1 map to a NewIconType; any other index leaves the element at the
		// enum's default value.
		newIcon.NewIconTypes = new NewIconType[1];
		switch( BoxIndex )
		{
		case 0:
			newIcon.NewIconTypes[0] = NewIconType.Box0;
			break;
		case 1:
			newIcon.NewIconTypes[0] = NewIconType.Box1;
			break;
		}
	}

	public void UnSelected()
	{
		PS_Selected.SetActive(false);
		PS_BG.PlayAnim(1);
	}
	
	public void Selected()
	{
		PS_Selected.SetActive(true);
		PS_BG.PlayAnim(0);
	}
}
