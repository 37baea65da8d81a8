/*
 * Wraps a UI Text, converting each assigned string to upper or lower case according to textCase
 * and pushing it to the Text component. The push happens at once if the object is active, or on
 * the next OnEnable if it is not. Color sets the text colour and copies only its alpha to the
 * outline.
 */
using UnityEngine;

public class UnityText : MonoBehaviour
{
    //Text Case
    public TextType textCase = TextType.UpperCase;

    public UnityEngine.UI.Text unityText;
    public UnityEngine.UI.Outline outLine;

    public bool Marked = false;

    public Rect3D ClippingRect { get; set; }

    string savedString;
    string inputedString;

    public string Text
    {
        get
        {
            return savedString;
        }

        set
        {
            string localText = value;

            if (string.IsNullOrEmpty(localText) == false)
            {
                if (textCase == TextType.UpperCase)
                    localText = localText.ToUpper();
                else if (textCase == TextType.LowerCase)
                    localText = localText.ToLower();
            }

            savedString = localText;


            // An inactive object just keeps savedString, and OnEnable pushes it later.
            if (this.gameObject.activeInHierarchy == true)
            {
                SetString();
            }
        }
    }

    void SetString()
    {
        // inputedString remembers the last pushed value, so repeating the same assignment does not
        // touch the UI Text.
        if (unityText != null &&
            string.Equals(savedString, inputedString) == false)
        {
            inputedString = savedString;
            unityText.text = savedString;
        }
    }

    public Color Color
    {
        get
        {
            if (unityText != null)
                return unityText.color;

            return Color.white;
        }

        set
        {
            if (unityText != null)
            {
                unityText.color = value;
            }

            if (outLine != null)
            {
                Color color = outLine.effectColor;
                // Only alpha is copied and the outline keeps its own RGB, so fading the text fades
                // its outline too.
                color.a = value.a;  //Synchronize Alpha

                outLine.effectColor = color;
            }
        }
    }

    public void OnEnable()
    {
        SetString();
    }
}
