/*
 * Lets the player put three runes of one class into compose slots and pay gold for a chance to
 * turn them into one rune of the next class. Tapping an inventory slot selects a rune and opens
 * its info panel. Equip there stores the rune's code in EquipTargetCode and lights the compose
 * slots, and the next tap on a compose slot places it. ComposeSlotCode holds the slotted rune
 * codes, with -1 for empty, which are mapped to GameData.runes through PlayerPrefData.GetRuneIndex
 * on each redraw. Compose runs after the purchase confirmation.
 */
using UnityEngine;

public class Popup_ComposeRunes : Popup_Parent
{
	public GameObject		UI_ComposeSlots;
	public RuneSlot[]		RunesCompose;
	public UIButton			Btn_Block;
	public GameObject		UI_Price;
	public SpriteText		Lbl_SuccesRate;
	public SpriteText		Lbl_PriceGold;
	
	public GameObject		PS_Selected;
	public RuneSlot[]		RunesInventorys;
	public UIButton			Btn_ArrowLeft;
	public UIButton			Btn_ArrowRight;
	public SpriteText		Lbl_Page;
	
	public GameObject		UI_RuneInfo;
	public PackedSprite		PS_RuneImage;
	public PackedSprite		PS_Class;
	public SpriteText		Lbl_AbilityName;
	public SpriteText		Lbl_AbilityValue;
	public GameObject		Btn_Equip;
	public GameObject		Btn_Unequip;
	
	
	// 선택된 룬에 따른 정보를 처리한다
	int						CurrentPage				= 0;
	/// <summary>
	/// Code of the rune shown in the info panel, or -1 when there is none.
	/// </summary>
	SInt					SelectedCode			= new SInt( -1 );
	/// <summary>
	/// Slot on the current inventory page that holds that rune, or -1.
	/// </summary>
	SInt					SelectedSlotIndex		= new SInt( -1 );
	
	
	/// <summary>
	/// Rune code in each compose slot; -1 marks an empty slot.
	/// </summary>
	SInt[]					ComposeSlotCode			= new SInt[ 3 ];
	/// <summary>
	/// Code of the rune waiting to be placed after Equip. While it is 0 or more, the compose slots
	/// are lit and the next compose-slot tap places it.
	/// </summary>
	SInt					EquipTargetCode			= new SInt( -1 );
	
	
	// Function ///////////////////////////////////////////////////////////////////
	protected override void ShowListener()
	{
		RenewAll();
	}
	
	protected override void HideListener()
	{
		// Drops a pending placement so that it does not carry over to the next opening.
		EquipTargetCode.Set( -1 );
	}
	
	protected override void DecreaseDepthListener()
	{
		// HideRuneInfo을 팝업이 닫힐때 호출하면 맨처음 팝업 열때 처리하는 RenewAll프로세스등으로 인해 지면과 동시에 보석이 등장하는 모습이 나온다
		HideRuneInfo();
	}
	
	void Awake()
	{
		// Marks every compose slot empty before any redraw reads them.
		for( int i = 0; i < ComposeSlotCode.Length; ++i )
			ComposeSlotCode[ i ].Set( -1 );
		
		for( int i = 0; i < RunesCompose.Length; ++i )
		{
			RunesCompose[ i ].Btn_Sensor.AddValueChangedDelegate( EquipedSlotValueChangedDelegate );
		}
		
		for( int i = 0; i < RunesInventorys.Length; ++i )
		{
			RunesInventorys[ i ].Btn_Sensor.AddValueChangedDelegate( InventorySlotValueChangedDelegate );
		}
	}
	
