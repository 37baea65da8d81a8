/*
 * Holds timing records in First/Second pairs, where a negative value means nothing is recorded
 * yet, and turns them into random delays. SetTargetingTime, SetFireFirstTime and SetFireRetryTime
 * take one observed time at a time and keep the two lowest per slot. GetTargetingTime,
 * GetFireFirstTime and GetFireRetryTime draw a value between the pair, with fixed defaults for
 * empty slots. Copy, FillEmptyValue, CopyBest, SetRandomValue and BeEasy rewrite whole records
 * from another record, from fixed values or by an offset. GetHashtable and the Hashtable
 * constructor use the same short keys, so a record can be written out and rebuilt. Both
 * constructors call Reset first, so a record built from a null table starts with every time at -1.
 */
using UnityEngine;
using System.Collections;
using System;

/// <summary>
/// One record: a map index, twenty times grouped in First/Second pairs, and the counters reached
/// through RF. The Set, Get, FillEmptyValue and CopyBest paths treat any negative time as empty,
/// while SetRandomValue also treats 0 as empty.
/// </summary>
[Serializable]
public class AIRecordInLeague
{
	/// <summary>
	/// Written under key LI as text. Reset never touches it, so only the Hashtable constructor and
	/// Copy assign it; FillEmptyValue and CopyBest leave it as it is.
	/// </summary>
	public SInt LeagueMapIndex;
    /// <summary>
    /// Targeting pairs exist for indices 1 to 4 only and are read and written under keys TF1 to TF4
    /// and TS1 to TS4. SetTargetingTime keeps First at the lowest time it has been given for that
    /// index and Second at the next lowest; both hold -1 until filled.
    /// </summary>
    public SFloat TargetingTime_LineIntervalCount_Min_First_1; // 비교할 값 (최대 속도 2.5) // 히트박스 라인 간격 1
    public SFloat TargetingTime_LineIntervalCount_Min_First_2; // 비교할 값 (최대 속도 2.5) // 히트박스 라인 간격 2
    public SFloat TargetingTime_LineIntervalCount_Min_First_3; // 비교할 값 (최대 속도 2.5) // 히트박스 라인 간격 3
    public SFloat TargetingTime_LineIntervalCount_Min_First_4; // 비교할 값 (최대 속도 2.5) // 히트박스 라인 간격 4
    public SFloat TargetingTime_LineIntervalCount_Min_Second_1; // 비교할 값 (최대 속도 2.5) // 히트박스 라인 간격 1  // 최소값을 갱신하지 못하여 새로운 최소값을 선택할때 참조
    public SFloat TargetingTime_LineIntervalCount_Min_Second_2; // 비교할 값 (최대 속도 2.5) // 히트박스 라인 간격 2  // 최소값을 갱신하지 못하여 새로운 최소값을 선택할때 참조
    public SFloat TargetingTime_LineIntervalCount_Min_Second_3; // 비교할 값 (최대 속도 2.5) // 히트박스 라인 간격 3  // 최소값을 갱신하지 못하여 새로운 최소값을 선택할때 참조
    public SFloat TargetingTime_LineIntervalCount_Min_Second_4; // 비교할 값 (최대 속도 2.5) // 히트박스 라인 간격 4  // 최소값을 갱신하지 못하여 새로운 최소값을 선택할때 참조
    /// <summary>
    /// First-fire pairs cover indices 0 to 4, one slot more than the targeting pairs, under keys
    /// FF0 to FF4 and FS0 to FS4, and SetFireFirstTime keeps them the same way.
    /// </summary>
    public SFloat FireFirstTime_LineIntervalCount_Min_First_0; // 비교할 값 (최대 속도 1.0) // 히트박스 라인 간격 0
    public SFloat FireFirstTime_LineIntervalCount_Min_First_1; // 비교할 값 (최대 속도 1.0) // 히트박스 라인 간격 1
    public SFloat FireFirstTime_LineIntervalCount_Min_First_2; // 비교할 값 (최대 속도 1.0) // 히트박스 라인 간격 2
    public SFloat FireFirstTime_LineIntervalCount_Min_First_3; // 비교할 값 (최대 속도 1.0) // 히트박스 라인 간격 3
    public SFloat FireFirstTime_LineIntervalCount_Min_First_4; // 비교할 값 (최대 속도 1.0) // 히트박스 라인 간격 4
    public SFloat FireFirstTime_LineIntervalCount_Min_Second_0; // 비교할 값 (최대 속도 1.0) // 히트박스 라인 간격 0  // 최소값을 갱신하지 못하여 새로운 최소값을 선택할때 참조
    public SFloat FireFirstTime_LineIntervalCount_Min_Second_1; // 비교할 값 (최대 속도 1.0) // 히트박스 라인 간격 1  // 최소값을 갱신하지 못하여 새로운 최소값을 선택할때 참조
    public SFloat FireFirstTime_LineIntervalCount_Min_Second_2; // 비교할 값 (최대 속도 1.0) // 히트박스 라인 간격 2  // 최소값을 갱신하지 못하여 새로운 최소값을 선택할때 참조
    public SFloat FireFirstTime_LineIntervalCount_Min_Second_3; // 비교할 값 (최대 속도 1.0) // 히트박스 라인 간격 3  // 최소값을 갱신하지 못하여 새로운 최소값을 선택할때 참조
    public SFloat FireFirstTime_LineIntervalCount_Min_Second_4; // 비교할 값 (최대 속도 1.0) // 히트박스 라인 간격 4  // 최소값을 갱신하지 못하여 새로운 최소값을 선택할때 참조
    /// <summary>
    /// A single retry pair with no index, saved under keys RF and RS; the key RF holds this time
    /// and has nothing to do with the RF field below.
    /// </summary>
    public SFloat FireRetryTime_First; // 비교할 값 (최대 속도 0.2)
    public SFloat FireRetryTime_Second; // 비교할 값 (최대 속도 0.2) // 최소값을 갱신하지 못하여 새로운 최소값을 선택할때 참조

    /// <summary>
    /// Created once with the record and never reassigned here: the constructor, GetHashtable and
    /// Copy move its seven counters value by value under keys C, V, H, A, D, T and L, and Reset
    /// passes on to its own Reset.
    /// </summary>
    public RecordFire RF = new RecordFire();

