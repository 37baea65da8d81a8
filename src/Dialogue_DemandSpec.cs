/*
 * Shows how the player's weapon or armor compares with Mng_Scenes.instance.demandSpec and offers a
 * market button to upgrade or purchase. Init places the dialogue, stores which ability to show and
 * calls Renew. Renew asks DemandSpecs for a recommendation, picks a class or level display, sets
 * texts, sprites, the button and an alert state, and may start a tutorial arrow. While the alert
 * state is above zero, FixedUpdate loops a color pulse on the current-spec texts and the alert
 * light. GoToMarket opens the market through the lobby or the main menu, then closes the dialogue.
 */
using UnityEngine;

public class Dialogue_DemandSpec : MonoBehaviour
{
	// Animation variable
	private const float FadeTime = 0.25f;
	/// <summary>
	/// FadeTime is the length of each fade, and DelayTime is both the hold after fading in and the
	/// pause after fading out. DelayTime is also the first value of the Vector2 given to the
	/// tutorial dialogue.
	/// </summary>
	private const float DelayTime = 0.3f;

	public GameObject UI;
	/// <summary>
	/// When false, Init positions the dialogue itself and Hide destroys it; when true, Hide closes
	/// the enclosing MessageBox_DemandSpec instead.
	/// </summary>
	public bool IsInMessageBox;

	public PackedSprite PS_IconDemandSpec;
	public UnityText UT_AbilityName;
	public UnityText UT_DemandSpecTitle;
	public PackedSprite PS_DemandSpecClass;
	public UnityText UT_DemandSpecClass;
	public UnityText UT_DemandSpecLevel;
	public UnityText UT_CurrentSpecTitle;
	public PackedSprite PS_CurrentSpecClass;
	public UnityText UT_CurrentSpecClass;
	public UnityText UT_CurrentSpecLevel;
	public UIButton Btn_GoToMarket;
	public PackedSprite PS_GoToMarket;
	public UnityText UT_GoToMarket;
	public PackedSprite PS_Alert;
	public PackedSprite PS_AlertLight;

	// Status
	public SInt SelectedDialogueIndex;

	// Animation
	private bool OnAlertAnim;
	/// <summary>
	/// AnimState steps through 0 fade in, 1 hold, 2 fade out and 3 pause, then returns to 0.
	/// AnimDelta counts seconds within the current step, and Renew resets both.
	/// </summary>
	private int AnimState;
	private float AnimDelta;
	/// <summary>
	/// Renew sets this to yellow for alert state 1 and red for state 2, and the pulse blends
	/// between white and it.
	/// </summary>
	private Color TargetColor;

	/// <summary>
	/// NotEnough is set whenever a recommendation exists. IsBlockPlay is set only for a weapon
	/// purchase recommendation, and it switches the title to the DemandSpecMust text.
	/// </summary>
	public SBool IsBlockPlay;
	public SBool NotEnough;

	/// <summary>
	/// DialogueIndex 0 shows the weapon view and 1 the armor view. Renew runs at the end, so the
	/// dialogue is filled in by the time Init returns.
	/// </summary>
	public void Init(int DialogueIndex, Vector3 CenterPos, bool TmpIsInMessageBox)
	{
		gameObject.SetActive(true);

		SelectedDialogueIndex.set(DialogueIndex);
		IsInMessageBox = TmpIsInMessageBox;

		if (!IsInMessageBox)
		{
			// Outside a message box the dialogue sits at CenterPos shifted by -5 on z and is
			// passed to Mng_MessageBox.BeChildUIDefault.
			transform.position = CenterPos + new Vector3(0.0f, 0.0f, -5.0f);
			Mng_MessageBox.instance.BeChildUIDefault(gameObject);
		}

		Renew();
	}

