/*
 * Holds the game's fixed prices, upgrade costs, upgrade times, experience amounts and rune costs
 * as constants and switch tables, with no state kept between calls. Each method maps a class,
 * type, level or point index to a value. The upgrade-price, upgrade-time and part-experience
 * tables return 0 for a Class missing from their switch. Per-class arrays are read through
 * Supporter.GetValueInArray, and GetExpForUpgradeWeaponAbility builds on GetEXPOfWeaponPart while
 * the other methods stand alone.
 */
using UnityEngine;
using System;

public class PriceData : MonoBehaviour {	
	/// <summary>
	/// No method in this class reads these constants, so their meaning is fixed by the code that
	/// refers to them.
	/// </summary>
	public const int	ItemPurchaseCount = 3;
	public const int	ItemPrice = 7;
	
	public const int	PriceOfCoinMissionPlay = 1;
	public const int	PriceOfCoinTraining = 1;
	public const int	PriceOfCoinRankEpisode = 1;
	public const int	PriceOfCoinMultiPlay = 1;
	public const int	PriceOfCoinNewWeapon = 0;
	
	public const int 	MonthVIP0_Count_Now = 50;
	public const int 	MonthVIP0_Count_EveryDay = 15;
	public const int 	MonthVIP1_Count_Now = 0;
	public const int 	MonthVIP1_Count_EveryDay = 0;
	public const int 	ConsumableSet_Count = 5;
	
	public const float 	MonthVIP0SaleRate = 4.0f;
	public const float 	MonthVIP1SaleRate = 0.0f;
	public const float 	ConsumableSetSaleRate = 0.3f;
	public const float 	ItemSetSaleRate = 0.3f;
	
	public const int 	ItemSetHours = 12;

	/// <summary>
	/// Charges 2 per minute of remaining time, rounded up after the float cast, which comes to 1
	/// per started 30 seconds: 90 s gives 1.5 × 2 = 3, while 100 s gives 3.33 and becomes 4; zero
	/// seconds costs 0.
	/// </summary>
	public static int GetPriceOfPurchaseTime(double RemainSeconds)
	{
		int RemainMins = 2;
		int Out = Mathf.CeilToInt((float)(RemainSeconds / 60 * RemainMins));
		
		return Out;
	}
	
	/// <summary>
	/// Types 1 to 4 cost 69 cash and type 0 is free; any other Type leaves Gold and Cash exactly as
	/// the caller passed them, so callers should initialise both.
	/// </summary>
	public static void SetPriceOfPurchaseCharacter(int Type, ref int Gold, ref int Cash)
	{
		switch(Type)
		{
			case 0: Gold = 0; 		Cash = 0; 	break;
			case 1: Gold = 0; 		Cash = 69; 	break;
			case 2: Gold = 0; 		Cash = 69; 	break;
			case 3: Gold = 0; 		Cash = 69; 	break;
			case 4: Gold = 0; 		Cash = 69; 	break;
		}
	}
	
	/// <summary>
	/// Types 0 to 29 follow one pattern: 0 is free, odd types cost only cash and even types from 2
	/// cost only gold, both rising with the type; other values leave Gold and Cash unchanged.
	/// </summary>
	public static void SetPriceOfPurchaseWeapon(int Type, ref int Gold, ref int Cash)
	{
		switch(Type)
		{
			case 0: Gold = 0; 		Cash = 0;	break;
			case 1: Gold = 0; 		Cash = 90;	break;
			case 2: Gold = 6282; 	Cash = 0;	break;
			case 3: Gold = 0; 		Cash = 185;	break;
			case 4: Gold = 11980; 	Cash = 0;	break;
			case 5: Gold = 0; 		Cash = 280;	break;
			case 6: Gold = 20255; 	Cash = 0;	break;
			case 7: Gold = 0; 		Cash = 376;	break;
			case 8: Gold = 32120; 	Cash = 0;	break;
			case 9: Gold = 0; 		Cash = 473;	break;
			case 10: Gold = 48973;	Cash = 0;	break;
			case 11: Gold = 0; 		Cash = 572;	break;
			case 12: Gold = 72739;	Cash = 0;	break;
			case 13: Gold = 0; 		Cash = 675;	break;
			case 14: Gold = 106075;	Cash = 0;	break;
			case 15: Gold = 0; 		Cash = 781;	break;
			case 16: Gold = 152647;	Cash = 0;	break;
			case 17: Gold = 0; 		Cash = 892;	break;
			case 18: Gold = 217520;	Cash = 0;	break;
			case 19: Gold = 0; 		Cash = 1008;	break;
			case 20: Gold = 307714;	Cash = 0;	break;
			case 21: Gold = 0; 		Cash = 1132;	break;
			case 22: Gold = 432964;	Cash = 0;	break;
			case 23: Gold = 0; 		Cash = 1264;	break;
			case 24: Gold = 606819;	Cash = 0;	break;
			case 25: Gold = 0; 		Cash = 1406;	break;
			case 26: Gold = 848181;	Cash = 0;	break;
			case 27: Gold = 0; 		Cash = 1560;	break;
			case 28: Gold = 1183509;Cash = 0;	break;
			case 29: Gold = 0; 		Cash = 1728;	break;
		}
	}
	
