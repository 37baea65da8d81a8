/*
 * Fills one armour entry from its index. Its toggles switch the background frame (0 owned, 1 not
 * owned) and the selection, equipped and locked markers.
 */
using UnityEngine;

public class LIC_Armor : MonoBehaviour
{
	public PackedSprite		PS_Image;
	public UnityText	UT_Name;
	public PackedSprite		PS_Class;
	public UnityText	UT_Class;

	public PackedSprite	PS_BG;
	public GameObject		PS_Selected;
	public GameObject		PS_Equiped;
	public GameObject	UI_Locked;

	// Initialize
	public void Init(int ArmorIndex, Rect ClipplingRect)
	{
		if( RenderingEffect.instance != null )
		{
			RenderingEffect.instance.SetImageArmor(PS_Image, ArmorIndex);


			// Two armour indices share each class level, e.g. index 5 gives class 2. Image and
			// class are skipped when RenderingEffect has no instance.
			int	TmpClassLevel = ArmorIndex/2;
			RenderingEffect.instance.SetClass(PS_Class, UT_Class, TmpClassLevel);
		}
		
		// The name key is "ArmorName" plus the index, e.g. "ArmorName5".
		UT_Name.Text = Localization.instance.Get(Mng_Text.CombineString(new string[]{"ArmorName", ArmorIndex.ToString()}));
		
		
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

	public void Lock()
	{
		UI_Locked.SetActive(true);
	}

	public void UnLock()
	{
		UI_Locked.SetActive(false);
	}
}
