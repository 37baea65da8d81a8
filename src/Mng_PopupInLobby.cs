/*
 * Manages the lobby's popups as a stack and holds the scene's popup references and shared effects.
 * `listPopups` is ordered bottom to top, and each entry's `Layer` and `Depth` decide what happens.
 * `AddPopup` moves a popup to the top and hides entries it should cover. `HidePopup` unwinds the
 * top entry and shows again whatever it uncovers, and falls back to the lobby when the stack
 * empties. The `Show_*` methods prepare a popup's data before calling its `ShowPopup(true)`.
 * `IsEnoughWallet` checks prices against the user's gold and cash before a purchase.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class Mng_PopupInLobby : MonoBehaviour
{
	#region Unity Function

	private static	Mng_PopupInLobby	s_Instance	= null;
	/// <summary>
	/// Lazily found with `FindObjectOfType` and cached; when no instance is in the scene it returns
	/// null and searches again on the next access.
	/// </summary>
	public static	Mng_PopupInLobby	instance
	{
		get
		{
			if(s_Instance == null)
			{
				s_Instance	= FindObjectOfType(typeof(Mng_PopupInLobby)) as Mng_PopupInLobby;
			}
			return s_Instance;
		}
	}

	void OnApplicationQuit()
	{
		// Clears the cached reference so no stale object is returned after quitting.
		s_Instance	= null;
	}

	#endregion

	#region Public Properties
	
	public	PackedSprite			PS_EffectBling;
	public	ParticleSystem[]		PS_Fire;
	public	Popup_Characters		popupCharacters;
	public	Popup_Weapons			popupWeapons;
	public	Popup_WeaponUpgrade		popupWeaponUpgrade;
	public	Popup_WeaponUpgradeSpecial		popupWeaponUpgradeSpecial;
	public	Popup_PurchaseBox		popupPurchaseBox;
	public	Popup_EquipRunes		popupEquipRunes;
	public	Popup_Runes				popupRunes;
	public	Popup_ComposeRunes		popupComposeRunes;
	public	Popup_Armors			popupArmors;
	public	Popup_Bullets			popupBullets;
	public	Popup_Achievement		popupAchievement;
	public	Popup_MyInfo			popupMyInfo;
	public	Popup_Setting			popupSetting;
	public	Popup_PostBox			popupPostBox;
	public	Popup_Invite			popupInvite;
	public	Popup_ReadyToPlay			popupReadyToPlay;
	public	Popup_DailyGift				popupDailyGift;
	public	Popup_StageMap				popupStageMap;
	public	Popup_StageInfo				popupStageInfo;
	public	Popup_BossInfo				popupBossInfo;
	public	Popup_RankEpisode			popupRankEpisode;
	public	Popup_LeagueLobby			popupLeagueLobby;
	public	Popup_LeagueInfo			popupLeagueInfo;
	public	Popup_LeagueReady			popupLeagueReady;
	public	Popup_LeagueStageMap		popupLeagueStageMap;
	public	Popup_LeagueResult			popupLeagueResult;
	public	Popup_Wallet				popupWallet;
	public	Popup_WalletRecommand		popupWalletRecommand;
	public	Popup_WalletGold			popupWalletGold;
	public	Popup_WalletCash			popupWalletCash;
	public	Popup_WalletCoin			popupWalletCoin;
	public	Popup_WalletFreeCash		popupWalletFreeCash;
	public	Popup_WalletLeaguePoint		popupWalletLeaguePoint;
	public	Popup_ConsumableItems		popupConsumableItems;
	public	Popup_Tip					popupTip;
	public	Popup_Language				popupLanguage;
	public	Popup_UserInfo				popupUserInfo;
	public	Popup_Flags					popupFlags;
	public	Popup_Credit				popupCredit;
	public	Popup_Cheat					popupCheat;

	public	bool					UIBlock;
	/// <summary>
	/// When true, `IsEnoughWallet` skips the gold balance check.
	/// </summary>
	public	SBool					FreePassGold;
	/// <summary>
	/// When true, `IsEnoughWallet` skips the cash balance check.
	/// </summary>
	public	SBool					FreePassCash;
	#endregion
	
	#region Private Properties
	
	/// <summary>
	/// Popup stack in display order: index 0 is the bottom and the last entry is the popup on top.
	/// </summary>
	public List<Popup_Parent>		listPopups						= new List<Popup_Parent>();

	#endregion

	#region User Functions

	/// <summary>
	/// Hides every active `Popup_Parent` found in the scene and turns the bling sprite off;
	/// `listPopups` is not touched here.
	/// </summary>
	public void Init()
	{
		Popup_Parent[] tmpPopups	= FindObjectsOfType(typeof(Popup_Parent)) as Popup_Parent[];
		if(tmpPopups != null)
		{
			for(int i = 0; i < tmpPopups.Length; i++)
			{
				tmpPopups[i].HidePopup();
			}
		}
		Hide_EffectBling();
	}

	/// <summary>
	/// Calls `HidePopup` until the stack is empty. A top entry with `Depth` above zero only gets
	/// `DecreaseDepth` per call, so it can take several passes. The last removal makes `HidePopup`
	/// play the click and show the lobby. An already empty stack exits at once without showing the
	/// lobby.
	/// </summary>
	public void HideAllPopup()
	{
		while(true)
		{
			if(listPopups.Count > 0)
			{
				HidePopup();
			}
			else
			{
				break;
			}
		}
	}

	/// <summary>
	/// Pushes `TmpPopup` as the new top, hiding what it should cover; the hidden entries stay in
	/// the list so `HidePopup` can show them again.
	/// </summary>
	public void AddPopup(Popup_Parent TmpPopup)
	{
		if(listPopups.Count > 0)
		{
			// Restarts the scan after each removal because `RemoveAt` shifts the indices. This
			// drops destroyed or null entries and any earlier copy of `TmpPopup`, so a popup
			// appears at most once and moves to the top.
			while(true)
			{
				bool OnRemove	= true;
				for(int i = 0; i < listPopups.Count; i++)
				{
					if(listPopups[i] == null)
					{
						listPopups.RemoveAt(i);
						OnRemove	= false;
						break;
					}
					else if(listPopups[i] == TmpPopup)
					{
						listPopups.RemoveAt(i);
						OnRemove	= false;
						break;
					}
				}
				if(OnRemove)	break;
			}

			// A lower-layer popup hides the strictly descending run of layers from the top down.
			// For example, with layers [3,1,4] and a new layer 2: 4 is hidden (bound 4), then 1 is
			// hidden (bound 1), and 3 is not below 1, so it stays visible.
			if((listPopups.Count > 0) && (TmpPopup.Layer < listPopups[listPopups.Count - 1].Layer))
			{
				// Starting bound above any layer used, so the topmost entry always passes the
				// first comparison.
				int tmpLayer		= 999999;
				for(int i = (listPopups.Count - 1); i >= 0; i--)
				{
					if(tmpLayer > listPopups[i].Layer)
					{
						tmpLayer	= listPopups[i].Layer;
						listPopups[i].HidePopup();
					}
					else
					{
						break;
					}
				}
			}

			// Any still active entry on the same layer as the new popup is hidden, so only one
			// popup per layer stays visible.
			for(int i = 0; i < listPopups.Count; i++)
			{
				if(listPopups[i].gameObject.activeInHierarchy)
				{
					if(TmpPopup.Layer == listPopups[i].Layer)
					{
						listPopups[i].HidePopup();
					}
				}
			}
		}
		else
		{
			// First popup on an empty stack: the main scenes are hidden before it is added.
			Mng_MainUI.instance.HideAllMainScenes();
		}

		listPopups.Add(TmpPopup);
	}

	/// <summary>
	/// Closes the top popup. A positive `Depth` means it has an inner step, which is unwound first
	/// instead of closing the popup.
	/// </summary>
	public void HidePopup()
	{
		if(listPopups.Count > 0)
		{
			int index	= listPopups.Count - 1;
			if(listPopups[index].Depth > 0)
			{
				listPopups[index].DecreaseDepth();
			}
			else
			{
				int tmpLayer	= listPopups[index].Layer;
				listPopups[index].HidePopup();
				listPopups.RemoveAt(index);

				if(listPopups.Count > 0)
				{
					index	= listPopups.Count - 1;
					// If the uncovered top has a higher layer than the closed popup, the
					// descending run from the top is shown again. This mirrors how `AddPopup` hid
					// it. For example, with remaining layers [2,3] after closing a layer-1 popup,
					// 3 is shown, then 2. Otherwise only the new top is shown.
					if(listPopups[index].Layer > tmpLayer)
					{
						tmpLayer	= 9999999;
						for(int i = (listPopups.Count - 1); i >= 0; i--)
						{
							if(tmpLayer > listPopups[i].Layer)
							{
								tmpLayer	= listPopups[i].Layer;
								listPopups[i].ShowPopup(false);
							}
							else
							{
								break;
							}
						}
					}
					else
					{
						listPopups[index].ShowPopup(false);
					}
				}
				else
				{
					// The stack became empty, so return to the lobby with a click sound.
					Mng_Audios.instance.PlayOneShotAudioInMain(AudioEffectInMain.Click_BtnOn, true);
					Mng_MainUI.instance.ShowLobby();
				}
			}
		}
		else
		{
			// Nothing to close, so the back action just returns to the lobby.
			Mng_Audios.instance.PlayOneShotAudioInMain(AudioEffectInMain.Click_BtnOn, true);
			Mng_MainUI.instance.ShowLobby();
		}
	}

	/// <summary>
	/// Effect sounds are switched off while the stack is cleared and the league popups open, then
	/// restored to their saved value. This mutes the click that `HidePopup` plays on emptying the
	/// stack.
	/// </summary>
	public void GoToPopupLeagueStageMap()
	{
		bool ArchiveOnAudioEffect	= Setting.OnAudioEffect;
		Setting.OnAudioEffect		= false;
		HideAllPopup();

		// Set before `Show_PopupLeaderBoard` so the league lobby opens with this flag already in
		// place.
		popupLeagueLobby.IgnoreDownload.Set(true);
		Show_PopupLeaderBoard(0);
		Show_PopupLeagueStageMap();

		Setting.OnAudioEffect		= ArchiveOnAudioEffect;
	}

	void Click_BtnCharacter()
	{
		// A negative index means the equipped character type was not found, so it falls back to
		// type 0 and saves before opening.
		if(PlayerPrefData.GetCharacterIndex(GameData.equipstate.CharacterType.Get()) < 0)
		{
			GameData.equipstate.CharacterType.Set(0);
			GameData.SaveGameData();
		}
		Show_PopupCharacters(GameData.equipstate.CharacterType.Get());
	}
	public void Show_PopupCharacters(int CharacterType)
	{
		popupCharacters.InitEquiped(CharacterType);
		popupCharacters.ShowPopup(true);
	}

	public void Click_BtnPopupWeapons()
	{
		if(PlayerPrefData.GetWeaponIndex(GameData.equipstate.WeaponType.Get()) < 0)
		{
			GameData.equipstate.WeaponType.Set(0);
			GameData.SaveGameData();
		}
		Show_PopupWeapons(GameData.equipstate.WeaponType.Get());
	}
	public void Show_PopupWeapons(int WeaponType)
	{
		popupWeapons.InitEquiped(WeaponType);
		popupWeapons.ShowPopup(true);
	}

	public void Show_PopupWeaponUpgrade(Weapon weapon, int TmpUpgradeType)
	{
		popupWeaponUpgrade.Init(weapon, TmpUpgradeType);
		popupWeaponUpgrade.ShowPopup(true);
	}

	public void Show_PopupWeaponUpgradeSpecial(int WeaponType, int SelectedSlotIndex)
	{
		popupWeaponUpgradeSpecial.Init(WeaponType, SelectedSlotIndex);
		popupWeaponUpgradeSpecial.ShowPopup(true);
	}

	void Click_BtnWeaponParts()
	{
		int weaponIndex	= PlayerPrefData.GetWeaponIndex(GameData.equipstate.WeaponType.Get());
		if(weaponIndex >= 0)
		{
			// Opens the upgrade popup with upgrade type 1 for the equipped weapon; nothing opens
			// when the equipped weapon is not found.
			Show_PopupWeaponUpgrade(GameData.weapons[weaponIndex], 1);
		}
	}

	public void Click_BtnPopupArmors()
	{
		if(PlayerPrefData.GetArmorIndex(GameData.equipstate.ArmorType.Get()) < 0)
		{
			GameData.equipstate.ArmorType.Set(0);
			GameData.SaveGameData();
		}
		Show_PopupArmors(GameData.equipstate.ArmorType.Get());
	}
	public void Show_PopupArmors(int ArmorType)
	{
		// Refused while `NextEpisode` is 0 or below and `NextStage` is below 5; a stage-limit
		// message is shown instead.
		if((GameData.user.NextEpisode.Get() <= 0) && (GameData.user.NextStage.Get() < 5))
		{
			Mng_MessageBox.instance.ShowPopupStageLimit(0, 4);
			return;
		}
		popupArmors.InitEquiped(ArmorType);
		popupArmors.ShowPopup(true);
	}

	public void Show_PopupEquipRunes()
	{
		popupEquipRunes.ShowPopup(true);
	}
	public void Show_PopupRunes(int runeCode)
	{
		popupRunes.Init(runeCode);
		popupRunes.ShowPopup(true);
	}
	public void Show_PopupComposeRunes()
	{
		popupComposeRunes.Reset();
		popupComposeRunes.ShowPopup(true);
	}

	void Click_BtnBullet()
	{
		if(PlayerPrefData.GetBulletIndex(GameData.equipstate.BulletType.Get()) < 0)
		{
			GameData.equipstate.BulletType.Set(0);
			GameData.SaveGameData();
		}
		Show_PopupBullets(GameData.equipstate.BulletType.Get());
	}
	public void Show_PopupBullets(int BulletType)
	{
		popupBullets.InitEquiped(BulletType);
		popupBullets.ShowPopup(true);
	}

	void Click_BtnPurchaseBox()
	{
		Show_PopupPurchaseBox();
	}
	public void Show_PopupPurchaseBox()
	{
		popupPurchaseBox.SelectBoxType(0);
		popupPurchaseBox.ShowPopup(true);
	}

	public void Show_PopupWalletDefault()
	{
		popupWallet.ShowPopup(true);
	}

	public void Show_PopupWalletRecommand()
	{
		popupWalletRecommand.ReserveShowFirst();
		popupWalletRecommand.ShowPopup(true);
	}
	public void Show_PopupWalletGold()
	{
		popupWalletGold.ReserveShowFirst();
		popupWalletGold.ShowPopup(true);
	}

	public void Show_PopupWalletCash()
	{
		popupWalletCash.ReserveShowFirst();
		popupWalletCash.ShowPopup(true);
	}
	public void Show_PopupWalletFreeCash()
	{
		popupWalletFreeCash.ReserveShowFirst();
		popupWalletFreeCash.ShowPopup(true);
	}
	public void Show_PopupWalletCoin()
	{
		// The coin wallet opens on the coin type currently held by `Mng_MainUI`.
		popupWalletCoin.ReserveShowFirst(Mng_MainUI.instance.CoinType.Get());
		popupWalletCoin.ShowPopup(true);
	}
	public void Show_PopupWalletLeaguePoint()
	{
		popupWalletLeaguePoint.ReserveShowFirst();
		popupWalletLeaguePoint.ShowPopup(true);
	}

	public void Show_PopupConsumableItems()
	{
		popupConsumableItems.ShowPopup(true);
	}

	/// <summary>
	/// Returns false and shows a message when a purchase cannot proceed. A price may use gold or
	/// cash but not both. For example, Gold 100 with Cash 0 while the user has 50 gold and
	/// `FreePassGold` is false prompts "NotEnoughGold" and returns false. Zero or negative amounts
	/// pass their checks.
	/// </summary>
	public bool IsEnoughWallet(int Gold, int Cash)
	{
		bool Checker	= true;

		if((Mathf.Abs(Gold) > 0) && (Mathf.Abs(Cash) > 0))
		{
			Mng_MessageBox.instance.OK(Localization.instance.Get("IncorrectPrice"));
			return false;
		}

		if((Cash > 0) && (Cash > GameData.user.Cash.Get()) && (FreePassCash.Get() == false))
		{
			// The wallet method is passed by name as a string, so renaming `Show_PopupWalletCash`
			// or `Show_PopupWalletGold` would break this link.
			if(Mng_MessageBox.instance != null) Mng_MessageBox.instance.OKCancel(Localization.instance.Get("NotEnoughCash"), gameObject, "Show_PopupWalletCash");
			return false;
		}

		if((Gold > 0) && (Gold > GameData.user.Gold.Get()) && (FreePassGold.Get() == false))
		{
			if(Mng_MessageBox.instance != null) Mng_MessageBox.instance.OKCancel(Localization.instance.Get("NotEnoughGold"), gameObject, "Show_PopupWalletGold");
			return false;
		}

		return Checker;
	}

	/// <summary>
	/// Routes the price to the gold or cash argument. Every `WalletType` other than `Gold` is
	/// checked as cash.
	/// </summary>
	public bool IsEnoughWallet(WalletType walletType, int Price)
	{
		return (walletType == WalletType.Gold) ? IsEnoughWallet(Price, 0) : IsEnoughWallet(0, Price);
	}

	public void Show_PopupReadyToPlay(PlayType playType)
	{
		// The play type and other-player type are stored on the shared play data before the ready
		// popup opens. League games face enemies; every other type plays with a team.
		Mng_Scenes.instance.playData.playType	= playType;

		if(playType != PlayType.League)
		{
			Mng_Scenes.instance.playData.otherplayerType	= OtherPlayerType.Team;
		}
		else
		{
			Mng_Scenes.instance.playData.otherplayerType	= OtherPlayerType.Enemy;
		}
		
		popupReadyToPlay.ShowPopup(true);
	}

	public void Show_PopupAchievement()
	{
		popupAchievement.ShowFirstSlot	= true;
		popupAchievement.ShowPopup(true);
	}

	public void Show_PopupMyInfo()
	{
		popupMyInfo.ShowPopup(true);
	}

	public void Show_PopupPostBox()
	{
		popupPostBox.ShowPopup(true);
	}

	public void Show_PopupSetting()
	{
		popupSetting.ShowPopup(true);
	}
	public void Show_PopupDailyGift()
	{
		popupDailyGift.ShowPopup(true);
	}
	public void Show_PopupCredit()
	{
		popupCredit.ShowPopup(true);
	}

	void Click_BtnLeaderBoard()
	{
		Show_PopupLeaderBoard(0);
	}
	public void Show_PopupLeaderBoard(int TmpSelectedLeaderBoardType)
	{
		popupLeagueLobby.Init(TmpSelectedLeaderBoardType);
		popupLeagueLobby.ShowPopup(true);
	}

	public void Show_PopupLeagueInfo()
	{
		popupLeagueInfo.Init();
		popupLeagueInfo.ShowPopup(true);
	}

	public void Show_PopupStageMap()
	{
		popupStageMap.ReserveGoToTarget();
		popupStageMap.ShowPopup(true);
	}
	/// <summary>
	/// A negative `EpisodeIndex` picks the user's next episode. It steps back one episode when a
	/// clear-stage animation is pending and the next stage is 0. The result is capped at 3. For
	/// example, `NextEpisode` 2, `NextStage` 0 and a pending animation give episode 1, while
	/// `NextEpisode` 5 with none pending becomes 3.
	/// </summary>
	public void Show_PopupStageInfo(PlayType InitialPlayType, int EpisodeIndex, int StageIndex = -1)
	{
		if(EpisodeIndex < 0)
		{
			EpisodeIndex	= GameData.user.NextEpisode.Get();
			if(EpisodeIndex > 0)
			{
				if((PlayerPrefData.GetStateShowAnimClearStage() > 0) && (GameData.user.NextStage.Get() == 0))
				{
					EpisodeIndex--;
				}
			}
		}

		if(EpisodeIndex > 3)
		{
			EpisodeIndex	= 3;
		}

		popupStageInfo.SelectEpisode(InitialPlayType, EpisodeIndex, StageIndex);
		popupStageInfo.ShowPopup(true);
	}

	public void Show_PopupBossInfo(int EpisodeIndex)
	{
		popupBossInfo.SelectEpisode(EpisodeIndex);
		popupBossInfo.ShowPopup(true);
	}

	public void Show_PopupRankEpisode(int EpisodeIndex)
	{
		popupRankEpisode.SelectEpisode(EpisodeIndex);
		popupRankEpisode.ShowPopup(true);
	}

	public void Show_PopupLeagueReady()
	{
		popupLeagueReady.ShowPopup(true);
	}
	public void Show_PopupLeagueStageMap()
	{
		// Locked while `NextEpisode` is 0 or below and `NextStage` is below 9; the stage-limit
		// message is shown instead.
		if((GameData.user.NextEpisode.Get() <= 0) && (GameData.user.NextStage.Get() < 9))
		{
			Mng_MessageBox.instance.ShowPopupStageLimit(0, 8);
			return;
		}
		popupLeagueStageMap.ReserveGoToTarget();
		popupLeagueStageMap.ShowPopup(true);
	}
	public void Show_PopupLeagueResult(LeagueResult TmpLR)
	{
		popupLeagueResult.Init(TmpLR);
		popupLeagueResult.ShowPopup(true);
	}

	/// <summary>
	/// Opens the invite popup when logged in (it fetches the friends; its own button invites).
	/// Otherwise it asks to log in first, so the popup needs another tap.
	/// </summary>
	public void Show_PopupInvite()
	{
		// Does nothing when no Facebook manager exists.
		if(Manager_Facebook.instance != null)
		{
			if(Manager_Facebook.instance.IsLogIn())
			{
				popupInvite.ShowPopup(true);
			}
			else
			{
				Manager_Facebook.instance.QLogin();
			}
		}
	}

	public void Show_PopupTip()
	{
		popupTip.Init();
		popupTip.ShowPopup(true);
	}

	public void Show_PopupLanguage()
	{
		popupLanguage.ShowPopup(true);
	}

	public void ShowUserInfo(string UserID)
	{
		popupUserInfo.SetUserID(UserID);
		popupUserInfo.ShowPopup(true);
	}

	public void Show_PopupFlags()
	{
		popupFlags.Init();
		popupFlags.ShowPopup(true);
	}

	/// <summary>
	/// Ability 0 works on the equipped weapon and ability 1 on the equipped armor; other values do
	/// nothing. A recommendation of -1 keeps the current item: it opens the upgrade popup for the
	/// weapon, or the armor popup on the current type. A non-negative result opens the list on the
	/// recommended type. Any other negative result, or an unequipped item, shows nothing.
	/// </summary>
	public void GoToMarketByDemandSpec(int AbilityIndex)
	{
		int TmpWeaponIndex	= -1;
		int TmpArmorIndex	= -1;

		switch(AbilityIndex)
		{
		case 0 :
			TmpWeaponIndex	= PlayerPrefData.GetWeaponIndex(GameData.equipstate.WeaponType.Get());
			if(TmpWeaponIndex >= 0)
			{
				Weapon tmpWeapon				= GameData.weapons[TmpWeaponIndex];
				int tmpRecommendActionIndex	= DemandSpecs.GetRecommendActionInDemandSpecWeapon(tmpWeapon, Mng_Scenes.instance.demandSpec);
				if(tmpRecommendActionIndex == -1)
				{
					Mng_MainUI.instance.ShowDemandSpec(AbilityIndex);
					// `AbilityIndex` is 0 in this branch, so this is the upgrade type passed.
					Show_PopupWeaponUpgrade(tmpWeapon, AbilityIndex);
				}
				else if(tmpRecommendActionIndex >= 0)
				{
					Mng_MainUI.instance.ShowDemandSpec(AbilityIndex);
					Show_PopupWeapons(tmpRecommendActionIndex);
				}
			}
			break;
		case 1 :
			TmpArmorIndex	= PlayerPrefData.GetArmorIndex(GameData.equipstate.ArmorType.Get());
			if(TmpArmorIndex >= 0)
			{
				Armor tmpArmor					= GameData.armors[TmpArmorIndex];
				int tmpRecommendActionIndex	= DemandSpecs.GetRecommendActionInDemandSpecArmor(tmpArmor, Mng_Scenes.instance.demandSpec);
				if(tmpRecommendActionIndex == -1)
				{
					Mng_MainUI.instance.ShowDemandSpec(AbilityIndex);
					Show_PopupArmors((int)tmpArmor.Type.Get());
				}
				else if(tmpRecommendActionIndex >= 0)
				{
					Mng_MainUI.instance.ShowDemandSpec(AbilityIndex);
					Show_PopupArmors(tmpRecommendActionIndex);
				}
			}
			break;
		}
	}
	#endregion

	#region FX

	/// <summary>
	/// Plays the upgrade sound and every fire particle system, and optionally the bling flash.
	/// </summary>
	public void Show_EffectFire(bool ShowEffectBling)
	{
		Mng_Audios.instance.PlayOneShotAudioInMain(AudioEffectInMain.UpgradeMain, true);
		for(int i = 0; i < PS_Fire.Length; i++)
		{
			PS_Fire[i].Play();
		}
		if(ShowEffectBling)
		{
			Show_EffectBling();
		}
	}
	public void Show_EffectBling()
	{
		// Skips while a flash is already running, since the sprite stays active until the
		// coroutine hides it.
		if(PS_EffectBling.gameObject.activeInHierarchy)		return;

		StartCoroutine(Show_EffectBlingInCoroutine());
	}
	/// <summary>
	/// Fades the sprite in over 0.125s and waits 0.165s. It then fades out over 0.125s and waits
	/// 0.225s before deactivating, about 0.39s in all.
	/// </summary>
	IEnumerator Show_EffectBlingInCoroutine()
	{
		float AnimTime	= 0.125f;

		// Alpha starts at 0 before activation so the sprite does not flash at full opacity before
		// the fade begins.
		PS_EffectBling.Color	= new Color(1.0f, 1.0f, 1.0f, 0f);
		PS_EffectBling.gameObject.SetActive(true);

		RenderingEffect.instance.FadeIn(PS_EffectBling, AnimTime, 1.0f);
		yield return new WaitForSeconds(AnimTime + 0.04f);
		RenderingEffect.instance.FadeOut(PS_EffectBling, AnimTime);
		yield return new WaitForSeconds(AnimTime + 0.10f);

		Hide_EffectBling();
	}
	private void Hide_EffectBling()
	{
		PS_EffectBling.gameObject.SetActive(false);
	}

	public void ShowUpArrowEffect(Vector3 SpawnPos, float DelayTime = 0.75f)
	{
		StartCoroutine(ShowUpArrowEffectInCoroutine(SpawnPos, DelayTime));
	}
	/// <summary>
	/// Spawns the up-arrow prefab at `SpawnPos` after a 0.55-second wait.
	/// </summary>
	IEnumerator ShowUpArrowEffectInCoroutine(Vector3 SpawnPos, float DelayTime)
	{
		yield return new WaitForSeconds(0.55f);
		Instantiate(Manager_PrefabsInMain.instance.Prefab_Effect_UpArrow, SpawnPos, Quaternion.identity);
	}

	public void ShowPurchaseBling(Vector3 SpawnPos, float DelayTime)
	{
		StartCoroutine(ShowPurchaseBlingInCoroutine(SpawnPos, DelayTime));
	}
	IEnumerator ShowPurchaseBlingInCoroutine(Vector3 SpawnPos, float DelayTime)
	{
		DelayTime	= 0.0f;
		if(DelayTime > 0.0f)
		{
			yield return new WaitForSeconds(DelayTime);
		}
		// The `as` cast yields null if the prefab is not an `Effect_PurchaseLight`, in which case
		// `Init` is skipped.
		Effect_PurchaseLight TmpEffect	= Instantiate(Manager_PrefabsInMain.instance.Prefab_Effect_PurchaseLight, SpawnPos, Quaternion.identity) as Effect_PurchaseLight;
		if(TmpEffect != null)	TmpEffect.Init(1.0f, true);
	}
	#endregion
}