	public static int GetPriceOfUpgradeWeaponLevel(int Class, int Type, int Level)
	{
		int[] Price = null;
		
		// Integer division groups levels in threes, so levels 0–2 read entry 0, 3–5 entry 1 and
		// 15–17 entry 5 of the six-entry row; the index goes to Supporter.GetValueInArray as is.
		Level /= 3;
		
		switch(Class)
		{
			case 0: Price = new int[]{245, 489, 733, 856, 1100, 1466}; break;
			case 1: Price = new int[]{466, 932, 1398, 1631, 2097, 2796}; break;
			case 2: Price = new int[]{788, 1576, 2364, 2757, 3545, 4727}; break;
			case 3: Price = new int[]{1250, 2499, 3748, 4372, 5621, 7495}; break;
			case 4: Price = new int[]{1905, 3809, 5714, 6666, 8571, 11427}; break;
			case 5: Price = new int[]{2829, 5658, 8487, 9901, 12730, 16973}; break;
			case 6: Price = new int[]{4126, 8251, 12376, 14439, 18564, 24751}; break;
			case 7: Price = new int[]{5937, 11873, 17809, 20777, 26714, 35618}; break;
			case 8: Price = new int[]{8460, 16919, 25378, 29607, 38067, 50755}; break;
			case 9: Price = new int[]{11967, 23934, 35900, 41884, 53850, 71800}; break;
			case 10: Price = new int[]{16838, 33676, 50513, 58932, 75769, 101026}; break;
			case 11: Price = new int[]{23599, 47198, 70796, 82595, 106194, 141592}; break;
			case 12: Price = new int[]{32985, 65970, 98955, 115447, 148432, 197909}; break;
			case 13: Price = new int[]{46026, 92051, 138077, 161089, 207115, 276153}; break;
		}
		
		int Out = 0;
		if (Price != null) Out = Supporter.GetValueInArray(Level, Price);
		
		// A Type whose remainder by 2 is 1 (positive odd values, since negative odd ones give -1
		// in C#) costs 1.5 times as much, rounded up: Class 0, Type 1, Level 4 reads 489 and
		// returns 734.
		if (Type % 2 == 1) Out = Mathf.CeilToInt((float)(Out * 1.5f));

		return Out;
	}
	
	/// <summary>
	/// Only levels 5, 11 and 17, the last levels of the second, fourth and sixth blocks of three
	/// used by the level price, carry an upgrade time, and only for classes 0 to 5; every other
	/// combination returns 0.
	/// </summary>
	public static int GetTimeOfUpgradeWeaponLevel(int Class, int Level)
	{
		int Out = 0;
		
		switch(Level)
		{
			case 5:
			case 11:
			case 17:
				switch(Class)
				{
					case 0: Out = 120; break;
					case 1: Out = 900; break;
					case 2: Out = 1800; break;
					case 3: Out = 3600; break;
					case 4: Out = 5400; break;
					case 5: Out = 7200; break;
				}
				break;
		}
		
		return Out;
	}
	
