/*
 * One quest row in the stage panel. Init shows the not-yet star, empties the progress bar and sets
 * the label. SetValue fills the bar, and at 1.0 or above calls Clear, which shows the cleared star
 * and pins the bar at 1.
 */
using System;
using UnityEngine;

[System.Serializable]
public class QuestState
{
    public PackedSprite PS_Star;
    public UIProgressBar Prg_BG;
    public UnityText UT_Quest;

    public void Init(string strQuest)
    {
        PS_Star.PlayAnim((int)IMAGENUMBER_INSLOT.QUEST_NOTYET);
        Prg_BG.Value = 0.0f;
        if (UT_Quest != null)
            UT_Quest.Text = strQuest;
    }

    public void SetValue(float TmpValue)
    {
        Prg_BG.Value = TmpValue;

        if (TmpValue >= 1.0f)
        {
            Clear();
        }
    }

    public void Clear()
    {
        PS_Star.PlayAnim((int)IMAGENUMBER_INSLOT.QUEST_CLEAR);
        Prg_BG.Value = 1.0f;
    }
}
