/// <summary>
/// Maps an episode index from 0 to 13 and a stage index within that episode to three StageQuest
/// objects, each built from a StageQuestType and a float. GetQuest is the only member. On every
/// call it creates a fresh three-slot array and puts Clear with -1f in slot 0 before it looks at
/// either index. A two-level switch, outer on EpisodeIndex and inner on StageIndex, then fills
/// slots 1 and 2 from hard-coded pairs. No state lives between calls, so calls may come in any
/// order. Episodes 0 to 2 list their pairs stage by stage, and episodes 3 to 13 repeat one pattern.
/// </summary>
public static class CVStageQuest
{
    /// <summary>
    /// Looks up the quest set for one stage. The result always has length three. Slot 0 is filled
    /// for every input. Slots 1 and 2 are filled only when both indices hit a case; otherwise they
    /// keep the default value of StageQuest. Matched stages run from 0 to 34 in episode 0, 0 to 39
    /// in episode 1, 0 to 44 in episode 2 and 0 to 49 in each of episodes 3 to 13, which makes 35 +
    /// 40 + 45 + 11 × 50 = 670 stage cases. In every matched stage, slots 1 and 2 hold two
    /// different types, and neither of them is Clear.
    /// </summary>
    public static StageQuest[] GetQuest(int EpisodeIndex,int StageIndex)
    {
        // Each call allocates a new array, and each StageQuest placed in it comes from its own new
        // expression. A caller may therefore change or keep the returned array without affecting
        // what any later call returns. The length is fixed at three here. Code that loops over the
        // result by Length always sees three elements, even when only slot 0 was set and the other
        // two still hold the default value.
        StageQuest[] retStageQuest = new StageQuest[3];
        // Slot 0 is assigned before the switch so that it is present for every input, including
        // indices that match no case. The -1f passed here is the only negative float in the
        // method; every value given to slots 1 and 2 is positive. A check on the sign of the float
        // therefore separates this entry from all the others.
        retStageQuest[0] = new StageQuest(StageQuestType.Clear, -1f);

        // The outer switch has cases 0 to 13 and no default branch. An EpisodeIndex outside that
        // range, such as -1 or 14, runs no assignment at all. GetQuest(14, 0) then returns an
        // array with Clear and -1f in slot 0 and default values in slots 1 and 2, and no exception
        // is thrown. Callers that need a filled slot 1 must keep the episode index inside 0 to 13
        // themselves.
        switch (EpisodeIndex)
        {
            // Episode 0 covers stage indices 0 to 34, thirty-five cases in a row with no gaps.
            // Each of its rows is chosen on its own, and together they use all eight non-Clear
            // StageQuestType values that appear anywhere in the method. This episode is therefore
            // the one to read first to see every kind of pair the later episodes draw on.
            case 0:
                // The inner switch also has no default. A stage index past the last case, such as
                // GetQuest(0, 35), or a negative one such as GetQuest(0, -1), leaves slots 1 and 2
                // unset. Only the Clear entry from slot 0 then carries a value set here.
                switch (StageIndex)
                {
                    // Trace for GetQuest(0, 0): the outer switch takes case 0, the inner switch
                    // takes case 0, and the two assignments below fill the slots. The result is
                    // Clear with -1f, then LimitTime with 300f in slot 1, then HealthRate with
                    // 0.8f in slot 2.
                    case 0:
                        // 300f is the largest float in the whole method. The next largest
                        // LimitTime value is 10f at stage 7, and nearly all the others lie between
                        // 0.55f and 3f. Code that reads the value of a LimitTime quest has to
                        // handle this whole spread, since nothing in GetQuest clamps, scales or
                        // checks the numbers it hands out.
                        retStageQuest[1] = new StageQuest(StageQuestType.LimitTime, 300f);
                        retStageQuest[2] = new StageQuest(StageQuestType.HealthRate, 0.8f);
                        break;
                    case 1:
                        // Stage 1 pairs HealthRate 0.8f with HitRate 0.5f. 0.5f is the smallest
                        // HitRate value in the method. The largest is 1f, reached at stages 3 and
                        // 37 of episode 1 and stage 44 of episode 2.
                        retStageQuest[1] = new StageQuest(StageQuestType.HealthRate, 0.8f);
                        retStageQuest[2] = new StageQuest(StageQuestType.HitRate, 0.5f);
                        break;
                    case 2:
                        // UseConsumableItems_Heal first appears at stage 2. Every
                        // UseConsumableItems_ entry in the method, whether Heal, Slow or Bazooka,
                        // is built with 1f. All of them sit in episodes 0 to 2; none appears in
                        // episodes 3 to 13. A caller that filters for these types will find none
                        // when EpisodeIndex is 3 or more.
                        retStageQuest[1] = new StageQuest(StageQuestType.UseConsumableItems_Heal, 1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.HitRate, 0.6f);
                        break;
                    case 3:
                        // HealthRate 0.5f at stage 3 is the lowest HealthRate value in the method;
                        // every other HealthRate value lies between 0.6f and 1f. GetQuest(0, 3)
                        // returns Clear -1f, HealthRate 0.5f and LimitBullet 1.55f, in that order.
                        retStageQuest[1] = new StageQuest(StageQuestType.HealthRate, 0.5f);
                        // 1.55f, like most decimal literals here, has no exact binary float form,
                        // so the value stored is the nearest float. Code that compares a measured
                        // value against it with == or right at the boundary can get a result that
                        // differs from what the decimal spelling suggests by a tiny amount.
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitBullet, 1.55f);
                        break;
                    case 4:
                        // Stage 4 is the first use of UseConsumableItems_Slow. Its partner,
                        // ShotHead 0.35f, is one of several two-decimal ShotHead values in this
                        // episode, next to 0.39f at stage 18 and 0.43f at stage 30. These three
                        // are close together but are separate literals, so each can be edited
                        // alone.
                        retStageQuest[1] = new StageQuest(StageQuestType.UseConsumableItems_Slow, 1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.ShotHead, 0.35f);
                        break;
                    case 5:
                        // At stage 5 the consumable quest sits in slot 2, whereas at stage 2 it
                        // sat in slot 1. No slot is reserved for any one kind of quest.
                        // GetQuest(0, 5) returns Clear -1f, LimitTime 4f and
                        // UseConsumableItems_Bazooka 1f.
                        retStageQuest[1] = new StageQuest(StageQuestType.LimitTime, 4f);
                        retStageQuest[2] = new StageQuest(StageQuestType.UseConsumableItems_Bazooka, 1f);
                        break;
                    case 6:
                        // Stage 6 puts HitRate in slot 1 and LimitTime in slot 2, the reverse of
                        // stage 7 just below. A caller that needs a particular kind of quest
                        // therefore has to look at each element's type instead of assuming a fixed
                        // index for it. The same holds in every episode from 0 to 2.
                        retStageQuest[1] = new StageQuest(StageQuestType.HitRate, 0.7f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 1.1f);
                        break;
                    case 7:
                        // LimitTime 10f at stage 7 is the second largest LimitTime value in the
                        // method, after the 300f of stage 0. From stage 12 onward, episode 0 keeps
                        // its LimitTime values between 1.35f and 1.8f.
                        retStageQuest[1] = new StageQuest(StageQuestType.LimitTime, 10f);
                        retStageQuest[2] = new StageQuest(StageQuestType.HitRate, 0.7f);
                        break;
                    case 8:
                        // Stage 8 and stage 11 share the same two types in the same order, HitRate
                        // then ShotHead, and the same HitRate value of 0.8f. They differ only in
                        // the ShotHead value: 0.5f here against 0.67f at stage 11.
                        retStageQuest[1] = new StageQuest(StageQuestType.HitRate, 0.8f);
                        retStageQuest[2] = new StageQuest(StageQuestType.ShotHead, 0.5f);
                        break;
                    case 9:
                        // LimitBullet 2.1f at stage 9 is the largest LimitBullet value in episode
                        // 0. The rest of the episode uses values from 1.5f to 1.7f, at stages 3,
                        // 12, 21 and 29.
                        retStageQuest[1] = new StageQuest(StageQuestType.HealthRate, 0.8f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitBullet, 2.1f);
                        break;
                    case 10:
                        // Stage 10 lists ShotHead first, with 0.1f. That is the smallest ShotHead
                        // value in the method and the same value that fills slot 1 at every stage
                        // of episodes 3 to 13. Its slot 2 holds HitRate 0.95f, the same HitRate
                        // that stage 34 uses.
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.HitRate, 0.95f);
                        break;
                    case 11:
                        // Trace for GetQuest(0, 11): the outer switch takes case 0 and the inner
                        // switch takes case 11. Slots 1 and 2 become HitRate 0.8f and ShotHead
                        // 0.67f. The inner break leaves the inner switch, the outer break after it
                        // leaves the outer switch, and the filled array is returned.
                        retStageQuest[1] = new StageQuest(StageQuestType.HitRate, 0.8f);
                        retStageQuest[2] = new StageQuest(StageQuestType.ShotHead, 0.67f);
                        break;
                    case 12:
                        // Stage 12 holds two limits together, LimitTime 1.8f and LimitBullet
                        // 1.67f, and neither HealthRate nor HitRate. It is the only stage in
                        // episode 0 whose slots 1 and 2 are LimitTime and LimitBullet.
                        retStageQuest[1] = new StageQuest(StageQuestType.LimitTime, 1.8f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitBullet, 1.67f);
                        break;
                    case 13:
                        // ShotHead 0.275f at stage 13 is the only value in the method written with
                        // three decimal places. Like the others, it is stored as the nearest
                        // float.
                        retStageQuest[1] = new StageQuest(StageQuestType.HealthRate, 0.8f);
                        retStageQuest[2] = new StageQuest(StageQuestType.ShotHead, 0.275f);
                        break;
                    case 14:
                        // Stage 14 has the same type order as stage 6, HitRate then LimitTime,
                        // with larger values in both slots: 0.8f against 0.7f, and 1.5f against
                        // 1.1f.
                        retStageQuest[1] = new StageQuest(StageQuestType.HitRate, 0.8f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 1.5f);
                        break;
                    case 15:
                        // Stage 15 and stage 25 are identical rows, HealthRate 0.7f with HitRate
                        // 0.8f. GetQuest(0, 15) and GetQuest(0, 25) return arrays with equal
                        // content but distinct objects. Because the rows are separate literals,
                        // changing one leaves the other as it is.
                        retStageQuest[1] = new StageQuest(StageQuestType.HealthRate, 0.7f);
                        retStageQuest[2] = new StageQuest(StageQuestType.HitRate, 0.8f);
                        break;
                    case 16:
                        // Stage 16 and stage 19 use the same type order, LimitTime then
                        // HealthRate. Their LimitTime values are 1.8f and 1.7f, and their
                        // HealthRate values are 0.8f and 0.9f.
                        retStageQuest[1] = new StageQuest(StageQuestType.LimitTime, 1.8f);
                        retStageQuest[2] = new StageQuest(StageQuestType.HealthRate, 0.8f);
                        break;
                    case 17:
                        // Stage 17 gives ShotHead 0.75f, one of the higher ShotHead values in this
                        // episode. Episode 0 reaches its largest ShotHead value, 1f, at stages 27
                        // and 29.
                        retStageQuest[1] = new StageQuest(StageQuestType.HealthRate, 0.7f);
                        retStageQuest[2] = new StageQuest(StageQuestType.ShotHead, 0.75f);
                        break;
                    case 18:
                        // At stage 18 the Bazooka quest is in slot 1, while at stage 5 it was in
                        // slot 2. The ShotHead 0.39f paired with it differs from the 0.35f that
                        // went with Slow at stage 4.
                        retStageQuest[1] = new StageQuest(StageQuestType.UseConsumableItems_Bazooka, 1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.ShotHead, 0.39f);
                        break;
                    case 19:
                        // GetQuest(0, 19) returns Clear -1f, LimitTime 1.7f and HealthRate 0.9f.
                        // The 1.7f lies between the 1.6f of stage 26 and the 1.8f of stages 12 and
                        // 16.
                        retStageQuest[1] = new StageQuest(StageQuestType.LimitTime, 1.7f);
                        retStageQuest[2] = new StageQuest(StageQuestType.HealthRate, 0.9f);
                        break;
                    case 20:
                        // Stage 20 pairs HealthRate 0.8f with ShotHead 0.6f. Stages 13 and 17 have
                        // the same two types in the same order; only stage 13 also shares the
                        // HealthRate value of 0.8f.
                        retStageQuest[1] = new StageQuest(StageQuestType.HealthRate, 0.8f);
                        retStageQuest[2] = new StageQuest(StageQuestType.ShotHead, 0.6f);
                        break;
                    case 21:
                        // LimitBullet 1.7f at stage 21 is the second largest LimitBullet value in
                        // episode 0, after the 2.1f of stage 9. The only later LimitBullet row in
                        // this episode is stage 29, with 1.5f.
                        retStageQuest[1] = new StageQuest(StageQuestType.HitRate, 0.8f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitBullet, 1.7f);
                        break;
                    case 22:
                        // Stage 22 uses HealthRate 0.8f with HitRate 0.9f. Rows with these two
                        // types in this order also occur at stages 1, 15, 25, 28, 31 and 34. Their
                        // values differ, except for the matched pairs 15 and 25, and 28 and 31.
                        retStageQuest[1] = new StageQuest(StageQuestType.HealthRate, 0.8f);
                        retStageQuest[2] = new StageQuest(StageQuestType.HitRate, 0.9f);
                        break;
                    case 23:
                        // Stage 23 sets HitRate and ShotHead both to 0.8f. It is one of the rows
                        // where the two slots carry the same number under different types.
                        retStageQuest[1] = new StageQuest(StageQuestType.HitRate, 0.8f);
                        retStageQuest[2] = new StageQuest(StageQuestType.ShotHead, 0.8f);
                        break;
                    case 24:
                        // Stage 24 places LimitTime 1.35f in slot 2. After the 1.1f of stage 6,
                        // 1.35f is the second smallest LimitTime value in episode 0, and episode 1
                        // uses the same 1.35f at its stage 13.
                        retStageQuest[1] = new StageQuest(StageQuestType.HealthRate, 0.8f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 1.35f);
                        break;
                    case 25:
                        // Stage 25 repeats stage 15 exactly. The two rows are separate literals,
                        // so an edit to one leaves the other unchanged.
                        retStageQuest[1] = new StageQuest(StageQuestType.HealthRate, 0.7f);
                        retStageQuest[2] = new StageQuest(StageQuestType.HitRate, 0.8f);
                        break;
                    case 26:
                        // GetQuest(0, 26) returns LimitTime 1.6f and ShotHead 0.85f after the
                        // Clear entry. 0.85f is the largest ShotHead value below 1f in this
                        // episode.
                        retStageQuest[1] = new StageQuest(StageQuestType.LimitTime, 1.6f);
                        retStageQuest[2] = new StageQuest(StageQuestType.ShotHead, 0.85f);
                        break;
                    case 27:
                        // Stage 27 pairs UseConsumableItems_Slow 1f with ShotHead 1f, so both
                        // extra quests carry the same float. The same ShotHead 1f appears again
                        // two stages later, at stage 29.
                        retStageQuest[1] = new StageQuest(StageQuestType.UseConsumableItems_Slow, 1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.ShotHead, 1f);
                        break;
                    case 28:
                        // Stage 28 and stage 31 are identical rows, HealthRate 0.9f with HitRate
                        // 0.9f. They are the only rows in episode 0 where both values are 0.9f.
                        // GetQuest(0, 28) and GetQuest(0, 31) therefore return equal content.
                        retStageQuest[1] = new StageQuest(StageQuestType.HealthRate, 0.9f);
                        retStageQuest[2] = new StageQuest(StageQuestType.HitRate, 0.9f);
                        break;
                    case 29:
                        // Stage 29 is the one stage in episode 0 that puts LimitBullet in slot 1.
                        // The earlier LimitBullet rows, at stages 3, 9, 12 and 21, all place it in
                        // slot 2.
                        retStageQuest[1] = new StageQuest(StageQuestType.LimitBullet, 1.5f);
                        retStageQuest[2] = new StageQuest(StageQuestType.ShotHead, 1f);
                        break;
                    case 30:
                        // Stage 30 uses HitRate 0.9f and ShotHead 0.43f. 0.43f sits just above the
                        // 0.39f of stage 18 and below the 0.6f of stages 20 and 32.
                        retStageQuest[1] = new StageQuest(StageQuestType.HitRate, 0.9f);
                        retStageQuest[2] = new StageQuest(StageQuestType.ShotHead, 0.43f);
                        break;
                    case 31:
                        retStageQuest[1] = new StageQuest(StageQuestType.HealthRate, 0.9f);
                        retStageQuest[2] = new StageQuest(StageQuestType.HitRate, 0.9f);
                        break;
                    case 32:
                        // Stage 32 matches stage 30 in type order and in its HitRate of 0.9f. It
                        // differs only in ShotHead: 0.6f here against 0.43f there.
                        retStageQuest[1] = new StageQuest(StageQuestType.HitRate, 0.9f);
                        retStageQuest[2] = new StageQuest(StageQuestType.ShotHead, 0.6f);
                        break;
                    case 33:
                        // At stage 33, UseConsumableItems_Heal sits in slot 1 next to HealthRate
                        // 0.9f. This is the second Heal row of episode 0, after stage 2.
                        retStageQuest[1] = new StageQuest(StageQuestType.UseConsumableItems_Heal, 1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.HealthRate, 0.9f);
                        break;
                    case 34:
                        // Stage 34 is the last case in episode 0, so the valid stage indices here
                        // are 0 to 34. Its HitRate 0.95f equals the value used at stage 10.
                        retStageQuest[1] = new StageQuest(StageQuestType.HealthRate, 0.7f);
                        retStageQuest[2] = new StageQuest(StageQuestType.HitRate, 0.95f);
                        break;
                }
                // This break ends the case 0 section of the outer switch once the inner switch has
                // finished. C# forbids falling through from one non-empty case into the next, so
                // each episode section must end with a break or another jump. Control then goes
                // straight to the return.
                break;

