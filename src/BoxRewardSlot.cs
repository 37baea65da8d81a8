/*
 * Shows one reward from an opened box in two animated stages. Init clears the value text, lets
 * RenderingEffect fill the images, value text and class sprite when that effect exists, stores the
 * base scale and starts the drop-in animation. Show later runs the reveal, which swaps the
 * question mark for the reward. OnAnim is true while either animation runs, and DefaultSize
 * multiplies every scale set here.
 */
using UnityEngine;
using System.Collections;

public class BoxRewardSlot : MonoBehaviour {
	public PackedSprite PS_BG;
    public PackedSprite	PS_Question;
	public PackedSprite	PS_Bling;

    public PackedSprite PS_ImageDefault, PS_ImageForLoad;
    public UnityText UT_Value;
    public PackedSprite PS_Class;

	public bool OnAnim;
	public float DefaultSize;

	// 设置宝箱的内容
	public void Init(BoxReward boxReward, float TmpDefaultSize)
	{
        // The text is cleared before setup. If nothing writes a value, Show reveals the class
        // sprite instead of the text.
        UT_Value.Text = string.Empty;
        if (RenderingEffect.instance != null)
        {
            RenderingEffect.instance.SetBoxReward(PS_ImageDefault, PS_ImageForLoad,
				null, UT_Value, PS_Class, boxReward);
        }

		DefaultSize = TmpDefaultSize;

		StartCoroutine (InitInCoroutine ());
	}

	// 开宝箱前的动作
	IEnumerator InitInCoroutine()
	{
		Mng_Audios.instance.PlayOneShotAudioInMain(AudioEffectInMain.Show_Item0, true);

		OnAnim = true;

        UT_Value.gameObject.SetActive(false);
		PS_Bling.gameObject.SetActive (false);
        PS_Class.gameObject.SetActive(false);
        PS_BG.PlayAnim(0);

		float LargeSize = 4f;
		float DeltaTime = 0f;
		float AnimTime = 0.3f;

		Color TmpColor = Color.white;
		// Both reward images start fully transparent and only become visible at the midpoint of
		// Show.
		TmpColor.a = 0f;
		PS_Bling.Color = TmpColor;
        PS_ImageDefault.Color = TmpColor;
        PS_ImageForLoad.Color = TmpColor;

		while (true) {
			DeltaTime += Time.deltaTime;
			float Rate = DeltaTime / AnimTime;
			if (Rate > 1f) {
				Rate = 1f;
			}

			// Scale shrinks from 4x to 1x of DefaultSize while the background and question mark
			// fade in. With DefaultSize 0.5, the scale goes from 2.0 to 0.5 over 0.3 s.
			transform.localScale = Vector3.one * Mathf.Lerp (1f, LargeSize, 1 - Rate) * DefaultSize;
			TmpColor.a = Rate;
			PS_BG.Color = TmpColor;
			PS_Question.Color = TmpColor;
			if (Rate >= 1f) {
				break;
			}

			yield return new WaitForFixedUpdate ();
		}

		OnAnim = false;
	}

	public void Show()
	{
		StartCoroutine (ShowInCoroutine());
	}

	// 真正开宝箱的动作
	IEnumerator ShowInCoroutine()
	{
		Mng_Audios.instance.PlayOneShotAudioInMain(AudioEffectInMain.Show_Item1, true);
		OnAnim = true;

		Color TmpColor = Color.white;
		TmpColor.a = 0f;
		PS_Bling.Color = TmpColor;
        PS_Bling.gameObject.SetActive(true);

        float LargeSize = 1.2f;
		float DeltaTime = 0f;
		float AnimTime = 0.3f;

		while (true) {
			DeltaTime += Time.deltaTime;
			float Rate = DeltaTime / AnimTime;
			if (Rate > 1f) {
				Rate = 1f;
			}

			// Sin(Rate·π) rises to 1 at the halfway point and falls back to 0. The slot swells to
			// 1.2x, the bling flashes once, and the slot ends at its base scale.
			float SinRate = Mathf.Sin (Rate * Mathf.PI);

            // The question mark is deactivated at the end of this block, so the reveal runs only
            // on the first step at or past the midpoint.
            if(PS_Question.gameObject.activeInHierarchy && Rate >= 0.5f)
            {
                PS_BG.PlayAnim(1);

                if(PS_ImageDefault.gameObject.activeInHierarchy)
                    PS_ImageDefault.Color = Color.white;

                if(PS_ImageForLoad.gameObject.activeInHierarchy)
                    PS_ImageForLoad.Color = Color.white;


                // Non-empty text means the reward is shown as an amount; otherwise the class
                // sprite is shown.
                if(string.IsNullOrEmpty(UT_Value.Text) == false)
                {
                    UT_Value.gameObject.SetActive(true);
                }
                else
                {
                    PS_Class.gameObject.SetActive(true);
                }

                PS_Question.gameObject.SetActive(false);
            }

            TmpColor.a = SinRate;
			PS_Bling.Color = TmpColor;

			transform.localScale = Vector3.one * Mathf.Lerp (1f, LargeSize, SinRate)  * DefaultSize;

			if (Rate >= 1f) {
				break;
			}

			yield return new WaitForFixedUpdate ();
		}

		PS_Bling.gameObject.SetActive (false);

		OnAnim = false;
	}
}
