/*
 * Plays a scripted intro cutscene made of timed coroutines, then loads the next scene. Start hides
 * every sprite, makes the shared SS_Block overlay opaque black at once and launches
 * ShowMovieInCoroutine, which walks a fixed timeline. The timeline switches sprites on and off,
 * starts move, scale and fade coroutines that run alongside it, and yields waits sized to those
 * animations. ShowBlock and HideBlock fade the single SS_Block overlay, and UT_Text is reused for
 * every caption, so the timeline waits for each animation to finish before it starts another on
 * the same object. Finishing and skipping both go through EndIntro, which the OnSkip flag lets run
 * once, and HaveToGoToTitle decides whether the next scene is Title or MainMenu.
 */
using UnityEngine;
using System.Collections;

public class Manager_Movie_Intro : MonoBehaviour
{
    public Camera CameraMain;

    /// <summary>
    /// Background music, started once by the timeline; AS_Effect plays every sound effect as a
    /// one-shot at a volume chosen per call.
    /// </summary>
    public AudioSource AS_BGM;
    public AudioSource AS_Effect;
    public AudioClip AC_Wind;
    public AudioClip AC_Clapping;
    public AudioClip AC_Fire0;
    public AudioClip AC_Fire1;
    public AudioClip AC_Zoom;
    public AudioClip AC_Crow;
    public AudioClip AC_Phone;
    public AudioClip AC_Breath0;
    public AudioClip AC_Breath1;
    public AudioClip AC_FootStep;
    public AudioClip AC_GetCall;

    /// <summary>
    /// The one caption object shared by every ShowTextInCoroutine call, so two captions must not be
    /// on screen at the same time.
    /// </summary>
    public UnityText UT_Text;

    /// <summary>
    /// Colour overlay that ShowBlock fades in and HideBlock fades out. Its RGB is kept between
    /// calls, so a HideBlock fades out whatever colour the last ShowBlock left, black or white.
    /// </summary>
    public SimpleSprite SS_Block;
    public SimpleSprite SS_WithFather;
    public SimpleSprite SS_AnnaAim;
    public SimpleSprite SS_Scope_Front;
    public SimpleSprite SS_Scope_Back;
    public SimpleSprite SS_IceLand;
    public SimpleSprite SS_DeerWolf;
    public SimpleSprite SS_KillWolf;
    /// <summary>
    /// The arrays named SS_KillWolf_Blood, SS_HitFather, SS_FatherBeforeDie, SS_FatherDie and
    /// SS_FatherDieTopView are indexed by AnimIndexBlood, which is 0 or 1. Each of them needs an
    /// element at every index the timeline can pick.
    /// </summary>
    public SimpleSprite[] SS_KillWolf_Blood;
    public SimpleSprite SS_ClappingHand;
    public SimpleSprite SS_FatherHi;
    public SimpleSprite SS_AnnaSeeFather;
    public SimpleSprite SS_FatherHug;
    public SimpleSprite SS_AnnaRun;
    public SimpleSprite SS_HitFatherBG;
    public SimpleSprite[] SS_HitFather;
    public SimpleSprite SS_FatherBeforeDieBG;
    public SimpleSprite[] SS_FatherBeforeDie;
    public SimpleSprite[] SS_FatherDie;
    public SimpleSprite[] SS_FatherDieTopView;
    public SimpleSprite SS_AnnaCall;

    public GameObject UI_Skip;

    float AnimStartTime;
    /// <summary>
    /// Set by EndIntro. Once it is true, EndIntro and Click_BtnSkip return at once, so the scene
    /// change and the skip analytics event happen only once.
    /// </summary>
    bool OnSkip = false;

    // Use this for initialization
    void Start()
    {
        // The skip button stays hidden while HaveToGoToTitle reports missing essential bundles or
        // empty game data. The timeline turns it on anyway after the first aiming shot, which by
        // its summed waits is about 13.85 s after the movie coroutine starts.
        if(HaveToGoToTitle()){
            UI_Skip.SetActive(false);
        }else{
            UI_Skip.SetActive(true);
        }
        AnimStartTime = Time.time;
        // With an AnimTime of 0 the fade loop is skipped and the block is set to opaque black
        // before the first frame renders. This hides the setup below.
        ShowBlock(Color.black, 0.0f);
        
        // Must run before the sprites are deactivated below, because FindObjectsOfType only
        // returns active objects. Sprites switched off first would never be initialised.
        InitSimpleSprite();

        UT_Text.gameObject.SetActive(false);
        SS_WithFather.gameObject.SetActive(false);
        SS_AnnaAim.gameObject.SetActive(false);
        SS_Scope_Front.gameObject.SetActive(false);
        SS_IceLand.gameObject.SetActive(false);
        SS_DeerWolf.gameObject.SetActive(false);
        SS_KillWolf.gameObject.SetActive(false);
        
        for(int i = 0; i < SS_KillWolf_Blood.Length; i++)
        {
            SS_KillWolf_Blood[i].gameObject.SetActive(false);
        }
        
        SS_ClappingHand.gameObject.SetActive(false);
        SS_FatherHi.gameObject.SetActive(false);
        SS_AnnaSeeFather.gameObject.SetActive(false);
        SS_FatherHug.gameObject.SetActive(false);
        SS_AnnaRun.gameObject.SetActive(false);
        SS_HitFatherBG.gameObject.SetActive(false);
        
        for(int i = 0; i < SS_HitFather.Length; i++)
        {
            SS_HitFather[i].gameObject.SetActive(false);
        }
        
        SS_FatherBeforeDieBG.gameObject.SetActive(false);
        
        for(int i = 0; i < SS_FatherBeforeDie.Length; i++)
        {
            SS_FatherBeforeDie[i].gameObject.SetActive(false);
        }
        
        for(int i = 0; i < SS_FatherDie.Length; i++)
        {
            SS_FatherDie[i].gameObject.SetActive(false);
        }
        
        for(int i = 0; i < SS_FatherDieTopView.Length; i++)
        {
            SS_FatherDieTopView[i].gameObject.SetActive(false);
        }
        
        SS_AnnaCall.gameObject.SetActive(false);
        
        // StartCoroutine runs the timeline up to its first yield right away. By then every sprite
        // above must already be hidden.
        StartCoroutine(ShowMovieInCoroutine());
        
        // Keeps the device screen on while the movie plays. EndIntro puts the system setting back.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
    }
    
