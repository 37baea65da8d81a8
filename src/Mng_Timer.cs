/*
 * Runs the stage countdown from static state: SetPlayTime sets the length and decides from play
 * type and goal whether the countdown shows and a helicopter may appear, SetGameStartTime starts
 * progress, and FixedUpdate advances time, ends the slow-item effect, triggers the helicopter or
 * time-out outcome, and pulses the label red in the last ten seconds. Reset clears the statics on
 * Awake, and SetTimeScale pushes a new scale to every AI.
 */
using UnityEngine;

public class Mng_Timer : MonoBehaviour 
{
	private static Mng_Timer s_Instance = null;
	public static Mng_Timer instance
	{
		get
		{
			if(s_Instance == null)
			{
				s_Instance = FindObjectOfType(typeof(Mng_Timer)) as Mng_Timer;
			}

			return s_Instance;
		}
	}

	public GameObject UI_Timer;

	public PackedSprite PS_Timer;
	public UnityText UT_Time;

	public static bool OnTimer;
	public static bool ReadyToAppearHelicopter;
	public static float HelicopterTime;
	public static float TotalPlayTime;
	public static float PlayTime;
	public static float GameStartTime;
	public static float ProgressTime;

	public static float TimeScale;
	public static float DeltaTime;

	public static bool OnUseSlowItem;
	public static float DeltaTimeSlowItem;

	public int RedAlertState;
	public float DeltaTimeRedAlert;

	void Awake()
	{
		RedAlertState = 0;
		DeltaTimeRedAlert = 0f;

		Reset();
	}

	public static void Reset()
	{
		OnTimer = false;
		ReadyToAppearHelicopter = false;
		HelicopterTime = 0f;
		TotalPlayTime = 0;

		PlayTime = 0f;
		// -1 marks the game as not started; ProgressTime does not advance until SetGameStartTime
		// copies a non-negative PlayTime here.
		GameStartTime = -1f;
		ProgressTime = 0f;

		TimeScale = 1f;
		DeltaTime = 0f;

		OnUseSlowItem = false;
		DeltaTimeSlowItem = 0f;
	}

	public static void SetPlayTime(float TmpTime)
	{
		TotalPlayTime = TmpTime;
		PlayTime = 0f;

		// Stays on for play types not matched below; Mission and RankEpisode turn it off again for
		// Researcher, Bomber, SaveTeamLeader and SaveObject goals, and League turns it off.
		OnTimer = true;

		if(Mng_Scenes.instance.playData.playType == PlayType.Mission ||
			Mng_Scenes.instance.playData.playType == PlayType.RankEpisode ||
			(Mng_Scenes.instance.playData.playType == PlayType.Training && Mng_Scenes.instance.playData.trainingType == TrainingType.Mission))
		{
			switch(Mng_Scenes.instance.playData.playType)
			{
				case PlayType.Mission:
				case PlayType.RankEpisode:
					OnTimer = true;
					ReadyToAppearHelicopter = true;

					switch(Mng_Scenes.instance.playData.playGoalType)
					{
						case PlayGoalType.Researcher:
						case PlayGoalType.Bomber:
						case PlayGoalType.SaveTeamLeader:
						case PlayGoalType.SaveObject:
							OnTimer = false;
							ReadyToAppearHelicopter = false;
							break;
						case PlayGoalType.BombObject:
							OnTimer = true;
							ReadyToAppearHelicopter = false;
							break;
					}
					break;
				case PlayType.Training:
					OnTimer = true;
					ReadyToAppearHelicopter = false;
					break;
			}
		}
		else if(Mng_Scenes.instance.playData.playType == PlayType.Training && Mng_Scenes.instance.playData.trainingType == TrainingType.TrainingCenter)
		{
			OnTimer = true;
		}
		else if(Mng_Scenes.instance.playData.playType == PlayType.League)
		{
			OnTimer = false;
		}
		
		if(OnTimer)
		{
			instance.ShowTimer(TmpTime);
		}
		else
		{
			instance.HideTimer();
		}
	}

	public void ShowTimer(float TotalPlayTime)
	{
		RefreshUI(TotalPlayTime);

		UI_Timer.SetActive(true);
	}

	public void HideTimer()
	{
		UI_Timer.SetActive(false);
	}

	public static void SetGameStartTime()
	{
		GameStartTime = PlayTime;
	}

	public static void SetTimeScale(float TmpTimeScale)
	{
		if(TimeScale == TmpTimeScale)	return;
		
		TimeScale = TmpTimeScale;

		AIBase[] TmpObjs = GameObject.FindObjectsOfType(typeof(AIBase)) as AIBase[];
		
		if(TmpObjs != null)
		{
			for(int i = 0; i < TmpObjs.Length; i++)
			{
				TmpObjs[i].SetTimeScale(TmpTimeScale);
			}
		}
		
		// Any scale other than 1 starts the 7-second slow-item countdown unless one is already
		// running; setting 1 again does not cancel it.
		if(TmpTimeScale != 1f)
		{
			if(!OnUseSlowItem)
			{
				OnUseSlowItem = true;
				DeltaTimeSlowItem = 0f;
			}
		}
	}

