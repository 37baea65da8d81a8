/*
 * Spins its collider about the X axis at 360° per second. When it touches an object whose name
 * parses as a non-negative integer, it selects that achievement index in the lobby popup.
 */
using UnityEngine;

public class ScrollListCollider_Achievement : ScrollListCollider_Parent
{
    private void FixedUpdate()
    {
        this.transform.Rotate(Vector3.right * Time.deltaTime * 360.0f); //x축..
    }

    private void OnTriggerEnter(Collider other)
    {
        // A name that fails to parse leaves -1, and the check below ignores it.
        int TmpIndex = -1;
        try
        {
            TmpIndex = int.Parse(other.name);
        }
        catch { }

        if (TmpIndex >= 0)
        {
            if(OnInit)
            {
                Mng_Audios.instance.PlayOneShotAudioInMain(AudioEffectInMain.ScrollList_Stage, true);
            }
            Mng_PopupInLobby.instance.popupAchievement.RenewSelectedAchievement(TmpIndex);
        }
    }
}