    public AIRecordInLeague(Hashtable Ht_AIRecordInLeague)
    {
        // Reset runs before any key is read, so with a null table every time field ends at -1, the
        // empty marker the Set and Get methods look for.
        Reset();

        // A null table leaves the record as Reset made it, and LeagueMapIndex is then not assigned
        // here.
        if (Ht_AIRecordInLeague != null)
        {
            // Keys are read with Convert, so each value may be text, as GetHashtable writes it, or
            // a number. A key absent from the table gives null from the indexer, which Convert
            // turns into 0 rather than -1, so that slot then counts as a recorded zero; text that
            // is not a number throws FormatException.
            LeagueMapIndex.set(Convert.ToInt32(Ht_AIRecordInLeague["LI"]));
            TargetingTime_LineIntervalCount_Min_First_1.set((float)Convert.ToDouble(Ht_AIRecordInLeague["TF1"]));
            TargetingTime_LineIntervalCount_Min_First_2.set((float)Convert.ToDouble(Ht_AIRecordInLeague["TF2"]));
            TargetingTime_LineIntervalCount_Min_First_3.set((float)Convert.ToDouble(Ht_AIRecordInLeague["TF3"]));
            TargetingTime_LineIntervalCount_Min_First_4.set((float)Convert.ToDouble(Ht_AIRecordInLeague["TF4"]));
            TargetingTime_LineIntervalCount_Min_Second_1.set((float)Convert.ToDouble(Ht_AIRecordInLeague["TS1"]));
            TargetingTime_LineIntervalCount_Min_Second_2.set((float)Convert.ToDouble(Ht_AIRecordInLeague["TS2"]));
            TargetingTime_LineIntervalCount_Min_Second_3.set((float)Convert.ToDouble(Ht_AIRecordInLeague["TS3"]));
            TargetingTime_LineIntervalCount_Min_Second_4.set((float)Convert.ToDouble(Ht_AIRecordInLeague["TS4"]));
            FireFirstTime_LineIntervalCount_Min_First_0.set((float)Convert.ToDouble(Ht_AIRecordInLeague["FF0"]));
            FireFirstTime_LineIntervalCount_Min_First_1.set((float)Convert.ToDouble(Ht_AIRecordInLeague["FF1"]));
            FireFirstTime_LineIntervalCount_Min_First_2.set((float)Convert.ToDouble(Ht_AIRecordInLeague["FF2"]));
            FireFirstTime_LineIntervalCount_Min_First_3.set((float)Convert.ToDouble(Ht_AIRecordInLeague["FF3"]));
            FireFirstTime_LineIntervalCount_Min_First_4.set((float)Convert.ToDouble(Ht_AIRecordInLeague["FF4"]));
            FireFirstTime_LineIntervalCount_Min_Second_0.set((float)Convert.ToDouble(Ht_AIRecordInLeague["FS0"]));
            FireFirstTime_LineIntervalCount_Min_Second_1.set((float)Convert.ToDouble(Ht_AIRecordInLeague["FS1"]));
            FireFirstTime_LineIntervalCount_Min_Second_2.set((float)Convert.ToDouble(Ht_AIRecordInLeague["FS2"]));
            FireFirstTime_LineIntervalCount_Min_Second_3.set((float)Convert.ToDouble(Ht_AIRecordInLeague["FS3"]));
            FireFirstTime_LineIntervalCount_Min_Second_4.set((float)Convert.ToDouble(Ht_AIRecordInLeague["FS4"]));
            // The key RF here is FireRetryTime_First and RS is its Second.
            FireRetryTime_First.set((float)Convert.ToDouble(Ht_AIRecordInLeague["RF"]));
            FireRetryTime_Second.set((float)Convert.ToDouble(Ht_AIRecordInLeague["RS"]));
            // Counters are read as unsigned, so a negative number, or one above uint.MaxValue,
            // throws OverflowException.
            RF.FireCount.set((uint)Convert.ToUInt32(Ht_AIRecordInLeague["C"]));
            RF.FireCountValid.set((uint)Convert.ToUInt32(Ht_AIRecordInLeague["V"]));
            RF.FireCount_Head.set((uint)Convert.ToUInt32(Ht_AIRecordInLeague["H"]));
            RF.FireCount_Arm.set((uint)Convert.ToUInt32(Ht_AIRecordInLeague["A"]));
            RF.FireCount_Hand.set((uint)Convert.ToUInt32(Ht_AIRecordInLeague["D"]));
            RF.FireCount_Thigh.set((uint)Convert.ToUInt32(Ht_AIRecordInLeague["T"]));
            RF.FireCount_Leg.set((uint)Convert.ToUInt32(Ht_AIRecordInLeague["L"]));
        }
    }

    /// <summary>
    /// Leaves every time field at -1 and resets the counters; LeagueMapIndex is not assigned.
    /// </summary>
    public AIRecordInLeague()
    {
        Reset();
    }

    /// <summary>
    /// Builds a fresh table on each call with exactly the keys the Hashtable constructor reads, so
    /// feeding the result back in rebuilds the record, up to the rounding below.
    /// </summary>
    public Hashtable GetHashtable()
    {
        Hashtable ReturnValue = new Hashtable();

        // The map index goes in as decimal text.
        ReturnValue["LI"] = LeagueMapIndex.get().ToString();
        // Format 0.## keeps at most two decimals, rounded, and drops trailing zeros: 1.456 is
        // written 1.46, 1.5 as 1.5 and the empty marker -1 as -1. A time read back can differ by
        // about 0.005, but an empty slot stays empty.
        ReturnValue["TF1"] = TargetingTime_LineIntervalCount_Min_First_1.get().ToString("0.##");
        ReturnValue["TF2"] = TargetingTime_LineIntervalCount_Min_First_2.get().ToString("0.##");
        ReturnValue["TF3"] = TargetingTime_LineIntervalCount_Min_First_3.get().ToString("0.##");
        ReturnValue["TF4"] = TargetingTime_LineIntervalCount_Min_First_4.get().ToString("0.##");
        ReturnValue["TS1"] = TargetingTime_LineIntervalCount_Min_Second_1.get().ToString("0.##");
        ReturnValue["TS2"] = TargetingTime_LineIntervalCount_Min_Second_2.get().ToString("0.##");
        ReturnValue["TS3"] = TargetingTime_LineIntervalCount_Min_Second_3.get().ToString("0.##");
        ReturnValue["TS4"] = TargetingTime_LineIntervalCount_Min_Second_4.get().ToString("0.##");
        ReturnValue["FF0"] = FireFirstTime_LineIntervalCount_Min_First_0.get().ToString("0.##");
        ReturnValue["FF1"] = FireFirstTime_LineIntervalCount_Min_First_1.get().ToString("0.##");
        ReturnValue["FF2"] = FireFirstTime_LineIntervalCount_Min_First_2.get().ToString("0.##");
        ReturnValue["FF3"] = FireFirstTime_LineIntervalCount_Min_First_3.get().ToString("0.##");
        ReturnValue["FF4"] = FireFirstTime_LineIntervalCount_Min_First_4.get().ToString("0.##");
        ReturnValue["FS0"] = FireFirstTime_LineIntervalCount_Min_Second_0.get().ToString("0.##");
        ReturnValue["FS1"] = FireFirstTime_LineIntervalCount_Min_Second_1.get().ToString("0.##");
        ReturnValue["FS2"] = FireFirstTime_LineIntervalCount_Min_Second_2.get().ToString("0.##");
        ReturnValue["FS3"] = FireFirstTime_LineIntervalCount_Min_Second_3.get().ToString("0.##");
        ReturnValue["FS4"] = FireFirstTime_LineIntervalCount_Min_Second_4.get().ToString("0.##");
        ReturnValue["RF"] = FireRetryTime_First.get().ToString("0.##");
        ReturnValue["RS"] = FireRetryTime_Second.get().ToString("0.##");
        // The counters go in as whatever get returns, not as text; the constructor's
        // Convert.ToUInt32 accepts either form.
        ReturnValue["C"] = RF.FireCount.get();
        ReturnValue["V"] = RF.FireCountValid.get();
        ReturnValue["H"] = RF.FireCount_Head.get();
        ReturnValue["A"] = RF.FireCount_Arm.get();
        ReturnValue["D"] = RF.FireCount_Hand.get();
        ReturnValue["T"] = RF.FireCount_Thigh.get();
        ReturnValue["L"] = RF.FireCount_Leg.get();

        return ReturnValue;
    }

