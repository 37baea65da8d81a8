/*
 * Fills one league stage card from its zero-based index, prize and entry fee. RenewBlockAlpha
 * changes only the alpha of the blocking overlay and keeps its colour.
 */
using UnityEngine;

public class LIC_LeagueStageMap : MonoBehaviour
{
	public GameObject	Btn_BG;
	public PackedSprite		PS_Block;
	public UnityText	UT_LeagueStageName;
	public PackedSprite		PS_BG;
	public PackedSprite		PS_LeaguePoint;
	public UI_Price		UI_Price_Prize;
	public UI_Price		UI_Price_EntryFee;
	public UI_Price		UI_Price_EquipmentClass;


	public void Renew(int LeagueStageIndex, int Prize, int EntryFree, int Distance)
	{
		if( UT_LeagueStageName != null )
		{
			// Index 2 with prize 1000 gives "3." + the Title_Prize text + " 1,000".
			UT_LeagueStageName.Text = Mng_Text.CombineString(new string[]{(LeagueStageIndex+1).ToString()
				, "."
				, Localization.instance.Get("Title_Prize")
				, " "
				, Prize.ToString("N0")
			});
		}

		if( Btn_BG != null )
		{
			Btn_BG.name = LeagueStageIndex.ToString();
		}

		if( PS_BG != null )
		{
			PS_BG.gameObject.SetActive(true);
			// The background texture name is "LeagueStage_" plus the index, e.g. "LeagueStage_2".
			Manager_Resources.instance.SetTexture(PS_BG, "texture_default", Mng_Text.CombineString(new string[]{"LeagueStage_", LeagueStageIndex.ToString()}));
		}

		// The equipment class is shown one-based, "x3" for index 2.
		UI_Price_EquipmentClass.Text = Mng_Text.CombineString(new string[] {
				"x",
				(LeagueStageIndex+1).ToString() });

		int AnimIndex = LeagueStageIndex;
		
		if( AnimIndex >= 0 && AnimIndex < PS_LeaguePoint.animations.Length )
		{
			PS_LeaguePoint.PlayAnim(AnimIndex);
		}
		
		UI_Price_Prize.Text = Prize.ToString("N0");
		UI_Price_EntryFee.Text = EntryFree.ToString("N0");
	}

	public void RenewBlockAlpha(float TmpAlpha)
	{
		Color	TmpColor = PS_Block.Color;
		TmpColor.a = TmpAlpha;
		PS_Block.Color = TmpColor;
	}
}
