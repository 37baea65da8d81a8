/*
 * Plays a short banner when created: its sprites fade in while the object shrinks from three times
 * its size to normal over 0.125 s. After 1.25 s the sprites fade out as the object slides to the
 * top of the screen, and it is destroyed 0.125 s later.
 */
using UnityEngine;

public class Text_SpecialShot : MonoBehaviour
{
    public PackedSprite[] PS_Image;

    void Start()
    {
        for (int i = 0; i < PS_Image.Length; i++)
        {
            PS_Image[i].Color = new Color(255, 255, 255, 0);
            RenderingEffect.instance.FadeIn(PS_Image[i], 0.125f, 1);
        }
        
        transform.localScale = Vector3.one * 3.0f;
        iTween.ScaleTo(gameObject, iTween.Hash("scale", Vector3.one, "time", 0.125f, "easeType", iTween.EaseType.linear));

        Invoke("Hide", 1.25f);
    }

    void Hide()
    {
        for (int i = 0; i < PS_Image.Length; i++)
        {
            RenderingEffect.instance.FadeOut(PS_Image[i], 0.125f);
        }
        iTween.MoveTo(gameObject, iTween.Hash("position", new Vector3(0, Screen.height, transform.position.z), "time", 0.125f, "easeType", iTween.EaseType.linear));

        Invoke("Die", 0.125f);
    }

    void Die()
    {
        Destroy(gameObject);
    }
}
