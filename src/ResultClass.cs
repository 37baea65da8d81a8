/*
 * Holds the limit-score and bonus-rate labels for one training result-class row, filled by
 * UI_StageInfo.RenewTraining.
 */
using System;
using UnityEngine;

[System.Serializable]
public class ResultClass
{
    public UnityText UT_LimitScore;
    public UnityText UT_BonusRate;
}
