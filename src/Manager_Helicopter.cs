/*
 * Runs a scripted helicopter attack on the player. When Mng_Timer allows it, Init builds a
 * three-point spline around the player's first position (behind, off to a random side, then in
 * front), prepares a looping 2D sound and stores an estimated flight time in
 * Mng_Timer.HelicopterTime; otherwise Init hides the helicopter. ShowHelicopter starts the flight,
 * and FixedUpdate then steps through State: 0 flies and turns toward the player, 1 waits for
 * time-out and takes the camera, 2 fires and kills the players, 3 fades the sound, and 4 idles.
 * Init must run before ShowHelicopter, which uses the iterator and audio source that Init sets up.
 */
using UnityEngine;
using System.Collections;

public class Manager_Helicopter : MonoBehaviour
{
    private static Manager_Helicopter s_Instance = null;

    // Get Instance
    public static Manager_Helicopter instance
    {
        get
        {
            if (s_Instance == null)
            {
                s_Instance = FindObjectOfType(typeof(Manager_Helicopter)) as Manager_Helicopter;
            }
            return s_Instance;
        }
    }

    const float StopRate = 1f;
    /// <summary>
    /// Fraction of the path after which the helicopter stops facing along the path and turns toward
    /// the player.
    /// </summary>
    const float TurnRate = 0.85f;
    /// <summary>
    /// During the turn, speed eases from MovingSpeedMax down to MovingSpeedMin.
    /// </summary>
    const float MovingSpeedMax = 25;
    const float MovingSpeedMin = 5;

    /// <summary>
    /// Volleys fire 0.1 s apart, with ten in total.
    /// </summary>
    const float FireDelay = 0.1f;
    const int MaxFirecount = 10;

	public BezierSplineComponent Path;
    private BaseSpline.SplineIterator Path_Iterator;

    public GameObject GO_HelicopterParent;
    public Transform Tf_HelicopterBody;
    public Transform Tf_PropellerTop;
    public Transform Tf_PropellerBack;
    public Transform[] Tf_FirePos;

    /// <summary>
    /// Flight phase, 0 to 4, advanced only inside FixedUpdate.
    /// </summary>
    public int State;
    public bool OnMove;
    public bool OnLookPlayer;
    public bool OnUpDown;
    /// <summary>
    /// Makes sure the players are killed only once per attack.
    /// </summary>
    bool OnKillPlayer;
    public bool OnStop;

	Quaternion LastRot;

    float MovingSpeed;
    /// <summary>
    /// Target bank angle in degrees; Init sets it to 60 and negates it when the middle point lies
    /// on the left.
    /// </summary>
    float MaxRotX;

    /// <summary>
    /// Time accumulator for the vertical bob; starting it at 0 or 2 picks whether the bob first
    /// moves up or down.
    /// </summary>
    float DeltaUpDown;
    float LastPosY;

    int FireCount;
    float DeltaFire;

    float DeltaAudio;

    const float BGMvolume = 0.4f;

    bool OnFadeOutBGM = false;
    public AudioSource AS_BG;

    /// <summary>
    /// MovingSpeed, MaxRotX, LastRot and LastPosY are left alone here; Init and FixedUpdate set
    /// them.
    /// </summary>
    private void ResetData()
    {
        State = 0;
        OnMove = false;
        OnLookPlayer = false;
        OnUpDown = false;
        OnKillPlayer = false;
        OnStop = false;
        DeltaUpDown = 0;
        FireCount = 0;
        DeltaFire = 0;
        OnFadeOutBGM = false;
    }

