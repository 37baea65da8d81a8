/*
 * Shows one weapon part slot. Renew stores the part's type, class and exp and draws the image,
 * count and exp. Bling fades a highlight in and out over a given time. A count of zero or less
 * gives an empty look, with the image hidden and the background, plus sign and texts dimmed. Init
 * starts the slot in that empty state.
 */
using Debug = UnityEngine.Debug;
using UnityEngine;
using System.Collections;

public class LIC_WeaponPart : MonoBehaviour
{
    public PackedSprite PS_BG;
    public PackedSprite PS_Plus;
    public PackedSprite PS_Image;
    public UnityText UT_Count;
    public UnityText UT_Exp;
    public PackedSprite PS_Bling;

    /// <summary>
    /// These hold the last values passed to Renew, and the bling coroutine reuses them when it
    /// redraws.
    /// </summary>
    public SInt Type = new SInt();
    public SInt Class = new SInt();
    public SInt Exp = new SInt();

    public void Init(Rect ClipplingRect)
    {
        Renew(-1, -1, 0, 0);
        Supporter.SetAllChildTextToClipping(this.transform, ClipplingRect);
    }

    public void HideBling()
    {
        PS_Bling.gameObject.SetActive(false);
    }

    public void Renew(int TmpType, int TmpClass, int Count, int TmpExp)
    {
		Type.set(TmpType);
		Class.set(TmpClass);
		Exp.set(TmpExp);

        Color ColorTmp = Color.white;
        if (Count > 0)
        {
            PS_Image.gameObject.SetActive(true);
            RenderingEffect.instance.SetImageWeaponPart(PS_Image, TmpType, TmpClass);
        }
        else
        {
            // A negative count is shown as "x0".
            if (Count < 0)
            {
                Count = 0;
            }
            
			PS_Image.gameObject.SetActive(false);
            // Multiplying white by 0.5 halves every channel, alpha included, so alpha is set back
            // to 1 for an opaque grey.
            ColorTmp = ColorTmp * 0.5f;
            ColorTmp.a = 1.0f;

        }

		// The plus sign is hidden on every Renew.
		PS_Plus.gameObject.SetActive(false);
		
        PS_BG.Color = ColorTmp;
        PS_Plus.Color = ColorTmp;
        UT_Count.Color = ColorTmp;
		UT_Exp.Color = ColorTmp;

        UT_Count.Text = Mng_Text.CombineString(new string[] { "x", Count.ToString("N0") });
        UT_Exp.Text = Mng_Text.GetFormatExp(TmpExp);
    }
    public void Bling(float AnimTime)
    {
        StartCoroutine(BlingInCoroutine(AnimTime));
    }
    IEnumerator BlingInCoroutine(float AnimTime)
    {
        PS_Bling.gameObject.SetActive(true);

        Color TmpColor = Color.white;
        TmpColor.a = 0.0f;
        PS_Bling.Color = TmpColor;

        float DeltaTime = 0.0f;
        while(true)
        {
            DeltaTime += Time.deltaTime;
            float Rate = DeltaTime / AnimTime;

            if (Rate > 1.0f)
            {
                Rate = 1.0f;
            }

            // The sine rises from 0 at the start to 1 at half time and falls back to 0 at the end.
            // With an AnimTime of 0.5, the peak comes at 0.25 seconds.
            float SinRate = Mathf.Sin(Rate * Mathf.PI);

            // Redrawing with a count of -1 puts the slot in its empty look, which hides PS_Image,
            // so later steps skip this redraw.
            if(PS_Image.gameObject.activeInHierarchy)
            {
				Renew(Type.get(), Class.get(), -1, Exp.get());
            }

            TmpColor.a = SinRate;
            PS_Bling.Color = TmpColor;

            // The loop ends on the step where Rate reaches 1, after alpha has been set back to 0.
            if (Rate >= 1.0f)
            {
                break;
            }

            yield return new WaitForFixedUpdate();
        }

        HideBling();
    }
}
