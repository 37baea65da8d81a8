/*
 * Drives an enemy's clip-based animation by passing each idle, search, walk, run and combat clip
 * with a wrap mode to the base class's SetAnimatiomClip once, then picking clips to play on
 * request. The play methods return clip lengths so callers can time their own states. Combat clips
 * come from two EnemyAnim sets, one for the standing pose and one for the sitting pose. Within a
 * set, the clip is chosen by turning a target angle into one of four aim bands with
 * GetAttackAnimIndexByTargetAngle. Init is guarded, so Start and the idle play methods can each
 * call it in either order. The timing setters pass a duration for reload, damage and attack clips
 * to the base class's SetAnimationTime, and they dereference both pose sets.
 */
using UnityEngine;

public class AIAnimation : AnimationParent {

    /// <summary>
    /// Pool of normal idle clips, one chosen at random per play; it must hold at least one clip,
    /// because Random.Range(0, 0) returns 0 and indexing an empty array throws.
    /// </summary>
    public AnimationClip[] AC_IdleNormal;
    /// <summary>
    /// Optional one-shot idle variations; when this is null or empty, PlayAnimIdleSpecial falls
    /// back to a normal idle instead.
    /// </summary>
    public AnimationClip[] AC_IdleSpecial;
    public AnimationClip[] AC_Search;
    public AnimationClip[] AC_Walk;
    public AnimationClip[] AC_Run;
    /// <summary>
    /// Combat clips for the standing pose; the timing and combat methods read AnimStand and AnimSit
    /// without null checks, so both must be assigned before those methods run.
    /// </summary>
    public EnemyAnim AnimStand;
    /// <summary>
    /// Besides the sitting pose's own clips, this set supplies the hide-ready and hide-reload clips
    /// used when a standing enemy hides.
    /// </summary>
    public EnemyAnim AnimSit;
    public SkinnedMeshRenderer SMR;
    /// <summary>
    /// Set by the first Init call, so clip setup runs once per component whichever caller reaches
    /// it first.
    /// </summary>
    bool OnInit = false;

    void Start()
    {
        Init();
    }

    void Init()
    {
        if (OnInit) return; OnInit = true;
        SetAnimatiomClip(AC_IdleNormal, WrapMode.Loop);
        SetAnimatiomClip(AC_IdleSpecial, WrapMode.Once);
        SetAnimatiomClip(AC_Search, WrapMode.Loop);
        SetAnimatiomClip(AC_Walk, WrapMode.Loop);
        SetAnimatiomClip(AC_Run, WrapMode.Loop);
        // The pose sets are optional here, unlike in the later methods that read their clips
        // directly.
        if (AnimStand != null) InitAnimation(AnimStand);
        if (AnimSit != null) InitAnimation(AnimSit);
    }

    /// <summary>
    /// Gives the same duration to the standing appear-reload clip and to both sitting reload clips;
    /// a standing enemy that hides while reloading plays the sitting hide-reload clip, so that case
    /// is covered too.
    /// </summary>
    public void InitAnimTimeReload(float ReloadTime)
    {
        CheckAnimationController();
        SetAnimationTime(AnimStand.AC_ReloadAppear, ReloadTime);
        SetAnimationTime(AnimSit.AC_ReloadHide, ReloadTime);
        SetAnimationTime(AnimSit.AC_ReloadAppear, ReloadTime);
    }
    /// <summary>
    /// Every damaged clip of both poses receives DamagedTime, so whichever clip PlayAnim_Damaged
    /// picks at random has been given the same value.
    /// </summary>
    public void InitAnimTimeDamaged(float DamagedTime)
    {
        CheckAnimationController();
        for (int i = 0; i < AnimStand.AC_Damaged.Length; i++)
            SetAnimationTime(AnimStand.AC_Damaged[i], DamagedTime);
        for (int i = 0; i < AnimSit.AC_Damaged.Length; i++)
            SetAnimationTime(AnimSit.AC_Damaged[i], DamagedTime);
    }