    public void InitSimpleSprite()
    {
        // Gathers every active SimpleSprite in the scene. The null check covers the cast to
        // SimpleSprite[] failing.
        SimpleSprite[] SpriteWithSimpleSprite = FindObjectsOfType(typeof(SimpleSprite)) as SimpleSprite[];
        
        if(SpriteWithSimpleSprite != null)
        {
            for(int i = 0; i < SpriteWithSimpleSprite.Length; i++)
            {
                Vector2 TmpPixelDimensions = Vector2.zero;
                // Each found sprite needs a renderer whose material has a main texture, because
                // its width and height become the sprite's pixelDimensions.
                TmpPixelDimensions.x = SpriteWithSimpleSprite[i]._renderer.material.mainTexture.width;
                TmpPixelDimensions.y = SpriteWithSimpleSprite[i]._renderer.material.mainTexture.height;
                
                SpriteWithSimpleSprite[i].pixelDimensions = TmpPixelDimensions;
                // Clears the skip flag and then calls Awake and Start by hand, so each sprite
                // initialises again using the texture size just assigned.
                SpriteWithSimpleSprite[i].OnIgnoreInitialize = false;
                
                SpriteWithSimpleSprite[i].Awake();
                SpriteWithSimpleSprite[i].Start();
            }
        }
    }
    
    /// <summary>
    /// Shows a caption at Pos. It fades alpha from 0 to 1 over ShowTime, holds for DelayTime, fades
    /// back to 0 over HideTime and then hides the text. Callers wait ShowTime + DelayTime +
    /// HideTime, for example 0.75 + 2.0 + 0.75 = 3.5 s, before the next step. If UT_Text or its
    /// inner text is missing, nothing happens and the coroutine ends at once.
    /// </summary>
    IEnumerator ShowTextInCoroutine(string strText, int FontSize, float ShowTime, float DelayTime, float HideTime, Vector3 Pos)
    {
        if(UT_Text != null && UT_Text.unityText != null)
        {
            // Keeps the caption's own depth. Callers pass a Vector3 whose z is ignored.
            Pos.z = UT_Text.transform.position.z;
            
            UT_Text.Text = strText;
            UT_Text.unityText.fontSize = FontSize;
            UT_Text.transform.position = Pos;
            
            Color ColorStart = new Color(1, 1, 1, 0);
            Color ColorEnd = new Color(1, 1, 1, 1);
            
            UT_Text.Color = ColorStart;
            UT_Text.gameObject.SetActive(true);
            
            float DeltaTime = 0;
            
            while(true)
            {
                DeltaTime += Time.deltaTime;
                
                // Elapsed time divided by duration, clamped to 1. The colour is applied before the
                // break, so the last step lands exactly on full alpha. With a ShowTime of 0 the
                // division gives infinity, which clamps to 1 and finishes in one step.
                float Rate = DeltaTime / ShowTime;
                
                if(Rate > 1.0f)
                {
                    Rate = 1.0f;
                }
                
                UT_Text.Color = Color.Lerp(ColorStart, ColorEnd, Rate);
                
                if(Rate >= 1.0f)
                {
                    break;
                }
                
                yield return new WaitForFixedUpdate();
            }
            
            yield return new WaitForSeconds(DelayTime);
            
            DeltaTime = 0;
            
            while(true)
            {
                DeltaTime += Time.deltaTime;
                
                // Same clamped progress as the fade-in, this time running from opaque to
                // transparent over HideTime.
                float Rate = DeltaTime / HideTime;
                
                if(Rate > 1.0f)
                {
                    Rate = 1.0f;
                }
                
                UT_Text.Color = Color.Lerp(ColorEnd, ColorStart, Rate);
                
                if(Rate >= 1.0f)
                {
                    break;
                }
                
                yield return new WaitForFixedUpdate();
            }
            
            UT_Text.gameObject.SetActive(false);
        }
    }
    
    /// <summary>
    /// Pan direction for the SimpleSprite overload of MoveInCoroutine. Each value moves the image
    /// between two symmetric offsets on one axis.
    /// </summary>
    public enum MovingDirectionImage
    {
        LeftToRight = 0,
        RightToLeft,
        UpToDown,
        DownToUp,
    }
    
