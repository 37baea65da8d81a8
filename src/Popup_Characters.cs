/*
 * Shows the character selection popup: a left list of three character icons and a right panel with
 * a 3D preview, name, story, ability text and one of an Equip button, an equipped marker or a
 * purchase panel. SelectedType holds the character type being viewed. RenewAll redraws everything
 * from it and from the saved ownership and equip state, building the icon list on its first run
 * and ending with RenewLIC to sync the icons. Paid purchases go through a confirmation box and
 * free ones spend a free-character token; both end in PurchaseCharacter, which also equips, saves
 * and refreshes.
 */
using UnityEngine;
using System.Collections.Generic;

public class Popup_Characters : Popup_Parent
{
	public UIScrollList 		scrollList_Left;
	public LIC_Character		Prefab_LIC_Character;
	public List<LIC_Character>	listLIC			= new List<LIC_Character>();
	public UI_Price				UIPrice;
	public UnityText			UT_PurchaseFreeCount;
	public GameObject			GO_Equiped;
	public GameObject			Btn_Equip;
	public GameObject			UI_Purchase;
	public GameObject			UI_PurchaseByCash;
	public GameObject			UI_PurchaseByFree;
	public UnityText			UT_Name;
	public UnityText			UT_Ability;
	public UIScrollList			scrollList_Right;
	public UnityText			UT_Story;
	public PackedSprite 		PS_BlockStory;
	public PackedSprite			PS_IconAbility;
	public PreviewCharacter		preview;

	/// <summary>
	/// Character type being viewed; it is also the list position of that character's icon, because
	/// Init tags item i with Data i.
	/// </summary>
	SInt						SelectedType;
	/// <summary>
	/// Set by InitEquiped so that the next RenewAll scrolls the left list to the selected type
	/// once, then clears it.
	/// </summary>
	bool						OnReserveSelect		= false;

	// Function ///////////////////////////////////////////////////////////////////
	protected override void ShowListener()
	{
		Manager_NewIcon.HideNew( NewIconType.FreeCharacter );

		RenewAll( true );
	}

	protected override void HideListener()
	{
		// Preview models are removed on close and recreated by RenewAll(true) on the next show.
		preview.RemoveAll();
	}

	void Init()
	{
		// The icon list is filled only once; later calls return at once because listLIC is no
		// longer empty.
		if( listLIC.Count <= 0 )
		{
			// 캐릭터 아이콘 리스트 초기화
			Prefab_LIC_Character.gameObject.SetActive( true );

			Rect W_Rect	= Supporter.GetClipplingRect( scrollList_Left );
			scrollList_Left.positionItemsImmediately = true;
			for( int i = 0; i < 3; ++i )
			{
				LIC_Character lic	= (LIC_Character)GameObject.Instantiate( Prefab_LIC_Character, CVPlay.GetPositionOfPoolingObjects(), Quaternion.identity );
				if( lic != null )
				{
					lic.Init( i, W_Rect );
					UIListItemContainer item = lic.GetComponent<UIListItemContainer>();
					if( item != null )
					{
						item.MakeChild (item.gameObject);
						// Data carries the character type, which Click_ScrollListItem reads back
						// when an icon is tapped.
						item.Data	= i;
						scrollList_Left.AddItem( item );
						// Only icons that were added to the scroll list are tracked, so a listLIC
						// index matches the item's Data.
						listLIC.Add( lic );
					}
				}
			}
			scrollList_Left.UpdateCamera();
			scrollList_Left.repositionOnEnable = false;
			scrollList_Left.SetSelectedItem( 0 );

			// The template is hidden again only after cloning, because it was switched on so that
			// the clones start active.
			Prefab_LIC_Character.gameObject.SetActive( false );
		}
	}

	void RenewLIC()
	{
		for( int i = 0; i < listLIC.Count; ++i )
		{
			// A non-negative index means the player owns character i. Owned icons also show
			// whether they are the equipped one, and unowned icons are always shown unequipped.
			int Index = PlayerPrefData.GetCharacterIndex( i );
			if( Index >= 0 )
			{
				listLIC[ i ].Purchased();
				if( GameData.equipstate.CharacterType.Get() == i )
				{
					listLIC[ i ].Equiped();
				}
				else
				{
					listLIC[ i ].UnEquiped();
				}
			}
			else
			{
				listLIC[ i ].NotPurchased();
				listLIC[ i ].UnEquiped();
			}

			// Only the icon matching SelectedType is drawn as selected.
			if( SelectedType.Get() == i)
			{
				listLIC[ i ].Selected();
			}
			else
			{
				listLIC[ i ].UnSelected();
			}
		}
	}
	
	/// <summary>
	/// Called to open the popup on a given character; the scroll jump waits for RenewAll because
	/// the list may not be built yet.
	/// </summary>
	public void InitEquiped( int CharacterType )
	{
		SelectedType.Set( CharacterType );
		OnReserveSelect		= true;
	}

