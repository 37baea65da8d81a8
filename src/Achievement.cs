/*
 * Holds one progress counter per achievement and lets other code reach any of them through an
 * AchievementType value. Each counter is a public CSInt field created with the object, so none of
 * them is null. GetVariable maps an enum value to the field of the same name and returns that same
 * instance; the assignment of null in it shows CSInt is a reference type, so changes made through
 * the returned object land in this Achievement. IsThereAchievementForReward walks a list of
 * AchievementInfo entries and uses GetVariable on each to find the first one whose counter reads
 * -1.
 */
using UnityEngine;
using System.Collections.Generic;

public class Achievement
{
    /// <summary>
    /// The three KillBoss counters are separate fields. The numeric suffix belongs only to the
    /// name, and there is no array behind it. Code that walks these in order has to go through
    /// AchievementType values and GetVariable.
    /// </summary>
    public CSInt KillBoss_0 = new CSInt();
    public CSInt KillBoss_1 = new CSInt();
    public CSInt KillBoss_2 = new CSInt();

    /// <summary>
    /// Five ClearTraining counters, suffixes 0 to 4. Adding a sixth needs three matching changes: a
    /// field here, an AchievementType member with the same name, and a case in GetVariable. Without
    /// the case, GetVariable returns null for the new type.
    /// </summary>
    public CSInt ClearTraining_0 = new CSInt();
    public CSInt ClearTraining_1 = new CSInt();
    public CSInt ClearTraining_2 = new CSInt();
    public CSInt ClearTraining_3 = new CSInt();
    public CSInt ClearTraining_4 = new CSInt();

    /// <summary>
    /// StarCount counters 0 to 2 are independent of StarCountTop100 further down. Nothing in this
    /// class copies a value from one group into another.
    /// </summary>
    public CSInt StarCount_0 = new CSInt();
    public CSInt StarCount_1 = new CSInt();
    public CSInt StarCount_2 = new CSInt();

    /// <summary>
    /// LeagueWin has seven counters, suffixes 0 to 6. It is the largest numbered group in this
    /// class.
    /// </summary>
    public CSInt LeagueWin_0 = new CSInt();
    public CSInt LeagueWin_1 = new CSInt();
    public CSInt LeagueWin_2 = new CSInt();
    public CSInt LeagueWin_3 = new CSInt();
    public CSInt LeagueWin_4 = new CSInt();
    public CSInt LeagueWin_5 = new CSInt();
    public CSInt LeagueWin_6 = new CSInt();

    /// <summary>
    /// LeagueNoDamage and LeagueTop100 each have three counters. They sit in one block but are read
    /// and written one field at a time, like every other counter.
    /// </summary>
    public CSInt LeagueNoDamage_0 = new CSInt();
    public CSInt LeagueNoDamage_1 = new CSInt();
    public CSInt LeagueNoDamage_2 = new CSInt();
    public CSInt LeagueTop100_0 = new CSInt();
    public CSInt LeagueTop100_1 = new CSInt();
    public CSInt LeagueTop100_2 = new CSInt();

    /// <summary>
    /// RankEpisodeTop100_Total is its own counter next to the three numbered ones. This class never
    /// sums the numbered counters into it, so whoever writes them must also keep the total in step.
    /// </summary>
    public CSInt RankEpisodeTop100_Total = new CSInt();
    public CSInt RankEpisodeTop100_0 = new CSInt();
    public CSInt RankEpisodeTop100_1 = new CSInt();
    public CSInt RankEpisodeTop100_2 = new CSInt();
    public CSInt StarCountTop100 = new CSInt();

    /// <summary>
    /// Five AvoidMissile counters, suffixes 0 to 4.
    /// </summary>
    public CSInt AvoidMissile_0 = new CSInt();
    public CSInt AvoidMissile_1 = new CSInt();
    public CSInt AvoidMissile_2 = new CSInt();
    public CSInt AvoidMissile_3 = new CSInt();
    public CSInt AvoidMissile_4 = new CSInt();