    /// <summary>
    /// Marks the time fields empty with -1 and resets the counters; LeagueMapIndex keeps its value,
    /// so a reset record still carries its map index.
    /// </summary>
    public void Reset()
    {
        // Twenty fields in all: eight targeting, ten first-fire and two retry.
        TargetingTime_LineIntervalCount_Min_First_1.set(-1.0f);
        TargetingTime_LineIntervalCount_Min_First_2.set(-1.0f);
        TargetingTime_LineIntervalCount_Min_First_3.set(-1.0f);
        TargetingTime_LineIntervalCount_Min_First_4.set(-1.0f);
        TargetingTime_LineIntervalCount_Min_Second_1.set(-1.0f);
        TargetingTime_LineIntervalCount_Min_Second_2.set(-1.0f);
        TargetingTime_LineIntervalCount_Min_Second_3.set(-1.0f);
        TargetingTime_LineIntervalCount_Min_Second_4.set(-1.0f);
        FireFirstTime_LineIntervalCount_Min_First_0.set(-1.0f);
        FireFirstTime_LineIntervalCount_Min_First_1.set(-1.0f);
        FireFirstTime_LineIntervalCount_Min_First_2.set(-1.0f);
        FireFirstTime_LineIntervalCount_Min_First_3.set(-1.0f);
        FireFirstTime_LineIntervalCount_Min_First_4.set(-1.0f);
        FireFirstTime_LineIntervalCount_Min_Second_0.set(-1.0f);
        FireFirstTime_LineIntervalCount_Min_Second_1.set(-1.0f);
        FireFirstTime_LineIntervalCount_Min_Second_2.set(-1.0f);
        FireFirstTime_LineIntervalCount_Min_Second_3.set(-1.0f);
        FireFirstTime_LineIntervalCount_Min_Second_4.set(-1.0f);
        FireRetryTime_First.set(-1.0f);
        FireRetryTime_Second.set(-1.0f);

        RF.Reset();
    }

    /// <summary>
    /// Overwrites every field with the other record's value, map index and counters included, with
    /// no test: a -1 in the source empties the slot here, unlike FillEmptyValue and CopyBest.
    /// Values pass through set and get, so this record keeps its own RF object rather than taking
    /// the other's.
    /// </summary>
    public void Copy(AIRecordInLeague airecordInLeague)
    {
        LeagueMapIndex.set(airecordInLeague.LeagueMapIndex.get());
        TargetingTime_LineIntervalCount_Min_First_1.set(airecordInLeague.TargetingTime_LineIntervalCount_Min_First_1.get());
        TargetingTime_LineIntervalCount_Min_First_2.set(airecordInLeague.TargetingTime_LineIntervalCount_Min_First_2.get());
        TargetingTime_LineIntervalCount_Min_First_3.set(airecordInLeague.TargetingTime_LineIntervalCount_Min_First_3.get());
        TargetingTime_LineIntervalCount_Min_First_4.set(airecordInLeague.TargetingTime_LineIntervalCount_Min_First_4.get());
        TargetingTime_LineIntervalCount_Min_Second_1.set(airecordInLeague.TargetingTime_LineIntervalCount_Min_Second_1.get());
        TargetingTime_LineIntervalCount_Min_Second_2.set(airecordInLeague.TargetingTime_LineIntervalCount_Min_Second_2.get());
        TargetingTime_LineIntervalCount_Min_Second_3.set(airecordInLeague.TargetingTime_LineIntervalCount_Min_Second_3.get());
        TargetingTime_LineIntervalCount_Min_Second_4.set(airecordInLeague.TargetingTime_LineIntervalCount_Min_Second_4.get());
        FireFirstTime_LineIntervalCount_Min_First_0.set(airecordInLeague.FireFirstTime_LineIntervalCount_Min_First_0.get());
        FireFirstTime_LineIntervalCount_Min_First_1.set(airecordInLeague.FireFirstTime_LineIntervalCount_Min_First_1.get());
        FireFirstTime_LineIntervalCount_Min_First_2.set(airecordInLeague.FireFirstTime_LineIntervalCount_Min_First_2.get());
        FireFirstTime_LineIntervalCount_Min_First_3.set(airecordInLeague.FireFirstTime_LineIntervalCount_Min_First_3.get());
        FireFirstTime_LineIntervalCount_Min_First_4.set(airecordInLeague.FireFirstTime_LineIntervalCount_Min_First_4.get());
        FireFirstTime_LineIntervalCount_Min_Second_0.set(airecordInLeague.FireFirstTime_LineIntervalCount_Min_Second_0.get());
        FireFirstTime_LineIntervalCount_Min_Second_1.set(airecordInLeague.FireFirstTime_LineIntervalCount_Min_Second_1.get());
        FireFirstTime_LineIntervalCount_Min_Second_2.set(airecordInLeague.FireFirstTime_LineIntervalCount_Min_Second_2.get());
        FireFirstTime_LineIntervalCount_Min_Second_3.set(airecordInLeague.FireFirstTime_LineIntervalCount_Min_Second_3.get());
        FireFirstTime_LineIntervalCount_Min_Second_4.set(airecordInLeague.FireFirstTime_LineIntervalCount_Min_Second_4.get());
        FireRetryTime_First.set(airecordInLeague.FireRetryTime_First.get());
        FireRetryTime_Second.set(airecordInLeague.FireRetryTime_Second.get());

        // Counter values are cast to uint before being stored, the same type the Hashtable
        // constructor reads them as.
        RF.FireCount.set((uint)airecordInLeague.RF.FireCount.get());
        RF.FireCountValid.set((uint)airecordInLeague.RF.FireCountValid.get());
        RF.FireCount_Head.set((uint)airecordInLeague.RF.FireCount_Head.get());
        RF.FireCount_Arm.set((uint)airecordInLeague.RF.FireCount_Arm.get());
        RF.FireCount_Hand.set((uint)airecordInLeague.RF.FireCount_Hand.get());
        RF.FireCount_Thigh.set((uint)airecordInLeague.RF.FireCount_Thigh.get());
        RF.FireCount_Leg.set((uint)airecordInLeague.RF.FireCount_Leg.get());
    }

