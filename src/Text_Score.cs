/*
 * Shows a floating "+score" label in the caller's text and outline colors. It arcs out from a
 * world position, holds, and fades before calling Off. SetText picks a random horizontal spread
 * and retries up to ten times to keep it more than 0.25 from spreads used by score labels spawned
 * within 0.1 s, which are tracked in the static list and SpawnTime. Update runs the arc for 0.65
 * s, the hold for 0.33 s and the fade for 0.33 s, and SetTransform computes the arc position and
 * scale.
 */
using UnityEngine;
using System.Collections;

public class Text_Score : PoolingObject
{
    const float AnimTime = 1f;
    const float MaxHeight = 200f;
    
    public UnityText UT_Score;
    public Transform TfMy;
    public Transform TfScore;

    Vector3 SpawnPos;

    int AnimIndex;

    float DeltaTime;
    float MaxWidth;

    /// <summary>
    /// Spreads claimed by score labels in the current burst; this list is separate from the gold
    /// labels' list.
    /// </summary>
    public static ArrayList listSpawnPos = new ArrayList();
    public static float SpawnTime;

    public void SetText( Vector3 TmpSpawnPos, int Score, Color TmpColor, Color TmpOutLineColor )
    {
        ParentNull();

        SpawnPos = TmpSpawnPos;

        TfScore.localScale = Vector3.zero;
        TfScore.localPosition = Vector3.zero;

        RenderingEffect.instance.SetAlpha(UT_Score, 1);

        UT_Score.Text = Mng_Text.CombineString("+", Score.ToString("N0"));

        // Alpha is forced to 1 regardless of the color passed in, so the label starts fully
        // visible before the fade.
        TmpColor.a = 1;
        UT_Score.outLine.effectColor = TmpOutLineColor;
        UT_Score.Color = TmpColor;

        AnimIndex = 0;
        DeltaTime = 0;

        if( Time.time > SpawnTime + 0.1f )
        {
            listSpawnPos.Clear();
        }
        // If every one of the ten draws clashes, the last spread is used anyway and is not added
        // to the list.
        int i = 0;
        while( true )
        {
            // Spread magnitude is 0.2 to 1 with a random sign, a wider range than the gold label
            // uses.
            MaxWidth = Random.Range(0.2f, 1f);
            if( Random.Range(0, 1.0f) <= 0.5f )
            {
                MaxWidth *= -1;
            }

            bool bIsAble = true;

            for( int j = 0; j < listSpawnPos.Count; j++ )
            {
                float Value = Mathf.Abs(MaxWidth - (float)listSpawnPos[j]);
                if( Value <= 0.25f )
                {
                    bIsAble = false;
                    break;
                }
            }

            if( bIsAble == true )
            {
                listSpawnPos.Add(MaxWidth);
                break;
            }

            i++;

            if( i >= 10 )
            {
                break;
            }
        }
        // Scales by the arc height only; for example, a spread of 0.5 becomes 100, half of
        // MaxHeight.
        MaxWidth *= MaxHeight;
        SpawnTime = Time.time;
        SetTransform(0);
    }

	void Update()
    {
        if(AnimIndex == 0)
        {
            float TargetTime = 0.65f;
            float ExpandRate = DeltaTime / TargetTime;
            // Slows time to 0.65 speed through the middle 30% of the arc, so that 0.195 s stretch
            // lasts about 0.3 s.
            if(ExpandRate >= 0.35f && ExpandRate < 0.65f)
            {
                DeltaTime += Time.deltaTime * 0.65f;
            }
            else
            {
                DeltaTime += Time.deltaTime;
            }
            ExpandRate = DeltaTime / TargetTime;
            if(ExpandRate > 1)
            {
                ExpandRate = 1;
            }
            SetTransform(ExpandRate);
            
            if(ExpandRate >= 1)
            {
                DeltaTime = 0;
                AnimIndex = 1;
            }
        }
        else if(AnimIndex == 1)
        {
            DeltaTime += Time.deltaTime;
            if(DeltaTime >= 0.33f)
            {
                DeltaTime = 0;
                AnimIndex = 2;
            }
        }
        else
        {
            float TargetTime = 0.33f;
            DeltaTime += Time.deltaTime;
            float DisappearRate = DeltaTime / TargetTime;
            if(DisappearRate > 1)
            {
                DisappearRate = 1;
            }

            Color TmpColor = UT_Score.Color;
            TmpColor.a = 1 - DisappearRate;
            UT_Score.Color = TmpColor;

            if(DisappearRate >= 1)
            {
                Off();
            }
        }
	}

    void SetTransform(float TmpRate)
    {
        Vector3 SetPos = Mng_Controller.instance.MainCameraPosToUICameraPos(SpawnPos, 70f, true);
        TfMy.position = SetPos;
        // Height is sin(pi*t) times MaxHeight and x eases out to MaxWidth, while scale follows
        // sin(pi*t) up to t 0.5 and then holds at 1. At t 0.75, height is about 141, x is about
        // 0.92 of MaxWidth and scale is 1.
        float Value1_1 = Mathf.Sin(TmpRate * Mathf.PI);
        float Value1_2 = Mathf.Sin(TmpRate * 0.5f * Mathf.PI);
        float Value2 = Mathf.Sin(TmpRate * Mathf.PI);
        if (TmpRate >= 0.5f)
        {
            Value2 = 1;
        }
        
        Vector3 TmpPos = Vector3.zero;
        TmpPos.y = Value1_1 * MaxHeight;
        TmpPos.x = Value1_2 * MaxWidth;
        TfScore.localPosition = TmpPos;

        TfScore.localScale = Vector3.one * Value2;
    }
}
