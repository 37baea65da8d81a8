/*
 * Maps a rank episode and play slot to a stage number through fixed five-entry tables, alongside
 * the stage count, reset period and cash reward constants.
 */
using UnityEngine;
using Procurios.Public;

public static class CVRankEpisode {

    public const int CountStageOfRankEpisode = 5;
    public const int TotalSecondsForReset = 24 * 60 * 60 * 3; //(86400 : 24시간)3일 = 259200초
    public const int RewardCash = 2;

    /// <summary>
    /// Episodes 0–2 have their own tables, and 3–11 share {1, 3, 5, 7, 9}. For example, episode 1,
    /// play 2 returns 18.
    /// </summary>
    public static int GetStageInEpisode(int EpisodeIndex, int PlayIndex) //EpisodeIndex는 CVLeaderBoard.TotalEpisodeIndex 이하, PlayIndex는 CountStageOfRankEpisode 미만
    {
        int[] arrTmpStage = null;
		
        // Every table has exactly five entries, matching CountStageOfRankEpisode.
        switch (EpisodeIndex)
        {
            case 0:
                arrTmpStage = new int[5] { 14, 19, 20, 24, 28 }; //Rank 0 - PlayIndex(0~4)
                break;
            case 1:
                arrTmpStage = new int[5] { 0, 13, 18, 23, 26 }; //Rank 1 - PlayIndex(0~4)
                break;
            case 2:
                arrTmpStage = new int[5] { 4, 17, 22, 35, 40 }; //Rank 2 - PlayIndex(0~4)
                break;
            case 3:
                arrTmpStage = new int[5] { 1, 3, 5, 7, 9 }; //Default Code
                break;
            case 4:
                arrTmpStage = new int[5] { 1, 3, 5, 7, 9 }; //Default Code
                break;
            case 5:
                arrTmpStage = new int[5] { 1, 3, 5, 7, 9 }; //Default Code
                break;
            case 6:
                arrTmpStage = new int[5] { 1, 3, 5, 7, 9 }; //Default Code
                break;
            case 7:
                arrTmpStage = new int[5] { 1, 3, 5, 7, 9 }; //Default Code
                break;
            case 8:
                arrTmpStage = new int[5] { 1, 3, 5, 7, 9 }; //Default Code
                break;
            case 9:
                arrTmpStage = new int[5] { 1, 3, 5, 7, 9 }; //Default Code
                break;
            case 10:
                arrTmpStage = new int[5] { 1, 3, 5, 7, 9 }; //Default Code
                break;
            case 11:
                arrTmpStage = new int[5] { 1, 3, 5, 7, 9 }; //Default Code
                break;
        }
		
		// Returns 0 when the episode has no table or PlayIndex is 5 or more. PlayIndex must not be
		// negative, since the array index would then throw.
		int TmpStage = 0;
        if (arrTmpStage != null && PlayIndex < arrTmpStage.Length)
        {
            TmpStage = arrTmpStage[PlayIndex];
        }

        return TmpStage;
    }
}
