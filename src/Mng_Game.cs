/*
 * Defines the saved player-state model: global game settings, the user profile, tutorial flags,
 * records, purchases, invites and the item types (characters, weapons, armor, runes, pieces,
 * bullets). Values are held in SInt, SUInt, SFloat and SString wrappers, read with get and changed
 * with set or Add. Item classes turn into and back from Hashtables with one- or two-letter keys,
 * through a Hashtable constructor and a matching GetHashtable. Some methods read GameData, the
 * server clock from GameServerManager and login, analytics and achievement singletons.
 * RankEpisodeData needs AddPlayIndex before each SetScore, because Reset leaves PlayIndex at -1.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using System.Security.Cryptography.X509Certificates;
using System.Text;


/// <summary>
/// Holds season, event, reward-rate, save and leaderboard interval, blacklist and video-ad-order
/// values; it has no logic and its constructor does nothing.
/// </summary>
public class Game
{
    public SBool OnLogin;

    public SInt Season;
    /// <summary>
    /// A fresh DateTime is DateTime.MinValue, so this and eventFinishTime read as far in the past
    /// until they are assigned.
    /// </summary>
    public DateTime SeasonEndTime = new DateTime();

    public SInt eventType;
    public DateTime eventFinishTime = new DateTime();
    public float eventLevel;

    public List<LoginGift> listLoginGift = new List<LoginGift>();

    public SFloat GettingRate_Gold;
    public SFloat GettingRate_Exp;
    public SFloat GettingRate_ExpRankClass;
    public SFloat GettingRate_WeaponParts;

    public SFloat CashBonusRate;

    public SInt IsBlackList;
    public SInt KickBlackList;
	public SInt IntervalTime_Save;
    public SInt IntervalTime_Summary;
    public SInt IntervalTime_Leaderboard_League;
    public SInt IntervalTime_Leaderboard_RankEpisode;
    public SInt IntervalTime_Leaderboard_StarCount;

    public SInt DontSendPlayStageLog;

    public SInt VideoAdOrder_UnityAds;
    public SInt VideoAdOrder_AdColony;
    public SInt VideoAdOrder_AppLovin;

    public Game()
    {

    }
}
/// <summary>
/// Pairs a gift Code with the coupons it grants; the coupon list starts empty, not null.
/// </summary>
public class LoginGift
{
    public SString Code;
    public List<CouponData> listCouponData = new List<CouponData>();
    public LoginGift()
    {

    }
}
/// <summary>
/// Player profile with currencies, progress, free-reward state and league points; the methods below
/// work on these fields or ask the Facebook and Game Center managers.
/// </summary>
public class User
{
    public SString UserID;
    public SString PlayerNameOrigin;
    public SString FlagName;    // 국기 표시 여부 
    public SInt SetFlagName;    // 국기로 닉네임 변경 여부
    public SInt Gold;
    public SInt Cash;
    public SInt Coin;
    public SInt CoinLeague;
    public uint PlayMinute;
    public DateTime CoinChargingTime = new DateTime();
    public DateTime CoinLeagueChargingTime = new DateTime();
    public SInt FreeCharacter;
    public SInt FreeBox0;
    public SInt FreeBox1;
    public SInt Level;
    public SInt Exp;
    public SInt RankClass;
    public SInt RankClassExp;
    public SInt NextEpisode;
    public SInt NextStage;
    public SInt EpisodeIndexOfClearReward;
    public SInt TryCount;
    public SInt LeaguePointWeekly;
    public SInt LeaguePoint;
    public DateTime LeaguePointChargingTime = new DateTime();
    public SInt RuneSlot;

    public SInt Item0;
    public SInt Item1;
    public SInt Item2;
    public SInt ItemCodeCount;

    public SString FreeGoldTime;
    public SInt FreeGoldEpisode;
    public SInt FreeGoldStage;
    public SInt FreeCashMissionType;
    public SInt FreeCashValue;
    public SInt FreeCashGetReward;
    public SInt FreeRandomGiftValue;
    public SInt NewWeaponPlayToday;
    public SInt NewWeaponDailyCount;
    public SInt NewWeaponRewardType;

    public SInt LastSeason;
    public SInt LastLeaguePoint;
    
    public SInt RewardLoginFacebook;

    public SInt IsRating;
    
    public SInt CompleteJoin;
    public DateTime CompleteJoinTime = new DateTime();

    public User()
    {

    }
    /// <summary>
    /// Picks a display name in priority order: the Facebook name, then the Game Center name, then
    /// "Player_" plus PlayerNameOrigin; each later source is tried only while Name is still null or
    /// empty.
    /// </summary>
    public string GetPlayerName()
    {
        string Name = string.Empty;

        if (string.IsNullOrEmpty(Name))
        {
            if (Manager_Facebook.instance != null && Manager_Facebook.instance.IsLogIn())
            {
                Name = Manager_Facebook.instance.Name.get();
            }
        }  
       
        if (string.IsNullOrEmpty(Name))
        {
            if (Manager_GameCenter.Instance != null && Manager_GameCenter.Instance.IsLogIn())
            {
                Name = Manager_GameCenter.Instance.GetName();
            }
        }

        if (string.IsNullOrEmpty(Name))
        {
            if (!string.IsNullOrEmpty(PlayerNameOrigin.get()))
            {
                // With no social login and an empty PlayerNameOrigin, the method returns an empty
                // string.
                Name = Mng_Text.CombineString(new string[] { "Player_", PlayerNameOrigin.get() });
            }
        }

       

        return Name;
    }
    /// <summary>
    /// 경험치비율
    /// </summary>
    /// <returns></returns>
    public float GetExpRate()
    {
        float Value = 0;
        // Progress toward the next level as a fraction, e.g. Exp 50 with 200 needed gives 0.25;
        // the level is read from GameData.user while Exp comes from this instance, and a
        // requirement of 0 gives Infinity (or NaN when Exp is also 0) under float division.
        int TotalExpForLevelUp = CVUserLevel.GetExpForLevelUp(GameData.user.Level.get());
        Value = (float)Exp.get() / (float)TotalExpForLevelUp;

        return Value;
    }
    /// <summary>
    /// MaxValueGetter
    /// </summary>
    public int GetMaxCountOfCoins(int InAppPurchaseCount, int CoinType)
    {
        // Uses only its arguments, no instance state: CoinType 0 starts at 8, any other type at 5,
        // and any in-app purchase adds 2, so CoinType 1 with one purchase gives 7.
        int MaxCount = 0;
        if (CoinType == 0)
        {
            MaxCount = 8;
        }
        else
        {
            MaxCount = 5;
        }

        if (InAppPurchaseCount > 0)
        {
            MaxCount += 2;
        }

        return MaxCount;
    }

    /// <summary>
    /// MaxValueGetter
    /// </summary>
    public int GetMaxSlotOfRune()
    {
        // One slot is always present; each RuneSlot point adds one, so RuneSlot 2 gives 3 slots.
        return 1 + RuneSlot.get();
    }

    
    /// <summary>
    /// Stamps the free-gold timer with server time as yyyyMMddHHmmss and records which episode and
    /// stage the free gold refers to.
    /// </summary>
    public void ResetFreeGoldTime()
    {
        FreeGoldTime.set(GameServerManager.GetCurrentServerTime().ToString("yyyyMMddHHmmss"));

        int TmpEpisode = NextEpisode.get();
        int TmpStage = NextStage.get();

        // Episodes from 3 up are clamped to episode 2 and its last stage (stage count minus one,
        // zero-based); e.g. NextEpisode 5 with 10 stages in episode 2 stores episode 2, stage 9.
        if (TmpEpisode >= 3)
        {
            TmpEpisode = 2;
            TmpStage = CV.GetCountOfStage(TmpEpisode) - 1;
        }
        FreeGoldEpisode.set(TmpEpisode);
        FreeGoldStage.set(TmpStage);
    }

    public void ResetNewWeapon()
    {
        NewWeaponPlayToday.set(0);
        NewWeaponDailyCount.set(0);
        // UnityEngine.Random.Range with ints excludes the upper bound, so the reward type is 0, 1,
        // 2 or 3.
        NewWeaponRewardType.set(UnityEngine.Random.Range(0, 4));
    }

    /// <summary>
    /// This and the next two methods return "-" unless the Game Center manager exists and reports a
    /// login.
    /// </summary>
    public string osID()
    {
        string Value = "-";
        if ((Manager_GameCenter.Instance != null) && Manager_GameCenter.Instance.IsLogIn())
        {
            Value = Manager_GameCenter.Instance.GetID();
        }
        return Value;
    }
    public string osName()
    {
        string Value = "-";
        if ((Manager_GameCenter.Instance != null) && Manager_GameCenter.Instance.IsLogIn())
        {
            Value = Manager_GameCenter.Instance.GetName();
        }
        return Value;
    }
    public string imageURL()
    {
        string Value = "-";
        if ((Manager_GameCenter.Instance != null) && Manager_GameCenter.Instance.IsLogIn())
        {
            Value = Manager_GameCenter.Instance.GetImageURL();
        }
        return Value;
    }
}
/// <summary>
/// One flag per tutorial step; ClearTutorial writes 1 for a finished step.
/// </summary>
public class Tutorial
{
    public SInt AttackInTraining;   //전투연습: 공격을 통한 조작법 학습
    public SInt GoToMission;        //자유교전: 미션 목록 진입학습
    public SInt Sensitivity;        //자유교전: 조준경 감도 학습
    public SInt Hide;               //자유교전: 엄폐 학습
    public SInt UpgradeWeapon;      //자유교전: 무기개조 학습
    public SInt PurchaseItems;      //자유교전: 아이템 구입 학습
    public SInt BossProfile;        //자유교전: 타락왕 학습
    public SInt MyTeam;             //게임시작: 피앤님 학습
    public SInt GetWeaponPart;      //무기부품획득 학습
    public SInt EquipWeaponPart;    //무기부품장착 학습
    public SInt Training;           //전투연습: 전투연습
    public SInt PlayTraining;       //전투연습: 전투연습 진입학습
    public SInt UpgradeArmor;       //방어구개조 학습
    public SInt GetRune;            //룬획득 학습
    public SInt EquipRune;          //룬장착 학습
    public SInt Item0;              //장애물 학습
    public SInt Item1;              //아이템 학습
    public SInt Item2;  			//적 타입 학습
    public SInt GoToLeague;         //영웅 리그 학습
    public SInt PlayLeague;         //영웅 리그 플레이 학습
    public SInt Goal_Bomber;        //최종목표: 폭파병
    public SInt Goal_SaveTeamLeader;//최종목표: 팀장의 위급한요청
    public SInt Goal_WithSniper;    //최종목표: 저격수와 함께하는 작전
    public SInt Goal_Barrel;        //최종목표: 폭파바리게이드
    public SInt Goal_Researcher;    //최종목표: 연구원의 SOS
    public SInt Goal_BombObject;    //최종목표: 시설물 파괴
    public SInt Goal_SaveObject;    //최종목표: 연구 자료 확보
    public SInt Goal_MiddileBoss;   //최종목표: 중간보스
    public SInt Goal_Boss;          //최종목표: 보스
    
    public Tutorial()
    {

    }
    /// <summary>
    /// Writes the same value to the twenty step flags from AttackInTraining to PlayLeague; the
    /// Goal_ flags are left unchanged.
    /// </summary>
    public void SetAllValues(int TmpValue)
    {
        AttackInTraining.set(TmpValue);
        GoToMission.set(TmpValue);
        Sensitivity.set(TmpValue);
        Hide.set(TmpValue);
        UpgradeWeapon.set(TmpValue);
        PurchaseItems.set(TmpValue);
        BossProfile.set(TmpValue);
        MyTeam.set(TmpValue);
        GetWeaponPart.set(TmpValue);
        EquipWeaponPart.set(TmpValue);
        Training.set(TmpValue);
        PlayTraining.set(TmpValue);
        UpgradeArmor.set(TmpValue);
        GetRune.set(TmpValue);
        EquipRune.set(TmpValue);
        Item0.set(TmpValue);
        Item1.set(TmpValue);
        Item2.set(TmpValue);
        GoToLeague.set(TmpValue);
        PlayLeague.set(TmpValue);
    }
    /// <summary>
    /// Marks the step matching tutorialType as done by setting it to 1; a type with no case here,
    /// such as a Goal_ one, changes nothing.
    /// </summary>
    public void ClearTutorial(TutorialType tutorialType)
    {
        switch (tutorialType)
        {
            case TutorialType.AttackInTraining:
                AttackInTraining.set(1);
                break;
            case TutorialType.GoToMission:
                GoToMission.set(1);
                break;
            case TutorialType.Sensitivity:
                Sensitivity.set(1);
                break;
            case TutorialType.Hide:
                Hide.set(1);
                break;
            case TutorialType.UpgradeWeapon:
                UpgradeWeapon.set(1);
                break;
            case TutorialType.PurchaseItems:
                PurchaseItems.set(1);
                break;
            case TutorialType.BossProfile:
                BossProfile.set(1);
                break;
            case TutorialType.MyTeam:
                MyTeam.set(1);
                break;
            case TutorialType.GetWeaponPart:
                GetWeaponPart.set(1);
                break;
            case TutorialType.EquipWeaponPart:
                EquipWeaponPart.set(1);
                break;
            case TutorialType.Training:
                Training.set(1);
                break;
            case TutorialType.PlayTraining:
                PlayTraining.set(1);
                break;
            case TutorialType.UpgradeArmor:
                UpgradeArmor.set(1);
                break;
            case TutorialType.GetRune:
                GetRune.set(1);
                break;
            case TutorialType.EquipRune:
                EquipRune.set(1);
                break;
            case TutorialType.Item0:
                Item0.set(1);
                break;
            case TutorialType.Item1:
                Item1.set(1);
                break;
            case TutorialType.Item2:
                Item2.set(1);
                break;
            case TutorialType.GoToLeague:
                GoToLeague.set(1);
                break;
            case TutorialType.PlayLeague:
                PlayLeague.set(1);
                break;
            default:
                break;
        }

        // The analytics event is always sent, even for an unmatched type; the server log is sent
        // only while GameServerManager.Instance exists.
        Manager_Analytics.CustomEvent("Tutorial", new TrackData("tutorialType", tutorialType.ToString()));

        if (GameServerManager.Instance != null)
        {
            GameServerManager.Instance.Log("Log_Tutorial", new PostDataSet("TutorialType", tutorialType.ToString()));
        }
    }
}

/// <summary>
/// Tracks a ranked episode played as five tries in a row: Score0-Score4 hold the current run, the
/// _Best fields hold each slot's best ever, and PlayIndex picks the slot.
/// </summary>
public class RankEpisodeData
{
    /// <summary>
    /// 에피소드 번호
    /// </summary>
    public SInt EpisodeIndex;
    /// <summary>
    /// 현재 시도 횟수
    /// </summary>
    public SInt PlayIndex;
    /// <summary>
    /// 랭킹 에피소드 탑5 횟수
    /// </summary>
    public SInt LoopCount;
    /// <summary>
    /// BestScore is the best total of a single run, not the sum of the per-slot bests, so it can be
    /// lower than Score0_Best through Score4_Best added together.
    /// </summary>
    public SInt Score0;
    public SInt Score1;
    public SInt Score2;
    public SInt Score3;
    public SInt Score4;
    public SInt Score0_Best;
    public SInt Score1_Best;
    public SInt Score2_Best;
    public SInt Score3_Best;
    public SInt Score4_Best;
    /// <summary>
    /// 1 + 2 + 3 + 4 + 5에 대한 베스트 점수
    /// </summary>
    public SInt BestScore;
    /// <summary>
    /// ToString("yyyyMMddHHmmss");
    /// </summary>
    public SString EndTime;
    public SInt LastRank;

    /// <summary>
    /// Both constructors run Reset(true), so PlayIndex starts at -1 and EndTime empty.
    /// </summary>
    public RankEpisodeData()
    {
        Reset(true);
    }
    public RankEpisodeData(int TmpEpisodeIndex)
    {
        EpisodeIndex = new SInt(TmpEpisodeIndex);
        Reset(true);
    }
    /// <summary>
    /// Sum of the five current-run scores.
    /// </summary>
    public int GetTotalScore()
    {
        return Score0.get() + Score1.get() + Score2.get() + Score3.get() + Score4.get();
    }
    /// <summary>
    /// Starts a new run: PlayIndex -1 means no try yet; passing false keeps EndTime, which holds
    /// the completion stamp set in AddPlayIndex.
    /// </summary>
    public void Reset(bool ResetTime)
    {
        PlayIndex.set(-1);
        Score0.set(0);
        Score1.set(0);
        Score2.set(0);
        Score3.set(0);
        Score4.set(0);
        if (ResetTime)
        {
            EndTime.set(string.Empty);
        }
    }
    /// <summary>
    /// Writes the score into the slot named by PlayIndex and raises that slot's best if beaten;
    /// with PlayIndex outside 0-4 (e.g. -1 before AddPlayIndex) no slot changes, but the BestScore
    /// check still runs.
    /// </summary>
    public void SetScore(int TmpScore)
    {
        switch (PlayIndex.get())
        {
            case 0:
                Score0.set(TmpScore);
                if (TmpScore > Score0_Best.get())
                {
                    Score0_Best.set(TmpScore);
                }
                break;
            case 1:
                Score1.set(TmpScore);
                if (TmpScore > Score1_Best.get())
                {
                    Score1_Best.set(TmpScore);
                }
                break;
            case 2:
                Score2.set(TmpScore);
                if (TmpScore > Score2_Best.get())
                {
                    Score2_Best.set(TmpScore);
                }
                break;
            case 3:
                Score3.set(TmpScore);
                if (TmpScore > Score3_Best.get())
                {
                    Score3_Best.set(TmpScore);
                }
                break;
            case 4:
                Score4.set(TmpScore);
                if (TmpScore > Score4_Best.get())
                {
                    Score4_Best.set(TmpScore);
                }
                break;
        }

        // E.g. run scores 10, 20, 30, 40, 50 give a total of 150; a later run is stored as the new
        // BestScore only once its total passes 150.
        if (GetTotalScore() > BestScore.get())
        {
            BestScore.set(GetTotalScore());
        }
    }
    /// <summary>
    /// Moves to the next try; call it before SetScore, so the first call turns -1 into slot 0.
    /// </summary>
    public void AddPlayIndex()
    {
        PlayIndex.Add(1);
        // Reaching 5 finishes a run; every further call without a Reset also counts as PlayIndex
        // stays at 5 or more, adding to LoopCount again.
        if (PlayIndex.get() >= 5)
        {
            LoopCount.Add(1);
            // The completion time is stamped only once, on the first finished run after the last
            // Reset(true).
            if (string.IsNullOrEmpty(EndTime.get()))
            {
                string CompleteTime = GameServerManager.GetCurrentServerTime().ToString("yyyyMMddHHmmss");
                EndTime.set(CompleteTime);
            }
        }
    }
}
/// <summary>
/// Per-episode training progress; ClearCount counts clears.
/// </summary>
public class TrainingClearData
{
    public SInt EpisodeIndex;  
    /// <summary>
    /// 클리어 횟수, 1회 필요
    /// </summary>
    public SInt ClearCount;

    public TrainingClearData()
    {
        
    }
}

/// <summary>
/// Lifetime play statistics: play counts, win and fail streaks, league results, kill and shot
/// records, earnings and counts of watched video ads.
/// </summary>
public class Record
{
    public ulong SaveCount;
    public SInt Top100;
    public SInt BestLeaguePoint;

    public SUInt PlayCount_Mission;
    public SUInt PlayCount_Training;
    public SUInt PlayCount_League;
    public SUInt PlayCount_RankEpisode;
    public SUInt PlayCount_NewWeapon;
    public SUInt ContinuousWin;
    public SUInt ContinuousFail;
    public SUInt ContinuousWinBest;
    public SUInt ContinuousFailBest;
    public SUInt WinCount_Single;
    public SUInt WinCount_League;
    public SInt League_PlayCount;
    public SInt League_WinCount;
    public SInt League_LeaguePointGet;
    public SInt League_LeaguePointLose;
    public SInt LastRank_League;
    public SInt LastRank_RankEpisode;
    public SInt LastRank_StarCount;

    /// <summary>
    /// Kills are split between single play and league play; shots are kept as a running total and a
    /// weekly set that RecordFire.Reset can zero.
    /// </summary>
    public RecordKill RK_Single = new RecordKill();
    public RecordKill RK_League = new RecordKill();
    public RecordFire RF_Total = new RecordFire();
    public RecordFire RF_Weekly = new RecordFire();

    public SUInt Earning_Gold;
    public SUInt Earning_Cash;
    public SInt IsSuspect;
    public SUInt PurchaseCount_Box;
    public SUInt InviteCount;

    public SInt VideoADCount_Total;
    public SInt VideoADCount_Cash;
    public SInt VideoADCount_Coin;
    public SInt VideoADCount_CoinLeague;
    public SInt VideoADCount_LeaguePoint;
    public SInt VideoADCount_LeaguePointReturn;
    public SInt VideoADCount_Items;
    public SInt VideoADCount_DoubleReward;
    public SInt VideoADCount_WeaponTime;
    public SInt VideoADCount_Box;
    public SInt VideoADCount_LevelUp;

    public Record()
    {

    }
    /// <summary>
    /// Single-play count is mission + rank-episode + new-weapon plays; training and league plays
    /// are left out.
    /// </summary>
    public uint GetPlayCountSingle()
    {
        return PlayCount_Mission.get() + PlayCount_RankEpisode.get() + PlayCount_NewWeapon.get();
    }

}

/// <summary>
/// Kills counted by body part hit.
/// </summary>
public class RecordKill
{
    public SUInt KillCount_Head;
    public SUInt KillCount_Body;
    public SUInt KillCount_Arms;
    public SUInt KillCount_Hands;
    public SUInt KillCount_Thighs;
    public SUInt KillCount_Legs;

    public RecordKill()
    {

    }

    /// <summary>
    /// Total of all six parts, e.g. 3 head + 7 body + nothing else gives 10.
    /// </summary>
    public uint GetKillCountTotal()
    {
        return KillCount_Head.get() + KillCount_Body.get() + KillCount_Arms.get() + KillCount_Hands.get() + KillCount_Thighs.get() + KillCount_Legs.get();
    }
}

/// <summary>
/// Shot counters: all shots, valid shots, and shots by body part.
/// </summary>
public class RecordFire
{
    public SUInt FireCount;
    public SUInt FireCountValid;
    public SUInt FireCount_Head;
    public SUInt FireCount_Arm;
    public SUInt FireCount_Hand;
    public SUInt FireCount_Thigh;
    public SUInt FireCount_Leg;

    public RecordFire()
    {

    }
    /// <summary>
    /// Zeroes all seven counters.
    /// </summary>
    public void Reset()
    {
        FireCount.set(0);
        FireCountValid.set(0);
        FireCount_Head.set(0);
        FireCount_Arm.set(0);
        FireCount_Hand.set(0);
        FireCount_Thigh.set(0);
        FireCount_Leg.set(0);
    }
}
/// <summary>
/// Daily-login gift state with the time of the last login.
/// </summary>
public class EventData
{
    public SInt DailyGiftCount;
    public SInt DailyGiftReward;
    public DateTime LastLoginTime = new DateTime();

    public EventData()
    {

    }
}
/// <summary>
/// Purchase counts per product plus the on/off, gift and end-time state of the monthly VIP passes
/// and the consumable and item sets.
/// </summary>
public class InAppPurchaseData
{
    public SInt Cash0;
    public SInt Cash1;
    public SInt Cash2;
    public SInt Cash3;
    public SInt Cash4;
    public SInt Cash5;
    public SInt MonthVIP0;
    public SInt MonthVIP1;
    public SInt PackageItem;
    public SInt ConsumableItem;

    public SInt MonthVIP0_On;
    public SInt MonthVIP0_GetGift;
    public SString MonthVIP0_EndTime;
    public SInt MonthVIP1_On;
    public SInt MonthVIP1_GetGift;
    public SString MonthVIP1_EndTime;

    public SInt ConsumableSet_On;
    public SString ConsumableSet_EndTime;

    public SInt ItemSet_On;
    public SInt ItemSet_Class;
    public SString ItemSet_EndTime;
    public InAppPurchaseData()
    {

    }
    /// <summary>
    /// Sum of all ten purchase counters; the _On, _GetGift and end-time fields are not counted.
    /// </summary>
    public int GetTotalCount()
    {
        int Count = Cash0.get() + Cash1.get() + Cash2.get() + Cash3.get() + Cash4.get() + Cash5.get() + MonthVIP0.get() + MonthVIP1.get() + PackageItem.get() + ConsumableItem.get();
        return Count;
    }
    /// <summary>
    /// Type 0 or 1 clears that VIP's state; any other value does nothing.
    /// </summary>
    public void ResetMonthVIP(int Type)
    {
        switch (Type)
        {
            case 0:
                MonthVIP0_On.set(0);
                MonthVIP0_GetGift.set(0);
                MonthVIP0_EndTime.set(string.Empty);
                break;
            case 1:
                MonthVIP1_On.set(0);
                MonthVIP1_GetGift.set(0);
                MonthVIP1_EndTime.set(string.Empty);
                break;
        }
    }
    public void ResetConsumableSet()
    {
        ConsumableSet_On.set(0);
        ConsumableSet_EndTime.set(string.Empty);
    }
    public void ResetItemSet()
    {
        ItemSet_On.set(0);
        ItemSet_Class.set(0);
        ItemSet_EndTime.set(string.Empty);
    }
    /// <summary>
    /// Returns a cash amount for an active monthly VIP based on days already used; it is 0 when the
    /// pass is off or Type is not 0 or 1.
    /// </summary>
    public int GetCashForRefundMonthVIP(int Type)
    {
        int Cash = 0;
        bool IsProcess = false;
        switch (Type)
        {
            case 0:
                if (MonthVIP0_On.get() > 0)
                {
                    IsProcess = true;
                }
                break;
            case 1:
                if (MonthVIP1_On.get() > 0)
                {
                    IsProcess = true; 
                }
                break;
        }

        if (IsProcess)
        {
            DateTime TmpDateTime = new DateTime();
            switch (Type)
            {
                case 0:
                    // The end time must be exactly yyyyMMdd; any other text makes ParseExact throw
                    // FormatException.
                    TmpDateTime = System.DateTime.ParseExact(MonthVIP0_EndTime.get(), "yyyyMMdd", null);
                    break;
                case 1:
                    TmpDateTime = System.DateTime.ParseExact(MonthVIP1_EndTime.get(), "yyyyMMdd", null);
                    break;
            }

            TimeSpan TmpTimeSpan = TmpDateTime - GameServerManager.GetCurrentServerTime();
            // Days used = 30 minus days left plus one, cut to an int; e.g. 9.5 days left gives 30
            // - 9.5 + 1 = 21.5, so 21, and a pass ending more than 30 days out is lifted to 1.
            int TmpDay = (int)(30 - TmpTimeSpan.TotalDays + 1);
            if (TmpDay < 1)
            {
                TmpDay = 1;
            }

            // Type 0 pays 15 per day (21 days gives 315); Type 1 multiplies by 0 and gives 0.
            switch (Type)
            {
                case 0:
                    Cash = TmpDay * 15;
                    break;
                case 1:
                    Cash = TmpDay * 0;
                    break;
            }
        }

        return Cash;
    }
}

/// <summary>
/// A character stored under the single key "T" for its Type.
/// </summary>
[System.Serializable]
public class Character
{
    public SInt Type;

    /// <summary>
    /// Convert.ToInt32 turns a missing key (null from the Hashtable) into 0.
    /// </summary>
    public Character(Hashtable Ht)
    {
        Type.set(System.Convert.ToInt32(Ht["T"]));
    }
    public Character(int Type)
    {
        this.Type = new SInt(Type);
    }
    /// <summary>
    /// Writes the same "T" key the Hashtable constructor reads.
    /// </summary>
    public Hashtable GetHashtable()
    {
        Hashtable Ht = new Hashtable();
        Ht["T"] = Type.get();
        return Ht;
    }
    public void Copy(Character TmpCharacter)
    {
        Type.set(TmpCharacter.Type.get());
    }
}
/// <summary>
/// Keeps pending invites with their send time and a separate list of IDs whose invite was
/// completed.
/// </summary>
public class InviteFriend
{
    public List<InviteInfo> listInviteInfo = new List<InviteInfo>();
    public List<string> listComplete = new List<string>();
    public InviteFriend()
    {

    }

    /// <summary>
    /// Adds TmpID to the pending list (stamped with server time) or to the completed list; an ID
    /// already in the chosen list is skipped, so repeated calls add nothing.
    /// </summary>
    public void Add(bool IsComplete, string TmpID)
    {
        List<string> listPlayerID = null;
        if (IsComplete == false)
        {
            listPlayerID = new List<string>();
            for (int i = 0; i < listInviteInfo.Count; i++)
            {
                listPlayerID.Add(listInviteInfo[i].ID);
            }
        }
        else
        {
            listPlayerID = listComplete;
        }

        // True means "not yet present"; a match, including two nulls under object.Equals, turns it
        // off.
        bool IsInclude = true;
        for (int i = 0; i < listPlayerID.Count; i++)
        {
            if (object.Equals(TmpID, listPlayerID[i]) == true)
            {
                IsInclude = false;
                break;
            }
        }

        if (IsInclude == true)
        {
            if (IsComplete == false)
            {
                listInviteInfo.Add(new InviteInfo(TmpID, GameServerManager.GetCurrentServerTime()));
            }
            else
            {
                listComplete.Add(TmpID);
            }
        }
    }
    /// <summary>
    /// Removes pending invites 7 or more days old by server time and saves game data only if at
    /// least one was removed.
    /// </summary>
    public void CheckTimeOverInviteInfo()
    {
        int ChangeCount = 0;
        if(listInviteInfo.Count > 0)
        {
            // Removing inside the forward for loop shifts the next item into index i, which then
            // gets skipped, so the scan repeats until a whole pass removes nothing.
            while(true)
            {
                bool IsProcess = true;
                for(int i = 0; i < listInviteInfo.Count; i++)
                {
                    TimeSpan TmpTimeSpan = GameServerManager.GetCurrentServerTime() - listInviteInfo[i].InviteTime;
                    if(TmpTimeSpan.TotalDays >= 7)
                    {
                        IsProcess = false;
                        ++ChangeCount;
                        listInviteInfo.RemoveAt(i);
                    }
                }
                if(IsProcess == true)
                {
                    break;
                }
            }
            
        }
        // Saving only on change avoids a write when no invite expired.
        if(ChangeCount > 0)
        {
            GameData.SaveGameData();
        }
    }
}
/// <summary>
/// Pending invite: friend ID and the server time it was sent.
/// </summary>
public struct InviteInfo
{
    public string ID;
    public DateTime InviteTime;
    public InviteInfo(string TmpID, DateTime TmpInviteTime)
    {
        ID = TmpID;
        InviteTime = TmpInviteTime;
    }
}
/// <summary>
/// A weapon with upgrade level (0-18), an upgrade timer string and three special abilities, each
/// with points (0-3) and exp.
/// </summary>
[System.Serializable]
public class Weapon
{
    public SInt Type;
    public SInt Level;
    public SString EndTimePoint;
    /// <summary>
    /// Index i matches the Hashtable keys "AP" + i and "AE" + i.
    /// </summary>
    public SInt[] Ability_Point = new SInt[3];
    public SInt[] Ability_Exp = new SInt[3];
    /// <summary>
    /// 플레이어 데이터용
    /// </summary>
    /// <param name="Ht"></param>
    public Weapon(Hashtable Ht)
    {
        // Reads "T" and "L"; "E" and the "AE" keys are optional (league data leaves them out) and
        // default to empty and 0.
        Type.set(System.Convert.ToInt32(Ht["T"]));
        Level.set(System.Convert.ToInt32(Ht["L"]));

        if (Ht["E"] != null)
        {
            EndTimePoint.set(Ht["E"].ToString());
        }
        else
        {
            EndTimePoint.set(string.Empty);
        }

        for (int i = 0; i < 3; i++)
        {
            // A missing "AP" key is null, which Convert.ToInt32 turns into 0.
            Ability_Point[i].set(System.Convert.ToInt32(Ht[Mng_Text.CombineString(new string[] { "AP", i.ToString() })]));
            string TmpString = Mng_Text.CombineString(new string[] { "AE", i.ToString() });
            if (Ht[TmpString] != null)
            {
                Ability_Exp[i].set(System.Convert.ToInt32(Ht[TmpString]));
            }
            else
            {
                Ability_Exp[i].set(0);
            }
        }
    }
    /// <summary>
    /// New weapon at level 0 with no upgrade timer running.
    /// </summary>
    public Weapon(int TmpType)
    {
        Type = new SInt(TmpType);
        Level = new SInt(0);
        EndTimePoint = new SString(string.Empty);
    }
    public Weapon(int TmpType, int Level)
    {
        Type = new SInt(TmpType);
        this.Level = new SInt(Level);
        EndTimePoint = new SString(string.Empty);
    }
    public Weapon()
    {
        
    }
    public Weapon(Weapon TmpWeapon)
    {
        Copy(TmpWeapon);
    }
    /// <summary>
    /// With IsLeagueData true, only type, level and ability points are written; the timer "E" and
    /// ability exp "AE" keys are left out.
    /// </summary>
    public Hashtable GetHashtable(bool IsLeagueData)
    {
        Hashtable Ht = new Hashtable();
        Ht["T"] = Type.get();
        Ht["L"] = Level.get();
        if (IsLeagueData == false)
        {
            Ht["E"] = EndTimePoint.get();
        }
        for (int i = 0; i < 3; i++)
        {
            Ht[Mng_Text.CombineString(new string[] { "AP", i.ToString() })] = Ability_Point[i].get();
            if(IsLeagueData == false)
            {
                Ht[Mng_Text.CombineString(new string[] { "AE", i.ToString() })] = Ability_Exp[i].get();
            }
        }

        return Ht;
    }
    /// <summary>
    /// Type, level and timer go through set; the ability entries are assigned element by element.
    /// </summary>
    public void Copy(Weapon TmpWeapon)
    {
        Type.set(TmpWeapon.Type.get());
        Level.set(TmpWeapon.Level.get());
        EndTimePoint.set(TmpWeapon.EndTimePoint.get());
        for (int i = 0; i < 3; i++)
        {
            Ability_Point[i] = TmpWeapon.Ability_Point[i];
            Ability_Exp[i] = TmpWeapon.Ability_Exp[i];
        }
    }
    /// <summary>
    /// The class comes from AbilitiesData, looked up by Type.
    /// </summary>
    public int GetClass()
    {
        return AbilitiesData.GetWeaponClass(Type.get());
    }
    /// <summary>
    /// For a target level: below the current level is AlreadyUpgraded, above it CanNotUpgrade, and
    /// equal is TimeProgress while a timer string is set or CanUpgrade when it is empty; e.g. Level
    /// 5 gives CanUpgrade for 5 with no timer and AlreadyUpgraded for 4.
    /// </summary>
    public WeaponUpgradeState GetUpgradeLevelState(int TmpLevel)
    {
        WeaponUpgradeState WeaponUpgradeState = WeaponUpgradeState.CanNotUpgrade;

        // Targets 18 and up always give CanNotUpgrade, since 18 is the highest level.
        if (TmpLevel < 18)
        {
            if (Level.get() < TmpLevel)
            {
                WeaponUpgradeState = WeaponUpgradeState.CanNotUpgrade;
            }
            else if (Level.get() > TmpLevel)
            {
                WeaponUpgradeState = WeaponUpgradeState.AlreadyUpgraded;
            }
            else
            {
                if (!string.IsNullOrEmpty(EndTimePoint.get()))
                {
                    WeaponUpgradeState = WeaponUpgradeState.TimeProgress;
                }
                else
                {
                    WeaponUpgradeState = WeaponUpgradeState.CanUpgrade;
                }
            }
        }
        else
        {
            WeaponUpgradeState = WeaponUpgradeState.CanNotUpgrade;
        }
        return WeaponUpgradeState;
    }
    /// <summary>
    /// Ends a timed level upgrade: clears the timer, adds a level and counts two upgrade
    /// achievements.
    /// </summary>
    public void CompleteUpgradeLevel()
    {
        EndTimePoint.set(string.Empty);
        Level.Add(1);
        if (Manager_Achievement.instance != null)
        {
            Manager_Achievement.instance.AddValue(AchievementType.UpgradeWeapon_0, 1, false, true);
            Manager_Achievement.instance.AddValue(AchievementType.UpgradeWeapon_1, 1, false, true);
        }

        // The level is clamped to 18 after the achievements run, so they count even when the level
        // was already at 18; analytics reports the clamped level.
        if (Level.get() > 18)
        {
            Level.set(18);
        }
        Manager_Analytics.CustomEvent("Upgrade_Weapon_Level", new TrackData("Type", Type.get()), new TrackData("Level", Level.get()));
    }
    /// <summary>
    /// Index outside 0-2 gives CanNotUpgrade; fewer than 3 points gives CanUpgrade, 3 gives
    /// AlreadyUpgraded.
    /// </summary>
    public WeaponUpgradeState GetUpgradeAbilityState(int AbilityIndex)
    {
        WeaponUpgradeState WeaponUpgradeState = WeaponUpgradeState.CanNotUpgrade;
        if (AbilityIndex >= 0 && AbilityIndex < Ability_Point.Length)
        {
            int AbilityPoint = Ability_Point[AbilityIndex].get();
            if (AbilityPoint < 3)
            {
                WeaponUpgradeState = WeaponUpgradeState.CanUpgrade;
            }
            else
            {
                WeaponUpgradeState = WeaponUpgradeState.AlreadyUpgraded;
            }
        }
        else
        {
            WeaponUpgradeState = WeaponUpgradeState.CanNotUpgrade;
        }
        return WeaponUpgradeState;
    }
    /// <summary>
    /// Fraction of exp held toward the next ability point, e.g. 30 of 120 gives 0.25; an
    /// out-of-range index returns 0.
    /// </summary>
    public float GetXPRateForUpgradeAbility(int AbilityIndex)
    {
        float Rate = 0;
        if (AbilityIndex >= 0 && AbilityIndex < Ability_Point.Length)
        {
            int AbilityPoint = Ability_Point[AbilityIndex].get();
            int AbilityExp = Ability_Exp[AbilityIndex].get();
            int MaxExp = PriceData.GetExpForUpgradeWeaponAbility(GetClass(), AbilityPoint);
            Rate = (float)AbilityExp / (float)MaxExp;
        }
        return Rate;
    }
    /// <summary>
    /// Adds one ability point, clamped to 3; an out-of-range index does nothing and sends no
    /// analytics.
    /// </summary>
    public void CompleteUpgradeAbility(int AbilityIndex)
    {
        if (AbilityIndex >= 0 && AbilityIndex < Ability_Point.Length)
        {
            Ability_Point[AbilityIndex].Add(1);
            if (Ability_Point[AbilityIndex].get() >= 3)
            {
                Ability_Point[AbilityIndex].set(3);
            }
            Manager_Analytics.CustomEvent("Upgrade_Weapon_Special", new TrackData("Type", Type.get()), new TrackData("Ability", AbilityIndex), new TrackData("Level", Ability_Point[AbilityIndex].get()));
        }
    }
}
/// <summary>
/// Armor stored as "T" (type) and "L" (level).
/// </summary>
[System.Serializable]
public class Armor
{
    public SInt Type;
    public SInt Level;
    public Armor(Hashtable Ht)
    {
        Type.set(System.Convert.ToInt32(Ht["T"]));
        Level.set(System.Convert.ToInt32(Ht["L"]));
    }
    public Armor()
    {

    }
    public Armor(int Type)
    {
        this.Type = new SInt(Type);
        Level = new SInt(0);
    }
    public Armor(int Type, int Level)
    {
        this.Type = new SInt(Type);
        this.Level = new SInt(Level);
    }
    public Armor(Armor TmpArmor)
    {
        Copy(TmpArmor);
    }
    public Hashtable GetHashtable()
    {
        Hashtable Ht = new Hashtable();
        Ht["T"] = Type.get();
        Ht["L"] = Level.get();

        return Ht;
    }
    public void Copy(Armor TmpArmor)
    {
        Type.set(TmpArmor.Type.get());
        Level.set(TmpArmor.Level.get());
    }
    /// <summary>
    /// Integer division pairs types into classes: types 0 and 1 give class 0, 2 and 3 give 1, 5
    /// gives 2.
    /// </summary>
    public int GetClass()
    {
        return Type.get() / 2;
    }
}
/// <summary>
/// A rune; Code identifies a rune among those in GameData.runes, and -1 in any field means the slot
/// is empty.
/// </summary>
[System.Serializable]
public class Rune
{
    public SInt Type;   //타입
    public SInt Class;  //종류 (aura, blind...)
    public SInt Code;

    /// <summary>
    /// "D" is optional because league data leaves it out; when it is missing, Code is not set here.
    /// </summary>
    public Rune(Hashtable Ht)
    {
        Type.set(System.Convert.ToInt32(Ht["T"]));
        Class.set(System.Convert.ToInt32(Ht["C"]));
        if (Ht["D"] != null)
        {
            Code.set(System.Convert.ToInt32(Ht["D"]));
        }
    }
    /// <summary>
    /// A new rune takes the lowest code not already used.
    /// </summary>
    public Rune()
    {
        ResetCode();
    }
    public Rune(int Type, int Class, int Code)
    {
        this.Type = new SInt(Type);
        this.Class = new SInt(Class);
        this.Code = new SInt(Code);
    }
    public Hashtable GetHashtable(bool IsLeagueData)
    {
        Hashtable Ht = new Hashtable();
        Ht["T"] = Type.get();
        Ht["C"] = Class.get();
        if (IsLeagueData == false)
        {
            Ht["D"] = Code.get();
        }

        return Ht;
    }
    public void Copy(Rune TmpRune)
    {
        Type.set(TmpRune.Type.get());
        Class.set(TmpRune.Class.get());
        Code.set(TmpRune.Code.get());
    }
    /// <summary>
    /// Finds the smallest non-negative code not used by any rune in GameData.runes: every match
    /// adds one and the scan starts over; e.g. codes {0, 1, 3} give 2.
    /// </summary>
    public void ResetCode()
    {
        int _Code = 0;
        if (GameData.runes != null && GameData.runes.Count > 0)
        {
            while (true)
            {
                bool IsSave = true;
                for (int i = 0; i < GameData.runes.Count; i++)
                {
                    if (_Code == GameData.runes[i].Code.get())
                    {
                        IsSave = false;
                        _Code++;
                        break;
                    }
                }
                if (IsSave == true)
                {
                    break;
                }
            }
        }
        Code.set(_Code);
    }
    /// <summary>
    /// Sets all three fields to -1, which IsEquiped reads as empty.
    /// </summary>
    public void BeUnequip()
    {
        Type.set(-1);
        Class.set(-1);
        Code.set(-1);
    }
    /// <summary>
    /// Any negative Type, Class or Code counts as not equipped.
    /// </summary>
    public bool IsEquiped()
    {
        bool Equip = true;
        if (Type.get() < 0 || Class.get() < 0 || Code.get() < 0)
        {
            Equip = false;
        }
        return Equip;
    }
}
/// <summary>
/// A stack of pieces keyed "C" category, "T" type, "L" class and "N" count; "L" holds Class here,
/// not a level.
/// </summary>
[System.Serializable]
public class Piece
{
    public SInt Category;
    public SInt Type;   //타입
    public SInt Class;  //종류 (aura, blind...)
    public SInt Count;

    /// <summary>
    /// Missing keys become 0 through Convert.ToInt32.
    /// </summary>
    public Piece(Hashtable Ht)
    {
        Category.set(System.Convert.ToInt32(Ht["C"]));
        Type.set(System.Convert.ToInt32(Ht["T"]));
        Class.set(System.Convert.ToInt32(Ht["L"]));
        Count.set(System.Convert.ToInt32(Ht["N"]));
    }
    public Piece()
    {

    }
    public Piece(PieceCategory TmpPieceCategory, int TmpType, int TmpClass, int TmpCount)
    {
        Category = new SInt((int)TmpPieceCategory);
        Type = new SInt(TmpType);
        Class = new SInt(TmpClass);
        Count = new SInt(TmpCount);
    }
    public Hashtable GetHashtable()
    {
        Hashtable Ht = new Hashtable();
        Ht["C"] = Category.get();
        Ht["T"] = Type.get();
        Ht["L"] = Class.get();
        Ht["N"] = Count.get();

        return Ht;
    }
    public void Copy(Piece TmpPiece)
    {
        Category.set(TmpPiece.Category.get());
        Type.set(TmpPiece.Type.get());
        Class.set(TmpPiece.Class.get());
        Count.set(TmpPiece.Count.get());
    }
}
/// <summary>
/// Bullet type stored under the single key "T".
/// </summary>
[System.Serializable]
public class PlayerBullet
{
    public SInt Type;

    public PlayerBullet(Hashtable Ht)
    {
        Type.set(System.Convert.ToInt32(Ht["T"]));
    }
    public PlayerBullet()
    {
        
    }
    public PlayerBullet(int TmpType)
    {
        Type = new SInt(TmpType);
    }
    public Hashtable GetHashtable()
    {
        Hashtable Ht = new Hashtable();
        Ht["T"] = Type.get();

        return Ht;
    }
    public void Copy(PlayerBullet TmpBullet)
    {
        Type.set(TmpBullet.Type.get());
    }
} 