	/// <summary>
	/// Each class 0 to 14 has three ability prices, picked by Point through
	/// Supporter.GetValueInArray; an unknown Class returns 0 without the lookup.
	/// </summary>
	public static int GetPriceOfUpgradeWeaponAbility(int Class, int Point)
	{
		int[] Price = null;
		
		switch(Class)
		{
			case 0: Price = new int[]{1167, 1500, 2000}; break;
			case 1: Price = new int[]{2374, 3052, 4069}; break;
			case 2: Price = new int[]{3936, 5060, 6747}; break;
			case 3: Price = new int[]{5767, 7414, 9886}; break;
			case 4: Price = new int[]{8949, 11505, 15340}; break;
			case 5: Price = new int[]{13376, 17198, 22930}; break;
			case 6: Price = new int[]{19498, 25069, 33425}; break;
			case 7: Price = new int[]{27924, 35902, 47869}; break;
			case 8: Price = new int[]{39480, 50759, 67679}; break;
			case 9: Price = new int[]{55290, 71087, 94782}; break;
			case 10: Price = new int[]{76886, 98854, 131805}; break;
			case 11: Price = new int[]{106361, 136750, 182333}; break;
			case 12: Price = new int[]{146581, 188461, 251281}; break;
			case 13: Price = new int[]{201482, 259049, 345398}; break;
			case 14: Price = new int[]{276495, 355493, 473990}; break;
		}
		
		int Out = 0;
		if (Price != null) Out = Supporter.GetValueInArray(Point, Price);
		
		return Out;
	}
	
	/// <summary>
	/// Experience a weapon part gives by class, each value about 2.1 times the one before; classes
	/// outside 0 to 14 give 0.
	/// </summary>
	public static int GetEXPOfWeaponPart(int TmpClass)
	{	
		int Out = 0;
		
		switch(TmpClass)
		{
			case 0: Out = 7; break;
			case 1: Out = 15; break;
			case 2: Out = 31; break;
			case 3: Out = 65; break;
			case 4: Out = 136; break;
			case 5: Out = 286; break;
			case 6: Out = 600; break;
			case 7: Out = 1261; break;
			case 8: Out = 2648; break;
			case 9: Out = 5560; break;
			case 10: Out = 11676; break;
			case 11: Out = 24519; break;
			case 12: Out = 51491; break;
			case 13: Out = 108131; break;
			case 14: Out = 227074; break;
		}
		
		return Out;
	}
	
	/// <summary>
	/// Builds a cumulative table from the class's part experience: 8, 20 and 39 times that value
	/// for Points 0, 1 and 2, so Class 0 (7 per part) gives 56, 140 and 273.
	/// </summary>
	public static int GetExpForUpgradeWeaponAbility(int WeaponClass, int Point)
	{
		int Now = GetEXPOfWeaponPart(WeaponClass);
		
		int[] Exp = new[]{
			(Now * 8), 
			(Now * 8 + Now * 12), 
			(Now * 8 + Now * 12  + Now * 19)
		};
		
		int Out = 0;
		if (Exp != null) Out = Supporter.GetValueInArray(Point, Exp);
		
		return Out;
	}
	
	/// <summary>
	/// Same layout as the weapon purchase table with lower amounts: type 0 free, odd types cash,
	/// even types from 2 gold, other values left untouched.
	/// </summary>
	public static void SetPriceOfPurchaseArmor(int Type, ref int Gold, ref int Cash)
	{
		switch(Type)
		{
			case 0: Gold = 0; 		Cash = 0;	break;
			case 1: Gold = 0; 		Cash = 72;	break;
			case 2: Gold = 5026; 	Cash = 0;	break;
			case 3: Gold = 0; 		Cash = 148;	break;
			case 4: Gold = 9584; 	Cash = 0;	break;
			case 5: Gold = 0; 		Cash = 224;	break;
			case 6: Gold = 16227; 	Cash = 0;	break;
			case 7: Gold = 0; 		Cash = 301;	break;
			case 8: Gold = 25744; 	Cash = 0;	break;
			case 9: Gold = 0; 		Cash = 379;	break;
			case 10: Gold = 39199;	Cash = 0;	break;
			case 11: Gold = 0; 		Cash = 458;	break;
			case 12: Gold = 58234;	Cash = 0;	break;
			case 13: Gold = 0; 		Cash = 540;	break;
			case 14: Gold = 84924;	Cash = 0;	break;
			case 15: Gold = 0; 		Cash = 625;	break;
			case 16: Gold = 122242;	Cash = 0;	break;
			case 17: Gold = 0; 		Cash = 714;	break;
			case 18: Gold = 174087;	Cash = 0;	break;
			case 19: Gold = 0; 		Cash = 807;	break;
			case 20: Gold = 246259;	Cash = 0;	break;
			case 21: Gold = 0; 		Cash = 906;	break;
			case 22: Gold = 346589;	Cash = 0;	break;
			case 23: Gold = 0; 		Cash = 1012;	break;
			case 24: Gold = 485465;	Cash = 0;	break;
			case 25: Gold = 0; 		Cash = 1125;	break;
			case 26: Gold = 678563;	Cash = 0;	break;
			case 27: Gold = 0; 		Cash = 1248;	break;
			case 28: Gold = 947477;	Cash = 0;	break;
			case 29: Gold = 0; 		Cash = 1383;	break;
		}
	}
	
