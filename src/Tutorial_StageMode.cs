/*
 * Shows the goal tutorial popup for a play goal type. Init fills the title and explanation from
 * Mng_Text, shows the single tutorial image mapped to the goal, plays a sound and turns on the
 * default UI camera. When the popup hides, HideListener turns that camera off and starts the game,
 * so the game start waits until this popup is dismissed.
 */
using UnityEngine;

public class Tutorial_StageMode : MessageBox_Parent
{
    public GameObject[]         Tutorials;
    public UnityText            UT_Goal;
    public UnityText            UT_GoalExplanation;
    public UIButton             Btn_Yes;

    public void Init(PlayGoalType goalType)
    {
        this.InitPopupParent();
        AManager.instance.CreateBlock(this.transform, 0.9f);

        // 타이틀 및 설명
        string TmpSubject = string.Empty;
        string TmpExplane = string.Empty;
        Mng_Text.SetGoalAndExplanation(goalType, ref TmpSubject, ref TmpExplane);
        this.UT_Goal.Text = TmpSubject;
        this.UT_GoalExplanation.Text = TmpExplane;

        // 이미지 처리
        int SelectedIndex = -1;
        // Maps each goal to a slot in Tutorials. KillAll and any goal not listed stay at -1, which
        // matches no index, so every image is hidden.
        switch(goalType)
        {
            case PlayGoalType.KillAll: SelectedIndex = -1; break;
            case PlayGoalType.Bomber: SelectedIndex = 0; break;
            case PlayGoalType.SaveTeamLeader: SelectedIndex = 1; break;
            case PlayGoalType.WithSniper: SelectedIndex = 2; break;
            case PlayGoalType.Researcher: SelectedIndex = 3; break;
            case PlayGoalType.BombObject: SelectedIndex = 4; break;
            case PlayGoalType.SaveObject: SelectedIndex = 5; break;
            case PlayGoalType.MiddileBoss: SelectedIndex = 6; break;
            case PlayGoalType.Boss: SelectedIndex = 7; break;
            case PlayGoalType.Barrel: SelectedIndex = 8; break;
            case PlayGoalType.RunAway: SelectedIndex = 9; break;
        }
        // Null entries are skipped, so the array may contain gaps.
        for(int i = 0; i < this.Tutorials.Length; i++)
        {
            if(this.Tutorials[i] != null)
            {
                if(i == SelectedIndex)
                {
                    this.Tutorials[i].SetActive(true);
                }
                else
                {
                    this.Tutorials[i].SetActive(false);
                }
            }
        }

        // Audio
        Mng_Audios.instance.PlayOneShotAudioInMain(AudioEffectInMain.SpecialStageType, true);

        // Camera
        if(GameManager.instance != null)
        {
            // Runs only when a GameManager exists; otherwise the popup shows without switching
            // cameras.
            GameManager.instance.CameraUIDefault.SetActive(true);
        }
        else { }
    }

    /// <summary>
    /// Both camera shutdown and StartGame are skipped when no GameManager exists.
    /// </summary>
    protected override void HideListener()
    {
        // 카메라
        if (GameManager.instance != null)
        {
            GameManager.instance.CameraUIDefault.SetActive(false);
            GameManager.instance.StartGame();
        }
        else { }
    }
}
