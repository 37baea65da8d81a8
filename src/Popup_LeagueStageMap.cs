/*
 * Shows the league stage picker: a horizontal scroll list of three stage items, weapon and armor
 * slots tied to the selected stage, and the ready button that fills play data. ShowListener builds
 * the list once through Init and redraws everything through RenewAll. Select and the slot handlers
 * change the SInt selection fields and then call RenewAll again. Slot type indices are stage index
 * * 2 + slot index, so stage 1 uses types 2 and 3. FixedUpdate rescales items while the list moves
 * and ticks the league point recharge countdown about once per second.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Popup_LeagueStageMap : Popup_Parent
{
	#region ScrollListCollider data
	public UnityText UT_LeaguePointWeekly;
	public UnityText UT_LeaguePoint;
	public ScrollListCollider_Parent SLCP;
	public UIScrollList scrollList;
	public LIC_LeagueStageMap Prefab_LIC_LeagueStageMap;
	#endregion

	public EquipSlotRankEpisode[] weaponSlots;
	public EquipSlotRankEpisode[] armorSlots;
	
	public UIButton Btn_Ready;
	
	/// <summary>
	/// Set by ReserveGoToTarget and used up by the next RenewAll, which then scrolls to a stage and
	/// selects it.
	/// </summary>
	private bool OnReserveGoToTarget = false;
	
	public bool OnReserverAudioClick = false;
	
	/// <summary>
	/// Index of the chosen stage item; it drives the slot type indices and the entry fee. RenewAll
	/// clamps the value it passes to Select to 0..2.
	/// </summary>
	public SInt SelectedIndex;
	/// <summary>
	/// Slot within the selected stage whose weapon is used, or -1 when no slot has an equipped
	/// weapon; Click_BtnReady refuses to start on -1.
	/// </summary>
	public SInt SelectedWeaponSlotIndex;
	public SInt SelectedArmorSlotIndex;
	
	public List<LIC_LeagueStageMap> listLIC = new List<LIC_LeagueStageMap>();

	/// <summary>
	/// True while points are below the first stage's entry fee; it makes FixedUpdate redraw the
	/// countdown.
	/// </summary>
	private bool OnTimer = false;
	private float DeltaTimeTimer = 0f;
	
	protected override void ShowListener()
	{
		SLCP.Init();
		
		// Coin type 1 is used while this popup is open; HideListener switches back to 0.
		Mng_MainUI.instance.ChangeCoinType(1);
		RenewAll();
		
		// In step 2 of the league tutorial, the ready button is pressed automatically.
		if (Manager_Tutorial_Main.instance.CheckTutorial(TutorialType.GoToLeague, 2))
		{
			Click_BtnReady();
		}
	}
	
	protected override void HideListener()
	{
		Mng_MainUI.instance.ChangeCoinType(0);
	}
	
	#region init
	private void Init()
	{
		// Items are built only once, and later shows reuse them. The prefab is active only long
		// enough to clone active copies.
		if (this.listLIC.Count <= 0)
		{
			this.Prefab_LIC_LeagueStageMap.gameObject.SetActive(true);
			this.scrollList.itemSpacing = -35f;
			this.scrollList.positionItemsImmediately = true;
			// Three items are made, one per league stage; Data holds the stage index that
			// Click_ScrollListItem reads back.
			for (int i = 0; i < 3; i++)
			{
				LIC_LeagueStageMap lic = GameObject.Instantiate(this.Prefab_LIC_LeagueStageMap, CVPlay.GetPositionOfPoolingObjects(), Quaternion.identity) as LIC_LeagueStageMap;
				if (lic != null)
				{
					UIListItemContainer uiItem = lic.GetComponent<UIListItemContainer>();
					if (uiItem != null)
					{
						uiItem.MakeChild(uiItem.gameObject);
						uiItem.Data = i;
						this.scrollList.AddItem(uiItem);
						this.listLIC.Add(lic);
					}
				}
			}
			this.scrollList.UpdateCamera();
			this.scrollList.repositionOnEnable = false;
			this.scrollList.Start();
			
			this.Prefab_LIC_LeagueStageMap.gameObject.SetActive(false);
			
			FixListScaleOrOpacity();
		}
	}
	#endregion
	
	public void ReserveGoToTarget()
	{
		this.OnReserveGoToTarget = true;
	}
	
	/// <summary>
	/// Redraws points, stage items and slots from saved data; when a target is reserved, it also
	/// scrolls and selects.
	/// </summary>
	private void RenewAll()
	{
		#region background
		Manager_BackGround.instance.ShowBackGroundWithLight(Vector3.zero, 1f, BackGroundLayer.Main);
		#endregion
		
		Init();
		
		RenewLeaguePoint();
		RenewLIC();
		
		#region weaponSlot and armorSlot
		int tmpLICIndex = this.SelectedIndex.Get();
		for (int i = 0; i < this.weaponSlots.Length; i++)
		{
			// Example: stage 2, slot 1 gives type 5. A slot counts as purchased when an equipped
			// index of 0 or more exists for that type.
			int tmpEpisodeStageTypeIndex = tmpLICIndex * 2 + i;
			
			this.weaponSlots[i].Init(tmpEpisodeStageTypeIndex, true);
			
			int equipedIndex = PlayerPrefData.GetWeaponIndex(tmpEpisodeStageTypeIndex);
			if (equipedIndex >= 0)
			{
				this.weaponSlots[i].Purchased();
			}
			else
			{
				this.weaponSlots[i].NotPurchased();
			}
			
			if (this.SelectedWeaponSlotIndex.Get() == i)
			{
				this.weaponSlots[i].Selected();
			}
			else
			{
				this.weaponSlots[i].UnSelected();
			}
		}
		for (int i = 0; i < this.armorSlots.Length; i++)
		{
			int tmpEpisodeStageTypeIndex = tmpLICIndex * 2 + i;
			
			this.armorSlots[i].Init(tmpEpisodeStageTypeIndex, false);
			
			int equipedIndex = PlayerPrefData.GetArmorIndex(tmpEpisodeStageTypeIndex);
			if (equipedIndex >= 0)
			{
				this.armorSlots[i].Purchased();
			}
			else
			{
				this.armorSlots[i].NotPurchased();
			}
			
			if (this.SelectedArmorSlotIndex.Get() == i)
			{
				this.armorSlots[i].Selected();
			}
			else
			{
				this.armorSlots[i].UnSelected();
			}
		}
		#endregion
		
		#region Scroll to target
		if (this.OnReserveGoToTarget == true)
		{
			// Cleared before Select, since Select calls RenewAll again; without this the two
			// methods would keep calling each other.
			this.OnReserveGoToTarget = false;
			
			// The highest available stage is clamped to the three items, 0 to 2; a negative value
			// falls back to 0.
			int tmpLeagueStageIndex = GameData.GetAvailableMaxLeagueStageIndex();
			if (tmpLeagueStageIndex < 0)
			{
				tmpLeagueStageIndex = 0;
			}
			else if (tmpLeagueStageIndex >= 3)
			{
				tmpLeagueStageIndex = 2;
			}
		
			// While the league tutorial runs, the first stage is forced, and an arrow and a
			// dialogue point at the ready button.
			if (Manager_Tutorial_Main.instance.StartTutorial(TutorialType.GoToLeague))
			{
				tmpLeagueStageIndex = 0;
				
				#region tuto arrow
				TutoArrowForTouch arrow = Mng_MessageBox.instance.GetTutoArrowForTouch();
				if (arrow != null)
				{
					ArrowData arrowData = new ArrowData(this.Btn_Ready.transform.position, 0f, this.Btn_Ready, this.Btn_Ready.gameObject);
					arrow.AddArrowData(arrowData);
					
					arrow.Show();
					
					DialogueInPlay dialogue = Manager_Tutorial_Main.instance.GetDialogueInPlay(false);
					dialogue.AddDialogue(new DialogueContent(DialogueCharacter.TeamLeader, Localization.instance.Get("Tuto_GoToLeague0"), new Vector2(0.3f, 0.175f), true, true));
					dialogue.Show();
				}
				#endregion
			}
			
			// A duration of 0 jumps at once, so item scales can be fixed right after.
			this.scrollList.ScrollToItem(tmpLeagueStageIndex, 0f);
			FixListScaleOrOpacity();
			
			Select(tmpLeagueStageIndex);
		}
		#endregion
	}
	
	/// <summary>
	/// Shows weekly points, then either the point balance or, when the balance is below the first
	/// stage's fee, the time until the next recharge.
	/// </summary>
	public void RenewLeaguePoint()
	{
		this.UT_LeaguePointWeekly.Text = GameData.user.LeaguePointWeekly.Get().ToString("N0");
		
		// Resetting here restarts FixedUpdate's one-second count after each redraw.
		this.DeltaTimeTimer = 0f;
		
		if (GameData.user.LeaguePoint.Get() < CVLeague.GetLeagueStageEntryFee(0))
		{
			// 리그 포인트 차징 시간 계산
			this.OnTimer = true;
			TimeSpan tmpTimeSpan = Supporter.GetRemainTime(GameData.user.LeaguePointChargingTime);
			if (tmpTimeSpan.TotalSeconds > 0)
			{
				string tmpText = string.Empty;
				// TimeSpan.Hours leaves out whole days. Example: 1h 05m 30s shows 01:05, and 4m
				// 09s shows 04:09.
				if (tmpTimeSpan.Hours > 0)
				{
					tmpText = Mng_Text.CombineString(new string[] { tmpTimeSpan.Hours.ToString("00"), ":", tmpTimeSpan.Minutes.ToString("00") });
				}
				else
				{
					tmpText = Mng_Text.CombineString(new string[] { tmpTimeSpan.Minutes.ToString("00"), ":", tmpTimeSpan.Seconds.ToString("00") });
				}
				this.UT_LeaguePoint.Text = tmpText;
			}
			else
			{
				// The recharge time has passed, so the charge amount is added and saved. The
				// redraw then shows the new balance or restarts the countdown.
				GameData.user.LeaguePoint.Add(CVLeague.GetLeaguePointCharging());
				GameData.SaveGameData();
				
				RenewLeaguePoint();
			}
		}
		else
		{
			this.UT_LeaguePoint.Text = GameData.user.LeaguePoint.Get().ToString("N0");
			this.OnTimer = false;
		}
	}
	
	private void RenewLIC()
	{
		Mng_PopupInLobby.instance.popupStageInfo.InitStageRecords();
		
		// Item i gets the prize, entry fee and distance for league stage i.
		for (int i = 0; i < this.listLIC.Count; i++)
		{
			int tmpStagePrize = CVLeague.GetLeagueStagePrize(i);
			int tmpStageEntryFee = CVLeague.GetLeagueStageEntryFee(i);
			int tmpStageDistance = CVLeague.GetLeagueStageDistance(i);
			
			this.listLIC[i].Renew(i, tmpStagePrize, tmpStageEntryFee, tmpStageDistance);
		}
	}
	
	/// <summary>
	/// Stores the stage and, for weapons and then armor, keeps the last of its two slots that has
	/// an equipped item, then redraws. Example: if types 2 and 3 of stage 1 are both equipped, slot
	/// 1 wins; if neither is, the index stays -1.
	/// </summary>
	public void Select(int TmpLeagueStageIndex)
	{
		this.SelectedIndex.Set(TmpLeagueStageIndex);
		
		int tmpLeagueStageTypeIndex = this.SelectedIndex.Get();
		
		#region slot weapon
		this.SelectedWeaponSlotIndex.Set(-1);
		for (int i = 0; i < 2; i++)
		{
			int tmpEpisodeStageTypeIndex = tmpLeagueStageTypeIndex * 2 + i;
			
			int equipedIndex = PlayerPrefData.GetWeaponIndex(tmpEpisodeStageTypeIndex);
			if (equipedIndex >= 0)
			{
				this.SelectedWeaponSlotIndex.Set(i);
			}
		}
		#endregion
		
		#region slot armor
		this.SelectedArmorSlotIndex.Set(-1);
		for (int i = 0; i < 2; i++)
		{
			int tmpEpisodeStageTypeIndex = tmpLeagueStageTypeIndex * 2 + i;
			
			int equipedIndex = PlayerPrefData.GetArmorIndex(tmpEpisodeStageTypeIndex);
			if (equipedIndex >= 0)
			{
				this.SelectedArmorSlotIndex.Set(i);
			}
		}
		#endregion
		
		RenewAll();
	}

	private void GoToTarget(int TmpLeagueStageIndex)
	{
		StartCoroutine(GoToTargetInCoroutine(TmpLeagueStageIndex));
	}
	
	/// <summary>
	/// Polls each fixed step until the list is active in the hierarchy. It then scrolls over 0.5 s
	/// and fixes scales one step later; an inactive list keeps the loop waiting.
	/// </summary>
	private IEnumerator GoToTargetInCoroutine(int TmpLeagueStageIndex)
	{
		while (true)
		{
			yield return new WaitForFixedUpdate();
			if (this.scrollList.gameObject.activeInHierarchy == true)
			{
				break;
			}
		}

		this.scrollList.ScrollToItem(TmpLeagueStageIndex, 0.5f);
		yield return new WaitForFixedUpdate();
		FixListScaleOrOpacity();
	}
	
	private void Click_ScrollListItem()
	{
		// The clicked control sits under its item container, so the parent holds the stage index
		// in Data.
		UIListItemContainer tmpUIListItemContainer = this.scrollList.LastClickedControl.transform.parent.GetComponent<UIListItemContainer>();
		try
		{
			// A Data value that is not an int makes the cast throw, and the empty catch drops the
			// click. Clicking the current stage does nothing.
			int index = (int)tmpUIListItemContainer.Data;
			if (this.SelectedIndex.Get() != index)
			{
				GoToTarget(index);
			}
		}
		catch
		{
		}
	}
	
	private void FixedUpdate()
	{
		// Scales follow the list only while it is being dragged or is auto-scrolling.
		if (this.scrollList.listMoved == true || this.scrollList.autoScrolling == true)
		{
			FixListScaleOrOpacity();
		}
		
		if (this.OnTimer == true)
		{
			DeltaTimeTimer += Time.deltaTime;
			// RenewLeaguePoint sets the counter back to 0, so the countdown redraws about once per
			// second.
			if (DeltaTimeTimer >= 1f)
			{
				RenewLeaguePoint();
			}
		}
	}

	/// <summary>
	/// Shrinks and dims items by their distance from the list centre. Only items within
	/// viewableArea.x are changed, and the rate uses 85% of that width. Example with width 100:
	/// distance 0 gives rate 1, scale 0.95 and alpha -0.1; distance 42.5 gives rate 0.5, scale
	/// about 0.81 and alpha 0.4; distance 85 or more gives scale 0.665 and alpha 0.9.
	/// </summary>
	private void FixListScaleOrOpacity()
	{
		float viewAreaX = this.scrollList.viewableArea.x;
		float viewAreaX_80 = this.scrollList.viewableArea.x * 0.85f;
		float startScale = 0.95f;
		float endScale = 0.95f * 0.7f;
		
		for (int i = 0; i < this.listLIC.Count; i++)
		{
			float dis = Mathf.Abs(this.listLIC[i].transform.position.x - this.scrollList.transform.position.x);
			if (dis < viewAreaX)
			{
				dis = Mathf.Abs(this.listLIC[i].transform.position.x - this.scrollList.transform.position.x);
				float disRate = 1f - (dis / viewAreaX_80);
				if (disRate < 0)
				{
					disRate = 0;
				}
				else if (disRate > 1f)
				{
					disRate = 1f;
				}
				
				float Scale = Mathf.Lerp(endScale, startScale, disRate);
				this.listLIC[i].transform.localScale = new Vector3(Scale, Scale, 1f);
				this.listLIC[i].RenewBlockAlpha(0.9f - disRate);
			}
		}
	}

	#region weapon and armor
	private void Click_BtnWeapon0()
	{
		SelectWeapon(0);
	}
	
	private void Click_BtnWeapon1()
	{
		SelectWeapon(1);
	}
	
	/// <summary>
	/// Clicking the selected slot does nothing. An equipped slot becomes selected; an empty one
	/// opens the weapon popup for its type index, stage * 2 + slot.
	/// </summary>
	private void SelectWeapon(int SlotIndex)
	{
		if (SlotIndex == this.SelectedWeaponSlotIndex.Get())
		{
			return;
		}
		
		int tmpLICIndex = this.SelectedIndex.Get();
		int tmpEpisodeStageTypeIndex = tmpLICIndex * 2 + SlotIndex;
		
		int equipedIndex = PlayerPrefData.GetWeaponIndex(tmpEpisodeStageTypeIndex);
		if (equipedIndex >= 0)
		{
			this.SelectedWeaponSlotIndex.Set(SlotIndex);
			RenewAll();
		}
		else
		{
			Mng_PopupInLobby.instance.Show_PopupWeapons(tmpEpisodeStageTypeIndex);
		}
	}
	
	
	private void Click_BtnArmor0()
	{
		SelectArmor(0);
	}
	
	private void Click_BtnArmor1()
	{
		SelectArmor(1);
	}
	
	/// <summary>
	/// Same rules as SelectWeapon, using armors and the armor popup.
	/// </summary>
	private void SelectArmor(int SlotIndex)
	{
		if (SlotIndex == this.SelectedArmorSlotIndex.Get())
		{
			return;
		}
		
		int tmpLICIndex = this.SelectedIndex.Get();
		int tmpEpisodeStageTypeIndex = tmpLICIndex * 2 + SlotIndex;
		
		int equipedIndex = PlayerPrefData.GetArmorIndex(tmpEpisodeStageTypeIndex);
		if (equipedIndex >= 0)
		{
			this.SelectedArmorSlotIndex.Set(SlotIndex);
			RenewAll();
		}
		else
		{
			Mng_PopupInLobby.instance.Show_PopupArmors(tmpEpisodeStageTypeIndex);
		}
	}
	#endregion
	
	/// <summary>
	/// Checks run in order: flag, league points, weapon, then armor. The first check that fails
	/// shows a message and stops.
	/// </summary>
	public void Click_BtnReady()
	{
		if (Manager_Tutorial_Main.instance.CheckTutorial(TutorialType.GoToLeague, 1))
		{
			Manager_Tutorial_Main.instance.GetDialogueInPlay(false).Hide();
		}
		
		// A flag value of 0 or less means none is set, so the flag popup opens instead.
		if (GameData.user.SetFlagName.Get() <= 0)
		{
			Mng_PopupInLobby.instance.Show_PopupFlags();
		}
		else
		{		
			int tmpEntranceFee = CVLeague.GetLeagueStageEntryFee(this.SelectedIndex.Get());
			if (GameData.user.LeaguePoint.Get() < tmpEntranceFee)
			{
				// Below even the first stage's fee, the type 2 not-enough message shows. Otherwise
				// an OK/Cancel prompt names Show_PopupWalletLeaguePoint on the lobby manager as
				// its callback.
				if (GameData.user.LeaguePoint.Get() < CVLeague.GetLeagueStageEntryFee(0))
				{
					Mng_MessageBox.instance.ShowNotEnoughCoin(2);
				}
				else
				{
					Mng_MessageBox.instance.OKCancel(Localization.instance.Get("NotEnoughLeaguePoint"), Mng_PopupInLobby.instance.gameObject
						, "Show_PopupWalletLeaguePoint");				
				}
				return;
			}
			
			#region check weapon and armor
			if (this.SelectedWeaponSlotIndex.Get() < 0)
			{
				Mng_MessageBox.instance.OK(Localization.instance.Get("MsgDontHaveAvailableWeapon"));
				Mng_Audios.instance.PlayOneShotAudioInMain(AudioEffectInMain.CanNot, true);
				return;
			}
			
			if (this.SelectedArmorSlotIndex.Get() < 0)
			{
				Mng_MessageBox.instance.OK(Localization.instance.Get("MsgDontHaveAvailableArmor"));
				Mng_Audios.instance.PlayOneShotAudioInMain(AudioEffectInMain.CanNot, true);
				return;
			}
			#endregion
			
			#region preparing target data
			int tmpLeagueStageIndex = this.SelectedIndex.Get();
			
			// The first owned weapon whose Type equals stage * 2 + slot is copied into play data;
			// if none matches, targetWeapon keeps its prior contents.
			int tmpWeaponSlotIndex = tmpLeagueStageIndex * 2 + this.SelectedWeaponSlotIndex.Get();
			for (int i = 0; i < GameData.weapons.Count; i++)
			{
				if (tmpWeaponSlotIndex == GameData.weapons[i].Type.Get())
				{
					Mng_Scenes.instance.playData.targetWeapon.Copy(GameData.weapons[i]);
					break;
				}
			}
			int tmpArmorSlotIndex = tmpLeagueStageIndex * 2 + this.SelectedArmorSlotIndex.Get();
			for (int i = 0; i < GameData.armors.Count; i++)
			{
				if (tmpArmorSlotIndex == GameData.armors[i].Type.Get())
				{
					Mng_Scenes.instance.playData.targetArmor.Copy(GameData.armors[i]);
					break;
				}
			}
			
			// league stage
			Mng_Scenes.instance.playData.LeagueStage.Set(this.SelectedIndex.Get());

			int tmpLeagueStagePrize = CVLeague.GetLeagueStagePrize(this.SelectedIndex.Get());				
			Mng_Scenes.instance.playData.LeagueEntryFee.Set(tmpEntranceFee);
			Mng_Scenes.instance.playData.LeaguePrize.Set(tmpLeagueStagePrize);
			
			// Random.Range with ints excludes the maximum, so the map index is 0, 1 or 2.
			int tmpLeagueMapIndex = UnityEngine.Random.Range(0, 3);
			Mng_Scenes.instance.playData.LeagueMapIndex.Set(tmpLeagueMapIndex);
			
			// A missing AI record for that map is created and saved before the ready popup opens.
			int index = GameData.GetIndexAIRecordInLeague(tmpLeagueMapIndex);
			if (index < 0)
			{
				AIRecordInLeague tmpAin = new AIRecordInLeague();
				tmpAin.LeagueMapIndex.Set(tmpLeagueMapIndex);
				
				GameData.airecordInLeagues.Add(tmpAin);
				
				GameData.SaveGameData();
			}
			#endregion
			
			Mng_PopupInLobby.instance.Show_PopupReadyToPlay(PlayType.League);
		}
	}
	
	/// <summary>
	/// Shows a hint, then retries Click_BtnReady; if no flag is set yet, the flag popup opens
	/// again.
	/// </summary>
	private void DontSelectFlag()
	{
		Mng_MessageBox.instance.OK(Localization.instance.Get("MsgCanChangeFlagAtSetting"));
		
		Click_BtnReady();
	}
}
