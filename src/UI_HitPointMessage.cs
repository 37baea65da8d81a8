/*
 * Plays a hit message in which a flare sprite and a text label animate together; the text then
 * idles, blinks and vanishes. Show zeroes alpha and scale, sets the text and enables the object,
 * and FixedUpdate then advances AnimStateTotal. In state 1, PS_Bling steps through its own
 * AnimStateBling phases while the text fades and grows in parallel, and the state moves on only
 * once both have finished. States 2, 3 and 4 hold the text, blink it CountTextBling_Text times and
 * fade it, after which Hide disables the object.
 */
using UnityEngine;

public class UI_HitPointMessage : MonoBehaviour
{
    private const float MaxWidthOfBling         = 4f;
    private const float MaxAlphaOfBling         = 1f;

    private const float AnimTime_Bling_Show     = 0.15f;
    private const float AnimTime_Bling_Delay    = 0.03f;
    private const float AnimTime_Bling_Enlarge  = 0.15f;
    private const float AnimTime_Bling_Hide     = 0.15f;

    private const float AnimTime_TextShow       = 0.35f;
    private const float AnimTime_TextIdle       = 1.25f;
    private const float AnimTime_TextHide       = 0.1f;


    private const int CountTextBling_Text       = 5;      // Linear하게 Bling 되는 횟수
    
    private const float AnimTime_TextBling      = 0.05f;  // Linear하게 Bling 되는 곱셈 값    -> 1/0.05 = 20 배 여러번 Bling
    private const float AnimTime_TextBlingDelay = 0.025f;

    [SerializeField] public PackedSprite PS_Bling;
    [SerializeField] public UnityText UT_Message;

    public int AnimStateTotal;     // 1 : 통짜 연출  

    public int AnimStateBling;     // 1 : 부풀리기  /  2 : Delay  /  3 : 넓히기  /  4 : 숨기기 
    public int AnimStateText;      // 1 : 텍스트 나옴 / 2 : 끝

    /// <summary>
    /// A shared timer reused by the bling delay, the idle wait and the blink hold; each phase
    /// zeroes it before handing off.
    /// </summary>
    private float TmpTime;
    private int       CountTextBling;
    /// <summary>
    /// -1 while the text's alpha falls during blinking, +1 while it rises.
    /// </summary>
    private int       BlingDirection;

    /// <summary>
    /// Zero scale keeps both the label and the flare invisible until FixedUpdate grows them.
    /// </summary>
    private void Reset()
    {
        UT_Message.transform.localScale = Vector3.zero;
        PS_Bling.transform.localScale = Vector3.zero;
    }

    public void Show(string strMessage)
    {
        Reset();

        AnimStateTotal = 1;
        AnimStateBling = 1;
        AnimStateText = 1;
        UT_Message.Text = strMessage;        

        // The fades in FixedUpdate add to the current Color alpha, so both start from the zero set
        // here.
        RenderingEffect.instance.SetAlpha(PS_Bling, 0f);
        RenderingEffect.instance.SetAlpha(UT_Message, 0f);
        PS_Bling.transform.localScale = Vector3.zero;
        UT_Message.transform.localScale = Vector3.zero;

        gameObject.SetActive(true);
        PS_Bling.gameObject.SetActive(true);
    }

