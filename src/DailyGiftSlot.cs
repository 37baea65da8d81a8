/*
 * Displays one day of the daily gift calendar. Renew writes the day number, picks the icon frame
 * by gift type, formats the amount and shows or hides the stamp. Stamp animates the stamp, then
 * tells the lobby daily-gift popup to grant the reward.
 */
using UnityEngine;
using System.Collections;

public class DailyGiftSlot : MonoBehaviour {
	public UnityText UT_Date;
	// 物品图片
	public PackedSprite	PS_Image;
	// 数量
	public UnityText UT_Value;
	// 获得该物品时的标记
	public GameObject	PS_Stamp;

	// 重新设置显示
	public void Renew(DailyGiftInfo giftInfo, bool ShowStamp)
	{
		// Date is zero-based, so Date 0 displays as day 1.
		UT_Date.Text = (giftInfo.Date + 1).ToString ();

		int AniIDOfGiftType = 0;
		// The listed gift types map to frames 0–7 in order; any other type falls back to the gold
		// frame 0.
		switch (giftInfo.giftType) {
		case GiftType.Gold:
			AniIDOfGiftType = 0;
			break;
		case GiftType.Cash:
			AniIDOfGiftType = 1;
			break;
		case GiftType.Coin:
			AniIDOfGiftType = 2;
			break;
		case GiftType.Item0:
			AniIDOfGiftType = 3;
			break;
		case GiftType.Item1:
			AniIDOfGiftType = 4;
			break;
		case GiftType.Item2:
			AniIDOfGiftType = 5;
			break;
		case GiftType.Box0:
			AniIDOfGiftType = 6;
			break;
		case GiftType.Box1:
			AniIDOfGiftType = 7;
			break;
		default:
			AniIDOfGiftType = 0;
			break;
		}

		if (0 <= AniIDOfGiftType && AniIDOfGiftType < PS_Image.animations.Length) {
			PS_Image.gameObject.SetActive (true);
			PS_Image.PlayAnim (AniIDOfGiftType);
		} else {
			// 找不到对应图片时隐藏
			PS_Image.gameObject.SetActive (false);
		}

		if (string.IsNullOrEmpty (giftInfo.Amount.ToString ())) {
			UT_Value.gameObject.SetActive (false);
		} else {
			UT_Value.gameObject.SetActive (true);
			string TmpValue = giftInfo.Amount.ToString ();
			// Gold shows as a bare number; every other type gets an "x" prefix, so an amount of 5
			// reads "x5".
			if (giftInfo.giftType != GiftType.Gold) {
				TmpValue = Mng_Text.CombineString ("x", TmpValue);
			}
			UT_Value.Text = TmpValue;
		}

		// 显示标记
		if (ShowStamp == true) {
			PS_Stamp.SetActive (true);
		} else {
			PS_Stamp.SetActive (false);
		}
	}

	// 获得每日奖励:播放盖章动画
	public void Stamp()
	{
		StartCoroutine (StampInCoroutine ());
	}

	IEnumerator StampInCoroutine()
	{
		PS_Stamp.SetActive (true);

		// The stamp starts at triple size and bounces down to normal in 0.3 s.
		PS_Stamp.transform.localScale = Vector3.one * 3f;
		iTween.ScaleTo (PS_Stamp.gameObject, iTween.Hash ("scale", Vector3.one, "easeType", iTween.EaseType.easeOutBounce, "time", 0.3f));
		Mng_Audios.instance.PlayOneShotAudioInMain(AudioEffectInMain.Stamp, true);
		// The 0.75 s wait outlasts the bounce before the scale is forced to 1 and the reward is
		// claimed.
		yield return new WaitForSeconds (0.75f);
		PS_Stamp.transform.localScale = Vector3.one;

		// 领取物品
		Mng_PopupInLobby.instance.popupDailyGift.GetReward ();
	}
}