    IEnumerator ShowMovieInCoroutine()
    {
        // Picks which blood variant of the sprite arrays is shown: element 0 by default, element 1
        // when AManager reports the one market type tested below.
        int AnimIndexBlood = 0;
        
        if(AManager.instance.marketType == MarketType.OneStore)
        {
            AnimIndexBlood = 1;
        }
        
        if(Mng_Scenes.instance != null)
        {
            // The scene manager's own cover is removed here, because this scene shows its own
            // black block, already opaque from Start.
            Mng_Scenes.instance.HideBlock();
        }
        
        yield return new WaitForSeconds(1.0f);
        
        bool OnBGM = true;
        
        if(OnBGM)
        {
            AS_BGM.Play();
        }
        
        {
            float AnimTime_ShowText = 0.75f;
            float AnimTime_DelayText = 2.0f;
            float AnimTime_HideText = 0.75f;
            
            StartCoroutine(ShowTextInCoroutine(Localization.instance.Get("Movie_Intro_0"), 70, AnimTime_ShowText, AnimTime_DelayText, AnimTime_HideText, Vector3.zero));
            
            // Waits the caption's full lifetime, 0.75 + 2.0 + 0.75 = 3.5 s, so the next scene
            // appears only after the text has faded out.
            yield return new WaitForSeconds(AnimTime_ShowText + AnimTime_DelayText + AnimTime_HideText);
        }
        
        SS_WithFather.gameObject.SetActive(true);
        
        float BlockAnimTime = 0.5f;
        
        DebugTime("Show With Father");
        
        HideBlock(BlockAnimTime);
        // Pans the image at scale 1.1 over 3 s. The black fade starts at 2.35 s and is opaque at
        // 2.85 s, so the sprite is hidden before the pan ends. Its coroutine keeps running because
        // it belongs to this manager, not to the sprite.
        StartCoroutine(MoveInCoroutine(SS_WithFather, MovingDirectionImage.LeftToRight, 1.1f, 3.0f, ThunderEaseType.linear));
        
        yield return new WaitForSeconds(2.35f);
        
        ShowBlock(Color.black, BlockAnimTime);
        yield return new WaitForSeconds(BlockAnimTime);
        
        SS_WithFather.gameObject.SetActive(false);
        
        {
            float AnimTime_ShowText = 0.75f;
            float AnimTime_DelayText = 2.0f;
            float AnimTime_HideText = 0.75f;
            
            StartCoroutine(ShowTextInCoroutine(Localization.instance.Get("Movie_Intro_1"), 70, AnimTime_ShowText, AnimTime_DelayText, AnimTime_HideText, Vector3.zero));
            
            yield return new WaitForSeconds(AnimTime_ShowText + AnimTime_DelayText + AnimTime_HideText);
        }
        
        {// Show Anna Aim
            AS_Effect.PlayOneShot(AC_Wind, 0.075f);
            
            SS_AnnaAim.gameObject.SetActive(true);
            
            HideBlock(BlockAnimTime);
            StartCoroutine(MoveInCoroutine(SS_AnnaAim, MovingDirectionImage.UpToDown, 1.05f, 3.0f, ThunderEaseType.linear));
            
            yield return new WaitForSeconds(3.0f);
        }
        
        // Shows the skip button from this point on, even when Start hid it.
        if(!UI_Skip.activeInHierarchy)
        {
            UI_Skip.SetActive(true);
        }
        
        SS_AnnaAim.gameObject.SetActive(false);
        
        // Zoom In Deer Wolf
        float AnimTime_ZoomInDeer = 3.0f;
        
        SS_DeerWolf.gameObject.SetActive(true);
        SS_Scope_Front.gameObject.SetActive(true);
        
        // The scope overlay starts at (-360, 15) and drifts to (-380, -30) over the same 3 s as
        // the zoom on the target.
        SS_Scope_Front.transform.position = new Vector3(-360.0f, 15.0f, SS_Scope_Front.transform.position.z);
        
        float SizeRate_ZoomOutDeer = 1.15f;
        // Starts the image at scale 1.15 and shifts it by half the extra size. For a width of
        // 1000, x grows by 1000 × 0.15 × 0.5 = 75, and y drops by the matching share of the
        // height.
        SS_DeerWolf.transform.localScale = Vector3.one * SizeRate_ZoomOutDeer;
        
        Vector3 TmpPos = SS_DeerWolf.transform.position;
        TmpPos.x += SS_DeerWolf.width * (SizeRate_ZoomOutDeer - 1.0f) * 0.5f;
        TmpPos.y -= SS_DeerWolf.height * (SizeRate_ZoomOutDeer - 1.0f) * 0.5f;
        SS_DeerWolf.transform.position = TmpPos;
        
        float ZoomInImageSizeRate = 1.3f;
        
        // Offsets for the end of the zoom at scale 1.3. For a width of 1000 this is 1000 × 0.3 ×
        // 0.5 = 150, so x moves from about 75 to 150 while the scale goes from 1.15 to 1.3.
        float Width_ZoomInDeer = SS_DeerWolf.width * (ZoomInImageSizeRate - 1.0f) * 0.5f;
        float Heigh_ZoomInDeer = SS_DeerWolf.height * (ZoomInImageSizeRate - 1.0f) * 0.5f;
        
        StartCoroutine(MoveInCoroutine(SS_DeerWolf.gameObject, SS_DeerWolf.transform.position, new Vector3(Width_ZoomInDeer, -Heigh_ZoomInDeer, 0.0f), AnimTime_ZoomInDeer, ThunderEaseType.linear));
        StartCoroutine(ScaleInCoroutine(SS_DeerWolf.gameObject, SizeRate_ZoomOutDeer, ZoomInImageSizeRate, AnimTime_ZoomInDeer, ThunderEaseType.linear));
        
        StartCoroutine(MoveInCoroutine(SS_Scope_Front.gameObject, SS_Scope_Front.transform.position, new Vector3(-380.0f, -30.0f, 0.0f), AnimTime_ZoomInDeer, ThunderEaseType.linear));
        
        yield return new WaitForSeconds(AnimTime_ZoomInDeer);
        
        // Zoom In Anna Aim
        AS_Effect.PlayOneShot(AC_Breath0, 0.75f);
        
        SS_Scope_Front.gameObject.SetActive(false);
        
        SS_DeerWolf.gameObject.SetActive(false);
        // Resets the sprite to fully opaque and places it at (-5, -115) before the close-up, which
        // moves it to (-5, -165) and scales it from 1.35 to 1.65 over 3.5 s.
        SS_AnnaAim.Color = new Color(1, 1, 1, 1);
        SS_AnnaAim.transform.position = new Vector3(-5, -115, SS_AnnaAim.transform.position.z);
        SS_AnnaAim.gameObject.SetActive(true);
        
        float AnimTime_CloseUp = 3.5f;
        StartCoroutine(MoveInCoroutine(SS_AnnaAim.gameObject, SS_AnnaAim.transform.position, new Vector3(-5.0f, -165.0f, 0.0f), AnimTime_CloseUp, ThunderEaseType.easeInQuad));
        StartCoroutine(ScaleInCoroutine(SS_AnnaAim.gameObject, 1.35f, 1.65f, AnimTime_CloseUp, ThunderEaseType.easeInQuad));
        
        // Waits 1.75 s here and 1.25 s in the breath block, 3.0 s in all. The close-up coroutine
        // is still 0.5 s from its end when the cut happens.
        yield return new WaitForSeconds(1.75f);
        
        {
            AS_Effect.PlayOneShot(AC_Breath1, 0.75f);
            
            yield return new WaitForSeconds(1.25f);
        }
        
        {// Change Target, Deer Wolf
            SS_Scope_Front.gameObject.SetActive(true);
            SS_DeerWolf.gameObject.SetActive(true);
            
            float AnimTime_ChangeWolf = 1.0f;
            // Over 1 s the scope slides to the centre while the target grows from 1.3 to 1.5 and
            // moves to (-150, -70).
            StartCoroutine(MoveInCoroutine(SS_Scope_Front.gameObject, SS_Scope_Front.transform.position, new Vector3(0.0f, 0.0f, SS_Scope_Front.transform.position.z), AnimTime_ChangeWolf, ThunderEaseType.easeInQuart));
            StartCoroutine(ScaleInCoroutine(SS_DeerWolf.gameObject, ZoomInImageSizeRate, ZoomInImageSizeRate + 0.2f, AnimTime_ChangeWolf, ThunderEaseType.easeInQuart));
            StartCoroutine(MoveInCoroutine(SS_DeerWolf.gameObject, SS_DeerWolf.transform.position, new Vector3(-150, -70, 0), AnimTime_ChangeWolf, ThunderEaseType.easeInQuad));
            
            // The 1.5 s wait also outlasts the earlier 3.5 s close-up, which started 3.0 s before
            // this block. The sprite therefore ends at (-5, -165) and scale 1.65, which is where
            // the next move starts.
            yield return new WaitForSeconds(AnimTime_ChangeWolf + 0.5f);
            
            SS_Scope_Front.gameObject.SetActive(false);
            
            SS_DeerWolf.gameObject.SetActive(false);
            
            AnimTime_CloseUp = 2.0f;
            
            SS_AnnaAim.Color = new Color(1, 1, 1, 1);
            SS_AnnaAim.gameObject.SetActive(true);
            // Continues the close-up from (-5, -165) at scale 1.65 to (-5, -197.5) at scale 1.85
            // over 2 s, and the timeline waits for it to finish.
            StartCoroutine(MoveInCoroutine(SS_AnnaAim.gameObject, SS_AnnaAim.transform.position, new Vector3(-5.0f, -197.5f, 0.0f), AnimTime_CloseUp, ThunderEaseType.easeInQuad));
            StartCoroutine(ScaleInCoroutine(SS_AnnaAim.gameObject, 1.65f, 1.85f, AnimTime_CloseUp, ThunderEaseType.easeInQuad));
            
            yield return new WaitForSeconds(AnimTime_CloseUp);
        }
        
        {// Close Up Of Scope
            float AnimTimeZoomOut = 1.5f;
            
            SS_AnnaAim.gameObject.SetActive(false);
            
            SS_KillWolf.gameObject.SetActive(true);
            SS_Scope_Front.gameObject.SetActive(true);
            
            // The shot settles from scale 1.2 to 1.0 over 1.5 s. The zoom sound plays 1.05 s in
            // (70%), and the remaining 0.45 s plus a 0.5 s pause finish the block.
            StartCoroutine(ScaleInCoroutine(SS_KillWolf.gameObject, 1.2f, 1.0f, AnimTimeZoomOut, ThunderEaseType.easeInQuad));
            
            yield return new WaitForSeconds(AnimTimeZoomOut * 0.7f);
            AS_Effect.PlayOneShot(AC_Zoom, 0.2f);
            
            yield return new WaitForSeconds(AnimTimeZoomOut * 0.3f + 0.5f);
        }
        
        // The blood overlay for the chosen variant appears just before the shot sound and the
        // scope recoil.
        SS_KillWolf_Blood[AnimIndexBlood].gameObject.SetActive(true);
        
        StartCoroutine(ScaleInCoroutine(SS_Scope_Front.gameObject, 1.0f, 1.2f, 0.2f, ThunderEaseType.linear));
        StartCoroutine(ScaleInCoroutine(SS_Scope_Front.gameObject, 1.2f, 1.0f, 1.0f, ThunderEaseType.linear));
        AS_Effect.PlayOneShot(AC_Fire0, 0.5f);
        
        yield return new WaitForSeconds(0.2f);
        
        // White flash, opaque after 1 s. The sprites are swapped behind it, and HideBlock then
        // fades that white back out over 0.5 s.
        ShowBlock(Color.white, 1.0f);
        yield return new WaitForSeconds(1.0f);
        
        SS_Scope_Front.gameObject.SetActive(false);
        
        SS_KillWolf.gameObject.SetActive(false);
        
        SS_ClappingHand.gameObject.SetActive(true);
        AS_Effect.PlayOneShot(AC_Clapping, 0.5f);
        StartCoroutine(ScaleInCoroutine(SS_ClappingHand.gameObject, 1.2f, 1.0f, 2.0f, ThunderEaseType.linear));
        
        HideBlock(0.5f);
        
        yield return new WaitForSeconds(1.25f);
        
        {
            float AnimTime_AppearFatherHi = 0.75f;
            
            // Alpha is set to 0 before the sprite is activated, because FadeInInCoroutine fades
            // from whatever colour the sprite has when it starts.
            SS_FatherHi.Color = new Color(1, 1, 1, 0);
            SS_FatherHi.gameObject.SetActive(true);
            StartCoroutine(FadeInInCoroutine(SS_FatherHi, AnimTime_AppearFatherHi));
            StartCoroutine(FadeOutInCoroutine(SS_ClappingHand, AnimTime_AppearFatherHi));
            
            float SizeRate_ZoomFatherHi = 1.1f;
            StartCoroutine(ScaleInCoroutine(SS_FatherHi.gameObject, 1.0f, SizeRate_ZoomFatherHi, 3.0f, ThunderEaseType.linear));
            // Moves the image down by half of its 10% growth while it scales from 1.0 to 1.1. For
            // a height of 800 that is 800 × 0.1 × 0.5 = 40 units over 3 s.
            float Heigh_ZoomIn = SS_FatherHi.height * (SizeRate_ZoomFatherHi - 1.0f) * 0.5f;
            StartCoroutine(MoveInCoroutine(SS_FatherHi.gameObject, SS_FatherHi.transform.position, new Vector3(0.0f, -Heigh_ZoomIn, 0.0f), 3.0f, ThunderEaseType.linear));
            
            yield return new WaitForSeconds(1.75f);
            
            // The clapping sprite's fade-out finished 1 s earlier, at 0.75 s. Both sprites are
            // switched off at 1.75 s, before the father zoom's 3 s run ends.
            SS_ClappingHand.gameObject.SetActive(false);
            
            SS_FatherHi.gameObject.SetActive(false);
        }
        
        {
            SS_AnnaAim.gameObject.SetActive(true);
            
            float SizeRate_ZoomOutAnnaSeeFather = 1.3f;
            // Both aiming sprites get the same scale, 1.3, and the same position, (0, -100), so
            // the crossfade below swaps the images without any jump in framing.
            SS_AnnaAim.transform.localScale = Vector3.one * SizeRate_ZoomOutAnnaSeeFather;
            SS_AnnaAim.transform.position = new Vector3(0.0f, -100.0f, SS_AnnaAim.transform.position.z);
            
            SS_AnnaSeeFather.transform.localScale = Vector3.one * SizeRate_ZoomOutAnnaSeeFather;
            SS_AnnaSeeFather.transform.position = new Vector3(0.0f, -100.0f, SS_AnnaSeeFather.transform.position.z);
            
            yield return new WaitForSeconds(0.75f);
        }
        
        {// Change Target, Father
            float AnimTime_AppearAnnaSeeFather = 0.5f;
            
            SS_AnnaSeeFather.Color = new Color(1, 1, 1, 0);
            SS_AnnaSeeFather.gameObject.SetActive(true);
            StartCoroutine(FadeInInCoroutine(SS_AnnaSeeFather, AnimTime_AppearAnnaSeeFather));
            // Fades out from the sprite's current colour. That colour is opaque because the
            // timeline set it so before the last close-up.
            StartCoroutine(FadeOutInCoroutine(SS_AnnaAim, AnimTime_AppearAnnaSeeFather));
            
            yield return new WaitForSeconds(1.75f);
            
            SS_AnnaSeeFather.gameObject.SetActive(false);
            
            SS_AnnaAim.gameObject.SetActive(false);
        }
        
        {
            SS_FatherHug.gameObject.SetActive(true);
            
            yield return new WaitForSeconds(1.0f);
        }
        
        {
            // The running sprite appears in three steps, at x = 590, 320 and 50. Each step is a
            // 0.25 s fade-in, a footstep sound, a 0.5 s hold and then a 0.25 s fade-out. The last
            // step is never faded out.
            SS_AnnaRun.gameObject.SetActive(true);
            
            float AnimTimeFadeAnnaRun = 0.25f;
            float AnimTimeAnnaRuneDelay = 0.5f;
            
            // Starts transparent so the first fade-in rises from zero alpha.
            SS_AnnaRun.Color = new Color(1, 1, 1, 0);
            SS_AnnaRun.transform.position = new Vector3(590.0f, -150.0f, SS_AnnaRun.transform.position.z);
            StartCoroutine(FadeInInCoroutine(SS_AnnaRun, AnimTimeFadeAnnaRun));
            
            yield return new WaitForSeconds(AnimTimeFadeAnnaRun);
            
            AS_Effect.PlayOneShot(AC_FootStep, 1.0f);
            
            yield return new WaitForSeconds(AnimTimeAnnaRuneDelay);
            
            StartCoroutine(FadeOutInCoroutine(SS_AnnaRun, AnimTimeFadeAnnaRun));
            
            yield return new WaitForSeconds(AnimTimeFadeAnnaRun);
            
            SS_AnnaRun.transform.position = new Vector3(320.0f, -150.0f, SS_AnnaRun.transform.position.z);
            StartCoroutine(FadeInInCoroutine(SS_AnnaRun, AnimTimeFadeAnnaRun));
            
            yield return new WaitForSeconds(AnimTimeFadeAnnaRun);
            
            AS_Effect.PlayOneShot(AC_FootStep, 1.0f);
            
            yield return new WaitForSeconds(AnimTimeAnnaRuneDelay);
            
            StartCoroutine(FadeOutInCoroutine(SS_AnnaRun, AnimTimeFadeAnnaRun));
            
            yield return new WaitForSeconds(AnimTimeFadeAnnaRun);
            
            SS_AnnaRun.transform.position = new Vector3(50.0f, -150.0f, SS_AnnaRun.transform.position.z);
            StartCoroutine(FadeInInCoroutine(SS_AnnaRun, AnimTimeFadeAnnaRun));
            
            yield return new WaitForSeconds(AnimTimeFadeAnnaRun);
            
            AS_Effect.PlayOneShot(AC_FootStep, 1.0f);
            
            yield return new WaitForSeconds(AnimTimeAnnaRuneDelay);
        }
        
        // Hit Father
        {
            ShowBlock(Color.white, 0.15f);
            yield return new WaitForSeconds(0.15f);
            
            SS_FatherHug.gameObject.SetActive(false);
            SS_HitFatherBG.gameObject.SetActive(true);
            // Shows the hit sprite for the chosen blood variant behind a 0.15 s white flash.
            SS_HitFather[AnimIndexBlood].gameObject.SetActive(true);
            
            HideBlock(0.15f);
            
            AS_Effect.PlayOneShot(AC_Fire1, 0.5f);
            // Shakes 20 units on x and y. z is zeroed so the shake never moves the sprite in
            // depth.
            Vector3 ShakeAmount = Vector3.one * 20.0f;
            ShakeAmount.z = 0.0f;
            // iTween shakes the position for 0.5 s, and the following 0.85 s wait outlasts it
            // before the next white flash.
            iTween.ShakePosition(SS_HitFather[AnimIndexBlood].gameObject, iTween.Hash("amount", ShakeAmount, "time", 0.5f, "orienttopath", false));
        }
        
        yield return new WaitForSeconds(0.85f);
        
        ShowBlock(Color.white, 1.0f);
        yield return new WaitForSeconds(1.0f);
        
        SS_HitFatherBG.gameObject.SetActive(false);
        
        SS_FatherBeforeDieBG.gameObject.SetActive(true);
        SS_FatherBeforeDie[AnimIndexBlood].gameObject.SetActive(true);
        
        HideBlock(1.0f);
        
        yield return new WaitForSeconds(1.5f);
        
        {// Father Sleeping
            float AnimTimeDownFather = 3.0f;
            // Moves the sprite from y = -50 to y = -200 over 3 s. The white fade starts at 1.5 s
            // and is opaque at 2.5 s, so the cut comes before the motion ends.
            StartCoroutine(MoveInCoroutine(SS_FatherBeforeDie[AnimIndexBlood].gameObject, new Vector3(0.0f, -50.0f, SS_FatherBeforeDie[AnimIndexBlood].transform.position.z), new Vector3(0.0f, -200.0f, SS_FatherBeforeDie[AnimIndexBlood].transform.position.z), AnimTimeDownFather, ThunderEaseType.linear));
            
            yield return new WaitForSeconds(1.5f);
            
            ShowBlock(Color.white, 1.0f);
            yield return new WaitForSeconds(1.0f);
        }
        
        SS_FatherBeforeDieBG.gameObject.SetActive(false);
        SS_FatherBeforeDie[AnimIndexBlood].gameObject.SetActive(false);
        
        // Scale and position are reset before the sprite is shown, giving scale 1 at y = 290.
        SS_FatherDie[AnimIndexBlood].transform.localScale = Vector3.one;
        SS_FatherDie[AnimIndexBlood].transform.position = new Vector3(0.0f, 290.0f, SS_FatherDie[AnimIndexBlood].transform.position.z);
        
        SS_FatherDie[AnimIndexBlood].gameObject.SetActive(true);
        HideBlock(1.0f);
        
        yield return new WaitForSeconds(1.5f);
        
        ShowBlock(Color.white, 0.15f);
        yield return new WaitForSeconds(0.15f);
        // While the screen is white, the scale jumps to 1.1. This gives a sudden closer framing
        // when the block fades out.
        SS_FatherDie[AnimIndexBlood].transform.localScale = Vector3.one * 1.1f;
        
        HideBlock(0.15f);
        yield return new WaitForSeconds(0.5f);
        
        ShowBlock(Color.white, 0.15f);
        yield return new WaitForSeconds(0.15f);
        
        SS_FatherDie[AnimIndexBlood].gameObject.SetActive(false);
        SS_FatherDieTopView[AnimIndexBlood].gameObject.SetActive(true);
        // The top view starts at scale 2 and position (0, 30). It keeps both when it is shown
        // again after the crow sound.
        SS_FatherDieTopView[AnimIndexBlood].transform.localScale = Vector3.one * 2.0f;
        SS_FatherDieTopView[AnimIndexBlood].transform.position = new Vector3(0.0f, 30.0f, SS_FatherDieTopView[AnimIndexBlood].transform.position.z);
        
        HideBlock(0.15f);
        yield return new WaitForSeconds(0.5f);
        
        ShowBlock(Color.white, 0.15f);
        yield return new WaitForSeconds(0.15f);
        
        // Back to the previous shot, which still has the 1.1 scale and the y = 290 position set
        // above.
        SS_FatherDie[AnimIndexBlood].gameObject.SetActive(true);
        SS_FatherDieTopView[AnimIndexBlood].gameObject.SetActive(false);
        
        HideBlock(0.15f);
        yield return new WaitForSeconds(0.5f);
        
        {// Father Be Camera Up.
            float AnimTimeUpToAnnaFace = 2.0f;
            // Slides the sprite from y = 290 to y = -350 over 2 s. The z given here is overwritten
            // inside MoveInCoroutine by the moved object's own z, so it has no effect.
            StartCoroutine(MoveInCoroutine(SS_FatherDie[AnimIndexBlood].gameObject, SS_FatherDie[AnimIndexBlood].transform.position, new Vector3(0.0f, -350.0f, SS_FatherBeforeDie[AnimIndexBlood].transform.position.z), AnimTimeUpToAnnaFace, ThunderEaseType.linear));
            
            yield return new WaitForSeconds(AnimTimeUpToAnnaFace + 0.5f);
        }
        
        ShowBlock(Color.white, 0.15f);
        yield return new WaitForSeconds(0.15f);
        
        AS_Effect.PlayOneShot(AC_Crow, 0.5f);
        SS_FatherDieTopView[AnimIndexBlood].gameObject.SetActive(true);
        SS_FatherDie[AnimIndexBlood].gameObject.SetActive(false);
        
        HideBlock(0.15f);
        
        yield return new WaitForSeconds(0.5f);
        
        {// Father Be Top View.
            float AnimTimeTopView = 2.0f;
            // Over 2 s the top view moves to (0, 0) and shrinks from 2.0 to 1.0. The black fade
            // starts after 1.5 s, and the motion finishes behind it.
            StartCoroutine(MoveInCoroutine(SS_FatherDieTopView[AnimIndexBlood].gameObject, SS_FatherDieTopView[AnimIndexBlood].transform.position, new Vector3(0.0f, 0.0f, SS_FatherDieTopView[AnimIndexBlood].transform.position.z), AnimTimeTopView, ThunderEaseType.linear));
            StartCoroutine(ScaleInCoroutine(SS_FatherDieTopView[AnimIndexBlood].gameObject, 2.0f, 1.0f, AnimTimeTopView, ThunderEaseType.linear));
            
            yield return new WaitForSeconds(1.5f);
        }
        
        ShowBlock(Color.black, 1.0f);
        yield return new WaitForSeconds(1.0f);
        
        SS_FatherDieTopView[AnimIndexBlood].gameObject.SetActive(false);
        
        // The calling image is switched on while the screen is still black. It stays covered until
        // the caption below has faded.
        SS_AnnaCall.gameObject.SetActive(true);
        
        {
            float AnimTime_ShowText = 0.75f;
            StartCoroutine(ShowTextInCoroutine(Localization.instance.Get("Movie_Intro_2"), 70, AnimTime_ShowText, 2.0f, 0.75f, Vector3.zero));
            
            // The phone sound plays once the caption is fully shown, 0.75 s in. The following 2.75
            // s covers the hold and the fade-out.
            yield return new WaitForSeconds(AnimTime_ShowText);
            
            AS_Effect.PlayOneShot(AC_Phone, 0.5f);
            
            yield return new WaitForSeconds(2.0f + 0.75f);
        }
        
        HideBlock(1.0f);
        
        // Anna Got Call In Phone
        {
            // 2.0 + 0.75 + 6.0 + 0.75 = 9.5 s. This is the pan's length and also the total length
            // of this block's waits.
            float AnimTime_AnnaCalling = 2.0f + 0.75f + 2.0f * 3.0f + 0.75f;
            StartCoroutine(MoveInCoroutine(SS_AnnaCall, MovingDirectionImage.LeftToRight, 1.1f, AnimTime_AnnaCalling, ThunderEaseType.linear));
            
            // The caption lasts 0.75 + 6.0 + 0.75 = 7.5 s at y = -275, so it is gone 2 s before
            // the pan ends.
            StartCoroutine(ShowTextInCoroutine(Localization.instance.Get("Movie_Intro_3"), 70, 0.75f, 2.0f * 3.0f, 0.75f, new Vector3(0.0f, -275.0f, 0.0f)));
            
            yield return new WaitForSeconds(0.5f);
            
            AS_Effect.PlayOneShot(AC_GetCall, 1.0f);
            
            // The 0.5 s already waited plus 9.0 s matches the 9.5 s pan. The black fade then
            // covers its end.
            yield return new WaitForSeconds(AnimTime_AnnaCalling - 0.5f);
            
            ShowBlock(Color.black, BlockAnimTime);
            yield return new WaitForSeconds(BlockAnimTime);
        }
        
        {
            float AnimTime_ShowText = 0.75f;
            float AnimTime_DelayText = 2.0f;
            float AnimTime_HideText = 0.75f;
            
            StartCoroutine(ShowTextInCoroutine(Localization.instance.Get("Movie_Intro_4"), 70, AnimTime_ShowText, AnimTime_DelayText, AnimTime_HideText, Vector3.zero));
            
            yield return new WaitForSeconds(AnimTime_ShowText + AnimTime_DelayText + AnimTime_HideText);
        }
        
        yield return new WaitForSeconds(1.0f);
        
        // Records a complete viewing as "1". A skip records "0" instead.
        Manager_Analytics.CustomEvent("Scenario", new TrackData("Full", "1"));
        
        EndIntro();
    }
    