	public void Init()
	{
        if (Mng_Timer.ReadyToAppearHelicopter)
        {
            // Audio
            if (AS_BG == null)
            {
                // The source is created once and reused by later Init calls; its mute state
                // follows Setting.OnAudioEffect only at creation time.
                AS_BG = gameObject.AddComponent<AudioSource>();
                AS_BG.clip = Manager_Resources.instance.GetAudioClip("Play_Helicopter_Loop", "audio_play");
                AS_BG.spatialBlend = 0f;
                AS_BG.loop = true;
                AS_BG.volume = 0f;
                AS_BG.playOnAwake = false;

                if (Setting.OnAudioEffect)
                    AS_BG.mute = false;
                else
                    AS_BG.mute = true;
            }

            Path.gameObject.SetActive(true);
            MovingSpeed = MovingSpeedMax;
            MaxRotX = UnityEngine.Random.Range(60, 60);

            Path_Iterator = Path.Spline.GetIterator();
            Path_Iterator.SetTransform(Path.transform);

            float MinHeight = Mng_Map.instance.mapSection.MinHeightHelicopter;

            // Start height lies 0–10 above MinHeight, the middle lies 30–70% of the way from
            // MinHeight to it, and the end sits at MinHeight. For example, MinHeight 20 with
            // offset 6 and lerp 0.5 gives 26, 23 and 20.
            float MaxHeight = MinHeight + UnityEngine.Random.Range(0f, 10f);
            float MaxHeight_Next = Mathf.Lerp(MinHeight, MaxHeight, UnityEngine.Random.Range(0.3f, 0.7f));

            float MovingDistance = 50;

            // Points are placed in the player's local space, each 40–50 units out: behind (-z),
            // beside (±x), then ahead (+z). The y values are then overwritten.
            Path.Spline.m_points[0].m_point = Mng_Map.instance.mapSection.Tf_PlayerPos[0].TransformPoint(0, 0, -MovingDistance * UnityEngine.Random.Range(0.8f, 1f));
            Path.Spline.m_points[0].m_point.y = MaxHeight;

            if (UnityEngine.Random.Range(0f, 1f) <= 0.5f)
            {
                Path.Spline.m_points[1].m_point = Mng_Map.instance.mapSection.Tf_PlayerPos[0].TransformPoint(MovingDistance * UnityEngine.Random.Range(0.8f, 1f), 0, 0);
            }
            else
            {
                Path.Spline.m_points[1].m_point = Mng_Map.instance.mapSection.Tf_PlayerPos[0].TransformPoint(-MovingDistance * UnityEngine.Random.Range(0.8f, 1f), 0, 0);

                // Mirrors the bank so the helicopter leans the other way on a leftward route.
                MaxRotX *= -1;
            }
            Path.Spline.m_points[1].m_point.y = MaxHeight_Next;

            Path.Spline.m_points[2].m_point = Mng_Map.instance.mapSection.Tf_PlayerPos[0].TransformPoint(0, 0, MovingDistance * UnityEngine.Random.Range(0.8f, 1f));
            Path.Spline.m_points[2].m_point.y = MinHeight;

            // The spline is rebuilt after its points change, so the iterator and Length reflect
            // the new route.
            Path.Spline.Build();

            Path_Iterator.SetOffset(0);
            // The iterator is reset to the start and advanced one step, so ShowHelicopter places
            // the body slightly along the path.
            Path_Iterator.Iterate(MovingSpeed * Mng_Timer.DeltaTime);

            float Time1 = Path.Spline.Length / MovingSpeedMax;
            // For a 150-unit path, Time1 = 6 and Time2 = 150 × 0.15 / 20 / 2 = 0.5625, so
            // HelicopterTime = 6.5625 × 1.1 ≈ 7.22.
            float Time2 = (Path.Spline.Length * (1 - TurnRate)) / 20 / 2;

            float TotalTime = Time1 + Time2;

            Mng_Timer.HelicopterTime = TotalTime * 1.1f;
        }
        else
        {
            HideHelicopter();
        }
	}
    

    public void HideHelicopter()
	{
        ResetData();
        Path.gameObject.SetActive(false);
		
		// While hidden, the helicopter is parked at the pooling position.
		GO_HelicopterParent.transform.position = CVPlay.GetPositionOfPoolingObjects();
		GO_HelicopterParent.SetActive(false);

		if (AS_BG != null)
			AS_BG.Stop();

		// Disabling the component stops FixedUpdate.
		enabled = false;
	}

    public void Stop(bool OnFadeOut)
	{
        // Runs once per attack; ResetData clears OnStop.
        if (OnStop)
            return;

        OnStop = true;

        if (AS_BG != null && AS_BG.isPlaying)
        {
            if (!OnFadeOut)
            {
                AS_BG.Stop();
            }
            else
            {
                StartCoroutine(FadeOutBGMInCoroutine());
            }
        }
    }

    IEnumerator FadeOutBGMInCoroutine()
    {
        float AnimTime = 1.5f;
        // Speed is subtracted once per physics step rather than per second. At volume 0.4, Speed ≈
        // 0.267, so the sound stops on the second step.
        float Speed = AS_BG.volume / AnimTime;

        while (true)
        {
            AS_BG.volume -= Speed;
            if (AS_BG.volume <= 0)
            {
                AS_BG.Stop();
                break;
            }


            yield return new WaitForFixedUpdate();
        }
    }

