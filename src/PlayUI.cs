/*
 * Base for pooled play-screen UI that sits over a world point or follows a Transform. It converts
 * positions to the UI camera and scales with the main camera's field of view. One Init overload
 * must run first, because it sets TfMy and chooses the tracking mode that GoToTargetPos reads.
 */
using UnityEngine;

public class PlayUI : PoolingObject
{
    public Transform TfMy;
    public Transform Tf_Parent;

    public float MinRate;
    
    private bool OnUseTransform;
    private Transform Tf_Target;
    private float Height;

    private Vector3 TargetPos;

    private float LastFieldOfView;

    private float LayerIndex;
    
    public void InitTransform()
    {
        TfMy = transform;
    }

    public void Init(Vector3 TmpPos, float TmpLayerIndex)
    {
        InitTransform();

        OnUseTransform = false;

        Tf_Target = null;

        TargetPos = TmpPos;

        LayerIndex = TmpLayerIndex;

        // -1 can't match a real field of view, so the SetSize call below always applies a scale.
        LastFieldOfView = -1f;

        GoToTargetPos();                
        SetSize();

        InitListener();
    }

    public void Init(Transform TmpTf_Target, float TmpHeight, float TmpLayerIndex = 15001.1f)
    {
        InitTransform();

        OnUseTransform = true;
        
        Tf_Target = TmpTf_Target;
        
        // An extra 0.5 is added above the height the caller asked for.
        Height = TmpHeight + 0.5f;

        LayerIndex = TmpLayerIndex;
        
        GoToTargetPos();
        SetSize();

        InitListener();
    }

    protected virtual void InitListener()
    {
        
    }

    protected void GoToTargetPos()
    {
        if (OnUseTransform)
        {
            if (null != Tf_Target)
            {
                TfMy.position = Mng_Controller.instance.MainCameraPosToUICameraPos((Tf_Target.position + Vector3.up * Height), LayerIndex, true);
            }
        }
        else
        {
            TfMy.position = Mng_Controller.instance.MainCameraPosToUICameraPos(TargetPos, LayerIndex, true);
        }
    }

    public void SetSize()
    {
        float NowFieldOfView = Mng_Controller.instance.CameraMain.fieldOfView;

        if (NowFieldOfView != LastFieldOfView)
        {
            // At 60 degrees Rate is 1 and the scale is MinRate; at 30 it is halfway between 1 and
            // MinRate. Lerp clamps, so any view wider than 60 stays at MinRate.
            float Rate = NowFieldOfView / 60f;
            Vector3 TmpScale = Vector3.one * Mathf.Lerp(1f, MinRate, Rate);
            TmpScale.z = 1;
            Tf_Parent.localScale = TmpScale;
        }
        LastFieldOfView = NowFieldOfView;
    }
}