	void RenewAll( bool RenewPreview )
	{
		// BackGround
		Manager_BackGround.instance.ShowBackGroundWithLight( Vector3.zero, 1.0f, BackGroundLayer.Main );

		Init();

		// With no valid selection the list is still built, but nothing on the right panel is
		// changed.
		if( SelectedType.Get() < 0 )
			return;

		// Purchase and equip refresh with false, which keeps the current preview model and the
		// story scroll position.
		if( RenewPreview )
		{
			preview.ResetChildVariables();
			preview.CreateCharacter( SelectedType.Get(), GameData.equipstate.WeaponType.Get(), true );
			
			scrollList_Right.ScrollPosition		= 0;
		}

		if( OnReserveSelect )
		{
			// Spreads the three items over the 0 to 1 scroll range: type 0 gives 0, type 1 gives
			// 0.5 and type 2 gives 1.0.
			float ScrollPos					= SelectedType.Get() / 2f;
			scrollList_Left.ScrollPosition	= ScrollPos;
			OnReserveSelect					= false;
		}

		// 버튼 상태
		UI_Purchase.SetActive( false );
		// Together with the line above, this hides every button state, so that only one of Equip,
		// Equipped or Purchase is shown below.
		Btn_Equip.SetActive( false );
		GO_Equiped.SetActive( false );

		// 이름
		UT_Name.Text		= Localization.instance.Get( Mng_Text.CombineString( new string[] { "CharacterName", SelectedType.Get().ToString() } ) );
		
		// 스토리
		if( UT_Story != null && UT_Story.unityText != null )
		{
			UT_Story.Text		= Localization.instance.Get( Mng_Text.CombineString( new string[] { "CharacterStory", SelectedType.Get().ToString() } ) );

			// The story block is sized to the text's laid-out height before RepositionItems, so
			// the right scroll list spans the whole story.
			UT_Story.unityText.SetClipRect( Supporter.GetClipplingRect( scrollList_Right ), true );
			PS_BlockStory.SetSize( 1f, UT_Story.unityText.preferredHeight );
		}
		scrollList_Right.RepositionItems();

		// 능력치
		float PercentageOfGetGoldPlus		= 0.0f;
		float PercentageOfAddedCriticalDamage	= 0.0f;
		float PercentageOfAddedDamage			= 0.0f;
		int IncreasedLife						= 0;
		
		// Fills the four bonuses for this character type through the ref parameters.
		AbilitiesData.SetCharacterAbilities( SelectedType.Get(), ref PercentageOfGetGoldPlus, ref PercentageOfAddedCriticalDamage, ref PercentageOfAddedDamage, ref IncreasedLife );

		string sAbilities = string.Empty;
		string sSubAbility = string.Empty;
		// Type 0 gets a fixed default text. Other types build a main line, and an optional second
		// line, from their bonuses.
		if( SelectedType.Get() > 0)
		{
			Mng_Text.GetExplanationOfAbility( ref sAbilities, ref sSubAbility, 0.0f, 0.0f, PercentageOfGetGoldPlus, 0.0f, 0.0f, PercentageOfAddedCriticalDamage, IncreasedLife, 0f, 0.0f, 0.0f, 0.0f, PercentageOfAddedDamage, 0.0f, 0.0f );
		}
		else
		{
			sAbilities = Localization.instance.Get( "PlayerAbility_Default" );
		}

		// When a second line exists, it is joined under the main text with a newline.
		if( string.IsNullOrEmpty( sSubAbility ) == false )
			sAbilities = Mng_Text.CombineString( new string[] { sAbilities, "\n", sSubAbility } );
		
		UT_Ability.Text		= sAbilities;

		int iIndex				= SelectedType.Get();
		{
			// The icon animation index equals the character type; a type outside the animation
			// range leaves the icon as it was.
			if( iIndex >= 0 && iIndex < PS_IconAbility.animations.Length )
			{
				PS_IconAbility.gameObject.SetActive( true );
				PS_IconAbility.PlayAnim( iIndex );
			}
		}


		// 버튼상태
		int Price_Gold			= 0;
		int Price_Cash			= 0;
		int iSelectedIndex = GetSelectedIndex();
		// Owned: show Equip, or the equipped marker if it is already worn. Not owned: show the
		// paid option when no free tokens remain, otherwise the free option with the token count,
		// for example x2.
		if( iSelectedIndex >= 0 )
		{
			if( SelectedType.Get() != GameData.equipstate.CharacterType.Get() )
			{
				Btn_Equip.SetActive( true );
			}
			else
			{
				GO_Equiped.SetActive( true );
			}
		}
		else
		{
			UI_Purchase.SetActive( true );

			if (GameData.user.FreeCharacter.Get () <= 0) {
				UI_PurchaseByCash.SetActive( true );
				UI_PurchaseByFree.SetActive( false );
			
				PriceData.SetPriceOfPurchaseCharacter( SelectedType.Get(), ref Price_Gold, ref Price_Cash );
				// Only the cash price is displayed here, formatted with thousands separators.
				UIPrice.Text	= Price_Cash.ToString ("N0");
			} else {
				UI_PurchaseByFree.SetActive( true );
				UI_PurchaseByCash.SetActive( false );
				UT_PurchaseFreeCount.Text = Mng_Text.CombineString ( new string[] { "x", GameData.user.FreeCharacter.Get ().ToString () } );
			}
		}

		// Runs last, so the icons reflect any ownership or equip change already written by
		// PurchaseCharacter or Click_BtnEquip.
		RenewLIC();
	}

