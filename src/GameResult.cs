/*
 * Holds the outcome of one finished game and its season ranking: the win flag, gold and experience
 * rewards split into default and bonus parts, the star rating, league points and rank-class
 * experience before and after the change, and the box rewards. The three getters add each
 * default/bonus pair into a total; nothing else is computed here.
 */
using System.Collections.Generic;

public class GameResult
{
    // Game Result

    public SInt OnInit;
    public SBool IsWin;
    public AgentFinishGame Agent;

    public SInt RewardGoldDefault;
    public SInt RewardGoldBonus;
    public SInt RewardExpDefault;
    public SInt RewardExpBonus;
    public SInt IsLevelUp;
    public SInt StarCount;
    public SInt ResultClass; // 0 : ★3 1 : ★2 2:★1 3:☆0

    // Season Result
    public SInt RankEpisodeScoreKill;
    public SInt RankEpisodeScoreTime;

    public SInt CurrentLeaguePointWeekly; // 変動前の週間リーグポイント
    public SInt CurrentLeaguePoint; // 変動前のリーグポイント
    public SInt NextLeaguePointWeekly; // 変動後の週間リーグポイント
    public SInt NextLeaguePoint; // 変動後のリーグポイント

    public SInt RewardExpRankClassDefault;
    public SInt RewardExpRankClassBonus;
    public SInt CurrentRankClass; // 経験地増加前の階級名
    public SInt CurrentRankClassExp; // 経験地増加前の階級内経験地
    public SInt CurrentRankClassExpUp; // 経験地増加前の階級内経験地の最大値
    public SFloat CurrentRankClassRate; // 経験値増加前の階級内経験値の割合

    public SInt NextRankClass; // 経験地増加後の階級名
    public SInt NextRankClassExp; // 経験地増加後の階級内経験地
    public SInt NextRankClassExpUp; // 経験地増加後の階級内経験地の最大値
    public SFloat NextRankClassRate; // 経験値増加後の階級内経験値の割合

    public SInt IsUpRankClass; // 1: Up 0 : NotMove -1 : Down

    /// <summary>
    /// Starts empty rather than null, so callers can add to it or iterate it without a null check.
    /// </summary>
    public List<BoxReward> listBoxReward = new List<BoxReward>();

    /// <summary>
    /// Reads both parts through get() on every call and adds them as int, so a default of 100 and a
    /// bonus of 20 give 120.
    /// </summary>
    public int GetRewardGoldTotal() { return RewardGoldDefault.get() + RewardGoldBonus.get(); }
    public int GetRewardExpTotal() { return RewardExpDefault.get() + RewardExpBonus.get(); }
    public int GetRewardExpRankClassTotal() { return RewardExpRankClassDefault.get() + RewardExpRankClassBonus.get(); }

}