    void DebugTime(string AnimName)
    {
    }
    
    /// <summary>
    /// Sets the uniform scale to StartSizeRate at once, then eases it to EndSizeRate. Progress is
    /// elapsed time over AnimTime, clamped to 1 and passed through ThunderMath.GetAnimRate. The
    /// last step applies the clamped value before the loop ends.
    /// </summary>
    IEnumerator ScaleInCoroutine(GameObject TmpGO, float StartSizeRate, float EndSizeRate, float AnimTime, ThunderEaseType TmpThunderEaseType = ThunderEaseType.linear)
    {
        TmpGO.transform.localScale = Vector3.one * StartSizeRate;
        
        float DeltaTime = 0;
        
        while(true)
        {
            DeltaTime += Time.deltaTime;
            
            float Rate = DeltaTime / AnimTime;
            if(Rate > 1.0f)
            {
                Rate = 1.0f;
            }
            
            float AnimRate = ThunderMath.GetAnimRate(Rate, TmpThunderEaseType);
            
            TmpGO.transform.localScale = Vector3.one * Mathf.Lerp(StartSizeRate, EndSizeRate, AnimRate);
            
            if(Rate >= 1.0f)
            {
                break;
            }

            yield return new WaitForFixedUpdate();
        }
    }
    
    /// <summary>
    /// Moves TmpGO between two points while keeping its current depth. Because it snaps to StartPos
    /// first, callers that want to continue from where the object is pass its transform.position.
    /// </summary>
    IEnumerator MoveInCoroutine(GameObject TmpGO, Vector3 StartPos, Vector3 EndPos, float AnimTime, ThunderEaseType TmpThunderEaseType = ThunderEaseType.linear)
    {
        StartPos.z = TmpGO.transform.position.z;
        EndPos.z = TmpGO.transform.position.z;
        
        TmpGO.transform.position = StartPos;
        
        float DeltaTime = 0;
        
        while(true)
        {
            DeltaTime += Time.deltaTime;
            
            float Rate = DeltaTime / AnimTime;
            if(Rate > 1.0f)
            {
                Rate = 1.0f;
            }
            
            float AnimRate = ThunderMath.GetAnimRate(Rate, TmpThunderEaseType);
            
            TmpGO.transform.position = Vector3.Lerp(StartPos, EndPos, AnimRate);
            
            if(Rate >= 1.0f)
            {
                break;
            }
            
            yield return new WaitForFixedUpdate();
        }
    }
    
