/*
 * Shows the achievement list and lets the player claim rewards. A one-time `Init` builds a list
 * item per achievement and selects the first. Each show runs `SLCP.Init` and `RenewAll`, which
 * refreshes every item and the totals. An achievement's stored value drives the view: -1 means the
 * reward can be claimed, -2 means it was claimed and counts as complete, and anything else leaves
 * the button disabled. `GetReward` grants the gift and stores -2, and `CompleteGetReward`
 * refreshes the view. The `ShowFirstSlot` flag makes the next refresh scroll to a claimable
 * achievement, or to the first one if none.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Popup_Achievement : Popup_Parent
{
	#region Public Properties

	public	ScrollListCollider_Parent	SLCP;
	public	GameObject					UI_GameCenter;

	public	PackedSprite				PS_OSAchievement;

	public	PackedSprite				PS_Achievement;
	public	UnityText					UT_Goal;
	public	PackedSprite				PS_Reward;
	public	UnityText					UT_Reward;
	public	UIButton					Btn_GetReward;

	public	UIScrollList				scrollList_Right;
	public	LIC_AchievementText			Prefab_LIC_AchievementText;

	public	UnityText					UT_TotalCount;
	public	UnityText					UT_TotalRate;
	public	UIProgressBar				Prg_RateTotal;

	/// <summary>
	/// Holds an `AchievementType` value as an int, not a position in the scroll list.
	/// </summary>
	SInt								SelectedAchievementIndex;
	/// <summary>
	/// When true, the next `RenewAll` scrolls to the first claimable achievement and then clears
	/// the flag.
	/// </summary>
	public	bool						ShowFirstSlot				= false;
	#endregion

	#region Private Properties
	
	private	int						CountOfSlot		= 0;
	private	int						CountOfLIC		= 0;
	private	bool					OnInited		= false;

	private	int						LastSelectedIndexLeft				= 0;
	private	int						LastSelectedIndexRight				= 0;

	public	List<AchievementInfo>	listAchievementInfos		= new List<AchievementInfo>();
	public	List<LIC_AchievementText>	listLIC_AchievementText		= new List<LIC_AchievementText>();
	#endregion

	#region User Functions	

	protected override void ShowListener()
	{
		SLCP.Init();
		RenewAll();
	}
	protected override void HideListener()
	{
	}


	/// <summary>
	/// Runs only once per instance. The platform icon animation is 0 for Google and 1 for Apple,
	/// stays 0 on other markets, and plays only if that animation exists.
	/// </summary>
	private void Init()
	{
		if(OnInited)	return;
		OnInited	= true;

		if(PS_OSAchievement != null)
		{
			int index	= 0;
			switch(AManager.instance.marketType)
			{
			case MarketType.Google :
				index	= 0;
				break;
			case MarketType.Apple :
				index	= 1;
				break;
			}
			if((index >= 0) && (index < PS_OSAchievement.animations.Length))
			{
				PS_OSAchievement.PlayAnim(index);
			}
		}

		listAchievementInfos	= Manager_Achievement.GetListAchievementInfos();

		listLIC_AchievementText.Clear();
		scrollList_Right.ClearList(true);
		scrollList_Right.positionItemsImmediately	= true;

		Rect TmpClippleRect			= Supporter.GetClipplingRect(scrollList_Right);
			
		// The prefab is activated while cloning so the clones start active, then deactivated again
		// so the template itself stays hidden.
		Prefab_LIC_AchievementText.gameObject.SetActive(true);
		for(int i = 0; i < listAchievementInfos.Count; i++)
		{
			LIC_AchievementText TmpLIC	= Instantiate(Prefab_LIC_AchievementText);
			TmpLIC.Init(TmpClippleRect);
			listLIC_AchievementText.Add(TmpLIC);

			UIListItemContainer TmpUILIC	= TmpLIC.GetComponent<UIListItemContainer>();
			if(TmpUILIC != null)
			{
				TmpUILIC.MakeChild(TmpLIC.gameObject);
				scrollList_Right.AddItem(TmpUILIC);
			}
		}
		Prefab_LIC_AchievementText.gameObject.SetActive(false);

		scrollList_Right.UpdateCamera();

		if(listAchievementInfos.Count > 0)
		{
			// Selects the first achievement's type by default.
			RenewSelectedAchievement((int)listAchievementInfos[0].achievementType);
		}

		// Makes the first `RenewAll` after building the list scroll to a claimable achievement.
		ShowFirstSlot	= true;
	}
	
	private void RenewAll()
	{
		if(UI_GameCenter != null)
		{
			// The platform achievements button is hidden on the OneStore market.
			if(AManager.instance.marketType != MarketType.OneStore)
			{
				UI_GameCenter.SetActive(true);
			}
			else
			{
				UI_GameCenter.SetActive(false);
			}
		}
		Manager_BackGround.instance.ShowBackGroundWithLight(PS_Achievement.transform.position, 1.0f, BackGroundLayer.Main);

		Init();

		RenewTotalAchievement();
		if(ShowFirstSlot)
		{
			ShowFirstSlot		= false;
			int tmpDataIndex	= GameData.achievement.IsThereAchievementForReward(listAchievementInfos);
			// A negative result means no reward is claimable, so the scroll goes to the first
			// item.
			if(tmpDataIndex < 0)
			{
				tmpDataIndex	= 0;
			}
			StartCoroutine(GoToTargetInCoroutine(tmpDataIndex));
		}
	}
	
	/// <summary>
	/// Refreshes each item with its stored value and counts entries at -2 or below as complete. For
	/// example, 3 of 10 gives a bar value of 0.3, "30%" and "3/10". Entries beyond the built item
	/// count are skipped.
	/// </summary>
	private void RenewTotalAchievement()
	{
		int tmpTotalCompleteCount	= 0;
		for(int i = 0; i < listAchievementInfos.Count; i++)
		{
			if(i < listLIC_AchievementText.Count)
			{
				int tmpValue	= GameData.achievement.GetVariable(listAchievementInfos[i].achievementType).Get();
				listLIC_AchievementText[i].Renew(listAchievementInfos[i], tmpValue);
				if(tmpValue <= -2)
				{
					tmpTotalCompleteCount++;
				}
			}
		}

		float tmpTotalRate	= (float)tmpTotalCompleteCount / (float)listAchievementInfos.Count;
		
		Prg_RateTotal.Value	= tmpTotalRate;
		UT_TotalRate.Text	= Mng_Text.CombineString((tmpTotalRate * 100f).ToString("N0"), "%");
		
		UT_TotalCount.Text	= Mng_Text.CombineString(tmpTotalCompleteCount.ToString("N0"), "/", listAchievementInfos.Count.ToString("N0"));
	}

	/// <summary>
	/// Converts an achievement index into the item's position in the list. An index with no
	/// matching item does nothing.
	/// </summary>
	public void GoToTarget(int AchievementIndex)
	{
		if(listLIC_AchievementText.Count <= 0)	return;

		for(int i = 0; i < listLIC_AchievementText.Count; i++)
		{
			if(AchievementIndex == listLIC_AchievementText[i].achievementIndex.Get())
			{
				StartCoroutine(GoToTargetInCoroutine(i));
				break;
			}
		}
	}
	/// <summary>
	/// Waits in fixed-update steps until the list is active in the hierarchy, since scrolling a
	/// hidden list would not take effect, then scrolls over 0.5 seconds.
	/// </summary>
	IEnumerator GoToTargetInCoroutine(int scrollIndex)
	{
		while(true)
		{
			yield return new WaitForFixedUpdate();
			if(scrollList_Right.gameObject.activeInHierarchy)
			{
				break;
			}
		}
		
		scrollList_Right.ScrollToItem(scrollIndex, 0.5f);
	}

	
	public void RenewSelectedAchievement(int AchievementIndex)
	{
		if(listLIC_AchievementText.Count <= 0)	return;

		SelectedAchievementIndex.Set(AchievementIndex);
		RenewSelected();
		RenewScrollListRight();
	}
	void RenewSelected()
	{
		AchievementInfo tmpAchievementInfo		= Manager_Achievement.GetAchievementInfo((AchievementType)SelectedAchievementIndex.Get());

		int NextIndex	= tmpAchievementInfo.GetAnimIndexAchievementCategory();
		if(NextIndex >= 0 && NextIndex < PS_Achievement.animations.Length)
			PS_Achievement.PlayAnim(NextIndex);

		string TmpString	= Mng_Text.GetAchievementGoal(tmpAchievementInfo.achievementType, tmpAchievementInfo.MaxValue.Get());
		UT_Goal.Text	= TmpString;

		if(PS_Reward != null)
		{
			int NextIndex2	= tmpAchievementInfo.giftType.Get();
			if(NextIndex2 >= 0 && NextIndex2 < PS_Reward.animations.Length)
			{
				PS_Reward.gameObject.SetActive(true);
				PS_Reward.PlayAnim(NextIndex2);
			}

		}
		
		UT_Reward.Text	= tmpAchievementInfo.giftValue.Get().ToString("N0");

		int Value	= GameData.achievement.GetVariable(tmpAchievementInfo.achievementType).Get();
		// -2 hides the button; -1 enables it; any other value shows it disabled.
		if(Value != -2)
		{
			Btn_GetReward.gameObject.SetActive(true);
			if(Value == -1)
			{
				Btn_GetReward.SetControlState(UIButton.CONTROL_STATE.NORMAL);
			}
			else
			{
				Btn_GetReward.SetControlState(UIButton.CONTROL_STATE.DISABLED);
			}
		}
		else
		{
			Btn_GetReward.gameObject.SetActive(false);
		}
	}

	void RenewScrollListRight()
	{
		for (int i = 0; i < listLIC_AchievementText.Count; i++)
		{
			if (SelectedAchievementIndex.Get() != listLIC_AchievementText[i].achievementIndex.Get())
			{
				listLIC_AchievementText[i].UnSelected();
			}
			else
			{
				listLIC_AchievementText[i].Selected();
			}
		}
	}

	/// <summary>
	/// Grants the gift only when the stored value is -1, then marks it -2 and saves so it cannot be
	/// claimed twice. The view is refreshed by `CompleteGetReward`, not here.
	/// </summary>
	public void GetReward()
	{
		int TmpSelectedAchievementIndex	= SelectedAchievementIndex.Get();

		CSInt tmpCSInt		= GameData.achievement.GetVariable((AchievementType)TmpSelectedAchievementIndex);
		if(tmpCSInt != null)
		{
			if(tmpCSInt.Get() == -1)
			{
				AchievementInfo tmpAchievementInfo		= Manager_Achievement.GetAchievementInfo((AchievementType)TmpSelectedAchievementIndex);
				
				GameData.GetReward((GiftType)tmpAchievementInfo.giftType.Get(), tmpAchievementInfo.giftValue.Get(), true);

				tmpCSInt.Set(-2);
				GameData.SaveGameData();
			}
		}
	}

	public void CompleteGetReward()
	{
		RenewSelectedAchievement(SelectedAchievementIndex.Get());
		
		// If another reward is still claimable, the following `RenewAll` scrolls to it; otherwise
		// the New marker for achievements is cleared.
		int tmpDataIndex	= GameData.achievement.IsThereAchievementForReward(listAchievementInfos);
		if(tmpDataIndex >= 0)
		{
			ShowFirstSlot	= true;
		}
		else
		{
			Manager_NewIcon.HideNew(NewIconType.Achievement);
		}
		RenewAll();
	}

	void Click_BtnShowAchievementsUI()
	{
		if(Manager_GameCenter.Instance != null)
		{
			Manager_GameCenter.Instance.ShowAchievementsUI();
		}
	}

	void ClosePopup()
	{
		// Closes through the manager, which unwinds whichever popup is on top of its stack.
		Mng_PopupInLobby.instance.HidePopup();
	}
	#endregion
}