    /// <summary>
    /// Fills only the holes: a time field takes the other record's value when its own is negative
    /// and is kept otherwise, even if the other's is lower. A hole stays -1 when the other record
    /// is empty there too, and a stored 0 counts as filled. Map index and counters are not touched.
    /// Example: ours -1 and theirs 1.3 gives 1.3; ours 1.6 and theirs 1.3 keeps 1.6.
    /// </summary>
    public void FillEmptyValue(AIRecordInLeague airecordInLeague)
    {
        if (TargetingTime_LineIntervalCount_Min_First_1.get() < 0)
        {
            TargetingTime_LineIntervalCount_Min_First_1.set(airecordInLeague.TargetingTime_LineIntervalCount_Min_First_1.get());
        }
        if (TargetingTime_LineIntervalCount_Min_First_2.get() < 0)
        {
            TargetingTime_LineIntervalCount_Min_First_2.set(airecordInLeague.TargetingTime_LineIntervalCount_Min_First_2.get());
        }
        if (TargetingTime_LineIntervalCount_Min_First_3.get() < 0)
        {
            TargetingTime_LineIntervalCount_Min_First_3.set(airecordInLeague.TargetingTime_LineIntervalCount_Min_First_3.get());
        }
        if (TargetingTime_LineIntervalCount_Min_First_4.get() < 0)
        {
            TargetingTime_LineIntervalCount_Min_First_4.set(airecordInLeague.TargetingTime_LineIntervalCount_Min_First_4.get());
        }
        if (TargetingTime_LineIntervalCount_Min_Second_1.get() < 0)
        {
            TargetingTime_LineIntervalCount_Min_Second_1.set(airecordInLeague.TargetingTime_LineIntervalCount_Min_Second_1.get());
        }
        if (TargetingTime_LineIntervalCount_Min_Second_2.get() < 0)
        {
            TargetingTime_LineIntervalCount_Min_Second_2.set(airecordInLeague.TargetingTime_LineIntervalCount_Min_Second_2.get());
        }
        if (TargetingTime_LineIntervalCount_Min_Second_3.get() < 0)
        {
            TargetingTime_LineIntervalCount_Min_Second_3.set(airecordInLeague.TargetingTime_LineIntervalCount_Min_Second_3.get());
        }
        if (TargetingTime_LineIntervalCount_Min_Second_4.get() < 0)
        {
            TargetingTime_LineIntervalCount_Min_Second_4.set(airecordInLeague.TargetingTime_LineIntervalCount_Min_Second_4.get());
        }
        // First-fire fields, index 0 included, follow the same rule.
        if (FireFirstTime_LineIntervalCount_Min_First_0.get() < 0)
        {
            FireFirstTime_LineIntervalCount_Min_First_0.set(airecordInLeague.FireFirstTime_LineIntervalCount_Min_First_0.get());
        }
        if (FireFirstTime_LineIntervalCount_Min_First_1.get() < 0)
        {
            FireFirstTime_LineIntervalCount_Min_First_1.set(airecordInLeague.FireFirstTime_LineIntervalCount_Min_First_1.get());
        }
        if (FireFirstTime_LineIntervalCount_Min_First_2.get() < 0)
        {
            FireFirstTime_LineIntervalCount_Min_First_2.set(airecordInLeague.FireFirstTime_LineIntervalCount_Min_First_2.get());
        }
        if (FireFirstTime_LineIntervalCount_Min_First_3.get() < 0)
        {
            FireFirstTime_LineIntervalCount_Min_First_3.set(airecordInLeague.FireFirstTime_LineIntervalCount_Min_First_3.get());
        }
        if (FireFirstTime_LineIntervalCount_Min_First_4.get() < 0)
        {
            FireFirstTime_LineIntervalCount_Min_First_4.set(airecordInLeague.FireFirstTime_LineIntervalCount_Min_First_4.get());
        }
        if (FireFirstTime_LineIntervalCount_Min_Second_0.get() < 0)
        {
            FireFirstTime_LineIntervalCount_Min_Second_0.set(airecordInLeague.FireFirstTime_LineIntervalCount_Min_Second_0.get());
        }
        if (FireFirstTime_LineIntervalCount_Min_Second_1.get() < 0)
        {
            FireFirstTime_LineIntervalCount_Min_Second_1.set(airecordInLeague.FireFirstTime_LineIntervalCount_Min_Second_1.get());
        }
        if (FireFirstTime_LineIntervalCount_Min_Second_2.get() < 0)
        {
            FireFirstTime_LineIntervalCount_Min_Second_2.set(airecordInLeague.FireFirstTime_LineIntervalCount_Min_Second_2.get());
        }
        if (FireFirstTime_LineIntervalCount_Min_Second_3.get() < 0)
        {
            FireFirstTime_LineIntervalCount_Min_Second_3.set(airecordInLeague.FireFirstTime_LineIntervalCount_Min_Second_3.get());
        }
        if (FireFirstTime_LineIntervalCount_Min_Second_4.get() < 0)
        {
            FireFirstTime_LineIntervalCount_Min_Second_4.set(airecordInLeague.FireFirstTime_LineIntervalCount_Min_Second_4.get());
        }
        // The retry pair is filled the same way; each field is tested on its own, so a First can
        // be filled while its Second stays as it was.
        if (FireRetryTime_First.get() < 0)
        {
            FireRetryTime_First.set(airecordInLeague.FireRetryTime_First.get());
        }
        if (FireRetryTime_Second.get() < 0)
        {
            FireRetryTime_Second.set(airecordInLeague.FireRetryTime_Second.get());
        }
    }

