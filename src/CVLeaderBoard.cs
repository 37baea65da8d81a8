/*
 * Caches leaderboard downloads in PlayerPrefs as Base64-encoded UTF-8 JSON and turns them into
 * ranked lists for the lobby popups. SaveJSON moves the previous Now payload into the Past slot
 * before writing the new one and stamping the server time. GetRanker can then compare each user's
 * current rank with the rank from the download before it. Rank changes that come out as zero are
 * filled from an interval history stored under the Now data key plus "_RI", which that GetRanker
 * rewrites on each call. GetKey builds every key, so readers and writers only agree while they
 * pass the same type, time, option and data flag.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Text;
using Procurios.Public;

public class CVLeaderBoard {

    public const int TotalEpisodeIndex = 10000;

    public CVLeaderBoard() {
    } //Class Constructor

    /// <summary>
    /// Stores a freshly downloaded payload in the Now slot for its type and option, after moving
    /// the previous Now payload to the Past slot. It then records the server time and refreshes any
    /// open leaderboard popup.
    /// </summary>
    public static void SaveJSON(LeaderboardType leaderboardType, int Option, string JSON)
    {
        if(leaderboardType == LeaderboardType.League || leaderboardType == LeaderboardType.LeagueLocal)
        {
            // For League types, a negative Option marks a payload that carries its own season. The
            // season number and end date are copied into GameData, and the keys below then use
            // that season instead of the negative value.
            if(Option < 0)
            {
                Hashtable TmpHash = Procurios.Public.JSON.JsonDecode(JSON) as Hashtable;
                if(TmpHash != null)
                {
                    GameData.game.Season.set(Convert.ToInt32(TmpHash["season"]));

                    DateTime TmpSeasonEndTime = new DateTime();
                    try
                    {
                        // A missing or malformed endDate lands in the catch and falls back to
                        // DateTime.Now.
                        TmpSeasonEndTime = DateTime.ParseExact(TmpHash["endDate"].ToString(), "yyyyMMddHHmmss", null);
                    }
                    catch
                    {
                        TmpSeasonEndTime = DateTime.Now;
                    }

                    GameData.game.SeasonEndTime = TmpSeasonEndTime;
                }

                // This runs even when decoding fails, so the keys then use whatever season
                // GameData already held.
                Option = GameData.game.Season.get(); //멀티플레이 이후로 리더보드에 시즌이 적용됨
            }
        }

        // The Past slot must be written before Now is overwritten. In the other order both slots
        // would hold the new payload, and GetRanker would find no rank change for anyone.
        string TmpKeyPast = GetKey(leaderboardType, LeaderboardTime.Past, Option, true);
        string TmpKeyNow = GetKey(leaderboardType, LeaderboardTime.Now, Option, true);
        PlayerPrefs.SetString(TmpKeyPast, PlayerPrefs.GetString(TmpKeyNow, string.Empty));

        // Stored as Base64 of the UTF-8 bytes; every reader in this class reverses both steps.
        string TmpStrBase64 = Convert.ToBase64String(Encoding.UTF8.GetBytes(JSON));
        PlayerPrefs.SetString(TmpKeyNow, TmpStrBase64);

        // CanDownloadLeaderboard reads this Time key (IsData false), and ResetLeaderBoardTime
        // clears it.
        string TmpKeyTime = GetKey(leaderboardType, LeaderboardTime.Now, Option, false);
        PlayerPrefs.SetString(TmpKeyTime, GameServerManager.GetCurrentServerTime().ToString("yyyyMMddHHmmss"));

        if(Mng_PopupInLobby.instance != null)
        {
            // The league lobby popup is refreshed for any type while it is active; the rank
            // episode popup is refreshed only for RankEpisode saves.
            if(Mng_PopupInLobby.instance.popupLeagueLobby != null && Mng_PopupInLobby.instance.popupLeagueLobby.gameObject.activeInHierarchy)
            {
                Mng_PopupInLobby.instance.popupLeagueLobby.RenewLeaderBoard();
            }

            if (leaderboardType == LeaderboardType.RankEpisode && Mng_PopupInLobby.instance.popupRankEpisode != null && Mng_PopupInLobby.instance.popupRankEpisode.gameObject.activeInHierarchy)
            {
                Mng_PopupInLobby.instance.popupRankEpisode.RenewLeaderBoard();
            }
        }
    }

    /// <summary>
    /// Builds the season, user count, end time, ranker list and cut lines. Without JSON it reads
    /// the cached Now payload for Season, where a negative Season means the current one; with JSON
    /// it parses that text as the payload. An empty or undecodable payload returns an empty
    /// LeagueData.
    /// </summary>
    public static LeagueData GetLeagueData(LeaderboardType leaderboardType, int Season, string JSON = "")
    {
        if (Season < 0) Season = GameData.game.Season.get();

        LeagueData OutLeagueData = new LeagueData();

        bool IsFromServer = false;
        if(String.IsNullOrEmpty(JSON))
        {
            IsFromServer = false;
            string TmpKey = CVLeaderBoard.GetKey(leaderboardType, LeaderboardTime.Now, Season, true);
            JSON = Encoding.UTF8.GetString(System.Convert.FromBase64String(PlayerPrefs.GetString(TmpKey, string.Empty)));
        }
        else
        {
            IsFromServer = true;
        }

        //JSON 형식 체크 및 리그정보 파싱하기 - 유저리스트는 따로 파싱함!!
        if (!String.IsNullOrEmpty(JSON))
        {
            Hashtable TmpHash = Procurios.Public.JSON.JsonDecode(JSON) as Hashtable;
            if (TmpHash != null)
            {
                // The cached path goes through GetRanker with type and season, which also sets
                // rank changes and rewrites the interval history. The direct path only parses and
                // ranks, leaving every Interval at 0.
                if(!IsFromServer)
                {
                    OutLeagueData.listRanker = GetRanker(leaderboardType, Season);
                }
                else
                {
                    OutLeagueData.listRanker = GetRanker(JSON);
                }
                
                // A missing season or userAmount becomes 0, since Convert.ToInt32 returns 0 for
                // null.
                OutLeagueData.Season = Convert.ToInt32(TmpHash["season"]);
                OutLeagueData.UserAmount = Convert.ToInt32(TmpHash["userAmount"]);

                DateTime TmpSeasonEndTime = new DateTime();
                try
                {
                    TmpSeasonEndTime = DateTime.ParseExact(TmpHash["endDate"].ToString(), "yyyyMMddHHmmss", null);
                }
                catch
                {
                    TmpSeasonEndTime = DateTime.Now;
                }

                OutLeagueData.SeasonEndTime = TmpSeasonEndTime;
                // Starts empty, so a payload without rankCutLine leaves no cut lines and
                // GetRankSectionInLeague then returns -1.
                OutLeagueData.listRankCutLine = new List<int>();

                if (TmpHash["rankCutLine"] != null)
                {
                    ArrayList list = (ArrayList)TmpHash["rankCutLine"];

                    if (list != null)
                    {
                        List<int> TmpList = new List<int>();

                        for (int i = 0; i < list.Count; ++i)
                        {
                            Hashtable tmpDictionary = (Hashtable)list[i];

                            // Entries without a cutLine value are skipped.
                            if (tmpDictionary["cutLine"] != null)
                            {
                                TmpList.Add(Convert.ToInt32(tmpDictionary["cutLine"]));
                            }
                        }
                        //내림차순 정렬 체크
                        int TmpScoreBuffer = 0;
                        // Swap sort into descending order, which GetRankSectionInLeague depends
                        // on. For example, [100, 1000, 500] becomes [1000, 100, 500] after the
                        // first pass and [1000, 500, 100] after the second.
                        for (int y = 0; y < TmpList.Count; ++y)
                        {
                            for(int x = y + 1; x < TmpList.Count; ++x)
                            {
                                if(TmpList[y] < TmpList[x])
                                {
                                    TmpScoreBuffer = TmpList[y];
                                    TmpList[y] = TmpList[x];
                                    TmpList[x] = TmpScoreBuffer;
                                }
                            }
                        }
                        OutLeagueData.listRankCutLine = TmpList;
                    }
                }
            }
        }

        return OutLeagueData;
    }

    /// <summary>
    /// Returns the current rankers with Interval set to each user's rank change since the previous
    /// download. Past always comes from the cache, while Now comes from JSONNow when it is given.
    /// Each call also rewrites the interval history for this type and option.
    /// </summary>
    public static List<Ranker> GetRanker(LeaderboardType leaderboardType, int Option, string JSONNow = "")
    {
        List<Ranker> TmpListRankerPast = new List<Ranker>();
        List<Ranker> TmpListRankerNow = new List<Ranker>();
        {
            //과거 데이터 구하기
            string TmpKeyPast = GetKey(leaderboardType, LeaderboardTime.Past, Option, true);
            // After only one save the Past slot holds an empty string, which decodes to an empty
            // list, so every current ranker keeps Interval 100.
            string TmpJSONPast = Encoding.UTF8.GetString(System.Convert.FromBase64String(PlayerPrefs.GetString(TmpKeyPast, string.Empty)));
            TmpListRankerPast = GetRanker(TmpJSONPast);

            //현재 데이터 구하기
            //홈버튼에 사용되는 캐쉬값을 사용해야 해서 서버로부터 직접 받아옴
            string TmpJSONNow;
            if(string.IsNullOrEmpty(JSONNow))
            {
                string TmpKeyNow = GetKey(leaderboardType, LeaderboardTime.Now, Option, true);
                TmpJSONNow = Encoding.UTF8.GetString(System.Convert.FromBase64String(PlayerPrefs.GetString(TmpKeyNow, string.Empty)));
            }
            else
            {
                TmpJSONNow = JSONNow;
            }

            TmpListRankerNow = GetRanker(TmpJSONNow);
        }
        {
            //변경된순위 체크->순위는 그다단 표현간격에 사용됨
            for(int i = 0; i < TmpListRankerNow.Count; ++i)
            {
                // A ranker keeps 100 when its T_ID is not in the past list.
                TmpListRankerNow[i].Interval = 100;

                for(int j = 0; j < TmpListRankerPast.Count; ++j)
                {
                    if(string.Equals(TmpListRankerNow[i].T_ID, TmpListRankerPast[j].T_ID))
                    {
                        // Positive means moving up, since Rank 0 is the top: past rank 5 and
                        // current rank 2 give (2 − 5) × −1 = 3.
                        int TmpInterval = TmpListRankerNow[i].Rank - TmpListRankerPast[j].Rank;
                        TmpListRankerNow[i].Interval = TmpInterval * -1;
                        break;
                    }
                }
            }

            List<RankInterval> TmpListInterval = GetListRankIntervalHistory(leaderboardType, Option);
            if(TmpListInterval.Count > 0)
            {
                for(int i = 0; i < TmpListRankerNow.Count; ++i)
                {
                    // Only unchanged rankers take their stored value, so the last nonzero change
                    // keeps showing through downloads where the rank stays the same. For example,
                    // a stored 3 replaces a computed 0.
                    if(TmpListRankerNow[i].Interval == 0)
                    {
                        for (int j = 0; j < TmpListInterval.Count; ++j)
                        {
                            if (string.Equals(TmpListRankerNow[i].T_ID, TmpListInterval[j].userID))
                            {
                                TmpListRankerNow[i].Interval = TmpListInterval[j].Interval;
                                break;
                            }
                        }
                    }
                }
            }
            // Saved after the merge so the next call sees the carried-over values.
            SetListRankIntervalHistory(TmpListRankerNow, leaderboardType, Option);
        }

        return TmpListRankerNow;
    }

    /// <summary>
    /// Writes {"H": [{"T": id, "I": interval}, ...]} as Base64 UTF-8 under the Now data key plus
    /// "_RI". Rankers with Interval 0 are left out, and the whole record is replaced, so users
    /// missing from listRankerNow drop out of the history.
    /// </summary>
    public static void SetListRankIntervalHistory(List<Ranker> listRankerNow, LeaderboardType leaderboardType, int Option)
    {
        ArrayList TmpArrayList = new ArrayList();
        for(int i = 0; i < listRankerNow.Count; ++i)
        {
            if(listRankerNow[i].Interval != 0)
            {
                Hashtable TmpHashtable = new Hashtable();
                TmpHashtable["T"] = listRankerNow[i].T_ID;
                TmpHashtable["I"] = listRankerNow[i].Interval;

                TmpArrayList.Add(TmpHashtable);
            }
        }

        Hashtable TmpHashtable2 = new Hashtable();
        TmpHashtable2["H"] = TmpArrayList;

        string TmpJSON = Procurios.Public.JSON.JsonEncode(TmpHashtable2);
        string TmpStrBase64 = Convert.ToBase64String(Encoding.UTF8.GetBytes(TmpJSON));

        string TmpKey = Mng_Text.CombineString(new string[] { GetKey(leaderboardType, LeaderboardTime.Now, Option, true), "_RI" });
        PlayerPrefs.SetString(TmpKey, TmpStrBase64);
    }

    /// <summary>
    /// Reads the record SetListRankIntervalHistory writes under the same key. When decoding does
    /// not yield a table with an "H" list, the result is empty.
    /// </summary>
    public static List<RankInterval> GetListRankIntervalHistory(LeaderboardType leaderboardType, int Option)
    {
        List<RankInterval> TmpList = new List<RankInterval>();

        string TmpKey = Mng_Text.CombineString(new string[] { GetKey(leaderboardType, LeaderboardTime.Now, Option, true), "_RI" });
        string TmpStrBase64 = PlayerPrefs.GetString(TmpKey, string.Empty);
        string TmpJSON = Encoding.UTF8.GetString(System.Convert.FromBase64String(TmpStrBase64));

        Hashtable TmpHash = Procurios.Public.JSON.JsonDecode(TmpJSON) as Hashtable;
        if (TmpHash != null && TmpHash["H"] != null)
        {
            ArrayList list = (ArrayList)TmpHash["H"];

            if (list != null)
            {
                for (int i = 0; i < list.Count; ++i)
                {
                    Hashtable tmpDictionary = (Hashtable)list[i];

                    if(tmpDictionary != null)
                    {
                        RankInterval TmpRI = new RankInterval();
                        TmpRI.userID = tmpDictionary["T"].ToString();
                        TmpRI.Interval = Convert.ToInt32(tmpDictionary["I"]);
                        TmpList.Add(TmpRI);
                    }
                }
            }
        }

        return TmpList;
    }

    /// <summary>
    /// Parses rankList into Rankers, leaving a field at its default when its key is missing, then
    /// sorts them by score and numbers them. JSON that is empty or does not decode to a table with
    /// rankList returns an empty list.
    /// </summary>
    public static List<Ranker> GetRanker(string JSON)
    {
        List<Ranker> TmpList = new List<Ranker>();

        if(!String.IsNullOrEmpty(JSON))
        {
            Hashtable TmpHash = Procurios.Public.JSON.JsonDecode(JSON) as Hashtable;
            if (TmpHash != null && TmpHash["rankList"] != null)
            {
                ArrayList list = (ArrayList)TmpHash["rankList"];

                if (list != null)
                {
                    for (int i = 0; i < list.Count; ++i)
                    {
                        Ranker TmpRanker = new Ranker();
                        Hashtable tmpDictionary = (Hashtable)list[i];

                        if (tmpDictionary["userID"] != null)
                        {
                            TmpRanker.T_ID = tmpDictionary["userID"].ToString();
                        }

                        if (tmpDictionary["playerName"] != null)
                        {
                            TmpRanker.Name = tmpDictionary["playerName"].ToString();
                        }
                        if (tmpDictionary["faceID"] != null)
                        {
                            TmpRanker.F_ID = tmpDictionary["faceID"].ToString();
                        }
                        if (tmpDictionary["osID"] != null)
                        {
                            TmpRanker.ImageURL = tmpDictionary["osID"].ToString(); //객체 인식자로 처리하려했는데 이젠 아이디로 처리!
                        }

                        if (TmpRanker.ImageURL != null)
                        {
                            // Each occurrence of the fixed marker sequence is replaced with "=".
                            TmpRanker.ImageURL = TmpRanker.ImageURL.Replace("$$@#PWB#@$$", "=");
                        }

                        if (tmpDictionary["country"] != null)
                        {
                            TmpRanker.Country = tmpDictionary["country"].ToString();
                        }
                        if (tmpDictionary["characterType"] != null)
                        {
                            TmpRanker.CharacterType = Convert.ToInt32(tmpDictionary["characterType"]);
                        }
                        if (tmpDictionary["tier"] != null)
                        {
                            TmpRanker.RankClass = Convert.ToInt32(tmpDictionary["tier"]);
                        }
                        if (tmpDictionary["score"] != null)
                        {
                            TmpRanker.Score = Convert.ToInt32(tmpDictionary["score"]);
                        }

                        //랭커 중에 자신이 있으면 로컬에 저장된걸 보여줌 -> 이미지를 프로필 사진으로 교체
                        if(string.Equals(TmpRanker.T_ID, GameData.user.UserID.get()))
                        {
                            // For the local user only T_ID and Score are kept from the server.
                            // Name, F_ID, ImageURL, country, class and character come from
                            // GameData.GetMyRanker.
                            Ranker TmpRankerLocal = GameData.GetMyRanker();
                            TmpRanker.Name = TmpRankerLocal.Name;
                            TmpRanker.F_ID = TmpRankerLocal.F_ID;
                            TmpRanker.ImageURL = TmpRankerLocal.ImageURL;
                            TmpRanker.Country = TmpRankerLocal.Country;
                            TmpRanker.RankClass = TmpRankerLocal.RankClass;
                            TmpRanker.CharacterType = TmpRankerLocal.CharacterType;
                        }

                        TmpList.Add(TmpRanker);
                    }
                }
            }
            if(TmpList.Count > 0)
            {
                //점수 내림차순 정렬 체크
                Ranker TmpSkillBuffer = new Ranker();
                // Swap sort by Score, highest first.
                for (int y = 0; y < TmpList.Count; ++y)
                {
                    for (int x = y + 1; x < TmpList.Count; ++x)
                    {
                        if (TmpList[y].Score < TmpList[x].Score)
                        {
                            TmpSkillBuffer = TmpList[y];
                            TmpList[y] = TmpList[x];
                            TmpList[x] = TmpSkillBuffer;
                        }
                    }
                }

                //서버에서 넘어온 등수데이터를 무시하고 게임 내에서 순서대로 체크함
                for (int i = 0; i < TmpList.Count; ++i)
                {
                    // Rank is the 0-based position after sorting, so the top scorer is Rank 0, and
                    // the interval arithmetic in GetRanker compares these positions.
                    TmpList[i].Rank = i;
                }
            }
        }

        return TmpList;
    }

    //기간(시간)이 지나서 리더보드 새로 다운로드 가능 여부를 리턴함
    public static bool CanDownloadLeaderboard(LeaderboardType leaderboardType, int Option)
    {
        // Returns true when no time is stored, when parsing throws, or when at least the type's
        // interval in minutes has passed on the server clock; unlisted types use 1 minute. For
        // example, with interval 10, a save at 12:00:00 and a server time of 12:07:00, only 7
        // minutes have passed, so the result is false.
        bool TmpCanDownloadLeaderboard = false;

        try
        {
            string TmpKeyTime = CVLeaderBoard.GetKey(leaderboardType, LeaderboardTime.Now, Option, false);
            string TmpStrTime = PlayerPrefs.GetString(TmpKeyTime, string.Empty);
            if (!String.IsNullOrEmpty(TmpStrTime))
            {
                DateTime TmpLastTime = DateTime.ParseExact(TmpStrTime, "yyyyMMddHHmmss", null);
                TimeSpan TmpIntervalTime = GameServerManager.GetCurrentServerTime() - TmpLastTime;

                int IntervalMinute = 1;
                switch(leaderboardType)
                {
                    case LeaderboardType.League:
                    case LeaderboardType.LeagueLocal:
                        IntervalMinute = GameData.game.IntervalTime_Leaderboard_League.get();
                        break;
                    
                    case LeaderboardType.RankEpisode:
                        IntervalMinute = GameData.game.IntervalTime_Leaderboard_RankEpisode.get();
                        break;
                    
                    case LeaderboardType.StarCount:
                        IntervalMinute = GameData.game.IntervalTime_Leaderboard_StarCount.get();
                        break;
                }

                if (TmpIntervalTime.TotalMinutes >= IntervalMinute)
                {
                    TmpCanDownloadLeaderboard = true;
                }
                else
                {
                    TmpCanDownloadLeaderboard = false;
                }
            }
            else
            {
                TmpCanDownloadLeaderboard = true;
            }
        }
        catch
        {
            TmpCanDownloadLeaderboard = true;
        }

        return TmpCanDownloadLeaderboard;
    }

    /// <summary>
    /// The pieces are, in order: "Data_" or "Time_", the time name, "_", the flag name and "_" for
    /// LeagueLocal only, then the type name, then "_" and Option for League, LeagueLocal and
    /// RankEpisode. StarCount leaves Option out, so all options share one key. Any other type gets
    /// no type name at all.
    /// </summary>
    public static string GetKey(LeaderboardType leaderboardType, LeaderboardTime leaderboardTime, int Option, bool IsData)
    {
        string TmpKey = string.Empty;

        if (IsData)
            TmpKey = "Data_";
        else
            TmpKey = "Time_";

        TmpKey = Mng_Text.CombineString(new string[] { TmpKey, leaderboardTime.ToString(), "_" });

        if (leaderboardType == LeaderboardType.LeagueLocal)
        {
            //지역별 플래그숫자 스트링으로 변경
            TmpKey = Mng_Text.CombineString(new string[] { TmpKey, GameData.user.FlagName.get().ToString(), "_" });
        }

        switch(leaderboardType)
        {
            case LeaderboardType.StarCount:
                TmpKey = Mng_Text.CombineString(new string[] { TmpKey, leaderboardType.ToString() });
                break;
            
            case LeaderboardType.League:
            case LeaderboardType.LeagueLocal:
            case LeaderboardType.RankEpisode:
                TmpKey = Mng_Text.CombineString(new string[] { TmpKey, leaderboardType.ToString(), "_", Option.ToString() });
                break;
        }

        return TmpKey;
    }

    //리더보드 시간 초기화.
    public static void ResetLeaderBoardTime(LeaderboardType leaderboardType, int Option)
    {
        // An empty time string makes CanDownloadLeaderboard return true on its next call.
        string TmpKey = GetKey(leaderboardType, LeaderboardTime.Now, Option, false);
        PlayerPrefs.SetString(TmpKey, string.Empty);

        DebugMan.Log("ResetLeaderBoardTime", leaderboardType.ToString() + "_" + Option.ToString(), "grey");
    }

    //인터벌타임 체크하기
    public static bool CheckIntervalTime(string strKey, int IntervalTime)
    {
        // Applies the same test as CanDownloadLeaderboard with a caller-given key and minutes. A
        // true result also stamps the current server time under the key, so each success starts a
        // new interval, and an immediate second call returns false when IntervalTime is positive.
        bool TmpCanCharging = true;

        try
        {
            string TmpStrTime = PlayerPrefs.GetString(strKey, string.Empty);
            if (!String.IsNullOrEmpty(TmpStrTime))
            {
                DateTime TmpLastTime = DateTime.ParseExact(TmpStrTime, "yyyyMMddHHmmss", null);
                TimeSpan TmpIntervalTime = GameServerManager.GetCurrentServerTime() - TmpLastTime;

                if (TmpIntervalTime.TotalMinutes >= IntervalTime)
                {
                    TmpCanCharging = true;
                }
                else
                {
                    TmpCanCharging = false;
                }
            }
            else
            {
                TmpCanCharging = true;
            }
        }
        catch
        {
            TmpCanCharging = true;
        }

        if(TmpCanCharging)
        {
            PlayerPrefs.SetString(strKey, GameServerManager.GetCurrentServerTime().ToString("yyyyMMddHHmmss"));
        }

        return TmpCanCharging;
    }

    /// <summary>
    /// Ranks are stored per type only, without option or season; GetMyRank returns -1 when none has
    /// been saved.
    /// </summary>
    public static void SaveMyRank(LeaderboardType leaderboardType, int TmpMyRank)
    {
        string TmpKey = "MyRank_" + leaderboardType.ToString();
        PlayerPrefs.SetInt(TmpKey, TmpMyRank);
    }

    public static int GetMyRank(LeaderboardType leaderboardType)
    {
        string TmpKey = "MyRank_" + leaderboardType.ToString();
        return PlayerPrefs.GetInt(TmpKey, -1);
    }

    public static void SetMyRankClass(int MyRankClass)
    {
        PlayerPrefs.SetInt("MyRankClass", MyRankClass);
    }

    /// <summary>
    /// Returns -1 until SetMyRankClass has run.
    /// </summary>
    public static int GetMyRankClass()
    {
        return PlayerPrefs.GetInt("MyRankClass", -1);
    }
}

public class LeagueData
{
    public int Season;
    public DateTime SeasonEndTime;
    public int UserAmount;
    public List<Ranker> listRanker = new List<Ranker>();
    public List<int> listRankCutLine = new List<int>();

    /// <summary>
    /// Returns the index of the first cut line the score reaches, listRankCutLine.Count if the
    /// score is below all of them, or -1 when there are no cut lines. With cuts [1000, 500, 100], a
    /// score of 600 gives 1 and a score of 50 gives 3. Cut lines must be in descending order, as
    /// GetLeagueData sorts them.
    /// </summary>
    public int GetRankSectionInLeague(int Score)
    {
        int TmpRankSection = -1;

        if (listRankCutLine.Count > 0)
        {
            for (int r = 0; r < listRankCutLine.Count; ++r)
            {
                if (Score >= listRankCutLine[r])
                {
                    TmpRankSection = r;
                    break;
                }
            }
            if (TmpRankSection < 0)
            {
                TmpRankSection = listRankCutLine.Count;
            }
        }

        return TmpRankSection;
    }
}

public class Ranker
{
    public string T_ID;
    public string Name;
    public string F_ID;

    public string ImageURL;
    public string Country;
    public int RankClass;
    /// <summary>
    /// Rank change set by GetRanker: positive for up, negative for down, 100 when the user is
    /// absent from the past list.
    /// </summary>
    public int Interval;

    /// <summary>
    /// 0-based position after GetRanker(string) sorts by score; the server's own rank is not read.
    /// </summary>
    public int Rank ;
    public int Score;

    public int CharacterType;
}
