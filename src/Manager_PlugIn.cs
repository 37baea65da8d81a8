/*
 * Central lookup for store-dependent values: package names, download links, in-app product IDs,
 * achievement IDs, shop slot quantities and display prices. Most lookups switch on
 * AManager.instance.marketType, so the same call gives different results per market build. Prices
 * and currency instead switch on the current Localization language. GetProductType maps a store
 * product ID back to its index by calling GetProductID for each index in turn. Inputs with no
 * matching case fall through to string.Empty or 0 rather than throwing.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class Manager_PlugIn : MonoBehaviour
{
	/// <summary>
	/// Returns the application package ID for the given market. publisherType is not read. Markets
	/// other than Apple, Google and OneStore return string.Empty.
	/// </summary>
	public static string GetPackageName(PublisherType publisherType, MarketType marketType)
	{
		string PackageName = string.Empty;
		switch(marketType)
		{
			case MarketType.Apple:
				PackageName = "com.samplepub.snipergirls.global";
				break;
			case MarketType.Google:
				PackageName = "com.sniper.shot.assassin.kill.skill.assault.shoot.hunt.fury.enemy.bravo.contract.google";
				break;
			case MarketType.OneStore:
				PackageName = "com.samplepub.snipergirls.onestore";
				break;
		}
		return PackageName;
	}

	/// <summary>
	/// Unlike GetPackageName, this takes the market from AManager.instance rather than from an
	/// argument. Each of the three markets maps to its own store page link, and any other market
	/// gives string.Empty.
	/// </summary>
	public static string GetDownloadURL()
	{
		string retValue = string.Empty;
		switch(AManager.instance.marketType)
		{
			case MarketType.Google:
				retValue = "https://play.google.com/store/apps/details?id=com.sniper.shot.assassin.kill.skill.assault.shoot.hunt.fury.enemy.bravo.contract.google";
				break;
			case MarketType.Apple:
				retValue = "https://itunes.apple.com/app/id1163659823";
				break;
			case MarketType.OneStore:
				retValue = "http://onesto.re/0000708325";
				break;
		}
		return retValue;
	}

	public static string GetBillingBase64RSA()
	{
		return "YOUR_BILLING_BASE64_RSA_PUBLIC_KEY";
	}

	/// <summary>
	/// Reverse lookup of GetProductID for the current market. It tries indexes 0 to 11 in order and
	/// returns the first whose ID equals productID, using an ordinal, case-sensitive comparison.
	/// With no match the result is 0, the same as a match on index 0, so the return value alone
	/// does not show whether the ID was found.
	/// </summary>
	public static int GetProductType(string productID)
	{
		int retValue = 0;
		for(int i=0; i<12; i++)
		{
			// Indexes whose ID is string.Empty can only match an empty productID, and the loop
			// stops at the first index that matches.
			if(string.Equals(productID, GetProductID(i)))
			{
				retValue = i;
				break;
			}
		}
		return retValue;
	}
	/// <summary>
	/// productType is an int compared against ProductType values cast to int, so callers may pass
	/// either the enum cast or a raw index. Google and Apple share one set of reverse-domain IDs
	/// through the fall-through case. An unknown index or market leaves string.Empty.
	/// </summary>
	public static string GetProductID(int productType)
	{
		string retValue = string.Empty;
		switch(AManager.instance.marketType)
		{
			case MarketType.Google:
			case MarketType.Apple:
				switch(productType)
				{
					case (int)ProductType.Cash_0:
						retValue = "com.samplepub.snipergirls.cash0";
						break;
					case (int)ProductType.Cash_1:
						retValue = "com.samplepub.snipergirls.cash1";
						break;
					case (int)ProductType.Cash_2:
						retValue = "com.samplepub.snipergirls.cash2";
						break;
					case (int)ProductType.Cash_3:
						retValue = "com.samplepub.snipergirls.cash3";
						break;
					case (int)ProductType.Cash_4:
						retValue = "com.samplepub.snipergirls.cash4";
						break;
					case (int)ProductType.Cash_5:
						retValue = "com.samplepub.snipergirls.cash5";
						break;
					case (int)ProductType.ConsumarbleItems:
						retValue = "com.samplepub.snipergirls.consumarbleitems";
						break;
					case (int)ProductType.MonthVip_0:
						retValue = "com.samplepub.snipergirls.monthvip0";
						break;
					case (int)ProductType.MonthVip_1:
						retValue = "com.samplepub.snipergirls.monthvip1";
						break;
					case (int)ProductType.ItemSet_0:
						retValue = "com.samplepub.snipergirls.itemset0";
						break;
					case (int)ProductType.ItemSet_1:
						retValue = "com.samplepub.snipergirls.itemset1";
						break;
					case (int)ProductType.ItemSet_2:
						retValue = "com.samplepub.snipergirls.itemset2";
						break;
					case (int)ProductType.ItemSet_3:
						retValue = "com.samplepub.snipergirls.itemset3";
						break;
					case (int)ProductType.ItemSet_4:
						retValue = "com.samplepub.snipergirls.itemset4";
						break;
					case (int)ProductType.ItemSet_5:
						retValue = "com.samplepub.snipergirls.itemset5";
						break;
					case (int)ProductType.ItemSet_6:
						retValue = "com.samplepub.snipergirls.itemset6";
						break;
					case (int)ProductType.ItemSet_7:
						retValue = "com.samplepub.snipergirls.itemset7";
						break;
					case (int)ProductType.ItemSet_8:
						retValue = "com.samplepub.snipergirls.itemset8";
						break;
					case (int)ProductType.ItemSet_9:
						retValue = "com.samplepub.snipergirls.itemset9";
						break;
				}
				break;
			// OneStore uses numeric product codes instead of reverse-domain IDs. ItemSet_3 through
			// ItemSet_9 map to string.Empty, so those products have no OneStore ID, and
			// GetProductType returns 0 for them.
			case MarketType.OneStore:
				switch(productType)
				{
					case (int)ProductType.Cash_0:
						retValue = "0910065102";
						break;
					case (int)ProductType.Cash_1:
						retValue = "0910065103";
						break;
					case (int)ProductType.Cash_2:
						retValue = "0910065104";
						break;
					case (int)ProductType.Cash_3:
						retValue = "0910065105";
						break;
					case (int)ProductType.Cash_4:
						retValue = "0910065106";
						break;
					case (int)ProductType.Cash_5:
						retValue = "0910065107";
						break;
					case (int)ProductType.ConsumarbleItems:
						retValue = "0910065108";
						break;
					case (int)ProductType.MonthVip_0:
						retValue = "0910065109";
						break;
					case (int)ProductType.MonthVip_1:
						retValue = "0910065110";
						break;
					case (int)ProductType.ItemSet_0:
						retValue = "0910065112";
						break;
					case (int)ProductType.ItemSet_1:
						retValue = "0910065111";
						break;
					case (int)ProductType.ItemSet_2:
						retValue = "0910065113";
						break;
					case (int)ProductType.ItemSet_3:
						retValue = string.Empty;
						break;
					case (int)ProductType.ItemSet_4:
						retValue = string.Empty;
						break;
					case (int)ProductType.ItemSet_5:
						retValue = string.Empty;
						break;
					case (int)ProductType.ItemSet_6:
						retValue = string.Empty;
						break;
					case (int)ProductType.ItemSet_7:
						retValue = string.Empty;
						break;
					case (int)ProductType.ItemSet_8:
						retValue = string.Empty;
						break;
					case (int)ProductType.ItemSet_9:
						retValue = string.Empty;
						break;
				}
				break;
		}
		return retValue;
	}

	public static string GetLeaderboardID(LeaderboardType leaderboardType)
	{
		string retValue = string.Empty;
		switch(AManager.instance.marketType)
		{
			case MarketType.Google:
				break;
			case MarketType.Apple:
				break;
		}
		return retValue;
	}

	/// <summary>
	/// On Google, each achievement maps to a fixed platform achievement ID, and any type without a
	/// case stays string.Empty. On Apple, the enum member name itself is the ID, except StarCount_0
	/// to StarCount_2, which return string.Empty. Every other market, including OneStore, gets
	/// string.Empty.
	/// </summary>
	public static string GetAchievementID(AchievementType achievementType)
	{
		string retValue = string.Empty;
		switch(AManager.instance.marketType)
		{
			case MarketType.Google:
				// These IDs are opaque strings that must match the platform entries exactly.
				// Adding a new AchievementType needs a case here, or Google calls receive
				// string.Empty for it.
				switch(achievementType)
				{
					case AchievementType.KillBoss_0:
						retValue = "CgkImKT6o4cMEAIQDA";
						break;
					case AchievementType.KillBoss_1:
						retValue = "CgkImKT6o4cMEAIQDQ";
						break;
					case AchievementType.KillBoss_2:
						retValue = "CgkImKT6o4cMEAIQDg";
						break;
						
					case AchievementType.ClearTraining_0:
						retValue = "CgkImKT6o4cMEAIQDw";
						break;
					case AchievementType.ClearTraining_1:
						retValue = "CgkImKT6o4cMEAIQEA";
						break;
					case AchievementType.ClearTraining_2:
						retValue = "CgkImKT6o4cMEAIQEQ";
						break;
					case AchievementType.ClearTraining_3:
						retValue = "CgkImKT6o4cMEAIQEg";
						break;
					case AchievementType.ClearTraining_4:
						retValue = "CgkImKT6o4cMEAIQGg";
						break;
					
					case AchievementType.LeagueWin_0:
						retValue = "CgkImKT6o4cMEAIQEw";
						break;
					case AchievementType.LeagueWin_1:
						retValue = "CgkImKT6o4cMEAIQFA";
						break;
					case AchievementType.LeagueWin_2:
						retValue = "CgkImKT6o4cMEAIQFQ";
						break;
					case AchievementType.LeagueWin_3:
						retValue = "CgkImKT6o4cMEAIQFg";
						break;
					case AchievementType.LeagueWin_4:
						retValue = "CgkImKT6o4cMEAIQFw";
						break;
					case AchievementType.LeagueWin_5:
						retValue = "CgkImKT6o4cMEAIQGA";
						break;
					case AchievementType.LeagueWin_6:
						retValue = "CgkImKT6o4cMEAIQGQ";
						break;

					case AchievementType.LeagueNoDamage_0:
						retValue = "CgkImKT6o4cMEAIQGw";
						break;
					case AchievementType.LeagueNoDamage_1:
						retValue = "CgkImKT6o4cMEAIQHA";
						break;
					case AchievementType.LeagueNoDamage_2:
						retValue = "CgkImKT6o4cMEAIQHQ";
						break;

					case AchievementType.LeagueTop100_0:
						retValue = "CgkImKT6o4cMEAIQIw";
						break;
					case AchievementType.LeagueTop100_1:
						retValue = "CgkImKT6o4cMEAIQJA";
						break;
					case AchievementType.LeagueTop100_2:
						retValue = "CgkImKT6o4cMEAIQJQ";
						break;

					case AchievementType.RankEpisodeTop100_Total:
						retValue = "CgkImKT6o4cMEAIQJg";
						break;
					case AchievementType.RankEpisodeTop100_0:
						retValue = "CgkImKT6o4cMEAIQJw";
						break;
					case AchievementType.RankEpisodeTop100_1:
						retValue = "CgkImKT6o4cMEAIQKA";
						break;
					case AchievementType.RankEpisodeTop100_2:
						retValue = "CgkImKT6o4cMEAIQKQ";
						break;

					case AchievementType.StarCountTop100:
						retValue = "CgkImKT6o4cMEAIQKg";
						break;

					case AchievementType.AvoidMissile_0:
						retValue = "CgkImKT6o4cMEAIQKw";
						break;
					case AchievementType.AvoidMissile_1:
						retValue = "CgkImKT6o4cMEAIQLA";
						break;
					case AchievementType.AvoidMissile_2:
						retValue = "CgkImKT6o4cMEAIQLQ";
						break;
					case AchievementType.AvoidMissile_3:
						retValue = "CgkImKT6o4cMEAIQLg";
						break;
					case AchievementType.AvoidMissile_4:
						retValue = "CgkImKT6o4cMEAIQLw";
						break;

					case AchievementType.KillEnemy_0:
						retValue = "CgkImKT6o4cMEAIQMA";
						break;
					case AchievementType.KillEnemy_1:
						retValue = "CgkImKT6o4cMEAIQMQ";
						break;
					case AchievementType.KillEnemy_2:
						retValue = "CgkImKT6o4cMEAIQMg";
						break;
					case AchievementType.KillEnemy_3:
						retValue = "CgkImKT6o4cMEAIQMw";
						break;
					case AchievementType.KillEnemy_4:
						retValue = "CgkImKT6o4cMEAIQNA";
						break;
					case AchievementType.KillEnemy_5:
						retValue = "CgkImKT6o4cMEAIQNQ";
						break;

					case AchievementType.KillDouble:
						retValue = "CgkImKT6o4cMEAIQAw";
						break;
					case AchievementType.KillTriple:
						retValue = "CgkImKT6o4cMEAIQBA";
						break;
					case AchievementType.Barrel_0:
						retValue = "CgkImKT6o4cMEAIQNg";
						break;
					case AchievementType.Barrel_1:
						retValue = "CgkImKT6o4cMEAIQNw";
						break;
					case AchievementType.Barrel_2:
						retValue = "CgkImKT6o4cMEAIQOA";
						break;

					case AchievementType.KillTrainingTarget_0:
						retValue = "CgkImKT6o4cMEAIQOQ";
						break;
					case AchievementType.KillTrainingTarget_1:
						retValue = "CgkImKT6o4cMEAIQOg";
						break;
					case AchievementType.KillTrainingTarget_2:
						retValue = "CgkImKT6o4cMEAIQOw";
						break;
					case AchievementType.KillTrainingTarget_3:
						retValue = "CgkImKT6o4cMEAIQPA";
						break;
					case AchievementType.KillTrainingTarget_4:
						retValue = "CgkImKT6o4cMEAIQPQ";
						break;
					case AchievementType.KillTrainingTarget_5:
						retValue = "CgkImKT6o4cMEAIQPg";
						break;

					case AchievementType.TrainingClass_0:
						retValue = "CgkImKT6o4cMEAIQPw";
						break;
					case AchievementType.TrainingClass_1:
						retValue = "CgkImKT6o4cMEAIQQA";
						break;

					case AchievementType.KillHeadInOneStage:
						retValue = "CgkImKT6o4cMEAIQQQ";
						break;
					
					case AchievementType.KillHeadEnemies_0:
						retValue = "CgkImKT6o4cMEAIQQg";
						break;
					case AchievementType.KillHeadEnemies_1:
						retValue = "CgkImKT6o4cMEAIQQw";
						break;
					case AchievementType.KillHeadEnemies_2:
						retValue = "CgkImKT6o4cMEAIQRA";
						break;

					case AchievementType.KillMoving:
						retValue = "CgkImKT6o4cMEAIQRQ";
						break;

					case AchievementType.KillHeadSniper:
						retValue = "CgkImKT6o4cMEAIQRg";
						break;
					
					case AchievementType.LeagueKillHead_0:
						retValue = "CgkImKT6o4cMEAIQRw";
						break;
					case AchievementType.LeagueKillHead_1:
						retValue = "CgkImKT6o4cMEAIQSA";
						break;
					case AchievementType.LeagueKillHead_2:
						retValue = "CgkImKT6o4cMEAIQSQ";
						break;
					case AchievementType.LeagueKillHead_3:
						retValue = "CgkImKT6o4cMEAIQSg";
						break;
					case AchievementType.LeagueKillHead_4:
						retValue = "CgkImKT6o4cMEAIQSw";
						break;
					case AchievementType.LeagueKillHead_5:
						retValue = "CgkImKT6o4cMEAIQTA";
						break;

					case AchievementType.ConsumableItem_0:
						retValue = "CgkImKT6o4cMEAIQBQ";
						break;
					case AchievementType.ConsumableItem_1:
						retValue = "CgkImKT6o4cMEAIQCg";
						break;
					case AchievementType.ConsumableItem_2:
						retValue = "CgkImKT6o4cMEAIQCw";
						break;

					case AchievementType.PurchaseBox:
						retValue = "CgkImKT6o4cMEAIQTQ";
						break;

					case AchievementType.UpgradeWeapon_0:
						retValue = "CgkImKT6o4cMEAIQTg";
						break;
					case AchievementType.UpgradeWeapon_1:
						retValue = "CgkImKT6o4cMEAIQTw";
						break;

					case AchievementType.SpecialUpgradeWeapon_0:
						retValue = "CgkImKT6o4cMEAIQUA";
						break;
					case AchievementType.SpecialUpgradeWeapon_1:
						retValue = "CgkImKT6o4cMEAIQUQ";
						break;

					case AchievementType.UpgradeArmor_0:
						retValue = "CgkImKT6o4cMEAIQUg";
						break;
					case AchievementType.UpgradeArmor_1:
						retValue = "CgkImKT6o4cMEAIQUw";
						break;

					case AchievementType.DailyReward:
						retValue = "CgkImKT6o4cMEAIQVA";
						break;

					case AchievementType.RankEpisode:
						retValue = "CgkImKT6o4cMEAIQVQ";
						break;

					case AchievementType.NewWeapon:
						retValue = "CgkImKT6o4cMEAIQVg";
						break;

					case AchievementType.Welcome:
						retValue = "CgkImKT6o4cMEAIQAg";
						break;

					case AchievementType.CompleteTutorial:
						retValue = "CgkImKT6o4cMEAIQAQ";
						break;
					
				}
				break;
			case MarketType.Apple:
				switch(achievementType)
				{
					case AchievementType.StarCount_0:
					case AchievementType.StarCount_1:
					case AchievementType.StarCount_2:
						retValue = string.Empty;
						break;
					// Apple uses the enum name, so AchievementType.KillDouble yields "KillDouble".
					// Renaming an enum member therefore changes the Apple ID it reports.
					default:
						retValue = achievementType.ToString();
						break;
				}
				break;
		}
		return retValue;
	}

	/// <summary>
	/// Fixed quantity for shop slots 0 to 5; for example, slot 1 gives 220. Any other slot index
	/// returns 0.
	/// </summary>
	public static int GetQuantitySale(int SlotIndex)
	{
		int retValue = 0;
		switch(SlotIndex)
		{
			case 0:
				retValue = 100;
				break;
			case 1:
				retValue = 220;
				break;
			case 2:
				retValue = 500;
				break;
			case 3:
				retValue = 800;
				break;
			case 4:
				retValue = 1400;
				break;
			case 5:
				retValue = 3000;
				break;
		}
		return retValue;
	}

	/// <summary>
	/// Builds the display price from GetPrice. The current language, not the store region, picks
	/// both the number format and the currency symbol.
	/// </summary>
	public static string GetLocalizedPrice(int productIndex)
	{
		string retValue = string.Empty;

		// Korean shows a leading won sign with "N0", meaning no decimals with group separators:
		// under a culture that uses commas, 9900 becomes "₩9,900". Other languages use "N2" with a
		// trailing " $", so 4.99 becomes "4.99 $". Separators come from the current culture.
		if(Localization.instance.currentLanguage==Language.Korean)
			retValue = Mng_Text.CombineString("₩", GetPrice(productIndex).ToString("N0"));
		else
			retValue = Mng_Text.CombineString(GetPrice(productIndex).ToString("N2"), " $");

		return retValue;
	}

	/// <summary>
	/// Returns a hard-coded price for product indexes 0 to 18, not a value queried from the store.
	/// The number is in won when the language is Korean and in dollars otherwise. Indexes outside 0
	/// to 18 return 0, which GetLocalizedPrice would show as a zero price.
	/// </summary>
	public static float GetPrice(int productIndex)
	{
		float retValue = 0f;
		// Language is checked again here rather than passed in from the caller. This keeps
		// GetPrice, GetLocalizedPrice and GetCurrencyCode consistent as long as the language does
		// not change between calls.
		if(Localization.instance.currentLanguage==Language.Korean)
		{
			switch(productIndex)
			{
				case 0:
					retValue = 4900f;
					break;
				case 1:
					retValue = 9900f;
					break;
				case 2:
					retValue = 19900f;
					break;
				case 3:
					retValue = 29900f;
					break;
				case 4:
					retValue = 49900f;
					break;
				case 5:
					retValue = 99900f;
					break;
				case 6:
					retValue = 1200f;
					break;
				case 7:
					retValue = 4900f;
					break;
				case 8:
					retValue = 9900f;
					break;
				case 9:
					retValue = 5557f;
					break;
				case 10:
					retValue = 11422f;
					break;
				case 11:
					retValue = 17287f;
					break;
				case 12:
					retValue = 23196f;
					break;
				case 13:
					retValue = 29194f;
					break;
				case 14:
					retValue = 35327f;
					break;
				case 15:
					retValue = 41644f;
					break;
				case 16:
					retValue = 48198f;
					break;
				case 17:
					retValue = 55047f;
					break;
				case 18:
					retValue = 62255f;
					break;
			}
		}
		else
		{
			switch(productIndex)
			{
				case 0:
					retValue = 3.99f;
					break;
				case 1:
					retValue = 4.99f;
					break;
				case 2:
					retValue = 9.99f;
					break;
				case 3:
					retValue = 19.99f;
					break;
				case 4:
					retValue = 49.99f;
					break;
				case 5:
					retValue = 99.99f;
					break;
				case 6:
					retValue = 99900f;
					break;
				case 7:
					retValue = 99900f;
					break;
				case 8:
					retValue = 99900f;
					break;
				case 9:
					retValue = 99900f;
					break;
				case 10:
					retValue = 99900f;
					break;
				case 11:
					retValue = 99900f;
					break;
				case 12:
					retValue = 99900f;
					break;
				case 13:
					retValue = 99900f;
					break;
				case 14:
					retValue = 99900f;
					break;
				case 15:
					retValue = 99900f;
					break;
				case 16:
					retValue = 99900f;
					break;
				case 17:
					retValue = 99900f;
					break;
				case 18:
					retValue = 99900f;
					break;
			}
		}
		return retValue;
	}

	/// <summary>
	/// Pairs with GetPrice: "KRW" when the language is Korean, "USD" otherwise. This matches the
	/// unit of the value GetPrice returns under the same language, for example when reporting a
	/// purchase with both.
	/// </summary>
	public static string GetCurrencyCode()
	{
		string retValue = string.Empty;
		if(Localization.instance.currentLanguage==Language.Korean)
			retValue = "KRW";
		else
			retValue = "USD";
		return retValue;
	}
}
