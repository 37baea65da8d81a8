/*
 * Computes reward amounts for a stage-based game: regular and milestone stage gold, training gold,
 * headshot gold boxes, level-up cash, weapon-part drop rates, training-grade bonus rates and
 * new-weapon gift bundles, plus a few reward constants. The gold methods chain together.
 * GetGoldStage interpolates per-episode gold and passes it through GetGoldWithGettingRate.
 * GetGoldBonusStage subtracts that regular gold from a scaled milestone amount, and
 * GetGoldTraining interpolates between GetGoldStage's first and last stages. Global rates come
 * from GameData.game and per-episode gold rates from Manager_CV; both are read on every call, so
 * results follow whatever those values hold at that moment.
 */
using UnityEngine;

// 보상과 관련된 상수들을 정의해 놓은 곳
public static class CVReward
{
    // 새로운 무기 플레이 시 보상 재화(골드,캐시) 정의
    #region CVReward - NewWeaponReward
    // 획득 재화(골드) - Rate
    public const int NewWeaponGoldRate = 2;
    // 새로운 무기를 플레이할 수 있는 경우의 횟수(최대)
    public const int MaxDayCountPlayNewWeapon = 5;
    #endregion
    // 친구 초대 보상과 관련된 정의
    #region CVReward - InviteFriendReward
    // 총알 획득 조건에 사전 초대 인원
    public const int InviteCountForGetRewardBullet = 5;
    // 신규 병사 획득 조건에 사전 초대 인원
    public const int InviteCountForGetRewardCharacter = 5;
    #endregion

    /// <summary>
    /// Returns the gold for one stage. It takes a linear step from the episode's first value toward
    /// its end value, cuts it to 30 percent on a mission replay, then scales it with
    /// GetGoldWithGettingRate. Episodes above 2 are treated as episode 2 and stages past the last
    /// one as the last stage, so out-of-range input gives the top value instead of failing.
    /// </summary>
    public static int GetGoldStage(int Episode, int Stage, bool IsMission = false)
    {
        if (Episode >= 3) Episode = 2;

        int StageMaxCount = CV.GetCountOfStage(Episode);
        // The clamp uses the stage count of the already clamped episode, so every index of 3 or
        // more shares episode 2's stage range.
        if (Stage >= StageMaxCount) Stage = StageMaxCount - 1;

        int GoldAmount = 0;

        int FirstStageValue = 0;
        int EndStageValue = 0;
        // Each case holds the gold for the episode's first stage and the value the interpolation
        // heads toward. An episode without a case leaves both at 0.
        switch (Episode)
        {
            case 0:
                FirstStageValue = 259; EndStageValue = 350;
                break;
            case 1:
                FirstStageValue = 469; EndStageValue = 632;
                break;
            case 2:
                FirstStageValue = 632; EndStageValue = 853;
                break;
            case 3:
                FirstStageValue = 892; EndStageValue = 1205;
                break;
            case 4:
                FirstStageValue = 1360; EndStageValue = 1835;
                break;
            case 5:
                FirstStageValue = 2019; EndStageValue=2726;
                break;
            case 6:
                FirstStageValue = 2944; EndStageValue=3975;
                break;
            case 7:
                FirstStageValue = 4237; EndStageValue=5720;
                break;
            case 8:
                FirstStageValue = 6038; EndStageValue=8151;
                break;
            case 9:
                FirstStageValue = 8541; EndStageValue=11530;
                break;
            case 10:
                FirstStageValue = 12017; EndStageValue = 16222;
                break;
            case 11:
                FirstStageValue = 16841; EndStageValue = 22736;
                break;
            case 12:
                FirstStageValue = 23540; EndStageValue = 31779;
                break;
            case 13:
                FirstStageValue = 32846; EndStageValue = 44341;
                break;
            default:
                break;
        }

        // The step divides by StageMaxCount rather than StageMaxCount - 1, so the last stage stops
        // one step short of EndStageValue, and the cast truncates fractions. With 10 stages in
        // episode 0 the step is (350 - 259) / 10 = 9.1. Stage 5 then gives 259 + 45 = 304, and
        // stage 9 gives 259 + 81 = 340.
        GoldAmount = FirstStageValue + (int)((float)(EndStageValue - FirstStageValue) / (float)StageMaxCount * (float)Stage);
        // The replay cut reads the user's progress, so it applies only to mission calls made while
        // logged in and after data has loaded. In every other case the full amount is kept.
        if (IsMission && GameData.game.OnLogin.get() && GameData.OnSuccessLoad.get())
        {
            bool IsReplay = false;
            // A stage counts as a replay when its episode lies before the user's next episode, or
            // when it is in the same episode before the next stage. The next stage itself is not a
            // replay.
            if (Episode < GameData.user.NextEpisode.get()) IsReplay = true;
            else if (Episode == GameData.user.NextEpisode.get() && Stage < GameData.user.NextStage.get()) IsReplay = true;

            // Cuts to 30 percent with truncation, so 304 becomes 91.
            if (IsReplay == true) GoldAmount = (int)(GoldAmount * 0.3f);
        }

        // The rates are applied after the replay cut, so both multipliers act on the reduced
        // amount.
        GoldAmount = GetGoldWithGettingRate(Episode, GoldAmount);

        return GoldAmount;
    }

