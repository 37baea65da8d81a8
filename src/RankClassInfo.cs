/*
 * Shows one rank class entry in the radio display style and turns on its selection marker only
 * when it matches the current user's rank class.
 */
using UnityEngine;

public class RankClassInfo : MonoBehaviour
{
	public PackedSprite PS_RankClass;
	public UnityText UT_RankClass;
	public GameObject UI_Selected = null;
	
	public void Renew(int TmpRankClass)
	{
		if(RenderingEffect.instance != null)
		{
			RenderingEffect.instance.SetImageRankClass (PS_RankClass, UT_RankClass, TmpRankClass, (int)ENUM_RANK_CLASS_DISPLAY_TYPE.RANK_CLASS_DISPLAY_TYPE_RADIO);
		}
		
		if(UI_Selected != null)
		{
			UI_Selected.SetActive(false);
			if(GameData.user.RankClass.get() == TmpRankClass)
			{
				UI_Selected.SetActive(true);
			}
		}
	}
}
