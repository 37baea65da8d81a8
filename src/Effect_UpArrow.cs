/*
 * Animates arrows rising one after another. Start launches one coroutine per arrow, each delayed
 * by 0.1925 s times its index, and each coroutine moves its arrow from y -140 to +140 over 0.55 s.
 * The shared CountAnimEnd counts finished arrows, and the effect destroys itself when the third
 * one ends.
 */
using UnityEngine;
using System.Collections;

public class Effect_UpArrow : MonoBehaviour
{
	const float AnimTimeUp = 0.55f;

	public PackedSprite[] PS_Arrows;

	int CountAnimEnd = 0;

	void Start()
	{
		CountAnimEnd = 0;

		int i;
		for (i=0 ; i<PS_Arrows.Length ; i++)
		{
			StartCoroutine( ShowAnimInCoroutine( PS_Arrows[i], 0.1925f * i ) );
		}
	}

	IEnumerator ShowAnimInCoroutine(PackedSprite PS_Arrow, float StartingDelay)
	{
		Color TmpColor = Color.white;
		TmpColor.a = 0;
		PS_Arrow.Color = TmpColor;
		PS_Arrow.gameObject.SetActive(false);

		yield return new WaitForSeconds(StartingDelay);
		PS_Arrow.gameObject.SetActive(true);
		
		Vector3 PosStart = new Vector3(0, -140f, 0);
		Vector3 PosEnd = new Vector3(0, +140f, 0);

		// Each fade takes 15% of the climb, 0.55 × 0.15 = 0.0825 s. Fade-out starts once Rate
		// reaches 0.85, so it finishes as the arrow arrives.
		float AnimTimeRateFadeInOut = 0.15f;
		float DeltaTime = 0f;
		bool OnStartFadeOut = false;
		RenderingEffect.instance.FadeIn(PS_Arrow, AnimTimeUp * AnimTimeRateFadeInOut, 1f);
		
		while(true)
		{
			DeltaTime += Time.deltaTime;
			
			float Rate = DeltaTime / AnimTimeUp;
			if(Rate > 1f)
				Rate = 1f;
			
			PS_Arrow.transform.localPosition = Vector3.Lerp(PosStart, PosEnd, Rate);

			if( !OnStartFadeOut && Rate >= 1f - AnimTimeRateFadeInOut )
			{
				OnStartFadeOut = true;
				RenderingEffect.instance.FadeOut(PS_Arrow, AnimTimeUp * AnimTimeRateFadeInOut);
			}
			
			if(Rate >= 1f)
				break;
			
			yield return new WaitForFixedUpdate();
		}

		PS_Arrow.gameObject.SetActive(false);

		CountAnimEnd++;
		if( CountAnimEnd >= 3 )
		{
			Destroy(gameObject);
		}
	}
}
