using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Procurios.Public;
using UnityEngine;
using Xunit;

// J13-J19, J27: the lobby's wallet jobs (gold, coins and league points for cash or gold, coin recharge, in-app purchases, a
// rewarded video, the offerwall, random boxes), each run from 2_MainMenu by the player's taps.
public class LobbyWalletTests : IClassFixture<LobbyWalletTests.Lobby>
{
	// One start per class: a save with the training cleared, the program's start, the title's touch, 2_MainMenu. A test
	// that needs another store starts its own and leaves the next test a fresh lobby.
	public sealed class Lobby : IDisposable
	{
		private GameRun run;
		private string prefs;

		public GameRun Enter()
		{
			if (run == null)
				Start(MarketType.Google);
			return run;
		}

		// The program started again, as a build for the market.
		public GameRun Restart(MarketType market)
		{
			Stop();
			Start(market);
			return run;
		}

		public void Stop()
		{
			if (run != null)
				run.Dispose();
			run = null;
			if (prefs != null)
				File.Delete(prefs);
			prefs = null;
		}

		private void Start(MarketType market)
		{
			prefs = SavedGame.Make(() =>
			{
				GameData.tutorial.AttackInTraining.set(1);
				GameData.eventdata.LastLoginTime = DateTime.Now.Date.AddDays(-1);
			});

			run = new GameRun(prefs);
			AManager.instance.marketType = market;
			run.StartToTitleTouch();
			run.TouchToLobby(10);
		}

		public void Dispose()
		{
			Stop();
		}
	}

	private readonly Lobby lobby;
	private GameRun run;
	// The server's log as this test found it: earlier tests' requests are not this test's.
	private string logFolder;
	private int logStart;

	public LobbyWalletTests(Lobby lobby)
	{
		this.lobby = lobby;
		run = lobby.Enter();
		Reset();
		logFolder = run.Folder;
		logStart = LogLines().Length;
	}

	// The lobby with no popup or message box open.
	private void Reset()
	{
		Mng_PopupInLobby.instance.HideAllPopup();
		CloseMessageBoxes();
		run.Frames(2);
	}

	private void CloseMessageBoxes()
	{
		for (int i = 0; i < 20; i++)
		{
			MessageBox_Parent box = Shown<MessageBox_Parent>();
			if (box == null)
				return;
			box.Hide();
			run.Frames(1);
		}
	}

	// The scene's object of the type on screen (not a blank placeholder), or null.
	private static T Shown<T>() where T : Component
	{
		foreach (T found in EngineLoop.FindAllInScene<T>())
			if (found.gameObject.activeInHierarchy && !found.gameObject.name.EndsWith("(placeholder)", StringComparison.Ordinal))
				return found;
		return null;
	}

	// The message of the message box of that type on screen, or null.
	private static string Message<T>() where T : MessageBox_Parent
	{
		T box = Shown<T>();
		if (box == null)
			return null;
		UnityText text = (UnityText)typeof(T).GetField("UT_Message").GetValue(box);
		return text.Text;
	}

	// The text of the key, as a label shows it (in capitals: compared ignoring case).
	private static string Text(string key)
	{
		return Localization.instance.Get(key);
	}

	private string[] LogLines()
	{
		string file = Path.Combine(run.Folder, "gameserver", "log.txt");
		return File.Exists(file) ? File.ReadAllLines(file) : new string[0];
	}

	// The requests of the key the stand-in server logged during this test (checkreceipt, reportAD, Log_*), each with its
	// fields (and the server's outcome).
	private List<Hashtable> ServerLog(string key)
	{
		List<Hashtable> found = new List<Hashtable>();
		string[] lines = LogLines();
		for (int i = run.Folder == logFolder ? logStart : 0; i < lines.Length; i++)
		{
			Hashtable entry = JSON.JsonDecode(lines[i]) as Hashtable;
			if (entry != null && (string)entry["key"] == key)
				found.Add(entry);
		}
		return found;
	}

	private static void SetWallet(int gold, int cash)
	{
		GameData.user.Gold.set(gold);
		GameData.user.Cash.set(cash);
		// Earned as much as held, so the save's suspect check stays quiet.
		GameData.record.Earning_Gold.set((uint)gold);
		GameData.record.Earning_Cash.set((uint)cash);
	}

