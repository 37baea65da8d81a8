using UnityEngine;
using System.Collections.Generic;

public class Manager_Achievement : MonoBehaviour
{
    private static Manager_Achievement s_Instance = null;
    public static Manager_Achievement instance
    {
        get
        {
            if (s_Instance == null)
            {
                s_Instance = FindObjectOfType(typeof(Manager_Achievement)) as Manager_Achievement;
            }

            return s_Instance;
        }
    }

    void OnApplicationQuit()
    {
        s_Instance = null;
    }

    public void AddValue(AchievementType achievementType, int TmpValue = 1, bool SaveGameData = false, bool IsAdd = true)
    {
        CSInt LocalVariable = GameData.achievement.GetVariable(achievementType);
        if (LocalVariable != null && LocalVariable.Get() >= 0)
        {
            if (IsAdd)
            {
                LocalVariable.Add(TmpValue);
            }
            else
            {
                LocalVariable.Set(TmpValue);
            }

            AchievementInfo tmpInfo = GetAchievementInfo(achievementType);

            float GameCenterValue = -1;
            switch (AManager.instance.marketType)
            {
                case MarketType.Google:
                    GameCenterValue = (float)TmpValue / (float)tmpInfo.MaxValue.Get();
                    break;
                case MarketType.Apple:
                    GameCenterValue = (float)LocalVariable.Get() / (float)tmpInfo.MaxValue.Get();
                    break;
            }

            if (LocalVariable.Get() >= tmpInfo.MaxValue.Get())
            {
                LocalVariable.Set(-1);
                bool equalityCheck = false;
                if (Manager_GameCenter.Instance.IsLogIn() && !string.IsNullOrEmpty(Manager_PlugIn.GetAchievementID(tmpInfo.achievementType)))
                {
                    equalityCheck = true;
                }

                string content = Mng_Text.GetAchievementGoal(tmpInfo.achievementType, tmpInfo.MaxValue.Get());
                Manager_GameNotification.instance.AddNotificationGeneral(NotificationGeneralType.Achievement, content);
                Manager_NewIcon.ShowNew(NewIconType.Achievement);

                Manager_Analytics.CustomEvent("Achievement", new TrackData("achievementType", achievementType.ToString()));
                if (GameServerManager.Instance != null)
                {
                    GameServerManager.Instance.Log("Log_Achievement", new PostDataSet("AchievementType", achievementType.ToString()));
                }
            }

            if (SaveGameData)
            {
                GameData.SaveGameData();
            }

            if (IsAdd && GameCenterValue >= 0)
            {
                Manager_GameCenter.Instance.IncrementAchievement(tmpInfo, GameCenterValue);
            }
        }
    }

