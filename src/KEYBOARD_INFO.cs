using UnityEngine;

/// <summary>
/// Struct to hold on to the <see cref="http://www.apple.com/mac/" >MacOSX</see>/iOS KeyboardType options.
/// </summary>
public struct KEYBOARD_INFO
{
    public TouchScreenKeyboardType type;
    public bool autoCorrect;
    public bool multiline;
    public bool secure;
    public bool alert;
    public bool hideInput;
    public int insert;
}
