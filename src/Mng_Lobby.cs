/*
 * Runs the lobby screen. Show activates it, runs the first matching tutorial step, and fills every
 * panel through RenewAll from GameData and Manager_CV values. The free gold, free cash and random
 * gift panels show progress toward timed or counted rewards, and the Click_ handlers pay these
 * out, save GameData and redraw. FixedUpdate redraws the gold and cash panels about once a second.
 * OnConsumeGold is shared between the claim animation and the periodic redraw so the draining gold
 * counter is not overwritten while it plays.
 */
using UnityEngine;
using System;
using System.Collections;

public class Mng_Lobby : MonoBehaviour {

	// 배경 관련
	public PackedSprite PS_BackGround;
	
	// 캐릭터 관련
	public PreviewCharacter previewCharacter;
	
	// 미션
	public GameObject UI_Mission;
	public UIProgressBar Prg_ProgressRate;
	public UI_Price UI_Price_Progress;
	public UnityText UT_ProgressRate;
	public UnityText	UT_EpisodeName;
	public UIButton Btn_Mission;
	public PackedSprite PS_ImageMission;
	
	// 랭킹
	public GameObject UI_League;
	
	public PackedSprite	PS_RankClass;
	public UnityText  	UT_RankClass;
	public UnityText	UT_RankClassExpRate;
	public UI_Price 	UI_Price_LeaguePoint;
	public UI_Price		UI_Price_LeaguePointWeekly;
	
	public UIProgressBar	Prg_League;
	public UIButton  Btn_League;
	public PackedSprite PS_ImageLeague;
	
	// 무료 골드
	public UnityText	UT_Gold_Max;
	public UnityText	UT_Gold_Current;
	public UnityText	UT_Gold_Time;
	public UnityText	UT_Gold_Rate;
	public UIProgressBar	Prg_Gold;
	
	
	// 캐시 무료
	public UnityText	UT_Cash_Value;
	public UnityText	UT_Cash_Title;
	public UnityText	UT_Cash_Time;
	public UnityText	UT_Cash_Rate;
	public UIProgressBar	Prg_Cash;
	
	// 랜덤 선물 무료
	public UnityText	UT_RandomGift_Rate;
	public UnityText	UT_RandomGift_Title;
	public UnityText	UT_RandomGift_Value;
	public UIProgressBar	Prg_RandomGift;
	
	// 버튼
	public UIButton	Btn_WeaponParts;
	public UIButton	Btn_Runes;
	public UIButton	Btn_PurchaseBox;
	
	public GameObject UI_BlackList;

	/// <summary>
	/// Seconds accumulated since the last periodic redraw in FixedUpdate.
	/// </summary>
	float		DeltaTimeRenew;
	
	/// <summary>
	/// True while the gold-drain coroutine runs; it blocks new gold claims and the periodic gold
	/// redraw.
	/// </summary>
	bool		OnConsumeGold = false;