    /// <summary>
    /// Merges by keeping the lower time per field. A -1 in the given record counts as empty and
    /// never replaces a value held here. Fields are taken separately,
    /// so a First and its Second may come from different records.
    /// </summary>
    public void CopyBest(AIRecordInLeague airecordInLeague)
    {
        // Example: ours 1.2 and theirs 1.0 gives 1.0. Ours -1 and theirs 1.4 gives 1.4. Ours 1.2
        // and theirs -1 gives 1.2.
        if (airecordInLeague.TargetingTime_LineIntervalCount_Min_First_1.get() >= 0 && (TargetingTime_LineIntervalCount_Min_First_1.get() < 0 || airecordInLeague.TargetingTime_LineIntervalCount_Min_First_1.get() < TargetingTime_LineIntervalCount_Min_First_1.get()))
        {
            // Ties keep our value, since only a strictly lower time replaces it; a 0 from the
            // other record is a valid time and wins over any positive one.
            TargetingTime_LineIntervalCount_Min_First_1.set(airecordInLeague.TargetingTime_LineIntervalCount_Min_First_1.get());
        }
        if (airecordInLeague.TargetingTime_LineIntervalCount_Min_First_2.get() >= 0 && (TargetingTime_LineIntervalCount_Min_First_2.get() < 0 || airecordInLeague.TargetingTime_LineIntervalCount_Min_First_2.get() < TargetingTime_LineIntervalCount_Min_First_2.get()))
        {
            TargetingTime_LineIntervalCount_Min_First_2.set(airecordInLeague.TargetingTime_LineIntervalCount_Min_First_2.get());
        }
        if (airecordInLeague.TargetingTime_LineIntervalCount_Min_First_3.get() >= 0 && (TargetingTime_LineIntervalCount_Min_First_3.get() < 0 || airecordInLeague.TargetingTime_LineIntervalCount_Min_First_3.get() < TargetingTime_LineIntervalCount_Min_First_3.get()))
        {
            TargetingTime_LineIntervalCount_Min_First_3.set(airecordInLeague.TargetingTime_LineIntervalCount_Min_First_3.get());
        }
        if (airecordInLeague.TargetingTime_LineIntervalCount_Min_First_4.get() >= 0 && (TargetingTime_LineIntervalCount_Min_First_4.get() < 0 || airecordInLeague.TargetingTime_LineIntervalCount_Min_First_4.get() < TargetingTime_LineIntervalCount_Min_First_4.get()))
        {
            TargetingTime_LineIntervalCount_Min_First_4.set(airecordInLeague.TargetingTime_LineIntervalCount_Min_First_4.get());
        }
        if (airecordInLeague.TargetingTime_LineIntervalCount_Min_Second_1.get() >= 0 && (TargetingTime_LineIntervalCount_Min_Second_1.get() < 0 || airecordInLeague.TargetingTime_LineIntervalCount_Min_Second_1.get() < TargetingTime_LineIntervalCount_Min_Second_1.get()))
        {
            TargetingTime_LineIntervalCount_Min_Second_1.set(airecordInLeague.TargetingTime_LineIntervalCount_Min_Second_1.get());
        }
        if (airecordInLeague.TargetingTime_LineIntervalCount_Min_Second_2.get() >= 0 && (TargetingTime_LineIntervalCount_Min_Second_2.get() < 0 || airecordInLeague.TargetingTime_LineIntervalCount_Min_Second_2.get() < TargetingTime_LineIntervalCount_Min_Second_2.get()))
        {
            TargetingTime_LineIntervalCount_Min_Second_2.set(airecordInLeague.TargetingTime_LineIntervalCount_Min_Second_2.get());
        }
        if (airecordInLeague.TargetingTime_LineIntervalCount_Min_Second_3.get() >= 0 && (TargetingTime_LineIntervalCount_Min_Second_3.get() < 0 || airecordInLeague.TargetingTime_LineIntervalCount_Min_Second_3.get() < TargetingTime_LineIntervalCount_Min_Second_3.get()))
        {
            TargetingTime_LineIntervalCount_Min_Second_3.set(airecordInLeague.TargetingTime_LineIntervalCount_Min_Second_3.get());
        }
        if (airecordInLeague.TargetingTime_LineIntervalCount_Min_Second_4.get() >= 0 && (TargetingTime_LineIntervalCount_Min_Second_4.get() < 0 || airecordInLeague.TargetingTime_LineIntervalCount_Min_Second_4.get() < TargetingTime_LineIntervalCount_Min_Second_4.get()))
        {
            TargetingTime_LineIntervalCount_Min_Second_4.set(airecordInLeague.TargetingTime_LineIntervalCount_Min_Second_4.get());
        }
        if (airecordInLeague.FireFirstTime_LineIntervalCount_Min_First_0.get() >= 0 && (FireFirstTime_LineIntervalCount_Min_First_0.get() < 0 || airecordInLeague.FireFirstTime_LineIntervalCount_Min_First_0.get() < FireFirstTime_LineIntervalCount_Min_First_0.get()))
        {
            FireFirstTime_LineIntervalCount_Min_First_0.set(airecordInLeague.FireFirstTime_LineIntervalCount_Min_First_0.get());
        }
        if (airecordInLeague.FireFirstTime_LineIntervalCount_Min_First_1.get() >= 0 && (FireFirstTime_LineIntervalCount_Min_First_1.get() < 0 || airecordInLeague.FireFirstTime_LineIntervalCount_Min_First_1.get() < FireFirstTime_LineIntervalCount_Min_First_1.get()))
        {
            FireFirstTime_LineIntervalCount_Min_First_1.set(airecordInLeague.FireFirstTime_LineIntervalCount_Min_First_1.get());
        }
        if (airecordInLeague.FireFirstTime_LineIntervalCount_Min_First_2.get() >= 0 && (FireFirstTime_LineIntervalCount_Min_First_2.get() < 0 || airecordInLeague.FireFirstTime_LineIntervalCount_Min_First_2.get() < FireFirstTime_LineIntervalCount_Min_First_2.get()))
        {
            FireFirstTime_LineIntervalCount_Min_First_2.set(airecordInLeague.FireFirstTime_LineIntervalCount_Min_First_2.get());
        }
        if (airecordInLeague.FireFirstTime_LineIntervalCount_Min_First_3.get() >= 0 && (FireFirstTime_LineIntervalCount_Min_First_3.get() < 0 || airecordInLeague.FireFirstTime_LineIntervalCount_Min_First_3.get() < FireFirstTime_LineIntervalCount_Min_First_3.get()))
        {
            FireFirstTime_LineIntervalCount_Min_First_3.set(airecordInLeague.FireFirstTime_LineIntervalCount_Min_First_3.get());
        }
        if (airecordInLeague.FireFirstTime_LineIntervalCount_Min_First_4.get() >= 0 && (FireFirstTime_LineIntervalCount_Min_First_4.get() < 0 || airecordInLeague.FireFirstTime_LineIntervalCount_Min_First_4.get() < FireFirstTime_LineIntervalCount_Min_First_4.get()))
        {
            FireFirstTime_LineIntervalCount_Min_First_4.set(airecordInLeague.FireFirstTime_LineIntervalCount_Min_First_4.get());
        }
        if (airecordInLeague.FireFirstTime_LineIntervalCount_Min_Second_0.get() >= 0 && (FireFirstTime_LineIntervalCount_Min_Second_0.get() < 0 || airecordInLeague.FireFirstTime_LineIntervalCount_Min_Second_0.get() < FireFirstTime_LineIntervalCount_Min_Second_0.get()))
        {
            FireFirstTime_LineIntervalCount_Min_Second_0.set(airecordInLeague.FireFirstTime_LineIntervalCount_Min_Second_0.get());
        }
        if (airecordInLeague.FireFirstTime_LineIntervalCount_Min_Second_1.get() >= 0 && (FireFirstTime_LineIntervalCount_Min_Second_1.get() < 0 || airecordInLeague.FireFirstTime_LineIntervalCount_Min_Second_1.get() < FireFirstTime_LineIntervalCount_Min_Second_1.get()))
        {
            FireFirstTime_LineIntervalCount_Min_Second_1.set(airecordInLeague.FireFirstTime_LineIntervalCount_Min_Second_1.get());
        }
        if (airecordInLeague.FireFirstTime_LineIntervalCount_Min_Second_2.get() >= 0 && (FireFirstTime_LineIntervalCount_Min_Second_2.get() < 0 || airecordInLeague.FireFirstTime_LineIntervalCount_Min_Second_2.get() < FireFirstTime_LineIntervalCount_Min_Second_2.get()))
        {
            FireFirstTime_LineIntervalCount_Min_Second_2.set(airecordInLeague.FireFirstTime_LineIntervalCount_Min_Second_2.get());
        }
        if (airecordInLeague.FireFirstTime_LineIntervalCount_Min_Second_3.get() >= 0 && (FireFirstTime_LineIntervalCount_Min_Second_3.get() < 0 || airecordInLeague.FireFirstTime_LineIntervalCount_Min_Second_3.get() < FireFirstTime_LineIntervalCount_Min_Second_3.get()))
        {
            FireFirstTime_LineIntervalCount_Min_Second_3.set(airecordInLeague.FireFirstTime_LineIntervalCount_Min_Second_3.get());
        }
        if (airecordInLeague.FireFirstTime_LineIntervalCount_Min_Second_4.get() >= 0 && (FireFirstTime_LineIntervalCount_Min_Second_4.get() < 0 || airecordInLeague.FireFirstTime_LineIntervalCount_Min_Second_4.get() < FireFirstTime_LineIntervalCount_Min_Second_4.get()))
        {
            FireFirstTime_LineIntervalCount_Min_Second_4.set(airecordInLeague.FireFirstTime_LineIntervalCount_Min_Second_4.get());
        }
        // The retry pair merges by the same test; the map index and the counters under RF are not
        // merged, unlike Copy.
        if (airecordInLeague.FireRetryTime_First.get() >= 0 && (FireRetryTime_First.get() < 0 || airecordInLeague.FireRetryTime_First.get() < FireRetryTime_First.get()))
        {
            FireRetryTime_First.set(airecordInLeague.FireRetryTime_First.get());
        }
        if (airecordInLeague.FireRetryTime_Second.get() >= 0 && (FireRetryTime_Second.get() < 0 || airecordInLeague.FireRetryTime_Second.get() < FireRetryTime_Second.get()))
        {
            FireRetryTime_Second.set(airecordInLeague.FireRetryTime_Second.get());
        }
    }