    public void ShowHelicopter()
	{
        // Ignores repeated calls while a flight is running.
        if (OnMove)
            return;

        enabled = true;

        ResetData();

        OnMove = true;

        Path.gameObject.SetActive(true);
        GO_HelicopterParent.transform.position = Path_Iterator.GetPosition();
		GO_HelicopterParent.SetActive(true);

        // Starts silent; FixedUpdate raises the volume as the path progresses.
        AS_BG.volume = 0;
        AS_BG.Play();
    }

    void FixedUpdate()
    {
        if (OnMove)
        {
            // While OnStopAll is set, the state machine pauses, but the bob and propellers below
            // keep running.
            if (!GameManager.OnStopAll)
            {
                if (State == 0)
                {
                    float Percent = Path_Iterator.GetOffsetPercent();

                    if (Percent < 1)
                    {
                        Vector3 NewPt = Path_Iterator.GetPosition();

                        if (!OnLookPlayer)
                        {
                            // Before TurnRate, the body faces along the path and banks in
                            // proportion. For example, Percent 0.425 gives half of MaxRotX (30°).
                            if (Percent < TurnRate)
                            {
                                GO_HelicopterParent.transform.LookAt(NewPt);

								Vector3 Rot = Tf_HelicopterBody.localEulerAngles;
								Rot.z = Mathf.Lerp(0, MaxRotX, Percent * 1 / TurnRate);
								Tf_HelicopterBody.localEulerAngles = Rot;
							}
                            else
                            {
                                OnLookPlayer = true;
                                // Saves the rotation so the turn toward the player blends from it.
                                LastRot = GO_HelicopterParent.transform.rotation;
                            }
                        }

                        // The iterator advances after NewPt is read, so the body trails the
                        // iterator by one step.
                        Path_Iterator.Iterate(MovingSpeed * Mng_Timer.DeltaTime);
                        GO_HelicopterParent.transform.position = NewPt;
                    }
                    else
                    {
                        // Clamped at the path end so the turn can still finish and the volume
                        // stays at its maximum.
                        Percent = 1;
                    }

                    // Audio
                    AS_BG.volume = Percent * BGMvolume;

                    if (OnLookPlayer)
                    {
                        // Remaps Percent from TurnRate..1 to 0..1; Percent 0.925 gives 0.5. Values
                        // of 0.99 or more snap to 1 so the turn completes.
                        float TempPercent = ((Percent - TurnRate) / (1 - TurnRate));
                        if (TempPercent >= 0.99f)
                            TempPercent = 1;

                        Vector3 PlayerPos = Mng_Map.instance.mapSection.Tf_PlayerPos[0].position;
                        // Aim direction runs from the final path point to the player; a zero
                        // vector is skipped because LookRotation needs a non-zero direction.
                        PlayerPos -= Path.Spline.m_points[2].m_point;

                        if(PlayerPos != Vector3.zero)
                        {
                            Quaternion qr1 = Quaternion.LookRotation(PlayerPos);
                            GO_HelicopterParent.transform.rotation = Quaternion.Lerp(LastRot, qr1, TempPercent);
                        }

                        
                        Vector3 Rot = Tf_HelicopterBody.localEulerAngles;
                        Rot.z = Mathf.Lerp(0, MaxRotX, 1f - TempPercent);
                        Tf_HelicopterBody.localEulerAngles = Rot;

                        // Speed falls from 25 to 5 over the turn, reaching 15 at the halfway
                        // point.
                        MovingSpeed = Mathf.Lerp(MovingSpeedMin, MovingSpeedMax, 1f - TempPercent);

                        // The bob starts once, halfway through the turn, from the current height.
                        if (!OnUpDown && TempPercent >= 0.5f)
                        {
                            OnUpDown = true;

                            if(UnityEngine.Random.Range(0f, 1f) <= 0.5f)
                            {
                                DeltaUpDown = 0;
                            }
                            else
                            {
                                DeltaUpDown = 2;
                            }

                            LastPosY = GO_HelicopterParent.transform.position.y;
                        }

                        // Turn done: switch to waiting and reset the fire counters.
                        if (TempPercent >= 1)
                        {
                            OnLookPlayer = false;
                            State = 1;

                            FireCount = 0;
                            DeltaFire = 0;
                        }
                    }
                }
                else if (State == 1)
                {
                    // This check can span several frames: it first disables the controller unless
                    // something is blocking it, then zooms out if zoomed, and switches to firing
                    // only once no zoom animation is running.
                    if (Mng_Timer.IsTimeOver())
                    {
                        if (Mng_Controller.instance.OnBlockController.get() <= 0)
                            Mng_Controller.instance.SetActive(false);

                        if (Mng_Controller.instance.OnZoom)
                        {
                            Mng_Controller.instance.StartZoomOut(false);
                            Mng_Controller.instance.OnZoom = false;
                        }
                        else if (!Mng_Controller.instance.OnAnimZoom)
                        {
                            State = 2;
                            Mng_Controller.instance.OnAttackedByHelicopter = true;
                            Mng_Controller.instance.CloseUpCamera(gameObject, GO_HelicopterParent.transform.position, CloseUpType.Helicopter);
                        }
                    }
                }
                else if (State == 2)
                {
                    if (!GameManager.OnStopAll)
                    {
                        if (FireCount < MaxFirecount)
                        {
                            // Each volley fires one bullet from every fire point at a random spot
                            // near the player, within ±2 units on x and z and 0–2.1 units on y.
                            DeltaFire += Mng_Timer.DeltaTime;
                            if (DeltaFire >= FireDelay)
                            {
                                DeltaFire = 0;
                                ++FireCount;

                                for (int i = 0; i < Tf_FirePos.Length; ++i)
                                {
                                    Vector3 AimPos = Mng_Map.instance.mapSection.Tf_PlayerPos[0].TransformPoint(UnityEngine.Random.Range(-2f, 2f), UnityEngine.Random.Range(0f, 2.1f), UnityEngine.Random.Range(-2f, 2f));

                                    Mng_Effect.instance.CreateHelicopterBullet(Tf_FirePos[i].position, AimPos);
                                    Mng_Effect.instance.CreateMuzzleEffect(MuzzleType.Helicopter, Tf_FirePos[i].position, Tf_FirePos[i].rotation);

                                    Mng_Audios.instance.PlayOneShotAudioInPlay("Play_Enemy_Helicopter", 0.35f);
                                }

                                // After the fifth volley, unless the game has already ended, every
                                // existing player dies and the game is finished through the timer
                                // agent.
                                if (!OnKillPlayer && FireCount >= 5 && GameManager.gameState != GameState.End)
                                {
                                    OnKillPlayer = true;

                                    for (int i = 0; i < Mng_Players.instance.playerDatas.Length; ++i)
                                    {
                                        if (Mng_Players.instance.players[i] != null)
                                        {
                                            Mng_Players.instance.players[i].Die();
                                        }
                                    }

                                    if (GameManager.instance != null)
                                        GameManager.instance.FinishGame(AgentFinishGame.Timer, false, 1);
                                }
                            }
                        }
                        else
                        {
                            // After MaxFirecount volleys, the sound begins to fade out.
                            State = 3;
                            DeltaAudio = 0;
                        }
                    }
                }
                else if (State == 3)
                {
                    DeltaAudio += Time.deltaTime;

                    // Fades from 0.4 to 0 over 2 s; after 1 s the volume is 0.2.
                    float Percent = DeltaAudio / 2f;
                    
                    AS_BG.volume = (1f - Percent) * BGMvolume;
                    if (Percent >= 1f)
                    {
                        AS_BG.Stop();
                        // No branch handles State 4, so only the bob and the propellers keep
                        // running.
                        State = 4;
                    }

                }
            }

            if (OnUpDown)
            {
                DeltaUpDown += Mng_Timer.DeltaTime;

                // sin(t·π/2) has a 4 s period and an amplitude of 1 unit around LastPosY. Starting
                // at t = 2 begins with a downward move.
                float amt = Mathf.Sin(DeltaUpDown * 0.5f * Mathf.PI);

                Vector3 Pos = GO_HelicopterParent.transform.position;
                Pos.y = LastPosY + amt;

                GO_HelicopterParent.transform.position = Pos;
            }

			if (!OnStop)
			{
				// Propellers turn 1080° per second, which is three revolutions, until Stop is
				// called.
				Tf_PropellerTop.Rotate(Vector3.forward * Mng_Timer.DeltaTime * 360 * 3, Space.Self);
				Tf_PropellerBack.Rotate(Vector3.right * Mng_Timer.DeltaTime * 360 * 3, Space.Self);
			}
        }
    }
}
