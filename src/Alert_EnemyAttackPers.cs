/*
 * Plays an enemy-attack alert that follows a target. Two rings shrink onto the mark while it fades
 * in, the mark's light blinks, then everything fades out and Off() is called. SetColor chooses the
 * animation and sound and must run before each use, since it resets State, the timer, scales and
 * alphas. FixedUpdate drives the timed phases, while Update keeps scale and position tied to the
 * camera and target through the PlayUI helpers.
 */
using UnityEngine;

public class Alert_EnemyAttackPers : PlayUI
{
    private const float AnimTimeOfAppear = 0.5f;
    private const float AnimTimeOfBling = 0.3f;
    private const float AnimTimeOfHide = 0.15f;

    private const float MaxSizeOfBig = 4.5f;
    private const float MaxSizeOfMiddle = 3f;
    
    public PackedSprite PS_Big;
    public PackedSprite PS_Middle;
    public PackedSprite PS_Mark;
    public PackedSprite PS_MarkLight;
    
    public Transform Tf_Big;
    public Transform Tf_Middle;
    
    /// <summary>
    /// A negative value stops the FixedUpdate animation, while Update keeps tracking the target.
    /// </summary>
    public int State;

    private float DeltaTime;
    
    public void SetColor(int AnimIndex)
    {
        PS_Big.PlayAnim(AnimIndex);
        PS_Middle.PlayAnim(AnimIndex);
        PS_Mark.PlayAnim(AnimIndex);

        switch (AnimIndex)
        {
            case 0:
                {
                    Mng_Audios.instance.PlayOneShotAudioInPlay("Play_Alert_EnemyAttack", 0.1f, true);

                    break;
                }
            case 1:
                {
                    Mng_Audios.instance.PlayOneShotAudioInPlay("Play_Alert_Special", 0.1f, true);

                    break;
                }
        }

        State = 0;
        DeltaTime = 0f;

        // The rings start enlarged and invisible so that the appear phase can shrink them inward.
        Tf_Big.localScale = Vector3.one * MaxSizeOfBig;
        SetAlpha(PS_Big, 0f);
        Tf_Middle.localScale = Vector3.one * MaxSizeOfMiddle;
        SetAlpha(PS_Middle, 0f);
        PS_Mark.transform.localScale = Vector3.one;
        SetAlpha(PS_Mark, 0f);
        PS_MarkLight.transform.localScale = Vector3.one;
        SetAlpha(PS_MarkLight, 0f);
    }

    private void FixedUpdate()
    {
        if (0 <= State)
        {
            DeltaTime += Mng_Timer.DeltaTime;

            if (0 == State)
            {
                float AnimRate = DeltaTime / AnimTimeOfAppear;
                if (1 < AnimRate)
                {
                    AnimRate = 1;
                }
                // With 1 - sine as the Lerp weight, Big eases from 4.5 to 1 and Middle from 3 to
                // 1. At 0.25 s AnimRate is 0.5 and sine ≈ 0.707, so Big's scale is Lerp(1, 4.5,
                // 0.293) ≈ 2.03 and its alpha ≈ 0.35.
                float SineAlphaValue = Mathf.Sin(AnimRate * 0.5f * Mathf.PI);
                Tf_Big.localScale = Vector3.one * Mathf.Lerp(1f, MaxSizeOfBig, 1f - SineAlphaValue);
                SetAlpha(PS_Big, SineAlphaValue * 0.5f);
                Tf_Middle.localScale = Vector3.one * Mathf.Lerp(1f, MaxSizeOfMiddle, 1f - SineAlphaValue);
                SetAlpha(PS_Middle, SineAlphaValue);
                SetAlpha(PS_Mark, SineAlphaValue);

                if (1 <= AnimRate)
                {
                    // Big drops to transparent as soon as it reaches size 1.
                    SetAlpha(PS_Big, 0);
                    State = 1;
                    DeltaTime = 0f;
                }
            }
            else if (1 == State)
            {
                float AnimRate = DeltaTime / AnimTimeOfBling;
                if (1 < AnimRate)
                {
                    AnimRate = 1;
                }
                float SineAlphaValue = Mathf.Sin(AnimRate * Mathf.PI);
                SetAlpha(PS_MarkLight, SineAlphaValue);

                if (1 <= AnimRate)
                {
                    State = 2;
                    DeltaTime = 0f;
                }
            }
            else//2==State인 상태
            {
                float AnimRate = DeltaTime / AnimTimeOfHide;
                if (1 < AnimRate)
                {
                    AnimRate = 1;
                }
                // A quarter cosine eases alpha from 1 to 0 over 0.15 s, with Big kept at half the
                // alpha of the others.
                float SineAlphaValue = Mathf.Cos(AnimRate * 0.5f * Mathf.PI);
                SetAlpha(PS_Big, SineAlphaValue * 0.5f);
                SetAlpha(PS_Middle, SineAlphaValue);
                SetAlpha(PS_Mark, SineAlphaValue);

                if (1 <= AnimRate)
                {
                    Off();
                }
            }
        }
    }

    void Update()
    {
        SetSize();
        GoToTargetPos();
    }
    
    private void SetAlpha(PackedSprite PS, float Alpha)
    {
        Color TmpColor = PS.Color;
        TmpColor.a = Alpha;
        PS.Color = TmpColor;
    }
}