	public void Renew()
	{
		// Both flags are cleared first because the armor and no-recommendation paths never set
		// IsBlockPlay, so a true left from an earlier call would otherwise keep the must title.
		IsBlockPlay.set(false);
		NotEnough.set(false);

		bool IsBlockByTutorial = false;
		// The tutorial block check needs the lobby popup manager; in any other scene
		// IsBlockByTutorial stays false.
		if (Mng_PopupInLobby.instance != null)
		{
			IsBlockByTutorial = Mng_PopupInLobby.instance.popupStageInfo.IsBlockedStage(Mng_Scenes.instance.playData.EpisodeIndex.get(), Mng_Scenes.instance.playData.StageIndex.get());
		}
		UserPlayData uspNow = GameData.GetMyUserPlayData(PlayType.Mission);

		string AbilityNameString = string.Empty;
		string demandSpecClass = string.Empty;
		string currentSpecClass = string.Empty;
		int demandSpecClassIndex = 0;
		int currentSpecClassIndex = 0;

		string goToMarketString = string.Empty;
		int goToMarketStringIndex = -1;

		int alertAnimState = 0;
		// -100 marks "no recommendation", which is the same value DemandSpecs uses when the
		// current gear meets the demand.
		int recommandAction = -100;

		// If SelectedDialogueIndex is neither 0 nor 1, no case matches and the view falls back to
		// class format with both class indices at 0, no button and no alert.
		bool bUseClassCountFormat = true;

		switch (SelectedDialogueIndex.get())
		{
			case 0: // Weapon
				// Recommand action
				recommandAction = DemandSpecs.GetRecommendActionInDemandSpecWeapon(uspNow.weapon, Mng_Scenes.instance.demandSpec);
				if (recommandAction == -100)
				{
					// No demand specs for current combat
					NotEnough.set(false);
					alertAnimState = 0;
					// With nothing to recommend, classes are shown only when the current class is
					// above the demanded one. Demand 2 with current 3 shows classes, while demand
					// 2 with current 2 shows levels.
					if (uspNow.weapon.GetClass() > Mng_Scenes.instance.demandSpec.WeaponClass)
					{
						bUseClassCountFormat = true;
					}
					else
					{
						bUseClassCountFormat = false;
					}
				}
				else
				{
					// For Tutorial
					NotEnough.set(true);
					// A result of -1 gives the upgrade text and button frame 0. Any other value
					// gives the purchase text, button frame 1 and the class display, and it blocks
					// play.
					if (recommandAction == -1)
					{
						bUseClassCountFormat = false;
						goToMarketString = Localization.instance.Get("Btn_DemandSpecDamageUpgrade");
						goToMarketStringIndex = 0;
					}
					else
					{
						IsBlockPlay.set(true);
						bUseClassCountFormat = true;
						goToMarketString = Localization.instance.Get("Btn_DemandSpecDamagePurchase");
						goToMarketStringIndex = 1;
					}

					// State 1 needs play unblocked and the stage not blocked by the tutorial;
					// otherwise the alert is state 2.
					if (IsBlockPlay.get() == false && IsBlockByTutorial == false)
					{
						alertAnimState = 1;
					}
					else
					{
						alertAnimState = 2;
					}
				}

				// The class indices are filled only in class format; in level format they stay 0
				// and only the formatted strings are used.
				if (bUseClassCountFormat == true)
				{
					AbilityNameString = Localization.instance.Get("DemandSpecWeaponClass");
					demandSpecClass = Mng_Text.GetFormatOfClass(Mng_Scenes.instance.demandSpec.WeaponClass);
					currentSpecClass = Mng_Text.GetFormatOfClass(uspNow.weapon.GetClass());
					demandSpecClassIndex = Mng_Scenes.instance.demandSpec.WeaponClass;
					currentSpecClassIndex = uspNow.weapon.GetClass();
				}
				else
				{
					AbilityNameString = Localization.instance.Get("DemandSpecWeaponLevel");
					demandSpecClass = Mng_Text.GetFormatOfLevel(Mng_Scenes.instance.demandSpec.WeaponLevel, 1);
					currentSpecClass = Mng_Text.GetFormatOfLevel(uspNow.weapon.Level.get(), 1);
				}

				PS_IconDemandSpec.PlayAnim(0);
				PS_IconDemandSpec.transform.localScale = Vector3.one;
				break;
			case 1: // Armor
				// Recommand action
				recommandAction = DemandSpecs.GetRecommendActionInDemandSpecArmor(uspNow.armor, Mng_Scenes.instance.demandSpec);
				if (recommandAction == -100)
				{
					// No demand specs for current combat
					NotEnough.set(false);
					alertAnimState = 0;
					if (uspNow.armor.GetClass() > Mng_Scenes.instance.demandSpec.ArmorClass)
					{
						bUseClassCountFormat = true;
					}
					else
					{
						bUseClassCountFormat = false;
					}
				}
				else
				{
					// For Tutorial
					NotEnough.set(true);
					if (recommandAction == -1)
					{
						bUseClassCountFormat = false;
						goToMarketString = Localization.instance.Get("Btn_DemandSpecHealthUpgrade");
						goToMarketStringIndex = 0;
					}
					else
					{
						bUseClassCountFormat = true;
						goToMarketString = Localization.instance.Get("Btn_DemandSpecHealthPurchase");
						goToMarketStringIndex = 1;
					}

					if (IsBlockPlay.get() == false)
					{
						alertAnimState = 1;
					}
					else
					{
						alertAnimState = 2;
					}
				}

				if (bUseClassCountFormat == true)
				{
					AbilityNameString = Localization.instance.Get("DemandSpecArmorClass");
					demandSpecClass = Mng_Text.GetFormatOfClass(Mng_Scenes.instance.demandSpec.ArmorClass);
					currentSpecClass = Mng_Text.GetFormatOfClass(uspNow.armor.GetClass());
					demandSpecClassIndex = Mng_Scenes.instance.demandSpec.ArmorClass;
					currentSpecClassIndex = uspNow.armor.GetClass();
				}
				else
				{
					AbilityNameString = Localization.instance.Get("DemandSpecArmorLevel");
					demandSpecClass = Mng_Text.GetFormatOfLevel(Mng_Scenes.instance.demandSpec.ArmorLevel, 2);
					currentSpecClass = Mng_Text.GetFormatOfLevel(uspNow.armor.Level.get(), 2);
				}

				PS_IconDemandSpec.PlayAnim(1);
				PS_IconDemandSpec.transform.localScale = Vector3.one * 0.85f;
				break;
		}

		// Title
		string specTitle = string.Empty;
		if (IsBlockPlay.get() == false)
		{
			specTitle = Localization.instance.Get("DemandSpecSuggest");
		}
		else
		{
			specTitle = Localization.instance.Get("DemandSpecMust");
		}

		// Set Text
		UT_AbilityName.Text = AbilityNameString;
		UT_DemandSpecTitle.Text = specTitle;

		if (bUseClassCountFormat == true)
		{
			PS_DemandSpecClass.gameObject.SetActive(true);
			PS_CurrentSpecClass.gameObject.SetActive(true);
			UT_DemandSpecLevel.gameObject.SetActive(false);
			UT_CurrentSpecLevel.gameObject.SetActive(false);

			float fOffsetX = 0.0f;
			// A class that has its own sprite frame is shown as that frame at x 130. A class
			// beyond the frame count falls back to frame 0 plus the formatted text at x 105. For
			// example, with 4 frames, class 3 plays frame 3 and class 5 shows frame 0 with text.
			if (demandSpecClassIndex < PS_DemandSpecClass.animations.Length)
			{
				fOffsetX = 130.0f;
				PS_DemandSpecClass.PlayAnim(demandSpecClassIndex);
				UT_DemandSpecClass.Text = string.Empty;
			}
			else
			{
				fOffsetX = 105.0f;
				PS_DemandSpecClass.PlayAnim(0);
				UT_DemandSpecClass.Text = demandSpecClass;
			}
			Vector3 v = PS_DemandSpecClass.transform.localPosition;
			v.x = fOffsetX;
			PS_DemandSpecClass.transform.localPosition = v;

			if (currentSpecClassIndex < PS_CurrentSpecClass.animations.Length)
			{
				fOffsetX = 130.0f;
				PS_CurrentSpecClass.PlayAnim(currentSpecClassIndex);
				UT_CurrentSpecClass.Text = string.Empty;
			}
			else
			{
				fOffsetX = 105.0f;
				PS_CurrentSpecClass.PlayAnim(0);
				UT_CurrentSpecClass.Text = currentSpecClass;
			}
			v = PS_CurrentSpecClass.transform.localPosition;
			v.x = fOffsetX;
			PS_CurrentSpecClass.transform.localPosition = v;
		}
		else
		{
			UT_DemandSpecLevel.gameObject.SetActive(true);
			UT_CurrentSpecLevel.gameObject.SetActive(true);
			PS_DemandSpecClass.gameObject.SetActive(false);
			PS_CurrentSpecClass.gameObject.SetActive(false);

			UT_DemandSpecLevel.Text = demandSpecClass;
			UT_CurrentSpecLevel.Text = currentSpecClass;
		}
		
		// Set GoToMarket
		if (Btn_GoToMarket != null)
		{
			// The button is optional. When present, it appears only if a recommendation produced a
			// text, which happens only while NotEnough is true.
			if (!string.IsNullOrEmpty(goToMarketString))
			{
				UT_GoToMarket.Text = goToMarketString;
				Btn_GoToMarket.gameObject.SetActive(true);
				if (goToMarketStringIndex >= 0 && goToMarketStringIndex < PS_GoToMarket.animations.Length)
				{
					PS_GoToMarket.PlayAnim(goToMarketStringIndex);
				}
			}
			else
			{
				Btn_GoToMarket.gameObject.SetActive(false);
			}
		}

		// Set Alert
		PS_Alert.PlayAnim(alertAnimState);
		switch (alertAnimState)
		{
			case 1:
				TargetColor = Supporter.GetColorFromInteger(255, 214, 0, 255);
				// Tutorial
				if (Btn_GoToMarket != null)
				{
					// The arrow and dialogue start only in state 1 with the button present, a
					// tutorial manager present, and CheckTutorial returning true for step 1 of the
					// matching upgrade tutorial.
					if (Manager_Tutorial_Main.instance != null)
					{
						switch (SelectedDialogueIndex.get())
						{
							case 0:
								if (Manager_Tutorial_Main.instance.CheckTutorial(TutorialType.UpgradeWeapon, 1) == true)
								{
									TutoArrowForTouch tutoArrowForTouch = Mng_MessageBox.instance.GetTutoArrowForTouch();
									if (tutoArrowForTouch != null)
									{
										ArrowData ad = new ArrowData(Btn_GoToMarket.transform.position + new Vector3(-140.0f, 0.0f, 0.0f), 315.0f, Btn_GoToMarket, UI);
										tutoArrowForTouch.AddArrowData(ad);
										tutoArrowForTouch.Show();
										DialogueInPlay di = Manager_Tutorial_Main.instance.GetDialogueInPlay(false);
										di.AddDialogue(new DialogueContent(DialogueCharacter.TeamLeader, Localization.instance.Get("Tuto_UpgradeWeapon1"), new Vector2(DelayTime, 0.175f), true, true));
										di.Show();
									}
								}
								break;
							case 1:
								if (Manager_Tutorial_Main.instance.CheckTutorial(TutorialType.UpgradeArmor, 1) == true)
								{
									TutoArrowForTouch tutoArrowForTouch = Mng_MessageBox.instance.GetTutoArrowForTouch();
									if (tutoArrowForTouch != null)
									{
										ArrowData ad = new ArrowData(Btn_GoToMarket.transform.position + new Vector3(-140.0f, 0.0f, 0.0f), 315.0f, Btn_GoToMarket, UI);
										tutoArrowForTouch.AddArrowData(ad);
										tutoArrowForTouch.Show();
										DialogueInPlay di = Manager_Tutorial_Main.instance.GetDialogueInPlay(false);
										di.AddDialogue(new DialogueContent(DialogueCharacter.TeamLeader, Localization.instance.Get("Tuto_UpgradeArmor1"), new Vector2(DelayTime, 0.175f), true, true));
										di.Show();
									}
								}
								break;
						}
					}
				}
				break;
			case 2:
				TargetColor = Supporter.GetColorFromInteger(250, 15, 51, 255);
				break;
		}
		// Animation
		AnimState = 0;
		AnimDelta = 0.0f;
		Color bc = Color.white;
		UT_CurrentSpecTitle.Color = bc;
		UT_CurrentSpecClass.Color = bc;
		UT_CurrentSpecLevel.Color = bc;
		bc = TargetColor;
		bc.a = 0.0f;
		if (PS_AlertLight != null)
		{
			PS_AlertLight.Color = bc;
		}
		// State 0 leaves TargetColor as it was, which has no effect because the pulse stays off.
		if (alertAnimState > 0)
		{
			OnAlertAnim = true;
		}
		else
		{
			OnAlertAnim = false;
		}
	}

