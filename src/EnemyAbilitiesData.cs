/*
 * Loads enemy base stats from an encrypted CSV in an asset bundle into an EnemyLevelSheetSet, and
 * converts lists of enemy sheets to and from nested Hashtable and ArrayList form keyed by short
 * codes. GetHashTableEnemyLevelSheet and GetEnemyLevelSheet are the two halves of that round trip,
 * and the optional keys one writes match the defaults the other fills in. GetEnemyClass,
 * GetHealthRateOfEnemy and GetDamageRateOfEnemy turn category and weapon into stat multipliers,
 * reading tuned values while playing and fixed constants outside play mode. The remaining helpers
 * read and write one-line text files and derive a base folder for each platform.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;

public class EnemyAbilitiesData : MonoBehaviour
{
	#region enemy
	/// <summary>
	/// Filled by LoadSheet; it starts empty, so code reading it before LoadSheet runs sees no rows.
	/// </summary>
	public EnemyLevelSheetSet ELSS = new EnemyLevelSheetSet();
	#endregion

    #region EnemySheets
    /// <summary>
    /// Writes each sheet as a Hashtable into an ArrayList stored at "ES". MaxHealth and Damage are
    /// not written, and an empty list gives a Hashtable with no "ES" key, which GetEnemyLevelSheet
    /// reads back as an empty sheet.
    /// </summary>
    static public System.Collections.Hashtable GetHashTableEnemyLevelSheet(EnemyLevelSheet ELS)
    {
		System.Collections.Hashtable Ht_hashTableParent = new System.Collections.Hashtable();
        if (ELS.listEnemies.Count > 0)
        {
			System.Collections.ArrayList Al_ES = new System.Collections.ArrayList();
            for (int i = 0; i < ELS.listEnemies.Count; i++)
            {
                EnemySheet enemySheet = ELS.listEnemies[i];

				System.Collections.Hashtable Ht_enemy = new System.Collections.Hashtable();
                Ht_enemy["EC"] = (int)enemySheet.enemyCategory;
                Ht_enemy["LV"] = enemySheet.enemyLevel;
				Ht_enemy["SP"] = (int)enemySheet.spawnPosition;
				Ht_enemy["MP"] = (int)enemySheet.movingPattern;
                Ht_enemy["MEC"] = enemySheet.MaxEnemyCount;
                Ht_enemy["SI"] = enemySheet.SpawnIndex;
                Ht_enemy["GI"] = enemySheet.GroupIndex;
                Ht_enemy["FI"] = enemySheet.FightIndex;
                Ht_enemy["HI"] = enemySheet.HideIndex;
                Ht_enemy["RI"] = enemySheet.RunAwayIndex;
                // Floats are written as invariant-culture strings with at most two decimals, so
                // 1.256 becomes "1.26" and 2.0 becomes "2"; the reader parses them with the same
                // culture.
                Ht_enemy["D"] = enemySheet.DelayTimeSpawn.ToString("0.##", System.Globalization.CultureInfo.InvariantCulture);
                Ht_enemy["O0"] = enemySheet.OptionValue0;
                Ht_enemy["T"] = enemySheet.TargetOrder;
                Ht_enemy["P"] = enemySheet.Puase;
                // Appearance, run-away rate and run-away time are written only when set; the
                // reader restores -1, 0 and 0 for absent keys, so these defaults survive the round
                // trip.
                if (enemySheet.Appearance >= 0)
                {
                    Ht_enemy["A"] = enemySheet.Appearance;
                }
                if (enemySheet.RateHealthOfRunAway > 0)
                {
                    Ht_enemy["R"] = enemySheet.RateHealthOfRunAway.ToString("0.##", System.Globalization.CultureInfo.InvariantCulture);
                }
                if (enemySheet.TimeOfRunAway > 0)
                {
                    Ht_enemy["TR"] = enemySheet.TimeOfRunAway.ToString("0.##", System.Globalization.CultureInfo.InvariantCulture);
                }
                Ht_enemy["WT"] = (int)enemySheet.WeaponType;
				
				Al_ES.Add(Ht_enemy);
            }
            Ht_hashTableParent["ES"] = Al_ES;
        }
        return Ht_hashTableParent;
    }
    #endregion

	#region read csv
	public void LoadSheet()
	{
	  // Replaces the whole set, dropping any rows loaded before.
	  ELSS = GetEnemyLevelSheetSet();
	}


	/// <summary>
	/// Builds a new set from the CSV rows of the "enemyabilities" text asset in the
	/// "EnemyAbilities" bundle.
	/// </summary>
	static public EnemyLevelSheetSet GetEnemyLevelSheetSet()
	{
		EnemyLevelSheetSet ELSS = new EnemyLevelSheetSet();

		// 暗号化されたデータです。
		string data = string.Empty;
		if (string.IsNullOrEmpty (data)) {
			string fileName = "enemyabilities";
			string assetBundleName = "EnemyAbilities";

			// With no bundle manager or no such asset, data stays empty and is still handed to
			// decryption.
			if ((Manager_AssetBundle.instance != null)) {
				TextAsset textAsset = (TextAsset)Manager_AssetBundle.instance.GetObject(fileName, assetBundleName, typeof(TextAsset));
				if ((textAsset != null)) {
					data = textAsset.text;
				}
			}
		}

		string decryption = Encryptor.GetDecryptString (data, true);

		List<Dictionary<string, object>> data0 = CSVReader.Read(decryption);
		// Every row becomes a Normal enemy with the Colt weapon in enemyPistol; only level,
		// MaxHealth and Damage come from the CSV, and SetDefaultAbilityOfEnemy fills the rest.
		// EnemyLevelSheetSet.SetEnemyAbilities later scales these rows for any category and
		// weapon.
		for (var i = 0; i < data0.Count; i++) {
			
			//Pistol
			EnemySheet E1 = new EnemySheet();
			E1.enemyCategory = EnemyCategory.Normal;
			E1.WeaponType = EnemyWeaponType.Colt;
			E1.enemyLevel = System.Convert.ToInt32( data0[i]["EnemyLevel"] );
			E1.MaxHealth = (float)System.Convert.ToDouble( data0[i]["MaxHealth"] );
			E1.Damage = (float)System.Convert.ToDouble( data0[i]["Damage"] );
			CVEnemiesAbilities.SetDefaultAbilityOfEnemy(E1);
			ELSS.enemyPistol.listEnemies.Add( E1 );
		}
		
		
		return ELSS;
	}

	/// <summary>
	/// Rebuilds a sheet from the form GetHashTableEnemyLevelSheet writes. Every enemy gets
	/// EnemyLevel from the argument; the stored "LV" value is not read.
	/// </summary>
	static public EnemyLevelSheet GetEnemyLevelSheet(System.Collections.Hashtable Ht_Parent, int EnemyLevel)
	{
		EnemyLevelSheet ELS = new EnemyLevelSheet();
		// A Hashtable returns null for a missing key, so a table without "ES" yields an empty
		// sheet.
		if ((Ht_Parent["ES"] != null))
		{
			System.Collections.ArrayList Al_th = (System.Collections.ArrayList)Ht_Parent["ES"];
			if (Al_th != null && Al_th.Count > 0)
			{
				for (int i = 0; i < Al_th.Count; i++)
				{
					System.Collections.Hashtable Ht = (System.Collections.Hashtable)Al_th[i];
					if (Ht != null)
					{
						EnemySheet enemySheet = new EnemySheet();
						enemySheet.enemyCategory = (EnemyCategory)System.Convert.ToInt32(Ht["EC"]);
                        enemySheet.enemyLevel = EnemyLevel;
						enemySheet.spawnPosition = (EnemySpawnPosition)System.Convert.ToInt32(Ht["SP"]);
						enemySheet.movingPattern = (EnemyMovingPattern)System.Convert.ToInt32(Ht["MP"]);
                        // Convert returns 0 or false for null, so a missing "EC", "SP", "MP",
                        // "MEC", "D", "P" or "WT" becomes 0 or false instead of throwing.
                        enemySheet.MaxEnemyCount = System.Convert.ToInt32(Ht["MEC"]);
                        // Each of the index keys falls back to -1 when absent.
                        if (Ht["SI"] != null)
                        {
                            enemySheet.SpawnIndex = System.Convert.ToInt32(Ht["SI"]);
                        }
                        else
                        {
                            enemySheet.SpawnIndex = -1;
                        }
                        if (Ht["GI"] != null)
                        {
                            enemySheet.GroupIndex = System.Convert.ToInt32(Ht["GI"]);
                        }
                        else
                        {
                            enemySheet.GroupIndex = -1;
                        }
                        if (Ht["FI"] != null)
                        {
                            enemySheet.FightIndex = System.Convert.ToInt32(Ht["FI"]);
                        }
                        else
                        {
                            enemySheet.FightIndex = -1;
                        }
                        if (Ht["HI"] != null)
                        {
                            enemySheet.HideIndex = System.Convert.ToInt32(Ht["HI"]);
                        }
                        else
                        {
                            enemySheet.HideIndex = -1;
                        }
                        if (Ht["RI"] != null)
                        {
                            enemySheet.RunAwayIndex = System.Convert.ToInt32(Ht["RI"]);
                        }
                        else
                        {
                            enemySheet.RunAwayIndex = -1;
                        }
                        enemySheet.DelayTimeSpawn = (float)System.Convert.ToDouble(Ht["D"], System.Globalization.CultureInfo.InvariantCulture);
                        if (Ht["O0"] != null)
                        {
                            enemySheet.OptionValue0 = System.Convert.ToInt32(Ht["O0"]);
                        }
                        else
                        {
                            enemySheet.OptionValue0 = -1;//使っているデータが古い可能性
                        }
                        if (Ht["T"] != null)
                        {
                            enemySheet.TargetOrder = (TargetOrderOfEnemy)System.Convert.ToInt32(Ht["T"]);
                        }
                        else
                        {
                            // Tables without "T" fall back to TargetOrderOfEnemy.Rnd.
                            enemySheet.TargetOrder = TargetOrderOfEnemy.Rnd;
                        }
                        enemySheet.Puase = System.Convert.ToBoolean(Ht["P"]);
                        if (Ht["A"] != null)
                        {
                            enemySheet.Appearance = System.Convert.ToInt32(Ht["A"]);
                        }
                        else
                        {
                            enemySheet.Appearance = -1;
                        }
                        if (Ht["R"] != null)
                        {
                            enemySheet.RateHealthOfRunAway = (float)System.Convert.ToDouble(Ht["R"], System.Globalization.CultureInfo.InvariantCulture);
                        }
                        else
                        {
                            enemySheet.RateHealthOfRunAway = 0;
                        }
                        if (Ht["TR"] != null)
                        {
                            enemySheet.TimeOfRunAway = (float)System.Convert.ToDouble(Ht["TR"], System.Globalization.CultureInfo.InvariantCulture);
                        }
                        else
                        {
                            enemySheet.TimeOfRunAway = 0;
                        }
                        enemySheet.WeaponType = (EnemyWeaponType)System.Convert.ToInt32(Ht["WT"]);
						
						ELS.listEnemies.Add(enemySheet);
					}
				}
			}
		}
		return ELS;
	}
	#endregion

	#region TEST
	/// <summary>
	/// Normal enemies are classed by weapon, any unlisted weapon staying at 0; the other categories
	/// ignore the weapon. For example Normal with AK47 gives 3, Bomber gives 2 whatever it carries,
	/// and Boss reaches the final branch and gives 6.
	/// </summary>
	static public int GetEnemyClass( EnemyCategory enemyCategory, EnemyWeaponType WeaponType )
	{
        int enemyClass = 0;

        if (enemyCategory == EnemyCategory.Normal)
        {
            switch (WeaponType)
            {
                case EnemyWeaponType.Colt:
                    enemyClass = 0;
                    break;
                case EnemyWeaponType.Lamington:
                    enemyClass = 1;
                    break;
                case EnemyWeaponType.MP40:
                case EnemyWeaponType.M24SWS:
                    enemyClass = 2;
                    break;
                case EnemyWeaponType.AK47:
                    enemyClass = 3;
                    break;
                case EnemyWeaponType.Bazooka0:
                case EnemyWeaponType.Gatling0:
                    enemyClass = 4;
                    break;
            }
        }
        else if (enemyCategory == EnemyCategory.Bomber)
        {
            enemyClass = 2;
        }
        else if (enemyCategory == EnemyCategory.Researcher)
        {
            enemyClass = 1;
        }
		else if (enemyCategory == EnemyCategory.MiddleBoss)
		{
			enemyClass = 5;
		}
		else
        {
            enemyClass = 6;
        }

		return enemyClass;
	}

	/// <summary>
	/// While playing, rates for classes 1 to 4 come from Manager_CV; outside play mode fixed
	/// constants are used instead, so editor code still gets values.
	/// </summary>
	static public float GetHealthRateOfEnemy( int EnemyClass )
	{
		float value = 0.0f;
		if (Application.isPlaying)
		{
			switch (EnemyClass)
			{
			case 1: // Lamington
				value = Manager_CV.HealthRate_Enemy_Class1.get();
				break;
			case 2: // M24SWS
				value = Manager_CV.HealthRate_Enemy_Class2.get();
				break;
			case 3: // AK47
				value = Manager_CV.HealthRate_Enemy_Class3.get();
				break;
			case 4: // Gatling0/Bazooka0
				value = Manager_CV.HealthRate_Enemy_Class4.get();
				break;
			default:
				break;
			}
		}
		else
		{
			switch( EnemyClass )
			{
			case 1: // Lamington
				value = 1.29f;
				break;
			case 2: // M24SWS
				value = 1.39f;
				break;
			case 3: // AK47
				value = 1.85f;
				break;
			case 4: // Gatling0/Bazooka0
                value = 2.35f;
				break;
			default:
				break;
			}
		}

		// Classes 0, 5, 6 and any other number match no case and stay 0, and a tuned value of zero
		// or below also lands here; all become 1.0, e.g. class 5 yields 1.0 while class 3 outside
		// play mode yields 1.85.
		if( 0.0f >= value )
		{
			value = 1.0f;
		}
		return value;
	}
	
	
	/// <summary>
	/// Same pattern keyed by weapon instead of class; Colt has no case and so gets 1.0 in both
	/// modes.
	/// </summary>
	static public float GetDamageRateOfEnemy( EnemyWeaponType enemyWeaponType )
	{
		float value = 0.0f;
		if (Application.isPlaying)
		{
			switch (enemyWeaponType)
			{
			case EnemyWeaponType.Lamington:
				value = Manager_CV.DamageRate_Enemy_Lamington_ToPlayer.get();
				break;
			case EnemyWeaponType.MP40:
				value = Manager_CV.DamageRate_Enemy_MP40_ToPlayer.get();
				break;
			case EnemyWeaponType.AK47:
				value = Manager_CV.DamageRate_Enemy_AK47_ToPlayer.get();
				break;
			case EnemyWeaponType.M24SWS:
				value = Manager_CV.DamageRate_Enemy_M24SWS_ToPlayer.get();
				break;
            case EnemyWeaponType.Bazooka0:
                value = Manager_CV.DamageRate_Enemy_Bazooka0_ToPlayer.get();
                break;
			case EnemyWeaponType.Gatling0:
				value = Manager_CV.DamageRate_Enemy_Gatling0_ToPlayer.get();
				break;
			default:
				break;
			}
		}
		else
		{
			switch( enemyWeaponType )
			{
			case EnemyWeaponType.Lamington:
				value = 1.2f;
				break;
			case EnemyWeaponType.MP40:
				value = 1.4f;
				break;
			case EnemyWeaponType.AK47:
				value = 1.8f;
				break;
			case EnemyWeaponType.M24SWS:
				value = 3.2f;
				break;
            case EnemyWeaponType.Bazooka0:
                value = 3.2f;
                break;
			case EnemyWeaponType.Gatling0:
				value = 1.4f;
				break;
			default:
				break;
			}
		}

		// Unlisted weapons and non-positive tuned values fall back to 1.0 so an unset rate does
		// not zero out damage.
		if( 0.0f >= value )
		{
			value = 1.0f;
		}
		return value;
	}

	public static void writeStringToFile(string str, string path)
	{
		// FileMode.Create makes the file or truncates an existing one, so old content is replaced;
		// WriteLine appends a line break after str.
		FileStream fs = new FileStream(path, System.IO.FileMode.Create, System.IO.FileAccess.Write);
		StreamWriter sw = new StreamWriter(fs);
		sw.WriteLine(str);
		sw.Close();
		fs.Close();
	}

	/// <summary>
	/// Only the first line is returned, so text written with embedded line breaks comes back cut
	/// short; a missing file gives null.
	/// </summary>
	public static string readStringFromFile(string path)
	{
		if (File.Exists(path))
		{
			FileStream fs = new FileStream(path, System.IO.FileMode.Open, System.IO.FileAccess.Read);
			StreamReader sr = new StreamReader(fs);
			string str = null;
			str = sr.ReadLine();
			sr.Close();
			fs.Close();
			return str;
		}
		return null;
	}

	/// <summary>
	/// Returns the parent folder of an app path chosen by platform.
	/// </summary>
	static public string GetDefaultPath()
	{
		if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			// Drops the last five characters of dataPath and then the last path segment, e.g.
			// "/x/y/App.app/Data" becomes "/x/y/App.app" and then "/x/y".
			string path = Application.dataPath.Substring(0, Application.dataPath.Length - 5);
			path = path.Substring(0, path.LastIndexOf('/'));
			return path;
		}
		else if (Application.platform == RuntimePlatform.Android)
		{
			string path = Application.persistentDataPath;
			path = path.Substring(0, path.LastIndexOf('/'));
			return path;
		}
		string path2 = Application.dataPath;
		// On other platforms this is the parent of dataPath, e.g. "C:/Game/Assets" gives
		// "C:/Game".
		path2 = path2.Substring(0, path2.LastIndexOf('/'));
		return path2;
	}
	#endregion
}
