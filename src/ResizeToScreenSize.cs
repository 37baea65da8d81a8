/*
 * Sets this object's local scale once in Awake from the screen size in AManager.instance, then
 * removes itself. Non-cube objects scale by screen-to-TextureSize ratios, while cubes take screen
 * units directly.
 */
using UnityEngine;

public class ResizeToScreenSize : MonoBehaviour
{
    public Vector2 TextureSize;
    public bool ResizeWidth;
    public bool ResizeHeight;
    public bool IsCube;

    void Awake()
    {
        Vector3 newSize = Vector3.one;
        float width = AManager.instance.ScreenWidth;
        float height = AManager.instance.ScreenHeight;

        if (!IsCube)
        {
            // Example: a width of 1920 over a TextureSize.x of 960 gives 2.
            float widthScale = width / TextureSize.x;
            float heightScale = height / TextureSize.y;

            // One flag alone scales all axes uniformly; with neither flag, the scale stays at one.
            if (ResizeWidth && ResizeHeight)
                newSize = new Vector3(widthScale, heightScale, transform.localScale.z);
            else if (ResizeWidth)
                newSize = Vector3.one * widthScale;
            else if (ResizeHeight)
                newSize = Vector3.one * heightScale;
        }
        else
        {
            if (ResizeWidth && ResizeHeight)
            {
                newSize = new Vector3(width, height, transform.localScale.z);
            }
            else if (ResizeWidth)
            {
                // Height keeps the texture's aspect: a 4x3 texture at width 800 gives 600.
                newSize = new Vector3(width, TextureSize.y * (width / TextureSize.x), transform.localScale.z);
            }
            else if (ResizeHeight)
            {
                newSize = new Vector3(TextureSize.x * (height / TextureSize.y), height, transform.localScale.z);
            }
        }

        transform.localScale = newSize;

        // Only this component is destroyed; the GameObject stays.
        Destroy(this);
    }
}