    /// <summary>
    /// Records one observed time for an index and keeps the two lowest in First and Second. From
    /// empty, 2.0 sets First 2.0 and leaves Second -1. Then 1.5 moves 2.0 down, giving First 1.5
    /// and Second 2.0. Then 1.8 replaces only Second, giving 1.5 and 1.8, and 2.5 changes nothing.
    /// </summary>
    public void SetTargetingTime(int TmpLineIntervalCount, float TmpNewTime)
    {
        // Index 0 and below change nothing. An index above 4 also changes nothing, by a longer
        // path: both old times stay -1, the First branch is chosen with DoNextLogic false, and no
        // case of the switch matches.
        if (TmpLineIntervalCount < 1) // 0 이면 더 안 내려가요~
        {
            return;
        }
        // A negative time is dropped, so the -1 marker can never be recorded as a time; 0 is
        // accepted.
        if (TmpNewTime < 0)
        {
            return;
        }

        float OldTime_First = -1.0f;
        float OldTime_Second = -1.0f;
        switch (TmpLineIntervalCount)
        {
            case 1: OldTime_First = TargetingTime_LineIntervalCount_Min_First_1.get(); OldTime_Second = TargetingTime_LineIntervalCount_Min_Second_1.get(); break;
            case 2: OldTime_First = TargetingTime_LineIntervalCount_Min_First_2.get(); OldTime_Second = TargetingTime_LineIntervalCount_Min_Second_2.get(); break;
            case 3: OldTime_First = TargetingTime_LineIntervalCount_Min_First_3.get(); OldTime_Second = TargetingTime_LineIntervalCount_Min_Second_3.get(); break;
            case 4: OldTime_First = TargetingTime_LineIntervalCount_Min_First_4.get(); OldTime_Second = TargetingTime_LineIntervalCount_Min_Second_4.get(); break;
        }

        bool SetFlag_First = false;
        bool DoNextLogic = true; // 첫번째 데이터를 갱신했으므로, 수집용 데이터도 갱신해줘야해요. 먼저 첫번째에 기록해두고, 이전 데이터는 수집용 데이터에 기록하러 들어가기~!
        // First is replaced when it is empty or the new time is strictly lower; a time equal to
        // First goes on to the Second test instead.
        if (OldTime_First >= 0)
        {
            if (TmpNewTime < OldTime_First)
            {
                SetFlag_First = true;
            }
        }
        else
        {
            SetFlag_First = true;
        }

        if (SetFlag_First)
        {
            // When First was empty, the new time fills First only and Second stays as it was, so
            // the first value ever seen is not also copied into Second.
            DoNextLogic = false;

            // When First held a time, that old time is displaced and must still be offered to
            // Second, or the second-lowest value would be lost.
            if (OldTime_First >= 0)
            {
                DoNextLogic = true;
            }

            switch (TmpLineIntervalCount)
            {
                case 1: TargetingTime_LineIntervalCount_Min_First_1.set(TmpNewTime); break;
                case 2: TargetingTime_LineIntervalCount_Min_First_2.set(TmpNewTime); break;
                case 3: TargetingTime_LineIntervalCount_Min_First_3.set(TmpNewTime); break;
                case 4: TargetingTime_LineIntervalCount_Min_First_4.set(TmpNewTime); break;
            }

            if (DoNextLogic)
            {
                // From here the Second test runs with the displaced First. Example: First 1.5,
                // Second 2.0 and new 1.2 give First 1.2, and 1.5 then beats 2.0 to become Second.
                TmpNewTime = OldTime_First;
            }
        }
        else
        {
            if (OldTime_Second < 0)
            {
                DoNextLogic = true;
            }
        }

        bool SetFlag_Second = false;
        // Reached with the new time when it did not beat First, or with the old First when it was
        // displaced; in both cases Second is set only when it is empty or the candidate is
        // strictly lower.
        if (DoNextLogic)
        {
            if (OldTime_Second >= 0)
            {
                if (TmpNewTime < OldTime_Second)
                {
                    SetFlag_Second = true;
                }
            }
            else
            {
                SetFlag_Second = true;
            }

            // Only indices 1 to 4 get here, because a larger index leaves DoNextLogic false above.
            if (SetFlag_Second)
            {
                switch (TmpLineIntervalCount)
                {
                    case 1: TargetingTime_LineIntervalCount_Min_Second_1.set(TmpNewTime); break;
                    case 2: TargetingTime_LineIntervalCount_Min_Second_2.set(TmpNewTime); break;
                    case 3: TargetingTime_LineIntervalCount_Min_Second_3.set(TmpNewTime); break;
                    case 4: TargetingTime_LineIntervalCount_Min_Second_4.set(TmpNewTime); break;
                }
            }
        }
    }

    /// <summary>
    /// Keeps the same two lowest times as SetTargetingTime, here for the first-fire pairs. Index 0
    /// is a valid slot and there is no early return for the index. Any index outside 0 to 4 ends
    /// with nothing changed, because both old times stay -1 and the First branch then finds no case
    /// to store into.
    /// </summary>
    public void SetFireFirstTime(int TmpLineIntervalCount, float TmpNewTime)
    {
        // As in SetTargetingTime, a negative time is ignored and 0 is kept.
        if (TmpNewTime < 0)
        {
            return;
        }

        float OldTime_First = -1.0f;
        float OldTime_Second = -1.0f;
        switch (TmpLineIntervalCount)
        {
            case 0: OldTime_First = FireFirstTime_LineIntervalCount_Min_First_0.get(); OldTime_Second = FireFirstTime_LineIntervalCount_Min_Second_0.get(); break;
            case 1: OldTime_First = FireFirstTime_LineIntervalCount_Min_First_1.get(); OldTime_Second = FireFirstTime_LineIntervalCount_Min_Second_1.get(); break;
            case 2: OldTime_First = FireFirstTime_LineIntervalCount_Min_First_2.get(); OldTime_Second = FireFirstTime_LineIntervalCount_Min_Second_2.get(); break;
            case 3: OldTime_First = FireFirstTime_LineIntervalCount_Min_First_3.get(); OldTime_Second = FireFirstTime_LineIntervalCount_Min_Second_3.get(); break;
            case 4: OldTime_First = FireFirstTime_LineIntervalCount_Min_First_4.get(); OldTime_Second = FireFirstTime_LineIntervalCount_Min_Second_4.get(); break;
        }

        bool SetFlag_First = false;
        bool DoNextLogic = true; // 첫번째 데이터를 갱신했으므로, 수집용 데이터도 갱신해줘야해요. 먼저 첫번째에 기록해두고, 이전 데이터는 수집용 데이터에 기록하러 들어가기~!
        if (OldTime_First >= 0)
        {
            if (TmpNewTime < OldTime_First)
            {
                SetFlag_First = true;
            }
        }
        else
        {
            SetFlag_First = true;
        }

        // Example: First 0.8 with Second empty and new 0.6 gives First 0.6, and since Second was
        // empty, 0.8 becomes Second.
        if (SetFlag_First)
        {
            DoNextLogic = false;

            if (OldTime_First >= 0)
            {
                DoNextLogic = true;
            }

            switch (TmpLineIntervalCount)
            {
                case 0: FireFirstTime_LineIntervalCount_Min_First_0.set(TmpNewTime); break;
                case 1: FireFirstTime_LineIntervalCount_Min_First_1.set(TmpNewTime); break;
                case 2: FireFirstTime_LineIntervalCount_Min_First_2.set(TmpNewTime); break;
                case 3: FireFirstTime_LineIntervalCount_Min_First_3.set(TmpNewTime); break;
                case 4: FireFirstTime_LineIntervalCount_Min_First_4.set(TmpNewTime); break;
            }

            if (DoNextLogic)
            {
                TmpNewTime = OldTime_First;
            }
        }
        else
        {
            if (OldTime_Second < 0)
            {
                DoNextLogic = true;
            }
        }
        // Second is offered the candidate under the same rule: empty, or strictly lower.
        if (DoNextLogic)
        {
            bool SetFlag_Second = false;
            if (OldTime_Second >= 0)
            {
                if (TmpNewTime < OldTime_Second)
                {
                    SetFlag_Second = true;
                }
            }
            else
            {
                SetFlag_Second = true;
            }

            if (SetFlag_Second)
            {
                switch (TmpLineIntervalCount)
                {
                    case 0: FireFirstTime_LineIntervalCount_Min_Second_0.set(TmpNewTime); break;
                    case 1: FireFirstTime_LineIntervalCount_Min_Second_1.set(TmpNewTime); break;
                    case 2: FireFirstTime_LineIntervalCount_Min_Second_2.set(TmpNewTime); break;
                    case 3: FireFirstTime_LineIntervalCount_Min_Second_3.set(TmpNewTime); break;
                    case 4: FireFirstTime_LineIntervalCount_Min_Second_4.set(TmpNewTime); break;
                }
            }
        }
    }

