/*
 * Shows a blood splatter sprite that fades in, holds and fades out, then calls Off. SetColor
 * resets the phase, tints the sprite white or black from AManager.IsBlackBlood, plays a random one
 * of its animations and, in League play, slows only the hold. SetTransform aims the splatter, and
 * FixedUpdate runs the phases on Mng_Timer time.
 */
using UnityEngine;

public class UI_BloodSplatter : PlayUI
{
    public PackedSprite PS_Blood;

    int AnimState;
    float DeltaTime;
    float deltaRate;

    public void SetColor()
    {
        AnimState = 0;
        DeltaTime = 0f;

        if (AManager.IsBlackBlood == false)
        {
            PS_Blood.Color = Color.white;
        }
        else
        {
            PS_Blood.Color = Color.black;
        }
        SetAlpha(PS_Blood, 0f);

        // Random.Range with int bounds excludes the upper bound, so any valid animation index can
        // be picked.
        int Temp = Random.Range(0, PS_Blood.animations.Length);
        PS_Blood.PlayAnim(Temp);

        deltaRate = 1;
        if(Mng_Scenes.instance.playData.playType == PlayType.League)
        {
            // With deltaRate at 0.33, the 0.4 s hold lasts about 1.2 s of timer time.
            deltaRate = 0.33f;
        }
    }

    public void SetTransform(Vector3 Dir)
    {
        // Looks at a point 10 units along Dir from its own position, so only the direction of Dir
        // matters.
        FrequentFunction.LookAtTarget(TfMy, TfMy.position + Dir * 10f);
    }

    void FixedUpdate()
    {
        if(AnimState == 0)
        {
            DeltaTime += Mng_Timer.DeltaTime;
            float Alpha_Effect = DeltaTime / 0.04f;
            if(Alpha_Effect > 1)
            {
                Alpha_Effect = 1;
            }

            // Alpha peaks at 0.7 and reaches it after 0.04 s.
            SetAlpha(PS_Blood, Alpha_Effect * 0.7f);

            if(Alpha_Effect >= 1)
            {
                DeltaTime = 0;
                AnimState = 1;
            }
        }
        else if(AnimState == 1)
        {
            DeltaTime += Mng_Timer.DeltaTime * deltaRate;
            if(DeltaTime >= 0.4f)
            {
                DeltaTime = 0;
                AnimState = 2;
            }
        }
        else
        {
            DeltaTime += Mng_Timer.DeltaTime;
            float Alpha_Effect = DeltaTime / 0.3f;

            // Fades from 0.7 to 0 over 0.3 s before Off is called.
            SetAlpha(PS_Blood, (1f - Alpha_Effect) * 0.7f);

            if(Alpha_Effect >= 1)
            {
                Off();
            }
        }
    }

    void SetAlpha(PackedSprite PS, float Alpha)
    {
        Color TmpColor = PS.Color;
        TmpColor.a = Alpha;
        PS.Color = TmpColor;
    }
}