	void EquipedSlotValueChangedDelegate( IUIObject obj )
	{
		// Ignores a double tap.
		if( AManager.instance.IsDoubleTap() )
			return;
		
		for( int i = 0; i < RunesCompose.Length; ++i )
		{
			if( RunesCompose[ i ].Btn_Sensor.gameObject == obj.gameObject )
			{
				// With nothing pending, tapping a filled slot opens that rune's info and moves the
				// inventory to its page, and tapping an empty slot shows a hint.
				if( EquipTargetCode.Get() < 0 )
				{
					int iCode = ComposeSlotCode[ i ].Get();
					if( iCode >= 0 )
					{
						int iIndex		= PlayerPrefData.GetRuneIndex( iCode );
						if( iIndex >= 0 && iIndex < GameData.runes.Count )
						{
							// 룬보석 정보 팝업을 띄운다
							
							SelectedCode.Set( iCode );
							
							// Converts the list index into a page and a slot: with six slots per
							// page, index 8 gives page 1, slot 2.
							CurrentPage			= iIndex / RunesInventorys.Length;
							SelectedSlotIndex.Set( iIndex % RunesInventorys.Length );
							
							RenewAll();
						}
					}
					else
					{
						Mng_MessageBox.instance.OK( Localization.instance.Get( "SelectItemForCompose" ) );
					}
				}
				else
				{
					// Placement is refused when the target's class differs from that of any rune
					// already slotted. Slot codes whose rune no longer exists are cleared along
					// the way.
					int iIndex		= PlayerPrefData.GetRuneIndex( EquipTargetCode.Get() );
					if( iIndex >= 0 )
					{
						bool bDifferent	= false;
						int iClass		= GameData.runes[ iIndex ].Class.Get();
						
						for( int q = 0; q < ComposeSlotCode.Length; ++q )
						{
							if( ComposeSlotCode[ q ].Get() >= 0 )
							{
								iIndex	= PlayerPrefData.GetRuneIndex( ComposeSlotCode[ q ].Get() );
								if( iIndex >= 0 )
								{
									int iTargetClass	= GameData.runes[ iIndex ].Class.Get();
									if( iClass != iTargetClass )
									{
										bDifferent = true;
									}
								}
								else
								{
									ComposeSlotCode[ q ].Set(-1);
								}
							}
						}
						
						if( bDifferent == false )
						{
							Mng_Audios.instance.PlayOneShotAudioInMain( AudioEffectInMain.EquipMain );
							
							// First removes the target from any other slot, so that a rune sits in
							// at most one slot. It then puts the target in the tapped slot,
							// replacing whatever was there.
							for( int q = 0; q < ComposeSlotCode.Length; ++q )
							{
								if( EquipTargetCode.Get() == ComposeSlotCode[ q ].Get() )
								{
									ComposeSlotCode[ q ].Set(-1);
								}
							}
							
							ComposeSlotCode[ i ].Set( EquipTargetCode.Get() );
						}
					}
					
					// The pending target is cleared whether or not it was placed, so the redraw
					// turns the slot lights off.
					EquipTargetCode.Set( -1 );
					RenewAll();
				}
				
				break;
			}
		}
	}
	
	void InventorySlotValueChangedDelegate( IUIObject obj )
	{
		if( AManager.instance.IsDoubleTap() )
			return;
		
		for( int i = 0; i < RunesInventorys.Length; ++i )
		{
			if( obj.gameObject == RunesInventorys[ i ].Btn_Sensor.gameObject )
			{
				// A tap passes true so that a class mismatch is reported; redraws pass false.
				SelectSlot( i, true );
				break;
			}
		}
	}
	
	/// <summary>
	/// Empties the compose slots and clears the selection and the pending target. It then opens the
	/// inventory on its last page, where the most recently added runes are.
	/// </summary>
	public void Reset()
	{
		CurrentPage			= 0;
		SelectedCode.Set( -1 );
		SelectedSlotIndex.Set( -1 );
		
		for( int i = 0; i < ComposeSlotCode.Length; ++i )
			ComposeSlotCode[ i ].Set( -1 );
		EquipTargetCode.Set(-1);
		
		// 인벤토리에 맨끝에 있는거만 보여준다
		if( GameData.runes.Count > 0 )
		{
			int PageStart						= GameData.runes.Count - 1;
			// Example: 13 runes with six slots per page gives page 12 / 6 = 2.
			CurrentPage							= PageStart / RunesInventorys.Length;
		}
	}
	
	void RenewAll()
	{
		RenewComposeSlots();
		RenewInventory();
	}
	