    /// <summary>
    /// Keeps the two lowest times for the single retry pair, with no index to pick a slot. Example:
    /// 0.3 gives First 0.3; 0.25 gives First 0.25 and Second 0.3; 0.28 gives Second 0.28; 0.4
    /// changes nothing.
    /// </summary>
    public void SetFireRetryTime(float TmpNewTime)
    {
        if (TmpNewTime < 0)
        {
            return;
        }

        float OldTime_First = FireRetryTime_First.get();
        float OldTime_Second = FireRetryTime_Second.get();

        bool SetFlag_First = false;
        bool DoNextLogic = true; // 첫번째 데이터를 갱신했으므로, 수집용 데이터도 갱신해줘야해요. 먼저 첫번째에 기록해두고, 이전 데이터는 수집용 데이터에 기록하러 들어가기~!
        if (OldTime_First >= 0)
        {
            if (TmpNewTime < OldTime_First)
            {
                SetFlag_First = true;
            }
        }
        else
        {
            SetFlag_First = true;
        }

        if (SetFlag_First)
        {
            DoNextLogic = false;

            if (OldTime_First >= 0)
            {
                DoNextLogic = true;
            }

            // First is written before TmpNewTime is swapped to the old value; doing the swap first
            // would store the old time back into First.
            FireRetryTime_First.set(TmpNewTime);

            if (DoNextLogic)
            {
                TmpNewTime = OldTime_First;
            }
        }
        else
        {
            if (OldTime_Second < 0)
            {
                DoNextLogic = true;
            }
        }
        if (DoNextLogic)
        {
            bool SetFlag_Second = false;
            if (OldTime_Second >= 0)
            {
                if (TmpNewTime < OldTime_Second)
                {
                    SetFlag_Second = true;
                }
            }
            else
            {
                SetFlag_Second = true;
            }

            if (SetFlag_Second)
            {
                // Reached only when the candidate beat Second or Second was empty.
                FireRetryTime_Second.set(TmpNewTime);
            }
        }
    }

    /// <summary>
    /// Returns a random delay for an index, drawn between its First and Second with
    /// UnityEngine.Random.Range, whose float form can return either end. An index outside 1 to 4
    /// matches no case and falls through to the defaults, giving a draw between 1.0 and 1.5.
    /// </summary>
    public float GetTargetingTime(int TmpLineIntervalCount)
    {
        float TargetingTime_First = -1.0f;
        float TargetingTime_Second = -1.0f;
        switch (TmpLineIntervalCount)
        {
            case 1: TargetingTime_First = TargetingTime_LineIntervalCount_Min_First_1.get(); TargetingTime_Second = TargetingTime_LineIntervalCount_Min_Second_1.get(); break;
            case 2: TargetingTime_First = TargetingTime_LineIntervalCount_Min_First_2.get(); TargetingTime_Second = TargetingTime_LineIntervalCount_Min_Second_2.get(); break;
            case 3: TargetingTime_First = TargetingTime_LineIntervalCount_Min_First_3.get(); TargetingTime_Second = TargetingTime_LineIntervalCount_Min_Second_3.get(); break;
            case 4: TargetingTime_First = TargetingTime_LineIntervalCount_Min_First_4.get(); TargetingTime_Second = TargetingTime_LineIntervalCount_Min_Second_4.get(); break;
        }

        // An empty First becomes 1.0 before Second is checked, so Second's default is built from
        // the defaulted First.
        if (TargetingTime_First < 0)
        {
            TargetingTime_First = 1.0f; // 1 : 1.5
        }
        // Example: First 1.2 with Second empty draws between 1.2 and 1.8; a recorded Second is
        // used as it is.
        if (TargetingTime_Second < 0)
        {
            TargetingTime_Second = TargetingTime_First * 1.5f;
        }

        return UnityEngine.Random.Range(TargetingTime_First, TargetingTime_Second);
    }

    /// <summary>
    /// Draws the same way for the first-fire pairs over indices 0 to 4, with the same 1.0 default
    /// and 1.5 factor; other indices draw between 1.0 and 1.5.
    /// </summary>
    public float GetFireFirstTime(int TmpLineIntervalCount)
    {
        float FireTime_First = -1.0f;
        float FireTime_Second = -1.0f;
        switch (TmpLineIntervalCount)
        {
            case 0: FireTime_First = FireFirstTime_LineIntervalCount_Min_First_0.get(); FireTime_Second = FireFirstTime_LineIntervalCount_Min_Second_0.get(); break;
            case 1: FireTime_First = FireFirstTime_LineIntervalCount_Min_First_1.get(); FireTime_Second = FireFirstTime_LineIntervalCount_Min_Second_1.get(); break;
            case 2: FireTime_First = FireFirstTime_LineIntervalCount_Min_First_2.get(); FireTime_Second = FireFirstTime_LineIntervalCount_Min_Second_2.get(); break;
            case 3: FireTime_First = FireFirstTime_LineIntervalCount_Min_First_3.get(); FireTime_Second = FireFirstTime_LineIntervalCount_Min_Second_3.get(); break;
            case 4: FireTime_First = FireFirstTime_LineIntervalCount_Min_First_4.get(); FireTime_Second = FireFirstTime_LineIntervalCount_Min_Second_4.get(); break;
        }

        if (FireTime_First < 0)
        {
            FireTime_First = 1.0f; // 1 : 1.5
        }
        if (FireTime_Second < 0)
        {
            // Example: First 0.6 with Second empty draws between 0.6 and 0.9.
            FireTime_Second = FireTime_First * 1.5f;
        }

        return UnityEngine.Random.Range(FireTime_First, FireTime_Second);
    }

    /// <summary>
    /// Draws for the retry pair. An empty First defaults to 0.1, ten times smaller than in the
    /// other two getters, so with both empty the draw lies between 0.1 and 0.15.
    /// </summary>
    public float GetFireRetryTime()
    {
        float RetryTime_First = FireRetryTime_First.get();
        float RetryTime_Second = FireRetryTime_Second.get();

        if (RetryTime_First < 0)
        {
            RetryTime_First = 0.1f; // 1 : 1.5
        }
        if (RetryTime_Second < 0)
        {
            RetryTime_Second = RetryTime_First * 1.5f;
        }

        return UnityEngine.Random.Range(RetryTime_First, RetryTime_Second);
    }

