/*
 * A popup that plays an animated league result sequence for the LeagueResult passed to Init, or
 * shows a download panel when none is set. On show, Renew hides every stat row and reward icon and
 * starts RenewInCoroutine. That coroutine reveals six rows in turn: a light sprite sweeps across
 * each row and turns labels on as it passes, and the values count up from zero. It then zooms the
 * reward icons in, shows rank and score, and finally enables the buttons. LR and the looping
 * AS_ResultUp sound are shared by the show, hide and animation methods, and input stays locked
 * from the start of the sequence until its last step.
 */
using UnityEngine;
using System.Collections;

public class Popup_LeagueResult : Popup_Parent
{
	public	GameObject				UI_Popup;
	public	GameObject				UI_Btns;
	public	GameObject				UI_Download;

	public	UI_Price				UI_Price_MyScore;

	public	PackedSprite			PS_LineLight_Reward;
	public	PackedSprite[]			PS_LineLight_Record;

	public	PackedSprite[]			PS_Reward;
	public	UnityText[]				UT_Reward;
	public	ParticleSystem[]		PS_ShockWave;

	public	UnityText				UT_Rank;
	public	UI_Price				UI_Price_LeaguePoint;

	public	UnityText				UT_PlayCount_Title;
	public	UnityText				UT_PlayCount;

	public	UnityText				UT_WinCount_Title;
	public	UnityText				UT_WinCount;

	public	UnityText				UT_LoseCount_Title;
	public	UnityText				UT_LoseCount;

	public	UnityText				UT_WinRate_Title;
	public	UnityText				UT_WinRate;

	public	UnityText				UT_LeaguePointGet_Title;
	public	UnityText				UT_LeaguePointGet;

	public	UnityText				UT_LeaguePointLose_Title;
	public	UnityText				UT_LeaguePointLose;

	public	UnityText				UT_FireCount_Title;
	public	UnityText				UT_FireCount;

	public	UnityText				UT_ValidCount_Title;
	public	UnityText				UT_ValidCount;

	public	UnityText				UT_MissCount_Title;
	public	UnityText				UT_MissCount;

	public	UnityText				UT_HeadCount_Title;
	public	UnityText				UT_HeadCount;

	public	UnityText				UT_HitRate_Title;
	public	UnityText				UT_HitRate;

	public	UnityText				UT_HeadRate_Title;
	public	UnityText				UT_HeadRate;

	//		For Tmp
	public	LeagueResult			LR;
	/// <summary>
	/// Looping sound for the row reveals; it is created on demand in RenewInCoroutine and removed
	/// by DestroyAudio.
	/// </summary>
	AudioSource						AS_ResultUp;



	//===============================================================================================
	protected override void ShowListener()
	{
		// ShowListener passes false to SetUITop and HideListener passes true, so the two listeners
		// undo each other.
		Mng_MainUI.instance.SetUITop(false);

		// Removes any sound left from an earlier show before Renew starts a new sequence.
		DestroyAudio();

		Renew();
	}



	//===============================================================================================
	protected override void HideListener()
	{
		Mng_MainUI.instance.SetUITop(true);

		DestroyAudio();

		// With LR cleared, a later show without a fresh Init takes the download branch in Renew.
		LR = null;
	}



	//===============================================================================================
	public void Init(LeagueResult TmpLR)
	{
		// Must be set before ShowListener runs, because Renew chooses between the result panel and
		// the download panel from LR.
		LR = TmpLR;
	}



	//===============================================================================================
	void DestroyAudio()
	{
		// The field still refers to the destroyed component, but Unity's null comparison reports
		// it as null once destruction completes, so RenewInCoroutine can add a new one.
		if (AS_ResultUp != null)
		{
			AS_ResultUp.Stop();
			Destroy(AS_ResultUp);
		}
	}



