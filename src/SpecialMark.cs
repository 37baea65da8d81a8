/*
 * Plays a one-shot alert mark that follows a target on screen. SetColor tints the red layer and
 * ring, resets every layer and restarts the sequence, and FixedUpdate then advances two state
 * machines. The white flash fades in together with a growing ring, holds, and fades out. Finishing
 * the fade-in also starts the red pulse, which enlarges the red layer and the ring while fading
 * both. When the pulse has fully faded, the mark calls Off.
 */
using UnityEngine;

public class SpecialMark : PlayUI
{
    /// <summary>
    /// Durations are in seconds: the white phases total 0.25 s and the red pulse lasts 0.65 s.
    /// </summary>
    const float TimeAppearWhite = 0.05f;
    const float TimeDelayWhite = 0.05f;
    const float TimeDisappearWhite = 0.15f;

    const float TimeTotalAnimRed = 0.65f;

    const float MaxSizeOfWhite = 0.6f;
    const float MaxAlphaOfRed = 0.8f;

    public PackedSprite PS_Mark;
    public PackedSprite PS_White;
    public PackedSprite PS_Red;
    public PackedSprite PS_Ring;
    public Transform Tf_Red;
    public Transform Tf_Ring;

    /// <summary>
    /// White states are 0 for fade-in, 1 for hold, 2 for fade-out and -1 for finished; red states
    /// are -1 for waiting and 0 for pulsing.
    /// </summary>
    int StateOfWhite = 0;
    int StateOfRed = 0;

    float DeltaTimeOfWhite = 0;
    float DeltaTimeOfRed = 0;

    Color AlertColor;

    public void SetColor(Color TmpColor)
    {
        AlertColor = TmpColor;

        PS_Red.Color = AlertColor;
        PS_Ring.Color = AlertColor;

        SetAlpha(PS_White, 0);
        PS_White.transform.localScale = Vector3.one * MaxSizeOfWhite;

        SetAlpha(PS_Red, 0);
        Tf_Red.localScale = Vector3.zero;

        SetAlpha(PS_Ring, 0);
        Tf_Ring.localScale = Vector3.zero;

        StateOfWhite = 0;
        DeltaTimeOfWhite = 0;

        // Red waits at -1 until the white fade-in completes and sets it to 0.
        StateOfRed = -1;
        DeltaTimeOfRed = 0;
    }

    void FixedUpdate()
    {
        if(StateOfWhite >= 0)
        {
            if (StateOfWhite == 0)
            {
                DeltaTimeOfWhite += Time.deltaTime;
                float Rate = DeltaTimeOfWhite / TimeAppearWhite;
                if (DeltaTimeOfWhite > TimeAppearWhite)
                {
                    DeltaTimeOfWhite = TimeAppearWhite;
                }

                SetAlpha(PS_White, Rate);
                SetAlpha(PS_Ring, Rate * MaxAlphaOfRed);
                // The ring grows to half of MaxSizeOfWhite, which is 0.3 at Rate 1.
                Tf_Ring.localScale = Vector3.one * Rate * MaxSizeOfWhite * 0.5f;

                if (DeltaTimeOfWhite >= TimeAppearWhite)
                {
                    SetAlpha(PS_White, 1);

                    StateOfWhite = 1;
                    DeltaTimeOfWhite = 0;

                    StateOfRed = 0;
                    DeltaTimeOfRed = 0;
                }
            }
            else if (StateOfWhite == 1)
            {
                DeltaTimeOfWhite += Time.deltaTime;
                if (DeltaTimeOfWhite >= TimeDelayWhite)
                {
                    StateOfWhite = 2;
                    DeltaTimeOfWhite = 0;

                    // The ring switches to white but keeps its current alpha.
                    Color TmpColor = Color.white;
                    TmpColor.a = PS_Ring.Color.a;
                    PS_Ring.Color = TmpColor;

                    SetAlpha(PS_Red, MaxAlphaOfRed);
                    Tf_Red.localScale = Vector3.one * MaxSizeOfWhite;
                }
            }
            else if (StateOfWhite == 2)
            {
                DeltaTimeOfWhite += Time.deltaTime;

                SetAlpha(PS_White, 1 - (DeltaTimeOfWhite / TimeDisappearWhite));
                if (DeltaTimeOfWhite >= TimeDisappearWhite)
                {
                    StateOfWhite = -1;
                    DeltaTimeOfWhite = 0;
                }
            }
        }

        if (StateOfRed >= 0)
        {
            DeltaTimeOfRed += Time.deltaTime;
            float Rate = DeltaTimeOfRed / TimeTotalAnimRed;
            if (Rate > 1)
            {
                Rate = 1;
            }

            // Sine ease-out: Tmp goes from 0 to 1, scaling red from 0.6 to 1 and the ring from 0.3
            // to 0.6. At Rate 0.5, Tmp is about 0.71, so red is about 0.88 and the ring about
            // 0.51.
            float Tmp = Mathf.Sin(Rate * 0.5f * Mathf.PI);
            Tf_Red.localScale = Vector3.one * (Tmp * (1f - MaxSizeOfWhite) + MaxSizeOfWhite);
            Tf_Ring.localScale = Vector3.one * (Tmp * 0.5f + 0.5f) * MaxSizeOfWhite;

            // Alpha falls as 1 - Tmp, so both layers fade from 0.8 to 0, and Off runs once the
            // pulse reaches its end.
            Rate = 1 - Tmp;

            SetAlpha(PS_Red, Rate * MaxAlphaOfRed);
            SetAlpha(PS_Ring, Rate * MaxAlphaOfRed);

            if (Rate <= 0)
            {
                Off();
            }
        }
    }

    void Update()
    {
        GoToTargetPos();
    }

    /// <summary>
    /// Replaces only the alpha and keeps the sprite's current RGB tint.
    /// </summary>
    void SetAlpha(PackedSprite PS, float Alpha)
    {
        Color TmpColor = PS.Color;
        TmpColor.a = Alpha;
        PS.Color = TmpColor;
    }
}
