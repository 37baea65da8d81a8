/*
 * Chooses maps and play limits for stages. It gives each episode's promoted map type, each mission
 * stage's map index, and a random training map drawn from the maps of stages the user has reached.
 * It also gives per-episode level and play-count requirements and per-stage league match counts.
 * GetMapIndexInTraining builds on GetMapIndexInMission and reads the user's progress from
 * GameData.user to decide which stages count. Stage counts come from CV.GetCountOfStage, and most
 * lookups are fixed switch tables whose unmatched cases return 0 or a default.
 */
using System.Collections.Generic;
using UnityEngine;

public static class CVStage
{
    // 이번트 미션에서 홍보중인 맵의 타입을 리턴하는 곳
    #region CVStage - GetMapTypeInMission
    public static MapType GetMapTypeInMission(int EpisodeIndex)
    {
        MapType ResultType = MapType.Harlem;
        switch (EpisodeIndex)
        {
            case 0:
                ResultType = MapType.Harlem;
                break;
            case 1:
                ResultType = MapType.Airport;
                break;
            case 2:
                ResultType = MapType.Mine;
                break;
            default:
                break;
        }
        return ResultType;
    }
    #endregion
    // 스테이지마다 플레이어 기준에서 다른 맵을 배치하기 위해 계산하여 맵의 Index를 리턴하는 곳
    // 트레이닝 모드도 해당
    #region CVStage - GetMapIndexInMission
    public static int GetMapIndexInMission(int EpisodeIndex,int StageIndex)
    {
		if (EpisodeIndex >= 3) EpisodeIndex = 2;

		// GetCountOfStage is called with the already clamped episode, so an episode index of 3 or
		// more uses episode 2's stage count.
		if(StageIndex >= CV.GetCountOfStage(EpisodeIndex))
				StageIndex = CV.GetCountOfStage(EpisodeIndex) - 1;
		
    	// ResultIndex stays 0 when no table entry matches. Since 0 is also a real map index,
    	// callers cannot tell an unmatched stage from map 0.
    	int ResultIndex= 0;
        switch (EpisodeIndex)
        {
            // Episode 0 draws on map indices 0 to 8, and neighbouring stages often share a map.
            // For example, stages 0 and 1 both use 5, and stages 2 and 3 both use 6.
            case 0:
                switch (StageIndex)
                {
                    case 0:
                        ResultIndex = 5;
                        break;
                    case 1:
                        ResultIndex = 5;
                        break;
                    case 2:
                        ResultIndex = 6;
                        break;
                    case 3:
                        ResultIndex = 6;
                        break;
                    case 4:
                        ResultIndex = 5;
                        break;
                    case 5:
                        ResultIndex = 0;
                        break;
                    case 6:
                        ResultIndex = 1;
                        break;
                    case 7:
                        ResultIndex = 0;
                        break;
                    case 8:
                        ResultIndex = 1;
                        break;
                    case 9:
                        ResultIndex = 0;
                        break;
                    case 10:
                        ResultIndex = 3;
                        break;
                    case 11:
                        ResultIndex = 4;
                        break;
                    case 12:
                        ResultIndex = 3;
                        break;
                    case 13:
                        ResultIndex = 3;
                        break;
                    case 14:
                        ResultIndex = 4;
                        break;
                    case 15:
                        ResultIndex = 7;
                        break;
                    case 16:
                        ResultIndex = 8;
                        break;
                    case 17:
                        ResultIndex = 2;
                        break;
                    case 18:
                        ResultIndex = 7;
                        break;
                    case 19:
                        ResultIndex = 8;
                        break;
                    case 20:
                        ResultIndex = 2;
                        break;
                    case 21:
                        ResultIndex = 5;
                        break;
                    case 22:
                        ResultIndex = 6;
                        break;
                    case 23:
                        ResultIndex = 0;
                        break;
                    case 24:
                        ResultIndex = 3;
                        break;
                    case 25:
                        ResultIndex = 1;
                        break;
                    case 26:
                        ResultIndex = 7;
                        break;
                    case 27:
                        ResultIndex = 2;
                        break;
                    case 28:
                        ResultIndex = 5;
                        break;
                    case 29:
                        ResultIndex = 4;
                        break;
                    case 30:
                        ResultIndex = 0;
                        break;
                    case 31:
                        ResultIndex = 3;
                        break;
                    case 32:
                        ResultIndex = 8;
                        break;
                    case 33:
                        ResultIndex = 7;
                        break;
                    case 34:
                        ResultIndex = 2;
                        break;
                    // A stage index with no case, such as a negative one, keeps the initial 0.
                    default:
                        break;
                }
                break;
            // Episode 1 also uses indices 0 to 8, in a different order from episode 0, with
            // entries for stages 0 to 39.
            case 1:
                switch (StageIndex)
                {
                    case 0:
                        ResultIndex = 4;
                        break;
                    case 1:
                        ResultIndex = 5;
                        break;
                    case 2:
                        ResultIndex = 4;
                        break;
                    case 3:
                        ResultIndex = 4;
                        break;
                    case 4:
                        ResultIndex = 5;
                        break;
                    case 5:
                        ResultIndex = 2;
                        break;
                    case 6:
                        ResultIndex = 3;
                        break;
                    case 7:
                        ResultIndex = 2;
                        break;
                    case 8:
                        ResultIndex = 2;
                        break;
                    case 9:
                        ResultIndex = 3;
                        break;
                    case 10:
                        ResultIndex = 8;
                        break;
                    case 11:
                        ResultIndex = 0;
                        break;
                    case 12:
                        ResultIndex = 0;
                        break;
                    case 13:
                        ResultIndex = 8;
                        break;
                    case 14:
                        ResultIndex = 0;
                        break;
                    case 15:
                        ResultIndex = 7;
                        break;
                    case 16:
                        ResultIndex = 1;
                        break;
                    case 17:
                        ResultIndex = 7;
                        break;
                    case 18:
                        ResultIndex = 1;
                        break;
                    case 19:
                        ResultIndex = 7;
                        break;
                    case 20:
                        ResultIndex = 6;
                        break;
                    case 21:
                        ResultIndex = 8;
                        break;
                    case 22:
                        ResultIndex = 6;
                        break;
                    case 23:
                        ResultIndex = 6;
                        break;
                    case 24:
                        ResultIndex = 5;
                        break;
                    case 25:
                        ResultIndex = 4;
                        break;
                    case 26:
                        ResultIndex = 2;
                        break;
                    case 27:
                        ResultIndex = 0;
                        break;
                    case 28:
                        ResultIndex = 7;
                        break;
                    case 29:
                        ResultIndex = 3;
                        break;
                    case 30:
                        ResultIndex = 6;
                        break;
                    case 31:
                        ResultIndex = 8;
                        break;
                    case 32:
                        ResultIndex = 4;
                        break;
                    case 33:
                        ResultIndex = 2;
                        break;
                    case 34:
                        ResultIndex = 0;
                        break;
                    case 35:
                        ResultIndex = 1;
                        break;
                    case 36:
                        ResultIndex = 6;
                        break;
                    case 37:
                        ResultIndex = 5;
                        break;
                    case 38:
                        ResultIndex = 7;
                        break;
                    case 39:
                        ResultIndex = 6;
                        break;
                    default:
                        break;
                }
                break;
            // Episode 2 uses indices 0 to 10, two more maps than the earlier episodes, and its
            // table covers stages 0 to 44.
            case 2:
                switch (StageIndex)
                {
                    case 0:
                        ResultIndex = 3;
                        break;
                    case 1:
                        ResultIndex = 10;
                        break;
                    case 2:
                        ResultIndex = 10;
                        break;
                    case 3:
                        ResultIndex = 3;
                        break;
                    case 4:
                        ResultIndex = 3;
                        break;
                    case 5:
                        ResultIndex = 4;
                        break;
                    case 6:
                        ResultIndex = 9;
                        break;
                    case 7:
                        ResultIndex = 4;
                        break;
                    case 8:
                        ResultIndex = 9;
                        break;
                    case 9:
                        ResultIndex = 4;
                        break;
                    case 10:
                        ResultIndex = 7;
                        break;
                    case 11:
                        ResultIndex = 0;
                        break;
                    case 12:
                        ResultIndex = 0;
                        break;
                    case 13:
                        ResultIndex = 7;
                        break;
                    case 14:
                        ResultIndex = 7;
                        break;
                    case 15:
                        ResultIndex = 8;
                        break;
                    case 16:
                        ResultIndex = 8;
                        break;
                    case 17:
                        ResultIndex = 9;
                        break;
                    case 18:
                        ResultIndex = 8;
                        break;
                    case 19:
                        ResultIndex = 10;
                        break;
                    case 20:
                        ResultIndex = 5;
                        break;
                    case 21:
                        ResultIndex = 1;
                        break;
                    case 22:
                        ResultIndex = 5;
                        break;
                    case 23:
                        ResultIndex = 1;
                        break;
                    case 24:
                        ResultIndex = 6;
                        break;
                    case 25:
                        ResultIndex = 2;
                        break;
                    case 26:
                        ResultIndex = 6;
                        break;
                    case 27:
                        ResultIndex = 3;
                        break;
                    case 28:
                        ResultIndex = 10;
                        break;
                    case 29:
                        ResultIndex = 4;
                        break;
                    case 30:
                        ResultIndex = 7;
                        break;
                    case 31:
                        ResultIndex = 8;
                        break;
                    case 32:
                        ResultIndex = 9;
                        break;
                    case 33:
                        ResultIndex = 6;
                        break;
                    case 34:
                        ResultIndex = 5;
                        break;
                    case 35:
                        ResultIndex = 0;
                        break;
                    case 36:
                        ResultIndex = 3;
                        break;
                    case 37:
                        ResultIndex = 4;
                        break;
                    case 38:
                        ResultIndex = 1;
                        break;
                    case 39:
                        ResultIndex = 7;
                        break;
                    case 40:
                        ResultIndex = 8;
                        break;
                    case 41:
                        ResultIndex = 2;
                        break;
                    case 42:
                        ResultIndex = 6;
                        break;
                    case 43:
                        ResultIndex = 9;
                        break;
                    case 44:
                        ResultIndex = 8;
                        break;
                    default:
                        break;
                }
                break;
            // An episode with no case returns the initial 0.
            default:
                break;
        }
        return ResultIndex;
    }
    #endregion
    // 트레이닝 모드 시 기지를 리턴하는 곳
    #region CVStage - GetMapIndexInTraining
    public static int GetMapIndexInTraining(int EpisodeIndex)
    {
        int ResultIndex = 0;

        int CountOfStage = CV.GetCountOfStage(EpisodeIndex);
        // Starting at 1 means an episode beyond the user's progress still yields stage 0's map.
        int LastStageIndexInEpisode = 1;
        // The current episode counts only stages strictly below NextStage. With NextStage 0 the
        // loop never runs and the method returns 0.
        if (EpisodeIndex < GameData.user.NextEpisode.get()) LastStageIndexInEpisode = CountOfStage;
        else if (EpisodeIndex == GameData.user.NextEpisode.get()) LastStageIndexInEpisode = GameData.user.NextStage.get();

        // Keeps the loop within the episode even when NextStage exceeds its stage count.
        if (LastStageIndexInEpisode > CountOfStage) LastStageIndexInEpisode = CountOfStage;
        // IndexList holds each map index once, in the order first seen; the inner loop is a linear
        // duplicate check.
        List<int> IndexList = new List<int>();
        for (int i = 0; i < LastStageIndexInEpisode; i++)
        {
            bool IsAdd = true;
            // The episode is passed unclamped here. GetMapIndexInMission folds episodes above 2
            // into episode 2, while CountOfStage above comes from the unclamped episode.
            int MapIndex = GetMapIndexInMission(EpisodeIndex, i);
            for (int j = 0; j < IndexList.Count; j++)
            {
                if(MapIndex == IndexList[j])
                {
                    IsAdd = false;
                    break;
                }
            }

            if (IsAdd == true)
                IndexList.Add(MapIndex);            
        }

        // Random.Range with integer bounds excludes the upper bound, so every list position can be
        // picked. Example: episode 0 with NextEpisode 0 and NextStage 4 covers stages 0 to 3,
        // whose maps are 5, 5, 6, 6. That gives the list {5, 6} and a 50 percent chance for each.
        if (IndexList.Count > 0) ResultIndex = IndexList[Random.Range(0, IndexList.Count)];

        return ResultIndex;
    }
    #endregion
    // 보스 스테이지 진입가능 레벨을 확인하는 곳
    #region CVStage - GetUserLevelPlayEpisode
    public static int GetUserLevelPlayEpisode(int EpisodeIndex)
    {
        int Result = 0;

        switch(EpisodeIndex)
        {
            case 0:
                Result = 0;
                break;
            case 1:
                Result = 1;
                break;
            case 2:
                Result = 2;
                break;
            case 3:
                Result = 3;
                break;
            case 4:
                Result = 4;
                break;
            case 5:
                Result = 5;
                break;
            case 6:
                Result = 6;
                break;
            case 7:
                Result = 7;
                break;
            case 8:
                Result = 8;
                break;
            case 9:
                Result = 9;
                break;
            case 10:
                Result = 10;
                break;            
            default:
                break;
        }

        if (Result >= 30) Result = 29;

        return Result;
    }
    #endregion
    // 보스스테이지 진입가능 횟수를 확인하는 곳
    #region CVStage - GetPlayCountPlayEpisode
    public static int GetPlayCountPlayEpisode(int EpisodeIndex)
    {
        int Result = 15 * EpisodeIndex;

        return Result;
    }
    #endregion
    // 이벤트 모드의 마지막 도전에서의 경기 횟수를 확인하는 곳
    #region CVStage - GetLeaguePlayCountPlayStage
    public static int GetLeaguePlayCountPlayStage(int EpisodeIndex, int StageIndex)
    {
        int Result = 0;
        switch (EpisodeIndex)
        {
            // Episode 0's milestones at stages 9, 17, 25 and 34 match its bonus stages in
            // CVReward.GetGoldBonusStage, and the same holds for episodes 1 and 2 below.
            case 0:
                switch (StageIndex)
                {
                    case 9:
                        Result = 1;
                        break;
                    case 17:
                        Result = 2;
                        break;
                    case 25:
                        Result = 4;
                        break;
                    case 34:
                        Result = 6;
                        break;
                }
                break;
            // Episode 1 continues the sequence in steps of 2, from 8 to 14.
            case 1:
                switch (StageIndex)
                {
                    case 9:
                        Result = 8;
                        break;
                    case 19:
                        Result = 10;
                        break;
                    case 29:
                        Result = 12;
                        break;
                    case 39:
                        Result = 14;
                        break;
                }
                break;
            // Episode 2 continues from 16 to 22. Its last milestone, stage 44, is also the final
            // entry of its map table.
            case 2:
                switch (StageIndex)
                {
                    case 10:
                        Result = 16;
                        break;
                    case 21:
                        Result = 18;
                        break;
                    case 32:
                        Result = 20;
                        break;
                    case 44:
                        Result = 22;
                        break;
                }
                break;
            default:
                break;
        }
        return Result;
    }
    #endregion
}