	[Fact]
	public void J15_GoldIsBoughtWithCash()
	{
		SetWallet(1000, 150);
		run.Tap("Mng_PopupInLobby.Show_PopupWalletGold");
		Assert.NotNull(Shown<Popup_WalletGold>());
		Assert.Equal(Text("Popup_WalletGold"), Mng_MainUI.instance.UT_PopupTitle.Text, ignoreCase: true);

		// The first tier: 5000 gold for 100 cash, after the confirm box.
		run.Tap("Popup_WalletGold.Click_BtnSlot", "0");
		Assert.NotNull(Shown<MessageBox_Purchase>());
		Assert.Equal(150, GameData.user.Cash.get());
		run.Tap("MessageBox_Purchase.Click_BtnOK");
		run.Frames(2);

		Assert.Equal(6000, GameData.user.Gold.get());
		Assert.Equal(50, GameData.user.Cash.get());
		Assert.Equal(6000, SavedGame.Value("U", "GD"));
		Assert.Equal(50, SavedGame.Value("U", "CS"));
		Assert.NotNull(Shown<MessageBox_Reward>());
		Assert.Single(ServerLog("Log_Purchase_Gold"));
	}

	[Fact]
	public void J15_J16_AShopRefusesWhatThePlayerCannotPayAndOffersTheShopOfTheMissingCurrency()
	{
		// Gold for cash with too little cash: no confirm box, the "not enough cash" question, whose OK opens the cash shop.
		SetWallet(5, 99);
		run.Tap("Mng_PopupInLobby.Show_PopupWalletGold");
		run.Tap("Popup_WalletGold.Click_BtnSlot", "0");
		Assert.Null(Shown<MessageBox_Purchase>());
		Assert.Equal(Text("NotEnoughCash"), Message<MessageBox_OKCancel>(), ignoreCase: true);
		run.Tap("MessageBox_OKCancel.Click_BtnOK");
		run.Frames(2);
		Assert.NotNull(Shown<Popup_WalletCash>());
		Reset();

		// Coins for gold with too little gold: the "not enough gold" question leads to the gold shop.
		run.Tap("Mng_PopupInLobby.Show_PopupWalletCoin");
		run.Tap("Popup_WalletCoin.Click_BtnSlot", "0");
		Assert.Null(Shown<MessageBox_Purchase>());
		Assert.Equal(Text("NotEnoughGold"), Message<MessageBox_OKCancel>(), ignoreCase: true);
		run.Tap("MessageBox_OKCancel.Click_BtnOK");
		run.Frames(2);
		Assert.NotNull(Shown<Popup_WalletGold>());
		Reset();

		// Cash spent while the confirm box was open: its OK buys nothing.
		SetWallet(5, 100);
		run.Tap("Mng_PopupInLobby.Show_PopupWalletGold");
		run.Tap("Popup_WalletGold.Click_BtnSlot", "0");
		Assert.NotNull(Shown<MessageBox_Purchase>());
		GameData.ModifyWallet(0, -1, false);
		run.Tap("MessageBox_Purchase.Click_BtnOK");
		run.Frames(2);
		Assert.Equal(5, GameData.user.Gold.get());
		Assert.Equal(99, GameData.user.Cash.get());
		Assert.Equal(0, ServerLog("Log_Purchase_Gold").Count);
	}

	[Fact]
	public void J16_CoinsAreBoughtWithGold()
	{
		SetWallet(100, 0);
		GameData.user.Coin.set(8);
		run.Tap("Mng_PopupInLobby.Show_PopupWalletCoin");
		Assert.NotNull(Shown<Popup_WalletCoin>());

		// The second tier: 12 coins for 22 gold.
		run.Tap("Popup_WalletCoin.Click_BtnSlot", "1");
		run.Tap("MessageBox_Purchase.Click_BtnOK");
		run.Frames(2);

		Assert.Equal(78, GameData.user.Gold.get());
		Assert.Equal(20, GameData.user.Coin.get());
		Assert.Equal(20, SavedGame.Value("U", "CI"));
		Assert.Equal(78, SavedGame.Value("U", "GD"));
		Assert.Single(ServerLog("Log_Purchase_Coin"));
	}