	// Actions
	void Click_GoToMarket()
	{
		if (SelectedDialogueIndex.get() < 0)
			return;

		GoToMarket(SelectedDialogueIndex.get());
	}

	/// <summary>
	/// Without the lobby popup manager, the market is reached by reserving a UI index on Mng_Scenes
	/// and going to the main menu. Index 2 follows SelectedDialogueIndex 0 and index 3 any other
	/// value, and AbilityIndex is used only on the lobby path.
	/// </summary>
	public void GoToMarket(int AbilityIndex)
	{
		// Call lobby state
		if (Mng_PopupInLobby.instance != null)
		{
			// Call
			Mng_PopupInLobby.instance.GoToMarketByDemandSpec(AbilityIndex);
		}
		else
		{
			// Reserve UI opening after load scene
			if (SelectedDialogueIndex.get() == 0)
			{
				Mng_Scenes.instance.ReserveUIIndex.set(2);
			}
			else
			{
				Mng_Scenes.instance.ReserveUIIndex.set(3);
			}

			GameManager.instance.GoToMainMenu();
		}

		Hide();
	}

	// ETC
	public void Hide()
	{
		// Outside a message box the GameObject is destroyed. Inside one, the first
		// MessageBox_DemandSpec found in the scene is hidden, and nothing happens if none is
		// found.
		if (IsInMessageBox == false)
		{
			Destroy(gameObject);
			return;
		}

		MessageBox_DemandSpec m = FindObjectOfType(typeof(MessageBox_DemandSpec)) as MessageBox_DemandSpec;
		if (m != null)
		{
			m.Hide();
		}
	}