	//===============================================================================================
	void Renew()
	{
		// Runs before the branch, so the background appears with either the result panel or the
		// download panel.
		Manager_BackGround.instance.ShowBackGroundWithLight(Vector3.zero, 1f, BackGroundLayer.Main);



		// All three panels start hidden. Only one of UI_Popup or UI_Download is turned on below,
		// and UI_Btns stays hidden until the coroutine ends.
		UI_Btns.SetActive(false);
		UI_Popup.SetActive(false);
		UI_Download.SetActive(false);



		if (LR != null)
		{
			UI_Popup.SetActive(true);



			// Every label and value starts inactive because ShowLineLightInCoroutine turns each
			// one on as the light passes it. A row left active here would show before its sweep.
			UT_Rank.gameObject.SetActive(false);
			UI_Price_LeaguePoint.gameObject.SetActive(false);

			UT_PlayCount_Title.gameObject.SetActive(false);
			UT_PlayCount.gameObject.SetActive(false);

			UT_WinCount_Title.gameObject.SetActive(false);
			UT_WinCount.gameObject.SetActive(false);

			UT_LoseCount_Title.gameObject.SetActive(false);
			UT_LoseCount.gameObject.SetActive(false);

			UT_WinRate_Title.gameObject.SetActive(false);
			UT_WinRate.gameObject.SetActive(false);

			UT_LeaguePointGet_Title.gameObject.SetActive(false);
			UT_LeaguePointGet.gameObject.SetActive(false);

			UT_LeaguePointLose_Title.gameObject.SetActive(false);
			UT_LeaguePointLose.gameObject.SetActive(false);

			UT_FireCount_Title.gameObject.SetActive(false);
			UT_FireCount.gameObject.SetActive(false);

			UT_ValidCount_Title.gameObject.SetActive(false);
			UT_ValidCount.gameObject.SetActive(false);

			UT_MissCount_Title.gameObject.SetActive(false);
			UT_MissCount.gameObject.SetActive(false);

			UT_HeadCount_Title.gameObject.SetActive(false);
			UT_HeadCount.gameObject.SetActive(false);

			UT_HitRate_Title.gameObject.SetActive(false);
			UT_HitRate.gameObject.SetActive(false);

			UT_HeadRate_Title.gameObject.SetActive(false);
			UT_HeadRate.gameObject.SetActive(false);



			// The reward light is hidden inside the record array check, so both kinds of light are
			// reset together.
			if (PS_LineLight_Record != null)
			{
				for (int i = 0; i < PS_LineLight_Record.Length; i++)
				{
					PS_LineLight_Record[i].gameObject.SetActive(false);
				}

				PS_LineLight_Reward.gameObject.SetActive(false);
			}



			// Reward icons stay hidden until RenewInCoroutine fades and scales them in.
			if (PS_Reward != null)
			{
				for (int i = 0; i < PS_Reward.Length; i++)
				{
					PS_Reward[i].gameObject.SetActive(false);
				}
			}



			StartCoroutine(RenewInCoroutine());
		}
		else
		{
			// Without a result only the download panel shows, and no animation or input lock takes
			// place.
			UI_Download.SetActive(true);
		}
	}