    /// <summary>
    /// Scales the sprite, then pans it between symmetric offsets. Width is half of how much the
    /// scaled image is wider than the screen. For a width of 1280, scale 1.1 and a screen width of
    /// 1280: (1408 - 1280) × 0.5 = 64, so LeftToRight moves x from -64 to 64. An image narrower
    /// than the screen gives a negative offset and the pan runs the other way.
    /// </summary>
    IEnumerator MoveInCoroutine(SimpleSprite SS, MovingDirectionImage movingdirectionImage, float ImageSizeRate, float AnimTime, ThunderEaseType TmpThunderEaseType = ThunderEaseType.linear)
    {
        SS.transform.localScale = Vector3.one * ImageSizeRate;
        
        Vector3 StartPos = Vector3.zero;
        Vector3 EndPos = Vector3.zero;
        
        float Width = (SS.width * ImageSizeRate - AManager.instance.ScreenWidth) * 0.5f;
        float Height = (SS.height * ImageSizeRate - AManager.instance.ScreenHeight) * 0.5f;
        
        switch(movingdirectionImage)
        {
        case MovingDirectionImage.LeftToRight:
            StartPos.x = -Width;
            StartPos.y = 0;
            EndPos.x = Width;
            EndPos.y = 0;
            break;
            
        case MovingDirectionImage.RightToLeft:
            StartPos.x = Width;
            StartPos.y = 0;
            EndPos.x = -Width;
            EndPos.y = 0;
            break;
            
        case MovingDirectionImage.UpToDown:
            StartPos.x = 0;
            StartPos.y = Height;
            EndPos.x = 0;
            EndPos.y = -Height;
            break;
            
        case MovingDirectionImage.DownToUp:
            StartPos.x = 0;
            StartPos.y = -Height;
            EndPos.x = 0;
            EndPos.y = Height;
            break;
            
        // Any other direction leaves both ends at the origin, so the sprite holds still at (0, 0)
        // for AnimTime.
        default:
            break;
        }
        
        StartPos.z = SS.transform.position.z;
        EndPos.z = SS.transform.position.z;
        
        SS.transform.position = StartPos;
        
        float DeltaTime = 0;
        
        while(true)
        {
            DeltaTime += Time.deltaTime;
            
            float Rate = DeltaTime / AnimTime;
            if(Rate > 1.0f)
            {
                Rate = 1.0f;
            }
            
            float AnimRate = ThunderMath.GetAnimRate(Rate, TmpThunderEaseType);
            
            SS.transform.position = Vector3.Lerp(StartPos, EndPos, AnimRate);
            
            if(Rate >= 1.0f)
            {
                break;
            }
            
            yield return new WaitForFixedUpdate();
        }
    }
    
