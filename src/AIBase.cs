/*
 * Drives one pooled AI soldier, enemy or teammate, from spawn to death and back to the pool. Init
 * resets state and reads an EnemySheet. It then enables the steering components for ground spawns,
 * or leaves rooftop spawns to hand-rolled movement, lets the subclass build its model through
 * SetFBX, attaches a health bar and starts moving. Navigation messages, AISilence polling and
 * OnDamage change aiState and NextActionTime, and later polling compares NextActionTime with
 * Mng_Timer.PlayTime. Death hands the model to a ragdoll, frees map slots and calls Off.
 * Subclasses hook in through the empty virtual listener methods.
 */
using UnityEngine;

using Apex;
using Apex.Messages;
using Apex.Services;
using Apex.Steering;
using Apex.Steering.Components;

/// <summary>
/// Implements the navigation message handler so that OnEnable can subscribe this unit to the
/// steering message bus.
/// </summary>
public class AIBase : PoolingObject, IHandleMessage<UnitNavigationEventMessage>
{
    //--------------------------------------------------------------------------------------------------
    public Transform TfMy;
    /// <summary>
    /// Found in Init if unset. Stop makes it kinematic and StartMove makes it non-kinematic again.
    /// Gravity is enabled only for rooftop spawns.
    /// </summary>
    public Rigidbody rigidBody;
    /// <summary>
    /// Looked up once in Reset, where a null value marks the first run. Enabled only for ground
    /// units.
    /// </summary>
    protected SteerableUnitComponent SUC;
    /// <summary>
    /// Receives the MoveTo request in StartMove. StartSlowMode disables it for ground units and
    /// StopSlowMode enables it again.
    /// </summary>
    protected SteerForPathComponent SFPC;
    /// <summary>
    /// Its walkSpeed and runSpeed are rewritten from MovingSpeed and the time scale in Init and
    /// SetTimeScale. MoveOnRoofTop reads the same two values for rooftop units.
    /// </summary>
    protected HumanoidSpeedComponent HS;