	void Click_ScrollListItem()
	{
		// The clicked control is a child of the list item container, so the container is read from
		// its parent.
		UIListItemContainer container = scrollList_Left.LastClickedControl.transform.parent.GetComponent<UIListItemContainer>();
		SelectedType.Set( (int)container.Data );

		RenewAll( true );
	}

	void Click_BtnPurchase()
	{
		// Only an unowned character can be bought, and the wallet check runs before the
		// confirmation box opens.
		int iIndex = PlayerPrefData.GetCharacterIndex( SelectedType.Get() );
		if( iIndex < 0 )
		{
			int Price_Gold			= 0;
			int Price_Cash			= 0;
			PriceData.SetPriceOfPurchaseCharacter( SelectedType.Get(), ref Price_Gold, ref Price_Cash );


			// The box is given this object, the name PurchaseCharacter and the value 0, which
			// PurchaseCharacter treats as a paid purchase.
			if( Mng_PopupInLobby.instance.IsEnoughWallet( Price_Gold, Price_Cash ) )
				Mng_MessageBox.instance.Purchase( Price_Gold, Price_Cash, gameObject, "PurchaseCharacter", 0 );
		}
		else
		{
		}
	}
	void Click_BtnPurchaseFree()
	{
		// Rechecks that the character is still unowned and that a token remains before spending
		// it.
		int iIndex = PlayerPrefData.GetCharacterIndex( SelectedType.Get() );
		if( iIndex < 0 && GameData.user.FreeCharacter.Get() > 0 )
		{
			PurchaseCharacter (1);
		}
	}

	/// <summary>
	/// An IsFree of 0 or less charges the price, and any positive value spends one free token
	/// instead. In both cases the character then becomes owned, equipped and saved.
	/// </summary>
	void PurchaseCharacter( int IsFree )
	{
		if( IsFree <= 0 )
		{
			// 차감
			int Price_Gold			= 0;
			int Price_Cash			= 0;
			PriceData.SetPriceOfPurchaseCharacter( SelectedType.Get(), ref Price_Gold, ref Price_Cash );
			// Both prices are subtracted; for a character whose gold price is 0, the gold stays
			// unchanged.
			GameData.ModifyWallet( -Price_Gold, -Price_Cash );
		}
		else
		{
			GameData.user.FreeCharacter.Add( -1 );

			// Keeps the token count from going below zero.
			if( GameData.user.FreeCharacter.Get() < 0 )
			{
				GameData.user.FreeCharacter.Set ( 0 );
			}
		}

		GameData.PurchaseCharacter( SelectedType.Get() );

		// Buying a character also equips it.
		GameData.equipstate.CharacterType.Set( SelectedType.Get() );

		GameData.SaveGameData();

		// Ownership and the equip choice are already in GameData for RenewAll to read. The preview
		// is kept because the character being shown has not changed.
		RenewAll( false );

		// Analytics
		Manager_Analytics.CustomEvent( "Purchase_Character", new TrackData[] { new TrackData( "Type", SelectedType.Get() ), new TrackData( "IsFree", IsFree ) } );
		
		// Server logging is skipped when there is no server manager instance.
		if( GameServerManager.Instance != null )
		{
			GameServerManager.Instance.Log( "Log_Purchase_Character", new PostDataSet( "Type", SelectedType.Get() ), new PostDataSet( "isFree", IsFree ) );
		}
		
		if( Mng_PopupInLobby.instance != null )
		{
			Mng_PopupInLobby.instance.Show_EffectFire( false );
			Mng_PopupInLobby.instance.ShowPurchaseBling( Vector3.zero, 0.25f );
		}
	}

	void Click_BtnEquip()
	{
		// Only an owned character that is not already equipped can be equipped; otherwise the
		// click does nothing.
		if( SelectedType.Get() != GameData.equipstate.CharacterType.Get() )
		{
			int iIndex = PlayerPrefData.GetCharacterIndex( SelectedType.Get() );
			if( iIndex >= 0 )
			{
				Mng_Audios.instance.PlayOneShotAudioInMain( AudioEffectInMain.EquipMain );
				
				GameData.equipstate.CharacterType.Set( SelectedType.Get() );

				GameData.SaveGameData();

				RenewAll( false );
			}
		}
	}

	/// <summary>
	/// Returns the saved ownership index of the selected type; a negative value means it is not
	/// owned.
	/// </summary>
	int GetSelectedIndex()
	{
		return PlayerPrefData.GetCharacterIndex( SelectedType.Get() );
	}
}
