/*
 * Flashes a hit marker over the body part that was struck, run as a small state machine stepped in
 * FixedUpdate. Show turns off every part sprite, enables this object and hands the chosen part to
 * ShowPS, which stores it in PS_Target and picks the starting state. AnimState then moves through
 * 1 (fade PS_Default and the part in together), 2 (pulse the part's alpha between MinAlpha_Red and
 * MaxAlpha_Red for CycleCountTotal cycles) and 3 (fade both out). Hide then clears PS_Target and
 * AnimState and disables the object.
 */
using UnityEngine;

public class UI_HitPoint : MonoBehaviour
{
    private const float MaxAlpha_Default    = 0.25f;
    private const float MinAlpha_Red        = 0.2f;
    private const float MaxAlpha_Red        = 0.4f;

    private const float AnimTime_Show       = 0.2f;
    private const float AnimTime_RedBlingTime         = 0.15f;
    private const float AnimTime_RedBlingDelay         = 0.15f;
    private const float AnimTime_Hide       = 0.5f;
    private const int CycleCountTotal       = 7;

    [SerializeField] public PackedSprite PS_Default;
    [SerializeField] public PackedSprite PS_Head;
    [SerializeField] public PackedSprite PS_Body;
    [SerializeField] public PackedSprite PS_ArmL;
    [SerializeField] public PackedSprite PS_ArmR;
    [SerializeField] public PackedSprite PS_HandL;
    [SerializeField] public PackedSprite PS_HandR;
    [SerializeField] public PackedSprite PS_ThighL;
    [SerializeField] public PackedSprite PS_ThighR;
    [SerializeField] public PackedSprite PS_LegL;
    [SerializeField] public PackedSprite PS_LegR;

    [SerializeField] public PackedSprite PS_Target;

    /// <summary>
    /// Phase of the marker: 0 idle, 1 fading in, 2 pulsing, 3 fading out. ShowPS reads it to decide
    /// whether to run the fade-in.
    /// </summary>
    public int AnimState;
    /// <summary>
    /// Counts finished pulses in state 2; a pulse counts when the alpha falls back to MinAlpha_Red.
    /// </summary>
    private int CycleCountCurrent;
    private int BlingDirection;

    /// <summary>
    /// Time spent clamped at MaxAlpha_Red before the pulse turns downward.
    /// </summary>
    float TmpDelayTime;

    public void Show(PartOfBody enemyPart)
    {
        // Every part sprite is turned off first so only the one picked below stays visible;
        // PS_Default is not touched here.
        PS_Head.gameObject.SetActive(false);
        PS_Body.gameObject.SetActive(false);
        PS_ArmL.gameObject.SetActive(false);
        PS_ArmR.gameObject.SetActive(false);
        PS_HandL.gameObject.SetActive(false);
        PS_HandR.gameObject.SetActive(false);
        PS_ThighL.gameObject.SetActive(false);
        PS_ThighR.gameObject.SetActive(false);
        PS_LegL.gameObject.SetActive(false);
        PS_LegR.gameObject.SetActive(false);

        this.gameObject.SetActive(true);

        switch (enemyPart)
        {
            case PartOfBody.Head:
                ShowPS(PS_Head);
                break;
            case PartOfBody.Arm_L:
                ShowPS(PS_ArmL);
                break;
            case PartOfBody.Arm_R:
                ShowPS(PS_ArmR);
                break;
            case PartOfBody.Hand_L:
                ShowPS(PS_HandL);
                break;
            case PartOfBody.Hand_R:
                ShowPS(PS_HandR);
                break;
            case PartOfBody.Thigh_L:
                ShowPS(PS_ThighL);
                break;
            case PartOfBody.Thigh_R:
                ShowPS(PS_ThighR);
                break;
            case PartOfBody.Leg_L:
                ShowPS(PS_LegL);
                break;
            case PartOfBody.Leg_R:
                ShowPS(PS_LegR);
                break;
            // Body, Ass and any part without its own sprite share PS_Body.
            case PartOfBody.Body:
            case PartOfBody.Ass:
            default:
                ShowPS(PS_Body);
                break;
        }
    }

