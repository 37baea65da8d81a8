/*
 * Spins its collider about the Y axis and selects the stage whose index is the touched object's
 * name, without playing the sound during the parent's start-up delay.
 */
using UnityEngine;

public class ScrollListCollider_StageList : ScrollListCollider_Parent // 스테이지 선택 부분
{
    private void FixedUpdate()
    {
        this.transform.Rotate(Vector3.up * Time.deltaTime * 360.0f); //y축..
    }

    private void OnTriggerEnter(Collider other)
    {
        int TmpIndex = -1;
        try
        {
            TmpIndex = int.Parse(other.name);
        }
        catch { }

        // Selection happens only while the stage info popup is in Mission play type. An unparsable
        // name leaves -1, which is skipped.
        if(TmpIndex >= 0 && Mng_PopupInLobby.instance.popupStageInfo.CurrentPlayType == PlayType.Mission)
        {
            if(OnInit)
            {
                Mng_Audios.instance.PlayOneShotAudioInMain(AudioEffectInMain.ScrollList_Stage, true);
            }
            Mng_PopupInLobby.instance.popupStageInfo.SelectStage(TmpIndex, false);
        }
    }
}