	//===============================================================================================
	IEnumerator RenewInCoroutine()
	{
		// Matched by UnlockInput and SetStateBlockEscape(false) at the very end, after the buttons
		// appear.
		UIManager.instance.LockInput();

		if (Mng_MessageBox.instance != null)
			Mng_MessageBox.instance.SetStateBlockEscape(true);



		yield return new WaitForSeconds(0.5f);



		// Each sweep lasts 0.25 s and each row waits 0.85 of that (about 0.21 s) before its
		// counters start. The next sweep then starts at once, so sweeps overlap slightly. Counters
		// run for AnimTime, 1 s.
		float AnimTime_ShowLight	= 0.25f;
		float AnimDelay				= 0.2f;
		float AnimTime				= 1f;



		// The sound is created only once per show. Its mute state follows Setting.OnAudioEffect at
		// creation time, and it loops until DestroyAudio runs after the last row.
		if (AS_ResultUp == null)
		{
			AS_ResultUp = gameObject.AddComponent<AudioSource>();
			AS_ResultUp.spatialBlend= 0;
			AS_ResultUp.loop		= true;
			AS_ResultUp.volume		= 1.0f;
			AS_ResultUp.playOnAwake	= true;

			if (Setting.OnAudioEffect == true)
				AS_ResultUp.mute = false;
			else
				AS_ResultUp.mute = true;

			AS_ResultUp.clip		= Manager_Resources.instance.GetAudioClip("Play_ResultUp", "audio_play");
		}



		if (AS_ResultUp != null)
			AS_ResultUp.Play();



		// Each row pairs a left and a right stat under one light. The rows use PS_LineLight_Record
		// indices 0 to 5, so that array needs at least six entries.
		StartCoroutine(ShowLineLightInCoroutine(	PS_LineLight_Record[0],
													AnimTime_ShowLight,
													UT_PlayCount_Title.gameObject,
													UT_PlayCount.gameObject,
													UT_FireCount_Title.gameObject,
													UT_FireCount.gameObject) );



		yield return new WaitForSeconds(AnimTime_ShowLight * 0.85f);



		// Values count up from zero. PrgTotalValue of 0 means no bracketed percentage is added.
		StartCoroutine(IncreaseNumberInCoroutine(	UT_PlayCount,
													0f,
													LR.PlayCount,
													0f,
													AnimTime,
													"N0",
													string.Empty) );

		StartCoroutine(IncreaseNumberInCoroutine(	UT_FireCount,
													0f,
													LR.FireCount,
													0f,
													AnimTime,
													"N0",
													string.Empty) );





		StartCoroutine(ShowLineLightInCoroutine(	PS_LineLight_Record[1],
													AnimTime_ShowLight,
													UT_WinCount_Title.gameObject,
													UT_WinCount.gameObject,
													UT_ValidCount_Title.gameObject,
													UT_ValidCount.gameObject) );



		yield return new WaitForSeconds(AnimTime_ShowLight * 0.85f);



		StartCoroutine(IncreaseNumberInCoroutine(	UT_WinCount,
													0f,
													LR.WinCount,
													0f,
													AnimTime,
													"N0",
													string.Empty) );

		StartCoroutine(IncreaseNumberInCoroutine(	UT_ValidCount,
													0f,
													LR.ValidCount,
													0f,
													AnimTime,
													"N0",
													string.Empty) );





		StartCoroutine(ShowLineLightInCoroutine(	PS_LineLight_Record[2],
													AnimTime_ShowLight,
													UT_LoseCount_Title.gameObject,
													UT_LoseCount.gameObject,
													UT_MissCount_Title.gameObject,
													UT_MissCount.gameObject) );
		 


		yield return new WaitForSeconds(AnimTime_ShowLight * 0.85f);



		// Loss and miss counts are derived. For example, PlayCount 10 and WinCount 6 give 4
		// losses, and FireCount 200 with ValidCount 150 gives 50 misses.
		StartCoroutine(IncreaseNumberInCoroutine(	UT_LoseCount,
													0f,
													LR.PlayCount - LR.WinCount,
													0f,
													AnimTime,
													"N0",
													string.Empty) );

		StartCoroutine(IncreaseNumberInCoroutine(	UT_MissCount,
													0f,
													LR.FireCount - LR.ValidCount,
													0f,
													AnimTime,
													"N0",
													string.Empty) );



		// The win rate is computed before its row. Zero plays leaves 0 instead of dividing by
		// zero, and 6 wins of 10 gives 0.6.
		float TmpRate = 0f;
		if (LR.PlayCount > 0)
			TmpRate = (float)LR.WinCount / (float)LR.PlayCount;



		StartCoroutine(ShowLineLightInCoroutine(	PS_LineLight_Record[3],
													AnimTime_ShowLight,
													UT_WinRate_Title.gameObject,
													UT_WinRate.gameObject,
													UT_HeadCount_Title.gameObject,
													UT_HeadCount.gameObject) );
		 


		yield return new WaitForSeconds(AnimTime_ShowLight * 0.85f);



		// The rate is scaled to a percentage and shown with "N0" plus "%", so 0.6 displays as
		// "60%".
		StartCoroutine(IncreaseNumberInCoroutine(	UT_WinRate,
													0f,
													TmpRate * 100f,
													0f,
													AnimTime,
													"N0",
													"%") );

		StartCoroutine(IncreaseNumberInCoroutine(	UT_HeadCount,
													0f,
													LR.HeadCount,
													0f,
													AnimTime,
													"N0",
													string.Empty) );



		// Hit rate is valid shots over fired shots. For example, 150 of 200 gives 0.75, shown in
		// the next row as "75%".
		TmpRate = 0f;
		if (LR.FireCount > 0)
			TmpRate = (float)LR.ValidCount / (float)LR.FireCount;

		StartCoroutine(ShowLineLightInCoroutine(	PS_LineLight_Record[4],
													AnimTime_ShowLight,
													UT_LeaguePointGet_Title.gameObject,
													UT_LeaguePointGet.gameObject,
													UT_HitRate_Title.gameObject,
													UT_HitRate.gameObject) );
		 


		yield return new WaitForSeconds(AnimTime_ShowLight * 0.85f);



		StartCoroutine(IncreaseNumberInCoroutine(	UT_LeaguePointGet,
													0f,
													LR.LeaguePointGet,
													0f,
													AnimTime,
													"N0",
													string.Empty) );

		StartCoroutine(IncreaseNumberInCoroutine(	UT_HitRate,
													0f,
													TmpRate * 100f,
													0f,
													AnimTime,
													"N0",
													"%") );



		// Head rate is measured against valid shots, not fired ones. For example, 30 of 150 gives
		// "20%".
		TmpRate = 0f;
		if (LR.ValidCount > 0)
			TmpRate = (float)LR.HeadCount / (float)LR.ValidCount;

		StartCoroutine(ShowLineLightInCoroutine(	PS_LineLight_Record[5],
													AnimTime_ShowLight,
													UT_LeaguePointLose_Title.gameObject,
													UT_LeaguePointLose.gameObject,
													UT_HeadRate_Title.gameObject,
													UT_HeadRate.gameObject) );



		yield return new WaitForSeconds(AnimTime_ShowLight * 0.85f);



		StartCoroutine(IncreaseNumberInCoroutine(	UT_LeaguePointLose,
													0f,
													LR.LeaguePointLose,
													0f,
													AnimTime,
													"N0",
													string.Empty) );

		StartCoroutine(IncreaseNumberInCoroutine(	UT_HeadRate,
													0f,
													TmpRate * 100f,
													0f,
													AnimTime,
													"N0",
													"%") );



		// The looping sound stops as soon as the last row's counters start, not when they finish.
		DestroyAudio();



		yield return new WaitForSeconds(AnimDelay * 2f);



		Mng_Audios.instance.PlayOneShotAudioInMain(AudioEffectInMain.GetReward, true);



		// Icons start transparent at 7 times their size, then shrink to size 1 while fading in
		// over 0.15 s.
		float MaxSizeOfIcon = 7;
		for (int i = 0; i < PS_Reward.Length; i++)
		{
			RenderingEffect.instance.SetAlpha(PS_Reward[i], 0);
			PS_Reward[i].transform.localScale = Vector3.one * MaxSizeOfIcon;
			PS_Reward[i].gameObject.SetActive(true);
		}



		for (int i = 0; i < UT_Reward.Length; i++)
		{
			RenderingEffect.instance.SetAlpha(UT_Reward[i], 0);
			// Each reward text shows the cash with a plus sign and "N0" grouping in the current
			// culture's format, such as "+1,500" for 1500.
			UT_Reward[i].Text = Mng_Text.CombineString("+", LR.RewardCash.get().ToString("N0"));
		}



		// AnimTime is reused: from here on, 0.15 s drives the icon zoom, the rank fade and the
		// score count.
		AnimTime = 0.15f;



		float DeltaTime = 0f;
		while (true)
		{
			DeltaTime += Time.deltaTime;

			TmpRate = DeltaTime / AnimTime;



			if (TmpRate > 1f)
				TmpRate = 1f;



			// One eased value drives both the scale, lerped from 7 down to 1, and the alpha, so
			// size and opacity finish together.
			float SizeRate = ThunderMath.GetAnimRate(TmpRate, ThunderEaseType.easeInQuad);

			for (int i = 0; i < PS_Reward.Length; i++)
			{
				PS_Reward[i].transform.localScale = Vector3.one * Mathf.Lerp(MaxSizeOfIcon, 1f, SizeRate);
				RenderingEffect.instance.SetAlpha(PS_Reward[i], SizeRate);
			}

			for (int i = 0; i < UT_Reward.Length; i++)
			{
				RenderingEffect.instance.SetAlpha(UT_Reward[i], SizeRate);
			}



			// The clamp above makes TmpRate reach exactly 1. The shock waves then play once and
			// the loop exits.
			if (TmpRate >= 1f)
			{
				for (int i = 0; i < PS_ShockWave.Length; i++)
					PS_ShockWave[i].Play();

				DeltaTime = 0f;
				break;
			}



			yield return new WaitForFixedUpdate();
		}



		yield return new WaitForSeconds(AnimDelay * 2f);



		// The last sweep covers only the rank and the score.
		StartCoroutine(ShowLineLightInCoroutine(	PS_LineLight_Reward,
													AnimTime_ShowLight,
													UT_Rank.gameObject,
													UI_Price_LeaguePoint.transform.gameObject) );



		yield return new WaitForSeconds(AnimTime_ShowLight * 0.85f);



		// The rank is turned on explicitly because the sweep turns on only objects whose x lies
		// below the light's position.
		UT_Rank.gameObject.SetActive(true);
		UT_Rank.Text = LR.strRank;
		RenderingEffect.instance.FadeIn(UT_Rank, AnimTime, 1f);



		UI_Price_LeaguePoint.gameObject.SetActive(true);

		// The score counts up over the reused 0.15 s AnimTime.
		StartCoroutine(IncreaseNumberInCoroutine(	UI_Price_LeaguePoint,
													0f,
													LR.MyScore,
													0f,
													AnimTime,
													"N0",
													string.Empty) );



		// Together with the next wait this adds 0.0375 s plus 0.4 s, about 0.44 s, before the
		// lobby effect.
		yield return new WaitForSeconds(AnimTime_ShowLight * 0.15f);



		yield return new WaitForSeconds(AnimDelay * 2f);
		Mng_PopupInLobby.instance.Show_EffectFire(true);

		yield return new WaitForSeconds(1f);

		// Buttons appear 1 s after the effect, and only then is input released.
		UI_Btns.SetActive(true);

		UIManager.instance.UnlockInput();

		if (Mng_MessageBox.instance != null)
			Mng_MessageBox.instance.SetStateBlockEscape(false);
	}