    /// <summary>
    /// Ready and hide-ready clips, which hold between actions, get Loop; attack and reload clips
    /// play once, and damage clips get PingPong.
    /// </summary>
    void InitAnimation(EnemyAnim enemyAnim)
    {
        SetAnimatiomClip(enemyAnim.AC_AttackUp_30, WrapMode.Once);
        SetAnimatiomClip(enemyAnim.AC_ReadyUp_30, WrapMode.Loop);
        SetAnimatiomClip(enemyAnim.AC_AttackUp_15, WrapMode.Once);
        SetAnimatiomClip(enemyAnim.AC_ReadyUp_15, WrapMode.Loop);
        SetAnimatiomClip(enemyAnim.AC_AttackUp_0, WrapMode.Once);
        SetAnimatiomClip(enemyAnim.AC_ReadyUp_0, WrapMode.Loop);
        SetAnimatiomClip(enemyAnim.AC_AttackDown_15, WrapMode.Once);
        SetAnimatiomClip(enemyAnim.AC_ReadyDown_15, WrapMode.Loop);
        SetAnimatiomClip(enemyAnim.AC_ReloadAppear, WrapMode.Once);
        SetAnimatiomClip(enemyAnim.AC_ReadyHide, WrapMode.Loop);
        SetAnimatiomClip(enemyAnim.AC_ReloadHide, WrapMode.Once);
        SetAnimatiomClip(enemyAnim.AC_Damaged, WrapMode.PingPong);
    }

    /// <summary>
    /// Only MP40, AK47 and Gatling0 take ContinuousFireDelayTime; every other listed type, and any
    /// type not listed, leaves time at 0 and the attack clips untouched. A delay of zero or less is
    /// skipped the same way. Example: AK47 with a delay of 0.12 passes 0.12 to all eight attack
    /// clips, while Colt passes nothing.
    /// </summary>
    public void SetAttackAnimTime(EnemyWeaponType aiWeaponType, float ContinuousFireDelayTime)
    {
        float time = 0;
        switch (aiWeaponType)
        {
            case EnemyWeaponType.Colt: time = 0; break;
            case EnemyWeaponType.Lamington: time = 0; break;
            case EnemyWeaponType.MP40: time = ContinuousFireDelayTime; break;
            case EnemyWeaponType.AK47: time = ContinuousFireDelayTime; break;
            case EnemyWeaponType.M24SWS: time = 0; break;
            case EnemyWeaponType.Bazooka0: time = 0; break;
            case EnemyWeaponType.Gatling0: time = ContinuousFireDelayTime; break;
        }
        if (time > 0)
        {
            SetAnimationTime(AnimStand.AC_AttackUp_30, time);
            SetAnimationTime(AnimStand.AC_AttackUp_15, time);
            SetAnimationTime(AnimStand.AC_AttackUp_0, time);
            SetAnimationTime(AnimStand.AC_AttackDown_15, time);

            SetAnimationTime(AnimSit.AC_AttackUp_30, time);
            SetAnimationTime(AnimSit.AC_AttackUp_15, time);
            SetAnimationTime(AnimSit.AC_AttackUp_0, time);
            SetAnimationTime(AnimSit.AC_AttackDown_15, time);
        }
    }

