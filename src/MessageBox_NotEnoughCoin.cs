/*
 * Shown when the player lacks a currency, chosen by CoinType 0, 1 or 2. Init sets the icons, the
 * title and the video reward text. Purchase opens the matching wallet popup in the lobby, or,
 * outside it, returns to the main menu with a reserved UI index. The ad button shows the matching
 * rewarded video, and BlockBtn ignores further clicks once leaving or a video has started.
 */
using UnityEngine;

public class MessageBox_NotEnoughCoin : MessageBox_Parent
{
	public UnityText UT_Title;
	public UnityText UT_VideoValue;
	public PackedSprite[] PS_Icon;
	public SInt CoinType;

	private bool BlockBtn = false;

	public void Init(int TmpCoinType)
	{
		InitPopupParent();
		AManager.instance.CreateBlock(transform, 0.9f);

		CoinType.set(TmpCoinType);

		// The coin type doubles as the animation index for every icon.
		int IconStateIndex = TmpCoinType;
		for(int i=0; i<PS_Icon.Length; ++i)
		{
			PS_Icon[i].PlayAnim(IconStateIndex);
		}

		string TmpTitle = string.Empty;
		int ValueOfVideo = 0;

		// Types 0 and 1 show +1, and type 2 shows CVAD's league point video reward. Any other
		// value leaves an empty title key and shows +0.
		switch(TmpCoinType)
		{
		// 일반 코인
		case 0:
			TmpTitle = "Title_NotEnoughCoin";
			ValueOfVideo = 1;
			break;
		// 리그 코인
		case 1:
			TmpTitle = "Title_NotEnoughCoinLeague";
			ValueOfVideo = 1;
			break;
		// 월드 랭킹 포인트
		case 2:
			TmpTitle = "Title_NotEnoughLeaguePoint";
			ValueOfVideo = CVAD.VideoReward_LeaguePoint();
			break;
		}

		UT_Title.Text = Localization.instance.Get(TmpTitle);
		UT_VideoValue.Text = Mng_Text.CombineString(new string[]{"+",ValueOfVideo.ToString()});
	}

	private void Click_BtnClose()
	{
		HideWithAudio();
	}

	private void Click_BtnPurchase()
	{
		if(BlockBtn)	return;

		if(Mng_PopupInLobby.instance != null)
		{
			// 코인과 리그코인 둘다 코인 구매 창을 보여준다.
			switch(CoinType.get())
			{
			case 0:
			case 1:
				Mng_PopupInLobby.instance.Show_PopupWalletCoin();
				break;
			case 2:
				Mng_PopupInLobby.instance.Show_PopupWalletLeaguePoint();
				break;
			}
			Hide();
		}
		else
		{
			// The flag is set before leaving so repeated taps do nothing.
			BlockBtn = true;
			Mng_Scenes.instance.ReserveUIIndex.set(100);
			GameManager.instance.GoToMainMenu();
		}
	}
	
	private void Click_BtnAD()
	{
		if(BlockBtn)	return;

		ADRewardType ADType = ADRewardType.Coin;

		switch(CoinType.get())
		{
		case 0:	// 코인
			ADType = ADRewardType.Coin;
			break;
		case 1:	// 리그 코인
			ADType = ADRewardType.CoinLeague;
			break;
		case 2:	// 월드랭킹 포인트
			ADType = ADRewardType.LeaguePoint;
			break;
		}

		// If no video can be shown, nothing happens and the popup stays open.
		if(Manager_Billing.Instance.CanWatchVideoAD(ADType))
		{
			if(Manager_Billing.Instance.IsThereAvailableVideo(ADType, true))
			{
				BlockBtn = true;
				Manager_Billing.Instance.ShowVideo(ADType);
				Hide();
			}
		}
	}
}