	public void Show(){

		UI_BlackList.SetActive(false);
		// Any positive IsBlackList value shows the blacklist panel.
		if(GameData.game.IsBlackList.get() > 0) {
			UI_BlackList.SetActive(true);
		}

		Mng_MainUI.instance.ChangeCoinType(0);

		Mng_Scenes.instance.mainsceneType = MainSceneType.Lobby;
		gameObject.SetActive(true);
		
		Manager_BackGround.instance.SetActiveBGAndLight(false);

        // Reset before RenewAll because deactivating the GameObject in Hide stops a running drain
        // coroutine before that coroutine can clear the flag.
        OnConsumeGold = false;
		RenewAll();
		
		// Only the first tutorial that StartTutorial accepts gets its arrow and dialogue. The
		// arrow points at the mission panel, the purchase-box button or the runes button, in that
		// order of the branches.
		if(Manager_Tutorial_Main.instance.StartTutorial(TutorialType.GoToMission)) {
			TutoArrowForTouch TmpTutoArrowForTouch = Mng_MessageBox.instance.GetTutoArrowForTouch();
			if(TmpTutoArrowForTouch != null) {
				ArrowData TmpArrowData = new ArrowData(UI_Mission.transform.position, 0, Btn_Mission, UI_Mission);
				TmpTutoArrowForTouch.AddArrowData(TmpArrowData);
				TmpTutoArrowForTouch.Show();
				
				DialogueInPlay TmpDialogueInPlay = Manager_Tutorial_Main.instance.GetDialogueInPlay(false);
				TmpDialogueInPlay.AddDialogue(new DialogueContent(DialogueCharacter.TeamLeader, Localization.instance.Get("Tuto_GoToMission0"), new Vector2(0.3f,0.175f), true, true));
				TmpDialogueInPlay.Show();
			}
		} else if(Manager_Tutorial_Main.instance.StartTutorial(TutorialType.GetRune)) {
			TutoArrowForTouch TmpTutoArrowForTouch = Mng_MessageBox.instance.GetTutoArrowForTouch();
			if(TmpTutoArrowForTouch != null) {
				ArrowData TmpArrowData = new ArrowData(Btn_PurchaseBox.transform.position, 0, Btn_PurchaseBox, Btn_PurchaseBox.gameObject);
				TmpTutoArrowForTouch.AddArrowData(TmpArrowData);
				TmpTutoArrowForTouch.Show();
				
				DialogueInPlay TmpDialogueInPlay = Manager_Tutorial_Main.instance.GetDialogueInPlay(false);
				TmpDialogueInPlay.AddDialogue(new DialogueContent(DialogueCharacter.TeamLeader, Localization.instance.Get("Tuto_GetRune0"), new Vector2(0.3f,0.55f), true, true));
				TmpDialogueInPlay.Show();
			}
		} else if(Manager_Tutorial_Main.instance.StartTutorial(TutorialType.EquipRune)) {
			TutoArrowForTouch TmpTutoArrowForTouch = Mng_MessageBox.instance.GetTutoArrowForTouch();
			if(TmpTutoArrowForTouch != null) {
				ArrowData TmpArrowData = new ArrowData(Btn_Runes.transform.position, 0, Btn_Runes, Btn_Runes.gameObject);
				TmpTutoArrowForTouch.AddArrowData(TmpArrowData);
				TmpTutoArrowForTouch.Show();
				
				DialogueInPlay TmpDialogueInPlay = Manager_Tutorial_Main.instance.GetDialogueInPlay(false);
				TmpDialogueInPlay.AddDialogue(new DialogueContent(DialogueCharacter.TeamLeader, Localization.instance.Get("Tuto_EquipRune0"), new Vector2(0.3f,0.55f), true, true));
				TmpDialogueInPlay.Show();
			}
		} else if(Manager_Tutorial_Main.instance.CheckTutorial(TutorialType.EquipRune, 6)) {
			if(GameData.tutorial.EquipRune.get() <= 0) {
				GameData.tutorial.ClearTutorial(TutorialType.EquipRune);
				GameData.SaveGameData();
			}
			
			Manager_Tutorial_Main.instance.GetDialogueInPlay(false).Hide();
			Manager_Tutorial_Main.instance.ResetTutorial();
		}
		
		
		// The interstitial is skipped when no AdMob manager exists in the scene.
		if(Manager_AdMob.instance != null) {
			Manager_AdMob.instance.ShowInterstitial(false);
		}
	}

	public void Hide() {

        // Returning early keeps a repeated Hide from clearing the preview and switching the
        // background again.
        if (!gameObject.activeInHierarchy) return;

		previewCharacter.RemoveAll();
		gameObject.SetActive(false);
		
		Manager_BackGround.instance.SetActiveBGAndLight(true);
	}
	
