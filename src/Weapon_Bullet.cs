/*
 * Plays a close-up shot that follows a bullet in flight from the player to a hit point, then
 * applies the hit and hands over to the end of the game. Init pauses the rest of play, attaches a
 * pooled bullet model, works out the flight geometry and a random camera path, and parks the main
 * camera beside the bullet. Update then advances through State: 0 flies the bullet while the
 * camera swings around it in two eased phases, 1 plays a short camera recoil after impact, and 2
 * waits before asking GameManager to finish the game. A separate follow step can run alongside
 * these states, keeping the camera on the ragdoll part that was hit.
 */
using UnityEngine;
using UnityStandardAssets.ImageEffects;


/// <summary>
/// Init must run before Update, because Update reads Tf_CameraMain, Direction and TotalDistance,
/// which only Init assigns; OffListener puts the object back to the reset defaults.
/// </summary>
public class Weapon_Bullet : PoolingObject {
    
    /// <summary>
    /// Lower and upper limits for DistanceTurningPoint; Init picks a value between them based on
    /// how long the shot is.
    /// </summary>
    private const float MinDistanceTurningPoint = 0.25f;    //터닝포인트 발생 최소거리 0.25f. 
    /// <summary>
    /// Also used as the shot length where the turning point starts to grow above the minimum, and
    /// as the second shake option on impact.
    /// </summary>
    private const float MaxDistanceTurningPoint = 20.0f;    //터닝포인트 발생 최대 거리 20m.

    /// <summary>
    /// Update also uses this as a multiplier, so the opening swing finishes within the first third
    /// of the distance to the turning point.
    /// </summary>
    private const float MaxBlurValue = 3.0f;    //DOF 블러사이즈 최대값.

    private const float DefaultTRTime = 0.5f;       //디폴트 트레일시간 설정값.. ** 변경금지.
    private const float DefaultTRDistance = 0.10f;  //디폴트 트레일 렌더러 거리 설정값. 0.1f ** 변경금지.

    public Transform Tf_BulletParent;
    public Transform Tf_BulletWheel;
    public TrailRenderer TR;

    PartOfBody enemyPart;       //탄이 맞을 적의 파트..
    string partName;
    private Vector3 StartingPos;
    private Vector3 Direction;
    private float TotalDistance;
    private int PlayerIndex;
    private AIBase TargetEnemy;
    private float Damage;
    private Vector3 HitPos;
    private Vector3 EnemyPos;
    public Transform Tf_EnemyPart;
    private Vector3 Velocity;

    private Vector3 BackwardPos;                //타겟을 바라본후 백워드 되는 위치.
    private Vector3 CameraPosOriginInPingpong;
    private Vector3 CameraPosBackwardInPingpong;

    // 0=Init, normal
    // 1=backward set
    // 2=Wait for game over
    // 3=End, game over
    public int State;

    public Transform Tf_CameraMain;

    public float DeltaTime_Effect;
    public float DeltaTime_EndGame;             // 게임오버될때 시간체크..
    public float DeltaTime_GoBackward;          // 타겟바라보고 백워드하는 시간. + 트레일 사라지는 시간..

    public bool OnWatchTarget;                  // 백워드 끝나고, 우르를 바라봄..
    private float DeltaTimeWatchTarget;         // 우르를 바라보는 시간체크..
    private float TmpDistance;                   // 머리쪽에 탄이 맞았을때, 임시로 거리계산..
    public Camera CameraBlurFocus;
    public BlurOptimized DOF;
    public MotionBlur MB;

    /// <summary>
    /// Travelled distance that splits the flight into the opening swing (start to middle offset)
    /// and the closing swing (middle to end offset).
    /// </summary>
    private float DistanceTurningPoint;
    private float TargetYPos;                       // 총알이, 타겟이 있으면, 타겟의 YPos값.. 없으면 맞았을 때 양쪽 카메라..
    public AudioSource AS_BG;                       // 날아가는 사운드..

    //Options
    private float DefaultCameraNear;
    private int PlayerBulletType;

    //front
    public float SpeedStart;
    public float SpeedMiddle;
    public float SpeedEnd;

    /// <summary>
    /// Working copy of SpeedMiddle; it grows by SpeedAccelerate per second once the bullet passes
    /// DistanceStart, and each Init sets it back to SpeedMiddle.
    /// </summary>
    private float AcceleratedSpeedMiddle;
    public float SpeedAccelerate;

