/*
 * Shows one episode marker whose sprite reflects two flags: whether the episode can be played and
 * whether it is the selected one. Tapping it passes its stored index to the stage info popup.
 */
using UnityEngine;

public class SlotEpisode : MonoBehaviour
{
    public PackedSprite PS_Image;

    private SInt EpisodeIndex; // 보통 미션순서와 동일

    public void Init(int TmpEpisodeIndex)
    {
        this.EpisodeIndex.set(TmpEpisodeIndex);
    }

    /// <summary>
    /// Maps the two flags to four animation indices: selected and playable 0, playable 1, selected
    /// but locked 2, locked 3. For example, index 4 with SelectedEpisodeIndex 4 and CanPlay false
    /// plays 2.
    /// </summary>
    public void Renew(bool CanPlay, int SelectedEpisodeIndex)
    {
        bool OnSelected = false;
        if(this.EpisodeIndex.get() == SelectedEpisodeIndex)
        {
            OnSelected = true;
        }

        if(CanPlay)
        {
            if(OnSelected)
            {
                // 선택된 에피소드 이면서 해금
                this.PS_Image.PlayAnim(0);
            }
            else
            {
                // 해금
                this.PS_Image.PlayAnim(1);
            }
        }
        else
        {
            if(OnSelected)
            {
                // 선택된 에피소드 이면서 잠김
                this.PS_Image.PlayAnim(2);
            }
            else
            {
                // 잠김
                this.PS_Image.PlayAnim(3);
            }
        }
    }

    /// <summary>
    /// Passes the index that Init stored.
    /// </summary>
    private void Click_BtnSensor()
    {
        Mng_PopupInLobby.instance.popupStageInfo.SelectEpisodeByTouch(this.EpisodeIndex.get());
    }
}
