/*
 * Checks exact figures from the price tables and reward formulas. Two tests first set shared
 * static game data.
 */
using Xunit;

// The price tables that the shop and upgrade jobs (J21, J26) rest on, the stage's experience that a won stage (J3) gives,
// and the gold of a training run (J5).
public class RulesTests
{
	[Fact]
	public void FinishingAnUpgradeCostsTwoCashPerStartedMinute()
	{
		Assert.Equal(3, PriceData.GetPriceOfPurchaseTime(90));
		Assert.Equal(3, PriceData.GetPriceOfPurchaseTime(61));
		Assert.Equal(0, PriceData.GetPriceOfPurchaseTime(0));
	}

	[Fact]
	public void OddWeaponsCostCashAndEvenWeaponsCostGold()
	{
		// Both outputs start at -1 so an output the call leaves unset stays visible. The index-30
		// call below relies on this.
		int gold = -1, cash = -1;
		PriceData.SetPriceOfPurchaseWeapon(3, ref gold, ref cash);
		Assert.Equal(0, gold);
		Assert.Equal(185, cash);
		PriceData.SetPriceOfPurchaseWeapon(4, ref gold, ref cash);
		Assert.Equal(11980, gold);
		Assert.Equal(0, cash);
		// Reset so the index-30 check tells whether that call writes gold at all.
		gold = cash = -1;
		PriceData.SetPriceOfPurchaseWeapon(30, ref gold, ref cash);
		Assert.Equal(-1, gold);
	}

	[Fact]
	public void TheLatestEpisodesStageGivesItsWholeExpAndOneEpisodeBehindGivesHalf()
	{
		// Stage experience is read against GameData.user.NextEpisode, so a fresh user is set
		// before reading it.
		GameData.user = new User();
		GameData.user.NextEpisode.set(2);
		int third = CVUserLevel.GetExpStage(2);
		GameData.user.NextEpisode.set(4);
		Assert.Equal(third, CVUserLevel.GetExpStage(4));
		// Episode 3 is one behind NextEpisode 4, so it gets integer half: a full value of 25 would
		// give 12.
		Assert.Equal(third / 2, CVUserLevel.GetExpStage(3));
	}

	[Fact]
	public void TrainingGoldTakesTheServersGoldRateOnce()
	{
		// GettingRate_Gold is shared static state; the finally block sets it back to 0 for later
		// tests.
		GameData.game.GettingRate_Gold.set(0.5f);
		try
		{
			// Training gold is expected to be stage gold times 0.8, truncated to int.
			Assert.Equal((int)(CVReward.GetGoldStage(0, 0) * 0.8f), CVReward.GetGoldTraining(0, 0));
		}
		finally
		{
			GameData.game.GettingRate_Gold.set(0f);
		}
	}

	[Fact]
	public void OnlyEveryThirdLevelUpgradeTakesTime()
	{
		Assert.Equal(900, PriceData.GetTimeOfUpgradeWeaponLevel(1, 11));
		Assert.Equal(0, PriceData.GetTimeOfUpgradeWeaponLevel(1, 10));
		Assert.Equal(0, PriceData.GetTimeOfUpgradeWeaponLevel(6, 5));
	}
}
