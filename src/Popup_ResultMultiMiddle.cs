/*
 * Result popup that holds a ResultPlayer reference; its watch button handler closes the popup
 * through the inherited Hide.
 */
using UnityEngine;

public class Popup_ResultMultiMiddle : Popup_ResultParent
{
    public ResultPlayer resultPlayer;

    public void Init( PlayerData playerData )
    {
    }

    void Click_BtnWatch()
    {
        Hide();
    }
}