	public void RenewComposeSlots()
	{
		for( int i = 0; i < RunesCompose.Length; ++i )
		{
			RunesCompose[ i ].Init();
		}
		
		int iEquiped		= 0;
		// Counts only the slots whose code still maps to an existing rune, and only those slots
		// are drawn.
		for( int i = 0; i < ComposeSlotCode.Length; ++i )
		{
			int iCode	= ComposeSlotCode[ i ].Get();
			if( iCode >= 0 )
			{
				int iIndex		= PlayerPrefData.GetRuneIndex( iCode );
				if( iIndex >= 0 && iIndex < GameData.runes.Count )
				{
					iEquiped++;
					RunesCompose[ i ].Renew( GameData.runes[ iIndex ] );
				}
			}
		}
		
		// The price panel needs at least one valid slotted rune, and its rate and gold price
		// depend on that rune's class; a rate of 0.35 is shown as 35%.
		if( iEquiped > 0 )
		{
			int iClass		= GetEquipedClass();
			if( iClass >= 0 )
			{
				UI_Price.SetActive( true );
				float fSuccessRate	= PriceData.GetSuccessRateOfComposeRunes( iClass );
				Lbl_SuccesRate.Text	= Mng_Text.CombineString( new string[] { ( fSuccessRate * 100.0f ).ToString( "N0" ), "%" } );
				
				int iPrice			= PriceData.GetPriceOfComposeRunes( iClass );
				Lbl_PriceGold.Text	= iPrice.ToString( "N0" );
			}
		}
		else
			UI_Price.SetActive( false );
		
		// Lights the slots while a rune waits to be placed, and otherwise turns them off.
		if( EquipTargetCode.Get() < 0 )
			HideAvailableSlots();
		else
			ShowAvailableSlots();
	}
	
	public void RenewInventory()
	{
		// GetEquipedClass returns -1 when the slots are empty, and then no inventory rune is
		// blocked for its class.
		int iLastPage						= GetMaxPageOfRunes();
		int iClass							= GetEquipedClass();
		
		// The page label is one-based, for example 2/3.
		Lbl_Page.Text						= Mng_Text.CombineString( new string[] { ( CurrentPage + 1 ).ToString(), "/", ( iLastPage + 1 ).ToString() } );
		
		int iPreSelectedIndex				= SelectedSlotIndex.Get();
		int iSelectableIndex				= -1;
		if( CurrentPage <= iLastPage )
		{
			for( int i = 0; i < RunesInventorys.Length; ++i )
			{
				// Index into GameData.runes: page times slots per page, plus the slot.
				int iIndex						= CurrentPage * RunesInventorys.Length + i;
				
				RunesInventorys[ i ].Init();
				
				// 슬롯이 있는 경우
				if( iIndex < GameData.runes.Count )
				{
					// Filled slots come first on a page, so this ends as the last filled slot seen
					// so far.
					iSelectableIndex				= i;
					Rune rune						= GameData.runes[ iIndex ];
					RunesInventorys[ i ].Renew( rune );
					
					// 슬롯에 장착한 경우
					for( int j = 0; j < ComposeSlotCode.Length; ++j )
					{
						// Marks runes that already sit in a compose slot.
						if( ComposeSlotCode[ j ].Get() == rune.Code.Get() )
						{
							RunesInventorys[ i ].Equiped();
						}
					}
					
					// 클래스가 다르면 막아 놓는다
					if( iClass >= 0 && rune.Class.Get() != iClass )
					{
						RunesInventorys[ i ].Blocked();
					}
					
					// 클래스 Max면 막아 놓는다
					if( rune.Class.Get() >= 2 )
						RunesInventorys[ i ].Blocked();
				}
				// 슬롯이 없는 경우 이전에 선택한 슬롯텀 체크해 본다
				else
				{
					// If the previously selected slot now lies past the last rune on this page,
					// the selection moves to the last filled slot, or to -1 if there is none. For
					// example, if slot 4 was selected and only slots 0 to 2 are filled, slot 2 is
					// selected.
					if( iPreSelectedIndex >= 0 && i == iPreSelectedIndex )
					{
						iPreSelectedIndex		= iSelectableIndex;
					}
				}
			}
		}
		
		// Reapplies the selection without messages; an empty or unusable slot leaves nothing
		// selected and the info panel hidden.
		SelectSlot( iPreSelectedIndex, false );
		
		// The left arrow is disabled on the first page and the right arrow on the last.
		if( CurrentPage == 0 )
			Btn_ArrowLeft.SetControlState( UIButton.CONTROL_STATE.DISABLED );
		else
			Btn_ArrowLeft.SetControlState( UIButton.CONTROL_STATE.NORMAL );
		
		if( CurrentPage < iLastPage )
			Btn_ArrowRight.SetControlState( UIButton.CONTROL_STATE.NORMAL );
		else
			Btn_ArrowRight.SetControlState( UIButton.CONTROL_STATE.DISABLED );
	}
	
