/*
 * Evaluates per-stage side quests for player slot 0: GetGoalValue turns a quest's Goal into a
 * concrete target, scaling it by stage summary figures where needed, and GetPercentStageQuest
 * reads the live player, timer and item counters and compares them with that target. The result is
 * all-or-nothing, 0 or 1, never a partial fraction.
 */
using UnityEngine;

public class Mng_StageQuest : MonoBehaviour 
{
	public static float GetGoalValue(StageQuest stageQuest, SummeryStage summaryStage)
	{
		float goalValue = 0f;

		switch(stageQuest.Type)
		{
			// Clear has no numeric target; its goal stays 0 and only the win flag is checked.
			case StageQuestType.Clear:
				break;
			case StageQuestType.ShotHead:
				// Goal acts as a fraction of enemies: 7 enemies with Goal 0.5 gives 3.5, truncated
				// to 3; a result below 1 is raised to 1.
				goalValue = (int)(summaryStage.EnemyCount * stageQuest.Goal);	//int형으로 절삭
				if(goalValue < 1)	goalValue = 1f;
				break;
			case StageQuestType.HitRate:
				goalValue = stageQuest.Goal;
				if(goalValue > 1f)	goalValue = 1f;
				break;
			case StageQuestType.HealthRate:
				goalValue = stageQuest.Goal;
				if(goalValue > 1f)	goalValue = 1f;
				break;
			case StageQuestType.LimitTime:
				// Goal scales the stage's minimum play time, rounded up: MinPlayTime 40 with Goal
				// 1.2 gives 48 seconds; with no minimum recorded, Goal is taken as seconds
				// directly.
				if(summaryStage.MinPlayTime > 0f)
					goalValue = Mathf.CeilToInt(summaryStage.MinPlayTime * stageQuest.Goal);
				else
					goalValue = stageQuest.Goal;

				if(goalValue < 1)	goalValue = 1f;
				break;
			case StageQuestType.LimitBullet:
				goalValue = Mathf.CeilToInt(summaryStage.MinShotCount * stageQuest.Goal);
				if(goalValue < 1)	goalValue = 1f;
				break;
			case StageQuestType.UseConsumableItems_Bazooka:
				goalValue = (int)stageQuest.Goal;	//int형으로 절삭
				if(goalValue < 1)	goalValue = 1f;
				break;
			case StageQuestType.UseConsumableItems_Heal:
				goalValue = (int)stageQuest.Goal;	//int형으로 절삭
				if(goalValue < 1)	goalValue = 1f;
				break;
			case StageQuestType.UseConsumableItems_Slow:
				goalValue = (int)stageQuest.Goal;	//int형으로 절삭
				if(goalValue < 1)	goalValue = 1f;
				break;
		}

		return goalValue;
	}

	public static float GetPercentStageQuest(StageQuest stageQuest, SummeryStage summaryStage)
	{
		float returnPercent = 0f;

		float goalValue = GetGoalValue(stageQuest, summaryStage);

		switch(stageQuest.Type)
		{
			case StageQuestType.Clear:
				if(GameManager.instance.gameResult.IsWin.get())
				{
					returnPercent = 1f;
				}
				break;
			case StageQuestType.ShotHead:
				if(Mng_Players.instance.playerDatas[0].ShotCount_Head.get() >= goalValue)
				{
					returnPercent = 1f;
				}
				break;
			case StageQuestType.HitRate:
				int totalCount = Mng_Players.instance.playerDatas[0].FireCount_Total.get();
				int validCount = Mng_Players.instance.playerDatas[0].FireCount_Valid.get();
				// With no shots fired, 0/0 in float yields NaN, the comparison is false and the
				// quest stays at 0.
				float hitRate = (float)validCount / (float)totalCount;
				if(hitRate >= goalValue)
				{
					returnPercent = 1f;
				}
				break;
			case StageQuestType.HealthRate:
				if(Mng_Players.instance.players[0].GetCurrentHealthRate() >= goalValue)
				{
					returnPercent = 1f;
				}
				break;
			case StageQuestType.LimitTime:
				if(Mng_Timer.ProgressTime <= goalValue)
				{
					returnPercent = 1f;
				}
				break;
			case StageQuestType.LimitBullet:
				if(Mng_Players.instance.playerDatas[0].FireCount_Total.get() <= goalValue)
				{
					returnPercent = 1f;
				}
				break;
			case StageQuestType.UseConsumableItems_Bazooka:
				// UseCountItems slots 0, 1 and 2 hold the bazooka, heal and slow item use counts
				// respectively.
				if(Mng_Controller.instance.UseCountItems[0].get() >= goalValue)
				{
					returnPercent = 1f;
				}
				break;
			case StageQuestType.UseConsumableItems_Heal:
				if(Mng_Controller.instance.UseCountItems[1].get() >= goalValue)
				{
					returnPercent = 1f;
				}
				break;
			case StageQuestType.UseConsumableItems_Slow:
				if(Mng_Controller.instance.UseCountItems[2].get() >= goalValue)
				{
					returnPercent = 1f;
				}
				break;
		}

		if(returnPercent > 1f)	returnPercent = 1f;
		else if(returnPercent < 0f)	returnPercent = 0f;

		return returnPercent;
	}
}