	/// <summary>
	/// Time.deltaTime inside FixedUpdate returns the fixed timestep. At 0.02 s a 0.25 s fade takes
	/// 13 steps, and one full cycle lasts 0.25 + 0.3 + 0.25 + 0.3 = 1.1 s.
	/// </summary>
	void FixedUpdate()
	{
		if (OnAlertAnim)
		{
			if (AnimState == 0)
			{
				AnimDelta += Time.deltaTime;
				// Clamping to 1 makes the last step land exactly on TargetColor before the hold
				// begins.
				float appearRate = AnimDelta / FadeTime;
				if (appearRate > 1.0f)
					appearRate = 1.0f;
				UT_CurrentSpecTitle.Color = Color.Lerp(Color.white, TargetColor, appearRate);
				UT_CurrentSpecClass.Color = Color.Lerp(Color.white, TargetColor, appearRate);
				UT_CurrentSpecLevel.Color = Color.Lerp(Color.white, TargetColor, appearRate);
				if (PS_AlertLight != null)
				{
					Color dt = TargetColor;
					dt.a = 0.0f;
					PS_AlertLight.Color = Color.Lerp(dt, TargetColor, appearRate);
				}
				if (appearRate >= 1.0f)
				{
					AnimState = 1;
					AnimDelta = 0.0f;
				}
			}
			else if (AnimState == 1)
			{
				AnimDelta += Time.deltaTime;
				if (AnimDelta >= DelayTime)
				{
					AnimState = 2;
					AnimDelta = 0.0f;
				}
			}
			else if (AnimState == 2)
			{
				AnimDelta += Time.deltaTime;
				float disappearRate = AnimDelta / FadeTime;
				if (disappearRate > 1.0f)
					disappearRate = 1.0f;
				// Inverting the rate runs the colors from TargetColor back to white, and the step
				// ends when the rate reaches 0.
				disappearRate = 1.0f - disappearRate;

				UT_CurrentSpecTitle.Color = Color.Lerp(Color.white, TargetColor, disappearRate);
				UT_CurrentSpecClass.Color = Color.Lerp(Color.white, TargetColor, disappearRate);
				UT_CurrentSpecLevel.Color = Color.Lerp(Color.white, TargetColor, disappearRate);
				if (PS_AlertLight != null)
				{
					Color dt = TargetColor;
					dt.a = 0.0f;
					PS_AlertLight.Color = Color.Lerp(dt, TargetColor, disappearRate);
				}
				if (disappearRate <= 0.0f)
				{
					AnimState = 3;
					AnimDelta = 0.0f;
				}
			}
			else
			{
				// This pauses at white for DelayTime and then restarts the fade in. The loop stops
				// only when Renew sets OnAlertAnim to false.
				AnimDelta += Time.deltaTime;
				if (AnimDelta >= DelayTime)
				{
					AnimState = 0;
					AnimDelta = 0.0f;
				}
			}
		}
	}
}
