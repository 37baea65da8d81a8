/*
 * Marks one of three tier sprites with animation 1. Renew never resets the other tiers, so Init,
 * which sets all three back to 0, clears earlier marks. Any index other than 0 to 2 changes
 * nothing.
 */
using UnityEngine;

public class LeagueInfoSlot : MonoBehaviour
{
	public PackedSprite PS_Tier0;
	public PackedSprite PS_Tier1;
	public PackedSprite PS_Tier2;

	public void Init()
	{
		PS_Tier0.PlayAnim(0);
		PS_Tier1.PlayAnim(0);
		PS_Tier2.PlayAnim(0);
	}

	public void Renew(int TierIndex)
	{
		switch(TierIndex)
		{
		case 0:
			PS_Tier0.PlayAnim(1);
			break;
		case 1:
			PS_Tier1.PlayAnim(1);
			break;
		case 2:
			PS_Tier2.PlayAnim(1);
			break;
		}
	}
}