	/// <summary>
	/// Returns the armor upgrade cost for classes 0 to 13 from four entries per class; unlike the
	/// weapon level price, Level indexes the row directly without being divided by three.
	/// </summary>
	public static int GetPriceOfUpgradeArmor(int Class, int Type, int Level)
	{
		int[] Price = null;
		
		switch(Class)
		{
			case 0: Price = new int[]{1173, 2346, 3518, 4691}; break;
			case 1: Price = new int[]{2237, 4473, 6709, 8946}; break;
			case 2: Price = new int[]{3781, 7562, 11343, 15124}; break;
			case 3: Price = new int[]{5996, 11992, 17988, 23983}; break;
			case 4: Price = new int[]{9142, 18284, 27425, 36567}; break;
			case 5: Price = new int[]{13579, 27157, 40735, 54313}; break;
			case 6: Price = new int[]{19801, 39602, 59403, 79203}; break;
			case 7: Price = new int[]{28495, 56989, 85483, 113977}; break;
			case 8: Price = new int[]{40604, 81208, 121812, 162416}; break;
			case 9: Price = new int[]{57440, 114880, 172320, 229760}; break;
			case 10: Price = new int[]{80821, 161641, 242461, 323281}; break;
			case 11: Price = new int[]{113273, 226546, 339819, 453092}; break;
			case 12: Price = new int[]{158328, 316655, 474982, 633309}; break;
			case 13: Price = new int[]{220922, 441844, 662766, 883687}; break;
		}
		
		int Out = 0;
		if (Price != null) Out = Supporter.GetValueInArray(Level, Price);
		
		// Same odd-Type increase as for weapons: Class 1, Type 1, Level 2 reads 6709 and returns
		// 10064.
		if (Type % 2 == 1) Out = Mathf.CeilToInt((float)(Out * 1.5f));
		
		return Out;
	}
	
	/// <summary>
	/// PurchaseType 0 selects the cheaper price and any other value the dearer one; a PurchaseClass
	/// other than 0 or 1 leaves Gold and Cash unchanged.
	/// </summary>
	public static void SetPriceOfPurchaseBox(int PurchaseClass, int PurchaseType, ref int Gold, ref int Cash)
	{
		switch(PurchaseClass)
		{
			case 0: //!< armor
				if (PurchaseType == 0) {
					Gold = 0; 		Cash = 7; 
				} else {
					Gold = 0; 		Cash = 62; 
				}
				break;
				
			case 1: //!< weapon
				if (PurchaseType == 0) {
					Gold = 0; 		Cash = 20;
				} else {
					Gold = 0; 		Cash = 178; 
				}
				break;
		}
	}
	
	public static int GetPriceSlotRune()
	{
		return 40;
	}
	
	public static int GetPriceOfSellRunes(int Class)
	{
		// The clamp prices every Class above 3 as class 2, giving 15; classes 0 to 3 give 5, 10,
		// 15 and 20, and negative values fall to the default of 9999.
		if (Class > 3) Class = 2;
		
		int Out = 0;
		switch(Class)
		{
			case 0: Out = 5; break;
			case 1: Out = 10; break;
			case 2: Out = 15; break;
			case 3: Out = 20; break;
			case 4: Out = 25; break;
			default: Out = 9999; break;
		}
		
		return Out;
	}
	
	public static int GetPriceOfComposeRunes(int Class)
	{
		// The clamp makes every Class from 1 upward cost 200 and class 0 cost 100; only negative
		// values reach the default of 500.
		if (Class > 1) Class = 1;
		
		int Out = 0;
		switch(Class)
		{
			case 0: Out = 100; break;
			case 1: Out = 200; break;
			case 2: Out = 300; break;
			case 3: Out = 400; break;
			default: Out = 500; break;
		}
		
		return Out;
	}
	
	public static float GetSuccessRateOfComposeRunes(int Class)
	{
		// With the same clamp, class 0 gives a rate of 0.7 and every higher class 0.5, while a
		// negative Class matches no case and returns 0.
		if (Class > 1) Class = 1;
		
		float Out = 0.0f;
		switch(Class)
		{
			case 0: Out = 0.7f; break;
			case 1: Out = 0.5f; break;
			case 2: Out = 0.3f; break;
			case 3: Out = 0.1f; break;
		}
		
		return Out;
	}
}