    #region 업적 데이터 가져오기
    public static List<AchievementInfo> GetListAchievementInfos()
    {
        List<AchievementInfo> tmpList = new List<AchievementInfo>() {
            GetAchievementInfo(AchievementType.KillBoss_0),
            GetAchievementInfo(AchievementType.KillBoss_1),
            GetAchievementInfo(AchievementType.KillBoss_2),
            GetAchievementInfo(AchievementType.ClearTraining_0),
            GetAchievementInfo(AchievementType.ClearTraining_1),
            GetAchievementInfo(AchievementType.ClearTraining_2),
            GetAchievementInfo(AchievementType.ClearTraining_3),
            GetAchievementInfo(AchievementType.ClearTraining_4),
            GetAchievementInfo(AchievementType.StarCount_0),
            GetAchievementInfo(AchievementType.StarCount_1),
            GetAchievementInfo(AchievementType.StarCount_2),
            GetAchievementInfo(AchievementType.LeagueWin_0),
            GetAchievementInfo(AchievementType.LeagueWin_1),
            GetAchievementInfo(AchievementType.LeagueWin_2),
            GetAchievementInfo(AchievementType.LeagueWin_3),
            GetAchievementInfo(AchievementType.LeagueWin_4),
            GetAchievementInfo(AchievementType.LeagueWin_5),
            GetAchievementInfo(AchievementType.LeagueWin_6),
            GetAchievementInfo(AchievementType.LeagueNoDamage_0),
            GetAchievementInfo(AchievementType.LeagueNoDamage_1),
            GetAchievementInfo(AchievementType.LeagueNoDamage_2),
            GetAchievementInfo(AchievementType.LeagueTop100_0),
            GetAchievementInfo(AchievementType.LeagueTop100_1),
            GetAchievementInfo(AchievementType.LeagueTop100_2),
            GetAchievementInfo(AchievementType.RankEpisodeTop100_Total),
            GetAchievementInfo(AchievementType.RankEpisodeTop100_0),
            GetAchievementInfo(AchievementType.RankEpisodeTop100_1),
            GetAchievementInfo(AchievementType.RankEpisodeTop100_2),
            GetAchievementInfo(AchievementType.StarCountTop100),
            GetAchievementInfo(AchievementType.AvoidMissile_0),
            GetAchievementInfo(AchievementType.AvoidMissile_1),
            GetAchievementInfo(AchievementType.AvoidMissile_2),
            GetAchievementInfo(AchievementType.AvoidMissile_3),
            GetAchievementInfo(AchievementType.AvoidMissile_4),
            GetAchievementInfo(AchievementType.KillEnemy_0),
            GetAchievementInfo(AchievementType.KillEnemy_1),
            GetAchievementInfo(AchievementType.KillEnemy_2),
            GetAchievementInfo(AchievementType.KillEnemy_3),
            GetAchievementInfo(AchievementType.KillEnemy_4),
            GetAchievementInfo(AchievementType.KillEnemy_5),
            GetAchievementInfo(AchievementType.KillDouble),
            GetAchievementInfo(AchievementType.KillTriple),
            GetAchievementInfo(AchievementType.Barrel_0),
            GetAchievementInfo(AchievementType.Barrel_1),
            GetAchievementInfo(AchievementType.Barrel_2),
            GetAchievementInfo(AchievementType.KillTrainingTarget_0),
            GetAchievementInfo(AchievementType.KillTrainingTarget_1),
            GetAchievementInfo(AchievementType.KillTrainingTarget_2),
            GetAchievementInfo(AchievementType.KillTrainingTarget_3),
            GetAchievementInfo(AchievementType.KillTrainingTarget_4),
            GetAchievementInfo(AchievementType.KillTrainingTarget_5),
            GetAchievementInfo(AchievementType.TrainingClass_0),
            GetAchievementInfo(AchievementType.TrainingClass_1),
            GetAchievementInfo(AchievementType.KillHeadInOneStage),
            GetAchievementInfo(AchievementType.KillHeadEnemies_0),
            GetAchievementInfo(AchievementType.KillHeadEnemies_1),
            GetAchievementInfo(AchievementType.KillHeadEnemies_2),
            GetAchievementInfo(AchievementType.KillMoving),
            GetAchievementInfo(AchievementType.KillHeadSniper),
            GetAchievementInfo(AchievementType.LeagueKillHead_0),
            GetAchievementInfo(AchievementType.LeagueKillHead_1),
            GetAchievementInfo(AchievementType.LeagueKillHead_2),
            GetAchievementInfo(AchievementType.LeagueKillHead_3),
            GetAchievementInfo(AchievementType.LeagueKillHead_4),
            GetAchievementInfo(AchievementType.LeagueKillHead_5),
            GetAchievementInfo(AchievementType.ConsumableItem_0),
            GetAchievementInfo(AchievementType.ConsumableItem_1),
            GetAchievementInfo(AchievementType.ConsumableItem_2),
            GetAchievementInfo(AchievementType.PurchaseBox),
            GetAchievementInfo(AchievementType.UpgradeWeapon_0),
            GetAchievementInfo(AchievementType.UpgradeWeapon_1),
            GetAchievementInfo(AchievementType.SpecialUpgradeWeapon_0),
            GetAchievementInfo(AchievementType.SpecialUpgradeWeapon_1),
            GetAchievementInfo(AchievementType.UpgradeArmor_0),
            GetAchievementInfo(AchievementType.UpgradeArmor_1),
            GetAchievementInfo(AchievementType.DailyReward),
            GetAchievementInfo(AchievementType.RankEpisode),
            GetAchievementInfo(AchievementType.NewWeapon),
            GetAchievementInfo(AchievementType.Welcome),
            GetAchievementInfo(AchievementType.CompleteTutorial),
        };

        return tmpList;
    }