    public float DistanceStart;
    public float DistanceEnd;

    /// <summary>
    /// Roll angles in degrees around the bullet's forward axis for the camera's start, middle and
    /// end offsets; Init overwrites all three at random.
    /// </summary>
    public float RotStart;
    public float RotMiddle;
    public float RotEnd;

    /// <summary>
    /// Radius of the camera's circular offset around the flight line at each stage; Init overwrites
    /// these values.
    /// </summary>
    public float RotDistanceStart;
    public float RotDistanceMiddle;
    public float RotDistanceEnd;

    /// <summary>
    /// Camera offset along the bullet's local Z at each stage; negative values keep the camera
    /// behind the bullet.
    /// </summary>
    public float CameraDistanceStart;
    public float CameraDistanceMiddle;
    public float CameraDistanceEnd;

    public float MaxRotSpeedOfBullet;

    /// <summary>
    /// Sets up one shot. targetEnemy is dereferenced straight away, so it must not be null.
    /// </summary>
    public void Init(int playerIndex, int TmpPlayerBulletType, AIBase targetEnemy, float damage, Vector3 hitpos, Vector3 velocity, bool SlowMode, PartOfBody TmpEnemyPart, string TmpPartName) {

        //초기화 .
        if (Manager_Helicopter.instance != null) {
            if (Manager_Helicopter.instance.OnMove) {
                Manager_Helicopter.instance.Stop(false);
            }
        }

        GameManager.instance.OffAllPlayUIs();

        GameManager.instance.OnSpawnCloseUpBullet = true;

        //플레이어 총알..
        PlayerBulletType = TmpPlayerBulletType;
        // GetPlayerBullet fills TmpString by reference; the value is not read here.
        string TmpString = string.Empty;
        PoolingObject ReturnObj = Manager_Resources.instance.GetPlayerBullet(PlayerBulletType, this.transform.position, this.transform.rotation, ref TmpString);
        if (ReturnObj != null) {
            // The model sits at the wheel's origin with no rotation, so it spins along with
            // Tf_BulletWheel in Update.
            ReturnObj.transform.parent = Tf_BulletWheel;
            ReturnObj.transform.localPosition = Vector3.zero;
            ReturnObj.transform.localEulerAngles = Vector3.zero;
        }

        // Kept so that Update can move the near clip plane from this value down to 0.01 over the
        // flight.
        DefaultCameraNear = Mng_Controller.instance.CameraMain.nearClipPlane;

        Mng_Audios.instance.AS_BGM.volume *= 0.5f;

        // The source is created, configured and played only when AS_BG is unassigned; if one
        // already exists, this whole block is skipped.
        if (AS_BG == null) {
            AS_BG = gameObject.AddComponent<AudioSource>();
            AS_BG.clip = Manager_Resources.instance.GetAudioClip("Play_BulletFlying", "audio_play");
            AS_BG.spatialBlend = 0.0f;
            AS_BG.loop = false;
            AS_BG.volume = 0.75f;
            AS_BG.playOnAwake = true;

            // Playback starts half a second into the clip.
            AS_BG.time = 0.5f;

            //Game설정..
            if (Setting.OnAudioEffect == true) { AS_BG.mute = false; } else { AS_BG.mute = true; }
            AS_BG.Play();
        }

        Mng_Controller.instance.shakeCamera.StopShakeByDamage();

        // Reset runs before the inputs are stored; it returns the bullet to its parent's origin,
        // so StartingPos below is read from that position.
        Reset();

        PlayerIndex = playerIndex;
        TargetEnemy = targetEnemy;
        Damage = damage;
        HitPos = hitpos;
        Velocity = velocity;
        EnemyPos = TargetEnemy.transform.position;
        StartingPos = Tf_BulletParent.position;

        Direction = (HitPos - StartingPos).normalized;
        TotalDistance = Vector3.Distance(StartingPos, HitPos);

        // Example: a 110 m shot gives DistanceRatio (110 - 20) / 180 = 0.5 and a turning point of
        // 10.125. A shot of 20 m or less gives a ratio of 0 or below, which Mathf.Lerp clamps to
        // 0.25, and a shot over 200 m clamps to 20.
        float MaxTotalDistance = 200.0f;
        float MinTotalDistance = MaxDistanceTurningPoint;
        float DistanceRatio = (TotalDistance - MinTotalDistance) / (MaxTotalDistance - MinTotalDistance);

        DistanceTurningPoint = Mathf.Lerp(MinDistanceTurningPoint, MaxDistanceTurningPoint, DistanceRatio);

        // The camera copies this rotation below and keeps it for the whole flight, because Update
        // only changes the camera's position.
        Tf_BulletParent.LookAt(HitPos);

        enemyPart = TmpEnemyPart;
        partName = TmpPartName;

        // Blur starts at full strength, and Update fades it out during the opening swing.
        DOF = Mng_Controller.instance.CameraMain.gameObject.GetComponent<BlurOptimized>();
        if (DOF != null) {
            DOF.blurSize = 3.0f;
            DOF.enabled = true;
        }

        // Picks one of four equally likely paths: start at 10° and end near 270° or -270°, or
        // start at 170° and end near -90° or 470°.
        if (Random.Range(0.0f, 1.0f) <= 0.5f) {
            RotStart = 10.0f;
            if (Random.Range(0.0f, 1.0f) <= 0.5f) {
                RotEnd = 270.0f;
            } else {
                RotEnd = -270.0f;
            }
        } else {
            RotStart = 170.0f;
            if (Random.Range(0.0f, 1.0f) <= 0.5f) {
                RotEnd = -90.0f;
            } else {
                RotEnd = 470.0f;
            }
        }

        RotEnd *= Random.Range(0.8f, 1.1f);
        // Example: RotStart 10, RotEnd 270 and DistanceRatio 0.5 give t = 0.7, so RotMiddle = 10 +
        // 0.7 × 260 = 192°. A ratio of 0.8 or more clamps RotMiddle to RotEnd.
        RotMiddle = Mathf.Lerp(RotStart, RotEnd, (DistanceRatio + 0.2f));

        // The camera starts 0.15 to 0.2 off the flight line, closes in to 0.025 at the turning
        // point, and ends at DefaultTRDistance.
        RotDistanceStart = Random.Range(0.15f, 0.2f);
        RotDistanceMiddle = Random.Range(0.025f, 0.025f);
        RotDistanceEnd = Random.Range(DefaultTRDistance, DefaultTRDistance);

        // The camera begins 0.4 behind the bullet, is 0.075 behind at the turning point, and ends
        // 2 behind.
        CameraDistanceStart = -0.4f;
        CameraDistanceMiddle = -0.075f;
        CameraDistanceEnd = -Random.Range(2.0f, 2.0f);

        AcceleratedSpeedMiddle = SpeedMiddle;

        if (Mng_Controller.instance != null) {
            Mng_Controller.instance.SetPlayUI(false);
            Mng_Controller.instance.SetCameraFieldOfView(60.0f);

            if (Mng_Controller.instance.Tf_CameraMainParent != null) {
                Tf_CameraMain = Mng_Controller.instance.Tf_CameraMainParent;

                // The offset is built in the bullet's local space and then converted to world
                // space.
                Tf_CameraMain.position = Tf_BulletParent.TransformPoint(GetPosArroundCamera(RotStart, RotDistanceStart, CameraDistanceStart));
                Tf_CameraMain.rotation = Tf_BulletParent.rotation;
            }

            if (CameraBlurFocus != null) {
                CameraBlurFocus.transform.parent = Tf_CameraMain;
                CameraBlurFocus.transform.localPosition = Vector3.zero;
                CameraBlurFocus.transform.localRotation = Quaternion.identity;
                CameraBlurFocus.fieldOfView = Mng_Controller.instance.CameraMain.fieldOfView;
                CameraBlurFocus.gameObject.SetActive(true);

                Supporter.CopyLayer(gameObject, Mng_Players.instance.players[0].gameObject);
                Supporter.CopyLayer(gameObject, Tf_BulletParent.gameObject);
            }
        }
        Supporter.CopyLayer(30, TR.gameObject);

        // This is only the starting trail time; Update recomputes it every flight frame from the
        // current speed.
        TR.time = 0.5f;
        Time.timeScale = 1.0f;

        OnWatchTarget = false;
        DeltaTimeWatchTarget = 0.0f;
    }