	public void RenewRuneInfo()
	{
		// Clears every selection highlight first, so that only the current one is drawn below.
		PS_Selected.SetActive( false );
		for( int i = 0; i < RunesInventorys.Length; ++i )
		{
			RunesInventorys[ i ].UnSelected();
		}
		int iIndex				= PlayerPrefData.GetRuneIndex( SelectedCode.Get() );
		if( iIndex >= 0 && iIndex < GameData.runes.Count )
		{
			// Depth is 1 while the info panel is open; HideRuneInfo sets it back to 0.
			Depth				= 1;
			
			UI_RuneInfo.SetActive( true );
			UI_ComposeSlots.SetActive( false );
			
			Rune rune				= GameData.runes[ iIndex ];
			
			float fPlusValueOfDamage			= 0.0f;
			float fPlusValueOfLootingPlusValue	= 0.0f;
			float fPulsDropPlusValue			= 0.0f;
			float fPlusDropPercent				= 0f;
			float fPlusValueOfRecovery			= 0.0f;
			float fPlusPartsGetPlusValue		= 0.0f;
			
			// Fills the rune's bonuses through the ref parameters for the text builder below.
			AbilitiesData.SetRuneAbility( rune, ref fPlusValueOfDamage, ref fPlusValueOfLootingPlusValue,
			                              ref fPulsDropPlusValue, ref fPlusDropPercent, ref fPlusValueOfRecovery,
			                              ref fPlusPartsGetPlusValue );
			
			string sAbility				= string.Empty;
			string sValue				= string.Empty;
			Mng_Text.GetExplanationOfAbility( ref sAbility, ref sValue, 0.0f, fPlusValueOfDamage, 0.0f,
			                                 fPlusValueOfLootingPlusValue,
			                                 0.0f, fPulsDropPlusValue, 0, 0.0f, 0.0f, 0.0f, fPlusDropPercent, 0.0f, fPlusValueOfRecovery, fPlusPartsGetPlusValue );
			
			Lbl_AbilityName.Text		= sAbility;
			Lbl_AbilityValue.Text		= sValue;
			
			RenderingEffect.instance.SetImageRune( PS_RuneImage, rune.Type.Get(), rune.Class.Get() );
			
			// The panel offers Unequip for a rune already in a compose slot and Equip otherwise.
			bool bCheckCompose		= false;
			for( int q = 0; q < ComposeSlotCode.Length; ++q )
			{
				if( ComposeSlotCode[ q ].Get() >= 0 && ComposeSlotCode[ q ].Get() == rune.Code.Get() )
				{
					bCheckCompose		= true;
					break;
				}
			}
			if( bCheckCompose )
			{
				Btn_Equip.SetActive( false );
				Btn_Unequip.SetActive( true );
			}
			else
			{
				Btn_Equip.SetActive( true );
				Btn_Unequip.SetActive( false );
			}
			
			if( SelectedSlotIndex.Get() >= 0 && SelectedSlotIndex.Get() < RunesInventorys.Length )
			{
				// Moves the selection frame to the chosen slot's position, offset on z, and
				// highlights that slot.
				PS_Selected.transform.position	= RunesInventorys[ SelectedSlotIndex.Get() ].transform.position + new Vector3( 0.0f, 0.0f, -9.0f );
				PS_Selected.SetActive( true );
				RunesInventorys[ SelectedSlotIndex.Get() ].Selected();
			}
		}
		else
		{
			HideRuneInfo();
		}
	}
	
	/// <summary>
	/// Closing the info panel also clears the selection and redraws the compose slots, which lights
	/// them when a target is pending.
	/// </summary>
	public void HideRuneInfo()
	{
		Depth					= 0;
		SelectedCode.Set( -1 );
		SelectedSlotIndex.Set( -1 );
		UI_RuneInfo.SetActive( false );
		PS_Selected.SetActive( false );
		for( int i = 0; i < RunesInventorys.Length; ++i )
		{
			RunesInventorys[ i ].UnSelected();
		}
		UI_ComposeSlots.SetActive( true );
		
		RenewComposeSlots();
	}
	
