/*
 * Drives the play screen's visual and audio feedback from one scene-wide instance: kill banners,
 * the boss entrance, screen blood and low-health pulses, hit-direction arrows, and pooled muzzle,
 * blood, bullet, impact and bomb effects. Most Create methods pick a pool key from their
 * arguments, fetch an object through Mng_Pooling and then initialise the component on it. Timed
 * animations run in two ways: coroutines that lerp alpha, scale or colour, and small phase
 * machines stepped in FixedUpdate through fields that the Show and Reset methods share. Awake
 * hides and resets every overlay first, so later Show calls start from a transparent, inactive
 * state.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


/// <summary>
/// Callers reach the scene's one Mng_Effect through the static instance property, which returns
/// whichever object FindObjectOfType returns.
/// </summary>
public class Mng_Effect : MonoBehaviour
{
    /// <summary>
    /// One banner sprite is reused for the head-shot and multi-kill labels. Its animation index
    /// picks the label, and its active state tells Show_HeadShotInCoroutine whether a banner is
    /// already on screen.
    /// </summary>
    public PackedSprite PS_HeadShot;
    public ParticleSystem PS_HeadShotCircle;

    public Texture2D[] decalBloods;
    public Texture2D[] decalBloods_Head;

    public LayerMask layerNormalWall;
    public LayerMask layerPlayerWall;
    public LayerMask layerEnemies;
    public LayerMask layerSaveObject;

    /// <summary>
    /// Root of the play UI, shown or hidden as a whole by SetPlayUI.
    /// </summary>
    public GameObject UIs;

    /// <summary>
    /// Overlay sprites that fade together when a critical hit lands. The FixedUpdate phase machine
    /// drives them to a peak alpha of 0.9.
    /// </summary>
    public PackedSprite[] PS_DamagedBlood_Critical;
    /// <summary>
    /// Overlay sprites for an ordinary hit, with a peak alpha of 0.8. ShowAlertLowHealth also pins
    /// them at 0.8 for as long as the low-health pulse runs.
    /// </summary>
    public PackedSprite[] PS_DamagedBlood_Normal;
    /// <summary>
    /// Sprites that FixedUpdate pulses while the low-health alert is on.
    /// </summary>
    public PackedSprite[] PS_AlertLowHealth;

    // MP2 Zooming View Parts 관련
    public GameObject GO_SniperLightLeft, GO_SniperLightRight;
    /// <summary>
    /// Both sniper light objects share this material. The light coroutine animates its _Color, so a
    /// colour change shows on whichever side is active.
    /// </summary>
    public Material MT_SniperLights;

    // PS_DamagedBlood_Critical Control
    private bool OnShowDamagedBlood_Critical = false;
    /// <summary>
    /// Phase of the critical overlay: 0 fades in, 1 holds, and any other value fades out. The
    /// matching DeltaTime field counts seconds within the current phase and is zeroed at each phase
    /// change.
    /// </summary>
    private int StateDamagedBlood_Critical = 0;
    private float DeltaTimeDamagedBlood_Critical = 0;

    // PS_DamagedBlood_Normal Control
    private bool OnShowDamagedBlood_Normal = false;
    /// <summary>
    /// Phase of the normal overlay, using the same 0, 1 and other-value scheme as the critical one,
    /// with its own timer.
    /// </summary>
    private int StateDamagedBlood_Normal = 0;
    private float DeltaTimeDamagedBlood_Normal = 0;

    // PS_DamagedBlood_AlertLow Control
    private bool OnShowAlertLowHealth = false;
    /// <summary>
    /// Seconds into the current 0.8 s pulse. It wraps to zero at the end of each cycle.
    /// </summary>
    private float DeltaTimeAlertLowHealth = 0;
    /// <summary>
    /// Looping heartbeat that plays while the low-health alert is on. Awake creates one when the
    /// inspector leaves this field empty.
    /// </summary>
    public AudioSource AS_AlertLowHealth;

    public Transform Tf_FinalShotEnemyPart;

    // HeadShot 처리를 위한 변수 관련
    private int SpecialShotEffectIndex = 0;
    /// <summary>
    /// Holds the banner type now showing, and Off means none, which lets a new head-shot banner
    /// start. SpecialShotEffectIndex is bumped each time a banner starts, so a banner coroutine
    /// whose captured value no longer matches stops touching the sprite.
    /// </summary>
    private SpecialShotEffectType CurrentSpecialShotEffectType = SpecialShotEffectType.Off;

    // Boss 등장 연출 관련
    public PackedSprite PS_AppearBoss;
    public PackedSprite PS_AppearBossBling;
    /// <summary>
    /// Guards Show_AppearBoss so that a second call during the entrance does nothing. Only
    /// Hide_AppearBoss clears it.
    /// </summary>
    private bool OnAnimAppearBoss = false;

    // Singleton Pattern
    private static Mng_Effect s_Instance = null;

    /// <summary>
    /// Searches the scene on first access and caches the result. It returns null when no Mng_Effect
    /// exists, and then searches again on the next access.
    /// </summary>
    public static Mng_Effect instance
    {
        get
        {
            if (s_Instance == null)
            {
                s_Instance = FindObjectOfType(typeof(Mng_Effect)) as Mng_Effect;
            }

            return s_Instance;
        }
    }

    /// <summary>
    /// Drops the cached reference at quit, so a later access searches the scene again instead of
    /// returning the old object.
    /// </summary>
    private void OnApplicationQuit()
    {
        s_Instance = null;
    }


    // 초기 방해 요소 제거
    private void Awake()
    {
        // Hides and resets every overlay before any Show call. This makes sprites left visible in
        // the scene start hidden and transparent, and starts all state flags cleared.
        Hide_HeadShot();
        Hide_AppearBoss();
        Reset_DamagedBlood_Critical(false);
        Reset_DamagedBlood_Normal(false);
        Reset_AlertLowHealth(false);

        // Builds a heartbeat source only when none was assigned. The source is 2D (spatialBlend
        // 0), looping, quiet at volume 0.1, and not auto-played. Its mute follows the audio-effect
        // setting as read once here.
        if (AS_AlertLowHealth == null)
        {
            AS_AlertLowHealth = gameObject.AddComponent<AudioSource>();
            AS_AlertLowHealth.clip = Manager_Resources.instance.GetAudioClip("Play_Player_HearthBeat", "audio_play");
            AS_AlertLowHealth.spatialBlend = 0;
            AS_AlertLowHealth.loop = true;
            AS_AlertLowHealth.volume = 0.1f;
            AS_AlertLowHealth.playOnAwake = false;

            if (Setting.OnAudioEffect)
                AS_AlertLowHealth.mute = false;
            else
                AS_AlertLowHealth.mute = true;
        }

        // MP2 Zooming View Parts Off 처리
        HideSniperLights();
    }

    /// <summary>
    /// HeadShot 이벤트 처리 - (호출 주체, MngCharacter)
    /// </summary>
    public void Show_HeadShot(SpecialShotEffectType TmpSpecialShotEffectType)
    {
        // Each call runs its own coroutine. Overlapping calls are settled inside the coroutine by
        // the shared banner type, the sprite's active state and the counter.
        StartCoroutine(Show_HeadShotInCoroutine(TmpSpecialShotEffectType));
    }

    /// <summary>
    /// Waits half a second, then plays the sound for the type and, when allowed, animates the
    /// banner. The banner shrinks from 3x to 1x while fading in over 0.125 s, holds for 1 s, then
    /// slides toward (0, Screen.height) while fading out over 0.125 s, and is hidden 0.1 s later.
    /// Multi-kill labels scale both sizes by 0.85, giving 2.55x down to 0.85x.
    /// </summary>
    private IEnumerator Show_HeadShotInCoroutine(SpecialShotEffectType TmpSpecialShotEffectType)
    {
        float TmpDelay = 0;

        // Adds deltaTime across fixed-update waits until 0.5 s have passed. The sound and the
        // banner both come after this delay.
        while (true)
        {
            TmpDelay += Time.deltaTime;
            if (TmpDelay >= 0.5f)
            {
                break;
            }
            yield return new WaitForFixedUpdate();
        }

        // The sound plays for head shots and every multi-kill type even when the banner below is
        // skipped. Off plays nothing.
        switch (TmpSpecialShotEffectType)
        {
            case SpecialShotEffectType.HeadShot:
                Mng_Audios.instance.PlayOneShotAudioInPlay("Play_HeadShot", false);
                break;
            case SpecialShotEffectType.DoubleKill:
            case SpecialShotEffectType.TrippleKille:
            case SpecialShotEffectType.MultiKill:
                Mng_Audios.instance.PlayOneShotAudioInPlay("Play_MultiKill", false);
                break;
        }

        // Off never shows a banner. A head shot is skipped while any banner type is current, but
        // multi-kill types pass this test whatever is showing.
        bool ShowAnim = true;

        if (TmpSpecialShotEffectType == SpecialShotEffectType.Off)
        {
            ShowAnim = false;
        }
        else if (TmpSpecialShotEffectType == SpecialShotEffectType.HeadShot)
        {
            if (CurrentSpecialShotEffectType != SpecialShotEffectType.Off)
            {
                ShowAnim = false;
            }
        }

        if (ShowAnim)
        {
            // Even a permitted banner is skipped while the sprite is still active from an earlier
            // one, so only one banner animation runs on the sprite at a time.
            if (!PS_HeadShot.gameObject.activeInHierarchy)
            {
                CurrentSpecialShotEffectType = TmpSpecialShotEffectType;

                // Captures this run's ticket. If the shared counter changes while this run
                // animates, the loops below see the mismatch and exit without hiding the banner,
                // leaving the sprite to the newer run.
                SpecialShotEffectIndex += 1;
                int ThisSpecialShotEffectIndex = SpecialShotEffectIndex;

                // Starts as fully transparent white, and the fade-in loop raises the alpha.
                Color TmpColor = new Color(1, 1, 1, 0);

                float MaxSize = 3, MinSize = 1;
                float SizeRate = 1;
                int AnimIndex = 0;

                switch (TmpSpecialShotEffectType)
                {
                    case SpecialShotEffectType.HeadShot:
                        AnimIndex = 0;
                        SizeRate = 1;
                        break;
                    case SpecialShotEffectType.DoubleKill:
                        AnimIndex = 1;
                        SizeRate = 0.85f;
                        break;
                    case SpecialShotEffectType.TrippleKille:
                        AnimIndex = 2;
                        SizeRate = 0.85f;
                        break;
                    case SpecialShotEffectType.MultiKill:
                        AnimIndex = 3;
                        SizeRate = 0.85f;
                        break;
                }

                // The animation index selects the label: 0 for head shot, 1 for double, 2 for
                // triple and 3 for multi kill, as set in the switch above.
                PS_HeadShot.PlayAnim(AnimIndex);

                MaxSize *= SizeRate;
                MinSize *= SizeRate;

                PS_HeadShot.Color = TmpColor;
                // Starts at the largest size and the centre of its parent, still transparent,
                // before it is activated.
                PS_HeadShot.transform.localScale = Vector3.one * MaxSize;
                PS_HeadShot.transform.localPosition = Vector3.zero;
                PS_HeadShot.gameObject.SetActive(true);

                bool Escape = false;

                float AnimTime = 0.125f;
                float DeltaTime = 0;
                while (true)
                {
                    if (ThisSpecialShotEffectIndex == SpecialShotEffectIndex)
                    {
                        DeltaTime += Time.deltaTime;
                        float TmpRate = DeltaTime / AnimTime;
                        if (TmpRate > 1)
                        {
                            TmpRate = 1;
                        }
                        TmpColor.a = TmpRate;
                        PS_HeadShot.Color = TmpColor;
                        // The scale is MaxSize at TmpRate 0 and MinSize at TmpRate 1. For example,
                        // a head shot halfway through (0.0625 s) gets Lerp(1, 3, 0.5) = 2.
                        PS_HeadShot.transform.localScale = Mathf.Lerp(MinSize, MaxSize, 1 - TmpRate) * Vector3.one;

                        if (TmpRate >= 1)
                        {
                            break;
                        }
                        yield return new WaitForFixedUpdate();
                    }
                    else
                    {
                        Escape = true;
                        break;
                    }
                }

                if (!Escape)
                {
                    // Holds the fully visible banner for one second before the exit slide.
                    yield return new WaitForSeconds(1.0f);

                    if (!Escape)
                    {
                        AnimTime = 0.125f;
                        DeltaTime = 0;
                        // The exit slide works in world position, from wherever the banner sits to
                        // x 0 and y Screen.height at its current depth. The banner's local
                        // position was set to zero when it started.
                        Vector3 OriginPos = PS_HeadShot.transform.position;
                        Vector3 TargetPos = new Vector3(0, Screen.height, OriginPos.z);

                        while (true)
                        {
                            if (ThisSpecialShotEffectIndex == SpecialShotEffectIndex)
                            {
                                DeltaTime += Time.deltaTime;
                                float TmpRate = DeltaTime / AnimTime;
                                if (TmpRate > 1)
                                {
                                    TmpRate = 1;
                                }
                                TmpColor.a = 1 - TmpRate;
                                PS_HeadShot.Color = TmpColor;
                                PS_HeadShot.transform.position = Vector3.Lerp(OriginPos, TargetPos, TmpRate);

                                if (TmpRate >= 1)
                                {
                                    break;
                                }
                                yield return new WaitForFixedUpdate();
                            }
                            else
                            {
                                Escape = true;
                                break;
                            }
                        }

                        if (!Escape)
                        {
                            yield return new WaitForSeconds(0.1f);

                            if (!Escape)
                            {
                                // Hiding resets CurrentSpecialShotEffectType to Off and
                                // deactivates the sprite, and the next head shot needs both.
                                Hide_HeadShot();
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Clears the current type and deactivates the sprite. Both of these gate the next banner in
    /// Show_HeadShotInCoroutine.
    /// </summary>
    private void Hide_HeadShot()
    {
        CurrentSpecialShotEffectType = SpecialShotEffectType.Off;
        PS_HeadShot.gameObject.SetActive(false);
    }

    public void Show_AppearBoss()
    {
        if (!OnAnimAppearBoss)
        {
            StartCoroutine(ShowAppearBossInCoroutine());
        }
    }

    /// <summary>
    /// Timeline: stop the music and play the entrance sound, zoom the title from 5x to 1x while
    /// fading it in over 0.3 s, wait 0.2 s, start the boss music, wait 0.2 s, flash the bling
    /// sprite in and out, wait 1 s, fade the title over 0.5 s, then hide both. The waits add up to
    /// about 2.4 s plus frame rounding.
    /// </summary>
    private IEnumerator ShowAppearBossInCoroutine()
    {
        // The audio steps are skipped when no audio manager exists, but the visual sequence still
        // runs.
        if (Mng_Audios.instance != null)
        {
            Mng_Audios.instance.StopBGM(true);
            Mng_Audios.instance.PlayOneShotAudioInPlay("Play_BossAppear", false);
        }

        // Set before the first yield. StartCoroutine runs the coroutine up to that yield at once,
        // so the guard is already up when Show_AppearBoss returns.
        OnAnimAppearBoss = true;
        Color TmpColor = new Color(1, 1, 1, 0);

        float MaxSize = 5f;

        PS_AppearBoss.Color = TmpColor;
        PS_AppearBoss.transform.localScale = Vector3.one * MaxSize;
        PS_AppearBoss.gameObject.SetActive(true);

        // The bling sprite starts transparent but stays inactive until its flash begins.
        PS_AppearBossBling.Color = TmpColor;

        float AnimTime = 0.3f;
        float DeltaTime = 0;
        while (true)
        {
            DeltaTime += Time.deltaTime;
            float TmpRate = DeltaTime / AnimTime;
            if (TmpRate > 1)
            {
                TmpRate = 1;
            }
            TmpColor.a = TmpRate;
            PS_AppearBoss.Color = TmpColor;
            // The scale eases from 5x at TmpRate 0 to 1x at TmpRate 1. For example, at 0.15 s the
            // rate is 0.5 and the scale is 3x.
            PS_AppearBoss.transform.localScale = Vector3.Lerp(Vector3.one * MaxSize, Vector3.one, TmpRate);

            if (TmpRate >= 1)
            {
                break;
            }
            yield return new WaitForFixedUpdate();
        }

        yield return new WaitForSeconds(0.2f);

        if (Mng_Audios.instance != null)
        {
            Mng_Audios.instance.PlayBGM(BGMType.InPlay_Boss, true, 0);
        }

        yield return new WaitForSeconds(0.2f);

        PS_AppearBossBling.gameObject.SetActive(true);
        // The flash is handed to RenderingEffect, and its fade-out is requested 0.175 s later.
        RenderingEffect.instance.FadeIn(PS_AppearBossBling, 0.15f, 1.0f);

        yield return new WaitForSeconds(0.175f);

        RenderingEffect.instance.FadeOut(PS_AppearBossBling, 0.15f);

        yield return new WaitForSeconds(1.0f);

        RenderingEffect.instance.FadeOut(PS_AppearBoss, 0.5f);

        yield return new WaitForSeconds(0.5f);

        // Hide_AppearBoss clears OnAnimAppearBoss, which lets the entrance be shown again.
        Hide_AppearBoss();
    }

    /// <summary>
    /// Zeroes the alpha on both sprites, deactivates them and clears the guard flag.
    /// </summary>
    public void Hide_AppearBoss()
    {
        OnAnimAppearBoss = false;
        PS_AppearBoss.Color = new Color(1, 1, 1, 0);
        PS_AppearBossBling.Color = new Color(1, 1, 1, 0);
        PS_AppearBoss.gameObject.SetActive(false);
        PS_AppearBossBling.gameObject.SetActive(false);
    }

    /// <summary>
    /// 화면에 출혈 이팩트 표시 - (호출 주체, MngBullet)
    /// </summary>
    public void CreateBloodSplatter()
    {
        // With the blood setting off, no splatter is created.
        if (!Setting.OnBlood)
            return;

        // A random point in the radius-10 sphere, flattened onto the screen plane, supplies only a
        // direction. For example, (3, 4) normalises to (0.6, 0.8). If x and y both come out zero,
        // the direction is zero and the splatter lands at the centre.
        Vector3 TmpSpawnPos = Random.insideUnitSphere * 10;
        TmpSpawnPos.z = 0;

        Vector3 TmpDir = (TmpSpawnPos - Vector3.zero).normalized;

        float TmpRange = Random.Range(150f, 200f);

        // Places the splatter 150–200 units from the centre along that direction. For example,
        // (0.6, 0.8) at 175 gives (105, 140). It then sets a fixed z of 14999.9, while the damage
        // arrow uses 14999.8 and the off-screen enemy arrow uses 15000.
        TmpSpawnPos = Vector3.zero + TmpDir * TmpRange;
        TmpSpawnPos.z = 14999.9f;

        UI_BloodSplatter tmpUIBS = Mng_Pooling.instance.GetGameObject(PoolingListType.EffectsMiddle, "UI_BloodSplatter", TmpSpawnPos).GetComponent<UI_BloodSplatter>();

        // Initialise, then colour, then direction: every pooled directional alert in this class
        // uses this order.
        tmpUIBS.InitTransform();
        tmpUIBS.SetColor();
        tmpUIBS.SetTransform(TmpDir);
    }

    /// <summary>
    /// 플레이어가 피격당했을 때 화살표 이펙트 표시 - (호출 주체, MngBullet)
    /// </summary>
    public void CreateAlert_Damage(Vector3 SpawnPos)
    {
        // Converts the world hit source to UI-camera coordinates and keeps only its direction from
        // the UI origin. The arrow then sits 20 units from the centre, pointing toward the source.
        // For example, a converted point (-50, 0, 0) yields (-20, 0) before z is set.
        SpawnPos = Mng_Controller.instance.MainCameraPosToUICameraPos(SpawnPos);
        Vector3 TmpNormalized = (SpawnPos - Vector3.zero).normalized;

        SpawnPos = Vector3.zero + TmpNormalized * 20;
        SpawnPos.z = 14999.8f;

        Alert_Damaged TmpAlert_Damaged = Mng_Pooling.instance.GetGameObject(PoolingListType.EffectsMiddle, "Alert_Damaged", SpawnPos).GetComponent<Alert_Damaged>();

        if (TmpAlert_Damaged != null)
        {
            TmpAlert_Damaged.InitTransform();
            TmpAlert_Damaged.SetColor();
            TmpAlert_Damaged.SetTransform(TmpNormalized);
        }
    }

    /// <summary>
    /// 플레이어가 공격 받을 때 화살표 이펙트 표시 - (호출 주체, MngEnemies)
    /// </summary>
    public void CreateAlert_EnemyAttack(Transform Tf, Vector3 SpawnPos, int AnimIndex)
    {
        // Attackers inside the central 80% of the main camera's view get a marker at their world
        // position. Attackers outside it get an edge arrow 250 units from the UI centre, pointing
        // toward them.
        if (IsInCamera(SpawnPos))
        {
            Alert_EnemyAttackPers TmpAlert_EnemyAttackPers = Mng_Pooling.instance.GetGameObject(PoolingListType.EffectsMiddle, "Alert_EnemyAttackPers", SpawnPos).GetComponent<Alert_EnemyAttackPers>();

            if (TmpAlert_EnemyAttackPers != null)
            {
                TmpAlert_EnemyAttackPers.SetColor(AnimIndex);

                // Without a transform, the marker is initialised at the fixed spawn point. With
                // one, it receives the transform and a factor of 1.05 instead of the point.
                if (Tf == null)
                {
                    TmpAlert_EnemyAttackPers.Init(SpawnPos, 15001f);
                }
                else
                {
                    TmpAlert_EnemyAttackPers.Init(Tf, 1.05f, 15001f);
                }
            }
        }
        else
        {
            SpawnPos = Mng_Controller.instance.MainCameraPosToUICameraPos(SpawnPos);
            // Same direction-only trick as the damage arrow, but at radius 250. For example, a
            // converted point (0, 400, 0) becomes (0, 250, 15000).
            Vector3 TmpNormalized = (SpawnPos - Vector3.zero).normalized;

            SpawnPos = Vector3.zero + TmpNormalized * 250;
            SpawnPos.z = 15000f;

            Alert_EnemyAttackOrtho TmpAlert_EnemyAttackOrtho = Mng_Pooling.instance.GetGameObject(PoolingListType.EffectsMiddle, "Alert_EnemyAttackOrtho", SpawnPos).GetComponent<Alert_EnemyAttackOrtho>();

            if (TmpAlert_EnemyAttackOrtho != null)
            {
                TmpAlert_EnemyAttackOrtho.InitTransform();
                TmpAlert_EnemyAttackOrtho.SetColor(AnimIndex);
                TmpAlert_EnemyAttackOrtho.SetTransform(TmpNormalized);
            }
        }
    }

    public void CreateSpecialMark(Vector3 SpawnPos, int MarkIndex)
    {
        // Takes the mark from the pool at the shared pooling position and lets Init move it to
        // SpawnPos at depth 15000.7.
        SpecialMark TmpSpecialMark = Mng_Pooling.instance.GetGameObject(PoolingListType.EffectsMiddle, "SpecialMark", CVPlay.GetPositionOfPoolingObjects()).GetComponent<SpecialMark>();

        if (TmpSpecialMark != null)
        {
            TmpSpecialMark.Init(SpawnPos, 15000.7f);

            Color TmpColor = new Color();

            // Only MarkIndex 0 gets a colour (integers 255, 150, 0, 255) and an alert sound. Any
            // other index keeps new Color(), whose components are all zero.
            switch (MarkIndex)
            {
                case 0:
                    TmpColor = Supporter.GetColorFromInteger(255, 150, 0, 255);
                    Mng_Audios.instance.PlayOneShotAudioInPlay("Play_Alert_Special", 0.1f, false);
                    break;
            }
            TmpSpecialMark.SetColor(TmpColor);
        }
    }

    // 해당 스폰 위치가 카메라에 보이는 위치인지에 관한 여부를 알려주는 함수
    private bool IsInCamera(Vector3 SpawnPos)
    {
        // Viewport coordinates run from 0 to 1 across the main camera. Only the middle band 0.1 ≤
        // x, y < 0.9 counts as visible, so a point at x 0.95 or y 0.05 gets the off-screen arrow.
        bool ThisIsInCamera = false;

        Vector3 TmpViewportPoint = Mng_Controller.instance.CameraMain.WorldToViewportPoint(SpawnPos);
        if (TmpViewportPoint.x >= 0.1f && TmpViewportPoint.x < 0.9f)
        {
            if (TmpViewportPoint.y >= 0.1f && TmpViewportPoint.y < 0.9f)
            {
                ThisIsInCamera = true;
            }
        }

        return ThisIsInCamera;
    }

    #region Create Play Effects
    public void CreateMuzzleEffect(MuzzleType muzzleType, Vector3 SpawnPos, Quaternion SpawnRot)
    {
        // The player muzzle draws from the same AIMuzzles pool list, and Init gets the muzzle
        // type.
        Muzzle muzzle = Mng_Pooling.instance.GetGameObject(PoolingListType.AIMuzzles, "Effect_Muzzle", SpawnPos, SpawnRot).GetComponent<Muzzle>();
        if(muzzle != null)
                muzzle.Init(muzzleType);
    }

    // 플레이어가 아닌 캐릭터(적, 아군)의 머즐 이펙트를 생성하는 함수
    public void CreateMuzzleAI(EnemyWeaponType WeaponType, Vector3 SpawnPos, Quaternion SpawnRot, Transform Tf_Casing)
    {
        // Maps each weapon to a muzzle pool key. Weapons that are not listed leave the key empty,
        // and then nothing is spawned. Bazooka0 shares the shotgun flash and Gatling0 uses the
        // submachinegun one.
        string strKey = string.Empty;

        if (WeaponType == EnemyWeaponType.Colt)
            strKey = "Effect_Muzzle_Pistol";
        else if (WeaponType == EnemyWeaponType.MP40 || WeaponType == EnemyWeaponType.AK47)
            strKey = "Effect_Muzzle_Rifle";
        else if (WeaponType == EnemyWeaponType.Lamington || WeaponType == EnemyWeaponType.Bazooka0)
            strKey = "Effect_Muzzle_ShotGun";
        else if (WeaponType == EnemyWeaponType.Gatling0)
            strKey = "Effect_Muzzle_Submachinegun";
        else if (WeaponType == EnemyWeaponType.M24SWS)
            strKey = "Effect_Muzzle_Sniper";

        if (string.IsNullOrEmpty(strKey) == false)
        {
            MuzzleAI TmpMuzzleAI = Mng_Pooling.instance.GetGameObject(PoolingListType.AIMuzzles, strKey, SpawnPos, SpawnRot).GetComponent<MuzzleAI>();
            if (TmpMuzzleAI != null)
                TmpMuzzleAI.Init(WeaponType, Tf_Casing);
        }
    }

    // 플레이어에 의해 발생된 피격 이팩트 - (호출 주체, MngBullet)
    public void CreateBloodEffectByPlayer(Vector3 SpawnPos, Vector3 TmpDirection, int TmpBulletType)
    {
        // Reversing the direction makes the effect, turned by LookAt below, face opposite to
        // TmpDirection.
        TmpDirection = TmpDirection.normalized;
        TmpDirection *= -1;

        string strPoolKey = string.Empty;
        string strObjName = string.Empty;

        // Bullet types 2, 3 and 4 get their own pooled effect, named by appending the number. For
        // example, 3 gives key playerbullet_3 and object EffectPlayerBullet_3. These spawn even
        // with blood turned off.
        switch (TmpBulletType)
        {
            case 2:
            case 3:
            case 4:
                strPoolKey = Mng_Text.CombineString(new string[] { "playerbullet_", TmpBulletType.ToString() });
                strObjName = Mng_Text.CombineString(new string[] { "EffectPlayerBullet_", TmpBulletType.ToString() });
                break;
        }

        GameObject TmpGO = null;

        if (string.IsNullOrEmpty(strPoolKey) == false && string.IsNullOrEmpty(strObjName) == false)
        {
            TmpGO = Mng_Pooling.instance.GetGameObject(PoolingListType.EffectsMiddle, strPoolKey, strObjName, SpawnPos, Quaternion.identity, false, false, false);
        }
        else
        {
            // Every other bullet type falls back to a blood burst, which needs the blood setting
            // on. The black-blood switch then picks the variant.
            if (Setting.OnBlood)
            {
                if (!AManager.IsBlackBlood)
                {
                    TmpGO = Mng_Pooling.instance.GetGameObject(PoolingListType.EffectsMiddle, "Effect_Blood", SpawnPos);
                }
                else
                {
                    TmpGO = Mng_Pooling.instance.GetGameObject(PoolingListType.EffectsMiddle, "Effect_Blood_Black", SpawnPos);
                }
            }
        }

        if (TmpGO != null)
        {
            // Only the rotation is set here. TmpGO stays null when blood is off for a plain bullet
            // type, and then nothing is turned.
            TmpGO.transform.LookAt(SpawnPos + TmpDirection);
        }
    }

    //  AI에 의해 발생된 피격 이팩트
    public void CreateBloodEffectByAI(Vector3 SpawnPos, Vector3 TmpDirection)
    {
        TmpDirection = TmpDirection.normalized;
        TmpDirection *= -1;

        // No blood-setting check is made on this path. The black-blood switch alone picks between
        // the two effects, and no rotation is applied.
        if (!AManager.IsBlackBlood)
            Mng_Pooling.instance.GetGameObject(PoolingListType.EffectsMiddle, "Effect_Blood_ByAI", SpawnPos);
        else
            Mng_Pooling.instance.GetGameObject(PoolingListType.EffectsMiddle, "Effect_Blood_ByAI_Black", SpawnPos);
    }

    // 캐릭터의 회복이 발생하는 이팩트 - (호출 주체, MngCharacter)
    public void CreateHealEffect(Vector3 SpawnPos, Vector3 SpawnRot, bool LongTime)
    {
        string TmpPoolKey = string.Empty;

        // LongTime chooses the long or short heal effect, and the Euler angles in SpawnRot set its
        // rotation.
        if (LongTime)
        {
            TmpPoolKey = "Effect_Heal_Long";
        }
        else
        {
            TmpPoolKey = "Effect_Heal_Short";
        }

        Mng_Pooling.instance.GetGameObject(PoolingListType.EffectsMiddle, TmpPoolKey, SpawnPos, Quaternion.Euler(SpawnRot));
    }

    // 바주카 폭발 메즈
    public void CreateBazookaBomb(Vector3 SpawnPos, bool IsEnemy)
    {
        // Enemy and player rockets use separate explosion effects.
        if (IsEnemy)
        {
            Mng_Pooling.instance.GetGameObject(PoolingListType.EffectsMiddle, "Effect_BazookaBomb_Enemy", SpawnPos);
        }
        else
        {
            Mng_Pooling.instance.GetGameObject(PoolingListType.EffectsMiddle, "Effect_BazookaBomb_Player", SpawnPos);
        }
    }

    /// <summary>
    /// Barrels reuse the player rocket explosion.
    /// </summary>
    public void CreateBarrelBomb(Vector3 SpawnPos)
    {
        Mng_Pooling.instance.GetGameObject(PoolingListType.EffectsMiddle, "Effect_BazookaBomb_Player", SpawnPos);
    }

    // 스테이지 최후반 연쇄 폭발 - (호출 주체, GameManager)
    public void CreateLotsBomb(AgentFinishGame agentFinishGame)
    {
        StartCoroutine(CreateLotsBombInCoroutine(agentFinishGame));
    }

    /// <summary>
    /// One pending explosion: where it goes, and how many seconds after scheduling it goes off.
    /// </summary>
    private struct BombEffectInfo
    {
        public Vector3 SpawnPos;
        public float DelayTime;
    }

    /// <summary>
    /// Collects explosion points and gives each a random delay of 0–2 s. It asks GameManager to
    /// finish the game one second after the latest of those delays, waits out any zoom, and then
    /// starts one delayed coroutine per point.
    /// </summary>
    private IEnumerator CreateLotsBombInCoroutine(AgentFinishGame agentFinishGame)
    {
        float MaxDelayTime = 2.0f;

        List<BombEffectInfo> listBombEffectInfo = new List<BombEffectInfo>();

        // The bomber ending aims for exactly seven blasts. Map bomb objects come first, random
        // fight positions fill in when there are fewer, and random removals trim when there are
        // more. For example, 4 objects plus 3 random positions, or 10 objects minus 3 removals.
        if (agentFinishGame == AgentFinishGame.Bomber)
        {
            int BombCount = 7;
            if (Mng_Map.instance.mapSection.Tf_BombObjects != null)
            {
                for (int i = 0; i < Mng_Map.instance.mapSection.Tf_BombObjects.Count; i++)
                {
                    BombEffectInfo tmpInfo = new BombEffectInfo();

                    tmpInfo.SpawnPos = Mng_Map.instance.mapSection.Tf_BombObjects[i].position;
                    tmpInfo.DelayTime = Random.Range(0f, MaxDelayTime);

                    listBombEffectInfo.Add(tmpInfo);
                }
            }

            if (listBombEffectInfo.Count < BombCount)
            {
                // Runs only when the list is short. Each pass adds one random fight position with
                // its own delay and stops once the count reaches seven.
                while (true)
                {
                    BombEffectInfo tmpInfo = new BombEffectInfo();
                    int RndIndex = Random.Range(0, Mng_Map.instance.mapSection.fightArea.Count);
                    tmpInfo.SpawnPos = Mng_Map.instance.mapSection.GetRndFightPos(true, RndIndex);
                    tmpInfo.DelayTime = Random.Range(0f, MaxDelayTime);

                    listBombEffectInfo.Add(tmpInfo);

                    if (listBombEffectInfo.Count >= BombCount)
                        break;
                }
            }

            // Removes random entries until no more than seven remain, so which map objects survive
            // is random.
            while (true)
            {
                if (listBombEffectInfo.Count <= BombCount)
                    break;

                listBombEffectInfo.RemoveAt(Random.Range(0, listBombEffectInfo.Count));
            }
        }
        else
        {
            // Other endings blow up every active AIBombObject in the scene, with no count limit,
            // and skip inactive ones. When none are found the list is empty and no blast is
            // scheduled.
            AIBombObject[] aiBombObjects = FindObjectsOfType(typeof(AIBombObject)) as AIBombObject[];
            if (aiBombObjects != null)
            {
                for (int i = 0; i < aiBombObjects.Length; i++)
                {
                    if (aiBombObjects[i].gameObject.activeInHierarchy)
                    {
                        BombEffectInfo tmpInfo = new BombEffectInfo();

                        tmpInfo.SpawnPos = aiBombObjects[i].transform.position;
                        tmpInfo.DelayTime = Random.Range(0f, MaxDelayTime);

                        listBombEffectInfo.Add(tmpInfo);
                    }
                }
            }
        }

        // Reuses MaxDelayTime to hold the largest delay actually drawn. With an empty list it
        // stays 0, so the finish delay becomes 1 s.
        MaxDelayTime = 0f;
        for (int i = 0; i < listBombEffectInfo.Count; i++)
        {
            if (MaxDelayTime <= listBombEffectInfo[i].DelayTime)
            {
                MaxDelayTime = listBombEffectInfo[i].DelayTime;
            }
        }

        if (GameManager.instance != null)
        {
            // The game finish is requested one second after the last blast. For example, delays of
            // 0.3, 1.7 and 1.2 give 2.7 s. The agent passed is always BombObject, whichever ending
            // started this.
            GameManager.instance.FinishGame(AgentFinishGame.BombObject, false, MaxDelayTime + 1f);
        }

        // Forces a zoom-out and waits until the zoom animation flag clears, so the blasts start in
        // the normal view.
        if (Mng_Controller.instance.OnZoom || Mng_Controller.instance.OnAnimZoom)
        {
            Mng_Controller.instance.StartZoomOut(false);
            Mng_Controller.instance.OnZoom = false;
            while (true)
            {
                if (!Mng_Controller.instance.OnAnimZoom)
                {
                    break;
                }
                yield return new WaitForFixedUpdate();
            }
        }

        for (int i = 0; i < listBombEffectInfo.Count; i++)
        {
            // Delays count from this point, after any zoom-out wait, not from the CreateLotsBomb
            // call.
            StartCoroutine(CreateBombInCoroutine(listBombEffectInfo[i].SpawnPos, listBombEffectInfo[i].DelayTime));
        }
    }

    /// <summary>
    /// Each blast waits its delay, plays one of three sound variants (integer Random.Range gives
    /// 0–2), spawns the explosion and shakes the camera for 0.5 s with options 0.1 and 15.
    /// </summary>
    private IEnumerator CreateBombInCoroutine(Vector3 SpawnPos, float DelayTime)
    {
        if (DelayTime > 0)
        {
            yield return new WaitForSeconds(DelayTime);
        }

        // The clip name is the prefix plus the variant number, for example Play_Bomber_Bomb_2.
        Mng_Audios.instance.PlayOneShotAudioInPlay(Mng_Text.CombineString(new string[] { "Play_Bomber_Bomb_", Random.Range(0, 3).ToString() }), true);
        Mng_Pooling.instance.GetGameObject(PoolingListType.EffectsMiddle, "Effect_BomberBomb", SpawnPos);
        Mng_Controller.instance.shakeCamera.SetOption(0.1f, 15.0f);
        Mng_Controller.instance.shakeCamera.StartShake(0.5f);
    }

    #endregion

    #region Create Play Bullet

    // AI로 적이 발사한 총알 - (호출 주체, 모든 AI)
    public void CreateComputerBullet(int PlayerIndex, AIBase aiBase, AISaveObject aiSaveObject, float TmpDamage, bool TmpIsCritical, EnemyWeaponType TmpEnemyWeaponType, AIAttackType TmpAIAttackType, Vector3 TmpHitPos, BulletType TmpBulletType, Vector3 SpawnPos)
    {
        string TmpPoolKey = string.Empty;

        // Pistol, rifle and gatling tracers split on damage: zero or less gives the miss effect
        // and anything above gives the valid one. Sniper and bazooka have their own effects, and
        // any other attack type leaves the key empty.
        if (TmpAIAttackType == AIAttackType.Pistol || TmpAIAttackType == AIAttackType.Rifle || TmpAIAttackType == AIAttackType.Gatling)
        {
            if (TmpDamage <= 0)
            {
                TmpPoolKey = "Effect_Bullet_Normal_Miss";
            }
            else
            {
                TmpPoolKey = "Effect_Bullet_Normal_Valid";
            }
        }
        else if (TmpAIAttackType == AIAttackType.Sniper)
        {
            TmpPoolKey = "Effect_Bullet_Sniper";
        }
        else if (TmpAIAttackType == AIAttackType.Bazooka)
        {
            TmpPoolKey = "Effect_Bullet_Bazooka";
        }

        Bullet_Parent tmpBullet = Mng_Pooling.instance.GetGameObject(PoolingListType.AIBullets, TmpPoolKey, SpawnPos).GetComponent<Bullet_Parent>();

        if (tmpBullet != null)
        {
            // Only one target is set, checked in order: a player index of 0 or more, then an AI,
            // then a save object. With -1 and two nulls, Init runs with no target set.
            if (PlayerIndex >= 0)
                tmpBullet.SetTargetToPlayer(PlayerIndex);
            else if (aiBase != null)
                tmpBullet.SetTargetToAI(aiBase);
            else if (aiSaveObject != null)
                tmpBullet.SetSaveObject(aiSaveObject);

            tmpBullet.Init(TmpDamage, TmpIsCritical, TmpEnemyWeaponType, TmpAIAttackType, TmpHitPos, TmpBulletType);
        }
    }

    // AI로 헬기가 발사한 총알 - (호출 주체, AIBase.IHelicopter, AIHelicopter)
    public void CreateHelicopterBullet(Vector3 SpawnPos, Vector3 BulletTargetPos)
    {
        Bullet_Parent tmpBullet = Mng_Pooling.instance.GetGameObject(PoolingListType.AIBullets, "Effect_Bullet_Helicopter", SpawnPos).GetComponent<Bullet_Parent>();

        if (tmpBullet != null)
        {
            // Helicopter shots always target player 0, carry zero damage and are typed as rifle
            // fire.
            tmpBullet.SetTargetToPlayer(0);
            tmpBullet.Init(0, false, EnemyWeaponType.Helicopter, AIAttackType.Rifle, BulletTargetPos, BulletType.HelicopterToPlayer);
        }
    }

    // AI로 적이 다른 AI로 발사한 총알 - 모든 기능은 CreateComputerBullet로 변경됨.
    public void CreateBulletAIToAI(AIBase TmpTargetEnemy, Vector3 SpawnPos, float Damage, bool Valid, AIAttackType TmpAIAttackType, Vector3 BulletTargetPos)
    {
    }

    // 플레이어가 발사한 바주카
    public void CreatePlayerBazookaBullet(int TmpPlayerIndex, float TmpDamage, Vector3 SpawnPos, Vector3 Direction, float Distance)
    {
        // The player's rocket comes from the AI bullet pool list, and Init gets the owner index,
        // damage, start, direction and travel distance.
        Bullet_Bazooka_Player tmpBullet = Mng_Pooling.instance.GetGameObject(PoolingListType.AIBullets, "Effect_Bullet_Bazooka_Player", SpawnPos).GetComponent<Bullet_Bazooka_Player>();

        if (tmpBullet != null)
        {
            tmpBullet.Init(TmpPlayerIndex, TmpDamage, SpawnPos, Direction, Distance);
        }
    }

    // 특정 재질의 물건에 맞을 때 호출되는 히트 이팩트
    public void CreateHitObstacle(ObstacleMaterial obstacleMaterial, Vector3 SpawnPos, bool OnAudio = true)
    {
        string poolKey = string.Empty;
        string audioClipName = string.Empty;
        int Rnd = -1;

        // Each material picks an impact effect and a sound family, and Ground shares the concrete
        // sounds. Unlisted materials leave both empty and keep Rnd at -1, so the sound step is
        // skipped.
        switch (obstacleMaterial)
        {
            case ObstacleMaterial.Concrete:
                poolKey = "Effect_HitConcrete";
                audioClipName = "Play_HitObject_Concrete_";
                Rnd = Random.Range(0, 3);
                break;
            case ObstacleMaterial.Ground:
                poolKey = "Effect_HitGround";
                audioClipName = "Play_HitObject_Concrete_";
                Rnd = Random.Range(0, 3);
                break;
            case ObstacleMaterial.Metal:
                poolKey = "Effect_HitMetal";
                audioClipName = "Play_HitObject_Metal_";
                Rnd = Random.Range(0, 4);
                break;
            case ObstacleMaterial.Wood:
                poolKey = "Effect_HitWood";
                audioClipName = "Play_HitObject_Wood_";
                Rnd = Random.Range(0, 2);
                break;
        }

        // Impacts use the EffectsFast pool list, unlike the other effects, which use
        // EffectsMiddle.
        Mng_Pooling.instance.GetGameObject(PoolingListType.EffectsFast, poolKey, SpawnPos);

        if (OnAudio && !string.IsNullOrEmpty(audioClipName) && Rnd >= 0)
        {
            Rnd = 0; // Random Sound Clips 처리 문제
            // The clip name is the family plus the index, for example Play_HitObject_Metal_0. It
            // plays through the asset-bundle path with arguments 1 and 0.2.
            audioClipName = Mng_Text.CombineString(new string[] { audioClipName, Rnd.ToString() });
            Mng_Audios.instance.PlayOneShotAudioDelayWithAssetBundleInPlay(audioClipName, 1, 0.2f);
        }
    }

    // 특정 재질(콘크리트)의 물건에 맞을 때 헬기에 의해 호출되는 전용 히트 이팩트
    public void CreateHitObstacleHelicopter(Vector3 SpawnPos)
    {
        // Helicopter hits always use their own concrete impact and play no sound.
        Mng_Pooling.instance.GetGameObject(PoolingListType.EffectsFast, "Effect_HitConcrete_Helicopter", SpawnPos);
    }
    #endregion

    #region 플레이 UI 제어(Show, Hide)
    public void SetPlayUI(bool State)
    {
        // Switches the whole play UI root on or off in one step.
        UIs.SetActive(State);
    }

    /// <summary>
    /// 회복, 출혈 이펙트의 제어를 효율적으로 관리
    /// </summary>
    void FixedUpdate()
    {
        // Normal overlay: fade to 0.8 alpha over 0.04 s, hold for 0.4 s, fade out over 0.3 s, then
        // Reset hides it. League play scales time by 0.7, which stretches each phase by about
        // 1.43, so the hold becomes about 0.57 s.
        if (OnShowDamagedBlood_Normal)
        {
            float tmpMultipleTime = 1.0f;
            if (Mng_Scenes.instance.playData.playType == PlayType.League)
                tmpMultipleTime = 0.7f;
            DeltaTimeDamagedBlood_Normal += Time.deltaTime * tmpMultipleTime;

            if (StateDamagedBlood_Normal == 0)
            {
                // SubRate is capped at 1 so the alpha never goes past 0.8.
                float SubRate = DeltaTimeDamagedBlood_Normal / 0.04f;
                if (SubRate > 1)
                {
                    SubRate = 1;
                }
                for (int i = 0; i < PS_DamagedBlood_Normal.Length; i++)
                {
                    Color TmpAlpha = PS_DamagedBlood_Normal[i].Color;
                    TmpAlpha.a = SubRate * 0.8f;
                    PS_DamagedBlood_Normal[i].Color = TmpAlpha;
                }
                if (SubRate >= 1)
                {
                    // Zeroing the timer at each phase change makes each threshold measure time
                    // within its own phase.
                    DeltaTimeDamagedBlood_Normal = 0.0f;
                    StateDamagedBlood_Normal = 1;
                }
            }
            else if (StateDamagedBlood_Normal == 1)
            {
                if (DeltaTimeDamagedBlood_Normal >= 0.4f)
                {
                    DeltaTimeDamagedBlood_Normal = 0.0f;
                    StateDamagedBlood_Normal = 2;
                }
            }
            else
            {
                float SubRate = DeltaTimeDamagedBlood_Normal / 0.3f;
                if (SubRate > 1)
                {
                    SubRate = 1;
                }
                for (int i = 0; i < PS_DamagedBlood_Normal.Length; i++)
                {
                    Color TmpAlpha = PS_DamagedBlood_Normal[i].Color;
                    TmpAlpha.a = (1 - SubRate) * 0.8f;
                    PS_DamagedBlood_Normal[i].Color = TmpAlpha;
                }
                if (SubRate >= 1)
                {
                    // Reset clears OnShowDamagedBlood_Normal and deactivates the sprites, so this
                    // block idles until the next hit.
                    Reset_DamagedBlood_Normal(false);
                }
            }
        }

        // Critical overlay: the same three phases with a peak of 0.9 and a 0.8 s hold, which
        // becomes about 1.14 s in League play.
        if (OnShowDamagedBlood_Critical)
        {
            float tmpMultipleTime = 1.0f;
            if (Mng_Scenes.instance.playData.playType == PlayType.League)
                tmpMultipleTime = 0.7f;
            DeltaTimeDamagedBlood_Critical += Time.deltaTime * tmpMultipleTime;

            if (StateDamagedBlood_Critical == 0)
            {
                float SubRate = DeltaTimeDamagedBlood_Critical / 0.04f;
                if (SubRate > 1)
                {
                    SubRate = 1;
                }
                for (int i = 0; i < PS_DamagedBlood_Critical.Length; i++)
                {
                    Color TmpAlpha = PS_DamagedBlood_Critical[i].Color;
                    TmpAlpha.a = SubRate * 0.9f;
                    PS_DamagedBlood_Critical[i].Color = TmpAlpha;
                }
                if (SubRate >= 1)
                {
                    DeltaTimeDamagedBlood_Critical = 0.0f;
                    StateDamagedBlood_Critical = 1;
                }
            }
            else if (StateDamagedBlood_Critical == 1)
            {
                if (DeltaTimeDamagedBlood_Critical >= 0.8f)
                {
                    DeltaTimeDamagedBlood_Critical = 0.0f;
                    StateDamagedBlood_Critical = 2;
                }
            }
            else
            {
                float SubRate = DeltaTimeDamagedBlood_Critical / 0.3f;
                if (SubRate > 1)
                {
                    SubRate = 1;
                }
                for (int i = 0; i < PS_DamagedBlood_Critical.Length; i++)
                {
                    Color TmpAlpha = PS_DamagedBlood_Critical[i].Color;
                    TmpAlpha.a = (1 - SubRate) * 0.9f;
                    PS_DamagedBlood_Critical[i].Color = TmpAlpha;
                }
                if (SubRate >= 1)
                {
                    Reset_DamagedBlood_Critical(false);
                }
            }
        }

        // Low-health pulse: the alpha follows sin(π·t/0.8)·0.8, rising from 0 to 0.8 at 0.4 s and
        // falling back to 0 at 0.8 s. Health is rechecked only at the end of each cycle. Above
        // 30%, the pulse, the normal overlay and the heartbeat stop. Otherwise the cycle repeats.
        if (OnShowAlertLowHealth)
        {
            DeltaTimeAlertLowHealth += Time.deltaTime;
            float SubRate = DeltaTimeAlertLowHealth / 0.8f;
            float SubRateSin = Mathf.Sin(SubRate * 3.1415927f);

            for (int i = 0; i < PS_AlertLowHealth.Length; i++)
            {
                Color TmpAlpha = PS_AlertLowHealth[i].Color;
                TmpAlpha.a = SubRateSin * 0.8f;
                PS_AlertLowHealth[i].Color = TmpAlpha;
            }

            if (SubRate >= 1)
            {
                DeltaTimeAlertLowHealth = 0;

                // Only player 0's health rate decides whether the alert continues.
                if (Mng_Players.instance.players[0].GetCurrentHealthRate() > 0.3f)
                {
                    Reset_AlertLowHealth(false);
                }
            }
        }
    }

    // 출혈 이펙트 - (호출 주체, Mdl_CharacterHuman - Damage())
    public void ShowDamagedBlood(bool IsCritical, float TmpHealth)
    {
        // With blood off, nothing is shown, including the low-health alert.
        if (!Setting.OnBlood)
            return;

        // While the pulse runs, the normal overlay is left alone, because ShowAlertLowHealth holds
        // it at 0.8. Non-positive health skips both. Above 30% health, a hit restarts the normal
        // flash from phase 0. At or below it, the pulse starts instead.
        if (!OnShowAlertLowHealth && TmpHealth > 0)
        {
            if (Mng_Players.instance.players[0].GetCurrentHealthRate() > 0.3f)
            {
                Reset_DamagedBlood_Normal(true);
                OnShowDamagedBlood_Normal = true;
            }
            else
            {
                ShowAlertLowHealth();
            }
        }

        // The critical overlay runs apart from the health checks and the pulse, restarting from
        // phase 0 on each critical hit.
        if (IsCritical)
        {
            Reset_DamagedBlood_Critical(true);
            OnShowDamagedBlood_Critical = true;
        }
    }

    /// <summary>
    /// Stops the critical phase machine and sets every sprite to transparent white, or transparent
    /// black when black blood is on, so later fades only change the alpha. OnGameObject decides
    /// whether the sprites stay active, ready to fade in, or are hidden.
    /// </summary>
    public void Reset_DamagedBlood_Critical(bool OnGameObject)
    {
        OnShowDamagedBlood_Critical = false;
        DeltaTimeDamagedBlood_Critical = 0;
        StateDamagedBlood_Critical = 0;
        if (PS_DamagedBlood_Critical != null)
        {
            Color TmpColor;
            if (!AManager.IsBlackBlood)
                TmpColor = Color.white;
            else
                TmpColor = Color.black;

            TmpColor.a = 0;
            for (int i = 0; i < PS_DamagedBlood_Critical.Length; i++)
            {
                PS_DamagedBlood_Critical[i].SetColor(TmpColor);
                PS_DamagedBlood_Critical[i].gameObject.SetActive(OnGameObject);
            }
        }
    }

    /// <summary>
    /// Same reset for the normal overlay. Reset_AlertLowHealth also calls it, so ending or starting
    /// the alert resets this overlay too.
    /// </summary>
    public void Reset_DamagedBlood_Normal(bool OnGameObject)
    {
        OnShowDamagedBlood_Normal = false;
        DeltaTimeDamagedBlood_Normal = 0;
        StateDamagedBlood_Normal = 0;

        if (PS_DamagedBlood_Normal != null)
        {
            Color TmpColor;
            if (!AManager.IsBlackBlood)
                TmpColor = Color.white;
            else
                TmpColor = Color.black;

            TmpColor.a = 0;
            for (int i = 0; i < PS_DamagedBlood_Normal.Length; i++)
            {
                PS_DamagedBlood_Normal[i].SetColor(TmpColor);
                PS_DamagedBlood_Normal[i].gameObject.SetActive(OnGameObject);
            }
        }
    }

    /// <summary>
    /// Returns at once if the pulse is already on. Otherwise it activates the pulse sprites, pins
    /// the normal overlay at 0.8 alpha for the whole alert, and starts the heartbeat loop if it is
    /// not already playing.
    /// </summary>
    public void ShowAlertLowHealth()
    {
        if (OnShowAlertLowHealth)
        {
            return;
        }

        // This reset must come first, because it clears OnShowAlertLowHealth and zeroes the normal
        // overlay, and both are set again below.
        Reset_AlertLowHealth(true);

        if (PS_DamagedBlood_Normal != null)
        {
            for (int i = 0; i < PS_DamagedBlood_Normal.Length; i++)
            {
                Color TmpColor;
                if (!AManager.IsBlackBlood)
                    TmpColor = Color.white;
                else
                    TmpColor = Color.black;

                TmpColor.a = 0.8f;

                PS_DamagedBlood_Normal[i].SetColor(TmpColor);
            }
        }

        OnShowAlertLowHealth = true;

        if (AS_AlertLowHealth != null)
        {
            if (!AS_AlertLowHealth.isPlaying)
            {
                AS_AlertLowHealth.Play();
            }
        }
    }

    /// <summary>
    /// Clears the pulse state and resets the pulse sprites. It also resets the normal overlay
    /// through Reset_DamagedBlood_Normal and stops the heartbeat. With true everything ends up
    /// active but transparent, and with false it is hidden.
    /// </summary>
    public void Reset_AlertLowHealth(bool OnGameObject)
    {
        OnShowAlertLowHealth = false;
        DeltaTimeAlertLowHealth = 0;

        if (PS_AlertLowHealth != null)
        {
            for (int i = 0; i < PS_AlertLowHealth.Length; i++)
            {
                PS_AlertLowHealth[i].SetColor(new Color(255, 255, 255, 0));
                PS_AlertLowHealth[i].gameObject.SetActive(OnGameObject);
            }
        }

        Reset_DamagedBlood_Normal(OnGameObject);

        if (AS_AlertLowHealth != null)
        {
            if (AS_AlertLowHealth.isPlaying)
            {
                AS_AlertLowHealth.Stop();
            }
        }
    }

    /// <summary>
    /// Fades one sprite to 0.9 alpha over AnimTimeAppear, waits DelayTime, fades it out over
    /// AnimTimeHide, then hides it. It steps by Mng_Timer.DeltaTime with 0.01 s waits, and zeroes
    /// the timer after the fade-in so the fade-out is measured from its own start.
    /// </summary>
    private IEnumerator ShowDamagedBloodAnimCoroutine(PackedSprite TmpPS, float AnimTimeAppear, float DelayTime, float AnimTimeHide)
    {
        TmpPS.SetColor(new Color(255, 255, 255, 0));
        TmpPS.gameObject.SetActive(true);

        float MaxAlpha = 0.9f;

        float DeltaTime = 0;
        float TmpRate = 0;
        while (true)
        {
            DeltaTime += Mng_Timer.DeltaTime;
            TmpRate = DeltaTime / AnimTimeAppear;
            if (TmpRate > 1)
            {
                TmpRate = 1;
            }
            Color TmpColor = TmpPS.Color;
            TmpColor.a = TmpRate * MaxAlpha;
            TmpPS.Color = TmpColor;

            if (TmpRate >= 1)
            {
                DeltaTime = 0;
                break;
            }
            yield return new WaitForSeconds(0.01f);
        }

        yield return new WaitForSeconds(DelayTime);

        while (true)
        {
            DeltaTime += Mng_Timer.DeltaTime;
            TmpRate = DeltaTime / AnimTimeHide;
            Color TmpColor = TmpPS.Color;
            TmpColor.a = (1 - TmpRate) * MaxAlpha;
            TmpPS.Color = TmpColor;

            if (TmpRate >= 1)
            {
                break;
            }
            yield return new WaitForSeconds(0.01f);
        }

        TmpPS.SetColor(new Color(255, 255, 255, 0));
        TmpPS.gameObject.SetActive(false);
    }
    #endregion

    #region MP2 Zooming View Parts 관련 처리
    public void ShowSniperLight(bool IsLeft)
    {
        // Turns both lights off before starting the chosen side, so only that side is active. An
        // earlier light coroutine ends at its next cycle end only if its own object is inactive by
        // then.
        HideSniperLights();

        if (IsLeft)
        {
            StartCoroutine(ShowSniperLightInCoroutine(GO_SniperLightLeft));
        }
        else
        {
            StartCoroutine(ShowSniperLightInCoroutine(GO_SniperLightRight));
        }
    }

    /// <summary>
    /// Fades the shared material from fully transparent to the first loop colour over 0.1 s with a
    /// sine ease-out. It then loops every 0.25 s from the first colour to the second and back,
    /// since sin(π·rate) peaks at 0.125 s. The loop can exit only at a cycle end, and only when the
    /// light object is no longer active.
    /// </summary>
    private IEnumerator ShowSniperLightInCoroutine(GameObject TmpSniperLight)
    {
        TmpSniperLight.SetActive(true);

        Color ColorStart = Supporter.GetColorFromInteger(0, 0, 0, 0);
        Color ColorLoop0 = Supporter.GetColorFromInteger(145, 70, 70, 64);
        Color ColorLoop1 = Supporter.GetColorFromInteger(180, 70, 70, 64);

        float DeltaTime = 0;
        float AnimTime = 0.10f;

        while (true)
        {
            DeltaTime += Time.deltaTime;
            float Rate = DeltaTime / AnimTime;
            if (Rate > 1)
            {
                Rate = 1;
            }
            float AnimRate = Mathf.Sin(Rate * 0.5f * 3.1415927f);
            MT_SniperLights.SetColor("_Color", Color.Lerp(ColorStart, ColorLoop0, AnimRate));

            if (Rate >= 1)
            {
                break;
            }
            yield return new WaitForFixedUpdate();
        }

        // If the light was hidden during the fade-in, the loop is skipped and the material keeps
        // its last faded colour.
        if (TmpSniperLight.activeInHierarchy)
        {
            MT_SniperLights.SetColor("_Color", ColorLoop0);

            DeltaTime = 0;
            AnimTime = 0.25f;
            while (true)
            {
                DeltaTime += Time.deltaTime;
                float Rate = DeltaTime / AnimTime;
                if (Rate > 1)
                {
                    Rate = 1;
                }
                float AnimRate = Mathf.Sin(Rate * 3.1415927f);
                MT_SniperLights.SetColor("_Color", Color.Lerp(ColorLoop0, ColorLoop1, AnimRate));

                if (Rate >= 1)
                {
                    DeltaTime = 0;

                    if (!TmpSniperLight.activeInHierarchy)
                    {
                        break;
                    }
                }
                yield return new WaitForFixedUpdate();
            }
        }
    }

    /// <summary>
    /// Only deactivates the objects and leaves the material colour as it is. A running light
    /// coroutine ends at its next cycle end.
    /// </summary>
    public void HideSniperLights()
    {
        GO_SniperLightLeft.SetActive(false);
        GO_SniperLightRight.SetActive(false);
    }
    #endregion

    #region 출혈 이펙트 관련
    // Mdl_CharacterHuman - 오브젝트 잔존 출혈 이펙트 신규 처리 방식 - 플레이어, AI
    public void DecalBloodForHuman(GameObject TmpGO, Vector3 SpawnPos, Quaternion SpawnRot, Vector3 TmpDirection, PartOfBody partOfBody, GameObject TargetFountain)
    {
        // Nothing spawns unless blood is on, a fountain parent is given, and the hit part is None
        // or Body. Then a long blood fountain is spawned, in its black variant when black blood is
        // on.
        if (!Setting.OnBlood)
            return;

        if (TargetFountain != null)
        {
            if (partOfBody == PartOfBody.None || partOfBody == PartOfBody.Body)
            {
                GameObject TmpBloodFountainGO = null;
                if (!AManager.IsBlackBlood)
                    TmpBloodFountainGO = Mng_Pooling.instance.GetGameObject(PoolingListType.EffectsMiddle, "Effect_Blood_FountainLong", SpawnPos);
                else
                    TmpBloodFountainGO = Mng_Pooling.instance.GetGameObject(PoolingListType.EffectsMiddle, "Effect_Blood_FountainLong_Black", SpawnPos);

                if (TmpBloodFountainGO != null)
                {
                    // Faces away from TmpDirection, then is parented to TargetFountain so it moves
                    // with that object. Assigning transform.parent keeps the world rotation that
                    // LookAt just set.
                    TmpBloodFountainGO.transform.LookAt(SpawnPos - TmpDirection);
                    TmpBloodFountainGO.transform.parent = TargetFountain.transform;
                }
            }
        }
    }
    #endregion

    #region Network - HostServer의 PartnerClient의 피격 이팩트 처리
    public void SpawnPlayerBullet(Vector3 SpawnPos, Vector3 TmpDirection, int PopCount, int BulletType)
    {
        // Reversed, as in CreateBloodEffectByPlayer, so the effect ends up facing opposite to
        // TmpDirection.
        TmpDirection = TmpDirection.normalized;
        TmpDirection *= -1;

        string TmpObjName = string.Empty;

        // Bullet types 0 and 1 pick the effect object name. Any other value leaves the name empty.
        switch (BulletType)
        {
            case 0:
                TmpObjName = "EffectPlayerBullet_RankEpisode";
                break;
            case 1:
                TmpObjName = "EffectPlayerBullet_League";
                break;
        }

        // Fetched by object name with an empty pool key. PopRate is then set to -1 and PopCount to
        // the caller's count before the effect is turned.
        PopPooledParticle TmpEffect = Mng_Pooling.instance.GetGameObject(PoolingListType.EffectsMiddle, string.Empty, TmpObjName, SpawnPos).GetComponent<PopPooledParticle>();

        if (TmpEffect != null)
        {
            TmpEffect.PopRate = -1;
            TmpEffect.PopCount = PopCount;

            TmpEffect.transform.LookAt(SpawnPos + TmpDirection);
        }
    }
    #endregion
}
