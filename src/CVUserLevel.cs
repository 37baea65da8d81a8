/*
 * Looks up experience needed for levels and rank classes in fixed tables, and computes the
 * experience awarded for stages and rank classes. The award paths scale the base value by the
 * matching GameData rate and never return less than 0.
 */
using Procurios.Public;
using UnityEngine;

public static class CVUserLevel
{
	public static float	FailRateRankClass = 0.30f;

	//--------------------------------------------------------------------------------
	// 해당 유저 계급까지의 총 경험치
	//--------------------------------------------------------------------------------
	public static int GetExpForLevelUp(int currentLevel) {
		int[] values = new int[] {
			56,
			86,
			106,
			126,
			146,
			176,
			260,
			300,
			340,
			380,
			420,
			572,
			672,
			872,
			972,
			2225,
			3225,
			4225,
			6740,
			8740,
			9030,
			10320,
			11610,
			12900,
			14190,
			15480,
			16770,
			18060,
			19350
		};
		int ExpForLevelUp = 0;
		if(values != null) {
			if(currentLevel < values.Length) {
				ExpForLevelUp = values[currentLevel];
			} else {
				ExpForLevelUp = 999999999;
			}
		}
		return ExpForLevelUp;
	}
	// 스테이지 클리어 경험치
	public static int GetExpStage(int Episode) {
		int ClearedEpisode = Episode;
		if(Episode >= 3) {
			Episode = 2;
		}
		int EpisodeIndex = Episode + 1;
		int value = EpisodeIndex * 10;
		int StageGap = GameData.user.NextEpisode.get() - ClearedEpisode;
		if(StageGap > 0) {
			value = (int)((float)value * Mathf.Pow(0.5f, (float)StageGap));
		}
		value = CVUserLevel.GetExpWithGettingRate(value);

		return value;
	}
	// 다음 계급까지의 경험치
	public static int GetExpForUpRankClass(int currentLevel) {
		int[] values = new int[] {
			   100,   120,   144,   173,   208,   250, 
			   300,   360,   432,   519,   623,   748,
			   898,  1078,  1294,  1553,  1864,  2237,
			  2685,  3222,  3867,  4641,  5570,  6684,
			  8021,  9626, 11552, 13863, 16636, 19964,
			 23957, 28749, 34499, 41399, 49679, 59615,
			 71538, 85846,103016,123620,148344,178013,
			213616,256340,307608,369130,442956,531548,
			637858,765430,918516,1102220,1322664,1587197,
			1904637,2285565,2742678,3291214,3949457,4739349,
			5687219,6824663,8189596,9827516,11793020,14151624,
			16981949,20378339,24454007,29344809,35213771,42256526,
			50707832,60849399,73019279
		};
		int ExpForLevelUp = 0;
		if(values != null) {
			if(currentLevel < values.Length) {
				ExpForLevelUp = values[currentLevel];
			} else {
				ExpForLevelUp = 999999999;
			}
		}
		return ExpForLevelUp;
	}
	// 계급 달성 경험치
	public static int GetExpRankClass(int TmpRankClass) {
		int[] values = new int[] {
			80,	86, 92, 99,107,115,123,133,143,153,
			165,177,191,205,220,237,254,274,294,316,
			340,365,393,422,454,488,524,564,606,652,
			700,753,809,870,935,1006,1081,1162,1249,1343,
			1444,1552,1668,1793,1928,2072,2228,2395,2575,2768,
			2975,3198,3438,3696,3973,4271,4592,4936,5306,5704,
			6132,6592,7086,7618,8189,8803,9463,10173,10936,11756,
			12638,13586,14605,15700,16878
		};
		if(TmpRankClass >= 75) {
			TmpRankClass = 74;
		}
		int v = 0;
		if(values != null) {
			if(TmpRankClass < values.Length) {
				v = values[TmpRankClass];
			} else {
				v = 0;
			}
		}
		v = CVUserLevel.GetExpRankClassWithGettingRate(v);
		return v;
	}
	//--------------------------------------------------------------------------------
	// 경험치 획득률 적용된 값
	//--------------------------------------------------------------------------------
	public static int GetExpWithGettingRate(int Value) {
		if(GameData.game.GettingRate_Exp.get() != 0.0f) {
			Value = Mathf.CeilToInt(Value * (1.0f + GameData.game.GettingRate_Exp.get()));
		}
		if(Value < 0) {
			Value = 0;
		}
		return Value;
	}
	/// <summary>
	/// Works the same way as GetExpWithGettingRate, but uses the rank-class rate.
	/// </summary>
	public static int GetExpRankClassWithGettingRate(int Value) {
		if(GameData.game.GettingRate_ExpRankClass.get() != 0.0f) {
			Value = Mathf.CeilToInt(Value * (1.0f + GameData.game.GettingRate_ExpRankClass.get()));
		}
		if(Value < 0) {
			Value = 0;
		}
		return Value;
	}
}
