/*
 * Runs the stage-selection popup. It picks an episode, decides whether that episode is unlocked,
 * and then either fills a horizontal scroll list with pooled stage buttons or shows the unmet
 * unlock requirements with a boss preview. RenewAll is the hub: ShowListener, the episode arrows,
 * SelectEpisodeByTouch and the download polling in FixedUpdate all lead into it, and it hands off
 * to SelectStage, Click_BtnTraining or Click_BtnNewWeapon according to CurrentPlayType.
 * LastEpisodeIndex gates rebuilding, so callers set it to -1 to force a full refresh. When an
 * asset-bundle package still has downloads, a download widget is shown and an OnDownload flag is
 * raised until FixedUpdate sees the widget go inactive. A pending stage-clear animation runs as a
 * coroutine that locks input until it has advanced the list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Show and hide hooks come from Popup_Parent through the two overrides below; everything else is
/// driven by RenewAll and the click handlers.
/// </summary>
public class Popup_StageInfo : Popup_Parent
{
	#region Inspector

	/// <summary>
	/// Initialised on every show, before RenewAll rebuilds the content.
	/// </summary>
	public ScrollListCollider_Parent SLCP;

	[Header("* Result")]
	public GameObject[]                 UI_CanPlay;
	/// <summary>
	/// Turned on only in the locked branch of RenewAll and off again once the episode is playable.
	/// </summary>
	public GameObject[]                 UI_CanNotPlay;
	/// <summary>
	/// Requirement panel shown for a locked episode whose index is below the maximum; hidden when
	/// the max-episode message shows instead.
	/// </summary>
	public GameObject                   UI_CanNotPlayBySpec;
	/// <summary>
	/// Shown instead of the requirement panel when CheckCanPlayEpisode reports the episode index is
	/// 3 or more.
	/// </summary>
	public GameObject                   UI_CanNotPlayByMaxEpisode;
	/// <summary>
	/// Indexes 0 to 3 match the four requirement rows: stages of the previous episode, stars of the
	/// previous episode, user level and league play count. A check is active when that requirement
	/// is met.
	/// </summary>
	public GameObject[]                 PS_Checked;
	/// <summary>
	/// Same 0 to 3 indexing as PS_Checked; each text reads "done/needed", with the needed part
	/// coloured cyan.
	/// </summary>
	public UnityText[]                  UT_CanNotPlayBySpecValue;
	public UI_StageInfo                 popupStageInfo;
	public UIButton                     Btn_BossProfile;
	public GameObject                   UI_Difficulty;  // UI_Hp : 8stars

	[Header("* FixedObject")]
	public UnityText                    UT_EpisodeName;

	public UnityText                    UT_StageProgress;
	public UIProgressBar                Prg_StageProgress;

	public UnityText                    UT_SumStarCount;
	public UIProgressBar                Prg_SumStarCount;

	public UnityEngine.UI.Image         Image_BackGroundSmall;
	public UIButton                     Btn_Left;
	public UIButton                     Btn_Right;

	public UIButton                     Btn_Training;
	/// <summary>
	/// Highlight for the training button; SelectStage, Click_BtnTraining and Click_BtnNewWeapon
	/// make it and PS_SelectedNewWeapon mutually exclusive.
	/// </summary>
	public PackedSprite                 PS_SelectedTraining;
	public UIButton                     Btn_NewWeapon;
	public PackedSprite                 PS_SelectedNewWeapon;
	/// <summary>
	/// Shown only when the new-weapon button is active and NewWeaponPlayToday is zero or less.
	/// </summary>
	public GameObject                   GO_NewIcon_NewWeapon;

	[Header("* Especially Episode")]
	public Transform                    Tf_ParentSlotEpisode;
	/// <summary>
	/// Placed 20 units above the slot of the current episode.
	/// </summary>
	public PackedSprite                 PS_SelectedSlotEpisode;

	[Header("* Especially Stage")]
	public UIScrollList                 scrollList;
	/// <summary>
	/// Template for stage buttons; Init activates it only while cloning, so the template itself
	/// stays hidden.
	/// </summary>
	public UI_StageButton               Prefab_LIC_StageButton;
	#endregion


	#region System
	/// <summary>
	/// Loaded lazily by InitSummaryMission and shared by every instance and by the static lookup
	/// helpers below.
	/// </summary>
	public static SummeryMission                                        summaryMission;
	public PackedSprite                                                 PS_Boss;
	/// <summary>
	/// Boss preview used only while the episode is locked; cleared on hide and whenever a playable
	/// episode is rebuilt.
	/// </summary>
	public PreviewBoss													previewInCanNotPlay;

	/// <summary>
	/// Kept within 0 to 3 by CheckWrongSelectedEpisodeStage before every rebuild.
	/// </summary>
	public SInt                                                         CurrentEpisodeIndex;
	/// <summary>
	/// RenewAll rebuilds the list only when this differs from CurrentEpisodeIndex; -1 never
	/// matches, so setting it forces a rebuild.
	/// </summary>
	public Int32                                                        LastEpisodeIndex;
	public Int32                                                        LastStageIndex;
	public SInt                                                         CurrentStageIndex;
	/// <summary>
	/// Chooses which of training, new weapon or a plain stage RenewAll reselects; any scroll
	/// movement resets it to Mission.
	/// </summary>
	public PlayType                                                     CurrentPlayType = PlayType.Mission;

	/// <summary>
	/// Both widgets are created lazily by RenewAll, one over the scroll list and one over the stage
	/// info panel.
	/// </summary>
	public UI_DownloadAssetBundle                                       DownloadAssetBundle_Episode;
	public UI_DownloadAssetBundle                                       DownloadAssetBundle_Stage;
	/// <summary>
	/// Raised when a package still has downloads; FixedUpdate lowers it and rebuilds once the
	/// matching widget is no longer active.
	/// </summary>
	public Boolean                                                      OnDownload_Episode = false;
	public Boolean                                                      OnDownload_Stage = false;
	public	Boolean														CanPlayThisEpisode;

	[NonSerialized]
	public List<SlotEpisode>                                            listSlotEpisode = new List<SlotEpisode>();
	[NonSerialized]
	public List<UI_StageButton>                                         listStageBtns = new List<UI_StageButton>();
	[NonSerialized]
	public List<StageRecord>                                            listStageRecord = new List<StageRecord>();
	#endregion

	#region Donwload System
	/// <summary>
	/// Static, so it is loaded once and shared by every instance while it stays non-empty.
	/// </summary>
	public static  List<DemandSpec>										listDemandSpec = new List<DemandSpec>();
	#endregion

	#region UIParent functions
	/// <summary>
	/// The scroll-list collider is set up before RenewAll so the rebuilt buttons can use it.
	/// </summary>
	protected override void ShowListener()
	{
		SLCP.Init();
		RenewAll();
	}

	protected override void HideListener()
	{
		// Forces a full rebuild on the next show, even if the same episode is still selected.
		LastEpisodeIndex = -1;
		previewInCanNotPlay.RemoveAll();
		popupStageInfo.UIDemandSpec.HideDialogue();
	}
	#endregion

	/// <summary>
	/// Makes sure the pool holds enough buttons for the longest of episodes 0 to 2. New buttons are
	/// parented to their own list container and start inactive; RenewAll decides which ones join
	/// the scroll list.
	/// </summary>
	void Init()
	{
		//3.49  스테이지 버튼을 초기화상태로만 인스턴스화/강제 초기화를 대응하여 로그인/로비 이동시마다 초기화 한다.

		// 초기 미션수
		int initMissionCount = 0;
		// Only episode indexes 0 to 2 are counted; for stage counts 10, 12 and 8 the pool target
		// is 12.
		for(int i = 0; i < 3; i++){ //에피소드별 미션수
			int MissionCount = CV.GetCountOfStage(i);
			if(MissionCount > initMissionCount) initMissionCount  = MissionCount;
		}

		// Negative spacing makes neighbouring stage buttons overlap in the list.
		scrollList.itemSpacing = -50;
		Prefab_LIC_StageButton.gameObject.SetActive(true);

		if(listStageBtns.Count < initMissionCount){
			// The clipping rect is computed once and given to every new button.
			Rect clickableRect = Supporter.GetClipplingRect(scrollList);
			int needCount = initMissionCount - listStageBtns.Count;
			for(int i = 0; i < needCount; i++){
				UI_StageButton button = Instantiate(Prefab_LIC_StageButton) as UI_StageButton;
				// The name is the index the button will take in listStageBtns, for example "3"
				// when three buttons already exist.
				button.Btn_Stage.name = listStageBtns.Count.ToString();
				button.Init(clickableRect); // works in once
				UIListItemContainer container = button.GetComponent<UIListItemContainer>();
				// Only buttons carrying a UIListItemContainer are parented and tracked in the
				// pool.
				if(container != null){
					container.MakeChild(button.gameObject);
					listStageBtns.Add(button);
					button.gameObject.SetActive(false);
				}
			}
		}

		Prefab_LIC_StageButton.gameObject.SetActive(false);
	}

	public void InitStageRecords()
	{
		// Loads only while the list is empty, so an empty result is fetched again on the next
		// call.
		if( listStageRecord.Count <= 0 ) listStageRecord = StageRecords.GetAllStageRecords();
	}

	public void InitDemandSpec()
	{
		// Same load-once rule as InitStageRecords, but for the shared static list.
		if( listDemandSpec.Count <= 0 ) listDemandSpec = DemandSpecs.GetDemandSpecList();
	}

	/// <summary>
	/// Builds the episode slots once and centres them around x = 0, placing the left and right
	/// arrows one step outside the row.
	/// </summary>
	private void InitSlotEpisode()
	{
		if(listSlotEpisode.Count <= 0){
			if(Tf_ParentSlotEpisode != null){
				float moveOffsetX = 45f;
				float startX = 0;
				int TotalCount = 4;
				// With 4 slots and a 45 step, startX = (2 - 0.5) * -45 = -67.5, so slots sit at
				// -67.5, -22.5, 22.5 and 67.5, the left arrow at -112.5 and the right arrow at
				// 112.5. With an odd count such as 3, startX = -45 and the middle slot sits at 0.
				if(TotalCount % 2 == 0){
					startX = (TotalCount / 2 - 0.50f) * -moveOffsetX;
				}
				else{
					startX = (TotalCount / 2) * -moveOffsetX;
				}
				Btn_Left.transform.localPosition = new Vector3(startX + (-1 * moveOffsetX), 0, 0);

				SlotEpisode TmpSlotEpisodePrefab = Manager_PrefabsInMain.instance.Prefab_SlotEpisode;

				for(int i = 0; i < TotalCount; i++){
					// Spawned at the pooling position, then reparented and given a local position
					// below.
					SlotEpisode TmpSlotEpisode = (SlotEpisode)SlotEpisode.Instantiate(TmpSlotEpisodePrefab, CVPlay.GetPositionOfPoolingObjects(), Quaternion.identity);
					if(TmpSlotEpisode != null){
						TmpSlotEpisode.Init(i);
						TmpSlotEpisode.transform.parent = Tf_ParentSlotEpisode;
						// Scale is reset after reparenting so slots are not scaled by the parent's
						// transform.
						TmpSlotEpisode.transform.localScale = Vector3.one;
						TmpSlotEpisode.transform.localPosition = new Vector3(startX + (i * moveOffsetX), 0, 0);

						listSlotEpisode.Add(TmpSlotEpisode);
					}
				}

				Btn_Right.transform.localPosition = new Vector3(startX + (TotalCount * moveOffsetX), 0, 0);
			}
		}
	}

	/// <summary>
	/// Only stores the selection; nothing is shown until RenewAll runs. Resetting LastEpisodeIndex
	/// makes that next RenewAll rebuild.
	/// </summary>
	public void SelectEpisode(PlayType InitialPlayType, int EpisodeIndex, int StageIndex)
	{
		CurrentPlayType = InitialPlayType;

		LastEpisodeIndex = -1;

		CurrentEpisodeIndex.set(EpisodeIndex);

		// An out-of-range stage becomes 10000, which CheckWrongSelectedEpisodeStage clamps to the
		// last stage, for example 9 when the episode has 10 stages, and then possibly to
		// NextStage.
		if( StageIndex < 0 || StageIndex >= CV.GetCountOfStage(EpisodeIndex) ) StageIndex = 10000;
		CurrentStageIndex.set(StageIndex);

		CheckWrongSelectedEpisodeStage();
	}

	/// <summary>
	/// Scales and fades each button by its horizontal distance from the list centre; buttons
	/// farther than viewableArea.x are left as they are. Example with viewableArea.x = 400: scale
	/// falls from 1.5 at distance 0 to 1.25 at 30 and 1 at 60 or more; alpha stays 1 up to 144, is
	/// 0.7 at 152 and 0.4 at 160 or more.
	/// </summary>
	void FixListScaleOrOpacity()
	{
		float PosXAccessible = scrollList.viewableArea.x;
		float PosXOpacitySemiMaxMin = scrollList.viewableArea.x * 0.15f;	// SemiConstant
		float PosXOpacityMin = scrollList.viewableArea.x * 0.4f;
		float MinAlpha = 0.4f;
		float MaxScale = 1.5f;
		float MinScale = 1f;

		for(int i = 0; i < listStageBtns.Count; i++){
			float absDist = Mathf.Abs(listStageBtns[i].transform.position.x - scrollList.transform.position.x);

			if(absDist < PosXAccessible){
				absDist = Mathf.Abs(listStageBtns[i].transform.position.x - scrollList.transform.position.x);
				// Clamped weight that is 1 at the centre and 0 at PosXOpacitySemiMaxMin or beyond.
				float something = 1 - (absDist / PosXOpacitySemiMaxMin);
				if(something < 0)
					something = 0;
				else if(something > 1)
					something = 1;

				float scaleValue = Mathf.Lerp(MinScale, MaxScale, something);

				listStageBtns[i].transform.localScale = new Vector3(scaleValue, scaleValue, 1f);	// Target, From, To

				float PosXOpacityMax = 0.9f; // SemiConstant
				// Fade starts at 90% of PosXOpacityMin; after clamping and dividing by 0.1 the
				// value can reach 10, and Mathf.Lerp clamps its t, so alpha bottoms out at
				// MinAlpha.
				something = (absDist / PosXOpacityMin) - PosXOpacityMax;
				if(something < 0)
					something = 0;
				else if(something > 1)
					something = 1;

				something = something / (1f - PosXOpacityMax);

				listStageBtns[i].SetAlpha(Mathf.Lerp(MinAlpha, 1f, 1 - something));
			}
		}
	}

	/// <summary>
	/// Restyles every physics step while the list moves, and resets the play type so a scroll
	/// counts as choosing a mission.
	/// </summary>
	void FixedUpdate()
	{
		if(scrollList.listMoved || scrollList.autoScrolling){
			FixListScaleOrOpacity();
			CurrentPlayType = PlayType.Mission;
		}

		// Download completion is detected only by the widget becoming inactive; LastEpisodeIndex
		// is cleared so the rebuild runs even for the same episode.
		if(OnDownload_Episode && DownloadAssetBundle_Episode != null){
			if( !DownloadAssetBundle_Episode.gameObject.activeInHierarchy ){
				LastEpisodeIndex = -1;
				RenewAll();
				OnDownload_Episode = false;
			}
		}

		// Same polling for a stage download; the rebuild then reselects the stage through
		// RenewAll.
		if(OnDownload_Stage && DownloadAssetBundle_Stage != null){
			if( !DownloadAssetBundle_Stage.gameObject.activeInHierarchy ){
				LastEpisodeIndex = -1;
				RenewAll();
				OnDownload_Stage = false;
			}
		}
	}

	/// <summary>
	/// Refreshes the whole popup. The episode part is rebuilt only when the episode changed since
	/// the last call; the arrows and episode slots are refreshed every time. Any download in
	/// progress is hidden and its flag lowered first.
	/// </summary>
	public void RenewAll()
	{
		// Created once, parented under this popup and given the scroll list's layer so it renders
		// with the list.
		if( DownloadAssetBundle_Episode == null ){
			DownloadAssetBundle_Episode = Manager_PrefabsInMain.instance.GetGameObjectWithInstantiate("UI_DownloadAssetBundle", scrollList.transform.position, Quaternion.identity).GetComponent<UI_DownloadAssetBundle>();
			DownloadAssetBundle_Episode.transform.parent = transform;
			Supporter.CopyLayer(scrollList.gameObject, DownloadAssetBundle_Episode.gameObject);
		}
		// Every renew cancels a pending episode download; the package check below raises the flag
		// again if files are still missing.
		OnDownload_Episode = false;
		if( DownloadAssetBundle_Episode != null ) DownloadAssetBundle_Episode.Hide();

		if( DownloadAssetBundle_Stage == null ){
			DownloadAssetBundle_Stage = Manager_PrefabsInMain.instance.GetGameObjectWithInstantiate("UI_DownloadAssetBundle", popupStageInfo.transform.position, Quaternion.identity).GetComponent<UI_DownloadAssetBundle>();
			DownloadAssetBundle_Stage.transform.parent = transform;
			Supporter.CopyLayer(popupStageInfo.gameObject, DownloadAssetBundle_Stage.gameObject);
		}
		OnDownload_Stage = false;
		if( DownloadAssetBundle_Stage != null ) DownloadAssetBundle_Stage.Hide();

		Manager_BackGround.instance.ShowBackGroundWithLight(scrollList.transform.position, 1f, BackGroundLayer.Main);

		popupStageInfo.UIDemandSpec.HideDialogue();

		// Lazy loads must run before the checks below read slots, summaries, records and demand
		// specs.
		InitSlotEpisode();
		InitSummaryMission();
		InitStageRecords();
		InitDemandSpec();

		if(LastEpisodeIndex != CurrentEpisodeIndex.get()){
			// Localization key built from "EpisodeName" plus the index.
			UT_EpisodeName.Text = Localization.instance.Get( Mng_Text.CombineString("EpisodeName", CurrentEpisodeIndex.get().ToString()) );

			if( listSlotEpisode.Count > 0 && CurrentEpisodeIndex.get() < listSlotEpisode.Count ){
				// The slot guard keeps the marker hidden when slots were never built or the index
				// has no slot.
				PS_SelectedSlotEpisode.transform.localPosition = listSlotEpisode[CurrentEpisodeIndex.get()].transform.localPosition + new Vector3(0, 20f, 0);	//PSP-1399
				PS_SelectedSlotEpisode.gameObject.SetActive(true);
			}
			else{
				PS_SelectedSlotEpisode.gameObject.SetActive(false);
			}

			int CurrentEpisodeIndex_Int = CurrentEpisodeIndex.get();

			// Boss animation index equals the episode index when the sprite has that many
			// animations.
			if( CurrentEpisodeIndex_Int >= 0 && CurrentEpisodeIndex_Int < PS_Boss.animations.Length ) PS_Boss.PlayAnim(CurrentEpisodeIndex_Int);

			// CheckCanPlayEpisode only raises these flags, so they must start false here.
			bool CanNotPlayByMaxEpisode	= false;
			bool CanNotPlayByEpisode 	= false;
			bool CanNotPlayByStarCount 	= false;
			bool CanNotPlayByUserLevel	= false;
			bool CanNotPlayByLeague		= false;
			int NeedStarCount	= 0;
			int SumStarCountPrevEpisode	= 0;

			CheckCanPlayEpisode(CurrentEpisodeIndex.get(), ref CanNotPlayByMaxEpisode, ref CanNotPlayByEpisode, ref CanNotPlayByStarCount, ref CanNotPlayByUserLevel, ref CanNotPlayByLeague, ref NeedStarCount, ref SumStarCountPrevEpisode);

			if( !CanNotPlayByMaxEpisode && !CanNotPlayByEpisode && !CanNotPlayByStarCount && !CanNotPlayByUserLevel && !CanNotPlayByLeague ){
				//CanPlay
				CanPlayThisEpisode = true;
				bool ShowAlreadyStageClear = false;

                // A positive saved state means a stage-clear animation is pending from the last
                // play.
                if (PlayerPrefData.GetStateShowAnimClearStage() > 0)
                {
                    // With NextEpisode and NextStage both 0 nothing has been cleared yet, so the
                    // pending state is dropped.
                    if (0 == GameData.user.NextEpisode.get() && 0 == GameData.user.NextStage.get())
                    {
                        PlayerPrefData.SetStateShowAnimClearStage(0);
                    }
                    else
                    {
                        // The cleared stage is the one before NextStage, wrapping to the previous
                        // episode's last stage: NextEpisode 1 with NextStage 0 gives episode 0,
                        // stage count - 1, for example 9 when it has 10 stages.
                        int ResultEpisode = GameData.user.NextEpisode.get();
                        int ResultStage = GameData.user.NextStage.get() - 1;
                        if (ResultStage < 0)
                        {
                            ResultEpisode -= 1;
                            if (ResultEpisode >= 0)
                            {
                                ResultStage = CV.GetCountOfStage(ResultEpisode) - 1;
                            }
                        }

                        // The animation plays only while viewing the episode of the cleared stage,
                        // and selection moves to that stage.
                        if (ResultEpisode == CurrentEpisodeIndex.get())
                        {
                            ShowAlreadyStageClear = true;
                            StartClearStageAnim(ResultStage);
                            CurrentStageIndex.set(ResultStage);
                            PlayerPrefData.SetStateShowAnimClearStage(0);
                        }
                        else if (GameData.user.NextEpisode.get() == CurrentEpisodeIndex.get())
                        {
                            PlayerPrefData.SetStateShowAnimClearStage(0);
                        }
                    }
                }

				for(int i = 0; i < UI_CanNotPlay.Length; i++) UI_CanNotPlay[i].SetActive(false);
				previewInCanNotPlay.RemoveAll();

				SummeryEpisode NowSummeryEpisode = GetSummeryEpisode(CurrentEpisodeIndex.get());
				AssetBundlePackageForDownload package = Manager_AssetBundle.instance.GetAssetBundlePackageForDownloadByEpisode(NowSummeryEpisode);
				// No outstanding downloads lets the list be built; otherwise the else branch
				// starts the episode download.
				if( package.listAssetBundlesDownload.Count <= 0 ){

					for(int i = 0; i < UI_CanPlay.Length; i++) UI_CanPlay[i].SetActive(true);

					// Index of the last stage whose state is 2, or -1 if none; drives the progress
					// bar and label.
					int StageIndexAckStarted = -1;


					int ActualCountOfStage = CV.GetCountOfStage(CurrentEpisodeIndex.get());
					// Runs on every rebuild so the pool has enough buttons before they are
					// assigned.
					Init();
					for(int i = 0; i < listStageBtns.Count; i++){

						if(i < ActualCountOfStage){

							// Stage state from GameData; this method gives 2 special handling and
							// the clear animation overrides it with 0 and 1.
							int StageState = GameData.GetStageState(CurrentEpisodeIndex.get(), i);

							int StarCount = 0;
							bool SendToStage = false;

							// While a clear animation is pending, the just-cleared stage is shown
							// as state 1 and the next as 0, so the coroutine can later raise the
							// next one to 1. With NextStage 4, stage 3 becomes 1 and stage 4
							// becomes 0; with NextStage 0 the episode's last stage becomes 1.
							if(ShowAlreadyStageClear){
								if(GameData.user.NextStage.get() > 0){
									if(GameData.user.NextStage.get() == i){
										StageState = 0;
									}
									else if(GameData.user.NextStage.get() - 1 == i){
										StageState = 1;
										SendToStage = true;
									}
								}
								else{
									if(ActualCountOfStage - 1 == i){
										StageState = 1;
										SendToStage = true;
									}
								}
							}

							// The loop ascends, so the last stage with state 2 wins.
							if(StageState == 2){
								StageIndexAckStarted = i;
								SendToStage = true;
							}

							// Stars are looked up only for stages with state 2 or the animated
							// one; every other button shows 0 stars.
							if(SendToStage){
								for(int guide = 0; guide < listStageRecord.Count; guide++){
									if(CurrentEpisodeIndex.get() == listStageRecord[guide].EpisodeIndex)
										if(i == listStageRecord[guide].StageIndex){
											StarCount = listStageRecord[guide].GetStarCount();
											break;
										}
								}
							}


							// Colour state: KillAll and anything not listed get 0 and 1
							// respectively, middle boss 2, boss 3.
							int DifficultyColorState = 0;
							SummeryStage TmpSummeryStage = GetSummeryStage(CurrentEpisodeIndex.get(), i);
							if(TmpSummeryStage.goalType == PlayGoalType.KillAll){
								DifficultyColorState = 0;
							}
							else if(TmpSummeryStage.goalType == PlayGoalType.MiddileBoss){
								DifficultyColorState = 2; // MiddleBoss
							}
							else if(TmpSummeryStage.goalType == PlayGoalType.Boss){
								DifficultyColorState = 3; // Boss
							}
							else{
								DifficultyColorState = 1; // Normal
							}

							// Users are hidden on every rebuild; ShowUser or the server request
							// below puts them back.
							listStageBtns[i].HideUserInfo();
							listStageBtns[i].Renew(StageState, CurrentEpisodeIndex.get(), i, StarCount, DifficultyColorState, i);


							// A null parent is used as the test for not yet being in the scroll
							// list.
							if(listStageBtns[i].transform.parent == null){
								scrollList.AddItem((IUIListObject)listStageBtns[i].GetComponent<UIListItemContainer>());
							}
						}
						else{
							// Buttons past this episode's stage count leave the list but stay
							// pooled.
							if(listStageBtns[i].transform.parent != null){
								scrollList.RemoveItem((IUIListObject)listStageBtns[i].GetComponent<UIListItemContainer>(), false);
							}
						}
					}
					// Applied after items are added or removed so the list view matches the new
					// items.
					scrollList.UpdateCamera();

					// Update Episode Progress
					float PercentOfProgress = 0;
					if(StageIndexAckStarted >= 0){
						// Example: last state-2 stage index 4 of 10 stages gives 4 / 9 ≈ 0.44 and
						// the label "5/10"; with none the bar stays 0 and the label reads "0/10".
						PercentOfProgress = (StageIndexAckStarted) / (float)(ActualCountOfStage - 1);	// Index to Count
					}
					UT_StageProgress.Text = Mng_Text.CombineString(((StageIndexAckStarted + 1).ToString()), "/", ActualCountOfStage.ToString());// "1/1": Index to Count, count start with 0 from 0
					Prg_StageProgress.Value = PercentOfProgress;

					// Stars from all records of this episode against three per stage: 18 stars
					// over 10 stages shows "18/30" and a 0.6 bar.
					int TotalSumStarCount = 0;
					for(int i = 0; i < listStageRecord.Count; i++)//EpsidoeIndex
						if(CurrentEpisodeIndex.get() == listStageRecord[i].EpisodeIndex)
							TotalSumStarCount = TotalSumStarCount + listStageRecord[i].GetStarCount();

					int ActualCountOfStar = 3 * CV.GetCountOfStage(CurrentEpisodeIndex.get());

					UT_SumStarCount.Text = Mng_Text.CombineString(TotalSumStarCount.ToString(), "/" , ActualCountOfStar.ToString());	// "1/1": Index to Count, count start with 0 from 0
					// all Stages 3 star => (3stars * 8stages) = 24stars

					float PercentOfProgressBar = (float)TotalSumStarCount / (float)ActualCountOfStar;
					Prg_SumStarCount.Value = PercentOfProgressBar;


					// Selection may have been moved by the clear animation, so it is clamped again
					// before the list jumps to it instantly.
					CheckWrongSelectedEpisodeStage();
					scrollList.ScrollToItem(CurrentStageIndex.get(), 0f);


					// Restores the mode chosen before the rebuild; the handlers also reset
					// highlights and the side panel.
					if(CurrentPlayType == PlayType.Training){
						Click_BtnTraining();
					}
					else if(CurrentPlayType == PlayType.NewWeapon){
						Click_BtnNewWeapon();
					}
					else{
						SelectStage(CurrentStageIndex.get(), false);
					}
					// Restyles immediately so the jumped-to position looks right before any
					// scrolling happens.
					FixListScaleOrOpacity();

					Btn_Training.gameObject.SetActive(true);
					Btn_BossProfile.gameObject.SetActive(true);
					Btn_NewWeapon.gameObject.SetActive(false);

					// New weapon is offered on the frontier episode, and on the episode just
					// before it while the frontier is still locked.
					if( CurrentEpisodeIndex.get() == GameData.user.NextEpisode.get() ){
						Btn_NewWeapon.gameObject.SetActive(true);
					}
					else if( CurrentEpisodeIndex.get() + 1 == GameData.user.NextEpisode.get() ){
						bool TmpCanNotPlayByMaxEpisode = false;
						bool TmpCanNotPlayByEpisode = false;
						bool TmpCanNotPlayByStarCount = false;
						bool TmpCanNotPlayByUserLevel = false;
						bool TmpCanNotPlayByLeague = false;
						// Reuses NeedStarCount and SumStarCountPrevEpisode as scratch; they are
						// not read again on this branch.
						CheckCanPlayEpisode(CurrentEpisodeIndex.get() + 1, ref TmpCanNotPlayByMaxEpisode, ref TmpCanNotPlayByEpisode, ref TmpCanNotPlayByStarCount, ref TmpCanNotPlayByUserLevel, ref TmpCanNotPlayByLeague, ref NeedStarCount, ref SumStarCountPrevEpisode);
						if( TmpCanNotPlayByMaxEpisode || TmpCanNotPlayByEpisode || TmpCanNotPlayByStarCount || TmpCanNotPlayByUserLevel || TmpCanNotPlayByLeague ){
							Btn_NewWeapon.gameObject.SetActive(true);
						}
					}

					// In the first episode before any later one is reached, buttons unlock by
					// NextStage: boss profile at 3, new weapon at 9, training at 10.
					if( CurrentEpisodeIndex.get() == 0 && GameData.user.NextEpisode.get() <= 0 ){
						if( GameData.user.NextStage.get() < 9 ){
							Btn_NewWeapon.gameObject.SetActive(false);
						}

						if( GameData.user.NextStage.get() < 10 ){
							Btn_Training.gameObject.SetActive(false);
						}

						if( GameData.user.NextStage.get() < 3 ){
							Btn_BossProfile.gameObject.SetActive(false);
						}
					}

					// The new badge follows today's new-weapon play count and only updates while
					// the button is active.
					if( Btn_NewWeapon.gameObject.activeInHierarchy ){
						if( GameData.user.NewWeaponPlayToday.get() <= 0 ){
							GO_NewIcon_NewWeapon.SetActive(true);
						}
						else{
							GO_NewIcon_NewWeapon.SetActive(false);
						}
					}

					// Skipped while the clear animation is pending; the coroutine calls
					// CheckTutorial when it ends.
					if( !ShowAlreadyStageClear ) CheckTutorial();

                    // With no cached users for this episode a server request is made; otherwise
                    // cached users are shown at once.
                    if (CVUserInStage.GetCountOfUserInStage(CurrentEpisodeIndex.get()) <= 0)
                    {
                        if (GameServerManager.Instance != null)
                        {
                            GameServerManager.Instance.GetUserInStage(CurrentEpisodeIndex.get(), CurrentStageIndex.get());
                        }
                    }
                    else
                    {
                        ShowUser();
                    }
				}
				else{
					// The list is not built; FixedUpdate rebuilds after the episode download
					// widget goes inactive.
					OnDownload_Episode = true;
					if( DownloadAssetBundle_Episode != null ){
						DownloadAssetBundle_Episode.Init(package);
					}

					for(int i = 0; i < UI_CanPlay.Length; i++) UI_CanPlay[i].SetActive(false);
				}
			}
			else{
				//CanNotPlay
				CanPlayThisEpisode = false;

				// Locked episode: all playable UI is hidden and the requirement rows or
				// max-episode message shown.
				Image_BackGroundSmall.gameObject.SetActive(false);

				for(int i = 0; i < UI_CanPlay.Length; i++) UI_CanPlay[i].SetActive(false);
				for(int i = 0; i < UI_CanNotPlay.Length; i++) UI_CanNotPlay[i].SetActive(true);
				UI_CanNotPlayBySpec.SetActive(false);
				UI_CanNotPlayByMaxEpisode.SetActive(false);

				// PS_Checked
				if(!CanNotPlayByMaxEpisode){
					UI_CanNotPlayBySpec.SetActive(true);

					// Row 0 compares stages of the previous episode. Done is NextStage when the
					// previous episode is the frontier, 0 otherwise, and the full count once met:
					// locked episode 2 with NextEpisode 1, NextStage 6 and 10 stages shows "6/10".
					int Show_NeedValue1 = CV.GetCountOfStage(CurrentEpisodeIndex.get() - 1);
					int Show_DoneValue1 = 0;
					if(CanNotPlayByEpisode){
						PS_Checked[0].SetActive(false);
						if ((CurrentEpisodeIndex.get() - 1) == GameData.user.NextEpisode.get()) {
							Show_DoneValue1 = GameData.user.NextStage.get();
						}
						else {
							Show_DoneValue1 = 0;
						}
					}
					else{
						PS_Checked[0].SetActive(true);
						Show_DoneValue1 = Show_NeedValue1;
						}
					string Show_NeedValue1s = Mng_Text.CombineString("/", Show_NeedValue1.ToString());
					Show_NeedValue1s = Mng_Text.GetColorString(Show_NeedValue1s, "cyan");
					UT_CanNotPlayBySpecValue[0].Text = Mng_Text.CombineString( Show_DoneValue1.ToString(), Show_NeedValue1s );

					if(CanNotPlayByStarCount){
						PS_Checked[1].SetActive(false);
					}
					else{
						PS_Checked[1].SetActive(true);
					}
					// Row 1 shows stars earned in the previous episode against the amount
					// CheckCanPlayEpisode reported.
					string NeedStarCounts = Mng_Text.CombineString("/", NeedStarCount.ToString());
					NeedStarCounts = Mng_Text.GetColorString(NeedStarCounts, "cyan");
					UT_CanNotPlayBySpecValue[1].Text = Mng_Text.CombineString( SumStarCountPrevEpisode.ToString(), NeedStarCounts);



					if(CanNotPlayByUserLevel){
						PS_Checked[2].SetActive(false);
					}
					else{
						PS_Checked[2].SetActive(true);
					}
					// Both sides of the level row are shown plus one, so a stored level 4 against
					// a requirement of 5 reads "5/6".
					string NeedUserLevels = Mng_Text.CombineString("/", (CVStage.GetUserLevelPlayEpisode(CurrentEpisodeIndex.get()) + 1).ToString());
					NeedUserLevels = Mng_Text.GetColorString(NeedUserLevels, "cyan");
					UT_CanNotPlayBySpecValue[2].Text = Mng_Text.CombineString( (GameData.user.Level.get() + 1).ToString(), NeedUserLevels);



					if(CanNotPlayByLeague){
						PS_Checked[3].SetActive(false);
					}
					else{
						PS_Checked[3].SetActive(true);
					}
					// Row 3 compares league play count with the episode's required count.
					string NeedPlayCounts = Mng_Text.CombineString("/", CVStage.GetPlayCountPlayEpisode(CurrentEpisodeIndex.get()).ToString());
					NeedPlayCounts = Mng_Text.GetColorString(NeedPlayCounts, "cyan");
					UT_CanNotPlayBySpecValue[3].Text = Mng_Text.CombineString((GameData.record.PlayCount_League.get()).ToString(), NeedPlayCounts);
				}
				else{
					UI_CanNotPlayByMaxEpisode.SetActive(true);
				}

				// The preview is reset before a boss for this episode is created.
				previewInCanNotPlay.ResetChildVariables();
				previewInCanNotPlay.CreateBoss(CurrentEpisodeIndex.get(), true);
			}

		}

		// Recording the shown episode lets the next RenewAll skip the rebuild unless it changes or
		// is reset to -1.
		LastEpisodeIndex = CurrentEpisodeIndex.get();
		LastStageIndex = CurrentStageIndex.get();

		Btn_Left.SetControlState( UIButton.CONTROL_STATE.NORMAL );
		Btn_Right.SetControlState( UIButton.CONTROL_STATE.NORMAL );
		// Arrows are disabled at the ends of the 0 to 3 range kept by
		// CheckWrongSelectedEpisodeStage.
		if( CurrentEpisodeIndex.get() == 0 ){
			Btn_Left.SetControlState( UIButton.CONTROL_STATE.DISABLED );
		}
		else if( CurrentEpisodeIndex.get() == 3 ){
			Btn_Right.SetControlState( UIButton.CONTROL_STATE.DISABLED );
		}

		// Slots past NextEpisode are locked; the frontier slot after the first also needs enough
		// stars from the previous episode; index 3 and up is always locked. Example: frontier 1
		// needing 20 stars with 18 earned in episode 0 shows slot 1 locked.
		for(int i = 0; i < listSlotEpisode.Count; i++){
			bool IsPlayable = true;
			if(i > GameData.user.NextEpisode.get())
			{
				IsPlayable = false;
			}
			else if(i == GameData.user.NextEpisode.get() && i > 0){
				int Need = CVStarCount.GetNeedStarCountToPlayEpisode(i);
				int SumStar = 0;
				int index = i - 1;
				for(int j = 0; j < listStageRecord.Count; j++){
					if(listStageRecord[j].EpisodeIndex == index){
						SumStar += listStageRecord[j].GetStarCount();
					}
				}

				if (SumStar < Need) {
					IsPlayable = false;
				}
			}

			if (i >= 3) {
				IsPlayable = false;
			}

			listSlotEpisode[i].Renew(IsPlayable, CurrentEpisodeIndex.get());
		}
	}

#region Scene Click Function

	void Click_BtnLeft()
	{
		// RenewAll, reached through SelectEpisodeByTouch, is what updates the arrows and slots
		// afterwards.
		SelectEpisodeByTouch(CurrentEpisodeIndex.get() - 1);
	}

	void Click_BtnRight()
	{
		SelectEpisodeByTouch(CurrentEpisodeIndex.get() + 1);
	}

	//에피소드 선택만 변경한다.
	public void SelectEpisodeByTouch(int TmpEpisodeIndex)
	{
		if(!Mng_MainUI.instance.OnInitMainUI)// 메인 씬이 초기화 후에만 나올 수 있기 때문.
			Mng_Audios.instance.PlayOneShotAudioInMain(AudioEffectInMain.Click_BtnOn, true);

		// LastEpisodeIndex is not reset here, so choosing the already shown episode skips the
		// rebuild.
		CurrentEpisodeIndex.set(TmpEpisodeIndex);

		CheckWrongSelectedEpisodeStage();

		RenewAll();
	}
#endregion

	/// <summary>
	/// Clamps the episode to 0 to 3 and the stage to the episode's last index, then to progress: on
	/// the frontier episode the stage cannot pass NextStage, and beyond it the stage becomes 0.
	/// Example: frontier episode with NextStage 3 and stage 7 selected ends at 3.
	/// </summary>
	void CheckWrongSelectedEpisodeStage()
	{
		if(CurrentEpisodeIndex.get() < 0){
			CurrentEpisodeIndex.set(0);
		}
		else if(CurrentEpisodeIndex.get() > 3){
			CurrentEpisodeIndex.set(3);
		}

		int CountOfStage = CV.GetCountOfStage(CurrentEpisodeIndex.get());

		if(CurrentStageIndex.get() >= CountOfStage){
			CurrentStageIndex.set(CountOfStage - 1);
		}

		if(CurrentEpisodeIndex.get() == GameData.user.NextEpisode.get()){ //Equals
			if(CurrentStageIndex.get() > GameData.user.NextStage.get()){
				CurrentStageIndex.set(GameData.user.NextStage.get());
			}
		}
		else if(CurrentEpisodeIndex.get() > GameData.user.NextEpisode.get()){ //Out of range
			CurrentStageIndex.set(0);
		}
	}

	void UnSelectedAllStages()
	{
		for(int i = 0; i < listStageBtns.Count; i++) listStageBtns[i].UnSelected();
	}

	/// <summary>
	/// Selects a stage button and fills the stage panel. A stage past the player's progress is
	/// still highlighted with Selected(false), but its panel is hidden and no offers are checked.
	/// </summary>
	public void SelectStage(int TmpStageIndex, bool ByClick)
	{
		// Any stage download in progress is cancelled before the new stage is checked.
		OnDownload_Stage = false;
		if( DownloadAssetBundle_Stage != null ) DownloadAssetBundle_Stage.Hide();

		CurrentPlayType = PlayType.Mission;
		PS_SelectedTraining.gameObject.SetActive(false);
		PS_SelectedNewWeapon.gameObject.SetActive(false);

		CurrentStageIndex.set(TmpStageIndex);
		bool OutOfRange = false;
		if(CurrentEpisodeIndex.get() > GameData.user.NextEpisode.get()){
			OutOfRange = true;
		}
		if(CurrentEpisodeIndex.get() == GameData.user.NextEpisode.get()){
			if(CurrentStageIndex.get() > GameData.user.NextStage.get()){
				OutOfRange = true;
			}
		}

		popupStageInfo.ShowStageIndex(CurrentEpisodeIndex.get(), CurrentStageIndex.get());

		UnSelectedAllStages();

		listStageBtns[CurrentStageIndex.get()].Selected(!OutOfRange);

	    FixListScaleOrOpacity();

		if(!OutOfRange){
			// Map index picks the small background image for this episode and stage.
			int Map = CVStage.GetMapIndexInMission(CurrentEpisodeIndex.get(), CurrentStageIndex.get());
			Image_BackGroundSmall.gameObject.SetActive(true);
			RenderingEffect.instance.SetImageMiniBG(Image_BackGroundSmall, CurrentEpisodeIndex.get(), Map);

			SummeryStage SummeryStageVariables = GetSummeryStage(CurrentEpisodeIndex.get(), CurrentStageIndex.get());

			// The chosen summary is stored on the scene play data before the download check, even
			// if files are still missing.
			Mng_Scenes.instance.playData.SelectedSummeryStage = SummeryStageVariables;
			AssetBundlePackageForDownload package = Manager_AssetBundle.instance.GetAssetBundlePackageForDownloadByStage(SummeryStageVariables);
			if( package.listAssetBundlesDownload.Count <= 0 ){
				InitStageRecords();

				// A record with episode and stage -1 stands for no record; the loop replaces it
				// with a match when one exists.
				StageRecord TmpStageRecord = new StageRecord(-1, -1);
				if( listStageRecord != null && listStageRecord.Count > 0 ){
					for(int i = 0; i < listStageRecord.Count; i++)
						if(CurrentEpisodeIndex.get() == listStageRecord[i].EpisodeIndex)
							if(CurrentStageIndex.get() == listStageRecord[i].StageIndex){
								TmpStageRecord = listStageRecord[i];
								break;
							}
				}


				// Same default-then-search pattern for the demand spec, which is also stored on
				// the scene manager for later use.
				DemandSpec TmpDemandSpec = new DemandSpec(); TmpDemandSpec.Episode = -1; TmpDemandSpec.Stage = -1; TmpDemandSpec.Init();
				if( listDemandSpec != null && listDemandSpec.Count > 0 ){
					for(int i = 0; i < listDemandSpec.Count; i++)
						if(CurrentEpisodeIndex.get() == listDemandSpec[i].Episode)
							if(CurrentStageIndex.get() == listDemandSpec[i].Stage){
								TmpDemandSpec = listDemandSpec[i];
								break;
							}
				}
				Mng_Scenes.instance.demandSpec = TmpDemandSpec;

				popupStageInfo.RenewMission(CurrentEpisodeIndex.get(), CurrentStageIndex.get(), TmpStageRecord, SummeryStageVariables, TmpDemandSpec);


                //PSP-1206 4-4-5 Need Item Set Channel on May
                if (CurrentEpisodeIndex.get() <= 0)
                {
                    // First episode offers: stage index 7 for an item set, 8 for a consumable set,
                    // 9 for a one-time monthly VIP prompt, each only when NextStage equals that
                    // stage.
                    if (GameData.user.NextEpisode.get() <= 0)
                    {
                        if (CurrentStageIndex.get() == 7 && GameData.user.NextStage.get() == 7)
                        {// 1Episode 8Stage Equals
                            // The offer is saved and announced only if StartSaleItemSet actually
                            // switched the flag on.
                            if( GameData.iapdata.ItemSet_On.get() <= 0 ){
                                GameData.StartSaleItemSet(0);
                                if( GameData.iapdata.ItemSet_On.get() > 0 ){
                                    GameData.SaveGameData();
                                    Mng_MessageBox.instance.WalletRecommand(3, false);
                                }
                            }
                        }
                        else if (CurrentStageIndex.get() == 8 && GameData.user.NextStage.get() == 8) {
                            // The consumable offer needs fewer than five items summed across the
                            // three item counters.
                            int SumItemCount = GameData.user.Item0.get() + GameData.user.Item1.get() + GameData.user.Item2.get();
                            if (SumItemCount < 5) { //1Episode 9Stage Equals
                                if (GameData.iapdata.ConsumableSet_On.get() <= 0) {
                                    GameData.StartSaleConsumableSet();
                                    if( GameData.iapdata.ConsumableSet_On.get() > 0 ){
                                        GameData.SaveGameData();
                                        Mng_MessageBox.instance.WalletRecommand(2, false);
                                    }
                                }
                            }
                        }
                        else if (CurrentStageIndex.get() == 9 && GameData.user.NextStage.get() == 9)	// April
                        { //1Episode 10Stage Equals
                            if (GameData.iapdata.MonthVIP0_On.get() <= 0) {
                                // A PlayerPrefs flag limits the VIP prompt to one showing on this
                                // device.
                                int Visit = PlayerPrefs.GetInt("ShowMonthVIP0", 0);
                                if (Visit == 0) {
                                    Mng_MessageBox.instance.WalletRecommand(0, false);
                                    PlayerPrefs.SetInt("ShowMonthVIP0", 1);
                                }
                            }
                        }
                    }
                }
                else if (CurrentEpisodeIndex.get() == GameData.user.NextEpisode.get()) {
                    if (CurrentStageIndex.get() == 0 && GameData.user.NextStage.get() == 0) {
                        if( GameData.iapdata.ItemSet_On.get() <= 0 ){
                            GameData.StartSaleItemSet(CurrentEpisodeIndex.get());
                            if( GameData.iapdata.ItemSet_On.get() > 0 ){
                                GameData.SaveGameData();
                                Mng_MessageBox.instance.WalletRecommand(3, false);
                            }
                        }
                    }
                    else if (CurrentStageIndex.get() == 1 && GameData.user.NextStage.get() == 1) {
                        int SumItemCount = GameData.user.Item0.get() + GameData.user.Item1.get() + GameData.user.Item2.get();
                        if (SumItemCount < 5) {
                            if (GameData.iapdata.ConsumableSet_On.get() <= 0) {
                                GameData.StartSaleConsumableSet();
                                if( GameData.iapdata.ConsumableSet_On.get() > 0 ){
                                    GameData.SaveGameData();
                                    Mng_MessageBox.instance.WalletRecommand(2, false);
                                }
                            }
                        }
                    }
                }
            }
			else{
				// Missing files: the panel is hidden and the stage download widget started;
				// FixedUpdate rebuilds afterwards.
				popupStageInfo.UIDemandSpec.HideDialogue();
				popupStageInfo.AllHide();
				OnDownload_Stage = true;
				if( DownloadAssetBundle_Stage != null ){
					DownloadAssetBundle_Stage.Init(package);
				}
			}
		}
		else {
			Image_BackGroundSmall.gameObject.SetActive(false);
			popupStageInfo.UIDemandSpec.HideDialogue();
			popupStageInfo.Hide();
		}
	}

	public void GoToTarget(int StageIndex, float MovingAnimTime)
	{
		StartCoroutine( GoToTargetInCoroutine(StageIndex, MovingAnimTime) );
	}
	/// <summary>
	/// Waits a fixed step at a time until the list is active, scrolls, then waits one more step so
	/// positions have moved before restyling.
	/// </summary>
	IEnumerator GoToTargetInCoroutine(int StageIndex, float MovingAnimTime)
	{
		if( !scrollList.gameObject.activeInHierarchy ){
			while(true){
				yield return new WaitForFixedUpdate();
				if( scrollList.gameObject.activeInHierarchy ) break;
			}
		}

		scrollList.ScrollToItem(StageIndex, MovingAnimTime);//init으로 1로 되어 0으로 안바뀜
		yield return new WaitForFixedUpdate();
		FixListScaleOrOpacity();
	}

	public void Click_BtnTraining()
	{
		// Only episodes up to the frontier react; clicks on later episodes do nothing.
		if(CurrentEpisodeIndex.get() <= GameData.user.NextEpisode.get()){

			// Training stays locked in the first episode until NextStage 10; a stage-limit popup
			// is shown with the arguments 0 and 8 instead.
			if( GameData.user.NextEpisode.get() <= 0 && GameData.user.NextStage.get() < 10 ){
				Mng_MessageBox.instance.ShowPopupStageLimit(0, 8);
				return;
			}


			if(Mng_MainUI.instance.OnInitMainUI)// 메인 씬이 초기화 후에만 나올 수 있기 때문.
				Mng_Audios.instance.PlayOneShotAudioInMain(AudioEffectInMain.Click_BtnOn, true);

			OnDownload_Stage = false;
			if( DownloadAssetBundle_Stage != null ) DownloadAssetBundle_Stage.Hide();

			popupStageInfo.UIDemandSpec.HideDialogue();

			popupStageInfo.HideStageIndex();

			CurrentPlayType = PlayType.Training;
			UnSelectedAllStages();
			PS_SelectedTraining.gameObject.SetActive(true);
			PS_SelectedNewWeapon.gameObject.SetActive(false);

			Image_BackGroundSmall.gameObject.SetActive(false);

			int Clear_Training = GameData.GetClearCountTraining(CurrentEpisodeIndex.get());
			// Training packages are requested with an empty weapon bundle name; only the
			// new-weapon path supplies one.
			AssetBundlePackageForDownload package = Manager_AssetBundle.instance.GetAssetBundlePackageForDownloadByTraining(CurrentEpisodeIndex.get(), Clear_Training, string.Empty);
			if( package.listAssetBundlesDownload.Count <= 0 ){

				popupStageInfo.RenewTraining(
					CurrentEpisodeIndex.get(),
					Clear_Training
				);

				//CheckTutorial 강제 출력  // PSP-699
				if(Manager_Tutorial_Main.instance.StartTutorial(TutorialType.Training)){
					// When the training tutorial starts, an arrow points at the panel's Ready
					// button and an introduction dialogue is queued.
					Btn_Training.gameObject.SetActive(true);
					TutoArrowForTouch TmpTutoArrowForTouch = Mng_MessageBox.instance.GetTutoArrowForTouch();
					if(TmpTutoArrowForTouch != null){
						ArrowData TmpArrowData = new ArrowData(popupStageInfo.Btn_Ready.transform.position, 0f, popupStageInfo.Btn_Ready, popupStageInfo.Btn_Ready.gameObject);
						TmpTutoArrowForTouch.AddArrowData(TmpArrowData);
						TmpTutoArrowForTouch.Show();

						DialogueInPlay TmpDialogueInPlay = Manager_Tutorial_Main.instance.GetDialogueInPlay(false);
						TmpDialogueInPlay.AddDialogue(new DialogueContent(DialogueCharacter.TeamLeader, Localization.instance.Get("Tuto_Training0"), new Vector2(0.4f, 0.5f), true, true));
						TmpDialogueInPlay.Show();
					}
				}
			}
			else{
				popupStageInfo.AllHide();
				OnDownload_Stage = true;
				if( DownloadAssetBundle_Stage != null ){
					DownloadAssetBundle_Stage.Init(package);
				}
			}
		}
	}

	/// <summary>
	/// Selects the new-weapon mode for the current episode and stores the target weapon type and
	/// level once the needed bundles are present.
	/// </summary>
	public void Click_BtnNewWeapon()
	{
		if(CurrentEpisodeIndex.get() <= GameData.user.NextEpisode.get()){

			if(Mng_MainUI.instance.OnInitMainUI)// 메인 씬이 초기화 후에만 나올 수 있기 때문.
				Mng_Audios.instance.PlayOneShotAudioInMain(AudioEffectInMain.Click_BtnOn, true);

			OnDownload_Stage = false;
			if( DownloadAssetBundle_Stage != null ) DownloadAssetBundle_Stage.Hide();

			popupStageInfo.UIDemandSpec.HideDialogue();

			popupStageInfo.HideStageIndex();

			CurrentPlayType = PlayType.NewWeapon;
			UnSelectedAllStages();
			PS_SelectedNewWeapon.gameObject.SetActive(true);
			PS_SelectedTraining.gameObject.SetActive(false);

			Image_BackGroundSmall.gameObject.SetActive(false);

			int episodeIndex = CurrentEpisodeIndex.get();
			// Episodes 3 and up use episode 2's weapon, so weaponType = 2 * index + 1 gives 1, 3
			// or 5.
			if(3 <= episodeIndex) episodeIndex = 2;
			int weaponType = episodeIndex * 2 + 1;
			int weaponLevel = 0;
			// Level is the highest among weapons whose class equals the episode; finding any
			// weapon of a higher class sets it to 18. Example: class-1 weapons at levels 5 and 7
			// give 7 for episode 1.
			for(int i = 0; i < GameData.weapons.Count; i++){
				if(episodeIndex == GameData.weapons[i].GetClass()){
					if(weaponLevel < GameData.weapons[i].Level.get()){
						weaponLevel = GameData.weapons[i].Level.get();
					}
				}
				else if(episodeIndex < GameData.weapons[i].GetClass()){
					weaponLevel = 18;
					break;
				}
			}

			if( 18 <= weaponLevel ){ weaponLevel = 18;	// 최종 임무 이후 새로운 무기는 레벨 18로 설정한다. (임시)
			}

			int Clear_Training = GameData.GetClearCountTraining(CurrentEpisodeIndex.get());
			// Bundle name is "playerweapon_" plus the type, for example "playerweapon_3" in
			// episode 1.
			string strWeaponAssetBundleName = "playerweapon_" + weaponType.ToString();
			AssetBundlePackageForDownload package = Manager_AssetBundle.instance.GetAssetBundlePackageForDownloadByTraining(CurrentEpisodeIndex.get(), Clear_Training, strWeaponAssetBundleName);
			if( package.listAssetBundlesDownload.Count <= 0 ){

				// Target weapon is written only after the download check passes.
				Mng_Scenes.instance.playData.targetWeapon.Type.set(weaponType);
				Mng_Scenes.instance.playData.targetWeapon.Level.set(weaponLevel);

				popupStageInfo.RenewNewWeapon(
					CurrentEpisodeIndex.get(),
					Clear_Training
				);
			}
			else{
				popupStageInfo.AllHide();
				OnDownload_Stage = true;
				if( DownloadAssetBundle_Stage != null ){
					DownloadAssetBundle_Stage.Init(package);
				}
			}
		}
	}


	void Click_BtnShowBoss()
	{
		Mng_PopupInLobby.instance.Show_PopupBossInfo(CurrentEpisodeIndex.get());
	}


	public void Click_BtnRankEpisode()
	{
		// Returning to mission mode here makes the next RenewAll reselect a stage rather than
		// training or new weapon.
		CurrentPlayType = PlayType.Mission;

		Mng_PopupInLobby.instance.Show_PopupRankEpisode(CurrentEpisodeIndex.get());

	}

	/// <summary>
	/// True only for boss or middle-boss stages; the first summary entry matching episode and stage
	/// decides, and an unknown stage returns false.
	/// </summary>
	public bool IsBlockedStage(int TmpEpisodeIndex, int TmpStageIndex)
	{
		bool HasBlockedStage = false;
		InitSummaryMission();
		if( summaryMission != null ){
			for(int i = 0; i < summaryMission.listSummaryStage.Count; i++){
				if(summaryMission.listSummaryStage[i].Episode == TmpEpisodeIndex){
					if(summaryMission.listSummaryStage[i].Stage == TmpStageIndex){
						if(summaryMission.listSummaryStage[i].goalType == PlayGoalType.Boss || summaryMission.listSummaryStage[i].goalType == PlayGoalType.MiddileBoss)
							HasBlockedStage = true;
						break;
					}
				}
			}
		}
		return HasBlockedStage;
	}

	public static void InitSummaryMission()
	{
		// Loads only while null, so a null result is fetched again on the next call.
		if (summaryMission == null)
		{
			summaryMission = LevelDesignData.GetAllSummaryMission();
		}
	}

	public static SummeryEpisode GetSummeryEpisode(int TmpEpisodeIndex)
	{
		// Falls back to a new SummeryEpisode for the index when no summary matches.
		SummeryEpisode ResultObject = new SummeryEpisode(TmpEpisodeIndex);

		InitSummaryMission();
		if( summaryMission != null ){
			for(int i = 0; i < summaryMission.listSummaryEpisode.Count; i++){
				if(summaryMission.listSummaryEpisode[i].Episode == TmpEpisodeIndex){
					ResultObject = summaryMission.listSummaryEpisode[i];
					break;
				}
			}
		}
		return ResultObject;
	}

	public static SummeryStage GetSummeryStage(int TmpEpisodeIndex, int TmpStageIndex)
	{
		// Fallback has only Episode and Stage set; it is returned when no summary entry matches.
		SummeryStage ResultObject = new SummeryStage();
		ResultObject.Episode = TmpEpisodeIndex;
		ResultObject.Stage = TmpStageIndex;

		InitSummaryMission();
		if( summaryMission != null ){
			for(int i = 0; i < summaryMission.listSummaryStage.Count; i++){
				if(summaryMission.listSummaryStage[i].Episode == TmpEpisodeIndex){
					if(summaryMission.listSummaryStage[i].Stage == TmpStageIndex){
						ResultObject = summaryMission.listSummaryStage[i];
						break;
					}
				}
			}
		}
		return ResultObject;
	}

	void StartClearStageAnim(int CurrentIndex)
	{
		StartCoroutine(StartClearStageAnimInCoroutine(CurrentIndex));
	}
	/// <summary>
	/// Plays the bullet-mark animation on a cleared stage button, then unlocks the next stage or
	/// moves to the next episode. Input and the escape key stay blocked throughout.
	/// </summary>
	IEnumerator StartClearStageAnimInCoroutine(int CurrentIndex)
	{
		UIManager.instance.LockInput();
		if( Mng_MessageBox.instance != null )
			Mng_MessageBox.instance.SetStateBlockEscape(true);

		while(true){
			// Waits each fixed step until the scene's block button is inactive, then 0.35 s more
			// before any effect starts.
			if( !Mng_Scenes.instance.Btn_Block.gameObject.activeInHierarchy ) break;
			yield return new WaitForFixedUpdate();
		}
		yield return new WaitForSeconds(0.35f);


		// An out-of-range index skips the effects but still runs the unlock step below.
		if( CurrentIndex >= 0 && CurrentIndex < listStageBtns.Count ){

		// Prefabs are activated so clones start active, and deactivated again after the loop.
		Manager_PrefabsInMain.instance.Prefab_Effect_BulletMark.gameObject.SetActive(true);
		Manager_PrefabsInMain.instance.Prefab_Effect_BulletMarkSmokeSmall.gameObject.SetActive(true);
		Manager_PrefabsInMain.instance.Prefab_Effect_BulletMarkSmokeBig.gameObject.SetActive(true);

		PackedSprite PrefabEffect = Manager_PrefabsInMain.instance.Prefab_Effect_BulletMark;
		GameObject PrefabSmokeSmall = Manager_PrefabsInMain.instance.Prefab_Effect_BulletMarkSmokeSmall;
		GameObject PrefabSmokeBig = Manager_PrefabsInMain.instance.Prefab_Effect_BulletMarkSmokeBig;

		BulletMarkPos[] marks = listStageBtns[CurrentIndex].GetBulletMarkPos();
		if( marks != null ){
			for(int i=0; i<marks.Length; i++)
			{
				listStageBtns[CurrentIndex].PS_BulletMarks[marks[i].Index].gameObject.SetActive(true);	// 총알 구멍 안 뚫린 이미지 숨기기
				Vector3 TmpSpawnPos = listStageBtns[CurrentIndex].PS_BulletMarks[marks[i].Index].transform.position;
				// Effects spawn 5 units toward negative z from each mark.
				TmpSpawnPos.z = TmpSpawnPos.z - 5f;

				//현재 뚫린 총알 이미지 체크
				PackedSprite TmpEffect = (PackedSprite)PackedSprite.Instantiate(PrefabEffect, TmpSpawnPos, Quaternion.identity);
				if(TmpEffect != null){
					// The i-th effect uses animation i when the sprite has that many.
					if(i < TmpEffect.animations.Length) TmpEffect.defaultAnim = i;
				}

				Mng_Audios.instance.PlayOneShotAudioInMain(AudioEffectInMain.StageClearFire, true);

				RenderingEffect.instance.StartShake(listStageBtns[CurrentIndex].UI, 0.15f, 10f);

				GameObject TmpPrefabSmokeSmall = (GameObject)GameObject.Instantiate(PrefabSmokeSmall, TmpSpawnPos, Quaternion.identity);
				GameObject TmpPrefabSmokeBig = (GameObject)GameObject.Instantiate(PrefabSmokeBig, TmpSpawnPos, Quaternion.identity);

				// Smoke clones are destroyed after 3 s; the marks fire 0.15 s apart.
				Destroy(TmpPrefabSmokeSmall, 3);
				Destroy(TmpPrefabSmokeBig, 3);
				yield return new WaitForSeconds(0.15f);
			}
		}

		Manager_PrefabsInMain.instance.Prefab_Effect_BulletMark.gameObject.SetActive(false);
		Manager_PrefabsInMain.instance.Prefab_Effect_BulletMarkSmokeSmall.gameObject.SetActive(false);
		Manager_PrefabsInMain.instance.Prefab_Effect_BulletMarkSmokeBig.gameObject.SetActive(false);

		// Casing sound plays 0.75 s after the last mark, followed by another 0.75 s pause.
		yield return new WaitForSeconds(0.75f);
		Mng_Audios.instance.PlayOneShotAudioInMain(AudioEffectInMain.StageClearCasing, true);
		yield return new WaitForSeconds(0.75f);

		}

		float BlockDelayTime = 0f;
		// A following stage is set to state 1 and scrolled to over 0.5 s; after the episode's last
		// stage the popup moves right to the next episode instead.
		int NextStageIndex = CurrentIndex + 1;
		int MaxStageCount = CV.GetCountOfStage(CurrentEpisodeIndex.get());
		if(NextStageIndex < MaxStageCount){

			if(NextStageIndex < listStageBtns.Count){

				listStageBtns[NextStageIndex].RenewStageState(1);
				BlockDelayTime = 0.5f;
				GoToTarget(NextStageIndex, BlockDelayTime);
			}
		}
		else{
			Click_BtnRight();
		}

		// Input is unlocked only after the scroll time has passed, then tutorials are checked.
		if( 0f < BlockDelayTime )	yield return new WaitForSeconds(BlockDelayTime);
		UIManager.instance.UnlockInput();
		if( Mng_MessageBox.instance != null )
			Mng_MessageBox.instance.SetStateBlockEscape(false);

		CheckTutorial();
	}

	/// <summary>
	/// Runs only while viewing episode 0 with the frontier still at episode 0. The four tutorial
	/// step checks are tried in order; if none leads to the Ready arrow, the current stage index 2,
	/// 3 or 4 picks a further prompt.
	/// </summary>
	public void CheckTutorial()
	{
		// scene loginpop popup_stageinfo EP1 tuto start
		if (CurrentEpisodeIndex.get() == 0 && GameData.user.NextEpisode.get() == 0) {
			bool GoToStat = false;
			// Only these two steps lead to the Ready-button arrow; the armour and boss-profile
			// steps hide the dialogue instead, and the boss-profile step also resets tutorials.
			if (Manager_Tutorial_Main.instance.CheckTutorial (TutorialType.GoToMission, 2)) {
				GoToStat = true;
			} else if (Manager_Tutorial_Main.instance.CheckTutorial (TutorialType.UpgradeWeapon, 6)) {
				GoToStat = true;
			} else if (Manager_Tutorial_Main.instance.CheckTutorial (TutorialType.UpgradeArmor, 6)) {
				Manager_Tutorial_Main.instance.GetDialogueInPlay (false).Hide ();
			} else if (Manager_Tutorial_Main.instance.CheckTutorial (TutorialType.BossProfile, 2)) {
				Manager_Tutorial_Main.instance.ResetTutorial ();
				Manager_Tutorial_Main.instance.GetDialogueInPlay (false).Hide ();
				Mng_MainUI.instance.CheckEvent ();
			}

			if (GoToStat) {
				TutoArrowForTouch TmpTutoArrowForTouch = Mng_MessageBox.instance.GetTutoArrowForTouch ();
				
					if (TmpTutoArrowForTouch != null) {
						ArrowData TmpArrowData = new ArrowData (popupStageInfo.Btn_Ready.transform.position, 0f, popupStageInfo.Btn_Ready, popupStageInfo.Btn_Ready.gameObject);
						TmpTutoArrowForTouch.AddArrowData (TmpArrowData);
						TmpTutoArrowForTouch.Show ();
						Manager_Tutorial_Main.instance.GetDialogueInPlay (false).Hide ();
					}
			} else if (CurrentStageIndex.get () == 2) {
				if (Manager_Tutorial_Main.instance.StartTutorial (TutorialType.PurchaseItems)) {
					TutoArrowForTouch TmpTutoArrowForTouch = Mng_MessageBox.instance.GetTutoArrowForTouch ();
					if (TmpTutoArrowForTouch != null) {
						ArrowData TmpArrowData = new ArrowData (popupStageInfo.Btn_Ready.transform.position, 0f, popupStageInfo.Btn_Ready, popupStageInfo.Btn_Ready.gameObject);
						TmpTutoArrowForTouch.AddArrowData (TmpArrowData);
						TmpTutoArrowForTouch.Show ();

						DialogueInPlay TmpDialogueInPlay = Manager_Tutorial_Main.instance.GetDialogueInPlay (false);
						TmpDialogueInPlay.AddDialogue (new DialogueContent (DialogueCharacter.TeamLeader, Localization.instance.Get ("Tuto_PurchaseItems0"), new Vector2 (0.4f, 0.5f), true, true));
						TmpDialogueInPlay.Show ();
					}
				}
			} else if (CurrentStageIndex.get () == 3) {//	PSP-699
				if (Manager_Tutorial_Main.instance.StartTutorial (TutorialType.BossProfile)) {
					Btn_BossProfile.gameObject.SetActive (true);
					TutoArrowForTouch TmpTutoArrowForTouch = Mng_MessageBox.instance.GetTutoArrowForTouch ();
					if (TmpTutoArrowForTouch != null) {
						ArrowData TmpArrowData = new ArrowData (Btn_BossProfile.transform.position, 225f, Btn_BossProfile, Btn_BossProfile.gameObject);
						TmpTutoArrowForTouch.AddArrowData (TmpArrowData);
						TmpTutoArrowForTouch.Show ();

						DialogueInPlay TmpDialogueInPlay = Manager_Tutorial_Main.instance.GetDialogueInPlay (false);
						TmpDialogueInPlay.AddDialogue (new DialogueContent (DialogueCharacter.TeamLeader, Localization.instance.Get ("Tuto_BossProfile0"), new Vector2 (0.4f, 0.5f), true, true));
						TmpDialogueInPlay.Show ();
					}
				}
			} else if(CurrentStageIndex.get() == 4){
				// The rating flag is saved before the popup is requested, so it is asked for at
				// most once.
				if(GameData.user.IsRating.get() <= 0){
					GameData.user.IsRating.set(1);
					GameData.SaveGameData();
					if(Manager_GameCenter.Instance != null){
						Manager_GameCenter.Instance.ShowRatingPopup();
					}
				}
			}
		}
	}

	/// <summary>
	/// Reports every unmet unlock requirement for an episode. Flags are only ever set to true, so
	/// callers must pass them in as false; NeedStarCount and SumStarCountPrevEpisode are always
	/// overwritten.
	/// </summary>
	private void CheckCanPlayEpisode(int TmpEpisode, ref bool CanNotPlayByMaxEpisode, ref bool CanNotPlayByEpisode, ref bool CanNotPlayByStarCount, ref bool CanNotPlayByUserLevel, ref bool CanNotPlayByLeague, ref int NeedStarCount, ref int SumStarCountPrevEpisode)
	{
		NeedStarCount = CVStarCount.GetNeedStarCountToPlayEpisode(TmpEpisode);
		SumStarCountPrevEpisode = 0;

		//MaxStageCount Check
		if( TmpEpisode >= 3 ) CanNotPlayByMaxEpisode = true;

		if(TmpEpisode > GameData.user.NextEpisode.get()){
			CanNotPlayByEpisode = true;
		}

		if( GameData.user.Level.get() < CVStage.GetUserLevelPlayEpisode(TmpEpisode) ){
			CanNotPlayByUserLevel = true;
		}

		if( GameData.record.PlayCount_League.get() < CVStage.GetPlayCountPlayEpisode(TmpEpisode) ){
			CanNotPlayByLeague = true;
		}

		// Episode 0 has no star requirement, so its sum stays 0 and the star flag is never raised.
		if(TmpEpisode > 0){
			int PrevEpisodeIndex = TmpEpisode - 1;
			for(int i = 0; i < listStageRecord.Count; i++){
				if(listStageRecord[i].EpisodeIndex == PrevEpisodeIndex){
					SumStarCountPrevEpisode = SumStarCountPrevEpisode + listStageRecord[i].GetStarCount();
				}
			}

			if(SumStarCountPrevEpisode < NeedStarCount){
				CanNotPlayByStarCount = true;
			}
		}
	}

	/// <summary>
	/// Clears every button's user display, then shows each cached user on its stage button; entries
	/// whose stage index reaches past the pool are ignored.
	/// </summary>
	public void ShowUser()
	{
		for(int i = 0; i < listStageBtns.Count; i++)
			listStageBtns[i].HideUserInfo();

		List<UserInStage> tmp = CVUserInStage.GetUserInStages(CurrentEpisodeIndex.get());
		if (tmp != null) {
			for(int i = 0; i < tmp.Count; i++){
				if (tmp [i].stage < listStageBtns.Count) {
					listStageBtns [tmp [i].stage].ShowUserInfo (tmp [i]);
				}
			}
		}
	}

}