	public void RenewAll() {
		
		RenewCharacter();
		Renew_BtnMission();
		Renew_BtnLeague();
		
		Renew_BtnFreeGold();
		Renew_BtnFreeCash();
		Renew_BtnFreeRandomGift();
	}
	
	
	void RenewCharacter() {
		previewCharacter.ResetChildVariables();

		int CharacterType = GameData.equipstate.CharacterType.get();
		
		// A negative character type leaves the preview empty after the reset.
		if(CharacterType >= 0) {
			previewCharacter.CreateCharacter(CharacterType, GameData.equipstate.WeaponType.get(), true);
		}
	}

	void Renew_BtnMission() {

			int TmpEpisode = GameData.user.NextEpisode.get();
			int TmpStage = GameData.user.NextStage.get();

			// Episode 3 or later is shown as the last stage of episode 2.
			if (TmpEpisode >= 3)
            {
                TmpEpisode = 2;
                TmpStage = CV.GetCountOfStage(TmpEpisode) - 1;
            }

            // The stage is decremented before display. With 10 stages and NextStage 5, TmpStage
            // becomes 4, shown as 5/10 with rate 4/9, which displays as 44%. NextStage 0 gives -1,
            // shown as 0/10 with rate 0.
            TmpStage--;
			int CurrStageCount = CV.GetCountOfStage(TmpEpisode);

			UT_EpisodeName.Text = Localization.instance.Get("EpisodeName" + TmpEpisode);

			UI_Price_Progress.Text = (TmpStage+1).ToString("N0") + "/" + CurrStageCount.ToString("N0");

			float PrgRate = 0;
			if(TmpStage >= 0) {
				PrgRate = (float)TmpStage / (float)(CurrStageCount-1);
			}
			
			Prg_ProgressRate.Value = PrgRate;
			UT_ProgressRate.Text = (PrgRate * 100f).ToString("N0") + "%";

			// Read again because TmpStage was decremented above; the map image uses the
			// undecremented stage.
			TmpEpisode = GameData.user.NextEpisode.get();
			TmpStage = GameData.user.NextStage.get();

			if (TmpEpisode >= 3)
			{
				TmpEpisode = 2;
				TmpStage = CV.GetCountOfStage(TmpEpisode) - 1;
			}

            int TmpMapIndex = CVStage.GetMapIndexInMission(TmpEpisode, TmpStage);
			
			PS_ImageMission.gameObject.SetActive(true);
			RenderingEffect.instance.SetImageMiniBG(PS_ImageMission, TmpEpisode, TmpMapIndex);

    }
	
	void Renew_BtnLeague() {
		
		// Share of experience toward the next rank class. For example, 150 of 300 gives 0.5, shown
		// as 50%.
		float expRate = (float)GameData.user.RankClassExp.get() / (float)CVUserLevel.GetExpForUpRankClass(GameData.user.RankClass.get());
		Prg_League.Value = expRate;
		
		UT_RankClassExpRate.Text = (expRate * 100f).ToString("N0") + "%";

		RenderingEffect.instance.SetImageRankClass(PS_RankClass, UT_RankClass, GameData.user.RankClass.get(), 0);

		UI_Price_LeaguePointWeekly.Text = GameData.user.LeaguePointWeekly.get().ToString("N0");
		UI_Price_LeaguePoint.Text = GameData.user.LeaguePoint.get().ToString("N0");

		PS_ImageLeague.gameObject.SetActive(true);
		
		// The int overload of Range excludes the upper bound, so one of three textures, 0 to 2, is
		// picked on every redraw.
		int RandomStage = UnityEngine.Random.Range(0, 3);
		Manager_Resources.instance.SetTexture(PS_ImageLeague, "texture_default", "LeagueStageMap_" + RandomStage);
	}
	