	//===============================================================================================
	IEnumerator IncreaseNumberInCoroutine(UnityText UT, float MinValue, float MaxValue, float PrgTotalValue, float AnimTime, string strFormat, string strUnit)
	{
		// The value moves linearly from MinValue to MaxValue over AnimTime. The text is rebuilt
		// each step from the formatted number, an optional unit and an optional share of
		// PrgTotalValue.
		float DeltaTime = 0f;
		while (true)
		{
			DeltaTime += Time.deltaTime;

			float TmpRate = DeltaTime / AnimTime;

			if (TmpRate > 1f)
				TmpRate = 1f;



			// For example, MaxValue 60 with AnimTime 1 s reaches 30 after 0.5 s, which shows as
			// "30%" when strUnit is "%".
			float CurValue = MinValue + (MaxValue - MinValue) * TmpRate;

			UT.Text = CurValue.ToString(strFormat);



			if (string.IsNullOrEmpty(strUnit) == false)
				UT.Text = Mng_Text.CombineString(UT.Text, strUnit);



			// Adds the current value's share of PrgTotalValue. For example, 50 of 200 appends "
			// (25%)".
			if (PrgTotalValue > 0)
			{
				float Rate = CurValue / PrgTotalValue;
				UT.Text = Mng_Text.CombineString(UT.Text, " (", (Rate * 100).ToString("N0"), "%)");
			}



			// The loop breaks only after writing the clamped final value, so the last text shows
			// MaxValue exactly.
			if (TmpRate >= 1f)
				break;



			yield return new WaitForFixedUpdate();
		}
	}