    void ShowPS(PackedSprite PS)
    {
        // The pulse counters are reset on every call, so a new hit during pulsing restarts the
        // full seven cycles.
        CycleCountCurrent = 0;
        BlingDirection = 1;
        TmpDelayTime = 0f;

        PS_Target = PS;
        PS_Target.gameObject.SetActive(true);

        // From idle the marker fades in from zero. If an animation is already running, the fade-in
        // is skipped and pulsing starts at the resting alphas.
        if (AnimState == 0)
        {
            PS_Default.Color = new Color(1f, 1f, 1f, 0f);
            PS_Target.Color = new Color(1f, 1f, 1f, 0f);
            AnimState = 1;
        }
        else
        {
            PS_Default.Color = new Color(1f, 1f, 1f, MaxAlpha_Default);
            PS_Target.Color = new Color(1f, 1f, 1f, MinAlpha_Red);
            AnimState = 2;
        }
    }

    void FixedUpdate()
    {
        if (PS_Target != null)
        {
            if (AnimState == 1)
            {
                bool isDone = false;

                Color tempC = PS_Default.Color;
                // The rate is 0.25 / 0.2 = 1.25 alpha per second, and below it is 0.2 / 0.2 = 1
                // per second, so both layers reach their targets after about 0.2 s.
                float speed = (MaxAlpha_Default / AnimTime_Show);
                tempC.a += speed * Time.deltaTime;
                if (tempC.a >= MaxAlpha_Default)
                {
                    tempC.a = MaxAlpha_Default;
                    isDone = true;
                }
                PS_Default.Color = tempC;


                tempC = PS_Target.Color;
                speed = (MinAlpha_Red / AnimTime_Show);
                tempC.a += speed * Time.deltaTime;
                if (tempC.a >= MinAlpha_Red)
                {
                    tempC.a = MinAlpha_Red;
                    isDone = true;
                }
                PS_Target.Color = tempC;


                // isDone becomes true as soon as either layer hits its target; at the rates above
                // both arrive on about the same tick.
                if (isDone == true)
                {
                    AnimState = 2;
                    CycleCountCurrent = 0;
                    BlingDirection = 1;
                }
            }
            else if (AnimState == 2)
            {
                Color tempC = PS_Target.Color;
                // The rate is 0.2 / 0.15 ≈ 1.33 alpha per second, so rising from 0.2 to 0.4 takes
                // about 0.15 s. With the 0.15 s hold and the 0.15 s fall, one cycle lasts about
                // 0.45 s and seven last about 3.15 s.
                float speed = (MinAlpha_Red / AnimTime_RedBlingTime);
                tempC.a += speed * BlingDirection * Time.deltaTime;

                if (BlingDirection > 0)
                {
                    if (tempC.a >= MaxAlpha_Red)
                    {
                        tempC.a = MaxAlpha_Red;

                        // The hold timer advances only while the alpha sits clamped at the top.
                        TmpDelayTime += Time.deltaTime;
                        if (TmpDelayTime >= AnimTime_RedBlingDelay)
                        {
                            BlingDirection = -1;
                            TmpDelayTime = 0f;
                        }
                    }
                }
                else
                {
                    if (tempC.a <= MinAlpha_Red)
                    {
                        tempC.a = MinAlpha_Red;

                        BlingDirection = 1;
                        TmpDelayTime = 0f;

                        CycleCountCurrent++;
                        if (CycleCountCurrent >= CycleCountTotal)
                        {
                            AnimState = 3;
                        }
                    }
                }
                PS_Target.Color = tempC;
            }
            else if (AnimState == 3)
            {
                // The fade-out uses the same rates as the fade-in, so starting from 0.25 and 0.2
                // both layers reach zero after about 0.2 s.
                bool isDone = false;
                Color tempC = PS_Default.Color;
                float speed = (MaxAlpha_Default / AnimTime_Show);
                tempC.a -= speed * Time.deltaTime;
                if (tempC.a <= 0)
                {
                    tempC.a = 0;
                    isDone = true;
                }
                PS_Default.Color = tempC;


                tempC = PS_Target.Color;
                speed = (MinAlpha_Red / AnimTime_Show);
                tempC.a -= speed * Time.deltaTime;
                if (tempC.a <= 0)
                {
                    tempC.a = 0;
                    isDone = true;
                }
                PS_Target.Color = tempC;

                if (isDone == true)
                {
                    Hide();
                }
            }
        }
        else
        {
            // With no target (never shown, or already hidden) the object just disables itself.
            Hide();
        }
    }

    public void Hide()
    {
        // Setting AnimState back to 0 makes the next Show start with a fade-in.
        AnimState = 0;
        PS_Target = null;
        this.gameObject.SetActive(false);
    }
}
