using System;
using System.IO;
using UnityEngine;
using Xunit;

// The lobby's screens as a player reads them: each label, row, list and button of a popup is its own, the arrays the
// code indexes hold their entries, and the rows copied from a row prefab hold their own parts; each from the program's
// start by the player's taps.
public class LobbyScreenTests
{
	// The program's start on a save past the tutorials (stage `nextStage` of the first episode, its stages before it
	// cleared with their three stars, English, last login today); `beforeLobby` runs at the title before its touch.
	static GameRun Lobby(int nextStage, Action save = null, Action beforeLobby = null)
	{
		string prefs = SavedGame.Make(() =>
		{
			GameData.tutorial.SetAllValues(1);
			GameData.user.NextStage.set(nextStage);
			GameData.eventdata.LastLoginTime = DateTime.Now.Date;
			if (save != null)
				save();
		});
		GameRun run = new GameRun(prefs);
		run.StartToTitleTouch();
		if (beforeLobby != null)
			beforeLobby();
		run.TouchToLobby(60);
		return run;
	}

	// A shown object of the type (not a blank placeholder), or null.
	static T Shown<T>() where T : Component
	{
		foreach (T found in EngineLoop.FindAllInScene<T>())
			if (found.gameObject.activeInHierarchy && !found.gameObject.name.EndsWith("(placeholder)", StringComparison.Ordinal))
				return found;
		return null;
	}

	// The game's log from the start: no exception on a player's path.
	static StringWriter Log()
	{
		StringWriter log = new StringWriter();
		Console.SetOut(TextWriter.Synchronized(new Tee(new StreamWriter(Console.OpenStandardOutput()) { AutoFlush = true }, log)));
		return log;
	}

	static void NoException(StringWriter log)
	{
		Assert.DoesNotContain("Exception: ", log.ToString());
	}

	[Fact]
	public void BackFromAWonStageTheStageInfoShowsItsClearedQuestsAndEachStageButtonIsItsOwn()
	{
		StringWriter log = Log();
		using (GameRun run = Lobby(3, () => StageRecords.ModifyRecords((System.Collections.Hashtable)Procurios.Public.JSON.JsonDecode(
			"{\"SR\":[{\"E\":0,\"S\":2,\"Q0\":1,\"Q1\":0,\"Q2\":1}]}")), () =>
		{
			// As the end of a won stage 3 leaves it: the lobby goes back to that stage.
			Mng_Scenes.instance.mainsceneType = MainSceneType.SinglePlay;
			Mng_Scenes.instance.LastPlay_PlayType = PlayType.Mission;
			Mng_Scenes.instance.LastPlay_EpisodeIndex = 0;
			Mng_Scenes.instance.LastPlay_StageIndex = 2;
		}))
		{
			Popup_StageInfo stageInfo = Shown<Popup_StageInfo>();
			run.DownloadStageBundles(stageInfo);
			run.Frames(30);
			Assert.Equal(2, stageInfo.CurrentStageIndex.get());
			// The stage's first and third quests shown done, the second not; the rest of the popup drawn after them.
			QuestState[] quests = stageInfo.popupStageInfo.QuestStates;
			Assert.Equal((int)IMAGENUMBER_INSLOT.QUEST_CLEAR, quests[0].PS_Star.CurAnimIndex);
			Assert.NotEqual((int)IMAGENUMBER_INSLOT.QUEST_CLEAR, quests[1].PS_Star.CurAnimIndex);
			Assert.Equal((int)IMAGENUMBER_INSLOT.QUEST_CLEAR, quests[2].PS_Star.CurAnimIndex);
			Assert.True(stageInfo.Btn_BossProfile.gameObject.activeSelf);
			Assert.False(stageInfo.Btn_Training.gameObject.activeSelf);

			// The first episode's left end disables the left arrow alone; stage 1's button, tapped, scrolls the list to it.
			Assert.Equal(UIButton.CONTROL_STATE.DISABLED, stageInfo.Btn_Left.controlState);
			UI_StageButton first = stageInfo.listStageBtns[0];
			Assert.NotSame(first.Btn_Stage, stageInfo.listStageBtns[1].Btn_Stage);
			Assert.True(first.Btn_Stage.controlIsEnabled);
			float position = stageInfo.scrollList.ScrollPosition;
			Assert.True(GameRun.TapControl(first.Btn_Stage));
			run.Frames(30);
			Assert.NotEqual(position, stageInfo.scrollList.ScrollPosition);
		}
		NoException(log);
	}

