// Popup_PurchaseBox: the lobby's random box shop (Mng_PopupInLobby.popupPurchaseBox), missing from the source and written from its callers.
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Random box shop. The box types are listed on the left; the selected box turns in the preview and
/// the rewards it may hold scroll by on their own below it. One box or ten can be bought with the
/// price from PriceData, and a free box (user.FreeBox0/FreeBox1) opens without paying. Opening
/// draws the rewards from CVBox, grants them and reveals them one slot at a time.
/// </summary>
public class Popup_PurchaseBox : Popup_Parent
{
	public	UIScrollList			scrollList_Left;
	public	LIC_Box					Prefab_LIC_Box;
	public	List<LIC_Box>			listLIC					= new List<LIC_Box>();
	public	PreviewBox				preview;
	public	UnityText				UT_BoxName;

	public	UIScrollList			scrollList_Reward;
	/// <summary>
	/// Scroll position gained per second while the reward list runs by itself.
	/// </summary>
	public	float					AutoScrollSpeed			= 0.05f;
	/// <summary>
	/// Any touch on a reward row turns this off (LIC_BoxReward); choosing a box turns it on again.
	/// </summary>
	public	bool					OnAutoScroll			= false;

	public	UIButton				Btn_PurchaseOne;
	public	UIButton				Btn_PurchaseTen;
	public	UI_Price				UIPrice_One;
	public	UI_Price				UIPrice_Ten;
	public	GameObject				UI_PurchaseByFree;
	public	UIButton				Btn_OpenFree;
	public	UnityText				UT_FreeCount;
	public	GameObject				Btn_ADVideo;

	public	GameObject				UI_Result;
	public	Transform				Tf_ResultSlots;
	public	BoxRewardSlot			Prefab_BoxRewardSlot;
	public	GameObject				Btn_CloseResult;
	public	float					ResultSlotInterval		= 110f;
	public	int						ResultSlotsInRow		= 5;
	public	float					ResultSlotSize			= 1f;

	List<BoxRewardSlot>				listBoxRewardSlot		= new List<BoxRewardSlot>();

	SInt							SelectedBoxType;
	bool							OnInited				= false;
	/// <summary>
	/// True from the purchase until the last reward is revealed; no other box opens meanwhile.
	/// </summary>
	bool							OnOpening				= false;

	const int						CountOfBoxType			= 2;
	/// <summary>
	/// PurchaseType 1 buys this many boxes at once (CVBox's rune guarantee needs 10 or more).
	/// </summary>
	const int						CountOfPurchaseMany		= 10;

	// Function ///////////////////////////////////////////////////////////////////
	protected override void ShowListener()
	{
		HideResult();

		// Rune tutorial: the player opens a first box for free.
		bool OnTutorial		= Manager_Tutorial_Main.instance.CheckTutorial( TutorialType.GetRune, 1 );
		if( OnTutorial )
		{
			SelectedBoxType.Set( 0 );
		}

		RenewAll( true );

		if( OnTutorial )
		{
			TutoArrowForTouch TmpTutoArrowForTouch = Mng_MessageBox.instance.GetTutoArrowForTouch();
			if( TmpTutoArrowForTouch != null )
			{
				// Points at the free box when there is one, otherwise at the one-box button, whose
				// price the free pass and PurchaseBox waive.
				UIButton TmpTarget	= Btn_PurchaseOne;
				if( GetFreeBoxCount( 0 ) > 0 )
				{
					TmpTarget	= Btn_OpenFree;
				}
				else
				{
					Mng_PopupInLobby.instance.FreePassCash.Set( true );
				}

				ArrowData TmpArrowData = new ArrowData( TmpTarget.transform.position, 0f, TmpTarget, null );
				TmpTutoArrowForTouch.AddArrowData( TmpArrowData );
				TmpTutoArrowForTouch.Show();

				DialogueInPlay TmpDialogueInPlay = Manager_Tutorial_Main.instance.GetDialogueInPlay( false );
				TmpDialogueInPlay.AddDialogue( new DialogueContent( DialogueCharacter.TeamLeader, Localization.instance.Get( "Tuto_GetRune1" ), new Vector2( 0.3f, 0.55f ), true, true ) );
				TmpDialogueInPlay.Show();
			}
		}
	}

