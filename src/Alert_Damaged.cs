/*
 * Fades a damage-direction arrow in over 0.04 s, holds it for 0.4 s and fades it out over 0.3 s,
 * then calls Off(). SetColor must run before each use, because it resets the state machine and
 * hides the arrow.
 */
using UnityEngine;

public class Alert_Damaged : PlayUI
{
    public PackedSprite PS_Arrow;

    private int AnimState;
    private float DeltaTime;

    public void SetColor()
    {
        AnimState = 0;
        DeltaTime = 0;

        SetAlpha(PS_Arrow, 0);
    }

    public void SetTransform(Vector3 Dir)
    {
        // Aims the object at a point 10 units along Dir from its own position, so only Dir's
        // direction matters.
        FrequentFunction.LookAtTarget(TfMy, TfMy.position + Dir * 10f);
    }

    private void FixedUpdate()
    {
        if (0 == AnimState)
        {
            DeltaTime += Mng_Timer.DeltaTime;

            float AnimRate = DeltaTime / 0.04f;
            if (1f < AnimRate)
            {
                AnimRate = 1f;
            }
            
            SetAlpha(PS_Arrow, AnimRate);

            if (1f <= AnimRate)
            {
                DeltaTime = 0f;
                AnimState = 1;
            }
        }
        else if (1 == AnimState)
        {
            DeltaTime += Mng_Timer.DeltaTime;
            
            if (0.4f <= DeltaTime)
            {
                DeltaTime = 0f;
                AnimState = 2;
            }
        }
        else//2
        {
            // Any AnimState other than 0 or 1 runs this fade-out, which ends once 0.3 seconds have
            // built up.
            DeltaTime += Mng_Timer.DeltaTime;

            float AnimRate = DeltaTime / 0.3f;

            SetAlpha(PS_Arrow, 1f - AnimRate);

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