    /// <summary>
    /// Fades alpha up to 1 from the sprite's current colour, keeping its RGB. The sprite's alpha
    /// must be set first to get a fade from transparent.
    /// </summary>
    IEnumerator FadeInInCoroutine(SimpleSprite SS, float AnimTime)
    {
        Color ColorStart = SS.Color;
        Color ColorEnd = ColorStart;
        ColorEnd.a = 1.0f;
        
        float DeltaTime = 0;
        
        while(true)
        {
            DeltaTime += Time.deltaTime;
            
            float Rate = DeltaTime / AnimTime;
            if(Rate > 1.0f)
            {
                Rate = 1.0f;
            }
            
            SS.Color = Color.Lerp(ColorStart, ColorEnd, Rate);
            
            if(Rate >= 1.0f)
            {
                break;
            }
            
            yield return new WaitForFixedUpdate();
        }
    }
    
    /// <summary>
    /// Fades alpha down to 0 from the sprite's current colour. It stops at once, leaving the colour
    /// partly faded, if the sprite is deactivated while the fade runs.
    /// </summary>
    IEnumerator FadeOutInCoroutine(SimpleSprite SS, float AnimTime)
    {
        Color ColorStart = SS.Color;
        Color ColorEnd = ColorStart;
        ColorEnd.a = 0.0f;
        
        float DeltaTime = 0;
        
        while(true)
        {
            if(SS.gameObject.activeInHierarchy)
            {
                DeltaTime += Time.deltaTime;
                
                float Rate = DeltaTime / AnimTime;
                if(Rate > 1.0f)
                {
                    Rate = 1.0f;
                }
                
                SS.Color = Color.Lerp(ColorStart, ColorEnd, Rate);
                
                if(Rate >= 1.0f)
                {
                    break;
                }
                
                yield return new WaitForFixedUpdate();
            }else{
                break;
            }
        }
    }
    