    void FixedUpdate()
    {
        if (AnimStateTotal == 1)
        {
            if (AnimStateBling == 1)
            {
                Color tempC = PS_Bling.Color;
                // The rate is 1 / 0.15 ≈ 6.7 per second, and scale follows alpha, so the flare
                // grows from nothing to full size over about 0.15 s.
                float speed = (MaxAlphaOfBling / AnimTime_Bling_Show);
                tempC.a += speed * Time.deltaTime;
                if (tempC.a >= MaxAlphaOfBling)
                {
                    tempC.a = MaxAlphaOfBling;
                    TmpTime = 0f;
                    AnimStateBling = 2;
                }
                PS_Bling.Color = tempC;
                PS_Bling.transform.localScale = Vector3.one * tempC.a / MaxAlphaOfBling;
            }
            else if (AnimStateBling == 2)
            {
                TmpTime += Time.deltaTime;
                if (TmpTime >= AnimTime_Bling_Delay)
                {
                    TmpTime = 0f;
                    AnimStateBling = 3;
                }
            }
            else if (AnimStateBling == 3)
            {
                Vector3 tempV = PS_Bling.transform.localScale;
                // Width grows 20 per second from 1 to MaxWidthOfBling (4), so the stretch takes
                // about 3 / 20 = 0.15 s. Only x changes here.
                float speed = 20f;
                tempV.x += speed * Time.deltaTime;
                if (tempV.x >= MaxWidthOfBling )
                {
                    tempV.x = MaxWidthOfBling;
                    AnimStateBling = 4;
                }
                PS_Bling.transform.localScale = tempV;
            }
            else if (AnimStateBling == 4)
            {
                // Height collapses at 1 / 0.15 per second while alpha fades at the same rate, so
                // both end after about 0.15 s. State 5 is the flare's finished state.
                Vector3 tempV = PS_Bling.transform.localScale;
                float speed = (1f / AnimTime_Bling_Hide);
                tempV.y -= speed * Time.deltaTime;
                if (tempV.y <= 0f)
                {
                    tempV.y = 0f;
                    AnimStateBling = 5;
                }
                PS_Bling.transform.localScale = tempV;

                Color tempC = PS_Bling.Color;
                speed = (MaxAlphaOfBling / AnimTime_Bling_Hide);
                tempC.a -= speed * Time.deltaTime;
                if (tempC.a <= 0f)
                {
                    tempC.a = 0f;
                }
                PS_Bling.Color = tempC;

                if (tempV.y <= 0f && tempC.a <= 0f)
                {
                    AnimStateBling = 5;
                }
            }


            // Text Ani
            if (AnimStateText == 1)
            {
                Color tempC = UT_Message.Color;
                float speed = 1f / AnimTime_TextShow;
                tempC.a += speed * Time.deltaTime;
                if (tempC.a >= 1f)
                {
                    tempC.a = 1f;
                    AnimStateText = 2;
                }
                UT_Message.Color = tempC;
                // Text scale tracks its alpha, so the label grows from zero to full size over 0.35
                // s.
                UT_Message.transform.localScale = Vector3.one * tempC.a;
            }


            // Next Step
            if (AnimStateBling >= 5 && AnimStateText >= 2)
            {
                // Reached only once both parts are done. The flare needs about 0.15 + 0.03 + 0.15
                // + 0.15 = 0.48 s against the text's 0.35 s, so the flare sets the pace.
                TmpTime = 0f;
                AnimStateTotal = 2;
            }
        }
        else if (AnimStateTotal == 2)
        {
            TmpTime += Time.deltaTime;
            if (TmpTime >= AnimTime_TextIdle)
            {
                AnimStateTotal = 3;
                TmpTime = 0f;

                // For Next
                CountTextBling = 0;
                // Starting at -1 makes the first blink a fade-out from the full alpha left by
                // state 1.
                BlingDirection = -1;
            }
        }
        else if (AnimStateTotal == 3)
        {
            Color tempC = UT_Message.Color;
            // The rate is 1 / 0.05 = 20 alpha per second, so each full fade takes 0.05 s. A cycle
            // is 0.05 s down, 0.05 s up and 0.025 s held at 1.
            float speed = (1f / AnimTime_TextBling);
            tempC.a += speed * BlingDirection * Time.deltaTime;

            if (BlingDirection > 0)
            {
                if (tempC.a >= 1f)
                {
                    tempC.a = 1f;

                    TmpTime += Time.deltaTime;
                    if (TmpTime >= AnimTime_TextBlingDelay)
                    {
                        BlingDirection = -1;
                        TmpTime = 0f;
                    }
                }
            }
            else
            {
                if (tempC.a <= 0f)
                {
                    tempC.a = 0f;

                    BlingDirection = 1;
                    TmpTime = 0f;

                    // Counts each time the text reaches zero; the fifth arrival moves on to state
                    // 4 with the alpha already at 0.
                    CountTextBling++;
                    if (CountTextBling >= CountTextBling_Text)
                    {
                        AnimStateTotal = 4;
                    }
                }
            }
            UT_Message.Color = tempC;
        }
        else if (AnimStateTotal == 4)
        {
            Color tempC = UT_Message.Color;
            float speed = 1f / AnimTime_TextHide;
            // State 4 begins with the alpha already at 0, so this branch calls Hide on its first
            // tick.
            tempC.a -= speed * Time.deltaTime;

            if (tempC.a <= 0f)
            {
                tempC.a = 0f;
                Hide();
            }

            UT_Message.Color = tempC;
        }
        else
        {
            // Any other state, such as 0 before Show has run, just hides the object.
            Hide();
        }
    }

    public void Hide()
    {
        Reset();
        this.gameObject.SetActive(false);
    }
}
