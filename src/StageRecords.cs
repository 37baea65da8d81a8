using UnityEngine;
using System;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using Procurios.Public;

/// <summary>
/// Store of the per-stage quest results. Like the gift stores in GameData ("GC", "GT"), the
/// records live in PlayerPrefs "SR" as Base64 of GameData.GetEncrytString(JSON); GameData copies
/// the JSON text into the save under "SR" and hands it back to ModifyRecords on load, and
/// ResetGameData clears the preference.
/// The JSON is an object with one array "SR" holding one object per stage:
///   {"SR":[{"E":0,"S":0,"Q0":1,"Q1":0,"Q2":1},{"E":0,"S":1,"Q0":1,"Q1":1,"Q2":1}]}
/// E = episode index, S = stage index (both from 0), Q0..Q2 = quest state (above 0 achieved).
/// To record a result: JsonDecode(GetJSON()), add or update the stage's entry in the "SR" array,
/// then ModifyRecords(table).
/// </summary>
public static class StageRecords
{
	private const string PrefKey = "SR";

	//------------------------------------------------------------------------------------------
	// Replaces the stored records with the given table (same shape as GetJSON).
	public static void ModifyRecords(Hashtable Ht_Parent) {
		string StrData		= JSON.JsonEncode(Ht_Parent);												// String으로 변환.
		string StrOutput	= GameData.GetEncrytString(StrData);
		string StrSave		= Convert.ToBase64String(Encoding.UTF8.GetBytes(StrOutput));				// 인코딩.
		PlayerPrefs.SetString(PrefKey, StrSave);
	}

	//------------------------------------------------------------------------------------------
	// The JSON text of the stored records. When nothing readable is stored, an empty record set
	// is stored and returned. Without the encryption manager nothing can be read or written, and
	// the empty set is returned without touching the stored records.
	public static string GetJSON() {
		string StrJSON			= string.Empty;
		bool CanDecode			= (Mng_Encryption.instance != null);

		string SavedData		= PlayerPrefs.GetString(PrefKey, string.Empty);
		if (CanDecode && !string.IsNullOrEmpty(SavedData)) {
			try {
				string Decoded	= Encoding.UTF8.GetString(Convert.FromBase64String(SavedData));		// 디코딩.
				StrJSON			= Mng_Encryption.instance.GetDecodeData(Decoded);
			} catch {
				StrJSON			= string.Empty;
			}
		}

		if (string.IsNullOrEmpty(StrJSON) || string.Equals(StrJSON, "error") || !(JSON.JsonDecode(StrJSON) is Hashtable)) {
			Hashtable Records	= new Hashtable();
			Records["SR"]		= new ArrayList();

			if (CanDecode) {
				ModifyRecords(Records);
			}

			StrJSON				= JSON.JsonEncode(Records);
		}

		return StrJSON;
	}

	//------------------------------------------------------------------------------------------
	// Every stored stage, one record per (episode, stage). Should an entry be stored twice, the
	// two are merged, keeping every quest achieved in either.
	public static List<StageRecord> GetAllStageRecords() {
		List<StageRecord> list	= new List<StageRecord>();

		Hashtable Records		= JSON.JsonDecode(GetJSON()) as Hashtable;
		if (Records == null) {
			return list;
		}

		ArrayList SRArray		= Records["SR"] as ArrayList;
		if (SRArray == null) {
			return list;
		}

		for (int i = 0; i < SRArray.Count; i++) {
			Hashtable Ht		= SRArray[i] as Hashtable;
			if (Ht == null || Ht["E"] == null || Ht["S"] == null) {
				continue;
			}

			StageRecord record	= new StageRecord(Convert.ToInt32(Ht["E"]), Convert.ToInt32(Ht["S"]));
			record.Quest0		= GetInt(Ht, "Q0");
			record.Quest1		= GetInt(Ht, "Q1");
			record.Quest2		= GetInt(Ht, "Q2");

			StageRecord same	= null;
			for (int j = 0; j < list.Count; j++) {
				if (list[j].EpisodeIndex == record.EpisodeIndex && list[j].StageIndex == record.StageIndex) {
					same		= list[j];
					break;
				}
			}

			if (same == null) {
				list.Add(record);
			} else {
				same.Quest0		= Math.Max(same.Quest0, record.Quest0);
				same.Quest1		= Math.Max(same.Quest1, record.Quest1);
				same.Quest2		= Math.Max(same.Quest2, record.Quest2);
			}
		}

		return list;
	}

	//------------------------------------------------------------------------------------------
	// The record of one stage; a stage never recorded gives a record with no quest achieved.
	// Never null.
	public static StageRecord GetStageRecord(int EpisodeIndex, int StageIndex) {
		List<StageRecord> list	= GetAllStageRecords();
		for (int i = 0; i < list.Count; i++) {
			if (list[i].EpisodeIndex == EpisodeIndex && list[i].StageIndex == StageIndex) {
				return list[i];
			}
		}

		return new StageRecord(EpisodeIndex, StageIndex);
	}

	//------------------------------------------------------------------------------------------
	// CurCount = stars earned over all records; MaxCount = 3 stars for every stage of the
	// playable episodes (0 to CV.CountOfEpisode - 1), as the stage map counts them.
	public static void SetStarCountData(ref int CurCount, ref int MaxCount) {
		int Sum					= 0;
		List<StageRecord> list	= GetAllStageRecords();
		for (int i = 0; i < list.Count; i++) {
			Sum					+= list[i].GetStarCount();
		}

		int Max					= 0;
		for (int i = 0; i < CV.CountOfEpisode; i++) {
			Max					+= 3 * CV.GetCountOfStage(i);
		}

		CurCount				= Sum;
		MaxCount				= Max;
	}

	//------------------------------------------------------------------------------------------
	private static int GetInt(Hashtable Ht, string Key) {
		if (Ht[Key] == null) {
			return 0;
		}

		try {
			return Convert.ToInt32(Ht[Key]);
		} catch {
			return 0;
		}
	}
}
