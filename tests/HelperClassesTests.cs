/*
 * One test checks that stage records from server JSON survive a save and load and count as stars;
 * the other checks how CSVReader turns text into rows keyed by the header.
 */
using System.Collections;
using System.Collections.Generic;
using Procurios.Public;
using UnityEngine;
using Xunit;

// The project's own helper classes that the stage and table jobs rest on.
public class HelperClassesTests
{
	[Fact]
	public void StageRecordsGoThroughTheSaveAndCountTheirStars()
	{
		EngineLoop.Reset();
		EngineLoop.PlayerPrefsPath = System.IO.Path.GetTempFileName();
		GameData.user = new User();
		Hashtable records = JSON.JsonDecode("{\"SR\":[{\"E\":0,\"S\":1,\"Q0\":1,\"Q1\":0,\"Q2\":1},{\"E\":1,\"S\":0,\"Q0\":1,\"Q1\":1,\"Q2\":1}]}") as Hashtable;
		StageRecords.ModifyRecords(records);
		GameData.SaveGameData();

		// Emptying SR means the stars read after LoadGameData can only come from the GameData
		// save.
		PlayerPrefs.SetString("SR", string.Empty);
		Assert.Equal(0, StageRecords.GetStageRecord(0, 1).GetStarCount());
		GameData.LoadGameData(PlayerPrefs.GetString("GameData"));

		Assert.Equal(2, StageRecords.GetStageRecord(0, 1).GetStarCount());
		int cur = 0, max = 0;
		StageRecords.SetStarCountData(ref cur, ref max);
		// 5 is both records' stars: 2 for episode 0 stage 1 (Q0 and Q2) plus 3 for episode 1 stage
		// 0.
		Assert.Equal(5, cur);
		Assert.True(max >= 3 * CV.GetCountOfStage(0));
	}

	[Fact]
	public void CsvRowsAreNamedByTheHeaderWithNumbersAsNumbers()
	{
		// The blank line is skipped and the quoted field keeps its comma, giving two rows; numbers
		// come back as int or float.
		string text = "Episode,Stage,WeaponClass,DamageTotal,Note\r\n0,3,1,12.5,\"a, b\"\r\n\r\n1,0,2,40,plain\n";
		List<Dictionary<string, object>> rows = CSVReader.Read(text);
		Assert.Equal(2, rows.Count);
		Assert.Equal(3, rows[0]["Stage"]);
		Assert.Equal(12.5f, rows[0]["DamageTotal"]);
		Assert.Equal("a, b", rows[0]["Note"]);
		Assert.Equal(2, System.Convert.ToInt32(rows[1]["WeaponClass"]));
	}
}
