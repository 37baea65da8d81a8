/*
 * Base for loading screens. Init clears the display and calls ResetBeforeScene, which stops audio
 * and tears down the background, game manager, popups and pooled objects left from the previous
 * scene. Subclasses then advance the shared TmpPrgValue with UpdatePrgBarInCoroutine, which draws
 * each step through RenewPrgBar. BlingTextInCoroutine can pulse a message alongside.
 */
using UnityEngine;
using System.Collections;

public class Mng_LoadingParent : MonoBehaviour {

    public UnityText UT_LoadingMessage;
    public UIProgressBar Prg_Loading;
    public GameObject GO_Knob;
    public PackedSprite[] PS_Lights;

    protected bool OnUpdatePrgBar;
    /// <summary>
    /// Progress carried between UpdatePrgBarInCoroutine calls, so each Delta is added to where the
    /// last step ended.
    /// </summary>
    protected float TmpPrgValue;

    // Use this for initialization
    protected void Init()
    {
        RenewPrgBar(0);
        OnUpdatePrgBar = false;

        ResetBeforeScene();
    }

    /// <summary>
    /// Each step is null-checked, so this works whichever managers exist. Map ambience is stopped
    /// only when the audio manager is also present.
    /// </summary>
    public static void ResetBeforeScene()
    {
        if (Mng_Audios.instance != null)
        {
            Mng_Audios.instance.StopBGM(false);
            Mng_Audios.instance.StopAmbience();

            if (Mng_Map.instance != null)
                Mng_Map.instance.StopAmbienceAudio();
        }

        if (Manager_BackGround.instance != null)
        {
            Manager_BackGround.instance.ResetAll();
            Manager_BackGround.instance.ShowBackGroundWithLight(Vector3.zero, 1f, BackGroundLayer.Loading);
        }

        if (GameManager.instance != null)
            GameObject.Destroy(GameManager.instance.gameObject);

        MessageBox_DemandSpec TmpMBDS = GameObject.FindObjectOfType(typeof(MessageBox_DemandSpec)) as MessageBox_DemandSpec;
        if (TmpMBDS != null)
            TmpMBDS.Hide();

        MessageBox_NotEnoughCoin TmpMBNEC = GameObject.FindObjectOfType(typeof(MessageBox_NotEnoughCoin)) as MessageBox_NotEnoughCoin;
        if (TmpMBNEC != null)
            TmpMBNEC.Hide();

        if (Mng_Pooling.instance != null)
            Mng_Pooling.instance.ReturnAll();
    }

    protected IEnumerator UpdatePrgBarInCoroutine(float Delta, float AnimTime)
    {
        OnUpdatePrgBar = true;
        // The target is capped at 1, but the speed uses the full Delta. From 0.6 with Delta 0.5
        // and AnimTime 1, the bar moves 0.5 per second and stops at 1 after 0.8 s. A Delta of 0
        // ends on the first pass.
        float TmpMax = TmpPrgValue + Delta;
        if (TmpMax > 1)
            TmpMax = 1;

        float PrgSpeed = Delta / AnimTime;

        while (true)
        {
            TmpPrgValue += PrgSpeed * Time.deltaTime;
            if (TmpPrgValue > TmpMax)
                TmpPrgValue = TmpMax;

            if (TmpPrgValue < TmpMax)
            {
                RenewPrgBar(TmpPrgValue);
            }
            else
                break;

            yield return new WaitForEndOfFrame();
        }

        // The loop breaks without drawing the capped value, so it is drawn here.
        TmpPrgValue = TmpMax;
        RenewPrgBar(TmpPrgValue);
        OnUpdatePrgBar = false;
    }

    protected void RenewPrgBar(float TmpValue)
    {
        if (Prg_Loading != null)
        {
            Prg_Loading.Value = TmpValue;
        }

        if (PS_Lights != null)
        {
            float AnimRate = ThunderMath.GetAnimRate(TmpValue, ThunderEaseType.easeInQuart);
            for (int i = 0; i < PS_Lights.Length; i++)
            {
                PS_Lights[i].Color = new Color(1, 1, 1, AnimRate);
            }
        }

        if (GO_Knob != null)
        {
            // The knob slides along x from -360 to 360, so a value of 0.25 gives -180 and 0.5
            // gives 0.
            float TmpAngle = 360;

            Vector3 TmpPosition = new Vector3(Mathf.Lerp(-TmpAngle, TmpAngle, TmpValue), 0, -1);
            GO_Knob.transform.localPosition = TmpPosition;
        }
    }

    protected IEnumerator BlingTextInCoroutine(UnityText UT, float AnimTime)
    {
        if (UT != null)
        {
            Color TmpColor = new Color(1, 1, 1, 0);
            UT.Color = TmpColor;

            float DeltaTime = 0;
            while (true)
            {
                if (UT != null)
                {
                    DeltaTime += Time.deltaTime;
                    float Rate = DeltaTime / AnimTime;
                    if (Rate > 1)
                        Rate = 1;

                    // Alpha rises from 0 to 1 at half of AnimTime and back to 0, then DeltaTime
                    // restarts. The loop ends only when UT becomes null.
                    TmpColor.a = Mathf.Sin(Rate * Mathf.PI);
                    UT.Color = TmpColor;

                    if (Rate >= 1)
                        DeltaTime = 0;

                    yield return new WaitForEndOfFrame();
                }
                else
                    break;
            }
        }
    }
}