    /// <summary>
    /// Returns the extra gold for a milestone stage: the episode's fixed amount, rate-scaled, minus
    /// that stage's regular gold from GetGoldStage, never below 0. A stage not listed in the
    /// episode's table starts from 0, so after the subtraction it returns 0.
    /// </summary>
    public static int GetGoldBonusStage(int Episode, int Stage)
    {
        if (Episode >= 3) Episode = 2;

        int StageMaxCount = CV.GetCountOfStage(Episode);
        if (Stage >= StageMaxCount) Stage = StageMaxCount - 1;

        int GoldAmount = 0;

        // Each episode lists four milestone stages. For episodes 0 to 2 the same stage numbers
        // appear in CVStage.GetLeaguePlayCountPlayStage.
        switch (Episode)
        {
            #region Episode0
            case 0:
                switch (Stage)
                {
                    case 9:
                        GoldAmount = 1885;
                        break;
                    case 17:
                        GoldAmount = 2827;
                        break;
                    case 25:
                        GoldAmount = 4712;
                        break;
                    case 34:
                        GoldAmount = 5930;
                        break;
                }
                break;
            #endregion
            #region Episode1
            case 1:
                switch (Stage)
                {
                    case 9:
                        GoldAmount = 2767;
                        break;
                    case 19:
                        GoldAmount = 4151;
                        break;
                    case 29:
                        GoldAmount = 6918;
                        break;
                    case 39:
                        GoldAmount = 9115;
                        break;
                }
                break;
            #endregion
            #region Episode2
            case 2:
                switch (Stage)
                {
                    case 10:
                        GoldAmount = 4253;
                        break;
                    case 21:
                        GoldAmount = 6380;
                        break;
                    case 32:
                        GoldAmount = 10634;
                        break;
                    case 44:
                        GoldAmount = 14454;
                        break;
                }
                break;
            #endregion
            #region Episode3
            case 3:
                switch (Stage)
                {
                    case 12:
                        GoldAmount = 6745;
                        break;
                    case 25:
                        GoldAmount = 10118;
                        break;
                    case 39:
                        GoldAmount = 16863;
                        break;
                    case 49:
                        GoldAmount = 22038;
                        break;
                }
                break;
            #endregion
            #region Episode4
            case 4:
                switch (Stage)
                {
                    case 12:
                        GoldAmount = 10284;
                        break;
                    case 25:
                        GoldAmount = 15426;
                        break;
                    case 39:
                        GoldAmount = 25711;
                        break;
                    case 49:
                        GoldAmount = 32733;
                        break;
                }
                break;
            #endregion
            #region Episode5
            case 5:
                switch (Stage)
                {
                    case 12:
                        GoldAmount = 15275;
                        break;
                    case 25:
                        GoldAmount = 22913;
                        break;
                    case 39:
                        GoldAmount = 38188;
                        break;
                    case 49:
                        GoldAmount = 47734;
                        break;
                }
                break;
            #endregion
            #region Episode6
            case 6:
                switch (Stage)
                {
                    case 12:
                        GoldAmount = 22276;
                        break;
                    case 25:
                        GoldAmount = 33414;
                        break;
                    case 39:
                        GoldAmount = 55690;
                        break;
                    case 49:
                        GoldAmount = 68691;
                        break;
                }
                break;
            #endregion
            #region Episode7
            case 7:
                switch (Stage)
                {
                    case 12:
                        GoldAmount = 32056;
                        break;
                    case 25:
                        GoldAmount = 48084;
                        break;
                    case 39:
                        GoldAmount = 80139;
                        break;
                    case 49:
                        GoldAmount = 97884;
                        break;
                }
                break;
            #endregion
            #region Episode8
            case 8:
                switch (Stage)
                {
                    case 12:
                        GoldAmount = 45679;
                        break;
                    case 25:
                        GoldAmount = 68519;
                        break;
                    case 39:
                        GoldAmount = 114198;
                        break;
                    case 49:
                        GoldAmount = 138471;
                        break;
                }
                break;
            #endregion
            #region Episode9
            case 9:
                switch (Stage)
                {
                    case 12:
                        GoldAmount = 64620;
                        break;
                    case 25:
                        GoldAmount = 96930;
                        break;
                    case 39:
                        GoldAmount = 161550;
                        break;
                    case 49:
                        GoldAmount = 194834;
                        break;
                }
                break;
            #endregion
            #region Episode10
            case 10:
                switch (Stage)
                {
                    case 12:
                        GoldAmount = 90923;
                        break;
                    case 25:
                        GoldAmount = 136384;
                        break;
                    case 39:
                        GoldAmount = 227306;
                        break;
                    case 49:
                        GoldAmount = 273069;
                        break;
                }
                break;
            #endregion
            #region Episode11
            case 11:
                switch (Stage)
                {
                    case 12:
                        GoldAmount = 127432;
                        break;
                    case 25:
                        GoldAmount = 191148;
                        break;
                    case 39:
                        GoldAmount = 318580;
                        break;
                    case 49:
                        GoldAmount = 381682;
                        break;
                }
                break;
            #endregion
            #region Episode12
            case 12:
                switch (Stage)
                {
                    case 12:
                        GoldAmount = 178118;
                        break;
                    case 29:
                        GoldAmount = 267177;
                        break;
                    case 39:
                        GoldAmount = 445295;
                        break;
                    case 49:
                        GoldAmount = 532579;
                        break;
                }
                break;
            #endregion
            default:
                break;
        }

        // The milestone amount is scaled here and the subtracted stage gold is scaled inside
        // GetGoldStage, so the result is a difference of two scaled values. With no rates and a
        // stage gold of 290, episode 0 stage 9 returns 1885 - 290 = 1595.
        GoldAmount = GetGoldWithGettingRate(Episode, GoldAmount);
        // The regular gold is taken without the replay cut, so the bonus is the same whether or
        // not the stage is being replayed.
        GoldAmount -= GetGoldStage(Episode, Stage, false);
        // This floor covers listed amounts smaller than the stage gold and every unlisted stage.
        if (GoldAmount < 0) GoldAmount = 0;

        return GoldAmount;
    }

