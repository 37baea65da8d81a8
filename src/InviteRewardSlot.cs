/*
 * Draws one invite-reward tier from an InviteRewardSet and the player's invite count. A completed
 * tier shows a stamp, background frame 1 and grey goal text; an open tier shows the gift.
 */
using UnityEngine;

public class InviteRewardSlot : MonoBehaviour
{
	public PackedSprite[]	PS_BG;
	public UnityText	UT_GoalCount;
	public PackedSprite		PS_Gift;
	public UnityText	UT_RewardValue;

	public GameObject		PS_Stamp;

	public void Renew(InviteRewardSet IRS, uint InviteCount)
	{
		// A tier is complete only when its goal is above zero and InviteCount reaches it, e.g.
		// goal 5 with 5 invites. A zero goal shows the "all" text and is never complete.
		bool IsComplete = false;
		
		if( IRS.Goal.get() > 0 )
		{
			UT_GoalCount.Text = string.Format (
				Localization.instance.Get("GoalSuccessInvite"),
				IRS.Goal.get().ToString()
				);
			
			if( InviteCount >= IRS.Goal.get() )
			{
				IsComplete = true;
			}
		}
		else
		{
			UT_GoalCount.Text = Localization.instance.Get("GoalSuccessInviteAll");
		}
		




		if( IsComplete )
		{
			PS_Gift.gameObject.SetActive(false);
			PS_Stamp.SetActive(true);
			
			// 완료
			for( int i=0 ; i<PS_BG.Length ; i++ )
			{
				PS_BG[i].PlayAnim(1);
			}
			UT_GoalCount.Color = Supporter.GetColorFromInteger(70, 70, 70, 255);
		}
		else
		{
			PS_Gift.gameObject.SetActive(true);
			
			// giftType selects the gift animation only when it is a valid animation index. The
			// value is shown with thousands separators, e.g. +1,500.
			int TmpGift = IRS.giftType.get();
			if( TmpGift >= 0 && TmpGift < PS_Gift.animations.Length )
			{
				PS_Gift.gameObject.SetActive(true);
				PS_Gift.PlayAnim(TmpGift);
				
				UT_RewardValue.Text = Mng_Text.CombineString(new string[]{"+", IRS.giftValue.get().ToString("N0")});
			}
			else
			{
				PS_Gift.gameObject.SetActive(false);
			}



			PS_Stamp.SetActive(false);
			
			for( int i=0 ; i<PS_BG.Length ; i++ )
			{
				PS_BG[i].PlayAnim(0);
			}
			UT_GoalCount.Color = Color.white;
		}
	}
}