    public static AchievementInfo GetAchievementInfo(AchievementType achievementType)
    {
        AchievementInfo tmpInfo = new AchievementInfo();
        switch (achievementType)
        {
            case AchievementType.KillBoss_0:
                tmpInfo = new AchievementInfo(achievementType, (int)1, GiftType.Cash, 1, AchievementCategory.Play);
                break;
            case AchievementType.KillBoss_1:
                tmpInfo = new AchievementInfo(achievementType, (int)1, GiftType.Cash, 1, AchievementCategory.Play);
                break;
            case AchievementType.KillBoss_2:
                tmpInfo = new AchievementInfo(achievementType, (int)1, GiftType.Cash, 1, AchievementCategory.Play);
                break;
            case AchievementType.ClearTraining_0:
                tmpInfo = new AchievementInfo(achievementType, (int)100, GiftType.Cash, 1, AchievementCategory.Play);
                break;
            case AchievementType.ClearTraining_1:
                tmpInfo = new AchievementInfo(achievementType, (int)500, GiftType.Cash, 1, AchievementCategory.Play);
                break;
            case AchievementType.ClearTraining_2:
                tmpInfo = new AchievementInfo(achievementType, (int)1000, GiftType.Cash, 1, AchievementCategory.Play);
                break;
            case AchievementType.ClearTraining_3:
                tmpInfo = new AchievementInfo(achievementType, (int)2500, GiftType.Cash, 1, AchievementCategory.Play);
                break;
            case AchievementType.ClearTraining_4:
                tmpInfo = new AchievementInfo(achievementType, (int)10000, GiftType.Cash, 1, AchievementCategory.Play);
                break;
            case AchievementType.StarCount_0:
                tmpInfo = new AchievementInfo(achievementType, (int)30, GiftType.Cash, 1, AchievementCategory.Play);
                break;
            case AchievementType.StarCount_1:
                tmpInfo = new AchievementInfo(achievementType, (int)70, GiftType.Cash, 1, AchievementCategory.Play);
                break;
            case AchievementType.StarCount_2:
                tmpInfo = new AchievementInfo(achievementType, (int)110, GiftType.Cash, 1, AchievementCategory.Play);
                break;
            case AchievementType.LeagueWin_0:
                tmpInfo = new AchievementInfo(achievementType, (int)10, GiftType.Cash, 1, AchievementCategory.Play);
                break;
            case AchievementType.LeagueWin_1:
                tmpInfo = new AchievementInfo(achievementType, (int)50, GiftType.Cash, 1, AchievementCategory.Play);
                break;
            case AchievementType.LeagueWin_2:
                tmpInfo = new AchievementInfo(achievementType, (int)100, GiftType.Cash, 1, AchievementCategory.Play);
                break;
            case AchievementType.LeagueWin_3:
                tmpInfo = new AchievementInfo(achievementType, (int)500, GiftType.Cash, 1, AchievementCategory.Play);
                break;
            case AchievementType.LeagueWin_4:
                tmpInfo = new AchievementInfo(achievementType, (int)1000, GiftType.Cash, 1, AchievementCategory.Play);
                break;
            case AchievementType.LeagueWin_5:
                tmpInfo = new AchievementInfo(achievementType, (int)2500, GiftType.Cash, 1, AchievementCategory.Play);
                break;
            case AchievementType.LeagueWin_6:
                tmpInfo = new AchievementInfo(achievementType, (int)10000, GiftType.Cash, 1, AchievementCategory.Play);
                break;
            case AchievementType.LeagueNoDamage_0:
                tmpInfo = new AchievementInfo(achievementType, (int)1, GiftType.Cash, 1, AchievementCategory.Play);
                break;
            case AchievementType.LeagueNoDamage_1:
                tmpInfo = new AchievementInfo(achievementType, (int)10, GiftType.Cash, 1, AchievementCategory.Play);
                break;
            case AchievementType.LeagueNoDamage_2:
                tmpInfo = new AchievementInfo(achievementType, (int)100, GiftType.Cash, 1, AchievementCategory.Play);
                break;
            case AchievementType.LeagueTop100_0:
                tmpInfo = new AchievementInfo(achievementType, (int)1, GiftType.Cash, 1, AchievementCategory.Play);
                break;
            case AchievementType.LeagueTop100_1:
                tmpInfo = new AchievementInfo(achievementType, (int)5, GiftType.Cash, 1, AchievementCategory.Play);
                break;
            case AchievementType.LeagueTop100_2:
                tmpInfo = new AchievementInfo(achievementType, (int)10, GiftType.Cash, 1, AchievementCategory.Play);
                break;
            case AchievementType.RankEpisodeTop100_Total:
                tmpInfo = new AchievementInfo(achievementType, (int)1, GiftType.Cash, 1, AchievementCategory.Play);
                break;
            case AchievementType.RankEpisodeTop100_0:
                tmpInfo = new AchievementInfo(achievementType, (int)1, GiftType.Cash, 1, AchievementCategory.Play);
                break;
            case AchievementType.RankEpisodeTop100_1:
                tmpInfo = new AchievementInfo(achievementType, (int)1, GiftType.Cash, 1, AchievementCategory.Play);
                break;
            case AchievementType.RankEpisodeTop100_2:
                tmpInfo = new AchievementInfo(achievementType, (int)1, GiftType.Cash, 1, AchievementCategory.Play);
                break;
            case AchievementType.StarCountTop100:
                tmpInfo = new AchievementInfo(achievementType, (int)1, GiftType.Cash, 1, AchievementCategory.Play);
                break;
            case AchievementType.AvoidMissile_0:
                tmpInfo = new AchievementInfo(achievementType, (int)10, GiftType.Cash, 1, AchievementCategory.Play);
                break;
            case AchievementType.AvoidMissile_1:
                tmpInfo = new AchievementInfo(achievementType, (int)100, GiftType.Cash, 1, AchievementCategory.Play);
                break;
            case AchievementType.AvoidMissile_2:
                tmpInfo = new AchievementInfo(achievementType, (int)500, GiftType.Cash, 1, AchievementCategory.Play);
                break;
            case AchievementType.AvoidMissile_3:
                tmpInfo = new AchievementInfo(achievementType, (int)1000, GiftType.Cash, 1, AchievementCategory.Play);
                break;
            case AchievementType.AvoidMissile_4:
                tmpInfo = new AchievementInfo(achievementType, (int)10000, GiftType.Cash, 1, AchievementCategory.Play);
                break;
            case AchievementType.KillEnemy_0:
                tmpInfo = new AchievementInfo(achievementType, (int)25, GiftType.Cash, 1, AchievementCategory.Play);
                break;
            case AchievementType.KillEnemy_1:
                tmpInfo = new AchievementInfo(achievementType, (int)100, GiftType.Cash, 1, AchievementCategory.Play);
                break;
            case AchievementType.KillEnemy_2:
                tmpInfo = new AchievementInfo(achievementType, (int)500, GiftType.Cash, 1, AchievementCategory.Play);
                break;
            case AchievementType.KillEnemy_3:
                tmpInfo = new AchievementInfo(achievementType, (int)1000, GiftType.Cash, 1, AchievementCategory.Play);
                break;
            case AchievementType.KillEnemy_4:
                tmpInfo = new AchievementInfo(achievementType, (int)2500, GiftType.Cash, 1, AchievementCategory.Play);
                break;
            case AchievementType.KillEnemy_5:
                tmpInfo = new AchievementInfo(achievementType, (int)10000, GiftType.Cash, 1, AchievementCategory.Play);
                break;
            case AchievementType.KillDouble:
                tmpInfo = new AchievementInfo(achievementType, (int)5, GiftType.Cash, 1, AchievementCategory.Play);
                break;
            case AchievementType.KillTriple:
                tmpInfo = new AchievementInfo(achievementType, (int)5, GiftType.Cash, 1, AchievementCategory.Play);
                break;
            case AchievementType.Barrel_0:
                tmpInfo = new AchievementInfo(achievementType, (int)10, GiftType.Cash, 1, AchievementCategory.Play);
                break;
            case AchievementType.Barrel_1:
                tmpInfo = new AchievementInfo(achievementType, (int)100, GiftType.Cash, 1, AchievementCategory.Play);
                break;
            case AchievementType.Barrel_2:
                tmpInfo = new AchievementInfo(achievementType, (int)500, GiftType.Cash, 1, AchievementCategory.Play);
                break;
            case AchievementType.KillTrainingTarget_0:
                tmpInfo = new AchievementInfo(achievementType, (int)10, GiftType.Cash, 1, AchievementCategory.Play);
                break;
            case AchievementType.KillTrainingTarget_1:
                tmpInfo = new AchievementInfo(achievementType, (int)100, GiftType.Cash, 1, AchievementCategory.Play);
                break;
            case AchievementType.KillTrainingTarget_2:
                tmpInfo = new AchievementInfo(achievementType, (int)500, GiftType.Cash, 1, AchievementCategory.Play);
                break;
            case AchievementType.KillTrainingTarget_3:
                tmpInfo = new AchievementInfo(achievementType, (int)1000, GiftType.Cash, 1, AchievementCategory.Play);
                break;
            case AchievementType.KillTrainingTarget_4:
                tmpInfo = new AchievementInfo(achievementType, (int)2500, GiftType.Cash, 1, AchievementCategory.Play);
                break;
            case AchievementType.KillTrainingTarget_5:
                tmpInfo = new AchievementInfo(achievementType, (int)10000, GiftType.Cash, 1, AchievementCategory.Play);
                break;
            case AchievementType.TrainingClass_0:
                tmpInfo = new AchievementInfo(achievementType, (int)10, GiftType.Cash, 1, AchievementCategory.Play);
                break;
            case AchievementType.TrainingClass_1:
                tmpInfo = new AchievementInfo(achievementType, (int)100, GiftType.Cash, 1, AchievementCategory.Play);
                break;
            case AchievementType.KillHeadInOneStage:
                tmpInfo = new AchievementInfo(achievementType, (int)1, GiftType.Cash, 1, AchievementCategory.Play);
                break;
            case AchievementType.KillHeadEnemies_0:
                tmpInfo = new AchievementInfo(achievementType, (int)100, GiftType.Cash, 1, AchievementCategory.Play);
                break;
            case AchievementType.KillHeadEnemies_1:
                tmpInfo = new AchievementInfo(achievementType, (int)500, GiftType.Cash, 1, AchievementCategory.Play);
                break;
            case AchievementType.KillHeadEnemies_2:
                tmpInfo = new AchievementInfo(achievementType, (int)1000, GiftType.Cash, 1, AchievementCategory.Play);
                break;
            case AchievementType.KillMoving:
                tmpInfo = new AchievementInfo(achievementType, (int)10, GiftType.Cash, 1, AchievementCategory.Play);
                break;
            case AchievementType.KillHeadSniper:
                tmpInfo = new AchievementInfo(achievementType, (int)20, GiftType.Cash, 1, AchievementCategory.Play);
                break;
            case AchievementType.LeagueKillHead_0:
                tmpInfo = new AchievementInfo(achievementType, (int)10, GiftType.Cash, 1, AchievementCategory.Play);
                break;
            case AchievementType.LeagueKillHead_1:
                tmpInfo = new AchievementInfo(achievementType, (int)100, GiftType.Cash, 1, AchievementCategory.Play);
                break;
            case AchievementType.LeagueKillHead_2:
                tmpInfo = new AchievementInfo(achievementType, (int)500, GiftType.Cash, 1, AchievementCategory.Play);
                break;
            case AchievementType.LeagueKillHead_3:
                tmpInfo = new AchievementInfo(achievementType, (int)1000, GiftType.Cash, 1, AchievementCategory.Play);
                break;
            case AchievementType.LeagueKillHead_4:
                tmpInfo = new AchievementInfo(achievementType, (int)2500, GiftType.Cash, 1, AchievementCategory.Play);
                break;
            case AchievementType.LeagueKillHead_5:
                tmpInfo = new AchievementInfo(achievementType, (int)10000, GiftType.Cash, 1, AchievementCategory.Play);
                break;
            case AchievementType.ConsumableItem_0:
                tmpInfo = new AchievementInfo(achievementType, (int)5, GiftType.Cash, 1, AchievementCategory.Play);
                break;
            case AchievementType.ConsumableItem_1:
                tmpInfo = new AchievementInfo(achievementType, (int)5, GiftType.Cash, 1, AchievementCategory.Play);
                break;
            case AchievementType.ConsumableItem_2:
                tmpInfo = new AchievementInfo(achievementType, (int)5, GiftType.Cash, 1, AchievementCategory.Play);
                break;
            case AchievementType.PurchaseBox:
                tmpInfo = new AchievementInfo(achievementType, (int)5, GiftType.Cash, 1, AchievementCategory.Play);
                break;
            case AchievementType.UpgradeWeapon_0:
                tmpInfo = new AchievementInfo(achievementType, (int)10, GiftType.Cash, 1, AchievementCategory.Play);
                break;
            case AchievementType.UpgradeWeapon_1:
                tmpInfo = new AchievementInfo(achievementType, (int)50, GiftType.Cash, 1, AchievementCategory.Play);
                break;
            case AchievementType.SpecialUpgradeWeapon_0:
                tmpInfo = new AchievementInfo(achievementType, (int)1, GiftType.Cash, 1, AchievementCategory.Play);
                break;
            case AchievementType.SpecialUpgradeWeapon_1:
                tmpInfo = new AchievementInfo(achievementType, (int)10, GiftType.Cash, 1, AchievementCategory.Play);
                break;
            case AchievementType.UpgradeArmor_0:
                tmpInfo = new AchievementInfo(achievementType, (int)5, GiftType.Cash, 1, AchievementCategory.Play);
                break;
            case AchievementType.UpgradeArmor_1:
                tmpInfo = new AchievementInfo(achievementType, (int)15, GiftType.Cash, 1, AchievementCategory.Play);
                break;
            case AchievementType.DailyReward:
                tmpInfo = new AchievementInfo(achievementType, (int)1, GiftType.Cash, 1, AchievementCategory.Play);
                break;
            case AchievementType.RankEpisode:
                tmpInfo = new AchievementInfo(achievementType, (int)10, GiftType.Cash, 1, AchievementCategory.Play);
                break;
            case AchievementType.NewWeapon:
                tmpInfo = new AchievementInfo(achievementType, (int)5, GiftType.Cash, 1, AchievementCategory.Play);
                break;
            case AchievementType.Welcome:
                tmpInfo = new AchievementInfo(achievementType, (int)1, GiftType.Cash, 1, AchievementCategory.Play);
                break;
            case AchievementType.CompleteTutorial:
                tmpInfo = new AchievementInfo(achievementType, (int)1, GiftType.Cash, 1, AchievementCategory.Play);
                break;
        }

        return tmpInfo;
    }

    public static int GetOptionValue(AchievementType achievementType)
    {
        int OptionValue = 1;
        switch (achievementType)
        {
            case AchievementType.KillHeadInOneStage:
                OptionValue = 10;
                break;
        }

        return OptionValue;
    }
    #endregion
}