    /// <summary>
    /// Training gold grows linearly with ClearCount over 100 steps, from the first stage's gold to
    /// the last stage's gold (both rate-scaled), then is cut to 80 percent.
    /// </summary>
    public static int GetGoldTraining(int EpisodeIndex, int ClearCount)
    {
        if (EpisodeIndex >= 3) EpisodeIndex = 2;

        // This is the last stage index rather than the count, so EndValue is the gold of the
        // episode's final stage.
        int StageMaxCount = CV.GetCountOfStage(EpisodeIndex) - 1;

        // Both end values come out of GetGoldStage already rate-scaled, so the rates are not
        // applied again below.
        int FirstValue = GetGoldStage(EpisodeIndex, 0, false);
        int EndValue = GetGoldStage(EpisodeIndex, StageMaxCount, false);
        // ClearCount is spread over 100 steps. Values at or above 100 stop at EndValue, while
        // values below 0 are not clamped and extrapolate below FirstValue.
        int Count = 100;

        float Distance = (float)(EndValue - FirstValue) / (float)Count;
        if (ClearCount >= Count) ClearCount = Count;

        // Example: FirstValue 259 and EndValue 340 give a step of 0.81. Fifty clears then give 259
        // + 40.5, truncated to 299, and the 80 percent cut yields 239.
        int GoldAmount = (int)((float)FirstValue + ((float)ClearCount * Distance));


        GoldAmount = (int)((float)GoldAmount * 0.8f);

        return GoldAmount;
    }