	[Fact]
	public void J16_CoinsRechargeOneEveryTenMinutesUpToTheCapWhichAPurchaseRaisesByTwo()
	{
		// 25 minutes since the last charge: two coins, and the 5 minutes left over count towards the next one.
		DateTime now = GameServerManager.GetCurrentServerTime();
		GameData.user.Coin.set(3);
		GameData.user.CoinChargingTime = now.AddMinutes(-25);
		run.Frames(35);
		Assert.Equal(5, GameData.user.Coin.get());
		double behind = (GameServerManager.GetCurrentServerTime() - GameData.user.CoinChargingTime).TotalMinutes;
		Assert.InRange(behind, 4.9, 5.2);

		// An hour: only up to the cap of 8.
		GameData.user.Coin.set(6);
		GameData.user.CoinChargingTime = now.AddMinutes(-60);
		run.Frames(35);
		Assert.Equal(8, GameData.user.Coin.get());

		// After an in-app purchase the cap is 10.
		try
		{
			GameData.iapdata.Cash0.set(1);
			GameData.user.CoinChargingTime = GameServerManager.GetCurrentServerTime().AddMinutes(-60);
			run.Frames(35);
			Assert.Equal(10, GameData.user.Coin.get());
		}
		finally
		{
			GameData.iapdata.Cash0.set(0);
		}
	}

	[Fact]
	public void J17_LeaguePointsAreBoughtWithCash()
	{
		SetWallet(0, 120);
		int points = GameData.user.LeaguePoint.get();
		run.Tap("Mng_PopupInLobby.Show_PopupWalletLeaguePoint");
		Assert.NotNull(Shown<Popup_WalletLeaguePoint>());

		// The first tier: 500 league points for 100 cash.
		run.Tap("Popup_WalletLeaguePoint.Click_BtnSlot", "0");
		run.Tap("MessageBox_Purchase.Click_BtnOK");
		run.Frames(2);

		Assert.Equal(20, GameData.user.Cash.get());
		Assert.Equal(points + 500, GameData.user.LeaguePoint.get());
		Assert.Equal(20, SavedGame.Value("U", "CS"));
		Assert.Single(ServerLog("Log_Purchase_LeaguePoint"));
	}

	[Fact]
	public void J13_ACashPackIsGrantedNeitherUnpaidNorWithASignatureThePlaceholderKeyCannotCheck()
	{
		SetWallet(0, 1);
		run.Tap("Mng_PopupInLobby.Show_PopupWalletCash");
		Assert.NotNull(Shown<Popup_WalletCash>());

		// The store answers the purchase unpaid: nothing is granted and the server is not asked.
		run.Tap("Popup_WalletCash.Click_BtnSlot", "0");
		run.Frames(5);
		Assert.Equal(1, GameData.user.Cash.get());
		Assert.Equal(0, GameData.iapdata.GetTotalCount());

		// Paid, with the receipt listed on the server: the device's Google signature check cannot read the placeholder
		// billing key, so the purchase goes no further.
		AndroidInAppPurchaseManager.TestPaid = true;
		int issued = AndroidInAppPurchaseManager.IssuedPaidTokens.Count;
		run.Tap("Popup_WalletCash.Click_BtnSlot", "0");
		Assert.Equal(issued + 1, AndroidInAppPurchaseManager.IssuedPaidTokens.Count);
		File.WriteAllText(Path.Combine(run.Folder, "gameserver", "paid_receipts.txt"), AndroidInAppPurchaseManager.IssuedPaidTokens[issued] + "\n");
		run.Frames(5);
		Assert.Equal(1, GameData.user.Cash.get());
		Assert.Equal(0, GameData.iapdata.GetTotalCount());
		Assert.Empty(ServerLog("checkreceipt"));
	}

