// Popup_Flags: the lobby's country flag picker (Mng_PopupInLobby.popupFlags), missing from the source and written from its callers.
using UnityEngine;

/// <summary>
/// Country flag picker. Every flag is listed in rows of FlagSlots; tapping one stores its name in
/// GameData.user.FlagName and shows it beside the player's name. League play needs a flag chosen
/// here (user.SetFlagName), and the flag travels to the server as "country" with every request.
/// </summary>
public class Popup_Flags : Popup_Parent
{
	public	UIScrollList			scrollList;
	/// <summary>
	/// One list row holding FlagSlots side by side; the row's slot count sets the flags per row.
	/// </summary>
	public	UIListItemContainer		Prefab_FlagRow;

	public	UnityText				UT_PlayerName;
	public	PackedSprite			PS_Flag;
	public	UnityText				UT_FlagName;

	bool							OnInited			= false;

	/// <summary>
	/// Country codes (ISO 3166-1 alpha-2). Each names the texture "Flag_&lt;code&gt;" in bundle
	/// texture_flag and the text key "Flag_&lt;code&gt;" (RenderingEffect.SetFlag,
	/// Mng_Text.GetCountryName).
	/// </summary>
	static readonly string[]		FlagList			= new string[] {
		"KR", "US", "JP", "CN", "TW", "HK", "TH", "VN", "ID", "MY",
		"PH", "SG", "IN", "AU", "NZ", "CA", "MX", "BR", "AR", "CL",
		"CO", "PE", "GB", "IE", "FR", "DE", "IT", "ES", "PT", "NL",
		"BE", "CH", "AT", "SE", "NO", "DK", "FI", "PL", "CZ", "HU",
		"RO", "GR", "TR", "RU", "UA", "SA", "AE", "EG", "ZA", "IL",
	};

	/// <summary>
	/// Every selectable flag name. League bots pick one of these at random.
	/// </summary>
	public static string[] GetFlagList()
	{
		return (string[])FlagList.Clone();
	}

	// Function ///////////////////////////////////////////////////////////////////
	protected override void ShowListener()
	{
		RenewSelected();
	}

	protected override void HideListener()
	{
	}

	/// <summary>
	/// Builds the flag rows on the first call; later calls only scroll back to the top.
	/// </summary>
	public void Init()
	{
		if( OnInited == false )
		{
			OnInited	= true;

			FlagSlot[] PrefabSlots	= Prefab_FlagRow.GetComponentsInChildren<FlagSlot>( true );
			int SlotsInRow			= PrefabSlots.Length;
			if( SlotsInRow > 0 )
			{
				Prefab_FlagRow.gameObject.SetActive( true );

				Rect ClippingRect	= Supporter.GetClipplingRect( scrollList );
				scrollList.positionItemsImmediately	= true;

				// The last row hides the slots it has no flag for.
				for( int i = 0; i < FlagList.Length; i += SlotsInRow )
				{
					UIListItemContainer row	= (UIListItemContainer)GameObject.Instantiate( Prefab_FlagRow, CVPlay.GetPositionOfPoolingObjects(), Quaternion.identity );
					if( row == null )	continue;

					FlagSlot[] Slots	= row.GetComponentsInChildren<FlagSlot>( true );
					for( int j = 0; j < Slots.Length; ++j )
					{
						if( ( i + j ) < FlagList.Length )
						{
							Slots[ j ].Renew( FlagList[ i + j ] );
						}
						else
						{
							Slots[ j ].Hide();
						}
					}

					Supporter.SetAllChildTextToClipping( row.transform, ClippingRect );
					row.MakeChild( row.gameObject );
					scrollList.AddItem( row );
				}
				scrollList.UpdateCamera();

				Prefab_FlagRow.gameObject.SetActive( false );
			}
		}

		scrollList.ScrollPosition	= 0f;
	}

	/// <summary>
	/// Called by FlagSlot with its flag name. Only listed flags are taken; the choice is saved at
	/// once.
	/// </summary>
	public void Select( string flagName )
	{
		if( System.Array.IndexOf( FlagList, flagName ) < 0 )	return;

		GameData.user.FlagName.Set( flagName );
		GameData.user.SetFlagName.Set( 1 );
		GameData.SaveGameData();

		RenewSelected();
	}

	/// <summary>
	/// Shows the player's name with the chosen flag and its country name beside it.
	/// </summary>
	void RenewSelected()
	{
		UT_PlayerName.Text	= GameData.user.GetPlayerName();

		string TmpFlagName	= GameData.user.FlagName.Get();
		if( string.IsNullOrEmpty( TmpFlagName ) == false )
		{
			PS_Flag.gameObject.SetActive( true );
			RenderingEffect.instance.SetFlag( PS_Flag, TmpFlagName );
			UT_FlagName.Text	= Mng_Text.GetCountryName( TmpFlagName );
		}
		else
		{
			PS_Flag.gameObject.SetActive( false );
			UT_FlagName.Text	= string.Empty;
		}
	}
}