	/// <summary>
	/// Gold builds up linearly from the saved start time over FreeGoldHours. With 4 hours (14400 s)
	/// and 3600 s elapsed, the rate is 0.25, so a total of 1000 shows 250 and 25%. The total is the
	/// stage gold for FreeGoldEpisode and FreeGoldStage, scaled by FreeGoldRate and truncated to
	/// int.
	/// </summary>
	public void Renew_BtnFreeGold() {
		
		bool ProblemFreeGoldTime = false;
		
		try {
			if(!string.IsNullOrEmpty(GameData.user.FreeGoldTime.get())) {
				
				// The start time is stored as a yyyyMMddHHmmss string and compared with server
				// time, not the device clock.
				DateTime StartTime = System.DateTime.ParseExact(GameData.user.FreeGoldTime.get(), "yyyyMMddHHmmss", null);
				TimeSpan TS = GameServerManager.GetCurrentServerTime() - StartTime;
				
				if(TS.TotalSeconds >= 0) {
					
					float FullSec = Manager_CV.FreeGoldHours.get() * 60f * 60f;
					
					float Rate = (float)((float)TS.TotalSeconds / (float)FullSec);
					
					if(Rate > 1) {
						Rate = 1;
					}
					
					Prg_Gold.Value = Rate;
					UT_Gold_Rate.Text = (Rate*100).ToString("N0") + "%";
					
					int PotentialGold = CVReward.GetGoldStage(GameData.user.FreeGoldEpisode.get(), GameData.user.FreeGoldStage.get(), false);
					int TotalGold = (int)(PotentialGold * Manager_CV.FreeGoldRate.get());
					
					int CurrGold = (int)(TotalGold * Rate);
					
					UT_Gold_Current.Text = CurrGold.ToString("N0");
					UT_Gold_Max.Text = TotalGold.ToString("N0");
					
					if(Rate < 1) {
						DateTime EndTime = StartTime.AddHours(Manager_CV.FreeGoldHours.get());
						
						TS = (EndTime - GameServerManager.GetCurrentServerTime());
						
						// Time left until StartTime plus FreeGoldHours, shown as HH:MM:SS from the
						// span's Hours, Minutes and Seconds.
						string Text_RemainTime = TS.Hours.ToString("00") + ":" + TS.Minutes.ToString("00") + ":" + TS.Seconds.ToString("00");
						UT_Gold_Time.Text = Text_RemainTime;
						
					} else {
						UT_Gold_Time.Text = string.Empty;
					}
					
					
				} else {
					ProblemFreeGoldTime = true;
				}
				
			} else {
				ProblemFreeGoldTime = true;
			}
		} catch {
			ProblemFreeGoldTime = true;
		}
		
		// An empty, unparsable or future start time resets the timer and saves. The method then
		// calls itself again to draw from the reset value.
		if(ProblemFreeGoldTime) {
			GameData.user.ResetFreeGoldTime();
			GameData.SaveGameData();
			
			Renew_BtnFreeGold();
		}
		
		
	}
	
	public void Renew_BtnFreeCash() {
		
		string TitleCode = string.Empty;
		
		// Type 0 selects the league title and type 1 the rank-episode title; any other value
		// leaves TitleCode empty.
		switch(GameData.user.FreeCashMissionType.get()) {
			case 0:
				TitleCode = "FreeCashType_League";
				break;
			case 1:
				TitleCode = "FreeCashType_RankEpisode";
				break;
		}
		
		UT_Cash_Title.Text = Localization.instance.Get(TitleCode);
		UT_Cash_Value.Text = Mng_Text.CombineString(new string[]{GameData.user.FreeCashValue.get().ToString(), "/", Manager_CV.FreeCashPlayCount.get().ToString()});
			
		float Rate = (float)GameData.user.FreeCashValue.get() / (float)Manager_CV.FreeCashPlayCount.get();
			
		// Clamped so that plays beyond FreeCashPlayCount still show a full bar.
		if(Rate > 1f) {
			Rate = 1;
		}
			
		UT_Cash_Rate.Text = (Rate*100).ToString("N0") + "%";
			
		Prg_Cash.Value = Rate;
			
		// 타이머
		try {
			// Target is midnight at the start of the next server day. The date part is formatted
			// and parsed again to drop the time, then one day is added; at 21:30:15 the countdown
			// reads 02:29:45.
			DateTime NextDayTime = System.DateTime.ParseExact(GameServerManager.GetCurrentServerTime().ToString("yyyyMMdd"), "yyyyMMdd", null).AddDays(1);
			TimeSpan TS = NextDayTime - GameServerManager.GetCurrentServerTime();
			
			if(TS.TotalSeconds >= 0) {
				string Text_RemainTime = TS.Hours.ToString("00") + ":" + TS.Minutes.ToString("00") + ":" + TS.Seconds.ToString("00");
				UT_Cash_Time.Text = Text_RemainTime;
			}
				
		} catch {
			UT_Cash_Time.Text = string.Empty;
		}
	}
		