	[Fact]
	public void J13_OnTheAppleStoreAPaidReceiptIsGrantedOnlyWhenTheServerAcceptsIt()
	{
		try
		{
			run = lobby.Restart(MarketType.Apple);
			SetWallet(0, 1);
			int coins = GameData.user.Coin.get();
			run.Tap("Mng_PopupInLobby.Show_PopupWalletCash");

			// Paid, the receipt verified on the device and listed on the server: 100 cash, and 2 coins for a first purchase.
			IOSInAppPurchaseManager.TestPaid = true;
			int issued = IOSInAppPurchaseManager.IssuedPaidTokens.Count;
			run.Tap("Popup_WalletCash.Click_BtnSlot", "0");
			string receipt = IOSInAppPurchaseManager.IssuedPaidTokens[issued];
			File.WriteAllText(Path.Combine(run.Folder, "gameserver", "paid_receipts.txt"), receipt + "\n");
			GameRun.Check(run.RunUntil(() => GameData.iapdata.GetTotalCount() > 0, 300), "the receipt is accepted");
			Assert.Equal(101, GameData.user.Cash.get());
			Assert.Equal(coins + 2, GameData.user.Coin.get());
			Assert.Equal(1, GameData.iapdata.Cash0.get());
			Assert.Equal(101, SavedGame.Value("U", "CS"));
			Assert.Equal(1, SavedGame.Value("PD", "C0"));
			Assert.Equal("paid", (string)ServerLog("checkreceipt")[0]["outcome"]);
			CloseMessageBoxes();

			// A paid purchase whose receipt the server does not list: refused, and the game shows its hack notice, granting
			// nothing.
			IOSInAppPurchaseManager.TestPaid = true;
			run.Tap("Popup_WalletCash.Click_BtnSlot", "0");
			GameRun.Check(run.RunUntil(() => ServerLog("checkreceipt").Count == 2, 300), "the second receipt is checked");
			run.Frames(2);
			Assert.Equal("refused", (string)ServerLog("checkreceipt")[1]["outcome"]);
			Assert.Equal(Text("Hack_Purchase"), Message<MessageBox_OK>(), ignoreCase: true);
			Assert.Equal(101, GameData.user.Cash.get());
			Assert.Equal(1, GameData.iapdata.GetTotalCount());
		}
		finally
		{
			// The notice's OK would end the process: the run is dropped instead.
			lobby.Stop();
		}
	}

	[Fact]
	public void J14_AMonthlyVipOfferIsNotGrantedUnpaidAndNotOfferedOnceOwned()
	{
		SetWallet(0, 1);
		run.Tap("Mng_PopupInLobby.Show_PopupWalletRecommand");
		Assert.NotNull(Shown<Popup_WalletRecommand>());

		// The offer's box, then the purchase: the store answers unpaid.
		run.Tap("Popup_WalletRecommand.Click_BtnSlot", "0");
		run.Frames(2);
		Assert.NotNull(Shown<MessageBox_WalletRecommand>());
		run.Tap("MessageBox_WalletRecommand.Click_BtnPurchase");
		run.Frames(2);
		Assert.Null(Shown<MessageBox_WalletRecommand>());
		Assert.Equal(0, GameData.iapdata.MonthVIP0_On.get());
		Assert.Equal(1, GameData.user.Cash.get());

		// A VIP already running: the slot says so instead of offering it.
		try
		{
			GameData.iapdata.MonthVIP0_On.set(1);
			GameData.iapdata.MonthVIP0_EndTime.set(GameServerManager.GetCurrentServerTime().AddDays(10).ToString("yyyyMMddHHmmss"));
			run.Tap("Popup_WalletRecommand.Click_BtnSlot", "0");
			Assert.Null(Shown<MessageBox_WalletRecommand>());
			Assert.Equal(Text("AlreadyPurchased"), Message<MessageBox_OK>(), ignoreCase: true);
		}
		finally
		{
			GameData.iapdata.MonthVIP0_On.set(0);
		}
	}

	[Fact]
	public void J18_ARewardedVideoGrantsCashAndIsReportedUpToTheDailyCap()
	{
		SetWallet(0, 10);
		// One view left of the day's 10.
		GameData.record.VideoADCount_Cash.set(9);
		run.Tap("Mng_PopupInLobby.Show_PopupWalletDefault");
		run.Tap("Popup_Wallet.Click_BtnAD");
		run.Frames(5);

		Assert.Equal(11, GameData.user.Cash.get());
		Assert.Equal(10, GameData.record.VideoADCount_Cash.get());
		Assert.Equal(10, SavedGame.Value("RC", "VC"));
		List<Hashtable> reports = ServerLog("reportAD");
		Assert.Single(reports);
		Hashtable fields = (Hashtable)reports[0]["fields"];
		Assert.Equal("Video", fields["adType"]);
		Assert.Equal("Cash", fields["adOption"]);
		Assert.Equal("1", fields["adValue"]);

		// The cap is reached: no video, no reward, no report.
		CloseMessageBoxes();
		run.Tap("Popup_Wallet.Click_BtnAD");
		run.Frames(5);
		Assert.Equal(11, GameData.user.Cash.get());
		Assert.Single(ServerLog("reportAD"));
	}