    /// <summary>
    /// Six numbered KillEnemy counters, followed by KillDouble and KillTriple. Those two are single
    /// counters without a suffix, but GetVariable looks them up the same way.
    /// </summary>
    public CSInt KillEnemy_0 = new CSInt();
    public CSInt KillEnemy_1 = new CSInt();
    public CSInt KillEnemy_2 = new CSInt();
    public CSInt KillEnemy_3 = new CSInt();
    public CSInt KillEnemy_4 = new CSInt();
    public CSInt KillEnemy_5 = new CSInt();
    public CSInt KillDouble = new CSInt();
    public CSInt KillTriple = new CSInt();

    /// <summary>
    /// Three Barrel counters, six KillTrainingTarget counters and two TrainingClass counters.
    /// </summary>
    public CSInt Barrel_0 = new CSInt();
    public CSInt Barrel_1 = new CSInt();
    public CSInt Barrel_2 = new CSInt();
    public CSInt KillTrainingTarget_0 = new CSInt();
    public CSInt KillTrainingTarget_1 = new CSInt();
    public CSInt KillTrainingTarget_2 = new CSInt();
    public CSInt KillTrainingTarget_3 = new CSInt();
    public CSInt KillTrainingTarget_4 = new CSInt();
    public CSInt KillTrainingTarget_5 = new CSInt();
    public CSInt TrainingClass_0 = new CSInt();
    public CSInt TrainingClass_1 = new CSInt();
    /// <summary>
    /// The head-kill counters: one per-stage counter, three numbered KillHeadEnemies counters, and
    /// the single counters KillMoving and KillHeadSniper. Each one has its own enum member and
    /// switch case.
    /// </summary>
    public CSInt KillHeadInOneStage = new CSInt();
    public CSInt KillHeadEnemies_0 = new CSInt();
    public CSInt KillHeadEnemies_1 = new CSInt();
    public CSInt KillHeadEnemies_2 = new CSInt();
    public CSInt KillMoving = new CSInt();
    public CSInt KillHeadSniper = new CSInt();

    /// <summary>
    /// Six LeagueKillHead counters, suffixes 0 to 5. They are kept apart from the KillHeadEnemies
    /// group above.
    /// </summary>
    public CSInt LeagueKillHead_0 = new CSInt();
    public CSInt LeagueKillHead_1 = new CSInt();
    public CSInt LeagueKillHead_2 = new CSInt();
    public CSInt LeagueKillHead_3 = new CSInt();
    public CSInt LeagueKillHead_4 = new CSInt();
    public CSInt LeagueKillHead_5 = new CSInt();

    /// <summary>
    /// Counters for items, purchases, upgrades and one-off events. Most of these are single fields,
    /// not numbered series.
    /// </summary>
    public CSInt ConsumableItem_0 = new CSInt();
    public CSInt ConsumableItem_1 = new CSInt();
    public CSInt ConsumableItem_2 = new CSInt();
    public CSInt PurchaseBox = new CSInt();
    public CSInt UpgradeWeapon_0 = new CSInt();
    public CSInt UpgradeWeapon_1 = new CSInt();
    public CSInt SpecialUpgradeWeapon_0 = new CSInt();
    public CSInt SpecialUpgradeWeapon_1 = new CSInt();
    public CSInt UpgradeArmor_0 = new CSInt();
    public CSInt UpgradeArmor_1 = new CSInt();
    public CSInt DailyReward = new CSInt();
    public CSInt RankEpisode = new CSInt();
    public CSInt NewWeapon = new CSInt();
    public CSInt Welcome = new CSInt();
    public CSInt CompleteTutorial = new CSInt();

