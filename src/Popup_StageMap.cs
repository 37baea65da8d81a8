/*
 * Shows the episode map as a horizontal scroll list of episode cards. Each time the popup is
 * shown, RenewAll builds four cards from the prefab once (Init), then RenewLIC fills each card
 * from the user's next episode and stage and from the stage records. When a jump has been
 * reserved, the list scrolls to the next episode and may show the GoToMission tutorial arrow and
 * dialogue. While the list moves, FixedUpdate shrinks and fades the cards by their distance from
 * the list centre. Tapping the selected card opens stage info, and tapping any other card scrolls
 * to it.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

public class Popup_StageMap : Popup_Parent
{
	public ScrollListCollider_Parent SLCP;
	public UIScrollList scrollList;

	public LIC_StageMap Prefab_LIC_StageMap;
	/// <summary>
	/// Filled once by Init; index i here equals the card's UIListItemContainer.Data and the episode
	/// index RenewLIC uses.
	/// </summary>
	public List<LIC_StageMap> listLIC = new List<LIC_StageMap>();

	/// <summary>
	/// Set by ReserveGoToTarget and cleared by the next RenewAll, so the jump and tutorial run on
	/// one show only.
	/// </summary>
	private bool OnReserveGoToTarget = false;
	public SInt SelectedIndex;

	public UnityText UT_TotalStarCount;
	public UIProgressBar Prg_StarCount;



	protected override void ShowListener()
	{
		SLCP.Init();
		RenewAll();
	}

	protected override void HideListener()
	{

	}



	private void Init()
	{
		// The prefab is active while it is cloned so the copies start active, and it is
		// deactivated again at the end so the prefab itself stays hidden.
		Prefab_LIC_StageMap.gameObject.SetActive(true);
		// Cards are built only on the first show; later shows reuse the same four.
		if (listLIC.Count <= 0)
		{
			scrollList.itemSpacing = -35f;
			scrollList.positionItemsImmediately = true;

			for (int i=0; i<4; ++i)
			{
				LIC_StageMap TmpLIC = (LIC_StageMap)Instantiate(Prefab_LIC_StageMap, CVPlay.GetPositionOfPoolingObjects(), Quaternion.identity);
				if (TmpLIC != null)
				{
					if (TmpLIC.Prg_Rate != null)
					{
						TmpLIC.Prg_Rate.Start();
					}

					UIListItemContainer UILIC = TmpLIC.GetComponent<UIListItemContainer>();
					if (UILIC != null)
					{
						UILIC.MakeChild(UILIC.gameObject);
						// Data holds the card index that Click_ScrollListItem casts back to an
						// int.
						UILIC.Data = i;
						scrollList.AddItem(UILIC);
						listLIC.Add(TmpLIC);
					}
				}
			}

			scrollList.UpdateCamera();
			scrollList.repositionOnEnable = false;
			scrollList.Start();
		}
		Prefab_LIC_StageMap.gameObject.SetActive(false);
	}

	public void ReserveGoToTarget()
	{
		OnReserveGoToTarget = true;
	}

	private void RenewAll()
	{
		Manager_BackGround.instance.ShowBackGroundWithLight(Vector3.zero, 1f, BackGroundLayer.Main);

		// Init must run first because RenewLIC indexes listLIC.
		Init();
		RenewLIC();

		if (OnReserveGoToTarget)
		{
			OnReserveGoToTarget = false;
			int TargetIndex = GameData.user.NextEpisode.get();
			scrollList.ScrollToItem(TargetIndex, 0f);
			// Called directly because FixedUpdate only rescales while listMoved or autoScrolling
			// is set, and this jump takes zero time.
			FixListScaleOrOpacity();

			// Stays Off unless step 1 of the GoToMission tutorial is due.
			TutorialType TmpTutorialType = TutorialType.Off;
			if (Manager_Tutorial_Main.instance.CheckTutorial(TutorialType.GoToMission, 1))
			{
				TmpTutorialType = TutorialType.GoToMission;
			}

			if (TmpTutorialType != TutorialType.Off)
			{
				TutoArrowForTouch arrow = Mng_MessageBox.instance.GetTutoArrowForTouch();
				if (arrow != null)
				{
					// The arrow always points at the first list item.
					GameObject TmpGO = scrollList.GetItem(0).gameObject;
					ArrowData arrowdata = new ArrowData(TmpGO.transform.position, 0, null, TmpGO);
					arrow.AddArrowData(arrowdata);
					arrow.Show();

					// Maps the tutorial type to a localization key; an empty key hides the
					// dialogue instead of showing it.
					string Tuto_Dialogue = string.Empty;
					switch (TmpTutorialType)
					{
						case TutorialType.GoToMission:
							Tuto_Dialogue = "Tuto_GoToMission1";
							break;
					}

					DialogueInPlay dip = Manager_Tutorial_Main.instance.GetDialogueInPlay(false);
					if (string.IsNullOrEmpty(Tuto_Dialogue) == false)
					{
						dip.AddDialogue(new DialogueContent(DialogueCharacter.TeamLeader, Localization.instance.Get(Tuto_Dialogue), new Vector2(0.3f, 0.175f), true, true));
						dip.Show();
					}
					else
					{
						dip.Hide();
					}
				}
			}
		}
	}

	private void RenewLIC()
	{
		// Episodes before BestEpisode count as fully cleared, BestEpisode as partly cleared, and
		// later ones as locked.
		int BestEpisode = GameData.user.NextEpisode.get();
		int BestStage = GameData.user.NextStage.get();

		int SumStar = 0;
		int MaxStar = 0;

		// Records are rebuilt before the loop sums stars per episode from listStageRecord.
		Mng_PopupInLobby.instance.popupStageInfo.InitStageRecords();

		for (int i = 0; i < listLIC.Count; i++)
		{
			#region Prg_Rate.Value 가져오기
			int CountOfStage = CV.GetCountOfStage(i);
			int StarOnEpisode = 0;
			// Three stars per stage; e.g. 10 stages give a maximum of 30.
			int StarMaxOnEpisode = 3 * CountOfStage;

			for (int j = 0; j < Mng_PopupInLobby.instance.popupStageInfo.listStageRecord.Count; j++)
			{
				if (Mng_PopupInLobby.instance.popupStageInfo.listStageRecord[j].EpisodeIndex == i)
				{
					StarOnEpisode += Mng_PopupInLobby.instance.popupStageInfo.listStageRecord[j].GetStarCount();
				}
			}
			SumStar += StarOnEpisode;
			// Only episodes 0 to 2 add to the total maximum, while stars from every card add to
			// SumStar.
			if (i < 3)
			{
				MaxStar += StarMaxOnEpisode;
			}

			float Prg = 0;
			int TmpState = 0;
			bool OnShow = true;
			if (i < BestEpisode)
			{
				Prg = 1;
				TmpState = 0;
			}
			else if (i == BestEpisode)
			{
				// NextStage is decremented to get the last cleared stage: with 10 stages and
				// NextStage 4, Prg = 3/9 ≈ 0.33; with NextStage 0 it becomes -1 and Prg stays 0.
				BestStage--;
				if (BestStage >= 0)
				{
					Prg = ((float)BestStage) / (CountOfStage - 1);
				}
				else
				{
					Prg = 0;
				}
				TmpState = 0;
			}
			else
			{
				// Locked cards are hidden; the card right after BestEpisode gets state 1 and the
				// cards beyond it get state 2.
				OnShow = false;
				Prg = 0;
				if (i == BestEpisode + 1)
				{
					TmpState = 1;
				}
				else
				{
					TmpState = 2;
				}
			}

			listLIC[i].Renew(i, StarOnEpisode, StarMaxOnEpisode, Prg, OnShow);
			#endregion

			#region Silhouette
			// State 0 hides the silhouette, state 1 plays animation i, and state 2 plays animation
			// i only if the animations array has that index, otherwise it hides the silhouette.
			if (listLIC[i].PS_Silhouette != null)
			{
				if (TmpState == 0)
				{
					listLIC[i].PS_Silhouette.gameObject.SetActive(false);
				}
				else if (TmpState == 1)
				{
					listLIC[i].PS_Silhouette.gameObject.SetActive(true);
					listLIC[i].PS_Silhouette.PlayAnim(i);
				}
				else if (TmpState == 2)
				{
					listLIC[i].PS_Silhouette.gameObject.SetActive(true);
					if (i < listLIC[i].PS_Silhouette.animations.Length)
					{
						listLIC[i].PS_Silhouette.gameObject.SetActive(true);
						listLIC[i].PS_Silhouette.PlayAnim(i);
					}
					else
					{
						listLIC[i].PS_Silhouette.gameObject.SetActive(false);
					}
				}
			}
			#endregion
		}

		// E.g. SumStar 45 and MaxStar 90 show "45/90" and fill the bar to 0.5.
		UT_TotalStarCount.Text = Mng_Text.CombineString(SumStar.ToString("N0"), "/", MaxStar.ToString("N0"));
		float Prg_StarCountValue = ((float)SumStar) / MaxStar;
		Prg_StarCount.Value = Prg_StarCountValue;
	}


    private void GoToTarget(int EpisodeIndex)
	{
		StartCoroutine(GoToTargetInCoroutine(EpisodeIndex));
	}

	private IEnumerator GoToTargetInCoroutine(int EpisodeIndex)
	{
		// Waits one fixed step at a time until the list is active in the hierarchy, scrolls over
		// 0.5 s, then waits one more step before it rescales.
		while (true)
		{
			yield return new WaitForFixedUpdate();
			if (scrollList.gameObject.activeInHierarchy)
			{
				break;
			}
		}

		scrollList.ScrollToItem(EpisodeIndex, 0.5f);
		yield return new WaitForFixedUpdate();
		FixListScaleOrOpacity();
	}

	private void Click_ScrollListItem()
	{
		// The clicked control's parent holds the container whose Data is the card index; any
		// exception in the try block is swallowed, so the click then does nothing.
		UIListItemContainer UILIC = scrollList.LastClickedControl.transform.parent.GetComponent<UIListItemContainer>();
		try
		{
			int Index = (int)UILIC.Data;
			// A tap on the card whose index equals SelectedIndex opens Mission stage info for that
			// episode; a tap on any other card scrolls to it.
			if (SelectedIndex.get() == Index)
			{
				if (0 <= Index && Index < listLIC.Count)
				{
					Mng_PopupInLobby.instance.Show_PopupStageInfo(PlayType.Mission, Index, - 1);
				}
			}
			else
			{
				GoToTarget(Index);
			}
		}
		catch
		{
		}
	}

	void FixedUpdate()
	{
		if (scrollList.listMoved || scrollList.autoScrolling)
		{
			FixListScaleOrOpacity();
		}
	}

	private void FixListScaleOrOpacity()
	{
		// E.g. viewableArea.x 400 gives a reducing width of 340; a card 170 off centre gets Prg
		// 0.5, scale 0.85 and block alpha 0.4; cards at or beyond 400 keep their previous scale.
		float WidthHalfOfList = scrollList.viewableArea.x;
		float WidthOfReducing = scrollList.viewableArea.x * 0.85f;

		float MaxScale = 1f;
		float MinScale = 0.7f;
		for (int i=0; i< listLIC.Count; ++i)
		{
			float DiffOfX = Mathf.Abs(listLIC[i].transform.position.x - scrollList.transform.position.x);
			if (DiffOfX < WidthHalfOfList)
			{
				DiffOfX = Mathf.Abs(listLIC[i].transform.position.x - scrollList.transform.position.x);
				// Prg is 1 at the centre and falls to 0 at the reducing width, clamped below.
				float Prg = 1f - (DiffOfX / WidthOfReducing);

				if (Prg < 0)
				{
					Prg = 0;
				}
				else if (Prg > 1)
				{
					Prg = 1;
				}

				float LerpScale = Mathf.Lerp(MinScale, MaxScale, Prg);
				listLIC[i].transform.localScale = new Vector3(LerpScale, LerpScale, 1);
				listLIC[i].RenewBlockAlpha(0.9f - Prg);
			}
		}
	}



	private void Click_BtnLeaderBoard()
	{
		Mng_PopupInLobby.instance.Show_PopupLeaderBoard(2);
	}
}