	protected override void HideListener()
	{
		OnAutoScroll	= false;

		// Hiding stops the reveal coroutine, so the escape block it holds is released here.
		if( OnOpening )
		{
			OnOpening	= false;
			Mng_MessageBox.instance.SetStateBlockEscape( false );
		}
		HideResult();

		preview.RemoveAll();
	}

	/// <summary>
	/// Chooses the box shown; Mng_PopupInLobby calls it before ShowPopup. While the popup is open the
	/// view is rebuilt at once.
	/// </summary>
	public void SelectBoxType( int BoxType )
	{
		if( BoxType < 0 )					BoxType	= 0;
		if( BoxType >= CountOfBoxType )		BoxType	= CountOfBoxType - 1;

		SelectedBoxType.Set( BoxType );

		if( gameObject.activeInHierarchy && OnOpening == false )
		{
			RenewAll( true );
		}
	}

	void Init()
	{
		// The box icons are built once; later opens reuse listLIC.
		if( OnInited )	return;
		OnInited	= true;

		Prefab_LIC_Box.gameObject.SetActive( true );

		Rect W_Rect	= Supporter.GetClipplingRect( scrollList_Left );
		scrollList_Left.positionItemsImmediately	= true;
		// item.Data holds the box type that Click_ScrollListItem reads back.
		for( int i = 0; i < CountOfBoxType; ++i )
		{
			LIC_Box lic	= (LIC_Box)GameObject.Instantiate( Prefab_LIC_Box, CVPlay.GetPositionOfPoolingObjects(), Quaternion.identity );
			if( lic != null )
			{
				lic.Init( i, W_Rect );
				UIListItemContainer item	= lic.GetComponent<UIListItemContainer>();
				if( item != null )
				{
					item.MakeChild( item.gameObject );
					item.Data	= i;
					scrollList_Left.AddItem( item );
				}
				listLIC.Add( lic );
			}
		}
		scrollList_Left.UpdateCamera();
		scrollList_Left.repositionOnEnable	= false;

		Prefab_LIC_Box.gameObject.SetActive( false );
	}

	/// <summary>
	/// RenewPreview rebuilds the turning box and the reward list; without it only the prices, the
	/// free count and the video button are refreshed (Manager_Billing calls this after a video
	/// reward).
	/// </summary>
	public void RenewAll( bool RenewPreview )
	{
		Manager_BackGround.instance.ShowBackGroundWithLight( preview.transform.position, 1.0f, BackGroundLayer.Main );

		Init();

		int BoxType	= SelectedBoxType.Get();

		UT_BoxName.Text		= Localization.instance.Get( Mng_Text.CombineString( new string[] { "BoxName", BoxType.ToString() } ) );

		// Prices of one box and of ten.
		int Price_Gold		= 0;
		int Price_Cash		= 0;
		PriceData.SetPriceOfPurchaseBox( BoxType, 0, ref Price_Gold, ref Price_Cash );
		UIPrice_One.Text	= ( Price_Gold > 0 ? Price_Gold : Price_Cash ).ToString( "N0" );

		Price_Gold			= 0;
		Price_Cash			= 0;
		PriceData.SetPriceOfPurchaseBox( BoxType, 1, ref Price_Gold, ref Price_Cash );
		UIPrice_Ten.Text	= ( Price_Gold > 0 ? Price_Gold : Price_Cash ).ToString( "N0" );

		// A free box takes the place of the one-box button until none is left.
		int FreeCount		= GetFreeBoxCount( BoxType );
		if( FreeCount > 0 )
		{
			UI_PurchaseByFree.SetActive( true );
			Btn_PurchaseOne.gameObject.SetActive( false );
			UT_FreeCount.Text	= Mng_Text.CombineString( new string[] { "x", FreeCount.ToString() } );
		}
		else
		{
			UI_PurchaseByFree.SetActive( false );
			Btn_PurchaseOne.gameObject.SetActive( true );
		}

		// The video reward is a free box of type 0.
		bool ShowADVideo	= false;
		if( BoxType == 0 && Manager_Billing.Instance != null )
		{
			if( Manager_Billing.Instance.CanWatchVideoAD( ADRewardType.Box ) && Manager_Billing.Instance.IsThereAvailableVideo( ADRewardType.Box, false ) )
			{
				ShowADVideo	= true;
			}
		}
		Btn_ADVideo.SetActive( ShowADVideo );

		RenewLIC();

		if( RenewPreview )
		{
			RenewRewardList();

			preview.ResetChildVariables();
			preview.CreateBox( BoxType );
		}
	}