	[Fact]
	public void J19_TheOfferwallWithAZeroBalancePaysNothing()
	{
		SetWallet(0, 10);
		run.Tap("Mng_PopupInLobby.Show_PopupWalletFreeCash");
		Assert.NotNull(Shown<Popup_WalletFreeCash>());
		run.Tap("Popup_WalletFreeCash.Click_BtnSlot", "0");

		// Back from the offerwall, the game asks for the balance: 0, so no cash and no report.
		EngineLoop.SendApplicationFocus(false);
		EngineLoop.SendApplicationFocus(true);
		run.Frames(5);
		Assert.Equal(10, GameData.user.Cash.get());
		Assert.Empty(ServerLog("reportAD"));
		Assert.Empty(ServerLog("Log_AD_Offerwall"));
	}

	// The reward kinds a box may hold, counted as the player holds them.
	private static long[] Holdings()
	{
		long pieces = 0;
		foreach (Piece p in GameData.pieces)
			pieces += p.Count.get();
		return new long[] {
			GameData.user.Gold.get(), GameData.user.Coin.get(), GameData.user.CoinLeague.get(),
			GameData.user.Item0.get() + GameData.user.Item1.get() + GameData.user.Item2.get(), pieces, GameData.runes.Count,
		};
	}

	// Exactly one kind grew, by an amount the box's table holds for that kind.
	private static void AssertOneRewardOfBox(int boxType, long[] before, long[] after)
	{
		BoxRewardType[] kinds = { BoxRewardType.Gold, BoxRewardType.Coin, BoxRewardType.CoinLeague, BoxRewardType.Item, BoxRewardType.WeaponParts, BoxRewardType.Runes };
		int grown = -1;
		for (int i = 0; i < kinds.Length; i++)
		{
			if (after[i] == before[i])
				continue;
			Assert.Equal(-1, grown);
			grown = i;
		}
		Assert.NotEqual(-1, grown);
		long gain = after[grown] - before[grown];
		Assert.Contains(CVBox.GetListBoxReward(boxType), r => r.boxRewardType == kinds[grown] && r.Count.get() == gain);
	}

	[Fact]
	public void J27_PurchaseBox_ABoughtBoxCostsItsPriceAndGrantsItsDrawAndAFreeBoxCostsNothing()
	{
		SetWallet(0, 10);
		GameData.GetReward(GiftType.Box0, 1, false);
		run.Tap("Mng_PopupInLobby.Click_BtnPurchaseBox");
		Popup_PurchaseBox popup = Shown<Popup_PurchaseBox>();
		Assert.NotNull(popup);
		// The turning box of the first kind is built (its opening clips ready).
		Assert.NotNull(popup.preview.Box);
		Assert.Same(popup.preview.Box.transform, popup.preview.Tf_Child);

		// A free box (from a gift) takes the one-box button's place and opens for nothing; the reveal ends with the close
		// button.
		Assert.True(popup.UI_PurchaseByFree.activeInHierarchy);
		long[] before = Holdings();
		run.Tap("Popup_PurchaseBox.Click_BtnOpenFree");
		Assert.Equal(0, GameData.user.FreeBox0.Get());
		Assert.Equal(10, GameData.user.Cash.get());
		AssertOneRewardOfBox(0, before, Holdings());
		Assert.Equal(0, SavedGame.Value("U", "FB0"));
		GameRun.Check(run.RunUntil(() => popup.Btn_CloseResult.activeInHierarchy, 600), "the reveal ends");
		run.Tap("Popup_PurchaseBox.Click_BtnCloseResult");
		Assert.False(popup.UI_Result.activeInHierarchy);
		Assert.False(popup.UI_PurchaseByFree.activeInHierarchy);

		// One box of the first kind for 7 cash, after the confirm box.
		before = Holdings();
		run.Tap("Popup_PurchaseBox.Click_BtnPurchaseOne");
		run.Tap("MessageBox_Purchase.Click_BtnOK");
		Assert.Equal(3, GameData.user.Cash.get());
		AssertOneRewardOfBox(0, before, Holdings());
		Assert.Equal(3, SavedGame.Value("U", "CS"));
		GameRun.Check(run.RunUntil(() => popup.Btn_CloseResult.activeInHierarchy, 600), "the bought box's reveal ends");
	}
}