            // Episode 1 covers stage indices 0 to 39, forty cases with no gaps, so GetQuest(1, 40)
            // returns only the Clear entry. Like episode 0, it mixes limits, rates and consumable
            // quests from stage to stage.
            case 1:
                switch (StageIndex)
                {
                    case 0:
                        // GetQuest(1, 0) returns Clear -1f, HealthRate 0.7f and ShotHead 0.4f.
                        // ShotHead 0.4f is the most repeated ShotHead value in episode 1; it also
                        // appears at stages 1, 11, 19, 22, 33, 34 and 36.
                        retStageQuest[1] = new StageQuest(StageQuestType.HealthRate, 0.7f);
                        retStageQuest[2] = new StageQuest(StageQuestType.ShotHead, 0.4f);
                        break;
                    case 1:
                        // Stage 1 and stage 10 share LimitTime 2f in slot 1 and ShotHead in slot
                        // 2; they differ only in the ShotHead value, 0.4f against 0.6f. Stage 31
                        // also uses LimitTime 2f, paired with HitRate instead.
                        retStageQuest[1] = new StageQuest(StageQuestType.LimitTime, 2f);
                        retStageQuest[2] = new StageQuest(StageQuestType.ShotHead, 0.4f);
                        break;
                    case 2:
                        // Stage 2 pairs HealthRate 0.7f with HitRate 0.8f. Stage 2 of episode 2
                        // has the same types and the same HitRate, with HealthRate 0.6f instead.
                        retStageQuest[1] = new StageQuest(StageQuestType.HealthRate, 0.7f);
                        retStageQuest[2] = new StageQuest(StageQuestType.HitRate, 0.8f);
                        break;
                    case 3:
                        // Stage 3 sets HitRate to 1f, one of three places in the method where
                        // HitRate is 1f. It also gives LimitBullet 2.7f, the largest LimitBullet
                        // value outside the 10f rows of episodes 3 to 13.
                        retStageQuest[1] = new StageQuest(StageQuestType.HitRate, 1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitBullet, 2.7f);
                        break;
                    case 4:
                        // Stage 4 holds HitRate 0.8f and ShotHead 0.9f, exactly the same row as
                        // stage 4 of episode 2. The two are written out separately, so changing
                        // one does not change the other.
                        retStageQuest[1] = new StageQuest(StageQuestType.HitRate, 0.8f);
                        retStageQuest[2] = new StageQuest(StageQuestType.ShotHead, 0.9f);
                        break;
                    case 5:
                        // LimitTime 0.79f at stage 5 is the only LimitTime value below 1f in
                        // episode 1. All its other LimitTime values run from 1.1f to 2.92f.
                        retStageQuest[1] = new StageQuest(StageQuestType.LimitTime, 0.79f);
                        retStageQuest[2] = new StageQuest(StageQuestType.HitRate, 0.8f);
                        break;
                    case 6:
                        // Stage 6 pairs HealthRate 0.7f with LimitBullet 1.4f. 1.4f is the
                        // LimitBullet value episode 1 uses most often, at stages 6, 8, 15, 20, 21
                        // and 23.
                        retStageQuest[1] = new StageQuest(StageQuestType.HealthRate, 0.7f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitBullet, 1.4f);
                        break;
                    case 7:
                        // Stage 7 puts HealthRate 1f in slot 2. HealthRate reaches 1f at three
                        // stages in the method: this one, stage 28 of this episode and stage 25 of
                        // episode 2. Stage 25 of episode 2 is also an exact copy of this row.
                        retStageQuest[1] = new StageQuest(StageQuestType.HitRate, 0.85f);
                        retStageQuest[2] = new StageQuest(StageQuestType.HealthRate, 1f);
                        break;
                    case 8:
                        // Stage 8 opens with LimitBullet 1.4f in slot 1 and HitRate 0.8f in slot
                        // 2. Stage 23 repeats LimitBullet 1.4f in the same slot but pairs it with
                        // HitRate 0.85f.
                        retStageQuest[1] = new StageQuest(StageQuestType.LimitBullet, 1.4f);
                        retStageQuest[2] = new StageQuest(StageQuestType.HitRate, 0.8f);
                        break;
                    case 9:
                        // Stage 9 pairs UseConsumableItems_Heal 1f with HitRate 0.95f. The same
                        // HitRate 0.95f appears again at stage 34 and is the largest HitRate value
                        // in this episode below 1f.
                        retStageQuest[1] = new StageQuest(StageQuestType.UseConsumableItems_Heal, 1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.HitRate, 0.95f);
                        break;
                    case 10:
                        retStageQuest[1] = new StageQuest(StageQuestType.LimitTime, 2f);
                        retStageQuest[2] = new StageQuest(StageQuestType.ShotHead, 0.6f);
                        break;
                    case 11:
                        // Stage 11 and stage 34 both list ShotHead 0.4f first and HitRate second,
                        // with HitRate 0.85f here and 0.95f there. Stage 26 uses the same order
                        // with ShotHead 0.62f.
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.4f);
                        retStageQuest[2] = new StageQuest(StageQuestType.HitRate, 0.85f);
                        break;
                    case 12:
                        // Stage 12 uses HealthRate 0.75f with LimitBullet 1.1f. HealthRate 0.75f
                        // appears in episode 1 at stages 12, 17 and 18 and nowhere in episode 0.
                        retStageQuest[1] = new StageQuest(StageQuestType.HealthRate, 0.75f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitBullet, 1.1f);
                        break;
                    case 13:
                        // Stage 13 uses LimitTime 1.35f, the same value as stage 24 of episode 0,
                        // together with ShotHead 0.45f.
                        retStageQuest[1] = new StageQuest(StageQuestType.LimitTime, 1.35f);
                        retStageQuest[2] = new StageQuest(StageQuestType.ShotHead, 0.45f);
                        break;
                    case 14:
                        // Stage 14 gives LimitBullet 1.12f in slot 1. Among the LimitBullet values
                        // of this episode, only the 1f at stage 24 and the 1.1f at stage 12 lie
                        // closer to 1f.
                        retStageQuest[1] = new StageQuest(StageQuestType.LimitBullet, 1.12f);
                        retStageQuest[2] = new StageQuest(StageQuestType.HitRate, 0.85f);
                        break;
                    case 15:
                        // Stages 15 and 21 are identical rows, HitRate 0.85f then LimitBullet
                        // 1.4f. GetQuest(1, 15) and GetQuest(1, 21) return equal content in
                        // distinct arrays.
                        retStageQuest[1] = new StageQuest(StageQuestType.HitRate, 0.85f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitBullet, 1.4f);
                        break;
                    case 16:
                        // Stage 16 gives ShotHead 0.99f with UseConsumableItems_Bazooka 1f. 0.99f
                        // is the only ShotHead value in the method between 0.95f and 1f, and it
                        // differs from the 1f that several other rows use.
                        retStageQuest[1] = new StageQuest(StageQuestType.UseConsumableItems_Bazooka, 1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.ShotHead, 0.99f);
                        break;
                    case 17:
                        // Stage 17 pairs HealthRate 0.75f with HitRate 0.85f. HitRate 0.85f
                        // appears at more stages of episode 1 than any other HitRate value, in
                        // slot 1 or slot 2.
                        retStageQuest[1] = new StageQuest(StageQuestType.HealthRate, 0.75f);
                        retStageQuest[2] = new StageQuest(StageQuestType.HitRate, 0.85f);
                        break;
                    case 18:
                        // Stage 18 pairs HealthRate 0.75f with LimitBullet 1.3f. The same two
                        // types appear in that order at stages 6, 12 and 24, with LimitBullet
                        // 1.4f, 1.1f and 1f.
                        retStageQuest[1] = new StageQuest(StageQuestType.HealthRate, 0.75f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitBullet, 1.3f);
                        break;
                    case 19:
                        // Stage 19 is the one row in episode 1 that lists ShotHead before
                        // LimitTime. Its LimitTime 1.1f is the smallest LimitTime value in this
                        // episode after the 0.79f of stage 5.
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.4f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 1.1f);
                        break;
                    case 20:
                        // Stage 20 places UseConsumableItems_Slow in slot 2, behind LimitBullet
                        // 1.4f. It is the only Slow row in episode 1.
                        retStageQuest[1] = new StageQuest(StageQuestType.LimitBullet, 1.4f);
                        retStageQuest[2] = new StageQuest(StageQuestType.UseConsumableItems_Slow, 1f);
                        break;
                    case 21:
                        retStageQuest[1] = new StageQuest(StageQuestType.HitRate, 0.85f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitBullet, 1.4f);
                        break;
                    case 22:
                        // Stage 22 gives LimitBullet 0.8f, the smallest LimitBullet value in
                        // episode 1 and the only one below 1f there. It is paired with ShotHead
                        // 0.4f in slot 1.
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.4f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitBullet, 0.8f);
                        break;
                    case 23:
                        retStageQuest[1] = new StageQuest(StageQuestType.LimitBullet, 1.4f);
                        retStageQuest[2] = new StageQuest(StageQuestType.HitRate, 0.85f);
                        break;
                    case 24:
                        // Stage 24 sets LimitBullet to exactly 1f, with HealthRate 0.8f. The same
                        // row appears as stage 6 of episode 2.
                        retStageQuest[1] = new StageQuest(StageQuestType.HealthRate, 0.8f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitBullet, 1f);
                        break;
                    case 25:
                        // Stage 25 uses LimitTime 1.54f, which appears nowhere else in the method.
                        // No other ShotHead entry uses 0.65f.
                        retStageQuest[1] = new StageQuest(StageQuestType.LimitTime, 1.54f);
                        retStageQuest[2] = new StageQuest(StageQuestType.ShotHead, 0.65f);
                        break;
                    case 26:
                        // Stage 26 lists ShotHead 0.62f before HitRate 0.85f. Stage 11 has the
                        // same order and the same HitRate, with a smaller ShotHead value.
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.62f);
                        retStageQuest[2] = new StageQuest(StageQuestType.HitRate, 0.85f);
                        break;
                    case 27:
                        // Stage 27 pairs UseConsumableItems_Bazooka 1f with LimitBullet 1.25f. The
                        // value 1.25f is shared by stages 27, 32 and 35 of this episode.
                        retStageQuest[1] = new StageQuest(StageQuestType.UseConsumableItems_Bazooka, 1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitBullet, 1.25f);
                        break;
                    case 28:
                        // Stage 28 gives HealthRate 1f in slot 1, with ShotHead 0.45f. Stage 30
                        // uses the same ShotHead 0.45f with HealthRate 0.85f.
                        retStageQuest[1] = new StageQuest(StageQuestType.HealthRate, 1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.ShotHead, 0.45f);
                        break;
                    case 29:
                        // Stage 29 combines UseConsumableItems_Heal 1f with LimitBullet 1.65f.
                        // Within episode 1, that LimitBullet value ranks below the 2.7f of stage 3
                        // and the 1.8f of stage 38.
                        retStageQuest[1] = new StageQuest(StageQuestType.UseConsumableItems_Heal, 1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitBullet, 1.65f);
                        break;
                    case 30:
                        retStageQuest[1] = new StageQuest(StageQuestType.HealthRate, 0.85f);
                        retStageQuest[2] = new StageQuest(StageQuestType.ShotHead, 0.45f);
                        break;
                    case 31:
                        // Stage 31 repeats the LimitTime 2f of stages 1 and 10 but pairs it with
                        // HitRate 0.85f instead of ShotHead.
                        retStageQuest[1] = new StageQuest(StageQuestType.LimitTime, 2f);
                        retStageQuest[2] = new StageQuest(StageQuestType.HitRate, 0.85f);
                        break;
                    case 32:
                        // Stage 32 puts ShotHead 0.56f in slot 1, ahead of LimitBullet 1.25f.
                        // Stage 22 uses the same order with ShotHead 0.4f and LimitBullet 0.8f.
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.56f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitBullet, 1.25f);
                        break;
                    case 33:
                        retStageQuest[1] = new StageQuest(StageQuestType.HealthRate, 0.85f);
                        retStageQuest[2] = new StageQuest(StageQuestType.ShotHead, 0.4f);
                        break;
                    case 34:
                        // Stage 34 lists ShotHead 0.4f and HitRate 0.95f. Compared with stage 11,
                        // only the HitRate value differs.
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.4f);
                        retStageQuest[2] = new StageQuest(StageQuestType.HitRate, 0.95f);
                        break;
                    case 35:
                        // Stage 35 uses two limits together, LimitTime 1.91f then LimitBullet
                        // 1.25f. Stage 38 has the same type order with 2.92f and 1.8f. These are
                        // the only two such rows in episode 1.
                        retStageQuest[1] = new StageQuest(StageQuestType.LimitTime, 1.91f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitBullet, 1.25f);
                        break;
                    case 36:
                        retStageQuest[1] = new StageQuest(StageQuestType.HitRate, 0.85f);
                        retStageQuest[2] = new StageQuest(StageQuestType.ShotHead, 0.4f);
                        break;
                    case 37:
                        // Stage 37 pairs UseConsumableItems_Bazooka 1f with HitRate 1f, so both
                        // extra floats are 1f here. The same holds at stage 27 of episode 0 and at
                        // stages 28 and 44 of episode 2.
                        retStageQuest[1] = new StageQuest(StageQuestType.UseConsumableItems_Bazooka, 1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.HitRate, 1f);
                        break;
                    case 38:
                        // LimitTime 2.92f at stage 38 is the largest LimitTime value in episode 1
                        // and in every episode after it. Only the 300f, 10f and 4f of episode 0
                        // are larger.
                        retStageQuest[1] = new StageQuest(StageQuestType.LimitTime, 2.92f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitBullet, 1.8f);
                        break;
                    case 39:
                        // Stage 39 is the last case of episode 1. GetQuest(1, 39) returns Clear
                        // -1f, HitRate 0.85f and ShotHead 0.9f, and stage index 40 matches no
                        // case.
                        retStageQuest[1] = new StageQuest(StageQuestType.HitRate, 0.85f);
                        retStageQuest[2] = new StageQuest(StageQuestType.ShotHead, 0.9f);
                        break;
                }
                // This break ends the episode 1 section. Nothing follows the switch except the
                // return, so control goes straight there.
                break;

            // Episode 2 covers stage indices 0 to 44, forty-five cases, the most among episodes 0
            // to 2. GetQuest(2, 45) matches no inner case and returns only Clear.
            case 2:
                switch (StageIndex)
                {
                    case 0:
                        // GetQuest(2, 0) returns Clear -1f, HealthRate 0.6f and ShotHead 0.5f.
                        // HealthRate 0.6f occurs in episode 2 at stages 0, 2, 9 and 11 and in no
                        // other episode.
                        retStageQuest[1] = new StageQuest(StageQuestType.HealthRate, 0.6f);
                        retStageQuest[2] = new StageQuest(StageQuestType.ShotHead, 0.5f);
                        break;
                    case 1:
                        // Stage 1 pairs LimitTime 1.8f with ShotHead 1f. LimitTime 1.8f also
                        // appears at stage 14 of this episode and at stages 12 and 16 of episode
                        // 0.
                        retStageQuest[1] = new StageQuest(StageQuestType.LimitTime, 1.8f);
                        retStageQuest[2] = new StageQuest(StageQuestType.ShotHead, 1f);
                        break;
                    case 2:
                        retStageQuest[1] = new StageQuest(StageQuestType.HealthRate, 0.6f);
                        retStageQuest[2] = new StageQuest(StageQuestType.HitRate, 0.8f);
                        break;
                    case 3:
                        // Stage 3 puts UseConsumableItems_Bazooka in slot 2, behind HitRate 0.9f.
                        // This is the only row in episode 2 where Bazooka comes second; stage 28
                        // has it first.
                        retStageQuest[1] = new StageQuest(StageQuestType.HitRate, 0.9f);
                        retStageQuest[2] = new StageQuest(StageQuestType.UseConsumableItems_Bazooka, 1f);
                        break;
                    case 4:
                        retStageQuest[1] = new StageQuest(StageQuestType.HitRate, 0.8f);
                        retStageQuest[2] = new StageQuest(StageQuestType.ShotHead, 0.9f);
                        break;
                    case 5:
                        // LimitTime 0.55f at stage 5 is the smallest LimitTime value in the
                        // method. GetQuest(2, 5) returns Clear -1f, LimitTime 0.55f and HitRate
                        // 0.9f.
                        retStageQuest[1] = new StageQuest(StageQuestType.LimitTime, 0.55f);
                        retStageQuest[2] = new StageQuest(StageQuestType.HitRate, 0.9f);
                        break;
                    case 6:
                        retStageQuest[1] = new StageQuest(StageQuestType.HealthRate, 0.8f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitBullet, 1f);
                        break;
                    case 7:
                        // Stage 7 and stage 36 are identical rows, HitRate 0.9f then ShotHead 1f.
                        // Either one can be edited without affecting the other.
                        retStageQuest[1] = new StageQuest(StageQuestType.HitRate, 0.9f);
                        retStageQuest[2] = new StageQuest(StageQuestType.ShotHead, 1f);
                        break;
                    case 8:
                        // Stage 8 places UseConsumableItems_Heal in slot 2, after LimitBullet
                        // 1.3f. The same LimitBullet 1.3f is used again at stage 23.
                        retStageQuest[1] = new StageQuest(StageQuestType.LimitBullet, 1.3f);
                        retStageQuest[2] = new StageQuest(StageQuestType.UseConsumableItems_Heal, 1f);
                        break;
                    case 9:
                        retStageQuest[1] = new StageQuest(StageQuestType.HealthRate, 0.6f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitBullet, 1.1f);
                        break;
                    case 10:
                        retStageQuest[1] = new StageQuest(StageQuestType.HitRate, 0.8f);
                        retStageQuest[2] = new StageQuest(StageQuestType.ShotHead, 0.95f);
                        break;
                    case 11:
                        // Stage 11 puts ShotHead 0.73f first and HealthRate 0.6f second. That is
                        // the reverse of the HealthRate-then-ShotHead order used at stages 0, 13,
                        // 24 and other rows of this episode.
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.73f);
                        retStageQuest[2] = new StageQuest(StageQuestType.HealthRate, 0.6f);
                        break;
                    case 12:
                        // LimitBullet 1.06f at stage 12, like 1.07f at stage 35 and 1.09f at stage
                        // 18, lies just above 1f. These three values appear only in episode 2.
                        retStageQuest[1] = new StageQuest(StageQuestType.HitRate, 0.85f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitBullet, 1.06f);
                        break;
                    case 13:
                        retStageQuest[1] = new StageQuest(StageQuestType.HealthRate, 0.65f);
                        retStageQuest[2] = new StageQuest(StageQuestType.ShotHead, 0.6f);
                        break;
                    case 14:
                        // Stage 14 pairs LimitTime 1.8f with HitRate 0.95f. HitRate 0.95f also
                        // appears at stages 18, 31 and 34 of this episode.
                        retStageQuest[1] = new StageQuest(StageQuestType.LimitTime, 1.8f);
                        retStageQuest[2] = new StageQuest(StageQuestType.HitRate, 0.95f);
                        break;
                    case 15:
                        // Stage 15 sets HitRate and HealthRate both to 0.9f, listing HitRate
                        // first. Stage 42 keeps that order with HealthRate lowered to 0.75f.
                        retStageQuest[1] = new StageQuest(StageQuestType.HitRate, 0.9f);
                        retStageQuest[2] = new StageQuest(StageQuestType.HealthRate, 0.9f);
                        break;
                    case 16:
                        // LimitTime 0.8f at stage 16 is one of three LimitTime values below 1f in
                        // episode 2. The other two are 0.55f at stage 5 and 0.72f at stage 27.
                        retStageQuest[1] = new StageQuest(StageQuestType.LimitTime, 0.8f);
                        retStageQuest[2] = new StageQuest(StageQuestType.ShotHead, 0.6f);
                        break;
                    case 17:
                        // Stage 17 uses UseConsumableItems_Heal in slot 1 with HitRate 0.85f.
                        // Stage 44 repeats the Heal-then-HitRate order with HitRate 1f.
                        retStageQuest[1] = new StageQuest(StageQuestType.UseConsumableItems_Heal, 1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.HitRate, 0.85f);
                        break;
                    case 18:
                        // Stage 18 lists HitRate 0.95f before LimitBullet 1.09f. Stages 12 and 29
                        // have the same order with LimitBullet 1.06f and 1.15f.
                        retStageQuest[1] = new StageQuest(StageQuestType.HitRate, 0.95f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitBullet, 1.09f);
                        break;
                    case 19:
                        // Stage 19 pairs LimitTime 1.5f with ShotHead 0.9f. Stage 38 reuses
                        // LimitTime 1.5f, paired there with LimitBullet 0.8f.
                        retStageQuest[1] = new StageQuest(StageQuestType.LimitTime, 1.5f);
                        retStageQuest[2] = new StageQuest(StageQuestType.ShotHead, 0.9f);
                        break;
                    case 20:
                        // Stage 20 puts ShotHead 0.8f in slot 1 and UseConsumableItems_Slow in
                        // slot 2. Slow takes the same slot at stage 40.
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.8f);
                        retStageQuest[2] = new StageQuest(StageQuestType.UseConsumableItems_Slow, 1f);
                        break;
                    case 21:
                        // Stage 21 pairs HealthRate 0.65f with HitRate 0.85f. 0.65f is used as a
                        // HealthRate value only here and at stage 13.
                        retStageQuest[1] = new StageQuest(StageQuestType.HealthRate, 0.65f);
                        retStageQuest[2] = new StageQuest(StageQuestType.HitRate, 0.85f);
                        break;
                    case 22:
                        // Stage 22 is the same row as stage 10 of episode 1, LimitTime 2f then
                        // ShotHead 0.6f. 2f is the largest LimitTime value in episode 2.
                        retStageQuest[1] = new StageQuest(StageQuestType.LimitTime, 2f);
                        retStageQuest[2] = new StageQuest(StageQuestType.ShotHead, 0.6f);
                        break;
                    case 23:
                        // Stage 23 lists LimitBullet 1.3f before HitRate 0.85f, the order that
                        // stages 8, 14 and 23 of episode 1 also use.
                        retStageQuest[1] = new StageQuest(StageQuestType.LimitBullet, 1.3f);
                        retStageQuest[2] = new StageQuest(StageQuestType.HitRate, 0.85f);
                        break;
                    case 24:
                        retStageQuest[1] = new StageQuest(StageQuestType.HealthRate, 0.8f);
                        retStageQuest[2] = new StageQuest(StageQuestType.ShotHead, 0.9f);
                        break;
                    case 25:
                        // Stage 25 puts HealthRate 1f in slot 2, behind HitRate 0.85f. The same
                        // row, HitRate 0.85f then HealthRate 1f, is stage 7 of episode 1.
                        retStageQuest[1] = new StageQuest(StageQuestType.HitRate, 0.85f);
                        retStageQuest[2] = new StageQuest(StageQuestType.HealthRate, 1f);
                        break;
                    case 26:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.6f);
                        retStageQuest[2] = new StageQuest(StageQuestType.HitRate, 0.85f);
                        break;
                    case 27:
                        // Stage 27 holds LimitTime 0.72f and LimitBullet 0.45f. 0.45f is the
                        // smallest LimitBullet value in the method. Among the rows whose two extra
                        // quests are both limits, this is the only one where both floats are below
                        // 1f.
                        retStageQuest[1] = new StageQuest(StageQuestType.LimitTime, 0.72f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitBullet, 0.45f);
                        break;
                    case 28:
                        // Stage 28 pairs UseConsumableItems_Bazooka 1f with ShotHead 1f, so both
                        // extra floats are 1f. GetQuest(2, 28) returns Clear -1f followed by those
                        // two.
                        retStageQuest[1] = new StageQuest(StageQuestType.UseConsumableItems_Bazooka, 1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.ShotHead, 1f);
                        break;
                    case 29:
                        // Stage 29 lists HitRate 0.85f, then LimitBullet 1.15f; no other row uses
                        // 1.15f.
                        retStageQuest[1] = new StageQuest(StageQuestType.HitRate, 0.85f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitBullet, 1.15f);
                        break;
                    case 30:
                        retStageQuest[1] = new StageQuest(StageQuestType.HealthRate, 0.8f);
                        retStageQuest[2] = new StageQuest(StageQuestType.ShotHead, 0.6f);
                        break;
                    case 31:
                        // Stage 31 and stage 26 share ShotHead 0.6f followed by HitRate, with
                        // 0.95f here and 0.85f at stage 26.
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.6f);
                        retStageQuest[2] = new StageQuest(StageQuestType.HitRate, 0.95f);
                        break;
                    case 32:
                        // ShotHead 0.6f is the most common ShotHead value in episode 2. Stages 13,
                        // 16, 22, 26, 30, 31, 32, 35, 37 and 43 all use it, in slot 1 or slot 2.
                        retStageQuest[1] = new StageQuest(StageQuestType.HealthRate, 0.7f);
                        retStageQuest[2] = new StageQuest(StageQuestType.ShotHead, 0.6f);
                        break;
                    case 33:
                        // Stage 33 pairs HealthRate 0.75f with LimitBullet 1.2f. Stage 9 has the
                        // same type order with 0.6f and 1.1f.
                        retStageQuest[1] = new StageQuest(StageQuestType.HealthRate, 0.75f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitBullet, 1.2f);
                        break;
                    case 34:
                        // Stage 34 sets ShotHead 0.9f and HitRate 0.95f, with ShotHead listed
                        // first, as at stages 26 and 31.
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.9f);
                        retStageQuest[2] = new StageQuest(StageQuestType.HitRate, 0.95f);
                        break;
                    case 35:
                        // Stage 35 lists ShotHead 0.6f, then LimitBullet 1.07f. It is the only row
                        // in episode 2 with ShotHead ahead of LimitBullet.
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.6f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitBullet, 1.07f);
                        break;
                    case 36:
                        retStageQuest[1] = new StageQuest(StageQuestType.HitRate, 0.9f);
                        retStageQuest[2] = new StageQuest(StageQuestType.ShotHead, 1f);
                        break;
                    case 37:
                        retStageQuest[1] = new StageQuest(StageQuestType.HealthRate, 0.9f);
                        retStageQuest[2] = new StageQuest(StageQuestType.ShotHead, 0.6f);
                        break;
                    case 38:
                        // Stage 38 pairs LimitTime 1.5f with LimitBullet 0.8f. Stage 41 keeps the
                        // same order with LimitTime 1.2f and LimitBullet 1f.
                        retStageQuest[1] = new StageQuest(StageQuestType.LimitTime, 1.5f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitBullet, 0.8f);
                        break;
                    case 39:
                        retStageQuest[1] = new StageQuest(StageQuestType.HitRate, 0.9f);
                        retStageQuest[2] = new StageQuest(StageQuestType.ShotHead, 0.9f);
                        break;
                    case 40:
                        // Stage 40 is the last Slow row in source order. Slow sits in slot 2 here,
                        // after HealthRate 0.75f.
                        retStageQuest[1] = new StageQuest(StageQuestType.HealthRate, 0.75f);
                        retStageQuest[2] = new StageQuest(StageQuestType.UseConsumableItems_Slow, 1f);
                        break;
                    case 41:
                        retStageQuest[1] = new StageQuest(StageQuestType.LimitTime, 1.2f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitBullet, 1f);
                        break;
                    case 42:
                        // Stage 42 lists HitRate 0.9f, then HealthRate 0.75f. Stage 15 has the
                        // same types in the same order, with both values at 0.9f.
                        retStageQuest[1] = new StageQuest(StageQuestType.HitRate, 0.9f);
                        retStageQuest[2] = new StageQuest(StageQuestType.HealthRate, 0.75f);
                        break;
                    case 43:
                        // Stage 43 pairs LimitTime 1.6f with ShotHead 0.6f. LimitTime 1.6f is also
                        // used at stage 26 of episode 0.
                        retStageQuest[1] = new StageQuest(StageQuestType.LimitTime, 1.6f);
                        retStageQuest[2] = new StageQuest(StageQuestType.ShotHead, 0.6f);
                        break;
                    case 44:
                        // Stage 44 is the final case of episode 2 and the last row before the
                        // repeating episodes begin. GetQuest(2, 44) returns Clear -1f,
                        // UseConsumableItems_Heal 1f and HitRate 1f.
                        retStageQuest[1] = new StageQuest(StageQuestType.UseConsumableItems_Heal, 1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.HitRate, 1f);
                        break;
                }
                // This break ends the episode 2 section. Every episode below it follows one
                // pattern, so its rows can be checked against that pattern instead of read one by
                // one.
                break;

            // Episodes 3 to 13 each cover stage indices 0 to 49, fifty cases. In each of them,
            // slot 1 is ShotHead 0.1f at every stage. Slot 2 is LimitBullet 10f at stages 1, 11,
            // 21, 31 and 41, where StageIndex % 10 == 1, and LimitTime 0.75f at the other stages.
            // Stage 10 of this episode, with 0.85f, is the single row that departs from this
            // pattern.
            case 3:
                // With StageIndex 50 or above, or below 0, no inner case matches. GetQuest(3, 50)
                // returns Clear in slot 0 and default values in slots 1 and 2.
                switch (StageIndex)
                {
                    case 0:
                        // GetQuest(3, 0) returns Clear -1f, ShotHead 0.1f and LimitTime 0.75f.
                        // Nearly every stage of episodes 3 to 13 returns this same row.
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 1:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        // Stage 1 is the first of the LimitBullet 10f rows, since 1 % 10 == 1. 10f
                        // is larger than any LimitBullet value in episodes 0 to 2, where the
                        // largest is 2.7f.
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitBullet, 10f);
                        break;
                    case 2:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 3:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 4:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 5:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 6:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 7:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 8:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 9:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 10:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        // Stage 10 of episode 3 gives LimitTime 0.85f. Stage 10 uses 0.75f in
                        // episodes 4 to 13, and so does every other LimitTime row of episodes 3 to
                        // 13. Code that rebuilds these episodes from the pattern has to keep this
                        // row apart to return the same values.
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.85f);
                        break;
                    case 11:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        // Stage 11 gives LimitBullet 10f because 11 % 10 == 1. GetQuest(3, 11)
                        // returns Clear -1f, ShotHead 0.1f and LimitBullet 10f.
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitBullet, 10f);
                        break;
                    case 12:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 13:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 14:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 15:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 16:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 17:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 18:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 19:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 20:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 21:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        // Stage 21 matches the LimitBullet rule again, since 21 % 10 == 1. Stage
                        // 20 just above it and stage 22 just below it both return LimitTime 0.75f
                        // in slot 2.
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitBullet, 10f);
                        break;
                    case 22:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 23:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 24:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 25:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 26:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 27:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 28:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 29:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 30:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 31:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        // Stage 31 follows the same rule, since 31 % 10 == 1. Across episodes 3 to
                        // 13 that makes 5 LimitBullet rows per episode, 11 × 5 = 55 in all.
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitBullet, 10f);
                        break;
                    case 32:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 33:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 34:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 35:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 36:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 37:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 38:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 39:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 40:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 41:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        // Stage 41 is the last LimitBullet row of the episode. Stages 42 to 49 all
                        // return LimitTime 0.75f in slot 2, and 51 would fit the modulo rule but
                        // has no case.
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitBullet, 10f);
                        break;
                    case 42:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 43:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 44:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 45:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 46:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 47:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 48:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 49:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        // Stage 49 closes episode 3. GetQuest(3, 49) returns Clear -1f, ShotHead
                        // 0.1f and LimitTime 0.75f, like the other non-LimitBullet rows except
                        // stage 10.
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                }
                // This break ends the episode 3 section. Each of the remaining sections, episodes
                // 4 to 13, has the same fifty-case body, except that stage 10 uses 0.75f.
                break;

            // Episode 4 returns, for every stage from 0 to 49, the same types and values as
            // episode 3, except at stage 10, where slot 2 is LimitTime 0.75f instead of 0.85f.
            case 4:
                switch (StageIndex)
                {
                    case 0:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        // GetQuest(4, 0) and GetQuest(3, 0) produce arrays with equal content. The
                        // objects are distinct, because each call runs its own new expressions.
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 1:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        // Stage 1 here, as in episode 3, gives LimitBullet 10f because 1 % 10 ==
                        // 1. Only the episode case that was taken differs between the two results.
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitBullet, 10f);
                        break;
                    case 2:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 3:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 4:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 5:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 6:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 7:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 8:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 9:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 10:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        // Stage 10 here keeps LimitTime 0.75f, so episodes 3 and 4 differ in slot
                        // 2 only when StageIndex is 10.
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 11:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        // Trace for GetQuest(4, 11): outer case 4, inner case 11, slot 1 ShotHead
                        // 0.1f, slot 2 LimitBullet 10f, then both breaks lead to the return.
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitBullet, 10f);
                        break;
                    case 12:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 13:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 14:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 15:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 16:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 17:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 18:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 19:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 20:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 21:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        // Stage 21 of episode 4 returns the same row as stage 21 of every episode
                        // from 3 to 13: ShotHead 0.1f, then LimitBullet 10f.
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitBullet, 10f);
                        break;
                    case 22:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 23:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 24:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 25:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 26:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 27:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 28:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 29:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 30:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 31:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        // Stage 31 is a LimitBullet row, since 31 % 10 == 1. Stage 30 above it
                        // returns LimitTime 0.75f.
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitBullet, 10f);
                        break;
                    case 32:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 33:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 34:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 35:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 36:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 37:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 38:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 39:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 40:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 41:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        // Stage 41 is the fifth and last LimitBullet row of episode 4. The
                        // forty-five other stages of this episode return LimitTime 0.75f in slot
                        // 2.
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitBullet, 10f);
                        break;
                    case 42:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 43:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 44:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 45:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 46:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 47:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 48:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 49:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        // Stage 49 is the last case. GetQuest(4, 50) matches no inner case and
                        // returns only the Clear entry set before the switch.
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                }
                // This break ends the episode 4 section. Its body holds fifty cases whose rows
                // differ only by stage index modulo 10.
                break;

            // Episode 5 repeats the episode 4 body row for row. It has ShotHead 0.1f in slot 1 at
            // all fifty stages, LimitBullet 10f at stages 1, 11, 21, 31 and 41, and LimitTime
            // 0.75f elsewhere, stage 10 included.
            case 5:
                switch (StageIndex)
                {
                    case 0:
                        // GetQuest(5, 0) returns Clear -1f, ShotHead 0.1f and LimitTime 0.75f, the
                        // same content as GetQuest(4, 0).
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 1:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        // Stage 1 gives LimitBullet 10f. A caller iterating the array finds it at
                        // index 2, after the ShotHead entry, as in every LimitBullet row of
                        // episodes 3 to 13.
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitBullet, 10f);
                        break;
                    case 2:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 3:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 4:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 5:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 6:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 7:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 8:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 9:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 10:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        // Stage 10 of episode 5 uses LimitTime 0.75f, the same as episodes 4 to
                        // 13.
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 11:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        // Stage 11 uses LimitBullet 10f because 11 % 10 == 1. GetQuest(5, 11)
                        // returns Clear -1f, ShotHead 0.1f and LimitBullet 10f.
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitBullet, 10f);
                        break;
                    case 12:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 13:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 14:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 15:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 16:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 17:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 18:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 19:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 20:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 21:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        // Stage 21, where 21 % 10 == 1, returns LimitBullet 10f in slot 2.
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitBullet, 10f);
                        break;
                    case 22:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 23:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 24:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 25:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 26:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 27:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 28:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 29:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 30:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 31:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        // Stage 31 is another LimitBullet row. Slot 1 stays ShotHead 0.1f, as on
                        // every stage of this episode.
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitBullet, 10f);
                        break;
                    case 32:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 33:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 34:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 35:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 36:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 37:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 38:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 39:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 40:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 41:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        // Stage 41 is the last LimitBullet row in episode 5. Every stage after it,
                        // up to 49, returns LimitTime 0.75f.
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitBullet, 10f);
                        break;
                    case 42:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 43:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 44:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 45:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 46:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 47:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 48:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 49:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        // Stage 49 ends episode 5. A StageIndex of 50 or more, or below 0, falls
                        // past every inner case.
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                }
                // This break ends the episode 5 section. Control goes to the return with the array
                // filled by the matching stage case.
                break;

            // Episode 6 has the same fifty-case body as episodes 4 and 5. Any StageIndex from 0 to
            // 49 gives ShotHead 0.1f in slot 1, and a slot 2 that depends only on whether
            // StageIndex % 10 equals 1.
            case 6:
                switch (StageIndex)
                {
                    case 0:
                        // Trace for GetQuest(6, 0): outer case 6, inner case 0. Slot 1 becomes
                        // ShotHead 0.1f and slot 2 becomes LimitTime 0.75f, because 0 % 10 is 0,
                        // not 1.
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 1:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        // Stage 1 gives LimitBullet 10f. Among the LimitBullet values in the
                        // method, only these 10f rows exceed the 2.7f of episode 1, stage 3.
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitBullet, 10f);
                        break;
                    case 2:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 3:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 4:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 5:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 6:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 7:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 8:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 9:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 10:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 11:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        // Stage 11, with 11 % 10 == 1, gives LimitBullet 10f in slot 2.
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitBullet, 10f);
                        break;
                    case 12:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 13:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 14:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 15:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 16:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 17:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 18:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 19:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 20:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 21:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        // Stage 21 repeats the LimitBullet 10f row. Stages 12 to 20 before it all
                        // return LimitTime 0.75f.
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitBullet, 10f);
                        break;
                    case 22:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 23:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 24:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 25:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 26:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 27:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 28:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 29:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 30:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 31:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        // Stage 31 returns ShotHead 0.1f and LimitBullet 10f. Every episode from 3
                        // to 13 returns the same row at stage 31.
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitBullet, 10f);
                        break;
                    case 32:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 33:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 34:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 35:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 36:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 37:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 38:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 39:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 40:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 41:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        // Stage 41 is the last LimitBullet row of episode 6.
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitBullet, 10f);
                        break;
                    case 42:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 43:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 44:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 45:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 46:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 47:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 48:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 49:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        // Stage 49 closes episode 6. GetQuest(6, 49) returns Clear -1f, ShotHead
                        // 0.1f and LimitTime 0.75f.
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                }
                // This break ends the episode 6 section.
                break;

            // Episode 7 has the same fifty stages with the same pattern as episodes 4 to 6. Slot 1
            // is ShotHead 0.1f throughout, slot 2 is LimitBullet 10f at the five stages where
            // StageIndex % 10 == 1, and LimitTime 0.75f at the other forty-five.
            case 7:
                switch (StageIndex)
                {
                    case 0:
                        // GetQuest(7, 0) returns Clear -1f, ShotHead 0.1f and LimitTime 0.75f. The
                        // LimitTime value 0.75f lies below every LimitTime value of episode 0
                        // except the one at stage 0? No: every episode 0 LimitTime value is above
                        // 0.75f.
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 1:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        // Stage 1 of episode 7 returns LimitBullet 10f in slot 2.
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitBullet, 10f);
                        break;
                    case 2:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 3:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 4:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 5:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 6:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 7:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 8:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 9:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 10:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 11:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        // Stage 11 returns LimitBullet 10f, since 11 % 10 == 1.
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitBullet, 10f);
                        break;
                    case 12:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 13:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 14:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 15:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 16:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 17:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 18:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 19:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 20:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 21:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        // Stage 21 follows the same modulo rule and returns LimitBullet 10f.
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitBullet, 10f);
                        break;
                    case 22:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 23:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 24:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 25:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 26:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 27:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 28:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 29:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 30:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 31:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        // Stage 31 returns ShotHead 0.1f and LimitBullet 10f.
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitBullet, 10f);
                        break;
                    case 32:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 33:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 34:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 35:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 36:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 37:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 38:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 39:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 40:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 41:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        // Stage 41 is the last of the five LimitBullet rows in episode 7.
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitBullet, 10f);
                        break;
                    case 42:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 43:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 44:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 45:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 46:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 47:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 48:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 49:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        // Stage 49 is the last case. Negative stage indices also fall past every
                        // case and leave slots 1 and 2 at their default values.
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                }
                // This break ends the episode 7 section.
                break;

            // Episode 8 repeats the pattern of episodes 4 to 7 over stages 0 to 49. Its rows carry
            // no consumable quests, no HealthRate and no HitRate, only ShotHead together with
            // LimitTime or LimitBullet.
            case 8:
                switch (StageIndex)
                {
                    case 0:
                        // GetQuest(8, 0) returns Clear -1f, ShotHead 0.1f and LimitTime 0.75f.
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 1:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        // Stage 1 gives LimitBullet 10f, because 1 % 10 == 1.
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitBullet, 10f);
                        break;
                    case 2:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 3:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 4:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 5:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 6:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 7:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 8:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 9:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 10:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 11:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        // Stage 11 gives LimitBullet 10f. Stage 10 just above it returns LimitTime
                        // 0.75f in this episode.
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitBullet, 10f);
                        break;
                    case 12:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 13:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 14:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 15:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 16:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 17:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 18:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 19:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 20:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 21:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        // Stage 21 follows the modulo rule and returns LimitBullet 10f.
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitBullet, 10f);
                        break;
                    case 22:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 23:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 24:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 25:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 26:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 27:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 28:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 29:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 30:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 31:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        // Stage 31 returns LimitBullet 10f in slot 2.
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitBullet, 10f);
                        break;
                    case 32:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 33:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 34:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 35:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 36:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 37:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 38:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 39:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 40:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 41:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        // Stage 41 is the last LimitBullet row of episode 8.
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitBullet, 10f);
                        break;
                    case 42:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 43:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 44:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 45:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 46:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 47:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 48:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 49:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        // Stage 49 ends episode 8. GetQuest(8, 49) returns Clear -1f, ShotHead
                        // 0.1f and LimitTime 0.75f.
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                }
                // This break ends the episode 8 section.
                break;

            // Episode 9 has the same body as episodes 4 to 8: fifty stages with ShotHead 0.1f in
            // slot 1, and a slot 2 chosen by whether StageIndex % 10 equals 1.
            case 9:
                switch (StageIndex)
                {
                    case 0:
                        // GetQuest(9, 0) returns Clear -1f, ShotHead 0.1f and LimitTime 0.75f.
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 1:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        // Stage 1 gives LimitBullet 10f.
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitBullet, 10f);
                        break;
                    case 2:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 3:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 4:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 5:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 6:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 7:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 8:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 9:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 10:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 11:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        // Stage 11 gives LimitBullet 10f. GetQuest(9, 11) returns the same content
                        // as GetQuest(3, 11).
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitBullet, 10f);
                        break;
                    case 12:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 13:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 14:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 15:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 16:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 17:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 18:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 19:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 20:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 21:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        // Stage 21, where 21 % 10 == 1, gives LimitBullet 10f.
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitBullet, 10f);
                        break;
                    case 22:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 23:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 24:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 25:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 26:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 27:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 28:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 29:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 30:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 31:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        // Stage 31 returns LimitBullet 10f in slot 2.
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitBullet, 10f);
                        break;
                    case 32:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 33:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 34:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 35:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 36:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 37:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 38:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 39:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 40:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 41:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        // Stage 41 is the last LimitBullet row of episode 9.
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitBullet, 10f);
                        break;
                    case 42:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 43:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 44:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 45:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 46:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 47:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 48:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 49:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        // Stage 49 closes episode 9. StageIndex 50 has no case here either.
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                }
                // This break ends the episode 9 section.
                break;

            // Episode 10 repeats the fifty-case pattern of episodes 4 to 9. With stage 10
            // included, it returns LimitTime 0.75f at forty-five stages and LimitBullet 10f at
            // five.
            case 10:
                switch (StageIndex)
                {
                    case 0:
                        // GetQuest(10, 0) returns Clear -1f, ShotHead 0.1f and LimitTime 0.75f.
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 1:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        // Stage 1 gives LimitBullet 10f, because 1 % 10 == 1.
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitBullet, 10f);
                        break;
                    case 2:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 3:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 4:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 5:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 6:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 7:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 8:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 9:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 10:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 11:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        // Stage 11 gives LimitBullet 10f in slot 2.
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitBullet, 10f);
                        break;
                    case 12:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 13:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 14:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 15:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 16:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 17:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 18:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 19:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 20:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 21:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        // Stage 21 returns LimitBullet 10f, following the same modulo rule.
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitBullet, 10f);
                        break;
                    case 22:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 23:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 24:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 25:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 26:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 27:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 28:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 29:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 30:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 31:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        // Stage 31 returns LimitBullet 10f.
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitBullet, 10f);
                        break;
                    case 32:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 33:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 34:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 35:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 36:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 37:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 38:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 39:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 40:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 41:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        // Stage 41 is the last LimitBullet row of episode 10.
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitBullet, 10f);
                        break;
                    case 42:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 43:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 44:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 45:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 46:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 47:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 48:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 49:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        // Stage 49 ends episode 10. GetQuest(10, 49) returns Clear -1f, ShotHead
                        // 0.1f and LimitTime 0.75f.
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                }
                // This break ends the episode 10 section.
                break;

            // Episode 11 has the same fifty-case body as episodes 4 to 10. Across episodes 3 to 13
            // that makes 11 × 50 = 550 rows, of which 495 return LimitTime in slot 2 and 55 return
            // LimitBullet.
            case 11:
                switch (StageIndex)
                {
                    case 0:
                        // GetQuest(11, 0) returns Clear -1f, ShotHead 0.1f and LimitTime 0.75f.
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 1:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        // Stage 1 gives LimitBullet 10f.
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitBullet, 10f);
                        break;
                    case 2:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 3:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 4:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 5:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 6:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 7:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 8:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 9:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 10:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 11:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        // Stage 11 gives LimitBullet 10f, since 11 % 10 == 1.
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitBullet, 10f);
                        break;
                    case 12:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 13:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 14:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 15:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 16:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 17:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 18:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 19:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 20:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 21:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        // Stage 21 returns LimitBullet 10f in slot 2.
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitBullet, 10f);
                        break;
                    case 22:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 23:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 24:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 25:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 26:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 27:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 28:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 29:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 30:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 31:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        // Stage 31 returns LimitBullet 10f.
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitBullet, 10f);
                        break;
                    case 32:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 33:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 34:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 35:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 36:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 37:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 38:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 39:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 40:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 41:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        // Stage 41 is the last LimitBullet row of episode 11.
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitBullet, 10f);
                        break;
                    case 42:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 43:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 44:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 45:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 46:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 47:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 48:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 49:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        // Stage 49 ends episode 11. GetQuest(11, 49) returns Clear -1f, ShotHead
                        // 0.1f and LimitTime 0.75f.
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                }
                // This break ends the episode 11 section.
                break;

            // Episode 12 repeats the pattern of episodes 4 to 11 over stages 0 to 49.
            case 12:
                switch (StageIndex)
                {
                    case 0:
                        // GetQuest(12, 0) returns Clear -1f, ShotHead 0.1f and LimitTime 0.75f.
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 1:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        // Stage 1 gives LimitBullet 10f.
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitBullet, 10f);
                        break;
                    case 2:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 3:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 4:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 5:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 6:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 7:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 8:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 9:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 10:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 11:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        // Stage 11 gives LimitBullet 10f, since 11 % 10 == 1.
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitBullet, 10f);
                        break;
                    case 12:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 13:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 14:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 15:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 16:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 17:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 18:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 19:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 20:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 21:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        // Stage 21 returns LimitBullet 10f in slot 2.
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitBullet, 10f);
                        break;
                    case 22:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 23:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 24:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 25:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 26:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 27:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 28:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 29:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 30:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 31:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        // Stage 31 returns LimitBullet 10f.
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitBullet, 10f);
                        break;
                    case 32:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 33:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 34:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 35:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 36:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 37:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 38:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 39:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 40:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 41:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        // Stage 41 is the last LimitBullet row of episode 12.
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitBullet, 10f);
                        break;
                    case 42:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 43:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 44:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 45:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 46:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 47:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 48:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 49:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        // Stage 49 ends episode 12. GetQuest(12, 49) returns Clear -1f, ShotHead
                        // 0.1f and LimitTime 0.75f.
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                }
                // This break ends the episode 12 section.
                break;

            // Episode 13 is the last case of the outer switch and repeats the pattern of episodes
            // 4 to 12 over stages 0 to 49. Any EpisodeIndex above 13 matches no case.
            case 13:
                switch (StageIndex)
                {
                    case 0:
                        // GetQuest(13, 0) returns Clear -1f, ShotHead 0.1f and LimitTime 0.75f.
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 1:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        // Stage 1 gives LimitBullet 10f.
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitBullet, 10f);
                        break;
                    case 2:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 3:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 4:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 5:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 6:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 7:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 8:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 9:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 10:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 11:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        // Stage 11 gives LimitBullet 10f, since 11 % 10 == 1.
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitBullet, 10f);
                        break;
                    case 12:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 13:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 14:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 15:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 16:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 17:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 18:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 19:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 20:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 21:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        // Stage 21 returns LimitBullet 10f in slot 2.
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitBullet, 10f);
                        break;
                    case 22:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 23:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 24:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 25:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 26:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 27:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 28:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 29:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 30:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 31:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        // Stage 31 returns LimitBullet 10f.
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitBullet, 10f);
                        break;
                    case 32:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 33:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 34:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 35:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 36:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 37:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 38:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 39:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 40:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 41:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        // Stage 41 is the last LimitBullet row of episode 13 and of the method.
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitBullet, 10f);
                        break;
                    case 42:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 43:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 44:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 45:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 46:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 47:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 48:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                    case 49:
                        retStageQuest[1] = new StageQuest(StageQuestType.ShotHead, 0.1f);
                        // Stage 49 of episode 13 is the last stage case in the method.
                        // GetQuest(13, 49) returns Clear -1f, ShotHead 0.1f and LimitTime 0.75f.
                        retStageQuest[2] = new StageQuest(StageQuestType.LimitTime, 0.75f);
                        break;
                }
                // This break ends the last episode section. EpisodeIndex 14 and above has no case,
                // so such calls return only the Clear entry.
                break;


        }
        // Returns the array that was filled above. Slots that no case reached keep the default
        // value of StageQuest, so callers should check slots 1 and 2 before using them when the
        // indices might be out of range.
        return retStageQuest;
    }
}