    /// <summary>
    /// Reparented under TfMy in Init. CreateRagDoll destroys this component for assembled models,
    /// and OffOtherPoolingObjects returns it to its pool.
    /// </summary>
    public AIAnimation aiAnimation;
    /// <summary>
    /// Its Height places the health bar and arrow tag. It is cleared after the ragdoll takes over
    /// so that it is not released twice.
    /// </summary>
    public AIFBX aiFBX;
    /// <summary>
    /// Taken from the model object in Init rather than pooled on its own, which is why
    /// OffOtherPoolingObjects only drops the reference.
    /// </summary>
    public RagDoll ragDoll;
    //--------------------------------------------------------------------------------------------------
    public bool IsEnemy;
    /// <summary>
    /// When true, the model is not nested under the animation object, and CreateRagDoll destroys
    /// the animation component instead of moving the animation root.
    /// </summary>
    public bool IsAssembledFBX;
    //--------------------------------------------------------------------------------------------------
    protected Prg_HealthAI Prg_Health;
    /// <summary>
    /// Created lazily by CreateTag, at most once until it is released and set back to null.
    /// </summary>
    ArrowTag arrowTag;
    PoolingObject GO_Shadow;
    //--------------------------------------------------------------------------------------------------
    public int AIIndex;
    protected int FightIndex;
    /// <summary>
    /// A value of 0 or more makes Init consider a hide area. Reset sets it to -1.
    /// </summary>
    public int HideIndex;
    /// <summary>
    /// Decided by SetDontHideInHideArea from the wall check around the hide point.
    /// </summary>
    public bool DontHideInHideArea;
    /// <summary>
    /// Chooses walking or running in StartMove.
    /// </summary>
    public EnemyMovingPattern enemyMovingPattern;
    public float MaxHealth;
    /// <summary>
    /// Starts at MaxHealth, except for bosses with stored health. It can drop below zero in
    /// OnDamage, and the death branch handles that case.
    /// </summary>
    public float CurrentHealth;
    /// <summary>
    /// Base walk speed. The run speed is always three times this value, scaled by the timer's time
    /// scale.
    /// </summary>
    public float MovingSpeed;
    /// <summary>
    /// Delay added to NextActionTime when the damaged animation plays, so AISilence waits this long
    /// before the next action.
    /// </summary>
    public float DamagedAnimTime;
    /// <summary>
    /// Fraction of MaxHealth below which the unit cannot be killed; 0 turns this off. For example,
    /// 0.3 with MaxHealth 100 floors health at 30.
    /// </summary>
    public float RateHealthOfRunAway;
    /// <summary>
    /// Set from the sheet only for normal enemies in Mission or RankEpisode play whose goal is
    /// RunAway. Otherwise Init leaves it at 0 and RunAwayIndex at -1.
    /// </summary>
    protected float TimeOfRunAway;
    protected int RunAwayIndex;
    //--------------------------------------------------------------------------------------------------
    public AIState aiState;
    //--------------------------------------------------------------------------------------------------
    public bool Dead;
    /// <summary>
    /// Passed to the damaged animation. Idle and StartMove set it to true.
    /// </summary>
    public bool IsStanding;
    public bool IsStandingInHideArea;
    /// <summary>
    /// Chooses between the steering components (false) and MoveOnRoofTop (true) for every movement
    /// and stop call.
    /// </summary>
    public bool OnRooftop;
    /// <summary>
    /// Copied from GameManager in Init and cleared by StopSilenceTime. While it is set, WalkAndRun
    /// units walk instead of running.
    /// </summary>
    public bool OnSilenceTime;
    /// <summary>
    /// A Mng_Timer.PlayTime deadline. AISilence does not leave the Idle, Damaged or Search state
    /// before it.
    /// </summary>
    public float NextActionTime;
    public bool OnReserveAnimBrake;//move, run -> idle, search
    /// <summary>
    /// CanNotKill blocks further damage and trigger handling. Any value other than Off sends a
    /// damaged unit back to Move instead of Search.
    /// </summary>
    public RunAwayType runawayType;
    /// <summary>
    /// Chosen in StartMove. It selects runSpeed over walkSpeed for rooftop steps and Run over Walk
    /// in SetTimeScale.
    /// </summary>
    protected bool IsRun;
    //--------------------------------------------------------------------------------------------------
    protected bool OnSetTargetPosMoving;
    public Vector3 TargetPosMoving;//AI들 Move 중, 현재 이동해야 하는 위치
    //--------------------------------------------------------------------------------------------------
    protected string AssetBundleName_AIFBX;
    /// <summary>
    /// CreateRagDoll does nothing while this is null or empty. Reset empties it on every spawn.
    /// </summary>
    protected string FileName_RagDoll;
    //--------------------------------------------------------------------------------------------------
    float NextBloodTime;
    /// <summary>
    /// Set for bosses and middle bosses in Init. The first trigger entry consumes it through
    /// CloseUp, and BeRunAway cancels it.
    /// </summary>
    protected bool OnReserveCloseUp;
    //--------------------------------------------------------------------------------------------------
    public float SpawnTime;
    protected bool IsGirl;
    protected bool OnSpecialVoice;
    /// <summary>
    /// Position and rotation recorded by StartSlowMode.
    /// </summary>
    public Vector3 SlowModePos;
    public Quaternion SlowModeRot;
    //--------------------------------------------------------------------------------------------------
    void IHandleMessage<UnitNavigationEventMessage>.Handle(UnitNavigationEventMessage message)
    {
        // Every subscriber receives every navigation message, so messages for other entities or
        // ones already claimed are skipped.
        if (message.entity != gameObject || message.isHandled) return;

        // In and out of silence time alike, messages are acted on only while aiState is Move.
        // Units that are idle, searching, damaged or fighting ignore navigation events.
        if (OnSilenceTime) { if (aiState != AIState.Move) return; }
        else if (aiState != AIState.Move) return;
        //--------------------------------------------------
        if (message.eventCode == UnitNavigationEventMessage.Event.WaypointReached)
        {
            #region
            // A waypoint is claimed so that no other handler acts on it, and movement continues
            // along the path.
            message.isHandled = true;
            #endregion
        }
        else if (message.eventCode == UnitNavigationEventMessage.Event.DestinationReached)
        {
            #region
            message.isHandled = true;
            // Arrival is handed to the subclass, which chooses what to do next.
            MoveDestinationReachedListener();
            #endregion
        }
        else if (message.eventCode == UnitNavigationEventMessage.Event.Stuck ||
            message.eventCode == UnitNavigationEventMessage.Event.StoppedDestinationBlocked ||
            message.eventCode == UnitNavigationEventMessage.Event.StoppedNoRouteExists ||
            message.eventCode == UnitNavigationEventMessage.Event.StoppedUnitOutsideGrid ||
            message.eventCode == UnitNavigationEventMessage.Event.StoppedRequestDecayed)
        {
            #region
            // Five different stop and stuck outcomes are all treated the same way and passed to
            // MoveStuckListener.
            message.isHandled = true;
            MoveStuckListener();
            #endregion
        }
    }
    //--------------------------------------------------------------------------------------------------
    void Reset()
    {
        // The components are looked up only on the first reset. Later resets keep the references,
        // because the same pooled object is reused.
        if (SUC == null)
        {
            // SUC is fetched through UnityExtensions.As, while the other two use GetComponent.
            SUC = UnityExtensions.As<SteerableUnitComponent>(this);
            SFPC = GetComponent<SteerForPathComponent>();
            HS = GetComponent<HumanoidSpeedComponent>();
        }
        //--------------------------------------------------
        OffOtherPoolingObjects();
        //--------------------------------------------------
        CurrentHealth = 0f;
        RateHealthOfRunAway = 0f;
        aiState = AIState.None;
        Dead = false;
        IsStanding = true;
        OnRooftop = false;
        OnSilenceTime = false;
        NextActionTime = 0f;
        OnReserveAnimBrake = false;
        runawayType = RunAwayType.Off;
        OnSetTargetPosMoving = false;
        OnReserveCloseUp = false;
        //--------------------------------------------------
        AssetBundleName_AIFBX = string.Empty;
        FileName_RagDoll = string.Empty;
        //--------------------------------------------------
        NextBloodTime = 0f;
        //--------------------------------------------------
        AIIndex = -1;
        FightIndex = -1;
        HideIndex = -1;
        //--------------------------------------------------
        IsGirl = false;
        OnSpecialVoice = false;
        //--------------------------------------------------
        ResetMovingPos();
        // Runs last, so the subclass sees the base fields already reset.
        ResetListener();
        //--------------------------------------------------
    }
    protected virtual void ResetListener() { }
    //--------------------------------------------------------------------------------------------------
    public void Init(EnemySheet enemySheet, int TmpAIIndex, bool TmpIsEnemy, bool AssembledFBX)
    {
        //--------------------------------------------------
        if (TfMy == null)
        {
            // Cached on the first Init only. Reused objects keep the same transform.
            TfMy = transform;
        }
        if (rigidBody == null)
        {
            rigidBody = GetComponent<Rigidbody>();
        }
        //--------------------------------------------------
        Reset();
        //--------------------------------------------------
        AIIndex = TmpAIIndex;
        IsEnemy = TmpIsEnemy;
        IsAssembledFBX = AssembledFBX;
        //--------------------------------------------------
        SpawnTime = Mng_Timer.PlayTime;

        // Rooftop spawns fall under gravity and move by hand. Ground spawns disable gravity and
        // rely on the path steering. Any other spawn position leaves OnRooftop false from Reset
        // and leaves gravity unchanged.
        switch (enemySheet.spawnPosition)
        {
            #region
            case EnemySpawnPosition.OnGround:
                #region
                OnRooftop = false;
                //--------------------------------------------------
                if (rigidBody != null)
                {
                    rigidBody.useGravity = false;
                }
                #endregion
                break;
            case EnemySpawnPosition.OnRooftop:
                #region
                OnRooftop = true;
                //--------------------------------------------------
                if (rigidBody != null)
                {
                    rigidBody.useGravity = true;
                }
                #endregion
                break;
                #endregion
        }

        if (SUC != null)
        {
            // The three steering components are enabled exactly when the unit is not on a rooftop,
            // so rooftop units move only through MoveOnRoofTop.
            SUC.enabled = !OnRooftop;
        }
        if (SFPC != null)
        {
            SFPC.enabled = !OnRooftop;
        }
        if (HS != null)
        {
            HS.enabled = !OnRooftop;
        }
        //--------------------------------------------------
        //--------------------------------------------------------------------------------------------------        
        OnSilenceTime = GameManager.OnSilenceTime;
        // Silence state is copied at spawn, so units spawned during silence start with the silence
        // behaviour.
        enemyMovingPattern = enemySheet.movingPattern;
        FightIndex = enemySheet.FightIndex;
        HideIndex = enemySheet.HideIndex;
        if (HideIndex >= 0)
        {
            // The hide decision is made only when the sheet gives a hide index and the map section
            // already holds a hide slot for this unit. GetHideArea supplies the point, and
            // SetDontHideInHideArea tests it.
            if (Mng_Map.instance.mapSection.GeyMyHidePosIndex(AIIndex, IsEnemy) >= 0)
            {
                Vector3 TmpPos = Mng_Map.instance.mapSection.GetHideArea(TfMy.position, HideIndex, AIIndex, true);
                SetDontHideInHideArea(TmpPos);
            }
        }
        MaxHealth = enemySheet.MaxHealth;
        CurrentHealth = MaxHealth;
        // Bosses and middle bosses can resume with stored health when it is above zero. MaxHealth
        // stays unchanged, so a stored 400 of a 1000 maximum shows the bar at 0.4.
        if (IsEnemy)
        {
            if (enemySheet.enemyCategory == EnemyCategory.MiddleBoss || enemySheet.enemyCategory == EnemyCategory.Boss)
            {
                int BossIndex = Mng_Spawner.instance.GetIndexBossFinalData(enemySheet.enemyCategory, enemySheet.Appearance);
                if (BossIndex >= 0)
                {
                    float TmpHealth = Mng_Spawner.instance.listBossFinalData[BossIndex].Health.get();
                    if (TmpHealth > 0f)
                    {
                        CurrentHealth = TmpHealth;
                    }
                }
            }
        }
        MovingSpeed = enemySheet.MovingSpeed;
        // For example, MovingSpeed 2 with time scale 0.5 gives walkSpeed 1 and runSpeed 3.
        // SetTimeScale uses the same formula.
        HS.walkSpeed = (MovingSpeed * Mng_Timer.TimeScale);
        HS.runSpeed = ((MovingSpeed * 3f) * Mng_Timer.TimeScale);
        DamagedAnimTime = enemySheet.DamagedAnimTime;
        IsGirl = false;
        // Only a Boss with Appearance 2 sets IsGirl, which switches the hurt and death voices in
        // OnDamage to the player voice set.
        if (enemySheet.enemyCategory == EnemyCategory.Boss && enemySheet.Appearance == 2)
        {
            IsGirl = true;
        }
        // SetAbilities runs before SetFBX. The block below attaches the model only if SetFBX has
        // left aiAnimation and aiFBX set.
        SetAbilities(enemySheet);
        //--------------------------------------------------------------------------------------------------
        SetFBX();
        //--------------------------------------------------------------------------------------------------
        if (aiAnimation != null)
        {
            // The animation object is given the damaged-animation length and the current time
            // scale before it is placed at the unit's origin.
            aiAnimation.InitAnimTimeDamaged(DamagedAnimTime);
            aiAnimation.SetTimeScaleAnimAll(Mng_Timer.TimeScale);
            //-----
            aiAnimation.transform.localScale = Vector3.one;
            aiAnimation.transform.parent = TfMy;
            aiAnimation.transform.localPosition = Vector3.zero;
            aiAnimation.transform.localRotation = Quaternion.identity;
            //--------------------------------------------------
            if (aiFBX != null)
            {
                // A non-assembled model is nested under the animation object. An assembled one
                // keeps its own hierarchy.
                if (!AssembledFBX)
                {
                    aiFBX.transform.parent = aiAnimation.transform;
                    aiFBX.transform.localPosition = Vector3.zero;
                    aiFBX.transform.localRotation = Quaternion.identity;
                }
                aiFBX.Init(AssembledFBX, this);
                //-----
                ragDoll = aiFBX.GetComponent<RagDoll>();
                if (ragDoll != null)
                {
                    ragDoll.Init(TmpAIIndex);
                }
            }
        }
        //--------------------------------------------------------------------------------------------------
        RateHealthOfRunAway = 0f;
        OnReserveCloseUp = false;
        TimeOfRunAway = 0;
        RunAwayIndex = -1;
        // Only enemies use run-away rules. Bosses and middle bosses reserve a close-up camera
        // instead. Normal enemies get run-away timing only in Mission or RankEpisode play with the
        // RunAway goal.
        if (IsEnemy)
        {
            RateHealthOfRunAway = enemySheet.RateHealthOfRunAway;
            if (enemySheet.enemyCategory == EnemyCategory.Boss || enemySheet.enemyCategory == EnemyCategory.MiddleBoss)
            {
                OnReserveCloseUp = true;
            }
            else if (enemySheet.enemyCategory == EnemyCategory.Normal)
            {
                if (Mng_Scenes.instance.playData.playType == PlayType.Mission || Mng_Scenes.instance.playData.playType == PlayType.RankEpisode)
                {
                    if (Mng_Scenes.instance.playData.playGoalType == PlayGoalType.RunAway)
                    {
                        TimeOfRunAway = enemySheet.TimeOfRunAway;
                        RunAwayIndex = enemySheet.RunAwayIndex;
                    }
                }
            }
        }
        //--------------------------------------------------------------------------------------------------
        if (Prg_Health == null)
        {
            // The health bar prefab depends on the side. It is taken from the slow-effects pool at
            // the pooling holding position.
            string TmpPrefabName = string.Empty;
            if (TmpIsEnemy) { TmpPrefabName = "Prg_HealthAIEnemy"; }
            else { TmpPrefabName = "Prg_HealthAIMyTeam"; }
            Prg_Health = Mng_Pooling.instance.GetGameObject(PoolingListType.EffectsSlow, TmpPrefabName, CVPlay.GetPositionOfPoolingObjects()).GetComponent<Prg_HealthAI>();
        }
        if (Prg_Health != null)
        {
            // The bar is unparented, and Init receives the unit transform together with the model
            // height.
            Prg_Health.transform.parent = null;
            Prg_Health.Init(TfMy, aiFBX.Height);
            // The bar is updated at spawn only when health starts below the maximum, as with the
            // boss carry-over above.
            if (CurrentHealth < MaxHealth)
            {
                Prg_Health.Renew(CurrentHealth / MaxHealth);
            }
        }
        //--------------------------------------------------
        if (GO_Shadow != null)
        {
            GO_Shadow.transform.parent = TfMy;
            GO_Shadow.transform.localPosition = new Vector3(0, 0.025f, 0);
            GO_Shadow.transform.localRotation = Quaternion.identity;
        }
        //--------------------------------------------------------------------------------------------------
        if (!GameManager.OnStartingFight)
        {
            // Outside the fight start every unit begins moving. During the start, roughly 20%
            // move, and the rest go straight to the subclass's arrival logic as if they had
            // already arrived.
            Move();
        }
        else
        {
            if (Random.Range(0f, 1f) < 0.2f)
            {
                Move();
            }
            else
            {
                MoveDestinationReachedListener();
            }
        }
    }
    /// <summary>
    /// Subclass hook that receives the same sheet Init read.
    /// </summary>
    protected virtual void SetAbilities(EnemySheet enemySheet) { }
    /// <summary>
    /// Subclass hook. Init attaches the model, ragdoll and health-bar height only if aiAnimation
    /// and aiFBX are set when this returns.
    /// </summary>
    protected virtual void SetFBX() { }
    //--------------------------------------------------------------------------------------------------
    public void Search()
    {
        // An enemy stops and plays the search animation. The wait is capped at 1 second, so a
        // 2.4-second animation still waits only 1 second. A teammate skips searching and ends
        // silence at once.
        if (IsEnemy)
        {
            Stop();
            aiState = AIState.Search;
            float TmpAnimTime = aiAnimation.PlayAnim_Search();
            if (TmpAnimTime > 1f)
            {
                TmpAnimTime = 1f;
            }
            NextActionTime = Mng_Timer.PlayTime + TmpAnimTime;
        }
        else
        {
            StopSilenceTime();
        }
    }
    //--------------------------------------------------------------------------------------------------
    protected void AISilence()//Silence Enemy
    {
        // A polled silence-time state machine. Each timed branch acts only once PlayTime reaches
        // NextActionTime. Idle repeats idling 70% of the time and moves 30%. Damaged moves if
        // running away and searches otherwise. Search ends silence. Ground moves are finished by
        // navigation messages, and rooftop moves are stepped here.
        if (aiState == AIState.Idle)
        {
            #region
            if (Mng_Timer.PlayTime >= NextActionTime)
            {
                if (Random.Range(0f, 1f) <= 0.7f)
                {
                    Idle();
                }
                else
                {
                    Move();
                }
            }
            #endregion
        }
        else if (aiState == AIState.Damaged)
        {
            #region
            if (Mng_Timer.PlayTime >= NextActionTime)
            {
                if (runawayType != RunAwayType.Off)
                {
                    Move();
                }
                else
                {
                    Search();
                }
            }
            #endregion
        }
        else if (aiState == AIState.Search)
        {
            #region
            if (Mng_Timer.PlayTime >= NextActionTime)
            {
                StopSilenceTime();
            }
            #endregion
        }
        else if (aiState == AIState.Move)
        {
            #region
            if (OnRooftop)
            {
                MoveOnRoofTop();
            }
            #endregion
        }
    }
    /// <summary>
    /// Moves a rooftop unit one frame toward TargetPosMoving without navigation: it turns toward
    /// the target, steps forward by the walk or run speed, and reports arrival through the same
    /// listener as ground navigation.
    /// </summary>
    protected void MoveOnRoofTop()//실제적인 Move
    {
        Vector3 _TargetPos = TargetPosMoving;
        // The target is flattened to the unit's height, so both the angle test and the distance
        // are horizontal.
        _TargetPos.y = TfMy.position.y;
        // Within 35 degrees of the target the Euler angles are lerped. Otherwise LookAtTarget
        // slerps the rotation.
        if (Vector3.Angle(TfMy.forward, (_TargetPos - TfMy.position).normalized) < 35f)
        {
            Vector3 _direction = (_TargetPos - TfMy.position).normalized;
            Vector3 _LookRotation = Quaternion.LookRotation(_direction).eulerAngles;
            Vector3 _CurrentRotation = TfMy.eulerAngles;
            // Unwraps the angle before lerping. With the current yaw at 350 and the target yaw at
            // 10, the difference of 340 is at least 180, so the target becomes 370 and the lerp
            // crosses 360 instead of turning back through 180.
            if (Mathf.Abs(_CurrentRotation.y - _LookRotation.y) >= 180)
            {
                if (_CurrentRotation.y < 180) _LookRotation.y -= 360;
                else _LookRotation.y = 360 + _LookRotation.y;
            }
            if (Mathf.Abs(_CurrentRotation.x - _LookRotation.x) >= 180)
            {
                if (_CurrentRotation.x < 180) _LookRotation.x -= 360;
                else _LookRotation.x = 360 + _LookRotation.x;
            }
            // The lerp factor DeltaTime × 15 makes the turn follow the game timer rather than the
            // frame count.
            TfMy.eulerAngles = Vector3.Lerp(TfMy.eulerAngles, _LookRotation, Mng_Timer.DeltaTime * 15f);
        }
        else
        {
            LookAtTarget(_TargetPos);
        }
        //--------------------------------------------------
        TfMy.eulerAngles = new Vector3(0f, TfMy.eulerAngles.y, 0f);
        //--------------------------------------------------
        float TmpDisForCheck = Vector3.Distance(TfMy.position, _TargetPos);
        //--------------------------------------------------
        float _MovingSpeed = 0f;
        if (IsRun) { _MovingSpeed = HS.runSpeed; }
        else { _MovingSpeed = HS.walkSpeed; }
        // The step is speed × DeltaTime. For example, a runSpeed of 6 and DeltaTime 0.02 give
        // 0.12. If only 0.08 remains, the step is clamped to 0.08 and marked complete, so the unit
        // never overshoots.
        float _MovingSpeedByDeltaTime = _MovingSpeed * Mng_Timer.DeltaTime;
        //--------------------------------------------------
        bool OnComplete = false;
        if (_MovingSpeedByDeltaTime >= TmpDisForCheck)
        {
            _MovingSpeedByDeltaTime = TmpDisForCheck;
            OnComplete = true;
        }
        // The unit moves along its forward direction, not straight at the target, so while it is
        // still turning its path curves.
        TfMy.position += TfMy.forward * _MovingSpeedByDeltaTime;
        //--------------------------------------------------
        if (Vector3.Distance(TfMy.position, _TargetPos) <= .1f)
        {
            // Arrival is also accepted within 0.1 of the target, which covers the case where a
            // curving path never closes the last gap exactly.
            OnComplete = true;
        }
        //--------------------------------------------------
        if (OnComplete)
        {
            #region
            // Rooftop arrival goes to the same subclass listener as DestinationReached from
            // navigation.
            MoveDestinationReachedListener();
            #endregion
        }
    }
    //--------------------------------------------------------------------------------------------------
    void StopSilenceTime()
    {
        // Ends silence and clears the move target, so the next Move() picks a fresh one. Inside a
        // fight area, 70% of units hand over to the subclass and 30% move. Outside a fight area a
        // unit always moves.
        OnSilenceTime = false;
        ResetMovingPos();
        if (Mng_Map.instance.mapSection.IsInFightArea(TfMy.position, OnRooftop, IsEnemy))
        {
            if (Random.Range(0f, 1f) <= 0.7f)
            {
                StopSilenceTimeListener();
            }
            else
            {
                Move();
            }
        }
        else
        {
            Move();
        }
    }
    /// <summary>
    /// Subclass hook for units that stay in a fight area when silence ends.
    /// </summary>
    protected virtual void StopSilenceTimeListener() { }
    //--------------------------------------------------------------------------------------------------
    protected bool IsLookAtTarget(Vector3 TargetPos)
    {
        // The tolerance is 0.05 degrees, and the target is not flattened, so a height difference
        // alone can make this return false.
        if (Vector3.Angle(TfMy.forward, (TargetPos - TfMy.position).normalized) > .05f)
        {
            return false;
        }
        else
        {
            return true;
        }
    }
    protected void LookAtTarget(Vector3 TargetPos)
    {
        // A zero direction is skipped, because LookRotation has no direction to face when the
        // target equals the position.
        Vector3 _Direction = TargetPos - TfMy.position;
        if (_Direction != Vector3.zero)
        {
            Quaternion _LookRotation = Quaternion.LookRotation(_Direction);
            // Slerps at DeltaTime × 25 per frame, which is faster than the 15 used in
            // MoveOnRoofTop's Euler lerp.
            TfMy.rotation = Quaternion.Slerp(TfMy.rotation, _LookRotation, Mng_Timer.DeltaTime * 25f);
        }
    }
    /// <summary>
    /// Same as LookAtTarget, but the rotation is applied in a single frame.
    /// </summary>
    protected void LookAtTargetRightNow(Vector3 TargetPos)
    {
        Vector3 _Direction = TargetPos - TfMy.position;
        if (_Direction != Vector3.zero)
        {
            Quaternion _LookRotation = Quaternion.LookRotation(_Direction);
            TfMy.rotation = _LookRotation;
        }
    }
    //--------------------------------------------------------------------------------------------------
    public void StartSlowMode()
    {
        // Records the pose. Ground units also stop path steering and drop their velocity. Rooftop
        // units are left as they are.
        SlowModePos = TfMy.position;
        SlowModeRot = TfMy.rotation;
        //--------------------------------------------------
        if (!OnRooftop)
        {
            if (SFPC != null)
            {
                SFPC.enabled = false;
            }
            if (rigidBody != null)
            {
                rigidBody.velocity = Vector3.zero;
            }
        }
    }
    public void StopSlowMode()
    {
        // Only path steering is turned back on. The velocity zeroed in StartSlowMode is not
        // restored.
        if (!OnRooftop)
        {
            SFPC.enabled = true;
        }
    }
    //--------------------------------------------------------------------------------------------------
    protected void SetDontHideInHideArea(Vector3 TmpPos)
    {
        // Tests a sphere of radius 0.7, placed 1.05 above the hide point, against the wall layer.
        // If a wall is found, DontHideInHideArea is true only 20% of the time. With no wall it is
        // always true.
        if (Physics.CheckSphere(TmpPos + new Vector3(0f, 1.05f, 0f), .7f, Mng_Effect.instance.layerNormalWall))
        {
            if (Random.Range(0f, 1f) <= 0.2f)
            {
                DontHideInHideArea = true;
            }
            else
            {
                DontHideInHideArea = false;
            }
        }
        else
        {
            DontHideInHideArea = true;
        }
    }
    /// <summary>
    /// Casts three parallel rays from 1.4 above the unit, at its centre and 0.175 to each side
    /// along its local x axis, toward the target raised by 2.1. The reach is 2 unless
    /// WatchingPlayer asks for the full distance. Returns true if any ray hits the obstacle layer.
    /// </summary>
    protected bool IsHaveToStandUp(Vector3 TmpTargetPos, bool WatchingPlayer)
    {
        #region
        bool OnExist = false;
        //--------------------------------------------------
        TmpTargetPos.y += 2.1f;
        //--------------------------------------------------
        float TmpHeightOfMin = 1.4f;
        Vector3 TmpOriginPos = TfMy.position;
        TmpOriginPos.y += TmpHeightOfMin;
        Vector3 direction = (TmpTargetPos - TmpOriginPos).normalized;
        float LengthOfRay = 0.175f;
        float TmpLengthForCheck = 2f;
        if (WatchingPlayer) TmpLengthForCheck = Vector3.Distance(TmpTargetPos, TmpOriginPos);
        RaycastHit info;
        if (Physics.Raycast(TmpOriginPos, direction, out info, TmpLengthForCheck, Manager_Layer.instance.layer_ObstacleToEnemies))
        {
            OnExist = true;
        }
        else
        {
            // TransformPoint gives the side offset in world space. The height is then added in
            // world y, so the rays stay level whatever the unit's tilt.
            TmpOriginPos = TfMy.TransformPoint(-LengthOfRay, 0f, 0f);
            TmpOriginPos.y += TmpHeightOfMin;
            if (Physics.Raycast(TmpOriginPos, direction, out info, TmpLengthForCheck, Manager_Layer.instance.layer_ObstacleToEnemies))
            {
                OnExist = true;
            }
            else
            {
                TmpOriginPos = TfMy.TransformPoint(LengthOfRay, 0f, 0f);
                TmpOriginPos.y += TmpHeightOfMin;
                if (Physics.Raycast(TmpOriginPos, direction, out info, TmpLengthForCheck, Manager_Layer.instance.layer_ObstacleToEnemies))
                {
                    OnExist = true;
                }
            }
        }
        return OnExist;
        #endregion
    }
    /// <summary>
    /// Uses the same three-ray pattern toward player 0 raised by 2.1, starting from 2.1 above the
    /// unit with half the side offset, 0.0875. The reach is the full distance to the player.
    /// Returns false if any ray is blocked.
    /// </summary>
    protected bool CanSeePlayer()
    {
        #region
        bool OnExist = true;
        //--------------------------------------------------
        Vector3 TmpTargetPos = Mng_Players.instance.players[0].TfMy.position;
        TmpTargetPos.y += 2.1f;
        //--------------------------------------------------
        float TmpHeightOfMin = 2f * 1.05f;
        Vector3 TmpOriginPos = TfMy.position;
        TmpOriginPos.y += TmpHeightOfMin;
        Vector3 direction = (TmpTargetPos - TmpOriginPos).normalized;
        float LengthOfRay = 0.175f * 0.5f;
        float TmpLengthForCheck = Vector3.Distance(TmpTargetPos, TmpOriginPos);
        RaycastHit info;
        if (Physics.Raycast(TmpOriginPos, direction, out info, TmpLengthForCheck, Manager_Layer.instance.layer_ObstacleToEnemies))
        {
            OnExist = false;
        }
        else
        {
            TmpOriginPos = TfMy.TransformPoint(-LengthOfRay, 0f, 0f);
            TmpOriginPos.y += TmpHeightOfMin;
            if (Physics.Raycast(TmpOriginPos, direction, out info, TmpLengthForCheck, Manager_Layer.instance.layer_ObstacleToEnemies))
            {
                OnExist = false;
            }
            else
            {
                TmpOriginPos = TfMy.TransformPoint(LengthOfRay, 0f, 0f);
                TmpOriginPos.y += TmpHeightOfMin;
                if (Physics.Raycast(TmpOriginPos, direction, out info, TmpLengthForCheck, Manager_Layer.instance.layer_ObstacleToEnemies))
                {
                    OnExist = false;
                }
            }
        }
        return OnExist;
        #endregion
    }
    //--------------------------------------------------------------------------------------------------
    protected void Stop()
    {
        // Velocity is zeroed before the body is made kinematic, because Unity does not support
        // setting velocity on a kinematic body.
        if (rigidBody != null)
        {
            if (!rigidBody.isKinematic)
            {
                rigidBody.velocity = Vector3.zero;
            }
            rigidBody.isKinematic = true;
        }
        if (!OnRooftop)
        {
            // Steering is stopped only when it has a unit, so a unit without one skips these
            // calls.
            if (SUC != null && SUC._unit != null)
            {
                SUC.Stop();
                SUC.StopMovement();
            }
            if (SFPC != null)
            {
                SFPC.Stop();
            }
        }
        // Subclass hook that runs after every stop, including the stops made by Idle, Search,
        // damage and death.
        StopListener();
    }
    protected virtual void StopListener() { }
    /// <summary>
    /// Half the time the normal idle plays 2 to 4 times, since Random.Range with integers excludes
    /// 5. Otherwise the special idle plays. For example, a 1.5-second idle repeated 3 times sets
    /// NextActionTime 4.5 seconds ahead.
    /// </summary>
    protected void Idle()
    {
        Stop();
        aiState = AIState.Idle;
        IsStanding = true;
        //--------------------------------------------------
        float TmpAnimTime = 0f;
        if (Random.Range(0f, 1f) < 0.5f) { TmpAnimTime = aiAnimation.PlayAnim_IdleNormal(true) * Random.Range(2, 5); }
        else { TmpAnimTime = aiAnimation.PlayAnimIdleSpecial(); }
        //--------------------------------------------------
        NextActionTime = Mng_Timer.PlayTime + TmpAnimTime;
    }
    /// <summary>
    /// Reuses the stored target when the flag says one is set. Otherwise the subclass's
    /// SetTargetPosMoving chooses one first.
    /// </summary>
    public void Move()
    {
        if (!OnSetTargetPosMoving)
        {
            SetTargetPosMoving();
        }
        StartMove();
    }
    public void Move(Vector3 TmpTargetPos)//플레이어 레인지 밖의 적만 무작위 좌표가 아닌 해당 위치로 이동
    {
        // Takes the target as given and leaves OnSetTargetPosMoving unchanged.
        TargetPosMoving = TmpTargetPos;
        StartMove();
    }
    /// <summary>
    /// Starts movement toward TargetPosMoving. It enters the Move state, picks walk or run from the
    /// pattern and silence state, plays the matching animation, and issues the path request for
    /// ground units.
    /// </summary>
    void StartMove()
    {
        aiState = AIState.Move;
        IsStanding = true;
        //--------------------------------------------------
        if (rigidBody != null)
        {
            // A non-kinematic body is needed for movement. Stop made it kinematic.
            rigidBody.isKinematic = false;
        }
        if (!OnRooftop)
        {
            SUC.enabled = true;
            // The path's remaining distance is cleared before MoveTo issues the new request.
            SFPC._remainingTotalDistance = 0f;
        }
        OnReserveAnimBrake = true;
        //--------------------------------------------------
        IsRun = false;
        // WalkAndRun runs except in silence time. OnlyWalk and OnlyRun are fixed. Any other
        // pattern walks, because IsRun was cleared just before.
        switch (enemyMovingPattern)
        {
            case EnemyMovingPattern.WalkAndRun:
                {
                    if (!OnSilenceTime)
                    {
                        IsRun = true;
                    }
                    else
                    {
                        IsRun = false;
                    }
                }
                break;
            case EnemyMovingPattern.OnlyWalk:
                {
                    IsRun = false;
                }
                break;
            case EnemyMovingPattern.OnlyRun:
                {
                    IsRun = true;
                }
                break;
        }
        if (IsRun)
        {
            aiAnimation.PlayAnim_Run();
            if (!OnRooftop)
            {
                HS.Run();
            }
        }
        else
        {
            aiAnimation.PlayAnim_Walk();
            if (!OnRooftop)
            {
                HS.Walk();
            }
        }
        //--------------------------------------------------
        if (!OnRooftop)
        {
            // Only ground units get a path request. Rooftop units are stepped by MoveOnRoofTop
            // instead.
            SFPC.MoveTo(TargetPosMoving, false);
        }
        //--------------------------------------------------
        StartMoveListener();
        //--------------------------------------------------
    }
    protected virtual void StartMoveListener() { }
    //--------------------------------------------------------------------------------------------------
    public void ResetMovingPos()
    {
        // Clears the target choice and parks the target on the current position until a new one is
        // set.
        OnSetTargetPosMoving = false;
        TargetPosMoving = TfMy.position;
    }
    /// <summary>
    /// Subclass hook that chooses TargetPosMoving for Move().
    /// </summary>
    protected virtual void SetTargetPosMoving() { }
    /// <summary>
    /// Looks up this unit's hide slot in the enemy or teammate list and flattens the slot position
    /// to the given height. Returns true within 1 horizontal unit, or for any slot when
    /// CheckDistance is false. Returns false when no slot exists.
    /// </summary>
    protected bool IsInHideArea(Vector3 CurrentPos, bool CheckDistance = true)
    {
        bool OnExist = false;
        int HideAreaIndex = Mng_Map.instance.mapSection.GeyMyHidePosIndex(AIIndex, IsEnemy);
        if (HideAreaIndex >= 0)
        {
            Vector3 TmpPos;
            if (IsEnemy) { TmpPos = Mng_Map.instance.mapSection.hideArea[HideAreaIndex].Area.transform.position; }
            else { TmpPos = Mng_Map.instance.mapSection.myteamhideArea[HideAreaIndex].Area.transform.position; }
            TmpPos.y = CurrentPos.y;
            if (CheckDistance)
            {
                if (Vector3.Distance(CurrentPos, TmpPos) <= 1f) { OnExist = true; }
            }
            else
            {
                OnExist = true;
            }
        }
        return OnExist;
    }
    //--------------------------------------------------------------------------------------------------
    public void OnDamage(int playerIndex, float TmpDamage, Vector3 HitPos, Vector3 direction, PartOfBody enemyPart, string TmpPartName, BulletType bulletType, int TmpBulletType, AIAttackType TmpAttackType = AIAttackType.Sniper)
    {
        // Hits are ignored once health is gone, when the unit is CanNotKill, or after it is dead.
        if (CurrentHealth <= 0f || runawayType == RunAwayType.CanNotKill) return;
        if(Dead == true)
        {
            return;
        }
        //--------------------------------------------------
        if (playerIndex >= 0 || Mng_Timer.PlayTime >= NextBloodTime)
        {
            // Player hits always spawn blood. AI hits spawn blood only when at least a second has
            // passed since the last one, and player hits also push that timer forward.
            if (playerIndex >= 0)
            {
                Mng_Effect.instance.CreateBloodEffectByPlayer(HitPos, direction, TmpBulletType);
            }
            else
            {
                Mng_Effect.instance.CreateBloodEffectByAI(HitPos, direction);
            }
            NextBloodTime = Mng_Timer.PlayTime + 1f;
        }
        //--------------------------------------------------
        float AppliedDamage = TmpDamage;
        // Only damage up to the remaining health is credited to the shooter. For example, 30
        // health and a 50 hit credits 30, and CurrentHealth becomes -20.
        if (AppliedDamage > CurrentHealth)
        {
            AppliedDamage = CurrentHealth;
        }
        Mng_Players.instance.AddAccumulatedDamage(playerIndex, AppliedDamage);
        CurrentHealth -= TmpDamage;
        if (Prg_Health != null)
        {
            Prg_Health.Renew(CurrentHealth / MaxHealth);
        }

        // A run-away unit is floored at its threshold. With MaxHealth 100 and a rate of 0.25, a
        // drop to 10 becomes 25. The unit then becomes CanNotKill and loses its health bar, and it
        // survives this hit.
        if (RateHealthOfRunAway > 0f)
        {
            if (CurrentHealth <= MaxHealth * RateHealthOfRunAway)
            {
                CurrentHealth = MaxHealth * RateHealthOfRunAway;
                BeRunAway(RunAwayType.CanNotKill);
            }
        }
        //--------------------------------------------------------------------------------------------------
        if (playerIndex >= 0)
        {
            // Blood decals are placed only for sniper hits by a valid player index. Player 0 uses
            // the main camera's rotation, and other players use a rotation taken from their own
            // object. On a killing hit the decal also receives the ragdoll's matching body part.
            if (playerIndex < Mng_Players.instance.playerDatas.Length)
            {
                if (TmpAttackType == AIAttackType.Sniper)
                {
                    GameObject HolePartObj = null;
                    Quaternion _Rotation;
                    if (playerIndex == 0)
                    {
                        _Rotation = Mng_Controller.instance.CameraMain.transform.rotation;
                    }
                    else
                    {
                        _Rotation = Mng_Players.instance.players[playerIndex].CA.transform.rotation;
                    }
                    if (CurrentHealth <= 0f)
                    {
                        HolePartObj = ragDoll.GetPartGameObject(enemyPart);
                    }
                    Mng_Effect.instance.DecalBloodForHuman(aiFBX.gameObject, HitPos, _Rotation, direction, enemyPart, HolePartObj);
                }
            }
        }
        //--------------------------------------------------------------------------------------------------
        Mng_Players.instance.AddHitPart(playerIndex, enemyPart);
        //--------------------------------------------------------------------------------------------------
        if (playerIndex >= 0)
        {
            // Integer Random.Range excludes the upper bound, so the hit sounds use indices 0 to 8
            // and the voices 0 to 11. When OnStopAll is set, the final-shot and death sets play
            // instead, regardless of the attack type.
            if (!GameManager.OnStopAll)
            {
                if (TmpAttackType == AIAttackType.Sniper)
                {
                    int RandomIndex = Random.Range(0, 9);
                    Mng_Audios.instance.PlayOneShotAudioDelayWithAssetBundleInPlay(Mng_Text.CombineString("NormalShotHit_", RandomIndex.ToString()), 1f, .05f, true);
                    if (!IsGirl)
                    {
                        RandomIndex = Random.Range(0, 12);
                        Mng_Audios.instance.PlayOneShotAudioDelayWithAssetBundleInPlay(Mng_Text.CombineString("Voice_Enemy_Damaged_", RandomIndex.ToString()), 1f, 0.1f, true);
                    }
                    else
                    {
                        Mng_Audios.instance.PlayOneShotAudioInPlay(Mng_Text.CombineString("Voice_Player_Damaged_", Random.Range(0, 12).ToString()), true);
                    }
                }
            }
            else
            {
                Mng_Audios.instance.PlayOneShotAudioInPlay(Mng_Text.CombineString("FinalShotHit_", Random.Range(0, 3).ToString()), 1f, true);
                if (!IsGirl)
                {
                    Mng_Audios.instance.PlayOneShotAudioInPlay(Mng_Text.CombineString("Voice_Enemy_Die_", Random.Range(0, 4).ToString()), true);
                }
                else
                {
                    Mng_Audios.instance.PlayOneShotAudioInPlay(Mng_Text.CombineString("Voice_Player_Die_", Random.Range(0, 7).ToString()), true);
                }
            }
        }
        //--------------------------------------------------------------------------------------------------
        if (CurrentHealth > 0f)
        {
            // A surviving unit hit by AI-to-AI fire shows the damaged animation only about 10% of
            // the time. The subclass hears the decision first. When the animation does show, the
            // unit stops and waits DamagedAnimTime in the Damaged state.
            bool ShowDamagedAnim = true;
            if (bulletType == BulletType.AIToAI)
            {
                if (Random.Range(0f, 1f) <= 0.9f)
                {
                    ShowDamagedAnim = false;
                }
            }
            OnDamageListener(ShowDamagedAnim, direction);
            if (ShowDamagedAnim)
            {
                Stop();
                aiState = AIState.Damaged;
                NextActionTime = Mng_Timer.PlayTime + DamagedAnimTime;
                aiAnimation.PlayAnim_Damaged(IsStanding);
            }
            
        }
        else
        {
            //--------------------------------------------------
            Stop();
            // Bonus gold is given only for headshot kills on enemies by player 0.
            if (playerIndex == 0)
            {
                if (IsEnemy)
                {
                    if (enemyPart == PartOfBody.Head)
                    {
                        Mng_Players.instance.AddBonusGold(HitPos, direction);
                    }
                }
            }
            //--------------------------------------------------
            if (aiState == AIState.Move)
            {
                // aiState still holds its state from before the hit, because Stop does not change
                // it. A unit killed while moving therefore counts toward the shooter's moving
                // kills.
                if (playerIndex >= 0)
                {
                    if (playerIndex < Mng_Players.instance.playerDatas.Length)
                    {
                        Mng_Players.instance.playerDatas[playerIndex].MovingKillCount.Add(1);
                    }
                }
            }
            // Kill count and score are recorded for every killing hit, whatever the player index.
            Mng_Players.instance.AddKillCount(playerIndex, enemyPart);
            Mng_Players.instance.AddScore(playerIndex, enemyPart, HitPos, direction);
            //--------------------------------------------------
            OnDieListener(playerIndex, enemyPart);
            CreateRagDollListener(direction);
            CreateRagDoll(direction, TmpPartName, enemyPart, HitPos);
            Die();
        }
    }
    protected virtual void OnDamageListener(bool ShowDamagedAnim, Vector3 direction) { }
    protected virtual void OnDieListener(int PlayerIndex, PartOfBody partofBody) { }
    //--------------------------------------------------------------------------------------------------
    public void BeRunAway(RunAwayType TmpRunAwayType)
    {
        // Records the new type and cancels any pending close-up. Only CanNotKill has further
        // effects here.
        runawayType = TmpRunAwayType;
        OnReserveCloseUp = false;
        if (runawayType == RunAwayType.CanNotKill)
        {
            // When no listed enemies remain and the enemy count is at most 1, the game-wide
            // run-away flag is raised.
            if (Mng_Spawner.instance.listEnemies.Count <= 0 && Mng_Spawner.instance.CountOfEnemies <= 1)
            {
                GameManager.OnRunAway = true;
            }
            //--------------------------------------------------

            if (arrowTag != null)
                arrowTag.Off();
            // The tag and health bar are released and their references cleared, so
            // OffOtherPoolingObjects does not release them again later.
            arrowTag = null;
            if (Prg_Health != null)
            {
                Prg_Health.Off();                    
            }
            Prg_Health = null;
        }
    }
    //--------------------------------------------------------------------------------------------------
    protected void CreateRagDoll(Vector3 TmpDirection, string partName, PartOfBody enemyPart, Vector3 HitPos)
    {
        // Runs only when a model, a ragdoll and a ragdoll file name are all present; otherwise the
        // dying unit simply goes to Off with its model.
        if (aiFBX != null && ragDoll != null && !string.IsNullOrEmpty(FileName_RagDoll))
        {
            aiAnimation.AnimationController.Stop();
            if (IsAssembledFBX)
            {
                aiAnimation.transform.parent = null;
                // Destroy is given the component, so only the AIAnimation component is removed.
                // Its object is detached first, so it no longer follows the unit.
                Destroy(aiAnimation);
                aiAnimation = null;
            }
            else
            {
                // For models that are not assembled, the animated skeleton moves under the ragdoll
                // object before the model is hidden.
                aiFBX.Tf_RootAnimation.parent = ragDoll.transform;
            }
            aiFBX.SetActive(false);
            //-----
            ragDoll.transform.parent = null;
            ragDoll.SetActive(true);
            ragDoll.AddForce(enemyPart, TmpDirection);
            // The ragdoll takes the ragdoll layer and is pushed according to the hit body part and
            // direction.
            Supporter.CopyLayer(Manager_Layer.instance.layer_RagDoll.gameObject, ragDoll.gameObject);
            //-----
            aiFBX = null;
            ragDoll = null;
        }
    }
    //--------------------------------------------------
    protected virtual void CreateRagDollListener(Vector3 direction) { }
    //--------------------------------------------------
    protected void Die()
    {
        // Marks the unit dead and frees its hide, sniper and bomb slots for other units before the
        // subclass hook runs and Off is called.
        Dead = true;
        Mng_Map.instance.mapSection.ResetMyHideArea(AIIndex, IsEnemy);
        Mng_Map.instance.mapSection.ResetMySniperArea(AIIndex);
        Mng_Map.instance.mapSection.ResetMyBombArea(AIIndex);
        DieListener();
        Off();
    }
    protected virtual void DieListener() { }
    //--------------------------------------------------------------------------------------------------
    public override void OffListener()
    {
        // Reset releases the pooled helpers and restores the defaults, leaving the object ready
        // for the next Init.
        Reset();
    }
    /// <summary>
    /// Returns each pooled helper through Off and clears its reference, so a second call finds
    /// nothing to release. The ragdoll reference is only dropped, because it lives on the model.
    /// </summary>
    void OffOtherPoolingObjects()
    {
        //--------------------------------------------------
        if (aiAnimation != null)
        {
            aiAnimation.Off();
            aiAnimation = null;
        }
        //--------------------------------------------------
        if (aiFBX != null)
        {
            aiFBX.Off();
            aiFBX = null;
        }
        ragDoll = null;
        //--------------------------------------------------
        if (Prg_Health != null)
        {
            Prg_Health.Off();
            Prg_Health = null;
        }
        //--------------------------------------------------
        if (arrowTag != null)
        {
            arrowTag.Off();
            arrowTag = null;
        }
        //--------------------------------------------------
        if (GO_Shadow != null)
        {
            GO_Shadow.Off();
            GO_Shadow = null;
        }
        //--------------------------------------------------
        OffOtherPoolingObjectsListener();
        //--------------------------------------------------
    }
    protected virtual void OffOtherPoolingObjectsListener() { }
    //--------------------------------------------------------------------------------------------------
    protected void CloseUp()
    {
        // Aims the close-up camera 0.75 below the model's head position. Clearing the flag makes
        // the close-up happen once per spawn.
        Mng_Controller.instance.CloseUpCamera(gameObject, aiFBX.GetHeadPos() - new Vector3(0f, .75f, 0f) , CloseUpType.Enemy);
        OnReserveCloseUp = false;
    }
    /// <summary>
    /// Trigger entries are ignored for CanNotKill or dead units. A reserved close-up fires on the
    /// first entry. Entering an EnemyTag trigger reveals the arrow tag if one exists.
    /// </summary>
    void OnTriggerEnter(Collider other)
    {
        if (runawayType == RunAwayType.CanNotKill || Dead == true) return;
        //--------------------------------------------------
        if (OnReserveCloseUp)
        {
            CloseUp();
        }
        //--------------------------------------------------
        if (other.CompareTag("EnemyTag"))
        {
            ShowTag();
        }
    }
    protected void CreateTag(eIndex_PoolingObject AnimIndex)
    {
        CreateTag((int)AnimIndex);
    }
    /// <summary>
    /// Creates at most one tag, and only when a model exists. Animation indices 4 and 5 start
    /// visible. Any other index starts hidden until ShowTag is called, for example from an EnemyTag
    /// trigger.
    /// </summary>
    protected void CreateTag(int AnimIndex)
    {
        if (arrowTag == null)
        {
            if (aiFBX != null)
            {
                arrowTag = Mng_Pooling.instance.GetGameObject(PoolingListType.EffectsSlow, "ArrowTag", CVPlay.GetPositionOfPoolingObjects()).GetComponent<ArrowTag>();
                if (arrowTag != null)
                {
                    arrowTag.Init(TfMy, aiFBX.Height);
                    arrowTag.SetAnim(AnimIndex);
                    if (AnimIndex == 4 || AnimIndex == 5)
                    {
                        arrowTag.Show();
                    }
                    else
                    {
                        arrowTag.Hide();
                    }
                }
            }
        }
    }
    /// <summary>
    /// Does nothing when no tag has been created.
    /// </summary>
    public void ShowTag()
    {
        if (arrowTag != null)
        {
            arrowTag.Show();
        }
    }
    //--------------------------------------------------------------------------------------------------
    protected virtual void MoveDestinationReachedListener() { }
    //--------------------------------------------------
    protected virtual void MoveStuckListener() { }
    //--------------------------------------------------------------------------------------------------
    void OnEnable()
    {
        // Subscribing on enable and unsubscribing on disable means a unit waiting in the pool
        // receives no navigation messages.
        GameServices.messageBus.Subscribe<UnitNavigationEventMessage>(this);
    }
    void OnDisable()
    {
        GameServices.messageBus.Unsubscribe<UnitNavigationEventMessage>(this);
    }
    //--------------------------------------------------------------------------------------------------
    public void SetTimeScale(float TmpTimeScale)
    {
        // Rescales animation and speeds with the same formula as Init. Ground units call Run or
        // Walk again to match the current IsRun.
        aiAnimation.SetTimeScaleAnimAll(TmpTimeScale);
        //-----
        HS.walkSpeed = MovingSpeed * TmpTimeScale;
        HS.runSpeed = (MovingSpeed * 3) * TmpTimeScale;
        if (IsRun)
        {
            if (!OnRooftop)
            {
                HS.Run();
            }
        }
        else
        {
            if (!OnRooftop)
            {
                HS.Walk();
            }
        }
    }
    //--------------------------------------------------------------------------------------------------
    protected float GetForceOfWeaponFbx(EnemyWeaponType enemyWeaponType)
    {
        // Returns a random force only while the unit is attacking, getting ready to attack,
        // reloading or damaged. Pistol-class and rifle weapons give 8 to 12, the sniper rifle 5 to
        // 10, and the Gatling and bazooka 2 to 5. Other states and weapons give 0.
        float TmpReturn = 0f;
        if (aiState == AIState.Attack || aiState == AIState.AttackReady || aiState == AIState.Reload || aiState == AIState.Damaged)
        {
            switch (enemyWeaponType)
            {
                case EnemyWeaponType.Colt:
                    TmpReturn = Random.Range(8f, 12f);
                    break;
                case EnemyWeaponType.Lamington:
                    TmpReturn = Random.Range(8f, 12f);
                    break;
                case EnemyWeaponType.MP40:
                    TmpReturn = Random.Range(8f, 12f);
                    break;
                case EnemyWeaponType.AK47:
                    TmpReturn = Random.Range(8f, 12f);
                    break;
                case EnemyWeaponType.M24SWS:
                    TmpReturn = Random.Range(5f, 10f);
                    break;
                case EnemyWeaponType.Gatling0:
                    TmpReturn = Random.Range(2f, 5f);
                    break;
                case EnemyWeaponType.Bazooka0:
                    TmpReturn = Random.Range(2f, 5f);
                    break;
            }
        }
        return TmpReturn;
    }
    protected AudioClip GetAudioClipFire(EnemyWeaponType TmpEnemyWeaponType) 
    {
        AudioClip TmpAudioClip = null;
        // Weapon types not listed below leave AudioName empty before the lookup.
        string AudioName = string.Empty;
        switch(TmpEnemyWeaponType)
        {
            case EnemyWeaponType.Colt:
                AudioName = "Play_Enemy_Pistol_0";
                break;
            case EnemyWeaponType.Lamington:
                AudioName = "Play_Enemy_Lamington_0";
                break;
            case EnemyWeaponType.MP40:
                AudioName = "Play_Enemy_MP40_0";
                break;
            case EnemyWeaponType.AK47:
                AudioName = "Play_Enemy_AK47_0";
                break;
            case EnemyWeaponType.M24SWS:
                AudioName = "Play_Enemy_Sniper_0";
                break;
            case EnemyWeaponType.Bazooka0:
                AudioName = "Play_Enemy_Bazooka_Fire";
                break;
            case EnemyWeaponType.Gatling0:
                AudioName = "Play_Enemy_Gatling_0";
                break;
        }
        // The clip is fetched by name from Manager_Resources in the "audio_play" group.
        TmpAudioClip = Manager_Resources.instance.GetAudioClip(AudioName, "audio_play");
        return TmpAudioClip;
    }
    protected float GetAudioClipVolume(EnemyWeaponType TmpEnemyWeaponType)
    {
        // All weapons play at 0.5 except Lamington, which plays at 0.25.
        float _TmpVolume = 0.5f;
        if(TmpEnemyWeaponType == EnemyWeaponType.Lamington)
        {
            _TmpVolume = 0.25f;
        }
        return _TmpVolume;
    }
}
