/*
 * Plays a directional enemy-attack alert. A light pulse widens on its own 0.54-second timer while
 * the arrow and mark go through appear, delay and disappear phases, and then Off() is called.
 * SetColor picks the sprite animation and sound and resets every sprite's scale and alpha.
 * SetTransform aims the whole object and keeps the mark upright. Both timers advance by
 * Mng_Timer.DeltaTime on each FixedUpdate.
 */
using UnityEngine;

public class Alert_EnemyAttackOrtho : PlayUI
{
    /// <summary>
    /// Phase lengths in seconds: arrow and mark grow in, the mark light blinks, then both swell and
    /// fade out.
    /// </summary>
    private const float AnimTimeAppearArrow = 0.3f;
    private const float AnimTimeDelayArrow = 0.3f;
    private const float AnimTimeDisappearArrow = 0.74f;

    private const float TotalAnimTimeOfLight = 0.54f;
    private const float MinXSizeOfLight = 0.65f;
    private const float MaxSizeOfArrow = 1.1f;
    private const float MaxAlphaOfLight = 0.8f;
    private const float MaxAlphaOfArrowLight = 0.8f;

    public PackedSprite PS_Light;
    public PackedSprite PS_Arrow;
    public PackedSprite PS_ArrowLight;
    public PackedSprite PS_Mark;
    public PackedSprite PS_MarkLight;

    public Transform Tf_Light;
    public Transform Tf_Arrow;
    public Transform Tf_Mark;

    private int AnimState;
    private float DeltaTime;
    private float DeltaTimeOfLight;
    
    public void SetColor(int AnimIndex)
    {
        PS_Light.PlayAnim(AnimIndex);
        PS_Arrow.PlayAnim(AnimIndex);
        PS_Mark.PlayAnim(AnimIndex);

        // Only indices 0 and 1 play a sound; any other index changes the animation silently.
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

        AnimState = 0;
        DeltaTime = 0f;
        DeltaTimeOfLight = 0;

        // Start values: the light sits at its narrow width, the arrow is full size but hidden, and
        // the mark is opaque but scaled to zero, so growing is the only thing that reveals it.
        Tf_Light.localScale = new Vector3(MinXSizeOfLight, 1, 1);
        SetAlpha(PS_Light, 0f);
        Tf_Arrow.localScale = Vector3.one;
        SetAlpha(PS_Arrow, 0f);
        PS_ArrowLight.transform.localScale = Vector3.one;
        SetAlpha(PS_ArrowLight, 0f);
        Tf_Mark.localScale = Vector3.zero;
        SetAlpha(PS_Mark, 1f);
        PS_MarkLight.transform.localScale = Vector3.one;
        SetAlpha(PS_MarkLight, 0f);
    }

    public void SetTransform(Vector3 Dir)
    {
        FrequentFunction.LookAtTarget(TfMy, TfMy.position + Dir * 10);
        
        // Zeroing the mark's world angles after the parent has rotated cancels that rotation for
        // the mark only, so it stays upright while the arrow points along Dir.
        Tf_Mark.eulerAngles = Vector3.zero;
    }

    private void FixedUpdate()
    {
        DeltaTime += Mng_Timer.DeltaTime;

        // Runs apart from AnimState and keeps its last values once 0.54 s is reached. Example: at
        // 0.27 s AnimRate is 0.5, so the width is Lerp(0.65, 1, sin(π/4) ≈ 0.707) ≈ 0.90, and the
        // alpha sin(π/2) = 1 is at its peak before falling back to 0.
        if (DeltaTimeOfLight < TotalAnimTimeOfLight)
        {
            DeltaTimeOfLight += Mng_Timer.DeltaTime;

            float AnimRate = DeltaTimeOfLight / TotalAnimTimeOfLight;
            if (1f < AnimRate)
            {
                AnimRate = 1f;
            }

            float AppearSize = Mathf.Sin(AnimRate * 0.5f * Mathf.PI);
            Tf_Light.localScale = new Vector3(Mathf.Lerp(MinXSizeOfLight, 1, AppearSize), 1, 1);
            float SineAlphaValue = Mathf.Sin(AnimRate * Mathf.PI);
            SetAlpha(PS_Light, SineAlphaValue);
        }

        if (0 == AnimState)
        {
            float AnimRate = DeltaTime / AnimTimeAppearArrow;
            if (1f < AnimRate)
            {
                AnimRate = 1f;
            }

            // The quarter sine grows the mark and reveals the arrow with an ease-out from 0 to 1.
            // The half sine flashes the arrow light up and back to 0 by the end of the phase.
            float AppearSize = Mathf.Sin(AnimRate * 0.5f * Mathf.PI);
            float SineAlphaValue = Mathf.Sin(AnimRate * Mathf.PI);

            Tf_Mark.localScale = Vector3.one * AppearSize;
            SetAlpha(PS_Arrow, AppearSize);
            SetAlpha(PS_ArrowLight, SineAlphaValue * MaxAlphaOfArrowLight);

            if (1f <= AnimRate)
            {
                AnimState = 1;
                DeltaTime = 0f;
            }
        }
        else if (1 == AnimState)
        {
            float AnimRate = DeltaTime / AnimTimeDelayArrow;
            if (1f < AnimRate)
            {
                AnimRate = 1f;
            }

            // The mark light blinks once in the delay phase: 0 at the start and end, full at 0.15
            // s.
            float SineAlphaValue = Mathf.Sin(AnimRate * Mathf.PI);
            SetAlpha(PS_MarkLight, SineAlphaValue);
            if (1f <= AnimRate)
            {
                AnimState = 2;
                DeltaTime = 0f;
            }
        }
        else if (2 == AnimState)
        {
            float AnimRate = DeltaTime / AnimTimeDisappearArrow;
            if (1f < AnimRate)
            {
                AnimRate = 1f;
            }

            // Arrow and mark swell from 1 to 1.1 times their size while fading from opaque to
            // clear over 0.74 s.
            float AppearSize = Mathf.Sin(AnimRate * 0.5f * Mathf.PI);

            Tf_Arrow.localScale = Vector3.one * Mathf.Lerp(1, MaxSizeOfArrow, AppearSize);
            SetAlpha(PS_Arrow, 1f - AppearSize);
            Tf_Mark.localScale = Vector3.one * Mathf.Lerp(1, MaxSizeOfArrow, AppearSize);
            SetAlpha(PS_Mark, 1f - AppearSize);

            if (1f <= AnimRate)
            {
                Off();
            }
        }
    }

    private void SetAlpha(PackedSprite PS, float Alpha)
    {
        Color TmpColor = PS.Color;
        TmpColor.a = Alpha;
        PS.Color = TmpColor;
    }    
}