    /// <summary>
    /// Returns the chosen clip's length in seconds so the caller can schedule its next step.
    /// CrossFade blends over 0.1 s, while Play switches without blending.
    /// </summary>
    public float PlayAnim_IdleNormal(bool CrossFade)
    {
        // Called here so an idle can play even before Start has run.
        Init();
        // Random.Range with int bounds excludes the upper bound, so the index stays inside the
        // array.
        AnimationClip AC_IdleNormalIndexed = AC_IdleNormal[Random.Range(0, AC_IdleNormal.Length)];
        AC_IdleNormalIndexed.wrapMode = WrapMode.Loop;
        if (CrossFade)
        {
            AnimationController.CrossFade(AC_IdleNormalIndexed.name, 0.1f);
        }
        else
        {
            AnimationController.Play(AC_IdleNormalIndexed.name);
        }
        return AC_IdleNormalIndexed.length;
    }
    /// <summary>
    /// Plays a random one-shot special idle, queues a random normal idle behind it and returns only
    /// the special clip's length. With no special clips, it plays a crossfaded normal idle and
    /// returns that clip's length.
    /// </summary>
    public float PlayAnimIdleSpecial()
    {
        Init();
        float idleSpeicalAniLength = 0;
        if (AC_IdleSpecial != null && AC_IdleSpecial.Length > 0)
        {
            AnimationClip AC_IdleSpecialIndexed = AC_IdleSpecial[Random.Range(0, AC_IdleSpecial.Length)];
            AC_IdleSpecialIndexed.wrapMode = WrapMode.Once;
            AnimationController.CrossFade(AC_IdleSpecialIndexed.name, 0.1f);
            // The queued blend starts once the special clip finishes, so the caller's timer covers
            // the special part and the normal idle then continues on its own.
            AnimationController.CrossFadeQueued(AC_IdleNormal[Random.Range(0, AC_IdleNormal.Length)].name, 0.1f);
            idleSpeicalAniLength = AC_IdleSpecialIndexed.length;
        }
        else
        {
            idleSpeicalAniLength = PlayAnim_IdleNormal(true);
        }
        return idleSpeicalAniLength;
    }
    public void PlayAnimIdleForPreview()
    {
        AnimationClip AC_WalkIndexed = AC_Walk[Random.Range(0, AC_Walk.Length)];
        AC_WalkIndexed.wrapMode = WrapMode.Loop;
        AnimationController.Play(AC_WalkIndexed.name);
    }
    /// <summary>
    /// Plays a random walk clip as a loop without blending; unlike the idle methods, it does not
    /// call Init first.
    /// </summary>
    public void PlayAnimWalkForPreview()
    {
        AnimationClip AC_WalkIndexed = AC_Walk[Random.Range(0, AC_Walk.Length)];
        AC_WalkIndexed.wrapMode = WrapMode.Loop;
        AnimationController.Play(AC_WalkIndexed.name);
    }
    /// <summary>
    /// Re-applies the wrap modes of both pools, starts a random special clip without blending and
    /// queues a random normal idle behind it. With no special clips, it falls back to a crossfaded
    /// normal idle.
    /// </summary>
    public void PlayAnimSpecialForPreview()
    {
        Init();
        float idleSpeicalAniLength = 0;
        if (AC_IdleSpecial != null && AC_IdleSpecial.Length > 0)
        {
            SetAnimatiomClip(AC_IdleSpecial, WrapMode.Once);
            AnimationClip AC_IdleSpecialIndexed = AC_IdleSpecial[Random.Range(0, AC_IdleSpecial.Length)];
            AnimationController.Play(AC_IdleSpecialIndexed.name);

            SetAnimatiomClip(AC_IdleNormal, WrapMode.Loop);
            AC_IdleSpecialIndexed = AC_IdleNormal[Random.Range(0, AC_IdleNormal.Length)];
            AnimationController.CrossFadeQueued(AC_IdleSpecialIndexed.name, 0.1f);

            idleSpeicalAniLength = AC_IdleSpecialIndexed.length;
        }
        else
        {
            idleSpeicalAniLength = PlayAnim_IdleNormal(true);
        }
    }
    /// <summary>
    /// Returns 0 when there are no search clips, so callers receive a zero-length search instead of
    /// an exception.
    /// </summary>
    public float PlayAnim_Search()
    {
        float searchAniLength = 0;
        // A non-null but empty array is skipped, since Random.Range would return 0 and the indexing throw.
        if (AC_Search != null && AC_Search.Length > 0)
        {
            int i = Random.Range(0, AC_Search.Length);
            AnimationController.CrossFade(AC_Search[i].name);
            searchAniLength = AC_Search[i].length;
        }
        return searchAniLength;
    }
    /// <summary>
    /// Forces the chosen walk clip to Loop and returns its length; AC_Walk must be non-empty.
    /// </summary>
    public float PlayAnim_Walk()
    {
        AnimationClip AC_WalkIndexed = AC_Walk[Random.Range(0, AC_Walk.Length)];
        AC_WalkIndexed.wrapMode = WrapMode.Loop;
        AnimationController.CrossFade(AC_WalkIndexed.name);
        return AC_WalkIndexed.length;
    }
    /// <summary>
    /// The run clip's wrap mode is not set here, so it keeps the Loop mode that Init passed; no
    /// length is returned.
    /// </summary>
    public void PlayAnim_Run()
    {
        int i = Random.Range(0, AC_Run.Length);
        AnimationController.CrossFade(AC_Run[i].name);
    }
    public void PlayAnim_Hide(bool IsStanding)
    {
        if (IsStanding)
            AnimationController.CrossFade(AnimSit.AC_ReadyHide.name);
        else
            AnimationController.CrossFade(AnimSit.AC_ReadyHide.name);
    }
    /// <summary>
    /// Blends into the looping ready clip of the aim band for the current pose, with band 0 the
    /// highest aim and band 3 the lowest.
    /// </summary>
    public void PlayAnim_AttakReady(bool IsStanding, float TargetAngle)
    {
        int attackIndex = GetAttackAnimIndexByTargetAngle(IsStanding, TargetAngle);

        if (IsStanding)
        {
            switch (attackIndex)
            {
                case 0: AnimationController.CrossFade(AnimStand.AC_ReadyUp_30.name); break;
                case 1: AnimationController.CrossFade(AnimStand.AC_ReadyUp_15.name); break;
                case 2: AnimationController.CrossFade(AnimStand.AC_ReadyUp_0.name); break;
                case 3: AnimationController.CrossFade(AnimStand.AC_ReadyDown_15.name); break;
            }
        }
        else
        {
            switch (attackIndex)
            {
                case 0: AnimationController.CrossFade(AnimSit.AC_ReadyUp_30.name); break;
                case 1: AnimationController.CrossFade(AnimSit.AC_ReadyUp_15.name); break;
                case 2: AnimationController.CrossFade(AnimSit.AC_ReadyUp_0.name); break;
                case 3: AnimationController.CrossFade(AnimSit.AC_ReadyDown_15.name); break;
            }
        }
    }
    /// <summary>
    /// Play switches to the banded attack clip without blending, then queues either the matching
    /// ready clip with a 0.05 s blend or, when Hide is set, the hide-ready clip. Example: standing
    /// with TargetAngle 10 gives band 1, so it plays AC_AttackUp_15, queues AC_ReadyUp_15 and
    /// returns AC_AttackUp_15's length. An index outside 0 to 3 would leave the length at 0.
    /// </summary>
    public float PlayAnim_Attak(bool IsStanding, bool Hide, float TargetAngle)
    {
        int attackIndex = GetAttackAnimIndexByTargetAngle(IsStanding, TargetAngle);
        float AttackAniLength = 0;
        float AniCrossFadeTime = 0.05f;

        if (IsStanding)
        {
            switch (attackIndex)
            {
                case 0: AnimationController.Play(AnimStand.AC_AttackUp_30.name); AttackAniLength = AnimStand.AC_AttackUp_30.length; break;
                case 1: AnimationController.Play(AnimStand.AC_AttackUp_15.name); AttackAniLength = AnimStand.AC_AttackUp_15.length; break;
                case 2: AnimationController.Play(AnimStand.AC_AttackUp_0.name); AttackAniLength = AnimStand.AC_AttackUp_0.length; break;
                case 3: AnimationController.Play(AnimStand.AC_AttackDown_15.name); AttackAniLength = AnimStand.AC_AttackDown_15.length; break;
            }
            if (!Hide)
            {
                switch (attackIndex)
                {
                    case 0: AnimationController.CrossFadeQueued(AnimStand.AC_ReadyUp_30.name, AniCrossFadeTime); break;
                    case 1: AnimationController.CrossFadeQueued(AnimStand.AC_ReadyUp_15.name, AniCrossFadeTime); break;
                    case 2: AnimationController.CrossFadeQueued(AnimStand.AC_ReadyUp_0.name, AniCrossFadeTime); break;
                    case 3: AnimationController.CrossFadeQueued(AnimStand.AC_ReadyDown_15.name, AniCrossFadeTime); break;
                }
            }
            else
            {
                // The hide-ready clip comes from the sitting set for both poses.
                AnimationController.CrossFadeQueued(AnimSit.AC_ReadyHide.name);
            }
        }
        else
        {
            switch (attackIndex)
            {
                case 0: AnimationController.Play(AnimSit.AC_AttackUp_30.name); AttackAniLength = AnimSit.AC_AttackUp_30.length; break;
                case 1: AnimationController.Play(AnimSit.AC_AttackUp_15.name); AttackAniLength = AnimSit.AC_AttackUp_15.length; break;
                case 2: AnimationController.Play(AnimSit.AC_AttackUp_0.name); AttackAniLength = AnimSit.AC_AttackUp_0.length; break;
                case 3: AnimationController.Play(AnimSit.AC_AttackDown_15.name); AttackAniLength = AnimSit.AC_AttackDown_15.length; break;
            }
            if (!Hide)
            {
                switch (attackIndex)
                {
                    case 0: AnimationController.CrossFadeQueued(AnimSit.AC_ReadyUp_30.name, AniCrossFadeTime); break;
                    case 1: AnimationController.CrossFadeQueued(AnimSit.AC_ReadyUp_15.name, AniCrossFadeTime); break;
                    case 2: AnimationController.CrossFadeQueued(AnimSit.AC_ReadyUp_0.name, AniCrossFadeTime); break;
                    case 3: AnimationController.CrossFadeQueued(AnimSit.AC_ReadyDown_15.name, AniCrossFadeTime); break;
                }
            }
            else
            {
                AnimationController.CrossFadeQueued(AnimSit.AC_ReadyHide.name);
            }
        }

        return AttackAniLength;
    }
    /// <summary>
    /// When not hiding, the appear-reload clip is followed by the ready clip of the current aim
    /// band. When hiding, it plays the sitting hide-reload clip and then hide-ready; in that branch
    /// the angle is unused.
    /// </summary>
    public void PlayAnim_Reload(bool IsStanding, bool Hide, float TargetAngle)
    {
        int attackIndex = GetAttackAnimIndexByTargetAngle(IsStanding, TargetAngle);

        if (IsStanding)
        {
            if (!Hide)
            {
                AnimationController.CrossFade(AnimStand.AC_ReloadAppear.name);
                // The ready clip is queued behind the reload so the enemy goes back to the aim
                // band it had.
                switch (attackIndex)
                {
                    case 0: AnimationController.CrossFadeQueued(AnimStand.AC_ReadyUp_30.name); break;
                    case 1: AnimationController.CrossFadeQueued(AnimStand.AC_ReadyUp_15.name); break;
                    case 2: AnimationController.CrossFadeQueued(AnimStand.AC_ReadyUp_0.name); break;
                    case 3: AnimationController.CrossFadeQueued(AnimStand.AC_ReadyDown_15.name); break;
                }
            }
            else
            {
                AnimationController.CrossFade(AnimSit.AC_ReloadHide.name);
                AnimationController.CrossFadeQueued(AnimSit.AC_ReadyHide.name);
            }
        }
        else
        {
            if (!Hide)
            {
                AnimationController.CrossFade(AnimSit.AC_ReloadAppear.name);
                switch (attackIndex)
                {
                    case 0: AnimationController.CrossFadeQueued(AnimSit.AC_ReadyUp_30.name); break;
                    case 1: AnimationController.CrossFadeQueued(AnimSit.AC_ReadyUp_15.name); break;
                    case 2: AnimationController.CrossFadeQueued(AnimSit.AC_ReadyUp_0.name); break;
                    case 3: AnimationController.CrossFadeQueued(AnimSit.AC_ReadyDown_15.name); break;
                }
            }
            else
            {
                AnimationController.CrossFade(AnimSit.AC_ReloadHide.name);
                AnimationController.CrossFadeQueued(AnimSit.AC_ReadyHide.name);
            }
        }
    }
    /// <summary>
    /// Picks a random damaged clip from the pool of the current pose; that pool must be non-empty.
    /// </summary>
    public void PlayAnim_Damaged(bool IsStanding)
    {
        if (IsStanding)
        {
            int i = Random.Range(0, AnimStand.AC_Damaged.Length);
            AnimationController.CrossFade(AnimStand.AC_Damaged[i].name);
        }
        else
        {
            int i = Random.Range(0, AnimSit.AC_Damaged.Length);
            AnimationController.CrossFade(AnimSit.AC_Damaged[i].name);
        }
    }
    /// <summary>
    /// Blends to any clip by name, for clips outside the fixed play methods.
    /// </summary>
    public void PlayAnim(string animName)
    {
        AnimationController.CrossFade(animName);
    }