	public void Renew_BtnFreeRandomGift() {
			
		float Rate = (float)GameData.user.FreeRandomGiftValue.get() / (float)Manager_CV.FreeRandomGiftDayCount.get();
			
		UT_RandomGift_Rate.Text = (Rate*100).ToString("N0") + "%";
		Prg_RandomGift.Value = Rate;
			
		UT_RandomGift_Value.Text = Mng_Text.CombineString(new string[]{GameData.user.FreeRandomGiftValue.get().ToString(), "/", Manager_CV.FreeRandomGiftDayCount.get().ToString()});
			
		// The localized FreeRandomGift_Goal text is a format string, and the day count fills its
		// first placeholder.
		string Title = string.Format(Localization.instance.Get("FreeRandomGift_Goal"), Manager_CV.FreeRandomGiftDayCount.get().ToString());
		UT_RandomGift_Title.Text = Title;
	}
	
	// 골드 받기
	void Click_BtnGetGold() {
		
		// No claims are taken while the drain animation plays.
		if(OnConsumeGold) {
			return;
		}
		
		// Repeats the rate and amount calculation of Renew_BtnFreeGold. Unlike that method, an
		// empty or future start time simply does nothing here.
		if(!string.IsNullOrEmpty(GameData.user.FreeGoldTime.get())) {
			
			DateTime StartTime = System.DateTime.ParseExact(GameData.user.FreeGoldTime.get(), "yyyyMMddHHmmss", null);
			TimeSpan TS = GameServerManager.GetCurrentServerTime() - StartTime;
			
			if(TS.TotalSeconds >= 0) {
				
				float FullSec = Manager_CV.FreeGoldHours.get() * 60f * 60f;
				
				float Rate = (float)((float)TS.TotalSeconds / (float)FullSec);
				
				if(Rate > 1) {
					Rate = 1;
				}
				
				Prg_Gold.Value = Rate;
				
				int PotentialGold = CVReward.GetGoldStage(GameData.user.FreeGoldEpisode.get(), GameData.user.FreeGoldStage.get(), false);
				int TotalGold = (int)(PotentialGold * Manager_CV.FreeGoldRate.get());
				
				int CurrGold = (int)(TotalGold * Rate);
				
				// Nothing is paid when the accrued amount truncates to 0. Because CurrGold > 0
				// requires TotalGold > 0, the animation below never receives a MaxGold of 0 from
				// here.
				if(CurrGold > 0) {
					GameData.ModifyWallet(CurrGold, 0, true);
					
					GameData.user.ResetFreeGoldTime();
					GameData.SaveGameData();
					
					// The redraw runs before the animation starts, while OnConsumeGold is still
					// false. The coroutine then overwrites the bar and counter on each step.
					Renew_BtnFreeGold();
					StartAnimConsumeGold(CurrGold, TotalGold);

					Manager_Analytics.CustomEvent("LobbyEvent_Gold");
				}
			}
		}
	}
	
	// 캐시 받기
	void Click_BtnFreeCash() {

		// A FreeCashGetReward value above 0 marks the cash as already claimed; setting it to 1
		// below prevents a second claim.
		if(GameData.user.FreeCashGetReward.get() <= 0) {
			
			if(GameData.user.FreeCashValue.get() >= Manager_CV.FreeCashPlayCount.get()) {
				GameData.GetReward(GiftType.Cash, 1);
				GameData.user.FreeCashGetReward.set(1);
				GameData.SaveGameData();
				
				Renew_BtnFreeCash();

				Manager_Analytics.CustomEvent("LobbyEvent_Cash");
            }
			else {
				Mng_MessageBox.instance.OK(Localization.instance.Get("FreeCashNotClear"));
				Mng_Audios.instance.PlayOneShotAudioInMain(AudioEffectInMain.CanNot);
			}
			
		} else {
			Mng_MessageBox.instance.OK(Localization.instance.Get("FreeCashAlreadyFinish"));
		}
	}
	