	void RenewLIC()
	{
		for( int i = 0; i < listLIC.Count; ++i )
		{
			// The new mark of a box stays only while free boxes of that type are left.
			if( GetFreeBoxCount( i ) <= 0 )
			{
				Manager_NewIcon.HideNew( i == 0 ? NewIconType.Box0 : NewIconType.Box1 );
			}
			if( listLIC[ i ].newIcon != null )
			{
				listLIC[ i ].newIcon.Renew();
			}

			if( SelectedBoxType.Get() == i )	listLIC[ i ].Selected();
			else								listLIC[ i ].UnSelected();
		}
	}

	/// <summary>
	/// Lists every reward the selected box may hold and starts the automatic scroll from the top.
	/// </summary>
	void RenewRewardList()
	{
		scrollList_Reward.ClearList( true );
		scrollList_Reward.positionItemsImmediately	= true;

		Rect ClippingRect				= Supporter.GetClipplingRect( scrollList_Reward );
		List<BoxReward> listBoxReward	= CVBox.GetListBoxReward( SelectedBoxType.Get() );

		LIC_BoxReward TmpPrefab			= Manager_PrefabsInMain.instance.Prefab_LIC_BoxReward;
		TmpPrefab.gameObject.SetActive( true );
		for( int i = 0; i < listBoxReward.Count; ++i )
		{
			LIC_BoxReward lic	= (LIC_BoxReward)GameObject.Instantiate( TmpPrefab, CVPlay.GetPositionOfPoolingObjects(), Quaternion.identity );
			if( lic != null )
			{
				lic.Init( listBoxReward[ i ], ClippingRect );
				UIListItemContainer item	= lic.GetComponent<UIListItemContainer>();
				if( item != null )
				{
					item.MakeChild( item.gameObject );
					scrollList_Reward.AddItem( item );
				}
			}
		}
		TmpPrefab.gameObject.SetActive( false );

		scrollList_Reward.UpdateCamera();
		scrollList_Reward.ScrollPosition	= 0f;

		OnAutoScroll	= true;
	}

	void Update()
	{
		if( OnAutoScroll == false || OnOpening )	return;
		if( scrollList_Reward == null || scrollList_Reward.Count <= 1 )	return;

		// Runs to the end of the list and starts again from the top.
		float Pos	= scrollList_Reward.ScrollPosition + ( AutoScrollSpeed * Time.deltaTime );
		if( Pos >= 1f )
		{
			Pos		= 0f;
		}
		scrollList_Reward.ScrollPosition	= Pos;
	}

	int GetFreeBoxCount( int BoxType )
	{
		return ( BoxType == 0 ) ? GameData.user.FreeBox0.Get() : GameData.user.FreeBox1.Get();
	}

	/// <summary>
	/// The clicked control is a child of the list item, so the container and its box type are read
	/// from the parent.
	/// </summary>
	void Click_ScrollListItem()
	{
		if( OnOpening )	return;
		if( scrollList_Left.LastClickedControl == null )	return;

		UIListItemContainer container	= scrollList_Left.LastClickedControl.gameObject.GetComponent<UIListItemContainer>();
		if( container == null && scrollList_Left.LastClickedControl.transform.parent != null )
		{
			container	= scrollList_Left.LastClickedControl.transform.parent.GetComponent<UIListItemContainer>();
		}
		if( container == null || container.Data == null )	return;

		SelectBoxType( (int)container.Data );
	}

	void Click_BtnPurchaseOne()
	{
		Click_BtnPurchase( 0 );
	}

