using UnityEngine;

public interface IUseCamera
{
    /// <summary>
    /// This sets the camera automatically if Camera.main is available. It also
    /// sets the object's hierarchy transform if it is a EZTransformNested type.
    /// </summary>
    void SetCamera();
    /// <summary>
    /// Sets the camera explicitly, instead of relying on Camera.main.
    /// </summary>
    void SetCamera(Camera c);

    Camera RenderCamera
    {
        get;
        set;
    }
}
