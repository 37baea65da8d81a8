/*
 * Shows one weapon in a list. Init sets the image, class badge and localized name from the weapon
 * index. The other methods toggle the purchased background, selection highlight, equipped mark and
 * lock overlay independently of each other.
 */
using UnityEngine;

public class LIC_Weapon : MonoBehaviour
{
	public PackedSprite PS_Image;
	public UnityText UT_Name;
	public PackedSprite PS_Class;
	public UnityText UT_Class;
	public PackedSprite PS_BG;
    public GameObject PS_Selected;
	public GameObject PS_Equiped;
    public GameObject UI_Locked;
    
	public void Init(int WeaponIndex, Rect ClipplingRect)
	{
		// Without a RenderingEffect instance, the image and class are left unset, but the name and
		// clipping are still applied.
		if(RenderingEffect.instance != null)
		{
			RenderingEffect.instance.SetImageWeapon(PS_Image, WeaponIndex);

			// Integer division puts two weapons in each class, so weapons 4 and 5 both map to
			// class 2.
			int ClassIndex = WeaponIndex / 2;
			RenderingEffect.instance.SetClass(PS_Class, UT_Class, ClassIndex);			
		}

        UT_Name.Text = Localization.instance.Get(Mng_Text.CombineString(new string[] {"WeaponName", WeaponIndex.ToString()}));

        Supporter.SetAllChildTextToClipping(this.transform, ClipplingRect);
    }

    public void NotPurchased()
    {
        // Background animation 1 marks a weapon as not purchased, and 0 marks it as purchased.
        PS_BG.PlayAnim(1);
    }

    public void Purchased()
    {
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