	void FixedUpdate()
	{
		// PlayTime advances before the state checks, so it keeps running while paused, ended or
		// stopped; only ProgressTime and the UI freeze.
		DeltaTime = Time.deltaTime * TimeScale;
		PlayTime += DeltaTime;

		if(GameManager.gameState == GameState.End || GameManager.gameState == GameState.Pause)	return;
		if(GameManager.OnRunAway)	return;
		if(GameManager.OnStopAll)	return;

		if(OnUseSlowItem)
		{
			// Counted with Time.deltaTime, not scaled by TimeScale, so slowing the game does not
			// stretch the 7-second slow effect.
			DeltaTimeSlowItem += Time.deltaTime;

			if(DeltaTimeSlowItem >= 7f)
			{
				DeltaTimeSlowItem = 0f;
				OnUseSlowItem = false;

				//타임스케일 초기화(-> 할데미즈 캐랙터 속도 변화)
				SetTimeScale(1f);

				Mng_Audios.instance.PlayOneShotAudioInPlay("Play_Player_Slow_End", true);

				Vector3 TmpPos = new Vector3(0f, 0f, 100f);
				Mng_Pooling.instance.GetGameObject(PoolingListType.EffectsMiddle, "Effect_SlowOff", TmpPos, Quaternion.identity, false, false, true);
			}
		}

		if(GameStartTime >= 0f)
		{
			ProgressTime += DeltaTime;
			// Clamped so the remaining time never goes negative: with 60 total and 60.02 progress,
			// remaining reads 0.
			if(ProgressTime >= TotalPlayTime)	ProgressTime = TotalPlayTime;
			
			float TmpRemainTime = TotalPlayTime - ProgressTime;

			if(OnTimer)
			{
				if(ReadyToAppearHelicopter)
				{
					// In helicopter mode, reaching HelicopterTime calls the helicopter instead of
					// ending the game; the OnMove check avoids calling it while it is already
					// moving.
					if(TmpRemainTime <= HelicopterTime && !Manager_Helicopter.instance.OnMove)
					{
						Manager_Helicopter.instance.ShowHelicopter();
					}
				}
				else
				{
					if(TmpRemainTime <= 0f)
					{
						if(Mng_Scenes.instance.playData.playGoalType == PlayGoalType.BombObject)
						{
							Mng_Effect.instance.CreateLotsBomb(AgentFinishGame.BombObject);
						}
						else
						{
							if(GameManager.instance != null)
								GameManager.instance.FinishGame(AgentFinishGame.Timer, false, 1f);
						}
					}
				}

				//red alert
				if(RedAlertState == 0)
				{
					if(TmpRemainTime <= 10f)
					{
						RedAlertState = 1;
						DeltaTimeRedAlert = 0f;
					}
				}
				else if(RedAlertState == 1)
				{
					DeltaTimeRedAlert += Time.deltaTime;
					
					// One pulse per second: sin(Fraction·π) rises from 0 to 1 at half a second and
					// falls back to 0, blending white to red and back while keeping each element's
					// alpha; e.g. 0.25 s gives sin(π/4) ≈ 0.71 red.
					float Fraction = DeltaTimeRedAlert / 1f;
					
					if(Fraction > 1f)	Fraction = 1f;
					
					float TmpSin = Mathf.Sin(Fraction * Mathf.PI);
					
					Color TmpColor = Color.Lerp(Color.white, Color.red, TmpSin);
					TmpColor.a = UT_Time.Color.a;
					UT_Time.Color = TmpColor;
					
					TmpColor.a = PS_Timer.Color.a;
					PS_Timer.Color = TmpColor;
					
					if(Fraction >= 1f)	DeltaTimeRedAlert = 0f;
					
					// State 2 ends the pulsing, leaving the last colour in place.
					if(TmpSin >= 1f && TmpRemainTime <= 1f)	RedAlertState = 2;
				}

				RefreshUI(TmpRemainTime);
			}
		}
	}

	public void RefreshUI(float TmpRemainTime)
	{
		UT_Time.Text = TmpRemainTime.ToString("N2");
	}

	public static bool IsTimeOver()
	{
		bool IsOver = false;

		// Reports time over only while the countdown is enabled; a disabled timer never expires
		// here.
		if(OnTimer && TotalPlayTime - ProgressTime <= 0f)
		{
			IsOver = true;
		}

		return IsOver;
	}
}