    /// <summary>
    /// Returns the headshot gold-box value for episodes 0 to 13 from a fixed table; any other
    /// index, including a negative one, returns 0. Unlike the stage gold methods, episodes above 2
    /// are not folded into episode 2 here, and no gold rate is applied.
    /// </summary>
    public static int GetBonusGoldHeadShot(int EpisodeIndex)
    {
        int HeadShotRewardGoldBox = 0;
        switch (EpisodeIndex)
        {
            case 0:
                HeadShotRewardGoldBox = 3;
                break;
            case 1:
                HeadShotRewardGoldBox = 6;
                break;
            case 2:
                HeadShotRewardGoldBox = 7;
                break;
            case 3:
                HeadShotRewardGoldBox = 10;
                break;
            case 4:
                HeadShotRewardGoldBox = 16;
                break;
            case 5:
                HeadShotRewardGoldBox = 24;
                break;
            case 6:
                HeadShotRewardGoldBox = 35;
                break;
            case 7:
                HeadShotRewardGoldBox = 50;
                break;
            case 8:
                HeadShotRewardGoldBox = 71;
                break;
            case 9:
                HeadShotRewardGoldBox = 100;
                break;
            case 10:
                HeadShotRewardGoldBox = 141;
                break;
            case 11:
                HeadShotRewardGoldBox = 198;
                break;
            case 12:
                HeadShotRewardGoldBox = 277;
                break;
            case 13:
                HeadShotRewardGoldBox = 386;
                break;
            default:
                break;
        }
        return HeadShotRewardGoldBox;
    }

    /// <summary>
    /// Maps a level to cash. Below 4 gives 1, 4 to 8 gives 2, and 9 and above gives 3; negative
    /// levels fall into the first band.
    /// </summary>
    public static int RewardCashByLevelUp(int TmpLevel)
    {
        int RewardCash = 0;

        if (TmpLevel < 4) RewardCash = 1;
        else if (TmpLevel < 9) RewardCash = 2;
        else RewardCash = 3;

        return RewardCash;
    }

