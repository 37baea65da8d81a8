/*
 * Slides the sprite in spriteRoot horizontally across a rectangle of size viewableArea centred on
 * this object, and clips the sprite to that rectangle. LateUpdate runs a cycle: wait
 * DelayTime_Starting, move over AnimTime_Moving, then wait DelayTime_Ending. The cycle repeats, or
 * stops after one pass when OnOnce is set. ShowOnce and ShowLoop start it, and Reset rewinds it.
 */
using UnityEngine;

public class UIClippingAnimation : MonoBehaviour
{

    public SpriteRoot spriteRoot;

    //Width, Height
    public Vector2 viewableArea;

    public float AnimTime_Moving;

    public float DelayTime_Starting = 0.0f;
    public float DelayTime_Ending = 0.0f;

    /// <summary>
    /// 0 is the starting delay, 1 is moving, and any other value is the ending delay; LateUpdate
    /// advances 0, 1, 2, back to 0.
    /// </summary>
    int AnimState = 0;

    float DeltaTime = 0.0f;

    public bool DontAutoStart = false;

    public bool OnOnce = false;

    bool OnShowAnim = false;

    void Reset()
    {
        AnimState = 0;
        DeltaTime = 0.0f;
        SetPosition(0.0f);
        CalcClippingRect();
    }

    void Start()
    {
        Reset();

        if (DontAutoStart == false)
        {
            if (OnOnce == true)
                ShowOnce();
            else
                ShowLoop();
        }
        else
        {
            // With auto start disabled, the sprite stays hidden until ShowOnce or ShowLoop is
            // called.
            OnShowAnim = false;
            spriteRoot.gameObject.SetActive(false);
        }

    }

    public void ShowOnce()
    {
        Reset();
        OnOnce = true;
        OnShowAnim = true;
    }

    public void ShowLoop()
    {
        Reset();
        OnOnce = false;
        OnShowAnim = true;
    }

    void LateUpdate()
    {
        if (OnShowAnim == false)
            return;


        DeltaTime += Time.deltaTime;

        if(AnimState == 0) //Delay
        {
            if(DeltaTime >= DelayTime_Starting)
            {
                DeltaTime = 0.0f;
                AnimState = 1;

                spriteRoot.gameObject.SetActive(true);
            }
        }
        else if(AnimState == 1) //Moving
        {
            // Progress runs from 0 to 1 and is clamped, so a frame that overshoots lands exactly
            // on the end position.
            float animTimeRate = DeltaTime / AnimTime_Moving;
            if (animTimeRate > 1.0f)
                animTimeRate = 1.0f;

            SetPosition(animTimeRate);
            CalcClippingRect();

            if (animTimeRate >= 1.0f)
            {
                DeltaTime = 0.0f;
                AnimState = 2;

                // The sprite is hidden once it reaches the far side, so nothing shows during the
                // ending delay.
                spriteRoot.gameObject.SetActive(false);
            }
               
        }
        else //Delay or Stop
        {
            if(DeltaTime >= DelayTime_Ending)
            {
                DeltaTime = 0.0f;
                AnimState = 0;

                spriteRoot.gameObject.SetActive(false);

                // In loop mode OnShowAnim stays true, so the cycle restarts at the starting delay.
                if (OnOnce == true)
                    OnShowAnim = false;
            }
        }
    }

    void SetPosition(float TmpRate)
    {
        float Helf_ViewableLength = viewableArea.x * 0.5f;

        Vector3 From = transform.position;
        From.z -= 0.1f;

        Vector3 To = From;

        // Starting and ending half a sprite width beyond each edge keeps the sprite fully outside
        // the area at both ends; with area width 200 and sprite width 50 the offset is 125, and
        // rate 0.5 puts it at this object's x.
        float OffsetX = Helf_ViewableLength + (spriteRoot.width * 0.5f);

        From.x -= OffsetX;
        To.x += OffsetX;

        spriteRoot.transform.position = Vector3.Lerp(From, To, TmpRate);
    }

    void CalcClippingRect()
    {
        if (spriteRoot != null)
        {

            Rect3D ClippingRect = new Rect3D();

            // These are the top-left, top-right and bottom-left corners in local space;
            // transforming them afterwards makes the clip follow this object's position, rotation
            // and scale.
            ClippingRect.FromPoints(new Vector3(-viewableArea.x * 0.5f, +viewableArea.y * 0.5f, 0.0f),
                new Vector3(+viewableArea.x * 0.5f, +viewableArea.y * 0.5f, 0.0f),
                new Vector3(-viewableArea.x * 0.5f, -viewableArea.y * 0.5f, 0.0f));

            ClippingRect.MultFast(gameObject.transform.localToWorldMatrix);
            spriteRoot.ClippingRect = ClippingRect;
        }
    }

    void OnEnable()
    {
        Reset();
    }

    void OnDisable()
    {
        Reset();
    }

}