	void SelectSlot( int SlotIndex, bool byClick )
	{
		// The selection is cleared first, so any rejected or empty choice leaves nothing selected.
		SelectedSlotIndex.Set( -1 );
		SelectedCode.Set( -1 );
		if( SlotIndex >= 0 )
		{
			int iIndex						= CurrentPage * RunesInventorys.Length + SlotIndex;
			if( iIndex >= 0 && iIndex < GameData.runes.Count )
			{
				Rune rune					= GameData.runes[ iIndex ];
				// Runes of class 2 or above are refused with a message, whether they were tapped
				// or reselected on a redraw.
				if( rune.Class.Get() >= 2 )
				{
					Mng_MessageBox.instance.OK( Localization.instance.Get( "CanNotEquipToComposeSlotByMaxClass" ) );
				}
				else
				{
					
					int iClass					= GetEquipedClass();
					// Any class is allowed while the compose slots are empty; otherwise only the
					// slotted class is.
					if( iClass < 0 || iClass == rune.Class.Get() )
					{
						SelectedSlotIndex.Set( SlotIndex );
						SelectedCode.Set( rune.Code.Get() );
					}
					else
					{
						if( byClick )
						{
							Mng_MessageBox.instance.OK( Localization.instance.Get( "CanNotEquipToComposeSlotByDifferentClass" ) );
						}
					}
				}
			}
		}
		
		RenewRuneInfo();
	}
	
	void Click_BtnArrowLeft()
	{
		// The page is clamped at 0 here and at the last page in the right-arrow handler.
		--CurrentPage;
		if( CurrentPage < 0 )
			CurrentPage		= 0;
		RenewAll();
	}
	
	void Click_BtnArrowRight()
	{
		++CurrentPage;
		int iLastPage		= GetMaxPageOfRunes();
		if( CurrentPage > iLastPage )
			CurrentPage		= iLastPage;
		RenewAll();
	}
	
	void Click_BtnEquip()
	{
		if( SelectedCode.Get() < 0 )
			return;
		
		int iIndex						= PlayerPrefData.GetRuneIndex( SelectedCode.Get() );
		if( iIndex >= 0 && iIndex < GameData.runes.Count )
		{
			int iClass					= GameData.runes[ iIndex ].Class.Get();
			if( iClass < 2 )
			{
				int iTargetClass			= GetEquipedClass();
				if( iTargetClass < 0 || iTargetClass == iClass )
				{
					// Repeats the class checks of SelectSlot. ReadyToEquip must run before
					// HideRuneInfo, because the RenewComposeSlots call inside HideRuneInfo is what
					// lights the slots.
					ReadyToEquip( SelectedCode.Get() );
					HideRuneInfo();
				}
			}
		}
	}
	
	void ReadyToEquip( int Code )
	{
		EquipTargetCode.Set( Code );
	}
	
	void ShowAvailableSlots()
	{
		Mng_Audios.instance.PlayOneShotAudioInMain( AudioEffectInMain.Show_RuneSlots );
		// The block button is tinted black at 0.8 alpha and shown while the slots are lit.
		Btn_Block.SetColor( new Color( 0f, 0f, 0f, 0.8f ) );
		Btn_Block.gameObject.SetActive( true );
		for( int i = 0; i < RunesCompose.Length; ++i )
		{
			RunesCompose[ i ].ShowLight();
		}
	}
	
	void HideAvailableSlots()
	{
		// Turning the lights off also cancels a pending placement.
		EquipTargetCode.Set( -1 );
		Btn_Block.gameObject.SetActive( false );
		for( int i = 0; i < RunesCompose.Length; ++i )
		{
			RunesCompose[ i ].HideLight();
		}
	}
	
	void Click_BtnUnequip()
	{
		if( SelectedCode.Get() < 0 )
			return;
		
		// Empties every compose slot that holds the selected code.
		for( int i = 0; i < ComposeSlotCode.Length; ++i )
		{
			if( SelectedCode.Get() == ComposeSlotCode[ i ].Get() )
			{
				ComposeSlotCode[ i ].Set(-1);
			}
		}
		
		// RenewAll can reopen the info panel through the reselected slot, so HideRuneInfo runs
		// after it to close the panel.
		RenewAll();
		
		HideRuneInfo();
	}
	
	void Click_BtnCompose()
	{
		// All three slots must hold existing runes of the same class before payment is asked for.
		if( IsAvailableCompose() == false )
			return;
		
		int iClass					= GetEquipedClass();
		if( iClass >= 0 )
		{
			float fPosibleRate		= PriceData.GetSuccessRateOfComposeRunes( iClass );
			
			int iPrice				= PriceData.GetPriceOfComposeRunes( iClass );
			
			// The box is given this object, the name Compose and -1; the gold is only taken inside
			// Compose.
			if( Mng_PopupInLobby.instance.IsEnoughWallet( iPrice, 0 ) )
				Mng_MessageBox.instance.Purchase( iPrice, 0, gameObject, "Compose", -1 );
		}
	}
	