	void Click_BtnPurchaseTen()
	{
		Click_BtnPurchase( 1 );
	}

	/// <summary>
	/// PurchaseType 0 buys one box, 1 buys ten. The message box calls back PurchaseBox with the
	/// PurchaseType.
	/// </summary>
	void Click_BtnPurchase( int PurchaseType )
	{
		if( OnOpening )	return;

		int Price_Gold		= 0;
		int Price_Cash		= 0;
		PriceData.SetPriceOfPurchaseBox( SelectedBoxType.Get(), PurchaseType, ref Price_Gold, ref Price_Cash );

		if( Mng_PopupInLobby.instance.IsEnoughWallet( Price_Gold, Price_Cash ) )
			Mng_MessageBox.instance.Purchase( Price_Gold, Price_Cash, gameObject, "PurchaseBox", PurchaseType );
	}

	/// <summary>
	/// Called by name from the purchase box on confirm. The price is charged, except for the box
	/// opened in the rune tutorial.
	/// </summary>
	void PurchaseBox( int PurchaseType )
	{
		if( OnOpening )	return;

		// Only the single box of the rune tutorial is free.
		bool IsTutorial		= false;
		if( PurchaseType == 0 )
		{
			IsTutorial		= Manager_Tutorial_Main.instance.CheckTutorial( TutorialType.GetRune, 2 );
		}

		// The free pass covers only that box, so it is dropped before the wallet is checked again.
		Mng_PopupInLobby.instance.FreePassCash.Set( false );

		int Price_Gold		= 0;
		int Price_Cash		= 0;
		PriceData.SetPriceOfPurchaseBox( SelectedBoxType.Get(), PurchaseType, ref Price_Gold, ref Price_Cash );

		if( IsTutorial == false )
		{
			// The wallet may have changed while the message box was open.
			if( Mng_PopupInLobby.instance.IsEnoughWallet( Price_Gold, Price_Cash ) == false )
				return;

			GameData.ModifyWallet( -Price_Gold, -Price_Cash );
		}

		int PurchaseCount	= ( PurchaseType == 0 ) ? 1 : CountOfPurchaseMany;
		OpenBox( PurchaseCount, 0, IsTutorial );
	}

	/// <summary>
	/// Opens one free box of the selected type.
	/// </summary>
	void Click_BtnOpenFree()
	{
		if( OnOpening )	return;

		int BoxType		= SelectedBoxType.Get();
		if( GetFreeBoxCount( BoxType ) <= 0 )	return;

		if( BoxType == 0 )
		{
			GameData.user.FreeBox0.Add( -1 );
			if( GameData.user.FreeBox0.Get() < 0 )	GameData.user.FreeBox0.Set( 0 );
		}
		else
		{
			GameData.user.FreeBox1.Add( -1 );
			if( GameData.user.FreeBox1.Get() < 0 )	GameData.user.FreeBox1.Set( 0 );
		}

		bool IsTutorial	= Manager_Tutorial_Main.instance.CheckTutorial( TutorialType.GetRune, 2 );

		OpenBox( 1, 1, IsTutorial );
	}

	/// <summary>
	/// Plays a rewarded video; Manager_Billing grants a free box of type 0 when it finishes.
	/// </summary>
	void Click_BtnADVideo()
	{
		if( OnOpening )	return;

		if( Manager_Billing.Instance.CanWatchVideoAD( ADRewardType.Box ) && Manager_Billing.Instance.IsThereAvailableVideo( ADRewardType.Box, true ) )
		{
			Manager_Billing.Instance.ShowVideo( ADRewardType.Box );
		}
	}

