/*
 * Base class for lobby popups: ShowPopup and HidePopup run the shared steps and call the virtual
 * ShowListener and HideListener, which subclasses override to draw or clear their content. In
 * order, ShowPopup toggles the first popup message box and sets the main UI title from popupType.
 * It then logs an analytics event, plays a sound, registers with the lobby popup list, activates
 * the object, runs ShowListener and creates an input block. DecreaseDepth lowers Depth, never
 * below 0, and then notifies subclasses.
 */
using UnityEngine;

public class Popup_Parent : MonoBehaviour
{
    public PopupCategory popupCategory;
    public PopupType popupType;
	public int Layer;
	public int Depth;
	/// <summary>
	/// When true, a block is always created on show; otherwise only General popups get one, and
	/// only when a GameManager instance exists.
	/// </summary>
	public bool OnBlock = false;
	/// <summary>
	/// Block made on the last show. It is destroyed at the start of the next ShowPopup and by
	/// ClosePopup, but not by HidePopup.
	/// </summary>
	public GameObject TmpBlock;	
	public float BlockAlpha = 0.8f;
	
	public void ShowPopup(bool AddToPopupList)
	{
		DestroyBlock();
		
		// The first message box is toggled when it is a popup box. An active one is hidden; an
		// inactive one is shown again if it has no caller or was called by this popup.
		if (Mng_MessageBox.instance.listMessageBox.Count > 0)
		{
			MessageBox_Parent tmpMsg = Mng_MessageBox.instance.listMessageBox[0];
			if (tmpMsg.IsPopup == true)
			{
				if (tmpMsg.gameObject.activeInHierarchy == true)
				{
					tmpMsg.gameObject.SetActive(false);
				}
				else
				{
					if (tmpMsg.GO_Calling == null)
					{
						tmpMsg.gameObject.SetActive(true);
					}
					else
					{
						if (tmpMsg.GO_Calling == this.gameObject)
						{
							tmpMsg.gameObject.SetActive(true);
						}
					}
				}
			}
		}
		
		// Types without a case keep an empty title key; BossInfo also switches the sound.
		string tmpStrKey = string.Empty;
		AudioEffectInMain audioType = AudioEffectInMain.Click_BtnOn;
		switch (this.popupType)
		{
		case PopupType.Characters:
			tmpStrKey = "Popup_Characters";
			break;
		case PopupType.Weapons:
			tmpStrKey = "Popup_Weapons";
			break;
		case PopupType.Runes:
			tmpStrKey = "Popup_Runes";
			break;
		case PopupType.RuneInfo:
			tmpStrKey = "Popup_RuneInfo";
			break;
		case PopupType.Armors:
			tmpStrKey = "Popup_Armors";
			break;
		case PopupType.PurchaseBox:
			tmpStrKey = "Popup_PurchaseBox";
			break;
		case PopupType.WeaponUpgrade:
			tmpStrKey = "Popup_WeaponUpgrade";
			break;
		case PopupType.Bullets:
			tmpStrKey = "Popup_Bullets";
			break;
		case PopupType.WeaponUpgradeSpecial:
			tmpStrKey = "Popup_WeaponUpgradeSpecial";
			break;
		case PopupType.ComposeWeaponPart:
			tmpStrKey = "Popup_ComposeWeaponPart";
			break;
		case PopupType.ComposeRune:
			tmpStrKey = "Popup_ComposeRune";
			break;
		case PopupType.ReadyToPlay:
			tmpStrKey = "Popup_ReadyToPlay";
			break;
		case PopupType.Achievement:
			tmpStrKey = "Popup_Achievement";
			break;
		case PopupType.StageMap:
			tmpStrKey = "Popup_StageMap";
			break;
		case PopupType.StageInfo:
			tmpStrKey = "Popup_StageInfo";
			break;
		case PopupType.BossInfo:
			tmpStrKey = "Popup_BossInfo";
			audioType = AudioEffectInMain.BossProfile;
			break;
		case PopupType.RankEpisode:
			tmpStrKey = "Popup_RankEpisode";
			break;
		case PopupType.LeagueLobby:
			tmpStrKey = "Popup_LeagueLobby";
			break;
		case PopupType.LeagueInfo:
			tmpStrKey = "Popup_LeagueInfo";
			break;
		case PopupType.LeagueReady:
			tmpStrKey = "Popup_LeagueReady";
			break;
		case PopupType.LeagueStageMap:
			tmpStrKey = "Popup_LeagueStageMap";
			break;
		case PopupType.LeagueResult:
			tmpStrKey = "Popup_LeagueResult";
			break;
		case PopupType.Setting:
			tmpStrKey = "Popup_Setting";
			break;
		case PopupType.PostBox:
			tmpStrKey = "Popup_PostBox";
			break;
		case PopupType.MyInfo:
			tmpStrKey = "Popup_MyInfo";
			break;
		case PopupType.ConsumableItems:
			tmpStrKey = "Popup_ConsumableItems";
			break;
		case PopupType.Friends:
			tmpStrKey = "Popup_Friends";
			break;
		case PopupType.DailyGift:
			tmpStrKey = "Popup_DailyGift";
			break;
		case PopupType.DailyQuest:
			tmpStrKey = "Popup_DailyQuest";
			break;
		case PopupType.Wallet:
			tmpStrKey = "Popup_Wallet";
			break;
		case PopupType.WalletRecommand:
			tmpStrKey = "Popup_WalletRecommand";
			break;
		case PopupType.WalletGold:
			tmpStrKey = "Popup_WalletGold";
			break;
		case PopupType.WalletCash:
			tmpStrKey = "Popup_WalletCash";
			break;
		case PopupType.WalletCoin:
			tmpStrKey = "Popup_WalletCoin";
			break;
		case PopupType.WalletFreeCash:
			tmpStrKey = "Popup_WalletFreeCash";
			break;
		case PopupType.WalletLeaguePoint:
			tmpStrKey = "Popup_WalletLeaguePoint";
			break;
		case PopupType.Tip:
			tmpStrKey = "Popup_Tip";
			break;
		case PopupType.Language:
			tmpStrKey = "Popup_Language";
			break;
		case PopupType.UserInfo:
			tmpStrKey = "Popup_UserInfo";
			break;
		case PopupType.Flags:
			tmpStrKey = "Popup_Flags";
			break;
		case PopupType.Cheat:
			tmpStrKey = "Cheat";
			break;
		}
		
		Manager_Analytics.CustomEvent("ShowPopup", new TrackData("Type", popupType.ToString()));
		
		if (Mng_MainUI.instance != null)
		{
			Mng_MainUI.instance.SetTitle(tmpStrKey);
			
			// No sound plays while the main UI has not finished its setup.
			if (Mng_MainUI.instance.OnInitMainUI == false)
			{
				audioType = AudioEffectInMain.None;
			}
		}
		if (audioType != AudioEffectInMain.None)
		{
			Mng_Audios.instance.PlayOneShotAudioInMain(audioType, true);
		}
		
		if (AddToPopupList == true)
		{
			if (Mng_PopupInLobby.instance != null)
			{
				Mng_PopupInLobby.instance.AddPopup(this);
			}
		}
		
		// The object is activated before ShowListener, so subclass code such as coroutines runs on
		// an active object.
		gameObject.SetActive(true);

		ShowListener();
		
		if (this.OnBlock == true)
		{
			this.TmpBlock = AManager.instance.CreateBlock(transform, this.BlockAlpha);
		}
		else
		{
			if (this.popupCategory == PopupCategory.General)
			{
				if (GameManager.instance != null)
				{
					this.TmpBlock = AManager.instance.CreateBlock(transform, this.BlockAlpha);
				}
			}
		}
	}
	
	public void HidePopup()
	{
		HideListener();
		
		this.gameObject.SetActive(false);
	}
	
	public void DecreaseDepth()
	{
		// Clamped at 0, so a depth of 0 stays 0.
		this.Depth--;
		if (this.Depth < 0)
		{
			this.Depth = 0;
		}
		
		DecreaseDepthListener();
	}
	
	protected virtual void ShowListener()
	{
	}
	
	protected virtual void HideListener()
	{
	}
	
	protected virtual void DecreaseDepthListener()
	{
	}
	
	private void DestroyBlock()
	{
		if (this.TmpBlock != null)
		{
			GameObject.Destroy(this.TmpBlock);
		}
	}
	
	/// <summary>
	/// Removes this popup's block, then asks the lobby manager to hide the current popup.
	/// </summary>
	private void ClosePopup()
	{
		DestroyBlock();
		
		if (Mng_PopupInLobby.instance != null)
		{
			Mng_PopupInLobby.instance.HidePopup();
		}
	}
}