    /// <summary>
    /// Maps the aim angle to a band: 15 or more gives 0, 5 up to 15 gives 1, -15 up to 5 gives 2,
    /// and below -15 gives 3. Example: 15 gives 0, 5 gives 1 and -20 gives 3, which selects the
    /// AttackDown_15 and ReadyDown_15 clips. Both poses use the same thresholds, and the result
    /// always lies in 0 to 3.
    /// </summary>
    public int GetAttackAnimIndexByTargetAngle(bool IsStand, float TargetAngle)
    {
        int attackIndex = 2;
        if (IsStand)
        {
            if (TargetAngle >= 15) attackIndex = 0;
            else if (TargetAngle >= 5) attackIndex = 1;
            else if (TargetAngle >= -15f) attackIndex = 2;
            else attackIndex = 3;
        }
        else
        {
            if (TargetAngle >= 15) attackIndex = 0;
            else if (TargetAngle >= 5) attackIndex = 1;
            else if (TargetAngle >= -15f) attackIndex = 2;
            else attackIndex = 3;
        }
        return attackIndex;
    }
}

/// <summary>
/// One pose's clip set, serializable so Unity can store it inside AIAnimation; the attack and ready
/// fields pair up by aim band 0 to 3, in declaration order.
/// </summary>
[System.Serializable]
public class EnemyAnim
{
    public AnimationClip AC_AttackUp_30;
    public AnimationClip AC_ReadyUp_30;
    public AnimationClip AC_AttackUp_15;
    public AnimationClip AC_ReadyUp_15;
    public AnimationClip AC_AttackUp_0;
    public AnimationClip AC_ReadyUp_0;
    public AnimationClip AC_AttackDown_15;
    public AnimationClip AC_ReadyDown_15;
    public AnimationClip AC_ReloadAppear;
    public AnimationClip AC_ReloadHide;
    public AnimationClip AC_ReadyHide;
    /// <summary>
    /// An array, so PlayAnim_Damaged can pick one clip at random and InitAnimTimeDamaged can time
    /// them all.
    /// </summary>
    public AnimationClip[] AC_Damaged;
}