	/// <summary>
	/// Draws the rewards, grants them, saves, and starts the reveal.
	/// </summary>
	void OpenBox( int PurchaseCount, int IsFree, bool IsTutorial )
	{
		int BoxType		= SelectedBoxType.Get();

		List<BoxReward> listBoxReward	= CVBox.GetListBoxRewardPurchased( BoxType, PurchaseCount, IsFree );

		if( IsTutorial )
		{
			// The tutorial box always holds a rune, so the rune equip tutorial can follow.
			bool HasRune	= false;
			for( int i = 0; i < listBoxReward.Count; ++i )
			{
				if( listBoxReward[ i ].boxRewardType == BoxRewardType.Runes )
				{
					HasRune	= true;
					break;
				}
			}
			if( HasRune == false && listBoxReward.Count > 0 )
			{
				listBoxReward[ 0 ].boxRewardType	= BoxRewardType.Runes;
				listBoxReward[ 0 ].Type.set( Random.Range( 0, 6 ) );
				listBoxReward[ 0 ].Class.set( 0 );
				listBoxReward[ 0 ].Count.set( 1 );
			}
		}

		for( int i = 0; i < listBoxReward.Count; ++i )
		{
			GiveBoxReward( listBoxReward[ i ] );
		}

		if( IsTutorial )
		{
			if( GameData.tutorial.GetRune.Get() <= 0 )
			{
				GameData.tutorial.ClearTutorial( TutorialType.GetRune );
				if( Manager_Achievement.instance != null )
					Manager_Achievement.instance.AddValue( AchievementType.CompleteTutorial, 1, false, true );
			}
			Manager_Tutorial_Main.instance.GetDialogueInPlay( false ).Hide();
			Manager_Tutorial_Main.instance.ResetTutorial();
		}

		if( Manager_Achievement.instance != null )
			Manager_Achievement.instance.AddValue( AchievementType.PurchaseBox );

		GameData.SaveGameData();

		RenewAll( false );

		StartCoroutine( ShowResultInCoroutine( listBoxReward ) );
	}

	/// <summary>
	/// Grants one drawn reward through GameData. The reveal shows it, so no reward message box is
	/// queued.
	/// </summary>
	void GiveBoxReward( BoxReward boxReward )
	{
		int Count	= boxReward.Count.get();
		int Type	= boxReward.Type.get();
		int Class	= boxReward.Class.get();

		switch( boxReward.boxRewardType )
		{
		case BoxRewardType.Gold:
			GameData.GetReward( GiftType.Gold, Count, false );
			break;
		case BoxRewardType.Cash:
			GameData.GetReward( GiftType.Cash, Count, false );
			break;
		case BoxRewardType.Coin:
			GameData.GetReward( GiftType.Coin, Count, false );
			break;
		case BoxRewardType.CoinLeague:
			GameData.GetReward( GiftType.CoinLeague, Count, false );
			break;
		case BoxRewardType.Exp:
			GameData.GetReward( GiftType.Exp, Count, false );
			break;
		case BoxRewardType.Item:
			switch( Type )
			{
			case 0:		GameData.GetReward( GiftType.Item0, Count, false );		break;
			case 1:		GameData.GetReward( GiftType.Item1, Count, false );		break;
			case 2:		GameData.GetReward( GiftType.Item2, Count, false );		break;
			}
			break;
		case BoxRewardType.WeaponParts:
			GameData.AddPiece( PieceCategory.WeaponPart, Type, Class, Count );
			break;
		case BoxRewardType.Runes:
			for( int i = 0; i < Count; ++i )
			{
				Rune newRune	= new Rune( Type, Class, -1 );
				newRune.ResetCode();
				GameData.PurchaseRune( newRune );
			}
			break;
		}
	}