	//===============================================================================================
	IEnumerator IncreaseNumberInCoroutine(UI_Price UT, float MinValue, float MaxValue, float PrgTotalValue, float AnimTime, string strFormat, string strUnit)
	{
		// Same counting logic as the UnityText overload, used here for the league score display.
		float DeltaTime = 0f;
		while (true)
		{
			DeltaTime += Time.deltaTime;

			float TmpRate = DeltaTime / AnimTime;

			if (TmpRate > 1f)
				TmpRate = 1f;



			float CurValue = MinValue + (MaxValue - MinValue) * TmpRate;

			UT.Text = CurValue.ToString(strFormat);



			if (string.IsNullOrEmpty(strUnit) == false)
				UT.Text = Mng_Text.CombineString(UT.Text, strUnit);



			if (PrgTotalValue > 0)
			{
				float Rate = CurValue / PrgTotalValue;
				UT.Text = Mng_Text.CombineString(UT.Text, " (", (Rate * 100).ToString("N0"), "%)");
			}



			if (TmpRate >= 1f)
				break;



			yield return new WaitForFixedUpdate();
		}
	}



	//===============================================================================================
	IEnumerator ShowLineLightInCoroutine(PackedSprite TmpPSLineLight, float TmpAnimTime, params GameObject[] GOs)
	{
		// Moves the light from x = -300 to x = 300 over TmpAnimTime. It keeps the first object's y
		// and sits 5 units lower in z. Each passed object is turned on, the light fades out, and
		// the sprite is hidden at the end.
		float DeltaTime = 0f;
		float AnimTime	= TmpAnimTime;
		
		// GOs[0] sets the light's height and depth, so at least one object must be passed.
		Vector3 StartingPos	= GOs[0].transform.position + new Vector3(0, 0, -5);
		StartingPos.x = -300;

		Vector3 EndPos	= GOs[0].transform.position + new Vector3(0, 0, -5);
		EndPos.x =  300;

		Color TmpColor = new Color(1, 1, 1, 1);



		TmpPSLineLight.gameObject.SetActive(true);
		while (true)
		{
			DeltaTime += Time.deltaTime;

			float TmpRate = DeltaTime / AnimTime;



			if (TmpRate > 1f)
				TmpRate = 1f;



			float AnimRate = ThunderMath.GetAnimRate(TmpRate, ThunderEaseType.easeInQuad);



			// Position moves linearly with TmpRate, while the fade uses the eased AnimRate.
			Vector3 TmpPos = Vector3.Lerp(StartingPos, EndPos, TmpRate);
			TmpPSLineLight.transform.position = TmpPos;



			if (GOs != null)
			{
				for (int i = 0; i < GOs.Length; i++)
				{
					// An object turns on once the light's x moves past its own. For example, an
					// object at x = 0 appears halfway through, and one at x of 300 or more is
					// never turned on by the sweep.
					if (GOs[i].transform.position.x < TmpPos.x)
					{
						GOs[i].gameObject.SetActive(true);
					}
				}
			}



			// Alpha falls from 1 to 0 as the eased rate rises, so the light fades while it moves.
			TmpColor.a			= Mathf.Lerp(1, 0, AnimRate);
			TmpPSLineLight.Color= TmpColor;



			if (TmpRate >= 1f)
				break;



			yield return new WaitForFixedUpdate();
		}
		// The light is hidden after the sweep, so a later sweep can reuse the same sprite.
		TmpPSLineLight.gameObject.SetActive(false);
	}



	//===============================================================================================
}
