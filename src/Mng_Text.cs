/*
 * Turns game values into display text. Most methods build a localization key by joining fixed text
 * with an enum name, number or code through CombineString, look it up with
 * Localization.instance.Get, and join the pieces with StringBuilder. GetExplanationOfAbility and
 * GetExplanationOfAllAbilities pair GetAbilityName with GetAbilityFormat into two
 * newline-separated strings of matching lines. Rune text flows from GetRuneFullAbilityValue into
 * GetRuneAbilityValue. All methods are static and keep no state; GetAbilityName and
 * GetAbilityFormat fall back to raw keys without a Localization instance, while the rest call it
 * directly.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using AvoEx;

public class Mng_Text : MonoBehaviour
{
	/// <summary>
	/// Appends the number's text to key, e.g. ("TierName", 3) gives "TierName3".
	/// </summary>
	static string CombineKey(string key, int Index)
	{
		StringBuilder combine = new StringBuilder();
		
		return combine.AppendFormat("{0}{1}", key, Index.ToString()).ToString();
	}
	
	/// <summary>
	/// Concatenates the arguments in order with no separator. No arguments give an empty string,
	/// and a null argument adds nothing. Most key building and label joining in this class goes
	/// through here.
	/// </summary>
	public static string CombineString(params string[] args)
	{
		StringBuilder combine = new StringBuilder();
		
		for(int i = 0;i < args.Length;i++)
		{
			combine.Append(args[i]);
		}
		
		return combine.ToString();
	}
	
	/// <summary>
	/// Wraps text in a Unity rich-text color tag, e.g. ("Level", "#979797FF") gives
	/// "&lt;color=#979797FF&gt;Level&lt;/color&gt;". strColor is inserted as given, so it must be a
	/// color name or hex value the tag accepts.
	/// </summary>
	public static string GetColorString(string strOrigin, string strColor)
	{
		StringBuilder combine = new StringBuilder();
		
		combine.Append("<color=");
		combine.Append(strColor);
		combine.Append(">");
		combine.Append(strOrigin);
		combine.Append("</color>");
		
		return combine.ToString();
	}
	
	/// <summary>
	/// Appends one line per stat whose bonus is strictly positive to both ref strings, so line n of
	/// the names describes line n of the values. Zero and negative bonuses are left out. Values use
	/// GetAbilityFormat with the sign shown, e.g. DamageRate 0.15 gives "+15%" and ReloadTime 0.3
	/// gives "-0.3" followed by the localized unit.
	/// </summary>
	public static void GetExplanationOfAbility(ref string strAbilityName, ref string strAbilityValue, float Damage, float DamageRate, float CriticalRate, float CriticalDamageRate, float FireDelayTime, float ReloadTime, int BulletCount, float Rebound, float Stability, float Zoom, float Health, float HealthRate, float AvoidRate, float GoldRate)
	{
		// Damage adds no newline before itself. Each later stat adds one only when the string
		// already has text, so with empty inputs the result never starts with a newline.
		if(Damage > 0)
		{
			strAbilityName += GetAbilityName(PlayerAbilityType.Damage);
			strAbilityValue += GetAbilityFormat(PlayerAbilityType.Damage, Damage, true, true, false);
		}
		
		if(DamageRate > 0)
		{
			if(!string.IsNullOrEmpty(strAbilityName))
				strAbilityName = CombineString(strAbilityName, "\n");
			
			if(!string.IsNullOrEmpty(strAbilityValue))
				strAbilityValue = CombineString(strAbilityValue, "\n");
			
			strAbilityName += GetAbilityName(PlayerAbilityType.DamageRate);
			strAbilityValue += GetAbilityFormat(PlayerAbilityType.DamageRate, DamageRate, true, true, false);
		}
		
		if(CriticalRate > 0)
		{
			if(!string.IsNullOrEmpty(strAbilityName))
				strAbilityName = CombineString(strAbilityName, "\n");
			
			if(!string.IsNullOrEmpty(strAbilityValue))
				strAbilityValue = CombineString(strAbilityValue, "\n");
			
			strAbilityName += GetAbilityName(PlayerAbilityType.CriticalRate);
			strAbilityValue += GetAbilityFormat(PlayerAbilityType.CriticalRate, CriticalRate, true, true, false);
		}
		
		if(CriticalDamageRate > 0)
		{
			if(!string.IsNullOrEmpty(strAbilityName))
				strAbilityName = CombineString(strAbilityName, "\n");
			
			if(!string.IsNullOrEmpty(strAbilityValue))
				strAbilityValue = CombineString(strAbilityValue, "\n");
			
			strAbilityName += GetAbilityName(PlayerAbilityType.CriticalDamageRate);
			strAbilityValue += GetAbilityFormat(PlayerAbilityType.CriticalDamageRate, CriticalDamageRate, true, true, false);
		}
		
		if(FireDelayTime > 0)
		{
			if(!string.IsNullOrEmpty(strAbilityName))
				strAbilityName = CombineString(strAbilityName, "\n");
			
			if(!string.IsNullOrEmpty(strAbilityValue))
				strAbilityValue = CombineString(strAbilityValue, "\n");
			
			strAbilityName += GetAbilityName(PlayerAbilityType.FireDelayTime);
			strAbilityValue += GetAbilityFormat(PlayerAbilityType.FireDelayTime, FireDelayTime, true, true, false);
		}
		
		if(ReloadTime > 0)
		{
			if(!string.IsNullOrEmpty(strAbilityName))
				strAbilityName = CombineString(strAbilityName, "\n");
			
			if(!string.IsNullOrEmpty(strAbilityValue))
				strAbilityValue = CombineString(strAbilityValue, "\n");
			
			strAbilityName += GetAbilityName(PlayerAbilityType.ReloadTime);
			strAbilityValue += GetAbilityFormat(PlayerAbilityType.ReloadTime, ReloadTime, true, true, false);
		}
		
		// BulletCount is an int passed where GetAbilityFormat takes a float; it converts
		// implicitly.
		if(BulletCount > 0)
		{
			if(!string.IsNullOrEmpty(strAbilityName))
				strAbilityName = CombineString(strAbilityName, "\n");
			
			if(!string.IsNullOrEmpty(strAbilityValue))
				strAbilityValue = CombineString(strAbilityValue, "\n");
			
			strAbilityName += GetAbilityName(PlayerAbilityType.BulletCount);
			strAbilityValue += GetAbilityFormat(PlayerAbilityType.BulletCount, BulletCount, true, true, false);
		}
		
		if(Rebound > 0)
		{
			if(!string.IsNullOrEmpty(strAbilityName))
				strAbilityName = CombineString(strAbilityName, "\n");
			
			if(!string.IsNullOrEmpty(strAbilityValue))
				strAbilityValue = CombineString(strAbilityValue, "\n");
			
			strAbilityName += GetAbilityName(PlayerAbilityType.Rebound);
			strAbilityValue += GetAbilityFormat(PlayerAbilityType.Rebound, Rebound, true, true, false);
		}
		
		if(Stability > 0)
		{
			if(!string.IsNullOrEmpty(strAbilityName))
				strAbilityName = CombineString(strAbilityName, "\n");
			
			if(!string.IsNullOrEmpty(strAbilityValue))
				strAbilityValue = CombineString(strAbilityValue, "\n");
			
			strAbilityName += GetAbilityName(PlayerAbilityType.Stability);
			strAbilityValue += GetAbilityFormat(PlayerAbilityType.Stability, Stability, true, true, false);
		}
		
		if(Zoom > 0)
		{
			if(!string.IsNullOrEmpty(strAbilityName))
				strAbilityName = CombineString(strAbilityName, "\n");
			
			if(!string.IsNullOrEmpty(strAbilityValue))
				strAbilityValue = CombineString(strAbilityValue, "\n");
			
			strAbilityName += GetAbilityName(PlayerAbilityType.Zoom);
			strAbilityValue += GetAbilityFormat(PlayerAbilityType.Zoom, Zoom, true, true, false);
		}
		
		if(Health > 0)
		{
			if(!string.IsNullOrEmpty(strAbilityName))
				strAbilityName = CombineString(strAbilityName, "\n");
			
			if(!string.IsNullOrEmpty(strAbilityValue))
				strAbilityValue = CombineString(strAbilityValue, "\n");
			
			strAbilityName += GetAbilityName(PlayerAbilityType.Health);
			strAbilityValue += GetAbilityFormat(PlayerAbilityType.Health, Health, true, true, false);
		}
		
		if(HealthRate > 0)
		{
			if(!string.IsNullOrEmpty(strAbilityName))
				strAbilityName = CombineString(strAbilityName, "\n");
			
			if(!string.IsNullOrEmpty(strAbilityValue))
				strAbilityValue = CombineString(strAbilityValue, "\n");
			
			strAbilityName += GetAbilityName(PlayerAbilityType.HealthRate);
			strAbilityValue += GetAbilityFormat(PlayerAbilityType.HealthRate, HealthRate, true, true, false);
		}
		
		if(AvoidRate > 0)
		{
			if(!string.IsNullOrEmpty(strAbilityName))
				strAbilityName = CombineString(strAbilityName, "\n");
			
			if(!string.IsNullOrEmpty(strAbilityValue))
				strAbilityValue = CombineString(strAbilityValue, "\n");
			
			strAbilityName += GetAbilityName(PlayerAbilityType.AvoidRate);
			strAbilityValue += GetAbilityFormat(PlayerAbilityType.AvoidRate, AvoidRate, true, true, false);
		}
		
		if(GoldRate > 0)
		{
			if(!string.IsNullOrEmpty(strAbilityName))
				strAbilityName = CombineString(strAbilityName, "\n");
			
			if(!string.IsNullOrEmpty(strAbilityValue))
				strAbilityValue = CombineString(strAbilityValue, "\n");
			
			strAbilityName += GetAbilityName(PlayerAbilityType.GoldRate);
			strAbilityValue += GetAbilityFormat(PlayerAbilityType.GoldRate, GoldRate, true, true, false);
		}
	}
	
	/// <summary>
	/// Replaces both ref strings, rather than appending to them, with a full stat sheet. It lists
	/// twelve abilities in fixed order without a sign, then two computed lines: fourteen
	/// newline-joined lines in all. DamageRate and HealthRate are not listed, and the Health line
	/// shows PA.MaxHealth.
	/// </summary>
	public static void GetExplanationOfAllAbilities(ref string strAbilityName, ref string strAbilityValue, PlayerAbilities PA)
	{
		List<string> listName = new List<string>();
		List<string> listValue = new List<string>();
		
		// Ability List
		listName.Add(GetAbilityName(PlayerAbilityType.Damage));
		listValue.Add(GetAbilityFormat(PlayerAbilityType.Damage, PA.Damage, false, true, false));
		
		listName.Add(GetAbilityName(PlayerAbilityType.CriticalRate));
		listValue.Add(GetAbilityFormat(PlayerAbilityType.CriticalRate, PA.CriticalRate, false, true, false));
		
		listName.Add(GetAbilityName(PlayerAbilityType.CriticalDamageRate));
		listValue.Add(GetAbilityFormat(PlayerAbilityType.CriticalDamageRate, PA.CriticalDamageRate, false, true, false));
		
		listName.Add(GetAbilityName(PlayerAbilityType.FireDelayTime));
		listValue.Add(GetAbilityFormat(PlayerAbilityType.FireDelayTime, PA.FireDelayTime, false, true, false));
		
		listName.Add(GetAbilityName(PlayerAbilityType.ReloadTime));
		listValue.Add(GetAbilityFormat(PlayerAbilityType.ReloadTime, PA.ReloadTime, false, true, false));
		
		listName.Add(GetAbilityName(PlayerAbilityType.BulletCount));
		listValue.Add(GetAbilityFormat(PlayerAbilityType.BulletCount, PA.BulletCount, false, true, false));
		
		listName.Add(GetAbilityName(PlayerAbilityType.Rebound));
		listValue.Add(GetAbilityFormat(PlayerAbilityType.Rebound, PA.Rebound, false, true, false));
		
		listName.Add(GetAbilityName(PlayerAbilityType.Stability));
		listValue.Add(GetAbilityFormat(PlayerAbilityType.Stability, PA.Stability, false, true, false));
		
		listName.Add(GetAbilityName(PlayerAbilityType.Zoom));
		listValue.Add(GetAbilityFormat(PlayerAbilityType.Zoom, PA.Zoom, false, true, false));
		
		listName.Add(GetAbilityName(PlayerAbilityType.Health));
		listValue.Add(GetAbilityFormat(PlayerAbilityType.Health, PA.MaxHealth, false, true, false));
		
		listName.Add(GetAbilityName(PlayerAbilityType.AvoidRate));
		listValue.Add(GetAbilityFormat(PlayerAbilityType.AvoidRate, PA.AvoidRate, false, true, false));
		
		listName.Add(GetAbilityName(PlayerAbilityType.GoldRate));
		listValue.Add(GetAbilityFormat(PlayerAbilityType.GoldRate, PA.GoldRate, false, true, false));
		
		// Additional info
		listName.Add("60 Second Total Damage");
		// This label and the next one are literal text that does not go through Localization.
		// Damage over 60 seconds is shown with up to three decimals, e.g. 1520.25 stays "1520.25"
		// and 300 gives "300".
		listValue.Add(PA.GetTotalDamage(60).ToString("0.###"));
		
		listName.Add("60 Second Total Fire Count");
		listValue.Add(PA.GetFireCountInSecond(60).ToString());
		
		// Make Name String
		StringBuilder strname = new StringBuilder();
		
		for(int i = 0;i < listName.Count;i++)
		{
			strname.Append(listName[i]);
			
			// A separator goes only between items, so the last line has no trailing newline.
			if(i < listName.Count-1)
				strname.Append("\n");
		}
		strAbilityName = strname.ToString();
		
		// Make Value String
		StringBuilder strValue = new StringBuilder();
		
		for(int i = 0;i < listValue.Count;i++)
		{
			strValue.Append(listValue[i]);
			
			if(i < listValue.Count-1)
				strValue.Append("\n");
		}
		strAbilityValue = strValue.ToString();
	}
	
	/// <summary>
	/// Maps a stat to its key "PlayerAbility_&lt;stat&gt;" and translates it. Without a
	/// Localization instance the raw key is returned, so some text still shows. A type with no case
	/// leaves the key empty.
	/// </summary>
	public static string GetAbilityName(PlayerAbilityType playerabilityType)
	{
		string key = string.Empty;
		switch(playerabilityType)
		{
		case PlayerAbilityType.Damage: key = "PlayerAbility_Damage"; break;
		case PlayerAbilityType.DamageRate: key = "PlayerAbility_DamageRate"; break;
		case PlayerAbilityType.CriticalRate: key = "PlayerAbility_CriticalRate"; break;
		case PlayerAbilityType.CriticalDamageRate: key = "PlayerAbility_CriticalDamageRate"; break;
		case PlayerAbilityType.FireDelayTime: key = "PlayerAbility_FireDelayTime"; break;
		case PlayerAbilityType.ReloadTime: key = "PlayerAbility_ReloadTime"; break;
		case PlayerAbilityType.BulletCount: key = "PlayerAbility_BulletCount"; break;
		case PlayerAbilityType.Rebound: key = "PlayerAbility_Rebound"; break;
		case PlayerAbilityType.Stability: key = "PlayerAbility_Stability"; break;
		case PlayerAbilityType.Zoom: key = "PlayerAbility_Zoom"; break;
		case PlayerAbilityType.Health: key = "PlayerAbility_Health"; break;
		case PlayerAbilityType.HealthRate: key = "PlayerAbility_HealthRate"; break;
		case PlayerAbilityType.AvoidRate: key = "PlayerAbility_AvoidRate"; break;
		case PlayerAbilityType.GoldRate: key = "PlayerAbility_GoldRate"; break;
		}

		if(Localization.instance != null)
			return Localization.instance.Get(key);
		else
			return key;
	}
	
	/// <summary>
	/// Builds a stat value from up to six pieces in this order: "(", a sign, an "x" prefix, the
	/// number, a unit suffix, ")". The sign is fixed per stat, not taken from Value: FireDelayTime,
	/// ReloadTime and Rebound always get "-", the rest "+". Rates are stored as fractions and shown
	/// times 100, e.g. CriticalRate 0.05 with ShowVariation gives "+5%", and Zoom 2 gives "x2".
	/// </summary>
	public static string GetAbilityFormat(PlayerAbilityType playerabilityType, float Value, bool ShowVariation = false, bool ShowUnit = true, bool ShowBracket = false)
	{
		string strFormat = string.Empty;
		List<string> listStrFormat = new List<string>();
		
		// Open Bracket
		if(ShowBracket)
			listStrFormat.Add("(");
		
		// Variation
		if(ShowVariation)
		{
			strFormat = string.Empty;
			switch(playerabilityType)
			{
			case PlayerAbilityType.Damage: strFormat = "+"; break;
			case PlayerAbilityType.DamageRate: strFormat = "+"; break;
			case PlayerAbilityType.CriticalRate: strFormat = "+"; break;
			case PlayerAbilityType.CriticalDamageRate: strFormat = "+"; break;
			case PlayerAbilityType.FireDelayTime: strFormat = "-"; break;
			case PlayerAbilityType.ReloadTime: strFormat = "-"; break;
			case PlayerAbilityType.BulletCount: strFormat = "+"; break;
			case PlayerAbilityType.Rebound: strFormat = "-"; break;
			case PlayerAbilityType.Stability: strFormat = "+"; break;
			case PlayerAbilityType.Zoom: strFormat = "+"; break;
			case PlayerAbilityType.Health: strFormat = "+"; break;
			case PlayerAbilityType.HealthRate: strFormat = "+"; break;
			case PlayerAbilityType.AvoidRate: strFormat = "+"; break;
			case PlayerAbilityType.GoldRate: strFormat = "+"; break;
			}
			
			if(!string.IsNullOrEmpty(strFormat))
				listStrFormat.Add(strFormat);
		}
		
		// Unit / Added Text
		if(ShowUnit)
		{
			strFormat = string.Empty;
			
			switch(playerabilityType)
			{
			case PlayerAbilityType.Zoom: strFormat = "x"; break;
			}
			
			if(!string.IsNullOrEmpty(strFormat))
				listStrFormat.Add(strFormat);
		}
		
		// Value
		strFormat = string.Empty;
		switch(playerabilityType)
		{
		// Whole number with group separators from the current culture, e.g. 12345.6 becomes
		// "12,346" in an English culture.
		case PlayerAbilityType.Damage: strFormat = Value.ToString("#,##0"); break;
		case PlayerAbilityType.DamageRate: strFormat = (Value*100).ToString("0.##"); break;
		case PlayerAbilityType.CriticalRate: strFormat = (Value*100).ToString("0.##"); break;
		case PlayerAbilityType.CriticalDamageRate: strFormat = (Value*100).ToString("0.##"); break;
		case PlayerAbilityType.FireDelayTime: strFormat = Value.ToString("0.##"); break;
		case PlayerAbilityType.ReloadTime: strFormat = Value.ToString("0.##"); break;
		case PlayerAbilityType.BulletCount: strFormat = Value.ToString(); break;
		case PlayerAbilityType.Rebound: strFormat = (Value*100).ToString("0.##"); break;
		case PlayerAbilityType.Stability: strFormat = (Value*100).ToString("0.##"); break;
		case PlayerAbilityType.Zoom: strFormat = Value.ToString("0.##"); break;
		// This pattern has no required digit, so 0 formats as an empty string and the check below
		// drops it. 1500.5 gives "1,500.5".
		case PlayerAbilityType.Health: strFormat = Value.ToString("#,###.##"); break;
		case PlayerAbilityType.HealthRate: strFormat = (Value*100).ToString("0.##"); break;
		case PlayerAbilityType.AvoidRate: strFormat = (Value*100).ToString("0.##"); break;
		case PlayerAbilityType.GoldRate: strFormat = (Value*100).ToString("0.##"); break;
		}
		
		if(!string.IsNullOrEmpty(strFormat))
			listStrFormat.Add(strFormat);
		
		// Unit
		if(ShowUnit)
		{
			strFormat = string.Empty;
			switch(playerabilityType)
			{
			case PlayerAbilityType.DamageRate: strFormat = "%"; break;
			case PlayerAbilityType.CriticalRate: strFormat = "%"; break;
			case PlayerAbilityType.CriticalDamageRate: strFormat = "%"; break;
			// Both time stats use the same unit key "UnitFireSpeed", falling back to the key text
			// when no Localization instance exists.
			case PlayerAbilityType.FireDelayTime: 
				if(Localization.instance != null)
					strFormat = Localization.instance.Get("UnitFireSpeed");
				else
					strFormat = "UnitFireSpeed";
				break;
			case PlayerAbilityType.ReloadTime: 
				if(Localization.instance != null)
					strFormat = Localization.instance.Get("UnitFireSpeed");
				else
					strFormat = "UnitFireSpeed";
				break;
			case PlayerAbilityType.HealthRate: strFormat = "%"; break;
			case PlayerAbilityType.AvoidRate: strFormat = "%"; break;
			case PlayerAbilityType.GoldRate: strFormat = "%"; break;
			}
			
			if(!string.IsNullOrEmpty(strFormat))
				listStrFormat.Add(strFormat);
		}
		
		// Close Bracket
		if(ShowBracket)
			listStrFormat.Add(")");
		
		// Make return string
		StringBuilder strReturn = new StringBuilder();
		for(int i = 0;i < listStrFormat.Count;i++)
		{
			strReturn.Append(listStrFormat[i]);
		}
		
		return strReturn.ToString();
	}
	
	/// <summary>
	/// Always bracketed. "+" is added only for zero or positive values; negatives show their own
	/// minus. Health shows the raw number, and AvoidRate is times 100 with no percent sign: Health
	/// 12.5 gives "(+12.5)" and AvoidRate -0.03 gives "(-3)". Any other stat yields only the
	/// brackets and sign.
	/// </summary>
	public static string GetAbilityFormatArmorOption(PlayerAbilityType playerabilityType, float Value)
	{
		string strFormat = string.Empty;
		List<string> listStrFormat = new List<string>();
		
		// Open Bracket
		listStrFormat.Add("(");
		
		if(Value >= 0)
			listStrFormat.Add("+");
		
		strFormat = string.Empty;
		switch(playerabilityType)
		{
		case PlayerAbilityType.Health: strFormat = Value.ToString("0.##"); break;
		case PlayerAbilityType.AvoidRate: strFormat = (Value*100).ToString("0.##"); break;
		}
		listStrFormat.Add(strFormat);
		
		// Close Bracket
		listStrFormat.Add(")");
		
		// Make return string
		StringBuilder strReturn = new StringBuilder();
		for(int i = 0;i < listStrFormat.Count;i++)
		{
			strReturn.Append(listStrFormat[i]);
		}
		
		return strReturn.ToString();
	}
	
	/// <summary>
	/// Looks up "LeagueName&lt;League&gt;" and "TierName&lt;Tier&gt;" and joins them with a space.
	/// It calls Localization.instance directly, so the instance must exist.
	/// </summary>
	public static string GetLeagueTierName(int League, int Tier)
	{
		string strLeague = Localization.instance.Get(CombineString("LeagueName", League.ToString()));
		string strTier = Localization.instance.Get(CombineString("TierName", Tier.ToString()));
		
		return CombineString(strLeague, " ", strTier);
	}
	
	/// <summary>
	/// Level is zero-based and shown plus one, after a grey "UserLevel" label. Type picks the cap
	/// at which "MAX" replaces the number: Level 29 for type 0, 18 for type 1, 4 for type 2. For
	/// example, type 1 shows "18" for Level 17 and "MAX" for Level 18. Other types never show MAX.
	/// </summary>
	public static string GetFormatOfLevel(int Level, int Type)
	{
		string Format = Localization.instance.Get("UserLevel");
		Format = GetColorString(Format, "#979797FF");
		
		string Value = (Level+1).ToString();
		switch(Type)
		{
		case 0:
			if(Level >= 29) Value = "MAX";
			break;
		case 1:
			if(Level >= 18) Value = "MAX";
			break;
		case 2:
			if(Level >= 4) Value = "MAX";
			break;
		}
		
		return CombineString(Format, " ", Value);
	}
	
	/// <summary>
	/// Zero-based class to label: 0 gives "x1".
	/// </summary>
	public static string GetFormatOfClass(int TmpClass)
	{
		return CombineString("x", (TmpClass+1).ToString());
	}
	
	public static string GetFormatExp(int Exp)
	{
		// N0 rounds to a whole number with group separators, e.g. 12500 gives "XP 12,500" in an
		// English culture.
		return CombineString("XP ", Exp.ToString("N0"));
	}
	
	public static string GetAchievementGoal(AchievementType achievementType, int MaxValue)
	{
		// The key is "A_" followed by the enum member's name, so renaming an AchievementType
		// member changes which key is looked up.
		string strKey = CombineString("A_", achievementType.ToString());
		string GoalText = CombineString(Localization.instance.Get(strKey));
		return GoalText;
	}
	
	public static string GetStageQuestGoal(StageQuestType questType, float GoalValue)
	{
		// HitRate and HealthRate goals are fractions and become percentages here; every other type
		// is shown as given.
		switch(questType)
		{
		case StageQuestType.Clear:									break;	
		
		case StageQuestType.ShotHead:								break;	
																	
		case StageQuestType.HitRate:		GoalValue *= 100;		break;	
																	
		case StageQuestType.HealthRate:		GoalValue *= 100;		break;	
																	
		case StageQuestType.LimitTime:								break;	
																	
		case StageQuestType.LimitBullet:							break;	
																	
		case StageQuestType.UseConsumableItems_Bazooka:				break;	
																	
		case StageQuestType.UseConsumableItems_Heal:				break;	
																	
		case StageQuestType.UseConsumableItems_Slow:				break;
		}
		
		// The key is "StageQuest" plus the enum's integer value, so reordering StageQuestType
		// changes which text is used. The translated text is a composite format whose {0} receives
		// the goal rounded to a whole number, e.g. HitRate 0.75 fills in "75".
		string LocalizeKey = Localization.instance.Get(CombineString("StageQuest", ((int)questType).ToString()));
		return string.Format(LocalizeKey, GoalValue.ToString("N0"));
	}
	
	/// <summary>
	/// Rune types 0 to 5 map to their name keys; other values look up an empty key.
	/// </summary>
	public static string GetRuneAbilityName(int RuneType)
	{
		string strRetrun = string.Empty;
		switch(RuneType)
		{
		case 0: strRetrun = "RuneName_Bullet"; break;
		case 1: strRetrun = "RuneName_Skull"; break;
		case 2: strRetrun = "RuneName_Reload"; break;
		case 3: strRetrun = "RuneName_Heart"; break;
		case 4: strRetrun = "RuneName_Lucky"; break;
		case 5: strRetrun = "RuneName_GoldBonus"; break;
		}
		return Localization.instance.Get(strRetrun);
	}
	
	/// <summary>
	/// Builds a rune's description from values chosen by its type and looked up by its class. An
	/// optional first line gives a trigger chance or an interval, then GetRuneAbilityValue supplies
	/// the effect line. Only Bullet and Reload have a chance and only Heart has an interval; the
	/// others give just the effect line.
	/// </summary>
	public static string GetRuneFullAbilityValue(Rune rune)
	{
		float fCreationTime = 0;
		float fCreationInterval = 0;
		float fOption = 0;
		
		switch(rune.Type.get())
		{
		// Bullet
		case 0:
			fCreationTime = Supporter.GetValueInArray(rune.Class.get(), AbilitiesData.RuneAbility_BonusDamage_Rate);
			fOption = Supporter.GetValueInArray(rune.Class.get(), AbilitiesData.RuneAbility_BonusDamage_AddDamageRate);
			break;
		// Skull
		case 1:
			fOption = Supporter.GetValueInArray(rune.Class.get(), AbilitiesData.RuneAbility_CriticalRate_CriticalRate);
			break;
		// Reload
		case 2:
			fCreationTime = Supporter.GetValueInArray(rune.Class.get(), AbilitiesData.RuneAbility_ReduceReloadTime_Rate);
			fOption = Supporter.GetValueInArray(rune.Class.get(), AbilitiesData.RuneAbility_ReduceReloadTime_TimeRate);
			break;
		// Heart
		case 3:
			fCreationInterval = AbilitiesData.RuneAbility_Heal_TimeInterval;
			fOption = Supporter.GetValueInArray(rune.Class.get(), AbilitiesData.RuneAbility_Heal_HealRate);
			break;
		// Lucky
		case 4:
			fOption = Supporter.GetValueInArray(rune.Class.get(), AbilitiesData.RuneAbility_AvoidRate_AvoidRate);
			break;
		// GoldBonus
		case 5:
			fOption = Supporter.GetValueInArray(rune.Class.get(), AbilitiesData.RuneAbility_BonusGold_GoldBonusRate);
			break;
		}
		
		string strResult = string.Empty;
		// The chance is a fraction shown as a percent with one decimal, e.g. 0.05 fills in "5". It
		// wins over the interval if both were set.
		if(fCreationTime > 0)
		{
			strResult = string.Format(Localization.instance.Get("RuneAbility_OccurrenceProbability"), (fCreationTime*100).ToString("0.#"));
		}
		else if(fCreationInterval > 0)
		{
			strResult = string.Format(Localization.instance.Get("RuneAbility_OccurrenceIntervalTime"), fCreationInterval.ToString("0.#"));
		}
		
		// A newline is added only when a first line exists, so single-line runes have no leading
		// blank line.
		if(!string.IsNullOrEmpty(strResult))
			strResult = CombineString(strResult, "\n");
		
		strResult = CombineString(strResult, GetRuneAbilityValue(rune.Type.get(), fOption));
		
		return strResult;
	}
	
	/// <summary>
	/// Every listed type scales Option by 100 and adds a fixed sign and "%", e.g. type 2 with 0.1
	/// gives the Reload text followed by " -10%". For an unlisted type, Option stays unscaled and
	/// no sign is added.
	/// </summary>
	public static string GetRuneAbilityValue(int RuneType, float Option)
	{
		string strResult = string.Empty;
		string strPrefix = string.Empty;
		
		switch(RuneType)
		{
		case 0: strResult = "RuneAbility_Bullet"; strPrefix = "+"; Option *= 100; break;
		case 1: strResult = "RuneAbility_Skull"; strPrefix = "+"; Option *= 100; break;
		case 2: strResult = "RuneAbility_Reload"; strPrefix = "-"; Option *= 100; break;
		case 3: strResult = "RuneAbility_Heart"; strPrefix = "+"; Option *= 100; break;
		case 4: strResult = "RuneAbility_Lucky"; strPrefix = "+"; Option *= 100; break;
		case 5: strResult = "RuneAbility_GoldBonus"; strPrefix = "+"; Option *= 100; break;
		}
		
		string strReturn = CombineString(Localization.instance.Get(strResult), " ", strPrefix, Option.ToString("0.#"), "%");
		
		return strReturn;
	}
	
	/// <summary>
	/// Returns the key itself, not its translation, unlike the other lookups here. Indexes outside
	/// 0 to 11 give an empty string.
	/// </summary>
	public static string GetNameOfTip(int TipIndex)
	{
		string strTipName = string.Empty;
		switch(TipIndex)
		{
		case 0: strTipName = "Tip_Grip_Android"; break;
		case 1: strTipName = "Tip_HeadShot"; break;
		case 2: strTipName = "Tip_ChangeTarget"; break;
		case 3: strTipName = "Tip_Avoid"; break;
		case 4: strTipName = "Tip_PurchaseCharacter"; break;
		case 5: strTipName = "Tip_PurchaseWeapon"; break;
		case 6: strTipName = "Tip_UpgradeWeapon"; break;
		case 7: strTipName = "Tip_UpgradeWeaponSpecial"; break;
		case 8: strTipName = "Tip_PurchaseArmor"; break;
		case 9: strTipName = "Tip_UpgradeArmor"; break;
		case 10: strTipName = "Tip_PurchaseRune"; break;
		case 11: strTipName = "Tip_PurchaseConsumableItems"; break;
		}
		
		return strTipName;
	}
	
	/// <summary>
	/// Sets both keys for the goal type, then translates them in place. For a goal type with no
	/// case, the strings the caller passed in are translated as if they were keys.
	/// </summary>
	public static void SetGoalAndExplanation(PlayGoalType goaltype, ref string strGoal, ref string strGoalExplanation)
	{
		switch(goaltype)
		{
		case PlayGoalType.KillAll: strGoal = "Goal_KillAll"; strGoalExplanation = "GoalEx_KillAll"; break;
		case PlayGoalType.Bomber: strGoal = "Goal_Bomber"; strGoalExplanation = "GoalEx_Bomber"; break;
		case PlayGoalType.SaveTeamLeader: strGoal = "Goal_SaveTeamLeader"; strGoalExplanation = "GoalEx_SaveTeamLeader"; break;
		case PlayGoalType.WithSniper: strGoal = "Goal_WithSniper"; strGoalExplanation = "GoalEx_WithSniper"; break;
		case PlayGoalType.Researcher: strGoal = "Goal_Researcher"; strGoalExplanation = "GoalEx_Researcher"; break;
		case PlayGoalType.BombObject: strGoal = "Goal_BombObject"; strGoalExplanation = "GoalEx_BombObject"; break;
		case PlayGoalType.SaveObject: strGoal = "Goal_SaveObject"; strGoalExplanation = "GoalEx_SaveObject"; break;
		case PlayGoalType.Barrel: strGoal = "Goal_Barrel"; strGoalExplanation = "GoalEx_Barrel"; break;
		case PlayGoalType.RunAway: strGoal = "Goal_RunAway"; strGoalExplanation = "GoalEx_RunAway"; break;
		case PlayGoalType.MiddileBoss: strGoal = "Goal_MiddileBoss"; strGoalExplanation = "GoalEx_MiddileBoss"; break;
		case PlayGoalType.Boss: strGoal = "Goal_Boss"; strGoalExplanation = "GoalEx_Boss"; break;
		}
		strGoal = Localization.instance.Get(strGoal);
		strGoalExplanation = Localization.instance.Get(strGoalExplanation);
	}
	
	public static string GetCountryName(string strFlag)
	{
		// The key is "Flag_" followed by the flag code as passed.
		return Localization.instance.Get(CombineString("Flag_", strFlag));
	}
	
	/// <summary>
	/// Shows both sizes through Supporter.GetMB with one decimal, then the ratio as a whole
	/// percent, e.g. half done ends in "(50%)". The division is in float, so a total of 0 gives NaN
	/// or infinity instead of throwing.
	/// </summary>
	public static string GetFormatDownloadProgress(long CurrentFileSize, long TotalFileSize)
	{
		float fProgressValue = (float)CurrentFileSize / (float)TotalFileSize;
		string str = CombineString(Supporter.GetMB(CurrentFileSize).ToString("N1"), "MB", " / ", Supporter.GetMB(TotalFileSize).ToString("N1"), "MB");
		str = CombineString(str, " (", (fProgressValue*100).ToString("N0"), "%)");
		
		return str;
	}
}