	[Fact]
	public void TheNextEpisodeShowsItsLockAndItsConditionsAndTheWayBackShowsTheFirstPlayable()
	{
		StringWriter log = Log();
		using (GameRun run = Lobby(3))
		{
			run.Tap("Mng_PopupInLobby.Show_PopupStageMap");
			run.Frames(30);
			Assert.True(GameRun.TapListItem(GameRun.Find<Popup_StageMap>().scrollList, 0));
			Popup_StageInfo stageInfo = Shown<Popup_StageInfo>();
			run.DownloadStageBundles(stageInfo);
			Assert.True(stageInfo.UI_CanPlay[0].activeSelf);

			// Episode 2 waits for the first's 3 stages of its N: unchecked, "3/N".
			run.Tap("Popup_StageInfo.Click_BtnRight");
			run.Frames(10);
			Assert.False(stageInfo.CanPlayThisEpisode);
			Assert.True(stageInfo.UI_CanNotPlayBySpec.activeInHierarchy);
			Assert.False(stageInfo.PS_Checked[0].activeSelf);
			Assert.StartsWith("3", stageInfo.UT_CanNotPlayBySpecValue[0].Text);
			Assert.Contains("/" + CV.GetCountOfStage(0), stageInfo.UT_CanNotPlayBySpecValue[0].Text);

			run.Tap("Popup_StageInfo.Click_BtnLeft");
			run.DownloadStageBundles(stageInfo);
			run.Frames(10);
			Assert.True(stageInfo.CanPlayThisEpisode);
			Assert.True(stageInfo.UI_CanPlay[0].activeSelf);
			Assert.False(stageInfo.UI_CanNotPlayBySpec.activeInHierarchy);
		}
		NoException(log);
	}

	[Fact]
	public void AnItemSetOnSaleIsOfferedBesideTheVipWithItsOwnLabelsAndItsRowOpensItsBox()
	{
		StringWriter log = Log();
		// Stage 8 of the first episode started a sale of the item set.
		using (GameRun run = Lobby(9, () =>
		{
			GameData.iapdata.ItemSet_On.set(1);
			GameData.iapdata.ItemSet_Class.set(0);
			GameData.iapdata.ItemSet_EndTime.set(DateTime.Now.AddHours(5).ToString("yyyyMMddHHmmss"));
		}))
		{
			run.Tap("Mng_PopupInLobby.Show_PopupWalletRecommand");
			Popup_WalletRecommand offers = Shown<Popup_WalletRecommand>();
			Assert.NotNull(offers);
			run.Frames(60);
			// The VIP and the item set, each its own row and labels; the set's timer counts down.
			Assert.Equal(2, offers.scrollList.Count);
			Assert.Same(offers.LIC_ItemSet, offers.scrollList.GetItem(1));
			Assert.False(offers.LIC_ConsumableSet.gameObject.activeSelf);
			Assert.Equal(Manager_Billing.Instance.GetLocalizedPrice(7), offers.UT_MonthVIP0_Price.Text);
			Assert.Equal(Manager_Billing.Instance.GetLocalizedPrice(9), offers.UT_ItemSet_Price.Text);
			Assert.Matches("^0[45]:[0-5][0-9]:[0-5][0-9]$", offers.UT_ItemSet_Timer.Text);

			Assert.True(run.Tap("Popup_WalletRecommand.Click_ScrollListItem", "1"));
			run.Frames(2);
			Assert.NotNull(Shown<MessageBox_WalletRecommand>());
		}
		NoException(log);
	}

