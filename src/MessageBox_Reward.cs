/*
 * Shows a reward popup with an icon chosen by gift type, the amount as +N, and a message pointing
 * either to the post box or to an immediate reward. For immediate rewards while timeScale is 1, a
 * coroutine shrinks and fades in the icon, locking input and escape until the shock wave starts.
 * On hide, it refreshes lobby popups and asks Mng_MessageBox to drop this reward and check its
 * remaining reward list.
 */
using UnityEngine;
using System.Collections;

public class MessageBox_Reward : MessageBox_Parent {
	public UnityText UT_Title;	
	public UnityText UT_Message;

    public PackedSprite PS_Icon;
    public ParticleSystem PS_ShockWave;
    public UnityText UT_Value;
	public GameObject UI_GoToMailBox;

	public UIButton Btn_Yes;
	
	public void Init(MessageboxReward messageboxReward){
		InitPopupParent ();

        AManager.instance.CreateBlock(this.transform, 0.9f);

        // Maps the gift type to an animation index of PS_Icon. Unmatched types keep -1, and like
        // an index beyond the available animations, this hides the icon.
        int TmpIconIndex = -1;
        switch (messageboxReward.giftType)
        {
            case GiftType.Gold:
                TmpIconIndex = 0;
                break;
            case GiftType.Cash:
                TmpIconIndex = 1;
                break;
            case GiftType.Coin:
                TmpIconIndex = 2;
                break;
            case GiftType.CoinLeague:
                TmpIconIndex = 8;
                break;
            case GiftType.LeaguePoint:
                TmpIconIndex = 9;
                break;
            case GiftType.Item0:
                TmpIconIndex = 3;
                break;
            case GiftType.Item1:
                TmpIconIndex = 4;
                break;
            case GiftType.Item2:
                TmpIconIndex = 5;
                break;
            case GiftType.Box0:
                TmpIconIndex = 6;
                break;
            case GiftType.Box1:
                TmpIconIndex = 7;
                break;
            case GiftType.Exp:
                TmpIconIndex = 10;
                break;
            case GiftType.ExpRankClass:
                TmpIconIndex = 11;
                break;
			case GiftType.FreeCharacter:
				TmpIconIndex = 12;
				break;
		}
        if (TmpIconIndex >= 0 && TmpIconIndex < this.PS_Icon.animations.Length)
        {
            this.PS_Icon.gameObject.SetActive(true);
            this.PS_Icon.PlayAnim(TmpIconIndex);
        }
        else
        {
            this.PS_Icon.gameObject.SetActive(false);
        }

        // A value of 2500 reads +2,500, grouped by the current culture.
        this.UT_Value.Text = Mng_Text.CombineString("+", messageboxReward.Value.ToString("N0"));

		bool ShowEffect = false;
		if (messageboxReward.GoToPostBox) {
			this.UT_Message.Text = Localization.instance.Get("GoToPostBox");
		} else {
			this.UT_Message.Text = Localization.instance.Get("GetReward");

			// The effect plays only when timeScale is exactly 1, so it is skipped while, for
			// example, the quit box has paused time at 0.
			if(Time.timeScale == 1.0f){
				ShowEffect = true;
			}
		}

		Mng_Audios.instance.PlayOneShotAudioInMain (AudioEffectInMain.GetReward);

		if (ShowEffect) {
			StartCoroutine (ShowGiftInCoroutine ());
		}
	}

	IEnumerator ShowGiftInCoroutine()
	{		
		UIManager.instance.LockInput ();

		if (Mng_MessageBox.instance != null) {
			// 팝업 메세지 박스 닫히는거 방지
			Mng_MessageBox.instance.SetStateBlockEscape(true);
		}

        // The icon starts invisible at 7x scale. Over 0.15 s it eases down to 1x while its alpha
        // rises by the same eased rate; at 0.075 s, TmpRate is 0.5.
        float MaxSizeOfIcon = 7.0f;
        RenderingEffect.instance.SetAlpha(this.PS_Icon, 0.0f);
        this.PS_Icon.transform.localScale = Vector3.one * MaxSizeOfIcon;
        this.PS_Icon.gameObject.SetActive(true);

		float AnimTime = 0.15f;
		float DeltaTime = 0;
		while(true)
		{
			DeltaTime += Time.deltaTime;
			float TmpRate = DeltaTime / AnimTime;
			
			// Clamping makes the final frame land exactly at scale 1 and full alpha even when a
			// frame overshoots AnimTime.
			if(TmpRate > 1.0f){
				TmpRate = 1.0f;
			}
			float SizeRate = ThunderMath.GetAnimRate(TmpRate, ThunderEaseType.easeInQuad);
            this.PS_Icon.transform.localScale = Vector3.one * Mathf.Lerp(MaxSizeOfIcon, 1.0f, SizeRate);
            RenderingEffect.instance.SetAlpha(this.PS_Icon, SizeRate);
			
			if(TmpRate >= 1.0f){
                this.PS_ShockWave.Play();
                DeltaTime = 0;
				break;
			}
			yield return new WaitForFixedUpdate();
		}

		// Releases the input and escape locks taken at the start, once the shock wave has started.
		UIManager.instance.UnlockInput ();

		Mng_MessageBox.instance.SetStateBlockEscape(false);
    }

	protected override void HideListener(){
		// The consumable items popup is renewed only at step 5 of the purchase tutorial.
		if (Manager_Tutorial_Main.instance != null && Manager_Tutorial_Main.instance.CheckTutorial (TutorialType.PurchaseItems, 5) && Mng_PopupInLobby.instance != null) {
			Mng_PopupInLobby.instance.popupConsumableItems.RenewAll ();
		}

		if (Mng_MessageBox.instance != null) {
			Mng_MessageBox.instance.RemoveMessageboxReward ();
			Mng_MessageBox.instance.CheckListMessageboxReward ();
		}

		if(Mng_PopupInLobby.instance!= null){
			if(Mng_PopupInLobby.instance.popupAchievement.gameObject.activeInHierarchy){
				Mng_PopupInLobby.instance.popupAchievement.CompleteGetReward ();
			}
		}
	}
}