    void ShowBlock(Color TargetColor, float AnimTime)
    {
        // Starts the fade without waiting. The timeline yields the same AnimTime itself before it
        // swaps what is behind the block.
        StartCoroutine(ShowBlockInCoroutine(TargetColor, AnimTime));
    }
    
    IEnumerator ShowBlockInCoroutine(Color TargetColor, float AnimTime)
    {
        // The block is activated before any fade, because HideBlockInCoroutine deactivates it at
        // the end of each fade-out.
        SS_Block.gameObject.SetActive(true);
        
        // An AnimTime of 0 or less skips the fade and applies TargetColor at once. Otherwise the
        // fade runs from the same RGB at alpha 0 up to TargetColor.
        if(AnimTime > 0.0f)
        {
            Color StartColor = TargetColor;
            StartColor.a = 0.0f;
            
            SS_Block.Color = StartColor;
            
            float DeltaTime = 0;
            
            while(true)
            {
                DeltaTime += Time.deltaTime;
                
                float Rate = DeltaTime / AnimTime;
                
                if(Rate > 1.0f)
                {
                    Rate = 1.0f;
                }
                
                SS_Block.Color = Color.Lerp(StartColor, TargetColor, Rate);
                
                if(Rate >= 1.0f)
                {
                    break;
                }
                
                yield return new WaitForFixedUpdate();
            }
        }
        
        SS_Block.Color = TargetColor;
    }
    
