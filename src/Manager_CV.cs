/*
 * Loads tuning values at runtime into static SInt and SFloat fields. Init fetches a TextAsset from
 * Manager_AssetBundle, tries to decrypt it and falls back to the raw text, then decodes the JSON
 * into a Hashtable. It copies each entry into the field of the same name, using the key names
 * ConstVariableSet also uses. Readers of these fields see the loaded values only after Init has
 * run, and a failed load leaves every field as it was.
 */
using UnityEngine;
using System.Collections;

public class Manager_CV : MonoBehaviour
{
	// Gold
	public static SInt FreeGoldHours;
	public static SFloat FreeGoldRate;
	// Cash
	public static SInt FreeCashPlayCount;
	// Random Gift Day
	public static SInt FreeRandomGiftDayCount;

	// Balance
	public static SFloat HealthRate_Enemy_Class1;
	public static SFloat HealthRate_Enemy_Class2;
	public static SFloat HealthRate_Enemy_Class3;
	public static SFloat HealthRate_Enemy_Class4;
	public static SFloat DamageRate_Enemy_Lamington_ToPlayer;
	public static SFloat DamageRate_Enemy_MP40_ToPlayer;
	public static SFloat DamageRate_Enemy_AK47_ToPlayer;
	public static SFloat DamageRate_Enemy_M24SWS_ToPlayer;
	public static SFloat DamageRate_Enemy_Bazooka0_ToPlayer;
	public static SFloat DamageRate_Enemy_Gatling0_ToPlayer;
	public static SFloat NormalDamageRate_Enemy_Pistol_ToPlayer;
	public static SFloat NormalDamageRate_Enemy_Lamington_ToPlayer;
	public static SFloat NormalDamageRate_Enemy_MP40_ToPlayer;
	public static SFloat NormalDamageRate_Enemy_AK47_ToPlayer;
	public static SFloat NormalDamageRate_Enemy_M24SWS_ToPlayer;
	public static SFloat NormalDamageRate_Enemy_Bazooka0_ToPlayer;
	public static SFloat NormalDamageRate_Enemy_Gatling0_ToPlayer;
	public static SFloat RegulationRate_MiddleBoss_Damage;
	public static SFloat RegulationRate_MiddleBoss_Health;
	public static SFloat RegulationRate_Boss_Damage;
	public static SFloat RegulationRate_Boss_Health;
	
	// Video max count
	public static SInt VideoADMaxCount_Cash;
	public static SInt VideoADMaxCount_Coin;
	public static SInt VideoADMaxCount_CoinLeague;
	public static SInt VideoADMaxCount_LeaguePoint;
	public static SInt VideoADMaxCount_LeaguePointReturn;
	public static SInt VideoADMaxCount_Items;
	public static SInt VideoADMaxCount_DoubleReward;
	public static SInt VideoADMaxCount_WeaponTime;
	public static SInt VideoADMaxCount_Box;
	public static SInt VideoADMaxCount_LevelUp;

	// GettingRate
	public static SFloat GettingRateGold_Episode_0;
	public static SFloat GettingRateGold_Episode_1;
	public static SFloat GettingRateGold_Episode_2;

	///////////////////////////////////////////////////////////////////////////////////////

