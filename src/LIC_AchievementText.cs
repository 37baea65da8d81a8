/*
 * Renders one achievement row. Init prepares the progress bar, text clipping and percent colour.
 * Renew fills the icon, goal title, percent text and bar from an AchievementInfo and the current
 * value. The achievement type's index is stored in the button's name and in achievementIndex,
 * which the click handler passes to the achievement popup. Selected and UnSelected toggle the
 * highlight.
 */
using UnityEngine;

public class LIC_AchievementText : MonoBehaviour
{
	public PackedSprite	PS_Icon;

	public GameObject	Btn_BG;
	public PackedSprite[]	PS_BGs;
	public GameObject	PS_Selected;

	public UnityText	UT_Title;
	public UnityText	UT_Percent;
	public UIProgressBar	Prg_Value;
	public GameObject[]	GO_Clears;

	public SInt	achievementIndex;

	// Initialize
	public void Init(Rect ClippingRect)
	{
		Prg_Value.Start();
		
		Supporter.SetAllChildTextToClipping(transform, ClippingRect);

		UT_Percent.Color = Supporter.GetColorFromInteger(28, 98, 109, 255);
	}

	// Renew
	public void Renew(
		AchievementInfo	TmpAchievementState
		, int			CurValue
		)
	{
		// 보상을 다 받았으면.
		if( CurValue == -2 )
		{
			int i;
			for( i=0 ; i<GO_Clears.Length ; i++ )
			{
				GO_Clears[i].SetActive(true);
			}

			for( i=0 ; i<PS_BGs.Length ; i++ )
			{
				PS_BGs[i].PlayAnim(1);
			}

			
			Color TmpColor = Supporter.GetColorFromInteger(70, 70, 70, 255);
			
			UT_Title.Color = TmpColor;
			
			UT_Percent.Color = TmpColor;
		}
		else
		{
			int i;
			for( i=0 ; i<GO_Clears.Length ; i++ )
			{
				GO_Clears[i].SetActive(false);
			}

			for( i=0 ; i<PS_BGs.Length ; i++ )
			{
				PS_BGs[i].PlayAnim(0);
			}
			
			UT_Title.Color = Color.white;
			
			Color TmpColor = Supporter.GetColorFromInteger(28, 98, 109, 255);
			UT_Percent.Color = TmpColor;
		}
		
		
		int Index = (int)TmpAchievementState.achievementType;
		
		Btn_BG.name = Index.ToString();
		achievementIndex.set(Index);
		
		
		int AnimIndex = TmpAchievementState.GetAnimIndexAchievementCategory();
		if( AnimIndex >= 0 && AnimIndex < PS_Icon.animations.Length )
		{
			PS_Icon.PlayAnim(AnimIndex);
		}

		int MaxValue = TmpAchievementState.MaxValue.get();
		UT_Title.Text = Mng_Text.GetAchievementGoal(TmpAchievementState.achievementType, MaxValue);
		
		// Values above MaxValue or below zero, including the -2 marker, are clamped to MaxValue,
		// so such a row reads 100%.
		if( CurValue > MaxValue || CurValue < 0 )
		{
			CurValue = MaxValue;
		}
		
		// Example: CurValue 30 and MaxValue 120 give 0.25, shown as "25% (30/120)" and set as the
		// bar value.
		float	TmpProgressValue = (float)CurValue/(float)MaxValue;
		
		UT_Percent.Text = Mng_Text.CombineString(new string[]{
			(TmpProgressValue*100f).ToString("N0"),
			"% (",
			CurValue.ToString(),
			"/",
			MaxValue.ToString(),
			")"});

		
		
		Prg_Value.Value = TmpProgressValue;
	}

	public void Selected()
	{
		PS_Selected.SetActive(true);
	}

	public void UnSelected()
	{
		PS_Selected.SetActive(false);
	}

	void Click_BtnBG()
	{
		Mng_PopupInLobby.instance.popupAchievement.GoToTarget(achievementIndex.get());
	}
}