    void HideBlock(float AnimTime)
    {
        StartCoroutine(HideBlockInCoroutine(AnimTime));
    }
    
    IEnumerator HideBlockInCoroutine(float AnimTime)
    {
        // Reads the block's colour at the moment the fade starts. A ShowBlock that is still
        // running would make this fade begin from a partial alpha, so the timeline waits out each
        // ShowBlock before it calls HideBlock.
        Color TargetColor = SS_Block.Color;
        TargetColor.a = 0.0f;
        
        if(AnimTime > 0.0f)
        {
            Color StartColor = SS_Block.Color;
            
            float DeltaTime = 0;
            
            while(true)
            {
                DeltaTime += Time.deltaTime;
                
                float Rate = DeltaTime / AnimTime;
                
                if(Rate > 1.0f)
                {
                    Rate = 1.0f;
                }
                
                SS_Block.Color = Color.Lerp(StartColor, TargetColor, Rate);
                
                if(Rate >= 1.0f)
                {
                    break;
                }
                
                yield return new WaitForFixedUpdate();
            }
        }
        
        SS_Block.Color = TargetColor;
        // The block ends fully transparent and inactive, so it no longer draws.
        SS_Block.gameObject.SetActive(false);
    }

    void Click_BtnSkip()
    {
        // A skip after the intro has already begun to end is ignored.
        if(OnSkip == true)
        {
            return;
        }
        
        // EndIntro sets OnSkip, so the "0" analytics event below is sent only on the first skip.
        EndIntro();
        Manager_Analytics.CustomEvent("Scenario", new TrackData("Full", "0"));
    }
    
    void EndIntro()
    {
        if(OnSkip == true)
        {
            return;
        }
        
        OnSkip = true;
        // Undoes the NeverSleep setting applied in Start.
        Screen.sleepTimeout = SleepTimeout.SystemSetting;
        
        StartCoroutine(EndIntroInCoroutine());
    }
    
    IEnumerator EndIntroInCoroutine()
    {
        // Marks the intro as watched before the scene changes.
        PlayerPrefData.SetStateMovieIntro(1);
        
        // This scene reloads itself unless the message box instance exists. Only in that case is
        // the next scene chosen between Title and MainMenu.
        SceneType NextSceneType = SceneType.MovieIntro;
        
        // MessageBox 초기화가 되어있다면 필수에셋들을 다운받기 전이라는 뜻이니까 이동할 씬도 결정할 수 있다.
        if(Mng_MessageBox.instance != null)
        {
            // The check runs before every loaded asset bundle is unloaded on the next line.
            bool GoToTitle = HaveToGoToTitle();
            
            Manager_AssetBundle.instance.UnLoadAllLoadedAssetBundle();
            
            if(GoToTitle)
            {
                NextSceneType = SceneType.Title;
            }else{
                NextSceneType = SceneType.MainMenu;
            }
        }
        
        if(Mng_Scenes.instance != null)
        {
            Mng_Scenes.instance.ShowBlock();
            
            // Gives the scene manager's cover 0.25 s to show before the next scene loads.
            yield return new WaitForSeconds(0.25f);
        }
        
        Mng_Scenes.instance.LoadScene(NextSceneType);
    }
    
    /// <summary>
    /// Returns true when the game must go to Title instead of MainMenu: some essential bundle is
    /// still not downloaded, or there are no characters, weapons or armors. For example, with three
    /// essential bundles of which two are downloaded, one remains, so the result is true without
    /// checking GameData.
    /// </summary>
    bool HaveToGoToTitle()
    {
        bool ResultGoToTitle = false;
        
        // Essential 번들이 다 다운로드 되어있나 체크
        AssetBundlePackageForDownload PackageForDownload = new AssetBundlePackageForDownload("Essential", false, true);
        
        // Collects the names of every bundle flagged Essential. If none are flagged, the package
        // stays empty and only the game data check below decides.
        for(int i = 0; i < Manager_AssetBundle.instance.listAssetBundleListDatas.Count; i++)
        {
            if(Manager_AssetBundle.instance.listAssetBundleListDatas[i].Essential)
            {
                PackageForDownload.AddAssetBundle(Manager_AssetBundle.instance.listAssetBundleListDatas[i].AssetBundleName);
            }
        }
        
        // 다운로드 해야할 번들 리스트에서 이미 다운로드 된 번들들을 삭제시킨다.
        Manager_AssetBundle.instance.RemoveAlreadyDownloadedInAssetBundlePackage(PackageForDownload);

        // 만약 다운로드 해야할 번들이 남아있다면 타이틀 씬으로 이동시킨다.
        if(PackageForDownload.listAssetBundlesDownload.Count > 0)
        {
            ResultGoToTitle = true;
        }
        
        if(ResultGoToTitle == false)
        {
            // 캐릭터, 무기, 갑옷이 없다면 타이틀 씬으로 이동시킨다.
            if(GameData.characters.Count <= 0 || GameData.weapons.Count <= 0 || GameData.armors.Count <= 0)
            {
                ResultGoToTitle = true;
            }
        }
        
        return ResultGoToTitle;
    }
}
