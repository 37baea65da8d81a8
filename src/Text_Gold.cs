/*
 * Shows a floating "+amount" gold label that arcs out from a world position, holds, and fades
 * before calling Off. SetText sets the text and picks a random horizontal spread. It retries up to
 * ten times to keep that spread more than 0.25 away from the spreads of other labels spawned
 * within 0.1 s, which are shared through the static list and SpawnTime. Update plays an arc of
 * 0.65 s, a hold of 0.33 s and an alpha fade of 0.33 s. SetTransform places the label along the
 * arc.
 */
using UnityEngine;
using System.Collections;

public class Text_Gold : PoolingObject
{
    const float AnimTime = 1f;
    const float MaxHeight = 200f;
    
    public UI_Price UI_Price_Gold;
    public Transform TfMy;
    public Transform TfScore;

    Vector3 SpawnPos;

    int AnimIndex;

    float DeltaTime;
    float MaxWidth;

    /// <summary>
    /// Shared by all gold labels: holds the spreads taken in the current burst, and is cleared once
    /// more than 0.1 s has passed since the last spawn.
    /// </summary>
    public static ArrayList listSpawnPos = new ArrayList();
    public static float SpawnTime;

    public void SetText( Vector3 TmpSpawnPos, int Score )
    {
        ParentNull();

        SpawnPos = TmpSpawnPos;

        TfScore.localScale = Vector3.zero;
        TfScore.localPosition = Vector3.zero;

        RenderingEffect.instance.SetAlpha(UI_Price_Gold, 1);
        
        UI_Price_Gold.Text = Mng_Text.CombineString("+", Score.ToString("N0"));

        AnimIndex = 0;
        DeltaTime = 0;

        if( Time.time > SpawnTime + 0.1f )
        {
            listSpawnPos.Clear();
        }
        // When all ten draws are rejected, the loop keeps the last spread without recording it, so
        // two labels can then overlap.
        int i = 0;
        while( true )
        {
            // Spread magnitude is 0.5 to 1 with a random sign.
            MaxWidth = Random.Range(0.5f, 1f);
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
        // Converts the unit spread to local units at twice the arc height; for example, -0.75
        // becomes -300.
        MaxWidth *= MaxHeight * 2;
        SpawnTime = Time.time;
        SetTransform(0);
    }

	void Update()
    {
        if(AnimIndex == 0)
        {
            float TargetTime = 0.65f;
            float ExpandRate = DeltaTime / TargetTime;
            // Between 35% and 65% of the arc, time runs at 0.65 speed, so the label lingers near
            // its peak; that 0.195 s stretch takes about 0.3 s of real time.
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

            Color TmpColor = UI_Price_Gold.Color;
            TmpColor.a = 1 - DisappearRate;
            UI_Price_Gold.Color = TmpColor;

            if(DisappearRate >= 1)
            {
                Off();
            }
        }
	}

    void SetTransform(float TmpRate)
    {
        // SpawnPos is converted again on every call, which keeps the label anchored to the world
        // point while the view changes.
        Vector3 SetPos = Mng_Controller.instance.MainCameraPosToUICameraPos(SpawnPos, 70f, true);
        TfMy.position = SetPos;
        // Height follows sin(pi*t), peaking at MaxHeight when t is 0.5 and returning to 0. x eases
        // out to MaxWidth, and scale rises to 1 by t 0.5 and then stays there. At t 0.25, height
        // is about 141, x is about 0.38 of MaxWidth and scale is about 0.71.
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