    /// <summary>
    /// Turns a roll angle in degrees and a radius into a point on a circle in the bullet's local XY
    /// plane, then shifts it along local Z by CameraDistance. Example: Rot 90, RotDistance 0.2,
    /// CameraDistance -0.4 gives about (0, 0.2, -0.4).
    /// </summary>
    private Vector3 GetPosArroundCamera(float Rot, float RotDistance, float CameraDistance) {
        Vector3 TmpTargetPos = Vector3.zero;
        TmpTargetPos.x = Mathf.Cos(Rot / 180.0f * Mathf.PI) * RotDistance;
        TmpTargetPos.y = Mathf.Sin(Rot / 180.0f * Mathf.PI) * RotDistance;
        TmpTargetPos.z = CameraDistance;
        return TmpTargetPos;
    }

    /// <summary>
    /// Restores the pre-shot defaults: state 0, timers cleared, the bullet model shown at its
    /// parent's origin, and the wheel given a random roll.
    /// </summary>
    private void Reset() {
        State = 0;

        Tf_CameraMain = null;

        DeltaTime_Effect = 0.0f;
        DeltaTime_EndGame = 0.0f;
        DeltaTime_GoBackward = 0.0f;
        TmpDistance = 0.0f;

        if (Tf_BulletParent != null) {
            Tf_BulletParent.localPosition = Vector3.zero;
            Tf_BulletParent.gameObject.SetActive(true);
        }

        if (Tf_BulletWheel != null) {
            Tf_BulletWheel.localEulerAngles = new Vector3(0.0f, 0.0f, Random.Range(0.0f, 360.0f));
        }

        Tf_EnemyPart = null;
    }