    /// <summary>
    /// Fills empty slots with fixed values and draws no random number. Unlike the other methods it
    /// treats 0 as empty as well as negative values, so a recorded 0 is replaced. Each field is
    /// checked alone, so a slot that already holds a time keeps it beside a defaulted partner: a
    /// First of 2.0 with an empty Second gets Second 1.5.
    /// </summary>
    public void SetRandomValue()
    {
        // Targeting defaults rise by 0.1 per index, with each Second 0.5 above its First: 1.0 and
        // 1.5 for index 1, up to 1.3 and 1.8 for index 4.
        if (TargetingTime_LineIntervalCount_Min_First_1.get() <= 0)
        {
            TargetingTime_LineIntervalCount_Min_First_1.set(1.0f);
        }
        if (TargetingTime_LineIntervalCount_Min_First_2.get() <= 0)
        {
            TargetingTime_LineIntervalCount_Min_First_2.set(1.1f);
        }
        if (TargetingTime_LineIntervalCount_Min_First_3.get() <= 0)
        {
            TargetingTime_LineIntervalCount_Min_First_3.set(1.2f);
        }
        if (TargetingTime_LineIntervalCount_Min_First_4.get() <= 0)
        {
            TargetingTime_LineIntervalCount_Min_First_4.set(1.3f);
        }
        if (TargetingTime_LineIntervalCount_Min_Second_1.get() <= 0)
        {
            TargetingTime_LineIntervalCount_Min_Second_1.set(1.5f);
        }
        if (TargetingTime_LineIntervalCount_Min_Second_2.get() <= 0)
        {
            TargetingTime_LineIntervalCount_Min_Second_2.set(1.6f);
        }
        if (TargetingTime_LineIntervalCount_Min_Second_3.get() <= 0)
        {
            TargetingTime_LineIntervalCount_Min_Second_3.set(1.7f);
        }
        if (TargetingTime_LineIntervalCount_Min_Second_4.get() <= 0)
        {
            TargetingTime_LineIntervalCount_Min_Second_4.set(1.8f);
        }

        // First-fire First defaults run from 0.5 at index 0 to 0.9 at index 4.
        if (FireFirstTime_LineIntervalCount_Min_First_0.get() <= 0)
        {
            FireFirstTime_LineIntervalCount_Min_First_0.set(0.5f);
        }
        if (FireFirstTime_LineIntervalCount_Min_First_1.get() <= 0)
        {
            FireFirstTime_LineIntervalCount_Min_First_1.set(0.6f);
        }
        if (FireFirstTime_LineIntervalCount_Min_First_2.get() <= 0)
        {
            FireFirstTime_LineIntervalCount_Min_First_2.set(0.7f);
        }
        if (FireFirstTime_LineIntervalCount_Min_First_3.get() <= 0)
        {
            FireFirstTime_LineIntervalCount_Min_First_3.set(0.8f);
        }
        if (FireFirstTime_LineIntervalCount_Min_First_4.get() <= 0)
        {
            FireFirstTime_LineIntervalCount_Min_First_4.set(0.9f);
        }

        // First-fire Second defaults run from 1.0 to 1.4, again 0.5 above the First of the same
        // index.
        if (FireFirstTime_LineIntervalCount_Min_Second_0.get() <= 0)
        {
            FireFirstTime_LineIntervalCount_Min_Second_0.set(1.0f);
        }
        if (FireFirstTime_LineIntervalCount_Min_Second_1.get() <= 0)
        {
            FireFirstTime_LineIntervalCount_Min_Second_1.set(1.1f);
        }
        if (FireFirstTime_LineIntervalCount_Min_Second_2.get() <= 0)
        {
            FireFirstTime_LineIntervalCount_Min_Second_2.set(1.2f);
        }
        if (FireFirstTime_LineIntervalCount_Min_Second_3.get() <= 0)
        {
            FireFirstTime_LineIntervalCount_Min_Second_3.set(1.3f);
        }
        if (FireFirstTime_LineIntervalCount_Min_Second_4.get() <= 0)
        {
            FireFirstTime_LineIntervalCount_Min_Second_4.set(1.4f);
        }

        // Retry defaults are 0.1 for First and 0.2 for Second.
        if (FireRetryTime_First.get() <= 0)
        {
            FireRetryTime_First.set(0.1f);
        }
        if (FireRetryTime_Second.get() <= 0)
        {
            FireRetryTime_Second.set(0.2f);
        }
    }

    /// <summary>
    /// Raises times by splitting easyTime at random between the targeting fields and the first-fire
    /// fields, then adds a separately drawn share to the retry pair. No field is tested for the -1
    /// marker first, so empty slots receive the amount too.
    /// </summary>
    public void BeEasy(float easyTime)
    {
        float easyTime_Percent = UnityEngine.Random.Range(0.0f, 1.0f);
        easyTime_Percent = UnityEngine.Random.Range(0.0f, 1.0f);
        // Example: easyTime 0.4 and a draw of 0.25 give 0.1 to every targeting field and 0.3 to
        // every first-fire field; the two shares together make up easyTime.
        float easyTime_Percent_Inverse = easyTime * easyTime_Percent;
        float easyTime_Inverse = easyTime * (1.0f - easyTime_Percent);

        // First and Second of each targeting index receive the same share.
        TargetingTime_LineIntervalCount_Min_First_1.Add(easyTime_Percent_Inverse);
        TargetingTime_LineIntervalCount_Min_First_2.Add(easyTime_Percent_Inverse);
        TargetingTime_LineIntervalCount_Min_First_3.Add(easyTime_Percent_Inverse);
        TargetingTime_LineIntervalCount_Min_First_4.Add(easyTime_Percent_Inverse);
        TargetingTime_LineIntervalCount_Min_Second_1.Add(easyTime_Percent_Inverse);
        TargetingTime_LineIntervalCount_Min_Second_2.Add(easyTime_Percent_Inverse);
        TargetingTime_LineIntervalCount_Min_Second_3.Add(easyTime_Percent_Inverse);
        TargetingTime_LineIntervalCount_Min_Second_4.Add(easyTime_Percent_Inverse);

        // The first-fire fields take the other share, easyTime times one minus the draw.
        FireFirstTime_LineIntervalCount_Min_First_0.Add(easyTime_Inverse);
        FireFirstTime_LineIntervalCount_Min_First_1.Add(easyTime_Inverse);
        FireFirstTime_LineIntervalCount_Min_First_2.Add(easyTime_Inverse);
        FireFirstTime_LineIntervalCount_Min_First_3.Add(easyTime_Inverse);
        FireFirstTime_LineIntervalCount_Min_First_4.Add(easyTime_Inverse);
        FireFirstTime_LineIntervalCount_Min_Second_0.Add(easyTime_Inverse);
        FireFirstTime_LineIntervalCount_Min_Second_1.Add(easyTime_Inverse);
        FireFirstTime_LineIntervalCount_Min_Second_2.Add(easyTime_Inverse);
        FireFirstTime_LineIntervalCount_Min_Second_3.Add(easyTime_Inverse);
        FireFirstTime_LineIntervalCount_Min_Second_4.Add(easyTime_Inverse);

        // A fresh draw, not tied to the split above, sets the retry share. With easyTime 0.4 and a
        // draw of 0.5, both retry fields get 0.2, and this share can be as large as easyTime on
        // its own.
        easyTime_Percent = UnityEngine.Random.Range(0.0f, 1.0f);
        float easyTime_Inverse_Retry = easyTime * easyTime_Percent;
        FireRetryTime_First.Add(easyTime_Inverse_Retry);
        FireRetryTime_Second.Add(easyTime_Inverse_Retry);
    }
}