	// 랜덤 선물 받기
	void Click_BtnFreeRandomGift() {
		
		// Claiming pays one Box1 gift and restarts the count from 0. Short of the goal, it shows
		// the FreeCashNotClear message.
		if(GameData.user.FreeRandomGiftValue.get() >= Manager_CV.FreeRandomGiftDayCount.get()) {
			GameData.GetReward(GiftType.Box1, 1);
			GameData.user.FreeRandomGiftValue.set(0);
			GameData.SaveGameData();
			
			Renew_BtnFreeRandomGift();

			Manager_Analytics.CustomEvent("LobbyEvent_Box");
        }
		else {
			Mng_MessageBox.instance.OK(Localization.instance.Get("FreeCashNotClear"));
			Mng_Audios.instance.PlayOneShotAudioInMain(AudioEffectInMain.CanNot);
		}
	}
	
	
	void FixedUpdate()
	{
		// Inside FixedUpdate, Time.deltaTime returns the fixed time step, so this counts simulated
		// seconds.
		DeltaTimeRenew += Time.deltaTime;
		if(DeltaTimeRenew >= 1f) {
			// Reset to 0 rather than reduced by 1, so any overshoot past one second is dropped.
			DeltaTimeRenew = 0;
			
			// Skipped during the drain animation so the redraw does not overwrite the draining
			// counter. The random gift panel is not refreshed here.
			if(!OnConsumeGold) {
				Renew_BtnFreeGold();
			}
			
			Renew_BtnFreeCash();
		}
	}
	
	/************************************************************************/
	/* 보상 획득할 때 골드 흩어지는 거														*/
	/************************************************************************/
	
	public void StartAnimConsumeGold(int CurrentGold, int MaxGold) {
		
		if(OnConsumeGold) {
			return;
		}
		
		// Set before the coroutine starts, so a second call in the same frame returns at the check
		// above.
		OnConsumeGold = true;

		StartCoroutine(StartAnimConsumeGoldInCoroutine(CurrentGold,MaxGold));
	}
	
	IEnumerator StartAnimConsumeGoldInCoroutine(int CurrentGold, int MaxGold) {

		// Claims of at least 10% of the maximum drain in 1 second and smaller ones in 0.5 seconds;
		// 250 of 1000 takes 1 s, while 50 of 1000 takes 0.5 s.
		float AnimTime = 1f;
		float GoldRate = (float)CurrentGold / (float)MaxGold;

		if(GoldRate >= 0.1f) {
			AnimTime = 1f;
		} else {
			AnimTime = 0.5f;
		}
		
		float DeltaTime = 0;
		while (true) {
			DeltaTime += Time.deltaTime;
			
			float Rate = DeltaTime / AnimTime;
			if(Rate > 1) {
				Rate = 1;
			}
			
			// The counter and bar fall linearly from the claimed amount to 0. With 250 of 1000,
			// halfway through the counter shows 125 and the bar sits at 0.125.
			float RemainGold = Mathf.Lerp(CurrentGold, 0, Rate);
			
			float PrgRate = RemainGold / MaxGold;
			Prg_Gold.Value = PrgRate;
			
			UT_Gold_Current.Text = RemainGold.ToString("N0");

			if(Rate >= 1f) {
				break;
			}
			
			// Advances one step per physics update until Rate reaches 1.
			yield return new WaitForFixedUpdate();	
		}
		
		// Not reached if the GameObject is deactivated mid-animation, which is why Show clears the
		// flag.
		OnConsumeGold = false;
	}
}
