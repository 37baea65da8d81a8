/*
 * Level-up popup. Start hides the reward and the button, fills in the level and cash reward, then
 * runs AnimInCoroutine. The coroutine locks input and escape, plays four 0.2-second alpha fades
 * with short pauses, reveals the reward and then the button, and only then unlocks. When the popup
 * hides, HideListener may offer a level-up video ad.
 */
using UnityEngine;
using System.Collections;

public class MessageBox_LevelUp : MessageBox_Parent
{
	public PackedSprite[] PS_BG;
	public PackedSprite PS_BlingBig;
	public PackedSprite[] PS_BlingTopBottom;
	public UnityText UT_LevelUp;
	public UnityText UT_Level;
	public UnityText UT_Cash;
	public UnityText UT_Coin;
	public GameObject UI_Reward;
	public GameObject UI_Btn;

	void Start()
	{
		InitPopupParent();
		AManager.instance.CreateBlock(transform, 0.9f);

		UI_Reward.SetActive(false);
		UI_Btn.SetActive(false);

		int CurLevelIndex = GameData.user.Level.get();
		int CashReward = CVReward.RewardCashByLevelUp(CurLevelIndex);
		UT_LevelUp.Text = "LEVEL UP!";
		// The stored level is shown plus one, so a stored 4 reads LV.5, while the reward is looked
		// up with the stored value.
		UT_Level.Text = Mng_Text.CombineString(new string[]{"LV.", (CurLevelIndex+1).ToString()});
		UT_Cash.Text = Mng_Text.CombineString(new string[]{"x", CashReward.ToString()});
		UT_Coin.Text = "MAX";

		StartCoroutine(AnimInCoroutine());
	}

	private IEnumerator AnimInCoroutine()
	{
		// Input and escape stay blocked until the last lines of this coroutine, so the popup
		// cannot be closed mid-animation.
		UIManager.instance.LockInput();
		if(Mng_MessageBox.instance != null)	Mng_MessageBox.instance.SetStateBlockEscape(true);

		Mng_Audios.instance.PlayOneShotAudioInMain(AudioEffectInMain.LevelUp, true);

		// The texts and the big bling start transparent, and the top and bottom blings also start
		// at zero below.
		SetAlpha(UT_LevelUp, 0.0f);
		SetAlpha(UT_Level, 0.0f);
		SetAlpha(PS_BlingBig, 0.0f);

		PS_BlingBig.gameObject.SetActive(true);
		for(int i=0; i<PS_BlingTopBottom.Length; ++i)
		{
			SetAlpha(PS_BlingTopBottom[i], 0.0f);
		}

		{
			float TmpRate = 0.0f;
			float DeltaTime = 0.0f;
			float AnimTimeOfAppear = 0.2f;
			// Anim - In - Fade In
			while (true)
			{
				DeltaTime += Time.deltaTime;
				// The rate is elapsed time over 0.2 s, clamped to 1, so after 0.05 s the alpha is
				// 0.25. The loop breaks only after applying exactly 1, so the fade always ends
				// fully opaque.
				TmpRate = DeltaTime / AnimTimeOfAppear;
				if(TmpRate > 1.0f)	TmpRate = 1.0f;

				SetAlpha(UT_LevelUp, TmpRate);
				SetAlpha(UT_Level, TmpRate);
				SetAlpha(PS_BlingBig, TmpRate);

				if(TmpRate >= 1.0f)
				{
					DeltaTime = 0.0f;
					break;
				}
				yield return new WaitForFixedUpdate();
			}
		}

		yield return new WaitForSeconds(0.1f);

		{
			float TmpRate = 0.0f;
			float DeltaTime = 0.0f;
			float AnimTimeOfAppear = 0.2f;
			// Anim - In - Fade Out
			while (true)
			{
				DeltaTime += Time.deltaTime;
				TmpRate = DeltaTime / AnimTimeOfAppear;
				if(TmpRate > 1.0f)	TmpRate = 1.0f;

				// Fades the big bling back from 1 to 0 over 0.2 s.
				SetAlpha(PS_BlingBig, 1.0f - TmpRate);

				if(TmpRate >= 1.0f)
				{
					DeltaTime = 0.0f;
					break;
				}
				yield return new WaitForFixedUpdate();
			}
		}
		
		{
			float TmpRate = 0.0f;
			float DeltaTime = 0.0f;
			float AnimTimeOfAppear = 0.2f;
			// Anim - In - Fade In
			while (true)
			{
				DeltaTime += Time.deltaTime;
				TmpRate = DeltaTime / AnimTimeOfAppear;
				if(TmpRate > 1.0f)	TmpRate = 1.0f;
				
				// The top and bottom blings fade in together.
				for(int i=0; i<PS_BlingTopBottom.Length; ++i)
				{
					SetAlpha(PS_BlingTopBottom[i], TmpRate);
				}
				
				if(TmpRate >= 1.0f)
				{
					DeltaTime = 0.0f;
					break;
				}
				yield return new WaitForFixedUpdate();
			}
		}
		
		yield return new WaitForSeconds(0.2f);
		
		{
			float TmpRate = 0.0f;
			float DeltaTime = 0.0f;
			float AnimTimeOfAppear = 0.2f;
			// Anim - In - Fade Out
			while (true)
			{
				DeltaTime += Time.deltaTime;
				TmpRate = DeltaTime / AnimTimeOfAppear;
				if(TmpRate > 1.0f)	TmpRate = 1.0f;
				
				for(int i=0; i<PS_BlingTopBottom.Length; ++i)
				{
					SetAlpha(PS_BlingTopBottom[i], 1.0f - TmpRate);
				}
				
				if(TmpRate >= 1.0f)
				{
					DeltaTime = 0.0f;
					break;
				}
				yield return new WaitForFixedUpdate();
			}
		}

		// Adding the fades and waits, 0.8 s of fades plus 1.3 s of waits gives about 2.1 s before
		// the button appears.
		yield return new WaitForSeconds(0.5f);

		UI_Reward.SetActive(true);

		yield return new WaitForSeconds(0.5f);

		UI_Btn.SetActive(true);
		UIManager.instance.UnlockInput();
		if(Mng_MessageBox.instance != null)	Mng_MessageBox.instance.SetStateBlockEscape(false);
	}

	/// <summary>
	/// Each overload copies the color, changes only alpha and assigns it back, because Color is a
	/// struct and the property returns a copy.
	/// </summary>
	private void SetAlpha(PackedSprite PS, float Alpha)
	{
		Color TmpColor = PS.Color;
		TmpColor.a = Alpha;
		PS.Color = TmpColor;
	}

	private void SetAlpha(UIButton Btn, float Alpha)
	{
		Color TmpColor = Btn.Color;
		TmpColor.a = Alpha;
		Btn.Color = TmpColor;
	}

	private void SetAlpha(UnityText UT, float Alpha)
	{
		Color TmpColor = UT.Color;
		TmpColor.a = Alpha;
		UT.Color = TmpColor;
	}

	protected override void HideListener()
	{
		// 구매 횟수가 하나라도 있으면 보여주지 않는다.
		if(GameData.iapdata.GetTotalCount() > 0)	return;

		// The ad appears only above level 2, only when GameManager exists, and only when billing
		// allows a level-up video and has one available.
		if(GameData.user.Level.get() > 2 && GameManager.instance != null &&
		   Manager_Billing.Instance.CanWatchVideoAD(ADRewardType.LevelUp) &&
		   Manager_Billing.Instance.IsThereAvailableVideo(ADRewardType.LevelUp, false))
		{
			Manager_Billing.Instance.ShowVideo(ADRewardType.LevelUp);
		}
	}
}
