/*
 * Drives a weapon upgrade popup with two modes held in SelectedUpgradeType: 0 works on a
 * horizontal scroll list of 18 level slots, 1 works on three ability slots whose points are raised
 * once their XP is full. Init stores the weapon type and mode and arms auto-selection;
 * ShowListener then builds the preview and slots, and CheckAutoSelect picks a starting slot
 * through SelectSlot, which redraws the stat comparison, the slot states and which action panel is
 * visible. Each button handler and its confirm step (UpgradeWeapon, PurchaseTime) looks the weapon
 * up again by type, recomputes the cost from its current state, charges the wallet, saves and
 * calls ReSelect to redraw. FixedUpdate keeps the list scaling, a once-per-second timer refresh
 * and the per-step progress bar running.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;


public class Popup_WeaponUpgrade : Popup_Parent
{	
	/// <summary>
	/// Upgrade ability slots 0 to 2, in the order of the Ability_Point array.
	/// </summary>
	public enum UpgradeAbilityTypes
	{
		/// <summary>
		/// Slot numbers here match the hardcoded cases 0, 1 and 2 in SelectSlot's ability mode,
		/// which are Damage, CriticalRate and Zoom in that order.
		/// </summary>
		Damage = 0,
		CriticalRate,
		Zoom,
	}

	/// <summary>
	/// Initialised at the start of every show, before the preview and the slots are built.
	/// </summary>
	public ScrollListCollider_Parent SLCP;
	public PreviewWeapon preview;
	public Transform Tf_DialogueDemandSpec;	
	public UnityText UT_Name,UT_WeaponClass;	
	public PackedSprite PS_Star;
	
	/// <summary>
	/// A button's index equals the upgrade type value: RBtnValueChangedDelegate stores the index of
	/// the button turned on, and ShowListener turns on the button at SelectedUpgradeType.
	/// </summary>
	public UIRadioBtn[] RBtn_UpgradeType;
	/// <summary>
	/// SelectSlot shows the first group and hides the second in level mode (0), and does the
	/// reverse in ability mode (1).
	/// </summary>
	public GameObject[] UI_UpgradeLevel,UI_UpgradeAbilities;
	
	public UnityText UT_Level;
	/// <summary>
	/// Pips play animation 1 for every index up to and including the weapon's level; e.g. level 2
	/// lights pips 0, 1 and 2.
	/// </summary>
	public PackedSprite[] PS_Level;
	
	public PackedSprite[] PS_AbilityIcon;
	public UnityText[] UT_AbilitiesName,UT_AbilitiesValue,UT_AbilitiesOption;
	public AbilityBackground[] ABG;
	
	public PackedSprite PS_IconInUpgradeAbility;
	public UnityText UT_AbilitiesNameInUpgradeAbility;
	public GameObject UI_XPInInUpgradeAbility;
	/// <summary>
	/// Pips are lit for indices below the selected ability's point count; e.g. 2 points light pips
	/// 0 and 1.
	/// </summary>
	public PackedSprite[] PS_AbilityPoints;
	public UIProgressBar Prg_XP;
	
	public UIScrollList scrollList;	
	public WeaponUpgradeSlot Prefab_WeaponUpgradeSlot;
	/// <summary>
	/// Level slots, created once by InitSlots (18 of them when every clone has a
	/// UIListItemContainer); a slot's index is the weapon level it stands for.
	/// </summary>
	public List<WeaponUpgradeSlot> listSlots = new List<WeaponUpgradeSlot>();
	/// <summary>
	/// Ability slots; index i matches weapon.Ability_Point[i] and the piece Type compared in
	/// CheckAutoSelect.
	/// </summary>
	public WeaponUpgradeSlot[] abilitiesSlots;
		
	/// <summary>
	/// Action panels chosen by SelectSlot from the selected slot's state; HideAllBtns clears all of
	/// these except UI_PurchaseTimeAD, which SelectSlot sets on its own inside the time-progress
	/// branch.
	/// </summary>
	public GameObject UI_Upgrade,UI_PurchaseTime,UI_PurchaseTimeAD,UI_TimeBeforeUpgrade,UI_TimeUpgrade,UI_GetExp;	
	public UIButton Btn_GetExp;
	
	public UnityText UT_TimeBeforeUpgrade;
	public UI_Price UI_PriceUpgrade,UI_PricePurchaseTime;
	public UIProgressBar Prg_Time;
	public UnityText UT_PrgTimeRate,UT_Time,UT_TimeAD;
	
	/// <summary>
	/// Holds a weapon type, not an index into GameData.weapons; every method turns it into an index
	/// with PlayerPrefData.GetWeaponIndex, and a negative index means no weapon of that type was
	/// found.
	/// </summary>
	public SInt SelectedWeaponType;
	public SInt SelectedUpgradeType; // 0 : 일반무기성장, 1 : 무기부품성장
	/// <summary>
	/// Clamped slot index last shown by SelectSlot; ReSelect, Click_BtnGetExp and the ability
	/// branches of the upgrade handlers read it instead of taking an argument.
	/// </summary>
	public SInt SelectedSlotIndex;
	/// <summary>
	/// Set by Init and by a radio change; CheckAutoSelect clears it, so one arming yields one
	/// automatic slot choice.
	/// </summary>
	bool OnAutoSelect = false;
	
	/// <summary>
	/// Full duration and seconds left of the running level timer, resynced by
	/// RenewCheckProgressTime while the timer panel is visible and counted down between resyncs by
	/// RenewPrgBar.
	/// </summary>
	double TotalSeconds = 0f;
	double RemainSeconds = 0f;
	
	public UIButton Btn_Upgrade;
	
	/// <summary>
	/// Order matters: InitSlots has to run before CheckAutoSelect, because the selection indexes
	/// listSlots and the scale and opacity pass reads the slots' positions.
	/// </summary>
	protected override void ShowListener()
	{
		SLCP.Init();
		RenewPreview();
		InitSlots();
		
		if( OnAutoSelect )
		{
			// The handler is detached while the button is set, so the change cannot route through
			// RBtnValueChangedDelegate; the CheckAutoSelect call below makes the single selection.
			for( int i=0; i<RBtn_UpgradeType.Length; ++i )
				RBtn_UpgradeType[i].RemoveValueChangedDelegate( RBtnValueChangedDelegate );

			RBtn_UpgradeType[SelectedUpgradeType.get()].Value = true;

			for( int i=0; i<RBtn_UpgradeType.Length; ++i )
				RBtn_UpgradeType[i].AddValueChangedDelegate( RBtnValueChangedDelegate );	
			
			CheckAutoSelect();
		}

		if( Manager_Tutorial_Main.instance.CheckTutorial( TutorialType.EquipWeaponPart , 7 ) )
			Manager_Tutorial_Main.instance.GetDialogueInPlay( false ).Hide();
	}
	
	/// <summary>
	/// Clears the preview model built by RenewPreview and the demand-spec bubble that SelectSlot
	/// renews.
	/// </summary>
	protected override void HideListener()
	{
		preview.RemoveAll();		
		Mng_MainUI.instance.HideDemandSpec();		
	}
	
	/// <summary>
	/// Only the button that became on acts; the off event from the previously chosen button reaches
	/// break without changing anything. The new type re-arms auto-selection, so switching tabs
	/// picks a slot by CheckAutoSelect's rules.
	/// </summary>
	void RBtnValueChangedDelegate( IUIObject obj )
	{	
		for( int i=0;i<RBtn_UpgradeType.Length;++i )
		{
			if( obj.gameObject == RBtn_UpgradeType[i].gameObject )
			{	
				if( RBtn_UpgradeType[i].Value )
				{
					SelectedUpgradeType.set( i );
					OnAutoSelect = true;
					CheckAutoSelect();
				}
					
				break;
			}
		}		
	}
	
	/// <summary>
	/// Chooses the slot shown after Init or a tab change. Level mode scrolls to the weapon's
	/// current level, clamped to the last slot (a level of 18 or more maps to slot 17 with 18
	/// slots). Ability mode prefers the first slot that is upgradeable or timing and has at least
	/// one piece of its type in GameData.pieces, then the first upgradeable or timing slot, then
	/// slot 0.
	/// </summary>
	void CheckAutoSelect()
	{
		if( OnAutoSelect )
		{
			// Buttons are hidden here because level-mode SelectSlot leaves them as they were.
			HideAllBtns();
			OnAutoSelect = false; // 타입이 바뀌었을 때 한번만 자동으로 선택되도록
			int weaponIndex = PlayerPrefData.GetWeaponIndex( SelectedWeaponType.get() );
			if( weaponIndex >= 0 )
			{
				Weapon weapon = GameData.weapons[weaponIndex];
				if( SelectedUpgradeType.get() == 0 ) // 일반 무기 성장
				{
					int level = weapon.Level.get();
					if( level >= listSlots.Count )
						level = listSlots.Count-1;

					scrollList.ScrollToItem( level , 0f );
					SelectSlot( level );
				}
				else // 부품 성장
				{					
					// Example: states {AlreadyUpgraded, CanUpgrade, CanUpgrade} with pieces of
					// type 2 only give candidates {1, 2}, marked {-1, 2}, so slot 2 is chosen;
					// with no pieces at all the marks are {-1, -1} and slot 1 is used. With no
					// candidates the index stays 0.
					int tmpSlotIndex = 0;
					List<int> indexList = new List<int>();
					List<int> indexCanEquipList = new List<int>();
					// 부품 성장이 가능한 칸만 추린다.
					for( int i=0; i<abilitiesSlots.Length; ++i )
					{
						WeaponUpgradeState state = weapon.GetUpgradeAbilityState( i );
						if( state == WeaponUpgradeState.CanUpgrade ||
							state == WeaponUpgradeState.TimeProgress )
						{
							indexList.Add( i );
							indexCanEquipList.Add( i );
						}
					}

					// 해당 무기 부품 성장칸에 대한 부품이 있는 지 체크
					if( indexList.Count > 0 && indexCanEquipList.Count > 0 )
					{
						for( int j=0, cantDo=indexCanEquipList.Count; j<cantDo; ++j )
						{
							bool isCan = false;
							for( int k=0, cntPiece=GameData.pieces.Count; k<cntPiece; ++k )
							{
								if( GameData.pieces[k].Type.get() == indexCanEquipList[j] )
								{
									isCan = true;
									break;
								}
							}

							if( !isCan )
								indexCanEquipList[j] = -1;
						}

						// 부품이 장착 가능한 칸을 찾자
						int correctIndex = -1;
						for( int i=0; i<indexCanEquipList.Count; ++i )
						{
							if( indexCanEquipList[i] >= 0 )
							{
								correctIndex = indexCanEquipList[i];
								break;
							}
						}

						if( correctIndex < 0 )
							correctIndex = indexList[0];

						tmpSlotIndex = correctIndex;
					}

					if( tmpSlotIndex < 0 )
						tmpSlotIndex = 0;

					SelectSlot( tmpSlotIndex );
				}
			}
		}
	}
	
	/// <summary>
	/// Stores state only; ShowListener uses it on the next show to build the preview and, through
	/// OnAutoSelect, to pick a starting slot.
	/// </summary>
	public void Init( Weapon weapon , int TmpUpgradeType )
	{
		SelectedWeaponType.set( weapon.Type.get() );
		SelectedUpgradeType.set( TmpUpgradeType );
		OnAutoSelect = true;
	}
	
	/// <summary>
	/// Rebuilds the preview for SelectedWeaponType and lights the main background at the preview's
	/// position.
	/// </summary>
	void RenewPreview()
	{
		preview.ResetChildVariables();
		preview.CreateWeapon( SelectedWeaponType.get() );				
		Manager_BackGround.instance.ShowBackGroundWithLight( preview.transform.position , 1f , BackGroundLayer.Main );
	}
	
	/// <summary>
	/// The prefab is switched on while clones are made so that they start active, since Instantiate
	/// copies the active state, and switched off again at the end so the template itself stays
	/// hidden.
	/// </summary>
	void InitSlots()
	{
		Prefab_WeaponUpgradeSlot.gameObject.SetActive( true );
		
		// Slots are built only on the first show and reused afterwards; their stat text is set on
		// every show, for the weapon selected now.
		if( listSlots.Count <= 0 )
		{
			Rect tmpRect = Supporter.GetClipplingRect(scrollList);
			scrollList.itemSpacing = -17.5f;

			for( int i=0,cnt=18; i<cnt; ++i )
			{
				// A clone without a UIListItemContainer is not added to the scroll list or to
				// listSlots, though its texts are still passed to the clipping call.
				WeaponUpgradeSlot slot = GameObject.Instantiate( Prefab_WeaponUpgradeSlot ) as WeaponUpgradeSlot;
				UIListItemContainer btn = slot.GetComponent<UIListItemContainer>();
				if( btn != null )
				{
					btn.MakeChild( slot.gameObject );
					scrollList.AddItem( btn );
					
					listSlots.Add( slot );
				}
				
				
				Supporter.SetAllChildTextToClipping( slot.transform , tmpRect);
			}
			
			scrollList.UpdateCamera();
		}

		if( listSlots.Count > 0 )
		{
			int weaponIndex = PlayerPrefData.GetWeaponIndex( SelectedWeaponType.get() );
			if( weaponIndex >= 0 )
			{
				Weapon weapon = GameData.weapons[weaponIndex];
				if( weapon != null )
				{
					// Six groups of three levels cover the 18 slots: group i asks
					// SetWeaponAbilitiesInterval about levels i*3 to (i+1)*3, e.g. i = 2 covers
					// slots 6, 7 and 8. The current Ability_Point values are passed for both
					// triples, whereas SelectSlot's ability mode passes them plus one for the
					// second triple.
					int cnt = 6;
					for( int i=0; i<cnt; ++i )
					{
						int indexS = i*3;
						int indexE = (i+1)*3;

						float dmgS = 0f;
						float atkS = 0f;
						float bstS = 0f;
						float stbS = 0f;
						float pttS = 0f;
						int posS = 0;
						float rdrS = 0f;
						float cosS = 0f;
						float zmS  = 0f;	
						AbilitiesData.SetWeaponAbilitiesInterval( weapon.Type.get(), indexS, indexE,
																  weapon.Ability_Point[0].get(),weapon.Ability_Point[1].get(),weapon.Ability_Point[2].get(),
																  weapon.Ability_Point[0].get(),weapon.Ability_Point[1].get(),weapon.Ability_Point[2].get(),
																  ref dmgS,ref atkS,ref bstS,ref stbS,ref pttS,
																  ref posS,ref rdrS,ref cosS,ref zmS );

						// Within a group the slot's position (level % 3) fixes its stat label:
						// position 0 formats zmS as Zoom, 1 formats cosS as Stability and 2
						// formats dmgS as Damage; SelectSlot's posIndex relies on the same
						// pattern.
						listSlots[i*3  ].InitForUpgradeLevel( i*3  , 0 , Mng_Text.GetAbilityFormat( PlayerAbilityType.Zoom , zmS ) );
						listSlots[i*3+1].InitForUpgradeLevel( i*3+1, 1 , Mng_Text.GetAbilityFormat( PlayerAbilityType.Stability , cosS ) );
						listSlots[i*3+2].InitForUpgradeLevel( i*3+2, 2 , Mng_Text.GetAbilityFormat( PlayerAbilityType.Damage , dmgS ) );
					}
				}
			}			

			// Texts are refreshed on every show, so scale and opacity are reapplied for the list's
			// current scroll position.
			FixListScaleOrOpacity();	
		}
		
		Prefab_WeaponUpgradeSlot.gameObject.SetActive( false );		
	}
	
	void HideAllBtns()
	{
		UI_Upgrade.SetActive( false );
		UI_PurchaseTime.SetActive( false );
		UI_TimeBeforeUpgrade.SetActive( false );
		UI_TimeUpgrade.SetActive( false );
		UI_GetExp.SetActive( false );
	}
	
	/// <summary>
	/// Redraws the current selection after the weapon changed; buttons are hidden first because
	/// level-mode SelectSlot does not hide them itself.
	/// </summary>
	public void ReSelect()
	{
		HideAllBtns();
		
		SelectSlot( SelectedSlotIndex.get() );	
	}
	
	/// <summary>
	/// Redraws everything for one slot of the current mode. The index is clamped to that mode's
	/// last slot and stored in SelectedSlotIndex; the slot's state then decides the action panel
	/// (timer and time purchase, upgrade price, or get-XP) and whether a next-value preview is
	/// appended to a stat row.
	/// </summary>
	public void SelectSlot( int TmpSlotIndex )
	{
		// Option texts are blanked and reset to cyan on every call; nothing later in this method
		// writes them.
		for( int i=0; i<UT_AbilitiesOption.Length;++i )
		{
			UT_AbilitiesOption[i].Text = string.Empty;
			UT_AbilitiesOption[i].Color = Color.cyan;
		}

		if( SelectedUpgradeType.get() == 1 )
			HideAllBtns();
		
		UnSelectedAllSlots();
				
		int weaponIndex = PlayerPrefData.GetWeaponIndex( SelectedWeaponType.get() );
		if( weaponIndex >= 0 )
        {
            Weapon weapon = GameData.weapons[ weaponIndex ];	
			UT_Name.Text = Localization.instance.Get( Mng_Text.CombineString("WeaponName",weapon.Type.get().ToString()) );		
			
			// Grade is type / 2 with integer division: types 0 to 9 play star animations 0 to 4
			// with no class text; from type 10 on, the star animation is 0 and the class text
			// combines "x" with grade + 1, e.g. type 12 gives grade 6 and the number 7.
			int grade = weapon.Type.get() / 2;
			if( grade < 5 )
			{
				PS_Star.PlayAnim( grade );
				UT_WeaponClass.Text = string.Empty;
			}
			else
			{
				PS_Star.PlayAnim( 0 );				
				UT_WeaponClass.Text = Mng_Text.CombineString("x",(grade+1).ToString());
			}
			
			WeaponUpgradeState state = WeaponUpgradeState.CanNotUpgrade;						
			int posIndex = 0;
			if( SelectedUpgradeType.get() == 0) // 무기 레벨 업그레이드
			{
				for( int i=0; i<UI_UpgradeAbilities.Length; ++i )
					UI_UpgradeAbilities[i].SetActive( false );

				for( int i=0; i<UI_UpgradeLevel.Length; ++i )
					UI_UpgradeLevel[i].SetActive( true );

				// Every level slot is renewed with the weapon's state for that level before the
				// chosen one is clamped and read.
				for( int i=0,cnt=listSlots.Count; i<cnt; ++i )
					listSlots[i].Renew( weapon.GetUpgradeLevelState( i ) );	
				
				if( TmpSlotIndex >= listSlots.Count )
					TmpSlotIndex = listSlots.Count-1;
				
				state = weapon.GetUpgradeLevelState( TmpSlotIndex );
				// posIndex is the level's place in its group of three and picks the stat that
				// level raises, as in InitSlots: 0 Zoom, 1 Stability, 2 Damage.
				posIndex = TmpSlotIndex%3;
				
				UT_Level.Text = Mng_Text.GetFormatOfLevel( weapon.Level.get() , 1 );
				
				for( int i=0; i<PS_Level.Length; ++i )
				{
					if( weapon.Level.get() >= i )
						PS_Level[i].PlayAnim( 1 );
					else
						PS_Level[i].PlayAnim( 0 );
				}



				FixListScaleOrOpacity();		
				
				// When the buttons were hidden beforehand, UI_TimeUpgrade is still off here, so
				// this call only writes the countdown into the current level's slot; the timer
				// panel is filled by the second call in the time-progress branch.
				RenewCheckProgressTime();
			}
			else // 부품 성장
			{
				for( int i=0; i<UI_UpgradeLevel.Length; ++i )
					UI_UpgradeLevel[i].SetActive( false );			

				for( int i=0; i<UI_UpgradeAbilities.Length; ++i )
					UI_UpgradeAbilities[i].SetActive( true );
				
				float dmgS = 0f;
                float atkS = 0f;
                float bstS = 0f;
                float stbS = 0f;
                float pttS = 0f;
                int posS = 0;
                float rdrS = 0f;
                float cosS = 0f;
                float zmS  = 0f;				
			
				
				// Unlike InitSlots, the level range is the current level alone and the second
				// triple is each Ability_Point plus one; the outputs feed the per-slot texts
				// below.
				AbilitiesData.SetWeaponAbilitiesInterval( weapon.Type.get(), weapon.Level.get(), weapon.Level.get(),
			                                              weapon.Ability_Point[0].get(),weapon.Ability_Point[1].get(),weapon.Ability_Point[2].get(),
			                                              weapon.Ability_Point[0].get()+1,weapon.Ability_Point[1].get()+1,weapon.Ability_Point[2].get()+1,
													      ref dmgS, ref atkS, ref bstS, ref stbS, ref pttS,
													      ref posS, ref rdrS, ref cosS, ref zmS );
				
			
				for( int i=0; i<abilitiesSlots.Length; ++i )
				{
					string tmpStr = string.Empty;
					// Below 3 points the slot shows the formatted value from the call above; at 3
					// or more it shows the localised Max text. Ability index 0, 1 and 2 uses dmgS
					// as Damage, atkS as CriticalRate and zmS as Zoom.
					if( weapon.Ability_Point[i].get() < 3 )
					{
						switch( i )
						{
						case 0 : tmpStr = Mng_Text.GetAbilityFormat( PlayerAbilityType.Damage , dmgS ); break;
						case 1 : tmpStr = Mng_Text.GetAbilityFormat( PlayerAbilityType.CriticalRate , atkS ); break;
						case 2 : tmpStr = Mng_Text.GetAbilityFormat( PlayerAbilityType.Zoom , zmS ); break;
						}
					}
					else
						tmpStr = Localization.instance.Get( "Max" );

					abilitiesSlots[i].InitForUpgradeAbilities( i , tmpStr );
					
					abilitiesSlots[i].Renew( weapon.GetUpgradeAbilityState( i ) );
					abilitiesSlots[i].UnSelected();
				}				
				
				// Clamped to the last ability slot; in this mode posIndex is the slot index
				// itself.
				if( TmpSlotIndex >= abilitiesSlots.Length )
					TmpSlotIndex = abilitiesSlots.Length-1;
				
				state = weapon.GetUpgradeAbilityState( TmpSlotIndex );
				posIndex = TmpSlotIndex;
				
				PS_IconInUpgradeAbility.PlayAnim( posIndex );

				string tmpStr2 = string.Empty;
				switch( posIndex )
				{					
				case 0 : tmpStr2 = "PlayerAbility_Damage";		break;
				case 1 : tmpStr2 = "PlayerAbility_CriticalRate";break;
				case 2 : tmpStr2 = "PlayerAbility_Zoom";		break;
				}
				UT_AbilitiesNameInUpgradeAbility.Text = Localization.instance.Get( tmpStr2 );
				
				int pointForThisUpgrade = weapon.Ability_Point[posIndex].get();
				for( int i=0; i<PS_AbilityPoints.Length; ++i )
				{
					if( i < pointForThisUpgrade )
						PS_AbilityPoints[i].PlayAnim( 1 );
					else
						PS_AbilityPoints[i].PlayAnim( 0 );
				}
				
				// The XP bar is shown with the slot's XP rate for every state except
				// AlreadyUpgraded.
				if( state != WeaponUpgradeState.AlreadyUpgraded )
				{
					UI_XPInInUpgradeAbility.SetActive( true );
					Prg_XP.Value = weapon.GetXPRateForUpgradeAbility( posIndex );
				}
				else
					UI_XPInInUpgradeAbility.SetActive( false );
			}
			
			// 중요
			SelectedSlotIndex.set( TmpSlotIndex );
			
			// SelectedSlotIndex was stored with the clamped index just above, and the ability
			// branch below reads it back for the XP check. States other than TimeProgress and
			// CanUpgrade turn off the next-value preview.
			bool bCanUpgrade = true;
			if( state == WeaponUpgradeState.TimeProgress )
			{
				UI_TimeUpgrade.SetActive( true );
				UI_PurchaseTime.SetActive( true );
				UI_PurchaseTimeAD.SetActive( false );

				// The video option appears only when both billing checks pass; its label shows the
				// time a video removes as -HH:MM:SS. Example: 5430 seconds give 1 hour, 90 - 60 =
				// 30 minutes and 5430 - 3600 - 1800 = 30 seconds, so -01:30:30.
				if( Manager_Billing.Instance.CanWatchVideoAD( ADRewardType.WeaponTime ) &&
					Manager_Billing.Instance.IsThereAvailableVideo( ADRewardType.WeaponTime , false ) )
				{	
					UI_PurchaseTimeAD.SetActive( true );
					int tRemainSec = CVAD.VideoReward_WeaponTime( weapon.GetClass() , weapon.Level.get() );
					int tRSHour = tRemainSec/3600;
					int tRSMin = tRemainSec/60;
					tRSMin = tRSMin - ( tRSHour * 60 );
					tRemainSec = tRemainSec - ( tRSHour * 3600 ) - ( tRSMin * 60 );
					string tString = Mng_Text.CombineString( tRSHour.ToString("00") , ":" , tRSMin.ToString("00") , ":" , tRemainSec.ToString("00"));
					UT_TimeAD.Text = Mng_Text.CombineString( "-" , tString );
				}
					
				// Called after UI_TimeUpgrade is shown, so the timer text, buy-out price and
				// progress bar are filled at once rather than at the next one-second tick.
				RenewCheckProgressTime();
			}
			else if( state == WeaponUpgradeState.CanUpgrade )
			{
				// A cost still 0 after this block means no paid upgrade, and the get-XP panel is
				// shown instead of the price.
				int cost = 0;
				int TimeUpgrade = 0;
				if( SelectedUpgradeType.get() == 0	)
				{
					cost = PriceData.GetPriceOfUpgradeWeaponLevel( weapon.GetClass() , weapon.Type.get() , TmpSlotIndex );
					TimeUpgrade = PriceData.GetTimeOfUpgradeWeaponLevel( weapon.GetClass()  , TmpSlotIndex );
					
					// 튜토무기강화1
					if( SelectedWeaponType.get() <= 0 )
					{
						// During UpgradeWeapon tutorial step 2 for weapon type 0 or below,
						// FreePassGold is turned on, an arrow points at the upgrade button and a
						// dialogue is shown; UpgradeWeapon turns FreePassGold off again after its
						// next upgrade.
						if( Manager_Tutorial_Main.instance.CheckTutorial( TutorialType.UpgradeWeapon , 2 ) )
						{
							TutoArrowForTouch arr = Mng_MessageBox.instance.GetTutoArrowForTouch();
							if( arr != null )
							{	
								Mng_PopupInLobby.instance.FreePassGold.set( true );
								
								ArrowData dat = new ArrowData( Btn_Upgrade.transform.position , 0f , Btn_Upgrade , null );
								arr.AddArrowData( dat );
								arr.Show();
								
								DialogueInPlay dg = Manager_Tutorial_Main.instance.GetDialogueInPlay();
								dg.AddDialogue( new DialogueContent( DialogueCharacter.TeamLeader , 
								                                    Localization.instance.Get( "Tuto_UpgradeWeapon2" ) , 
								                                    new Vector2( 0.73f , 0.45f ) , true , true ) );
								dg.Show();
								
								Mng_MainUI.instance.DestroyDemandSpec();
							}
						}
					}					
				}
				else
				{
					// An ability is priced only once its XP rate reaches 1; below that the cost
					// stays 0 and the get-XP panel is offered.
					if( weapon.GetXPRateForUpgradeAbility( SelectedSlotIndex.get() ) >= 1f )
					{
						cost = PriceData.GetPriceOfUpgradeWeaponAbility( weapon.GetClass() , weapon.Ability_Point[SelectedSlotIndex.get()].get() );
					}
					
					// 튜토무기강화2
					if( Manager_Tutorial_Main.instance.StartTutorial( TutorialType.EquipWeaponPart ) )
					{						
						// StartTutorial is checked first; only when it returns false is step 1
						// checked, which points at the get-XP button instead of the ability slot.
						TutoArrowForTouch arr = Mng_MessageBox.instance.GetTutoArrowForTouch();
						if( arr != null )
						{	
							ArrowData dat = new ArrowData( abilitiesSlots[TmpSlotIndex].transform.position , 
							                              0f , abilitiesSlots[TmpSlotIndex].Btn_BG , null );
							arr.AddArrowData( dat );
							arr.Show();
							
							DialogueInPlay dg = Manager_Tutorial_Main.instance.GetDialogueInPlay();
							dg.AddDialogue( new DialogueContent( DialogueCharacter.TeamLeader , 
							                                    Localization.instance.Get( "Tuto_EquipWeaponPart0" ) , 
							                                    new Vector2( 0.73f , 0.45f ) , true , true ) );
							dg.Show();
						}
					}
					else if( Manager_Tutorial_Main.instance.CheckTutorial( TutorialType.EquipWeaponPart , 1 ) )
					{
						TutoArrowForTouch arr = Mng_MessageBox.instance.GetTutoArrowForTouch();
						if( arr != null )
						{	
							ArrowData dat = new ArrowData( Btn_GetExp.transform.position , 
							                              0f , Btn_GetExp , null );
							arr.AddArrowData( dat );
							arr.Show();
							
							DialogueInPlay dg = Manager_Tutorial_Main.instance.GetDialogueInPlay();
							dg.AddDialogue( new DialogueContent( DialogueCharacter.TeamLeader , 
							                                    Localization.instance.Get( "Tuto_EquipWeaponPart1" ) , 
							                                    new Vector2( 0.73f , 0.45f ) , true , true ) );
							dg.Show();
						}
					}
				}
				
				if( cost > 0 )
				{
					UI_Upgrade.SetActive( true );	
					// The price is shown with N0 group separators.
					UI_PriceUpgrade.Text = cost.ToString("N0");
					if( TimeUpgrade > 0 )
					{
						UI_TimeBeforeUpgrade.SetActive( true );
						
						// The duration shown is the span between now plus TimeUpgrade + 1 seconds
						// and a second read of now; when both reads match this is TimeUpgrade + 1
						// seconds, e.g. 3599 shows 01:00:00.
						DateTime addDate = GameServerManager.GetCurrentServerTime().AddSeconds( (double)(TimeUpgrade + 1) );			
						TimeSpan remainTs = addDate - GameServerManager.GetCurrentServerTime() ;
						string tStr = Mng_Text.CombineString( remainTs.Hours.ToString("00")
						                                               ,":",remainTs.Minutes.ToString("00")
						                                               ,":",remainTs.Seconds.ToString("00") );
						UT_TimeBeforeUpgrade.Text = tStr;
					}
				}
				else
					UI_GetExp.SetActive( true );
			}
			else
			{				
				bCanUpgrade = false;
			}
			
			// Only the active mode's slot is marked; UnSelectedAllSlots cleared both lists above.
			if( SelectedUpgradeType.get() == 0)
				listSlots[TmpSlotIndex].Selected( state );
			else
				abilitiesSlots[TmpSlotIndex].Selected( state );
			
			int iconAnimIndex = SelectedUpgradeType.get();
			for( int i=0; i<PS_AbilityIcon.Length; ++i )
			{
				if( PS_AbilityIcon[i] != null )
					PS_AbilityIcon[i].PlayAnim( iconAnimIndex );
			}
			
			// Stats below are read from TstWeapon, built with the Weapon(Weapon) constructor; its
			// level and points are not changed here, the +1 values go straight into the calls.
			Weapon TstWeapon = new Weapon( weapon );	

			float dmgN = 0f;
            float atkN = 0f;
            float bstN = 0f;
            float stbN = 0f;
            int posN = 0;
            float rdrN = 0f;
            float cosN = 0f;
            float zmN  = 0f;
			float utf = 0f;
			int targetIndex = -1;
			string updateStr = string.Empty;
			
			switch( SelectedUpgradeType.get() )
			{
			// 무기 레벨 성장
			case 0 :
				
				// Rows are fixed in level mode: row 0 Damage from cosN, row 1 Stability from bstN,
				// row 2 Zoom from zmN. When an upgrade is possible the same call at level + 1
				// gives the next value of the stat this slot raises.
				AbilitiesData.SetWeaponAbilities( TstWeapon.Type.get(), TstWeapon.Level.get(),
				                                 TstWeapon.Ability_Point[0].get(),TstWeapon.Ability_Point[1].get(),TstWeapon.Ability_Point[2].get(),
				                                 ref cosN, ref atkN, ref dmgN, ref stbN, ref utf,
				                                 ref posN, ref rdrN, ref bstN, ref zmN );

				UT_AbilitiesName[0].Text = Localization.instance.Get("PlayerAbility_Damage");
				UT_AbilitiesValue[0].Text = Mng_Text.GetAbilityFormat( PlayerAbilityType.Damage , cosN , false , true , false );
				
				UT_AbilitiesName[1].Text = Localization.instance.Get("PlayerAbility_Stability");
				UT_AbilitiesValue[1].Text = Mng_Text.GetAbilityFormat( PlayerAbilityType.Stability , bstN , false , true , false );				
				
				UT_AbilitiesName[2].Text = Localization.instance.Get("PlayerAbility_Zoom");
				UT_AbilitiesValue[2].Text = Mng_Text.GetAbilityFormat( PlayerAbilityType.Zoom , zmN , false , true , false );
				
				if( bCanUpgrade )
				{
					AbilitiesData.SetWeaponAbilities( TstWeapon.Type.get(), TstWeapon.Level.get()+1,
					                                 TstWeapon.Ability_Point[0].get(),TstWeapon.Ability_Point[1].get(),TstWeapon.Ability_Point[2].get(),
					                                 ref cosN, ref atkN, ref dmgN, ref stbN, ref utf,
					                                 ref posN, ref rdrN, ref bstN, ref zmN );
					
					switch( posIndex )
					{
					case 0 : updateStr = Mng_Text.GetAbilityFormat( PlayerAbilityType.Zoom , zmN , false , true , false ) ;		break;
					case 1 : updateStr = Mng_Text.GetAbilityFormat( PlayerAbilityType.Stability , bstN , false , true , false ) ;	break;
					case 2 : updateStr = Mng_Text.GetAbilityFormat( PlayerAbilityType.Damage , cosN , false , true , false ) ;		break;
					}
				}
				
				// targetIndex maps posIndex to the row showing that stat in reverse order: 0
				// (Zoom) to row 2, 1 to row 1, 2 (Damage) to row 0. Example: slot 7 has posIndex
				// 1, so row 1 (Stability) gets the preview. It is set even without an upgrade, so
				// the row highlight below still follows the slot.
				switch( posIndex )
				{				
				case 0 : targetIndex = 2;	break;
				case 1 : targetIndex = 1;	break;
				case 2 : targetIndex = 0;	break;
				}
			break;
			// 부품 업그레이드
			case 1 :

				// Ability mode keeps the level and adds one point to every ability in the second
				// call; rows 0 to 2 are Damage, CriticalRate and Zoom, the same order as the
				// slots, so targetIndex equals posIndex.
				AbilitiesData.SetWeaponAbilities( TstWeapon.Type.get(), TstWeapon.Level.get(),
				                                 TstWeapon.Ability_Point[0].get(),TstWeapon.Ability_Point[1].get(),TstWeapon.Ability_Point[2].get(),
				                                 ref cosN, ref atkN, ref dmgN, ref stbN, ref utf,
				                                 ref posN, ref rdrN, ref bstN, ref zmN );				
				
				UT_AbilitiesName[0].Text = Localization.instance.Get("PlayerAbility_Damage");
				UT_AbilitiesValue[0].Text = Mng_Text.GetAbilityFormat( PlayerAbilityType.Damage , cosN , false , true , false );
				
				UT_AbilitiesName[1].Text = Localization.instance.Get("PlayerAbility_CriticalRate");
				UT_AbilitiesValue[1].Text = Mng_Text.GetAbilityFormat( PlayerAbilityType.CriticalRate , atkN , false , true , false );				
				
				UT_AbilitiesName[2].Text = Localization.instance.Get("PlayerAbility_Zoom");
				UT_AbilitiesValue[2].Text = Mng_Text.GetAbilityFormat( PlayerAbilityType.Zoom , zmN , false , true , false );
				
				if( bCanUpgrade )
				{
				
					AbilitiesData.SetWeaponAbilities( TstWeapon.Type.get(), TstWeapon.Level.get(),
					                                 TstWeapon.Ability_Point[0].get()+1,TstWeapon.Ability_Point[1].get()+1,TstWeapon.Ability_Point[2].get()+1,
					                                 ref cosN, ref atkN, ref dmgN, ref stbN, ref utf,
					                                 ref posN, ref rdrN, ref bstN, ref zmN );
					
					switch( posIndex )
					{
					case 0 : updateStr = Mng_Text.GetAbilityFormat( PlayerAbilityType.Damage , cosN , false , true , false ) ;			break;
					case 1 : updateStr = Mng_Text.GetAbilityFormat( PlayerAbilityType.CriticalRate , atkN , false , true , false ) ;	break;
					case 2 : updateStr = Mng_Text.GetAbilityFormat( PlayerAbilityType.Zoom , zmN , false , true , false ) ;			break;
					}
				}
				
				switch( posIndex )
				{				
				case 0 : targetIndex = 0;	break;
				case 1 : targetIndex = 1;	break;
				case 2 : targetIndex = 2;	break;
				}									
			break;
			}
			
			// The preview is appended to the row's current value after an arrow marker, coloured
			// cyan, or yellow while the upgrade timer runs.
			if( bCanUpgrade && string.IsNullOrEmpty( updateStr ) == false )
			{
				if( targetIndex >= 0 && targetIndex < UT_AbilitiesOption.Length )
				{		
					string colorStr = "cyan";
					if( state == WeaponUpgradeState.TimeProgress )
						colorStr = "yellow";

					updateStr = Mng_Text.GetColorString( Mng_Text.CombineString( "   ▶   ",updateStr ) , colorStr );

					if( posIndex >= 0 && posIndex < UT_AbilitiesOption.Length )
						UT_AbilitiesValue[targetIndex].Text = Mng_Text.CombineString( UT_AbilitiesValue[targetIndex].Text , updateStr );
				}
			}
			
			// 배경 색칠
			for( int i=0; i<ABG.Length; ++i )
			{
				// Each ABG row plays animation 1 only when it is the target row; the other rows
				// play 0.
				int tAnimIndex = 0;
				if( targetIndex == i )
					tAnimIndex = 1;
				
				for( int j=0; j<ABG[i].PS_BG.Length; ++j )
					ABG[i].PS_BG[j].PlayAnim( tAnimIndex );
			}
			
			// The demand-spec bubble is hidden while the time-purchase panel is visible and
			// otherwise re-anchored at Tf_DialogueDemandSpec.
			if( UI_PurchaseTime.activeInHierarchy )
				Mng_MainUI.instance.HideDemandSpec();
			else
				Mng_MainUI.instance.RenewDemandSpec( Tf_DialogueDemandSpec.position );			
        }	
	}

	/// <summary>
	/// Opens the special XP popup for the selected ability slot; it acts only in ability mode, for
	/// a slot in CanUpgrade state whose XP rate is still below 1.
	/// </summary>
	void Click_BtnGetExp()
	{
		if( SelectedUpgradeType.get() < 1 )
			return;
		
		if( SelectedWeaponType.get() < 0 )
			return;		

		int weaponIndex = PlayerPrefData.GetWeaponIndex( SelectedWeaponType.get() );		
		if( weaponIndex >= 0 )
        {
            Weapon weapon = GameData.weapons[ weaponIndex ];	
			if( weapon != null &&
			    weapon.GetUpgradeAbilityState( SelectedSlotIndex.get() ) == WeaponUpgradeState.CanUpgrade &&			    					
			    weapon.GetXPRateForUpgradeAbility( SelectedSlotIndex.get() ) < 1f )
			{
				if( Mng_PopupInLobby.instance != null )
					Mng_PopupInLobby.instance.Show_PopupWeaponUpgradeSpecial( weapon.Type.get() , SelectedSlotIndex.get()  );
			}
				
		}
	}
	
	/// <summary>
	/// First step of a paid upgrade: it charges nothing but opens a purchase box with this
	/// GameObject and the string "UpgradeWeapon", the name of the confirm method below. In level
	/// mode only the weapon's current level counts, whatever slot is selected.
	/// </summary>
	void Click_BtnUpgrade()
	{
		if( SelectedWeaponType.get() < 0 )
			return;					
		
		int weaponIndex = PlayerPrefData.GetWeaponIndex( SelectedWeaponType.get() );		
		if( weaponIndex >= 0 )
        {
            Weapon weapon = GameData.weapons[ weaponIndex ];	
			if( weapon != null )
			{
				// 현재 가격 체크
				int cost = 0;
				if( SelectedUpgradeType.get() == 0 )
				{
					if( weapon.GetUpgradeLevelState( weapon.Level.get() ) == WeaponUpgradeState.CanUpgrade )
					{
						// isSameSnap is true when the snapped slot is not the current level; the
						// click then only scrolls to that level, and a later click while it is
						// snapped there computes the cost.
						bool isSameSnap = false;
						if( scrollList != null && scrollList.SnappedItem != null )
						{
							if( scrollList.SnappedItem.Index != weapon.Level.get() )
								isSameSnap = true;
						}

						if( isSameSnap )
							GoToTarget( weapon.Level.get() , 0.5f );
						else
							cost = PriceData.GetPriceOfUpgradeWeaponLevel( weapon.GetClass() ,  weapon.Type.get() , weapon.Level.get() );
					}
				}
				else
				{
					// 업그레이드까지 사용하는 XP 100%
					if( weapon.GetUpgradeAbilityState( SelectedSlotIndex.get() ) == WeaponUpgradeState.CanUpgrade &&			    					
					    weapon.GetXPRateForUpgradeAbility( SelectedSlotIndex.get() ) >= 1f )
					{
						cost = PriceData.GetPriceOfUpgradeWeaponAbility( weapon.GetClass() , weapon.Ability_Point[SelectedSlotIndex.get()].get() );
					}
				}
				
				// Upgrades use the first wallet amount; time purchases use the second.
				if( cost > 0 &&
				    Mng_PopupInLobby.instance.IsEnoughWallet( cost , 0 ) )
				{
					Mng_MessageBox.instance.Purchase( cost , 0 , gameObject , "UpgradeWeapon" );
				}
			}
		}
		else
		{
			// Reached when no weapon of the selected type is found.
			Mng_MessageBox.instance.Error( Localization.instance.Get("NotPurchased") );			
		}
	}
	
	/// <summary>
	/// Confirm step: the cost is recomputed from the weapon's state at this moment, not carried
	/// over from the click, and nothing happens unless it is positive and the wallet still covers
	/// it.
	/// </summary>
	void UpgradeWeapon()
	{
		if( SelectedWeaponType.get() < 0 )
			return;					
		
		int weaponIndex = PlayerPrefData.GetWeaponIndex( SelectedWeaponType.get() );		
		if( weaponIndex >= 0 )
        {
            Weapon weapon = GameData.weapons[ weaponIndex ];	
			if( weapon != null )
			{
				int cost = 0;
				if( SelectedUpgradeType.get() == 0 )
				{
					if( weapon.GetUpgradeLevelState( weapon.Level.get() ) == WeaponUpgradeState.CanUpgrade )
						cost = PriceData.GetPriceOfUpgradeWeaponLevel( weapon.GetClass() , weapon.Type.get() , weapon.Level.get() );
				}
				else
				{
					if( weapon.GetUpgradeAbilityState( SelectedSlotIndex.get() ) == WeaponUpgradeState.CanUpgrade )
						cost = PriceData.GetPriceOfUpgradeWeaponAbility( weapon.GetClass() , weapon.Ability_Point[SelectedSlotIndex.get()].get());
				}
				
				if( cost > 0 &&
				    Mng_PopupInLobby.instance.IsEnoughWallet( cost , 0 ) )
				{				
					// 무기 업그레이드 처리
					int timeUpgrade = 0;
					if( SelectedUpgradeType.get() == 0 )
					{
						int curLevel = weapon.Level.get();
						// With a duration, a level upgrade only records the end time as
						// yyyyMMddHHmmss from server time and this method does not complete the
						// level. Without one, the level completes now and the list scrolls to the
						// next level, up to slot 17.
						timeUpgrade = PriceData.GetTimeOfUpgradeWeaponLevel( weapon.GetClass()  , curLevel );
						
						if( timeUpgrade > 0 )
						{
							DateTime NewDT = GameServerManager.GetCurrentServerTime().AddSeconds( timeUpgrade );			
							string tenddt = NewDT.ToString( "yyyyMMddHHmmss" );	
							
							GameData.weapons[ weaponIndex ].EndTimePoint.set( tenddt );			
						}
						else
						{
							GameData.weapons[ weaponIndex ].CompleteUpgradeLevel();
							if( timeUpgrade <= 0 && curLevel< 17 )
								GoToTarget( curLevel+1 , 0.5f );
						}
						
					}
					else // ability은 지속시간이 다른 업그레이드와 무관하기 때문
					{
						GameData.weapons[ weaponIndex ].CompleteUpgradeAbility( SelectedSlotIndex.get() );
					}
					
					// Effects play only for an instant upgrade; ability upgrades count as instant
					// because timeUpgrade stays 0 for them.
					if( timeUpgrade <= 0 && Mng_PopupInLobby.instance != null )
					{
						Mng_PopupInLobby.instance.Show_EffectFire(true);
						Mng_PopupInLobby.instance.ShowUpArrowEffect(Vector3.zero);
					}	
					
					// At UpgradeWeapon tutorial step 4 for weapon type 0 the upgrade is free: cost
					// is zeroed, so the wallet is not touched.
					if (weapon.Type.get() == 0 &&
						Manager_Tutorial_Main.instance.CheckTutorial(TutorialType.UpgradeWeapon, 4))
					{				
						cost = 0;
					}
					Mng_PopupInLobby.instance.FreePassGold.set( false );
					
					if( cost > 0 )
						GameData.ModifyWallet( -cost , 0 , false );
				
					GameData.SaveGameData();
					
					ReSelect();
					
					if (GameServerManager.Instance != null)
					{
						// Level is read after the upgrade, so an instant level upgrade logs the
						// new level and a timed one the unchanged level; ability upgrades are
						// logged under the same event.
						GameServerManager.Instance.Log("Log_Upgrade_Weapon_Level", 
							new PostDataSet("Type", weapon.Type.get()),
							new PostDataSet("Level", weapon.Level.get()));
					}
					
					//튜토무기강화6
					if (weapon.Type.get() == 0 &&
						Manager_Tutorial_Main.instance.CheckTutorial(TutorialType.UpgradeWeapon, 5))
					{
						// Step 5 ends the tutorial, saves a second time and points the player to
						// the main back button.
						GameData.tutorial.ClearTutorial(TutorialType.UpgradeWeapon);
						GameData.SaveGameData();
						
						TutoArrowForTouch arr = Mng_MessageBox.instance.GetTutoArrowForTouch();
						if( arr != null )
						{	
							ArrowData dat = new ArrowData( Mng_MainUI.instance.Btn_Back.transform.position , 
							                              135f , Mng_MainUI.instance.Btn_Back , null );
							arr.AddArrowData( dat );
							arr.Show();
							
							DialogueInPlay dg = Manager_Tutorial_Main.instance.GetDialogueInPlay();
							dg.AddDialogue( new DialogueContent( DialogueCharacter.TeamLeader , 
							                                    Localization.instance.Get( "Tuto_UpgradeWeapon3" ) , 
							                                    new Vector2( 0.73f , 0.45f ) , true , true ) );
							dg.Show();
							
							Mng_MainUI.instance.DestroyDemandSpec();
						}
					}
				}
			}
		}		
	}
	
	/// <summary>
	/// Starts buying out the running level timer with the second currency; ability mode never gets
	/// a cost here. As in Click_BtnUpgrade, a click while the list is snapped away from the current
	/// level only scrolls back to it.
	/// </summary>
	void Click_BtnPurchaseTime()
	{		
		if( SelectedWeaponType.get() < 0 )
			return;					
		
		int weaponIndex = PlayerPrefData.GetWeaponIndex( SelectedWeaponType.get() );		
		if( weaponIndex >= 0 )
        {
            Weapon weapon = GameData.weapons[ weaponIndex ];	
			if( weapon != null )
			{
				// 현재 가격 체크
				int cost = 0;
				if( SelectedUpgradeType.get() == 0 )
				{
					if( weapon.GetUpgradeLevelState( weapon.Level.get() ) == WeaponUpgradeState.TimeProgress )
					{
						bool isSameSnap = false;
						if( scrollList != null && scrollList.SnappedItem != null )
						{
							if( scrollList.SnappedItem.Index != weapon.Level.get() )
								isSameSnap = true;
						}

						if( isSameSnap )
							GoToTarget( weapon.Level.get() , 0.5f );
						else
						{
							string endDateStr = weapon.EndTimePoint.get();
							if( string.IsNullOrEmpty( endDateStr ) == false )
							{
								TimeSpan ts = Supporter.GetRemainTime( endDateStr );
								if( ts.TotalSeconds > 0 )
								{
									// The price depends only on the seconds left, so it falls as
									// the timer runs; RenewCheckProgressTime shows the same price
									// each second.
									cost = PriceData.GetPriceOfPurchaseTime( ts.TotalSeconds );
								}
							}
						}
					}	
				}
				else
				{
					// 부위는 시간으로 건설하는 게 없음
				}
				
				if( cost > 0 &&
				    Mng_PopupInLobby.instance.IsEnoughWallet( 0 , cost ) )
				{
					Mng_MessageBox.instance.Purchase( 0 , cost , gameObject , "PurchaseTime" );
				}
			}
		}
		else
		{
			Mng_MessageBox.instance.Error( Localization.instance.Get("NotPurchased") );			
		}
	}
	
	/// <summary>
	/// Confirm step for the timer purchase: the cost is recomputed from the remaining time at this
	/// moment, then the level completes and the second currency is charged.
	/// </summary>
	void PurchaseTime()
	{
		if( SelectedWeaponType.get() < 0 )
			return;					
		
		int weaponIndex = PlayerPrefData.GetWeaponIndex( SelectedWeaponType.get() );		
		if( weaponIndex >= 0 )
        {
            Weapon weapon = GameData.weapons[ weaponIndex ];	
			if( weapon != null )
			{
				int cost = 0;
				if( SelectedUpgradeType.get() == 0 )
				{
					if( weapon.GetUpgradeLevelState( weapon.Level.get() ) == WeaponUpgradeState.TimeProgress )
					{
						string endDateStr = weapon.EndTimePoint.get();
						if( string.IsNullOrEmpty( endDateStr ) == false )
						{
							TimeSpan ts = Supporter.GetRemainTime( endDateStr );
							if( ts.TotalSeconds > 0 )
							{
								cost = PriceData.GetPriceOfPurchaseTime( ts.TotalSeconds );
							}
						}
					}	
				}
				else
				{
					// 부위는 시간으로 건설하는 게 없음				
				}
				
				if( cost > 0 &&
				    Mng_PopupInLobby.instance.IsEnoughWallet( 0 , cost ) )
				{
					// 건설 처리
					if( SelectedUpgradeType.get() == 0 )
					{
						// The scroll is requested before CompleteUpgradeLevel, but
						// GoToTargetInCoroutine waits at least one fixed update before moving, so
						// the level is already complete when the list moves.
						int curLevel = weapon.Level.get();
						if( curLevel < 17 )
							GoToTarget( curLevel+1 , 0.5f );
						
						GameData.weapons[ weaponIndex ].CompleteUpgradeLevel();
					}
					else
					{
						GameData.weapons[ weaponIndex ].CompleteUpgradeAbility( SelectedSlotIndex.get() );
					}
					
					GameData.ModifyWallet( 0 , -cost , false );
				
					GameData.SaveGameData();
					
					if( Mng_PopupInLobby.instance != null )
					{
						Mng_PopupInLobby.instance.Show_EffectFire(true);
						Mng_PopupInLobby.instance.ShowUpArrowEffect(Vector3.zero);
					}		
					
					ReSelect();
				}
			}
		}
	}
	
	/// <summary>
	/// Scales and fades level slots by their horizontal distance d from the list's centre, with w
	/// the viewable width. Scale goes from 1.05 at d = 0 to 0.8 at d ≥ 0.15w. Alpha stays 1 up to d
	/// = 0.36w and reaches 0.4 at d ≥ 0.4w, since Mathf.Lerp clamps its t to [0, 1]. Example with w
	/// = 1000: d = 75 gives scale 0.925; d = 380 gives alpha 0.7. Slots with d ≥ w keep their
	/// previous values.
	/// </summary>
	void FixListScaleOrOpacity()
	{
		float x = scrollList.viewableArea.x;
		float sc_dis = scrollList.viewableArea.x * 0.15f;
		float op_dis = scrollList.viewableArea.x * 0.4f;
		
		float opa_min = 0.4f;
		float sc_max = 1.05f;
		float sc_min = 0.8f;
		
		for( int i=0,cnt=listSlots.Count; i<cnt; ++i )
		{
			float tDis = Mathf.Abs( listSlots[i].transform.position.x - scrollList.transform.position.x );
			if( tDis < x )
			{
				tDis = Mathf.Abs( listSlots[i].transform.position.x - scrollList.transform.position.x );
				float tCntDis = 1f - ( tDis / sc_dis );
				
				if( tCntDis < 0f ) tCntDis = 0f;
				else if( tCntDis > 1f ) tCntDis = 1f;
				
				float tScale = Mathf.Lerp( sc_min , sc_max , tCntDis );
				
				listSlots[i].transform.localScale = new Vector3( tScale , tScale , 1f );
				
				
				
				float tCnt2Distance = 0.9f;
				tCntDis = tDis / op_dis - tCnt2Distance;
				
				if( tCntDis < 0f ) tCntDis = 0f;
				else if( tCntDis > 1f ) tCntDis = 1f;
				
				tCntDis = tCntDis / ( 1f-tCnt2Distance );
				listSlots[i].SetAlpha( Mathf.Lerp( opa_min , 1f , 1f-tCntDis ) );
			}	
		}
	}
	
	void UnSelectedAllSlots()
	{
		for( int i=0,cnt=listSlots.Count; i<cnt; ++i )
			listSlots[i].UnSelected();
		
		for( int i=0,cnt=abilitiesSlots.Length; i<cnt; ++i )
			abilitiesSlots[i].UnSelected();
	}
	
	// SnappedItem 의 성질을 이용한다.
	public void GoToTarget( int TargetSlotIndex , float MovingAnimTime )
	{
		// Targets past the last slot are clamped to it; nothing starts when the list is already
		// snapped to the target.
		if( TargetSlotIndex >= listSlots.Count )
			TargetSlotIndex = listSlots.Count-1;

		bool isSameSnap = false;
		if( scrollList != null && scrollList.SnappedItem != null )
		{
			if( scrollList.SnappedItem.Index == TargetSlotIndex )
				isSameSnap = true;
		}

		if( isSameSnap == false )
			StartCoroutine( GoToTargetInCoroutine( TargetSlotIndex , MovingAnimTime ) );		
	}
	
	/// <summary>
	/// A positive time waits, one fixed update at a time, until the list is active in the hierarchy
	/// and then scrolls over that time; zero or less selects the item and repositions at once.
	/// Either way scale and opacity are refreshed one fixed update later.
	/// </summary>
	IEnumerator GoToTargetInCoroutine( int TargetSlotIndex , float MovingAnimTime )
	{
		if( MovingAnimTime > 0f )	
		{
			while( true )
			{
				yield return new WaitForFixedUpdate();
				if( scrollList.gameObject.activeInHierarchy )
					break;
			}
			
			scrollList.ScrollToItem( TargetSlotIndex , MovingAnimTime );
		}
		else
		{
			scrollList.SetSelectedItem( TargetSlotIndex );	
			scrollList.RepositionItems();
		}
		
		yield return new WaitForFixedUpdate();
		FixListScaleOrOpacity();
	}
	
	/// <summary>
	/// Inside FixedUpdate, Time.deltaTime returns the fixed time step, so DeltaTime and
	/// RemainSeconds both advance in fixed steps. Scale and opacity are recomputed only in level
	/// mode while the list moves or auto-scrolls.
	/// </summary>
	void FixedUpdate()
	{	
		if( SelectedUpgradeType.get() == 0)
		{
			if( scrollList.listMoved || scrollList.autoScrolling )
				FixListScaleOrOpacity();	
		}
		
		// RenewCheckProgressTime resets DeltaTime, so the check runs about once per second, and
		// also whenever SelectSlot calls it directly.
		DeltaTime+= Time.deltaTime;
		if( DeltaTime >= 1f  )
		{
			// 매초마다 체크
			RenewCheckProgressTime();			
		}
		
		// 진행도 체크, FrameMove
		RenewPrgBar();
	}
	
	/// <summary>
	/// Counts RemainSeconds down between one-second resyncs and shows the elapsed share; it does
	/// nothing unless the time-purchase panel is visible and a duration is known. Example:
	/// TotalSeconds 600 and RemainSeconds 150 give 0.75 and 75%. Once RemainSeconds is below 0 it
	/// is no longer decremented.
	/// </summary>
	void RenewPrgBar()
	{
		if( UI_PurchaseTime.activeInHierarchy )
		{
			if( TotalSeconds > 0 && RemainSeconds >= 0 )
			{
				RemainSeconds-=Time.deltaTime;
				
				float progress = (float)(1f - RemainSeconds/TotalSeconds);
				Prg_Time.Value = progress;
				
				UT_PrgTimeRate.Text = Mng_Text.CombineString( ( progress * 100f ).ToString("N0") , "%" );
			}
		}
	}
	
	/// <summary>
	/// Seconds since RenewCheckProgressTime last ran.
	/// </summary>
	float DeltaTime = 0f;
	/// <summary>
	/// Level mode only: for a current level below 18 whose state is TimeProgress with time left, it
	/// writes the countdown into that level's slot, and while the timer panel is visible it resyncs
	/// RemainSeconds and TotalSeconds, the timer text and the buy-out price.
	/// </summary>
	void RenewCheckProgressTime()
	{
		DeltaTime = 0f;
		
		int weaponIndex = PlayerPrefData.GetWeaponIndex( SelectedWeaponType.get() );
		
		if( weaponIndex >= 0 )
		{
			string endDateStr = string.Empty;
			Weapon weapon = GameData.weapons[ weaponIndex ];
			
			if( SelectedUpgradeType.get() == 0 )
			{
				int tmpLevel = weapon.Level.get();
				if( tmpLevel < 18 )
				{
					WeaponUpgradeState state = weapon.GetUpgradeLevelState( tmpLevel );
					if( state == WeaponUpgradeState.TimeProgress )
					{
						endDateStr = weapon.EndTimePoint.get();
						if( string.IsNullOrEmpty( endDateStr ) == false )
						{							
							TimeSpan ts = Supporter.GetRemainTime( endDateStr );	
							
							if( ts.TotalSeconds > 0 )
							{
								string tStr = string.Empty;
								// The slot label shows HH:MM when at least one hour is left and
								// MM:SS otherwise, e.g. 1 h 5 min 20 s gives 01:05 and 4 min 9 s
								// gives 04:09.
								if( ts.Hours > 0 )
								{
									tStr = Mng_Text.CombineString( ts.Hours.ToString("00")+":"+
								                               ts.Minutes.ToString("00") );														
								}
								else
								{
									tStr = Mng_Text.CombineString( ts.Minutes.ToString("00")+":"+
								                               ts.Seconds.ToString("00") );								
								}
								
								listSlots[tmpLevel].UT_Ability.Text = tStr;
								
								if( UI_TimeUpgrade.activeInHierarchy )
								{
									RemainSeconds = ts.TotalSeconds;
									// TotalSeconds is the full duration for this level, so the bar
									// shows elapsed time as a share of it.
									TotalSeconds = PriceData.GetTimeOfUpgradeWeaponLevel( weapon.GetClass()  , tmpLevel );
									
									tStr = Mng_Text.CombineString( ts.Hours.ToString("00")+":"+
									                               ts.Minutes.ToString("00")+":"+
									                               ts.Seconds.ToString("00") );
									
									UT_Time.Text = tStr;
									UI_PricePurchaseTime.Text = PriceData.GetPriceOfPurchaseTime( RemainSeconds ).ToString("N0");
									
									RenewPrgBar();		
								}
							}
						}
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Holds the weapon index, not its type, recorded just before the video is requested.
	/// </summary>
	public SInt WeaponIndexADVideo;
	/// <summary>
	/// Starts the weapon-time video only when both billing checks pass and a weapon of the selected
	/// type exists; the availability check passes true here, where SelectSlot's display check
	/// passes false.
	/// </summary>
	void Click_BtnADVideo()
	{
		if( Manager_Billing.Instance.CanWatchVideoAD( ADRewardType.WeaponTime ) &&
			Manager_Billing.Instance.IsThereAvailableVideo( ADRewardType.WeaponTime , true ) )
		{
			int weaponIndex = PlayerPrefData.GetWeaponIndex( SelectedWeaponType.get() );		
			if( weaponIndex >= 0 )
			{
				WeaponIndexADVideo.set( weaponIndex );
				Manager_Billing.Instance.ShowVideo( ADRewardType.WeaponTime );
			}
		}
	}
}