    public override void OffListener() {
        Reset();
    }

    // Update is called once per frame
    void Update() {

        // Flight: each frame moves the bullet toward HitPos, then places the camera relative to
        // the bullet's new position.
        if (State == 0) {
            float RotateProgress = 0.0f;
            float DeltaDistance = 0.0f;
            Vector3 targetPos = Vector3.zero;

            float MovedDistance = Vector3.Distance(Tf_BulletParent.position, StartingPos);
            float RestDistance = Vector3.Distance(Tf_BulletParent.position, HitPos);


            // Inside DistanceStart the speed is the fixed SpeedStart. After that, this frame uses
            // the current AcceleratedSpeedMiddle, which then grows for the next frame.
            if (MovedDistance <= DistanceStart) { // 가속.
                DeltaDistance = SpeedStart;
            } else {
                DeltaDistance = AcceleratedSpeedMiddle;
                AcceleratedSpeedMiddle += Time.deltaTime * SpeedAccelerate;
            }
            // Near the end, the allowed step is raised to SpeedEnd × deltaTime, so the last step
            // can reach or pass HitPos and the arrival check below succeeds.
            if (RestDistance <= SpeedEnd * Time.deltaTime) { // 감속.
                RestDistance = SpeedEnd * Time.deltaTime;
            }

            float MovingDistance = DeltaDistance * Time.deltaTime;
            float MovingDistanceFinal = Mathf.Min(RestDistance, MovingDistance);

            Tf_BulletParent.Translate(Direction * MovingDistanceFinal, Space.World);

            MovedDistance = Vector3.Distance(Tf_BulletParent.position, StartingPos);

            // Example: halfway through the flight, the near plane sits midway between
            // DefaultCameraNear and 0.01.
            Mng_Controller.instance.CameraMain.nearClipPlane = Mathf.Lerp(DefaultCameraNear, 0.01f, MovedDistance / TotalDistance);

            if (MovedDistance < DistanceTurningPoint) {
                // StepTime reaches 1 at a third of DistanceTurningPoint, and the sine eases the
                // camera out from the start offset toward the middle offset.
                float StepTime = (MovedDistance / DistanceTurningPoint) * MaxBlurValue;
                if (StepTime > 1.0f) StepTime = 1.0f;

                RotateProgress = Mathf.Sin(StepTime * 0.5f * Mathf.PI);

                targetPos = Vector3.Lerp(GetPosArroundCamera(RotStart, RotDistanceStart, CameraDistanceStart), GetPosArroundCamera(RotMiddle, RotDistanceMiddle, CameraDistanceMiddle), RotateProgress);
                if (DOF != null && DOF.enabled == true) {
                    // Blur fades five times faster than the swing and switches off once
                    // RotateProgress reaches 0.2. Example: with a turning point of 10 and 0.1
                    // travelled, StepTime is 0.03, RotateProgress about 0.047, StepTime_2 about
                    // 0.24, and blur about 2.29.
                    float StepTime_2 = RotateProgress * 5.0f;
                    DOF.blurSize = Mathf.Lerp(MaxBlurValue, 0.0f, StepTime_2);
                    if (StepTime_2 >= 1.0f) DOF.enabled = false;
                }

            } else {
                // StepTime runs from 0 to 1 over the remaining distance, and the cosine falls from
                // 1 to 0, so the camera starts at the middle offset and eases into the end offset.
                float StepTime = (MovedDistance - DistanceTurningPoint) / (TotalDistance - DistanceTurningPoint);
                if (StepTime > 1.0f) StepTime = 1.0f;

                RotateProgress = Mathf.Cos(StepTime * 0.5f * Mathf.PI);

                targetPos = Vector3.Lerp(GetPosArroundCamera(RotEnd, RotDistanceEnd, CameraDistanceEnd), GetPosArroundCamera(RotMiddle, RotDistanceMiddle, CameraDistanceMiddle), RotateProgress);
            }

            Tf_CameraMain.position = Tf_BulletParent.TransformPoint(targetPos);

            // Spin speed in degrees per second: 550 at SpeedMiddle, 1000 at twice SpeedMiddle or
            // faster, and between 100 and 550 at lower speeds.
            float WheelSpeed = Mathf.Lerp(100.0f, 1000.0f, DeltaDistance / SpeedMiddle * 0.5f);
            Vector3 TmpAngle = Tf_BulletWheel.localEulerAngles;
            TmpAngle.z += Time.deltaTime * WheelSpeed;

            Tf_BulletWheel.localEulerAngles = TmpAngle;

            // A faster bullet gets a shorter trail; at twice SpeedMiddle the time is 0.25, and it
            // never drops below 0.05.
            float TmpTime = DefaultTRTime / (DeltaDistance / SpeedMiddle);
            if (TmpTime <= 0.05f) TmpTime = 0.05f;
            TR.time = TmpTime;
            // Arrival: moves to State 1, applies the hit, hides the bullet and prepares the
            // recoil.
            if (MovedDistance >= TotalDistance) {

                State = 1;

                TR.enabled = false;
                if (CameraBlurFocus != null) {
                    CameraBlurFocus.transform.parent = this.transform;
                    CameraBlurFocus.gameObject.SetActive(true);
                }


                Supporter.CopyLayer(Manager_Layer.instance.layer_BodyPart, Mng_Players.instance.players[0].gameObject);

                if (DOF != null) {
                    Destroy(DOF);
                }

                // Defaults to the camera's height; a damaging hit on a target replaces it with the
                // enemy's height, which the follow step compares against.
                TargetYPos = Tf_CameraMain.position.y;

                if (Damage > 0) {
                    if (TargetEnemy != null) {
                        TargetYPos = TargetEnemy.transform.position.y;

                        // AIIndex is read before OnDamage and then used to find the ragdoll with
                        // the same index, and in it the first part whose enemyPart matches; both
                        // loops stop at the first match.
                        int TmpAIIndex = TargetEnemy.AIIndex;
                        TargetEnemy.OnDamage(PlayerIndex, Damage, HitPos, Velocity, enemyPart, partName, BulletType.AIToAI, PlayerBulletType, AIAttackType.Sniper);

                        RagDoll[] ragdolls = Object.FindObjectsOfType(typeof(RagDoll)) as RagDoll[];
                        if (ragdolls != null) {
                            for (int i = 0; i < ragdolls.Length; i++) {
                                if (ragdolls[i].AIIndex.Value == TmpAIIndex) {
                                    for (int j = 0; j < ragdolls[i].parts.Length; j++) {
                                        if (ragdolls[i].parts[j].enemyPart == enemyPart) {
                                            Tf_EnemyPart = ragdolls[i].parts[j].transform;
                                            break;
                                        }
                                    }
                                    break;
                                }
                            }
                        }

                        // The follow step keeps the camera at this distance from the part.
                        if (Tf_EnemyPart != null) {
                            TmpDistance = Vector3.Distance(Tf_CameraMain.position, Tf_EnemyPart.position);
                        }
                    }
                }

                if (Mng_Controller.instance != null) {
                    Mng_Controller.instance.shakeCamera.SetOption(0.05f, MaxDistanceTurningPoint);

                    Mng_Controller.instance.shakeCamera.StartShake(0.5f);
                }

                Tf_BulletParent.gameObject.SetActive(false);

                //Backward set.
                BackwardPos = Tf_CameraMain.TransformPoint(0.0f, 0.0f, -1.5f);
                CameraPosBackwardInPingpong = Tf_CameraMain.TransformPoint(0.0f, 0.0f, -1.0f);

                CameraPosOriginInPingpong = Tf_CameraMain.position;
                DeltaTime_GoBackward = 0.0f;

                if (AS_BG != null) {
                    AS_BG.Stop();
                }

                if (enemyPart == PartOfBody.Head) {
                    Mng_Audios.instance.PlayOneShotAudioDelayWithAssetBundleInPlay("Play_HeadShot", 1.0f, 0.5f, false);
                }
            }
        } else if (State == 1) {
            // Recoil: over 0.1 s, sin(StepTime × π) rises from 0 to 1 and falls back to 0, so the
            // camera moves 1 unit back and returns to where it stopped.
            DeltaTime_GoBackward += Time.deltaTime;

            float StepTime = DeltaTime_GoBackward / 0.1f;
            if (StepTime > 1.0f) StepTime = 1.0f;

            float RatioTime = Mathf.Sin(StepTime * Mathf.PI);
            Tf_CameraMain.position = Vector3.Lerp(CameraPosOriginInPingpong, CameraPosBackwardInPingpong, RatioTime);

            if (StepTime >= 1.0f) {
                State = 2;

                // The follow step starts only if a matching ragdoll part was found.
                if (Tf_EnemyPart != null) {
                    OnWatchTarget = true;
                    DeltaTimeWatchTarget = 0.0f;
                }
            }
        } else if (GameManager.gameState != GameState.End) {
            // Runs in State 2 and State 3 while the game is not over; after 1.5 s in this branch,
            // State becomes 3 and GameManager is asked to finish the game.
            DeltaTime_EndGame += Time.deltaTime;

            if (DeltaTime_EndGame >= 1.5f) {
                State = 3;

                if (GameManager.instance != null) {
                    GameManager.instance.StopStopAll();
                    GameManager.instance.FinishGame(AgentFinishGame.PlayerBullet, true, 0.5f);
                    CameraBlurFocus.gameObject.SetActive(false);
                }
            }
        }

        // The follow step runs alongside whichever state is active and stops after 1.5 s.
        if (OnWatchTarget) {
            DeltaTimeWatchTarget += Time.deltaTime;

            if (Tf_EnemyPart != null) {
                // While the camera is at least 0.2 above TargetYPos, it eases each frame (factor 3
                // × deltaTime) toward the point TmpDistance behind the part along the camera's
                // current forward direction.
                if (Tf_CameraMain.position.y >= TargetYPos + 0.2f) {
                    BackwardPos = Tf_EnemyPart.position + (Tf_CameraMain.forward * (-TmpDistance));
                    Vector3 vPos = Vector3.Lerp(Tf_CameraMain.position, BackwardPos, Time.deltaTime * 3.0f);
                    Tf_CameraMain.position = vPos;
                }
            } else {
                // With no part, the camera turns toward the enemy's position recorded in Init and
                // eases toward BackwardPos until it is within 0.5 of it.
                if (Vector3.Distance(Tf_CameraMain.position, BackwardPos) > 0.5f) {
                    Quaternion LookTarget = Quaternion.LookRotation(EnemyPos - Tf_CameraMain.position);
                    Tf_CameraMain.rotation = Quaternion.Lerp(Tf_CameraMain.rotation, LookTarget, Time.deltaTime * 2.0f);
                    Tf_CameraMain.position = Vector3.Lerp(Tf_CameraMain.position, BackwardPos, Time.deltaTime);
                }
            }

            if (DeltaTimeWatchTarget >= 1.5f) {
                OnWatchTarget = false;
            }
        }
    }
}