	/// <summary>
	/// The box plays its three opening clips, the reward slots drop in, and then each slot turns
	/// over in order. The result closes with Click_BtnCloseResult once all are shown.
	/// </summary>
	IEnumerator ShowResultInCoroutine( List<BoxReward> listBoxReward )
	{
		OnOpening		= true;
		OnAutoScroll	= false;
		Mng_MessageBox.instance.SetStateBlockEscape( true );

		ClearResultSlots();
		UI_Result.SetActive( true );
		Btn_CloseResult.SetActive( false );

		if( CanPlayBoxAnimation() )
		{
			Mng_Audios.instance.PlayOneShotAudioInMain( AudioEffectInMain.PurchaseBox_Unlock_0, true );
			yield return new WaitForSeconds( preview.Box.PlayAnimOpen0() );

			Mng_Audios.instance.PlayOneShotAudioInMain( AudioEffectInMain.PurchaseBox_Unlock_1, true );
			yield return new WaitForSeconds( preview.Box.PlayAnimOpen1() );

			Mng_Audios.instance.PlayOneShotAudioInMain( AudioEffectInMain.PurchaseBox_Open, true );
			yield return new WaitForSeconds( preview.Box.PlayAnimOpen2() );
		}
		else
		{
			Mng_Audios.instance.PlayOneShotAudioInMain( AudioEffectInMain.PurchaseBox_Open, true );
		}

		// Slots are laid out in rows of ResultSlotsInRow, each row centred; ten rewards make two
		// rows of five.
		int SlotsInRow	= ( ResultSlotsInRow > 0 ) ? ResultSlotsInRow : 1;
		int RowCount	= ( listBoxReward.Count + SlotsInRow - 1 ) / SlotsInRow;

		Prefab_BoxRewardSlot.gameObject.SetActive( true );
		for( int i = 0; i < listBoxReward.Count; ++i )
		{
			int Row			= i / SlotsInRow;
			int Column		= i % SlotsInRow;
			int CountInRow	= Mathf.Min( SlotsInRow, listBoxReward.Count - ( Row * SlotsInRow ) );

			BoxRewardSlot slot	= (BoxRewardSlot)GameObject.Instantiate( Prefab_BoxRewardSlot, Tf_ResultSlots.position, Quaternion.identity );
			if( slot != null )
			{
				slot.transform.parent			= Tf_ResultSlots;
				Supporter.CopyLayer( Tf_ResultSlots.gameObject, slot.gameObject );
				slot.transform.localPosition	= new Vector3( ( Column - ( ( CountInRow - 1 ) * 0.5f ) ) * ResultSlotInterval,
				                                               ( ( ( RowCount - 1 ) * 0.5f ) - Row ) * ResultSlotInterval,
				                                               0f );
				slot.Init( listBoxReward[ i ], ResultSlotSize );
				listBoxRewardSlot.Add( slot );
			}
		}
		Prefab_BoxRewardSlot.gameObject.SetActive( false );

		Mng_Audios.instance.PlayOneShotAudioInMain( AudioEffectInMain.PurchaseBox_Appear, true );

		// Waits for every slot to finish dropping in.
		while( IsAnySlotAnimating() )
		{
			yield return new WaitForFixedUpdate();
		}

		for( int i = 0; i < listBoxRewardSlot.Count; ++i )
		{
			listBoxRewardSlot[ i ].Show();
			yield return new WaitForFixedUpdate();

			while( listBoxRewardSlot[ i ].OnAnim )
			{
				yield return new WaitForFixedUpdate();
			}
		}

		Btn_CloseResult.SetActive( true );

		Mng_MessageBox.instance.SetStateBlockEscape( false );
		OnOpening		= false;
	}

	/// <summary>
	/// A box that is still downloading, or art without its opening clips, skips the opening.
	/// </summary>
	bool CanPlayBoxAnimation()
	{
		RandomBox TmpBox	= preview.Box;
		if( TmpBox == null || TmpBox.AnimationController == null )	return false;

		return ( TmpBox.AC_Open0 != null && TmpBox.AC_Open1 != null && TmpBox.AC_Open2 != null );
	}

	bool IsAnySlotAnimating()
	{
		for( int i = 0; i < listBoxRewardSlot.Count; ++i )
		{
			if( listBoxRewardSlot[ i ] != null && listBoxRewardSlot[ i ].OnAnim )
				return true;
		}
		return false;
	}

	void Click_BtnCloseResult()
	{
		if( OnOpening )	return;

		HideResult();

		// The box is rebuilt closed, and the reward list runs again.
		RenewAll( true );
	}

	void HideResult()
	{
		ClearResultSlots();
		if( UI_Result != null )
		{
			UI_Result.SetActive( false );
		}
	}

	void ClearResultSlots()
	{
		for( int i = 0; i < listBoxRewardSlot.Count; ++i )
		{
			if( listBoxRewardSlot[ i ] != null )
			{
				GameObject.Destroy( listBoxRewardSlot[ i ].gameObject );
			}
		}
		listBoxRewardSlot.Clear();
	}
}