    /// <summary>
    /// Returns the weapon-part rate for an episode. It starts from a per-episode base (0.35, 0.27,
    /// 0.21, then 0.19 through episode 13, and 0 for any other index), adds the global
    /// GettingRate_WeaponParts offset, and clamps the sum to the range 0 to 1.
    /// </summary>
    public static float GetRateWeaponPart(int EpisodeIndex)
    {
        float Result = 0.0f;
        switch (EpisodeIndex)
        {
            case 0:
                Result = 0.35f;
                break;
            case 1:
                Result = 0.27f;
                break;
            case 2:
                Result = 0.21f;
                break;
            case 3:
                Result = 0.19f;
                break;
            case 4:
                Result = 0.19f;
                break;
            case 5:
                Result = 0.19f;
                break;
            case 6:
                Result = 0.19f;
                break;
            case 7:
                Result = 0.19f;
                break;
            case 8:
                Result = 0.19f;
                break;
            case 9:
                Result = 0.19f;
                break;
            case 10:
                Result = 0.19f;
                break;
            case 11:
                Result = 0.19f;
                break;
            case 12:
                Result = 0.19f;
                break;
            case 13:
                Result = 0.19f;
                break;
            default:
                break;
        }

        // The offset is added, not multiplied. Episode 0 with an offset of 0.8 gives 1.15, which
        // the clamp below lowers to 1, and a negative offset can bring the result down to 0.
        if (GameData.game.GettingRate_WeaponParts.get() != 0.0f) Result += GameData.game.GettingRate_WeaponParts.get();

        if (Result < 0.0f) Result = 0.0f;
        else if (Result > 1.0f) Result = 1.0f;
        return Result;
    }

    /// <summary>
    /// Maps a training result class to a bonus gold rate in steps of 0.05: class 0 gives 0, 1 gives
    /// 0.05, 2 gives 0.10 and 3 gives 0.15. Any other class also gives 0.
    /// </summary>
    public static float GetBonusGoldRateByTrainingResultClass(int ResultClass)
    {
        float Result = 0.0f;
        switch (ResultClass)
        {
            case 0:
                Result = 0.0f;
                break;
            case 1:
                Result = 0.05f;
                break;
            case 2:
                Result = 0.10f;
                break;
            case 3:
                Result = 0.15f;
                break;
            default:
                break;
        }

        return Result;
    }

    /// <summary>
    /// Writes the gift bundle for a new-weapon reward type through the ref parameters. Type 0 gives
    /// 8 of GiftType.Coin, and types 1 to 3 give 3 of Item0, Item1 or Item2. Any other type leaves
    /// both caller values as they were, so callers need to set them beforehand.
    /// </summary>
    public static void SetRewardPlayNewWeapon(int RewardType,ref GiftType giftType,ref int Count)
    {
        switch (RewardType)
        {
            case 0:
                giftType = GiftType.Coin;
                Count = 8;
                break;
            case 1:
                giftType = GiftType.Item0;
                Count = 3;                
                break;
            case 2:
                giftType = GiftType.Item1;
                Count = 3;                
                break;
            case 3:
                giftType = GiftType.Item2;
                Count = 3;                
                break;
            default:break;
        }
    }

    /// <summary>
    /// Scales a gold amount first by the global GettingRate_Gold, then by the per-episode rate from
    /// Manager_CV, rounding up after each step and flooring the result at 0. A rate of exactly 0
    /// skips its step, and only episodes 0 to 2 have an episode rate. Example: 100 with a global
    /// rate of 0.25 becomes 125, and an episode rate of 0.5 then gives 187.5, rounded up to 188.
    /// </summary>
    public static int GetGoldWithGettingRate(int Episode, int Value)
    {
        if (GameData.game.GettingRate_Gold.get() != 0.0f) Value = Mathf.CeilToInt(Value * (1.0f + GameData.game.GettingRate_Gold.get()));

        float EpisodeRate = 0.0f;
        switch (Episode)
        {
            case 0:
                EpisodeRate = Manager_CV.GettingRateGold_Episode_0.get();
                break;
            case 1:
                EpisodeRate = Manager_CV.GettingRateGold_Episode_1.get();
                break;
            case 2:
                EpisodeRate = Manager_CV.GettingRateGold_Episode_2.get();
                break;
        }

        if (EpisodeRate != 0) Value = Mathf.CeilToInt(Value * (1.0f + EpisodeRate));
        
        // A rate of -1 or lower makes the multiplier zero or negative, so this floor keeps the
        // value at 0.
        if (Value < 0) Value = 0;

        return Value;
    }
}
