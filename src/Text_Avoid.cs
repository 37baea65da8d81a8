/*
 * Pops up a text label over a target, holds it, then squashes it vertically until it calls Off.
 * InitListener calls ParentNull, resets the phase, and starts the label at zero scale, with one
 * extra unit of scale during a tutorial of type Hide. SetText fills the text and outline color.
 * FixedUpdate runs the three phases on Mng_Timer time, while Update keeps the label at its target.
 */
using UnityEngine;
using UnityEngine.UI;

public class Text_Avoid : PlayUI
{
    public UnityText UT_Avoid;
    public Transform Tf_Avoid;
    public Outline outLine;
    int AnimIndex;
    float TmpValue;
    float AddSize = 0;

    protected override void InitListener()
    {
        ParentNull();

        AnimIndex = 0;
        TmpValue = 0;
        AddSize = 0;
        if( Manager_Tutorial_Play.instance != null && GameManager.instance.OnTutorial == true && GameManager.instance.tutorialType == TutorialType.Hide )
        {
            AddSize = 1;
        }

        Tf_Avoid.localScale = Vector3.zero;

    }

    public void SetText( string strText, Color TmpOutLineColor )
    {
        UT_Avoid.Text = strText;
        outLine.effectColor = TmpOutLineColor;
    }
	
    void FixedUpdate()
    {
        if(AnimIndex == 0)
        {
            // The label grows over 0.2 s (rate 5 per second) to 1 + AddSize, holds for about 0.67
            // s (rate 1.5), then loses 6 units of y scale per second until it reaches 0.01 or
            // less.
            TmpValue += Mng_Timer.DeltaTime * 5;
            if(TmpValue >= 1)
            {
                TmpValue = 1;
            }
            Tf_Avoid.localScale = Vector3.one * (1 + AddSize) * TmpValue;
            if(TmpValue >= 1)
            {              
                TmpValue = 0;
                AnimIndex = 1;
            }
        }
        else if(AnimIndex == 1)
        {
            TmpValue += Mng_Timer.DeltaTime * 1.5f;
            if(TmpValue >= 1)
            {
                AnimIndex = 2;
            }
        }
        else
        {
            Tf_Avoid.localScale = new Vector3(1 + AddSize, Tf_Avoid.localScale.y - Mng_Timer.DeltaTime * 6, 1 + AddSize);
            if(Tf_Avoid.localScale.y <= 0.01f)
            {
                Off();
            }
        }
    }

    void Update()
    {
        GoToTargetPos();
    }
}