	[Fact]
	public void TheShopsListTheirTiersWithTheirPricesAndTheTopBarAndPriceLabelsAreEachTheirOwn()
	{
		StringWriter log = Log();
		using (GameRun run = Lobby(9, () =>
		{
			GameData.user.Gold.set(1234);
			GameData.user.Cash.set(150);
			GameData.record.Earning_Gold.set(1234);
			GameData.record.Earning_Cash.set(150);
		}))
		{
			Assert.Equal("1,234", Mng_MainUI.instance.UT_Gold.Text);
			Assert.Equal("150", Mng_MainUI.instance.UT_Cash.Text);

			// The gold shop's six tiers, the first for 100 cash, the last for 3,000; a row's tap asks to buy it.
			run.Tap("Mng_PopupInLobby.Show_PopupWalletGold");
			Popup_WalletGold gold = Shown<Popup_WalletGold>();
			Assert.Equal(6, gold.scrollList.Count);
			Assert.Equal("100", gold.scrollList.GetItem(0).gameObject.GetComponent<LIC_WalletGold>().UI_Price.Text);
			Assert.Equal("3,000", gold.scrollList.GetItem(5).gameObject.GetComponent<LIC_WalletGold>().UI_Price.Text);
			Assert.True(run.Tap("Popup_WalletGold.Click_ScrollListItem", "0"));
			MessageBox_Purchase box = Shown<MessageBox_Purchase>();
			Assert.NotNull(box);
			Assert.False(box.UI_Price_Gold.gameObject.activeSelf);
			Assert.Equal("100", box.UI_Price_Cash.Text);
			box.Hide();
			run.Frames(2);

			// Coins for gold: the box shows the gold price alone.
			run.Tap("Mng_PopupInLobby.Show_PopupWalletCoin");
			Popup_WalletCoin coin = Shown<Popup_WalletCoin>();
			Assert.Equal(6, coin.scrollList.Count);
			Assert.True(run.Tap("Popup_WalletCoin.Click_ScrollListItem", "0"));
			box = Shown<MessageBox_Purchase>();
			Assert.True(box.UI_Price_Gold.gameObject.activeSelf);
			Assert.Equal("10", box.UI_Price_Gold.Text);
			Assert.False(box.UI_Price_Cash.gameObject.activeSelf);
			box.Hide();

			// The cash and league point shops hold their tiers too.
			run.Tap("Mng_PopupInLobby.Show_PopupWalletCash");
			Assert.Equal(6, Shown<Popup_WalletCash>().scrollList.Count);
			Assert.Equal(Manager_Billing.Instance.GetLocalizedPrice(5), Shown<Popup_WalletCash>().scrollList.GetItem(5).gameObject.GetComponent<LIC_WalletCash>().UT_Price.Text);
			run.Tap("Mng_PopupInLobby.Show_PopupWalletLeaguePoint");
			Assert.Equal(6, Shown<Popup_WalletLeaguePoint>().scrollList.Count);
		}
		NoException(log);
	}

	[Fact]
	public void TheSecondKindOfBoxIsChosenFromItsRowWithItsPricesAndItsRewards()
	{
		StringWriter log = Log();
		using (GameRun run = Lobby(9))
		{
			run.Tap("Mng_PopupInLobby.Click_BtnPurchaseBox");
			Popup_PurchaseBox popup = Shown<Popup_PurchaseBox>();
			Assert.Equal(2, popup.scrollList_Left.Count);
			Assert.Equal(CVBox.GetListBoxReward(0).Count, popup.scrollList_Reward.Count);

			Assert.True(run.Tap("Popup_PurchaseBox.Click_ScrollListItem", "1"));
			Assert.Equal(2, popup.scrollList_Left.Count);
			Assert.Equal(Localization.instance.Get("BoxName1"), popup.UT_BoxName.Text, ignoreCase: true);
			int priceGold = 0, priceCash = 0;
			PriceData.SetPriceOfPurchaseBox(1, 0, ref priceGold, ref priceCash);
			Assert.Equal((priceGold > 0 ? priceGold : priceCash).ToString("N0"), popup.UIPrice_One.Text);
			PriceData.SetPriceOfPurchaseBox(1, 1, ref priceGold, ref priceCash);
			Assert.NotEqual(popup.UIPrice_One.Text, popup.UIPrice_Ten.Text);
			Assert.Equal(CVBox.GetListBoxReward(1).Count, popup.scrollList_Reward.Count);
		}
		NoException(log);
	}

	[Fact]
	public void TheHallOfFameListsEachEpisodeWithItsOwnLock()
	{
		StringWriter log = Log();
		using (GameRun run = Lobby(0, () => GameData.user.NextEpisode.set(1)))
		{
			run.Tap("Mng_PopupInLobby.Show_PopupRankEpisode", "0");
			Popup_RankEpisode popup = Shown<Popup_RankEpisode>();
			Assert.NotNull(popup);
			LIC_RankEpisode first = popup.scrollList_Episode.GetItem(0).gameObject.GetComponent<LIC_RankEpisode>();
			LIC_RankEpisode second = popup.scrollList_Episode.GetItem(1).gameObject.GetComponent<LIC_RankEpisode>();
			Assert.False(first.PS_Locked.activeSelf);
			Assert.True(second.PS_Locked.activeSelf);
		}
		NoException(log);
	}
}