	void Compose()
	{
		int iClass					= GetEquipedClass();
		if( iClass >= 0 )
		{
			// The gold is taken before the roll, so a failed roll still costs the price and leaves
			// the slotted runes in place.
			int iPrice				= PriceData.GetPriceOfComposeRunes( iClass );
			
			// 가격 차감
			GameData.ModifyWallet( -iPrice, 0 );
			
			float fPosibleRate		= PriceData.GetSuccessRateOfComposeRunes( iClass );
			// Succeeds with the class's success rate as its probability; a rate of 0.3 succeeds
			// about 30% of the time.
			if( Random.Range( 0f, 1f ) <= fPosibleRate )
			{
				for( int i = 0; i < ComposeSlotCode.Length; ++i )
				{
					// All slotted runes are consumed and their slots emptied.
					GameData.RemoveRune( ComposeSlotCode[ i ].Get() );
					ComposeSlotCode[ i ].Set( -1 );
				}
				
				// 새로운 룬 보석 생성 하여 인벤에 추가
				int iRandonType			= Random.Range( 0, 6 );
				
				// The type was drawn as 0 to 5, because integer Random.Range excludes its upper
				// bound. The class rises by one and is capped at 2: class 0 gives 1 and class 1
				// gives 2.
				iClass++;
				if( iClass >= 3 )
					iClass				= 2;
				
				Rune	newRune			= new Rune( iRandonType, iClass, -1 );
				// ResetCode gives the new rune its code before it is added and shown in the result
				// popup.
				newRune.ResetCode();
				
				GameData.runes.Add( newRune );
				
				// 퍼즐 사용 버튼 활성화 되도록
				Manager_NewIcon.ShowNew( NewIconType.Rune );
				
				// 결과 팝업
				Mng_PopupInLobby.instance.Show_PopupRunes( newRune.Code.Get() );
			}
			else
			{
			}
			
			// Saved on both outcomes, since the gold was spent either way.
			GameData.SaveGameData();
		}
	}
	
	/// <summary>
	/// Returns the class of the last slot whose rune still exists, or -1 when there is none;
	/// placement keeps all slotted runes in one class.
	/// </summary>
	int GetEquipedClass()
	{
		int iClass					= -1;
		
		for( int i = 0; i < ComposeSlotCode.Length; ++i )
		{
			int iCode				= ComposeSlotCode[ i ].Get();
			if( iCode >= 0 )
			{
				int iIndex			= PlayerPrefData.GetRuneIndex( iCode );
				if( iIndex >= 0  && iIndex < GameData.runes.Count)
					iClass			= GameData.runes[ iIndex ].Class.Get();
			}
		}
		
		return iClass;
	}
	
	bool IsAvailableCompose()
	{
		// iStatus keeps the last problem found: 1 for an empty slot, 2 for mixed classes, and 0
		// for a slot whose rune no longer exists, which is also emptied. Only an empty slot shows
		// a message, and any problem returns false.
		bool bCheck						= true;
		int iStatus						= -1;
		int iClass						= -1;
		for( int i = 0; i < ComposeSlotCode.Length; ++i )
		{
			if( ComposeSlotCode[ i ].Get() >= 0 )
			{
				int iIndex				= PlayerPrefData.GetRuneIndex( ComposeSlotCode[ i ].Get() );
				if( iIndex >= 0 )
				{
					int iTargetClass		= GameData.runes[ iIndex ].Class.Get();
					// The first slot only sets the reference class; each later slot is compared
					// with the class of the slot before it.
					if( i > 0 )
					{
						if( iTargetClass != iClass )
						{
							iStatus				= 2;
						}
					}
					iClass					= iTargetClass;
				}
				else
				{
					iStatus				= 0;
					ComposeSlotCode[ i ].Set(-1);
				}
			}
			else
			{
				iStatus					= 1;
			}
		}
		
		if( iStatus >= 0 )
		{
			bCheck						= false;
			switch( iStatus )
			{
			case 0:
				break;
			case 1:
				Mng_MessageBox.instance.OK( Localization.instance.Get( "ThereIsEmptySlotForCompose" ) );
				break;
			case 2:
				break;
			}
		}
		
		return bCheck;
	}
	
	public int GetMaxPageOfRunes()
	{
		int iPageEnd			= 0;
		// Zero-based last page: 13 runes at six per page gives 12 / 6 = 2. With no runes, C#
		// integer division truncates -1 to 0 when a page has more than one slot.
		iPageEnd				= ( GameData.runes.Count - 1 ) / RunesInventorys.Length;
		
		return iPageEnd;
	}
}