	public static void Init()
	{
		// PackedData is passed as the packed-space name, and SetName as the set name, when asking
		// Manager_AssetBundle for the TextAsset.
		string PackedData = "ConstVariable";
		string data = string.Empty;

		if (string.IsNullOrEmpty(data))
		{
			string SetName = "constvariable";
			string PackedSpace = PackedData;
			// If Manager_AssetBundle has no instance or returns no TextAsset, data stays empty and
			// the steps below run on an empty string.
			if (Manager_AssetBundle.instance != null)
			{
				TextAsset tTextAsset = (TextAsset)Manager_AssetBundle.instance.GetObject(SetName, PackedSpace, typeof(TextAsset));
				if (tTextAsset != null)
				{
					data = tTextAsset.text;
				}
			}
		}
        string realData = string.Empty;
        // Decryption is tried first, and any exception it throws is swallowed so the text is used
        // as it is. This lets both an encrypted asset and a plain JSON asset load.
        try
        {
            realData = Encryptor.GetDecryptString(data, true);
        }
        catch
        {
            realData = data;
        }

		// The as-cast yields null when the decoded JSON is not an object, and then no field is
		// assigned and Init returns without an error.
		Hashtable Dic = Procurios.Public.JSON.JsonDecode(realData) as Hashtable;
		if (Dic != null)
		{
			// Convert accepts either a numeric JSON value or a numeric string, and a missing key
			// looks up as null, which Convert turns into 0 rather than throwing. A non-numeric
			// string throws FormatException out of Init and leaves the later fields with their
			// earlier values. A double is rounded to the nearest integer with halves going to
			// even, so 2.5 gives 2.
			FreeGoldHours.set(System.Convert.ToInt32(Dic["FreeGoldHours"]));
			// Float entries pass through double first, so "1.5" parses to 1.5 and is stored as
			// 1.5f.
			FreeGoldRate.set((float)System.Convert.ToDouble(Dic["FreeGoldRate"]));
			FreeCashPlayCount.set(System.Convert.ToInt32(Dic["FreeCashPlayCount"]));
			FreeRandomGiftDayCount.set(System.Convert.ToInt32(Dic["FreeRandomGiftDayCount"]));
			
			HealthRate_Enemy_Class1.set((float)System.Convert.ToDouble(Dic["HealthRate_Enemy_Class1"]));
			HealthRate_Enemy_Class2.set((float)System.Convert.ToDouble(Dic["HealthRate_Enemy_Class2"]));
			HealthRate_Enemy_Class3.set((float)System.Convert.ToDouble(Dic["HealthRate_Enemy_Class3"]));
			HealthRate_Enemy_Class4.set((float)System.Convert.ToDouble(Dic["HealthRate_Enemy_Class4"]));
			DamageRate_Enemy_Lamington_ToPlayer.set((float)System.Convert.ToDouble(Dic["DamageRate_Enemy_Lamington_ToPlayer"]));
			DamageRate_Enemy_MP40_ToPlayer.set((float)System.Convert.ToDouble(Dic["DamageRate_Enemy_MP40_ToPlayer"]));
			DamageRate_Enemy_AK47_ToPlayer.set((float)System.Convert.ToDouble(Dic["DamageRate_Enemy_AK47_ToPlayer"]));
			DamageRate_Enemy_M24SWS_ToPlayer.set((float)System.Convert.ToDouble(Dic["DamageRate_Enemy_M24SWS_ToPlayer"]));
			DamageRate_Enemy_Bazooka0_ToPlayer.set((float)System.Convert.ToDouble(Dic["DamageRate_Enemy_Bazooka0_ToPlayer"]));
			DamageRate_Enemy_Gatling0_ToPlayer.set((float)System.Convert.ToDouble(Dic["DamageRate_Enemy_Gatling0_ToPlayer"]));
			NormalDamageRate_Enemy_Pistol_ToPlayer.set((float)System.Convert.ToDouble(Dic["NormalDamageRate_Enemy_Pistol_ToPlayer"]));
			NormalDamageRate_Enemy_Lamington_ToPlayer.set((float)System.Convert.ToDouble(Dic["NormalDamageRate_Enemy_Lamington_ToPlayer"]));
			NormalDamageRate_Enemy_MP40_ToPlayer.set((float)System.Convert.ToDouble(Dic["NormalDamageRate_Enemy_MP40_ToPlayer"]));
			NormalDamageRate_Enemy_AK47_ToPlayer.set((float)System.Convert.ToDouble(Dic["NormalDamageRate_Enemy_AK47_ToPlayer"]));
			NormalDamageRate_Enemy_M24SWS_ToPlayer.set((float)System.Convert.ToDouble(Dic["NormalDamageRate_Enemy_M24SWS_ToPlayer"]));
			NormalDamageRate_Enemy_Bazooka0_ToPlayer.set((float)System.Convert.ToDouble(Dic["NormalDamageRate_Enemy_Bazooka0_ToPlayer"]));
			NormalDamageRate_Enemy_Gatling0_ToPlayer.set((float)System.Convert.ToDouble(Dic["NormalDamageRate_Enemy_Gatling0_ToPlayer"]));
			RegulationRate_MiddleBoss_Damage.set((float)System.Convert.ToDouble(Dic["RegulationRate_MiddleBoss_Damage"]));
			RegulationRate_MiddleBoss_Health.set((float)System.Convert.ToDouble(Dic["RegulationRate_MiddleBoss_Health"]));
			RegulationRate_Boss_Damage.set((float)System.Convert.ToDouble(Dic["RegulationRate_Boss_Damage"]));
			RegulationRate_Boss_Health.set((float)System.Convert.ToDouble(Dic["RegulationRate_Boss_Health"]));

			// A missing ad limit loads as 0, exactly like an explicit zero.
			VideoADMaxCount_Cash.set(System.Convert.ToInt32(Dic["VideoADMaxCount_Cash"]));
			VideoADMaxCount_Coin.set(System.Convert.ToInt32(Dic["VideoADMaxCount_Coin"]));
			VideoADMaxCount_CoinLeague.set(System.Convert.ToInt32(Dic["VideoADMaxCount_CoinLeague"]));
			VideoADMaxCount_LeaguePoint.set(System.Convert.ToInt32(Dic["VideoADMaxCount_LeaguePoint"]));
			VideoADMaxCount_LeaguePointReturn.set(System.Convert.ToInt32(Dic["VideoADMaxCount_LeaguePointReturn"]));
			VideoADMaxCount_Items.set(System.Convert.ToInt32(Dic["VideoADMaxCount_Items"]));
			VideoADMaxCount_DoubleReward.set(System.Convert.ToInt32(Dic["VideoADMaxCount_DoubleReward"]));
			VideoADMaxCount_WeaponTime.set(System.Convert.ToInt32(Dic["VideoADMaxCount_WeaponTime"]));
			VideoADMaxCount_Box.set(System.Convert.ToInt32(Dic["VideoADMaxCount_Box"]));
			VideoADMaxCount_LevelUp.set(System.Convert.ToInt32(Dic["VideoADMaxCount_LevelUp"]));

			// These are read last, so a parse failure anywhere earlier leaves all three untouched.
			GettingRateGold_Episode_0.set((float)System.Convert.ToDouble(Dic["GettingRateGold_Episode_0"]));
			GettingRateGold_Episode_1.set((float)System.Convert.ToDouble(Dic["GettingRateGold_Episode_1"]));
			GettingRateGold_Episode_2.set((float)System.Convert.ToDouble(Dic["GettingRateGold_Episode_2"]));
		}
	}
}