    /// <summary>
    /// Looks up the counter for an achievement type with one switch case per field. The cases
    /// follow the field order above, one for each declared counter. This method is the only shown
    /// route from an AchievementType to a field, so a new counter is unreachable through it until a
    /// case is added.
    /// </summary>
    public CSInt GetVariable(AchievementType achievementType)
    {
        // Starts as null. Any AchievementType value without a case, such as an enum member added
        // later, falls through the switch and returns null.
        CSInt result = null;
        switch(achievementType)
        {
            case AchievementType.KillBoss_0:                result = KillBoss_0;                break;
            case AchievementType.KillBoss_1:                result = KillBoss_1;                break;
            case AchievementType.KillBoss_2:                result = KillBoss_2;                break;
            case AchievementType.ClearTraining_0:           result = ClearTraining_0;           break;
            case AchievementType.ClearTraining_1:           result = ClearTraining_1;           break;
            case AchievementType.ClearTraining_2:           result = ClearTraining_2;           break;
            case AchievementType.ClearTraining_3:           result = ClearTraining_3;           break;
            case AchievementType.ClearTraining_4:           result = ClearTraining_4;           break;
            case AchievementType.StarCount_0:               result = StarCount_0;               break;
            case AchievementType.StarCount_1:               result = StarCount_1;               break;
            case AchievementType.StarCount_2:               result = StarCount_2;               break;
            case AchievementType.LeagueWin_0:               result = LeagueWin_0;               break;
            case AchievementType.LeagueWin_1:               result = LeagueWin_1;               break;
            case AchievementType.LeagueWin_2:               result = LeagueWin_2;               break;
            case AchievementType.LeagueWin_3:               result = LeagueWin_3;               break;
            case AchievementType.LeagueWin_4:               result = LeagueWin_4;               break;
            case AchievementType.LeagueWin_5:               result = LeagueWin_5;               break;
            case AchievementType.LeagueWin_6:               result = LeagueWin_6;               break;
            case AchievementType.LeagueNoDamage_0:          result = LeagueNoDamage_0;          break;
            case AchievementType.LeagueNoDamage_1:          result = LeagueNoDamage_1;          break;
            case AchievementType.LeagueNoDamage_2:          result = LeagueNoDamage_2;          break;
            case AchievementType.LeagueTop100_0:            result = LeagueTop100_0;            break;
            case AchievementType.LeagueTop100_1:            result = LeagueTop100_1;            break;
            case AchievementType.LeagueTop100_2:            result = LeagueTop100_2;            break;
            case AchievementType.RankEpisodeTop100_Total:   result = RankEpisodeTop100_Total;   break;
            case AchievementType.RankEpisodeTop100_0:       result = RankEpisodeTop100_0;       break;
            case AchievementType.RankEpisodeTop100_1:       result = RankEpisodeTop100_1;       break;
            case AchievementType.RankEpisodeTop100_2:       result = RankEpisodeTop100_2;       break;
            case AchievementType.StarCountTop100:           result = StarCountTop100;           break;
            case AchievementType.AvoidMissile_0:            result = AvoidMissile_0;            break;
            case AchievementType.AvoidMissile_1:            result = AvoidMissile_1;            break;
            case AchievementType.AvoidMissile_2:            result = AvoidMissile_2;            break;
            case AchievementType.AvoidMissile_3:            result = AvoidMissile_3;            break;
            case AchievementType.AvoidMissile_4:            result = AvoidMissile_4;            break;
            case AchievementType.KillEnemy_0:               result = KillEnemy_0;               break;
            case AchievementType.KillEnemy_1:               result = KillEnemy_1;               break;
            case AchievementType.KillEnemy_2:               result = KillEnemy_2;               break;
            case AchievementType.KillEnemy_3:               result = KillEnemy_3;               break;
            case AchievementType.KillEnemy_4:               result = KillEnemy_4;               break;
            case AchievementType.KillEnemy_5:               result = KillEnemy_5;               break;
            case AchievementType.KillDouble:                result = KillDouble;                break;
            case AchievementType.KillTriple:                result = KillTriple;                break;
            case AchievementType.Barrel_0:                  result = Barrel_0;                  break;
            case AchievementType.Barrel_1:                  result = Barrel_1;                  break;
            case AchievementType.Barrel_2:                  result = Barrel_2;                  break;
            case AchievementType.KillTrainingTarget_0:      result = KillTrainingTarget_0;      break;
            case AchievementType.KillTrainingTarget_1:      result = KillTrainingTarget_1;      break;
            case AchievementType.KillTrainingTarget_2:      result = KillTrainingTarget_2;      break;
            case AchievementType.KillTrainingTarget_3:      result = KillTrainingTarget_3;      break;
            case AchievementType.KillTrainingTarget_4:      result = KillTrainingTarget_4;      break;
            case AchievementType.KillTrainingTarget_5:      result = KillTrainingTarget_5;      break;
            case AchievementType.TrainingClass_0:           result = TrainingClass_0;           break;
            case AchievementType.TrainingClass_1:           result = TrainingClass_1;           break;
            case AchievementType.KillHeadInOneStage:        result = KillHeadInOneStage;        break;
            case AchievementType.KillHeadEnemies_0:         result = KillHeadEnemies_0;         break;
            case AchievementType.KillHeadEnemies_1:         result = KillHeadEnemies_1;         break;
            case AchievementType.KillHeadEnemies_2:         result = KillHeadEnemies_2;         break;
            case AchievementType.KillMoving:                result = KillMoving;                break;
            case AchievementType.KillHeadSniper:            result = KillHeadSniper;            break;
            case AchievementType.LeagueKillHead_0:          result = LeagueKillHead_0;          break;
            case AchievementType.LeagueKillHead_1:          result = LeagueKillHead_1;          break;
            case AchievementType.LeagueKillHead_2:          result = LeagueKillHead_2;          break;
            case AchievementType.LeagueKillHead_3:          result = LeagueKillHead_3;          break;
            case AchievementType.LeagueKillHead_4:          result = LeagueKillHead_4;          break;
            case AchievementType.LeagueKillHead_5:          result = LeagueKillHead_5;          break;
            case AchievementType.ConsumableItem_0:          result = ConsumableItem_0;          break;
            case AchievementType.ConsumableItem_1:          result = ConsumableItem_1;          break;
            case AchievementType.ConsumableItem_2:          result = ConsumableItem_2;          break;
            case AchievementType.PurchaseBox:               result = PurchaseBox;               break;
            case AchievementType.UpgradeWeapon_0:           result = UpgradeWeapon_0;           break;
            case AchievementType.UpgradeWeapon_1:           result = UpgradeWeapon_1;           break;
            case AchievementType.SpecialUpgradeWeapon_0:    result = SpecialUpgradeWeapon_0;    break;
            case AchievementType.SpecialUpgradeWeapon_1:    result = SpecialUpgradeWeapon_1;    break;
            case AchievementType.UpgradeArmor_0:            result = UpgradeArmor_0;            break;
            case AchievementType.UpgradeArmor_1:            result = UpgradeArmor_1;            break;
            case AchievementType.DailyReward:               result = DailyReward;               break;
            case AchievementType.RankEpisode:               result = RankEpisode;               break;
            case AchievementType.NewWeapon:                 result = NewWeapon;                 break;
            case AchievementType.Welcome:                   result = Welcome;                   break;
            case AchievementType.CompleteTutorial:          result = CompleteTutorial;          break;
            
        }
        // Returns the stored instance itself, not a new object. For example,
        // GetVariable(AchievementType.Welcome) returns the Welcome field, and a change made
        // through that reference is seen by every later reader of Welcome.
        return result;
    }

    /// <summary>
    /// Returns the index in the list of the first AchievementInfo whose counter reads -1. Returns
    /// -1 when no entry matches. Entries are checked in list order, so the caller's ordering
    /// decides which match wins.
    /// </summary>
    public int IsThereAchievementForReward(List<AchievementInfo> listAchievementInfos)
    {
        // The default of -1 also covers an empty list: the loop never runs and -1 is returned. A
        // null list throws when Count is read.
        int result = -1;
        for(int i=0; i<listAchievementInfos.Count; i++)
        {
            // Calls get() directly on GetVariable's result. An entry whose type has no switch case
            // yields null here and throws NullReferenceException. Example: if the counters read 5,
            // -1, -1 for entries 0, 1, 2, the loop stops at i = 1 and the method returns 1.
            if(GetVariable(listAchievementInfos[i].achievementType).get() == -1)
            {
                result = i;
                // Stops at the first match, so any later entries that also read -1 are not
                // reported.
                break;
            }
        }
        return result;
    }
}
