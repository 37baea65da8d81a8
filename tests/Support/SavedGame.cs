using System;
using System.Collections;
using System.IO;
using System.Text;
using Procurios.Public;
using UnityEngine;

// The game's save in PlayerPrefs: one made beforehand for a GameRun to start on, and the "GameData" the game wrote, decoded.
public static class SavedGame
{
	// A new PlayerPrefs file holding a fresh game's data changed by `change` (null: unchanged), saved as the game saves it,
	// with English chosen and the intro seen. Returns the file's path; the caller deletes it.
	public static string Make(Action change)
	{
		string prefs = Path.GetTempFileName();
		EngineLoop.Reset();
		EngineLoop.PlayerPrefsPath = prefs;
		GameData.LoadGameData(string.Empty);
		if (change != null)
			change();
		GameData.SaveGameData();
		PlayerPrefs.SetInt("Language", (int)Language.English);
		PlayerPrefData.SetStateMovieIntro(1);
		return prefs;
	}

	// The save in PlayerPrefs "GameData", decoded.
	public static Hashtable Decoded()
	{
		return Decoded(PlayerPrefs.GetString("GameData", string.Empty));
	}

	// A save as the game writes it (base64 of the encrypted JSON), decoded.
	public static Hashtable Decoded(string base64)
	{
		string text = Encoding.UTF8.GetString(Convert.FromBase64String(base64));
		return (Hashtable)JSON.JsonDecode(Mng_Encryption.instance.GetDecodeData(text));
	}

	// A value of the save in PlayerPrefs "GameData": section (e.g. "U" user, "PD" purchases, "RC" record) and key.
	public static int Value(string section, string key)
	{
		return Convert.ToInt32(((Hashtable)Decoded()[section])[key]);
	}
}
