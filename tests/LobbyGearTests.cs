using System;
using System.Collections;
using System.IO;
using UnityEngine;
using Xunit;

// J21-J26, J28: the lobby's gear jobs (weapons, weapon parts, armor, characters, bullets, runes, consumable items), each
// run in 2_MainMenu by the player's taps, through the popups' own handlers and the purchase box's OK.
public class LobbyGearTests : IClassFixture<LobbyGearTests.Lobby>
{
	// One start for the class: a save of a player past the tutorials, the program's start, the title's touch, 2_MainMenu.
	public sealed class Lobby : IDisposable
	{
		public readonly GameRun Run;
		private readonly string prefs;

		public Lobby()
		{
			prefs = SavedGame.Make(() =>
			{
				foreach (TutorialType tutorial in Enum.GetValues(typeof(TutorialType)))
					if (tutorial != TutorialType.Off)
						GameData.tutorial.ClearTutorial(tutorial);
				// Already logged in today: no daily gift waits for a touch.
				GameData.eventdata.LastLoginTime = DateTime.Now.Date;
			});

			Run = new GameRun(prefs);
			Run.StartToTitleTouch();
			Run.TouchToLobby(10);
		}

		public void Dispose()
		{
			Run.Dispose();
			File.Delete(prefs);
		}
	}

	private readonly GameRun run;

	// Each test starts in the lobby with no popup or message box open.
	public LobbyGearTests(Lobby lobby)
	{
		run = lobby.Run;
		run.Frames(5);
		foreach (MessageBox_Parent box in (MessageBox_Parent[])UnityEngine.Object.FindObjectsOfType(typeof(MessageBox_Parent)))
			box.Hide();
		Mng_PopupInLobby.instance.HideAllPopup();
		run.Frames(2);
	}

	// ---------------------------------------------------------------------------------------------------------------
	// J21 weapons

	[Fact]
	public void J21_BuyAWeaponForCashThenEquipAnother()
	{
		Give(0, 100 - GameData.user.Cash.get());
		OwnOnly(0);
		GameData.equipstate.WeaponType.set(0);
		PlayerPrefs.DeleteKey("SDT");

		run.Tap("Mng_PopupInLobby.Click_BtnPopupWeapons");
		Popup_Weapons popup = GameRun.Find<Popup_Weapons>();
		Assert.True(popup.gameObject.activeInHierarchy);
		Assert.True(run.Tap("Popup_Weapons.Click_ScrollListItem", "1"));
		Assert.Equal(1, popup.SelectedType.get());
		run.Tap("Popup_Weapons.Purchase");
		MessageBox_Purchase box = GameRun.Find<MessageBox_Purchase>();
		Assert.Equal("90", box.UI_Price_Cash.Text);
		run.Tap("MessageBox_Purchase.Click_BtnOK");
		run.Frames(5);

		Assert.Null(GameRun.Find<MessageBox_Purchase>());
		Assert.Equal(10, GameData.user.Cash.get());
		Assert.True(PlayerPrefData.GetWeaponIndex(1) >= 0);
		Assert.Equal(1, GameData.equipstate.WeaponType.get());
		Hashtable saved = SavedGame.Decoded();
		Assert.Equal(10, Convert.ToInt32(((Hashtable)saved["U"])["CS"]));
		Assert.Equal(1, Convert.ToInt32(((Hashtable)saved["EQ"])["WT"]));
		Assert.Contains("\"key\":\"Log_Purchase_Weapon\"", ServerLog());
		Assert.Equal(PlayerPrefs.GetString("GameData"), ServerSave());

		// The first weapon, owned, is equipped again.
		Assert.True(run.Tap("Popup_Weapons.Click_ScrollListItem", "0"));
		run.Tap("Popup_Weapons.Click_BtnEquip");
		Assert.Equal(0, GameData.equipstate.WeaponType.get());
		Assert.Equal(0, SavedGame.Value("EQ", "WT"));
	}

	[Fact]
	public void J21_AWeaponIsNotSoldWithoutTheCashOrWhileItsClassIsLocked()
	{
		Give(0, 50 - GameData.user.Cash.get());
		Give(20000 - GameData.user.Gold.get(), 0);
		OwnOnly(0);

		run.Tap("Mng_PopupInLobby.Click_BtnPopupWeapons");
		Popup_Weapons popup = GameRun.Find<Popup_Weapons>();
		// 90 cash: the box asks to go to the cash shop instead.
		Assert.True(run.Tap("Popup_Weapons.Click_ScrollListItem", "1"));
		run.Tap("Popup_Weapons.Purchase");
		Assert.Null(GameRun.Find<MessageBox_Purchase>());
		Assert.Equal(Localization.instance.Get("NotEnoughCash"), GameRun.Find<MessageBox_OKCancel>().UT_Message.Text, true);
		GameRun.Find<MessageBox_OKCancel>().Hide();

		// Type 2 (gold) needs a class-0 weapon at level 18 first.
		Assert.True(run.Tap("Popup_Weapons.Click_ScrollListItem", "2"));
		run.Tap("Popup_Weapons.Purchase");
		Assert.Null(GameRun.Find<MessageBox_Purchase>());
		Assert.True(PlayerPrefData.GetWeaponIndex(1) < 0 && PlayerPrefData.GetWeaponIndex(2) < 0);
		Assert.Equal(50, GameData.user.Cash.get());
		Assert.Equal(20000, GameData.user.Gold.get());
	}

	[Fact]
	public void J21_LevelUpgradesAreInstantThenTimedAndTheTimeCanBeBoughtWithCash()
	{
		OwnOnly(0);
		Weapon weapon = GameData.weapons[0];
		weapon.Level.set(4);
		Give(5000 - GameData.user.Gold.get(), 10 - GameData.user.Cash.get());
		int instantCost = PriceData.GetPriceOfUpgradeWeaponLevel(0, 0, 4);
		int timedCost = PriceData.GetPriceOfUpgradeWeaponLevel(0, 0, 5);

		run.Tap("Mng_PopupInLobby.Click_BtnPopupWeapons");
		run.Tap("Popup_Weapons.Click_BtnUpgrade");
		Popup_WeaponUpgrade popup = GameRun.Find<Popup_WeaponUpgrade>();
		Assert.True(popup.gameObject.activeInHierarchy);
		run.Frames(2);

		// Level 4 -> 5 completes at once.
		run.Tap("Popup_WeaponUpgrade.Click_BtnUpgrade");
		run.Tap("MessageBox_Purchase.Click_BtnOK");
		Assert.Equal(5, weapon.Level.get());
		Assert.Equal(string.Empty, weapon.EndTimePoint.get());
		Assert.Equal(5000 - instantCost, GameData.user.Gold.get());
		run.Frames(60);
		// The list scrolls to the next level, and its centre sensor selects that row.
		Assert.Equal(5, popup.SelectedSlotIndex.get());

		// Level 5 -> 6 takes two minutes: the gold is paid and the end time set.
		run.Tap("Popup_WeaponUpgrade.Click_BtnUpgrade");
		run.Tap("MessageBox_Purchase.Click_BtnOK");
		Assert.Equal(5, weapon.Level.get());
		Assert.Equal(5000 - instantCost - timedCost, GameData.user.Gold.get());
		DateTime end = DateTime.ParseExact(weapon.EndTimePoint.get(), "yyyyMMddHHmmss", null);
		Assert.InRange((end - GameServerManager.GetCurrentServerTime()).TotalSeconds, 100, 121);
		Assert.Equal(weapon.EndTimePoint.get(), WeaponSaved(0)["E"]);
		Assert.Contains("\"key\":\"Log_Upgrade_Weapon_Level\"", ServerLog());
		Assert.True(popup.UI_PurchaseTime.activeSelf);

		// Finishing now costs 2 cash a minute left.
		run.Tap("Popup_WeaponUpgrade.Click_BtnPurchaseTime");
		MessageBox_Purchase box = GameRun.Find<MessageBox_Purchase>();
		int timeCost = int.Parse(box.UI_Price_Cash.Text);
		Assert.InRange(timeCost, 3, 4);
		run.Tap("MessageBox_Purchase.Click_BtnOK");
		Assert.Equal(6, weapon.Level.get());
		Assert.Equal(string.Empty, weapon.EndTimePoint.get());
		Assert.Equal(10 - timeCost, GameData.user.Cash.get());
		Assert.Equal(6, Convert.ToInt32(WeaponSaved(0)["L"]));
	}

	[Fact]
	public void J21_ATimedUpgradeCompletesWhenItsTimeIsUpWithANotice()
	{
		OwnOnly(0);
		Weapon weapon = GameData.weapons[0];
		weapon.Level.set(5);
		Give(5000 - GameData.user.Gold.get(), 0);

		run.Tap("Mng_PopupInLobby.Click_BtnPopupWeapons");
		run.Tap("Popup_Weapons.Click_BtnUpgrade");
		run.Frames(2);
		run.Tap("Popup_WeaponUpgrade.Click_BtnUpgrade");
		run.Tap("MessageBox_Purchase.Click_BtnOK");
		Assert.False(string.IsNullOrEmpty(weapon.EndTimePoint.get()));
		run.Tap("Mng_PopupInLobby.HideAllPopup");
		run.Frames(90);
		Assert.Equal(5, weapon.Level.get());

		// Two minutes pass (the server clock moves on).
		GameServerManager.RefreshTimeGapWithServer(GameServerManager.GetCurrentServerTime().AddSeconds(125));
		try
		{
			Manager_GameNotification notice = GameRun.Find<Manager_GameNotification>();
			GameRun.Check(run.RunUntil(() => weapon.Level.get() == 6, 120), "the upgrade completes");
			Assert.Equal(string.Empty, weapon.EndTimePoint.get());
			Assert.Equal(6, Convert.ToInt32(WeaponSaved(0)["L"]));
			run.Frames(2);
			Assert.True(notice.UI_NotiWeaponUpgrade.activeSelf);
			Assert.Equal(Mng_Text.GetFormatOfLevel(6, 1), notice.UT_NotiWeaponUpgradeMessage.Text, true);
		}
		finally
		{
			GameServerManager.RefreshTimeGapWithServer(GameServerManager.GetCurrentServerTime().AddSeconds(-125));
		}
	}

	[Fact]
	public void J21_TheLevelRowsShowTheGainsOfTheWeaponChosenEachTime()
	{
		OwnOnly(0);
		GameData.PurchaseWeapon(2);
		Popup_WeaponUpgrade popup = GameRun.Find<Popup_WeaponUpgrade>();
		string[] shown = new string[2];
		for (int i = 0; i < 2; i++)
		{
			run.Tap("Mng_PopupInLobby.Click_BtnPopupWeapons");
			Assert.True(run.Tap("Popup_Weapons.Click_ScrollListItem", (i * 2).ToString()));
			run.Tap("Popup_Weapons.Click_BtnUpgrade");
			run.Frames(2);
			shown[i] = popup.listSlots[2].UT_Ability.Text;
			Mng_PopupInLobby.instance.HideAllPopup();
			run.Frames(2);
		}
		Assert.NotEqual(shown[0], shown[1]);
	}

	// ---------------------------------------------------------------------------------------------------------------
	// J22 weapon parts

	[Fact]
	public void J22_WeaponPartsGiveTheirExpToAnAbilityAndRaiseItsLevel()
	{
		OwnOnly(0);
		Weapon weapon = GameData.weapons[0];
		GameData.pieces.Clear();
		// Eight critical-rate parts of class 0: 7 exp each, 56 for the first point of a class-0 weapon.
		GameData.AddPiece(PieceCategory.WeaponPart, (int)Popup_WeaponUpgrade.UpgradeAbilityTypes.CriticalRate, 0, 8);

		run.Tap("Mng_PopupInLobby.Click_BtnWeaponParts");
		Popup_WeaponUpgrade upgrade = GameRun.Find<Popup_WeaponUpgrade>();
		Assert.Equal(1, upgrade.SelectedUpgradeType.get());
		// The parts tab chooses the slot that has parts, and the level list's sensor, hidden with its panel, leaves it so.
		run.Frames(60);
		Assert.Equal(1, upgrade.SelectedSlotIndex.get());
		Assert.False(upgrade.scrollList.gameObject.activeInHierarchy);
		run.Tap("Popup_WeaponUpgrade.Click_BtnGetExp");
		Popup_WeaponUpgradeSpecial special = GameRun.Find<Popup_WeaponUpgradeSpecial>();
		Assert.True(special.gameObject.activeInHierarchy);

		// Nothing chosen yet: the parts are asked for.
		run.Tap("Popup_WeaponUpgradeSpecial.Click_BtnGetExp");
		Assert.Equal(Localization.instance.Get("YouMustEquipEquipWeaponPart"), GameRun.Find<MessageBox_OK>().UT_Message.Text, true);
		GameRun.Find<MessageBox_OK>().Hide();

		// A tap on the class-0 row moves one part over; the automatic choice then takes all eight.
		Assert.True(run.Tap("Popup_WeaponUpgradeSpecial.Click_ScrollListUnequip", "0"));
		run.Frames(15);
		Assert.Equal(1, special.listPieceEquipData[0].Count.get());
		run.Tap("Popup_WeaponUpgradeSpecial.Click_BtnAutoEquip");
		Assert.Equal(8, special.listPieceEquipData[0].Count.get());

		run.Tap("Popup_WeaponUpgradeSpecial.Click_BtnGetExp");
		run.Tap("MessageBox_OKCancel.Click_BtnOK");
		Assert.Equal(56, weapon.Ability_Exp[1].get());
		Assert.Equal(1, weapon.Ability_Point[1].get());
		Assert.Empty(GameData.pieces);
		Hashtable saved = WeaponSaved(0);
		Assert.Equal(1, Convert.ToInt32(saved["AP1"]));
		Assert.Null(SavedGame.Decoded()["PI"]);
		Assert.Contains("\"key\":\"Log_Upgrade_Weapon_Special\"", ServerLog());

		// The level-up plays its effect, then the parts popup closes back to the upgrade popup.
		GameRun.Check(run.RunUntil(() => !special.gameObject.activeInHierarchy, 300), "the parts popup closes");
		Assert.True(upgrade.gameObject.activeInHierarchy);
		Assert.Equal(0, UIManager.instance.inputLockCount);

		// The level tab shows its list again, where a tapped level row is chosen by the sensor.
		Assert.True(run.Tap("Popup_WeaponUpgrade.RBtn_UpgradeType", "0"));
		Assert.True(upgrade.scrollList.gameObject.activeInHierarchy);
		Assert.False(upgrade.abilitiesSlots[0].gameObject.activeInHierarchy);
		Assert.True(GameRun.TapListItem(upgrade.scrollList, 2));
		GameRun.Check(run.RunUntil(() => upgrade.SelectedSlotIndex.get() == 2, 90), "level row 2 chosen");
	}

	// ---------------------------------------------------------------------------------------------------------------
	// J23 armor

	[Fact]
	public void J23_ArmorOpensAtStageFiveThenIsBoughtEquippedAndUpgraded()
	{
		GameData.armors.Clear();
		GameData.PurchaseArmor(0);
		GameData.equipstate.ArmorType.set(0);
		Give(3000 - GameData.user.Gold.get(), 100 - GameData.user.Cash.get());

		// Before stage 5 of the first episode the armor shop is closed.
		GameData.user.NextEpisode.set(0);
		GameData.user.NextStage.set(4);
		run.Tap("Mng_PopupInLobby.Click_BtnPopupArmors");
		Popup_Armors popup = GameRun.Find<Popup_Armors>();
		Assert.False(popup.gameObject.activeInHierarchy);
		Assert.StartsWith(Localization.instance.Get("MsgStageLimit"), GameRun.Find<MessageBox_OK>().UT_Message.Text, StringComparison.OrdinalIgnoreCase);
		GameRun.Find<MessageBox_OK>().Hide();

		GameData.user.NextStage.set(5);
		run.Tap("Mng_PopupInLobby.Click_BtnPopupArmors");
		Assert.True(popup.gameObject.activeInHierarchy);
		Assert.True(run.Tap("Popup_Armors.Click_ScrollListItem", "1"));
		run.Tap("Popup_Armors.Purchase");
		Assert.Equal("72", GameRun.Find<MessageBox_Purchase>().UI_Price_Cash.Text);
		run.Tap("MessageBox_Purchase.Click_BtnOK");
		int index = PlayerPrefData.GetArmorIndex(1);
		Assert.True(index >= 0);
		Assert.Equal(1, GameData.equipstate.ArmorType.get());
		Assert.Equal(28, GameData.user.Cash.get());
		Assert.Equal(1, SavedGame.Value("EQ", "AT"));
		Assert.Contains("\"key\":\"Log_Purchase_Armor\"", ServerLog());

		int price = PriceData.GetPriceOfUpgradeArmor(GameData.armors[index].GetClass(), 1, 0);
		run.Tap("Popup_Armors.Click_BtnUpgrade");
		run.Tap("MessageBox_Purchase.Click_BtnOK");
		Assert.Equal(1, GameData.armors[index].Level.get());
		Assert.Equal(3000 - price, GameData.user.Gold.get());
		Assert.Contains("\"key\":\"Log_Upgrade_Armor\"", ServerLog());
	}

	// ---------------------------------------------------------------------------------------------------------------
	// J24 characters

	[Fact]
	public void J24_CharactersAreBoughtWithCashOrAFreeTicketAndEquipped()
	{
		GameData.characters.Clear();
		GameData.PurchaseCharacter(0);
		GameData.equipstate.CharacterType.set(0);
		GameData.user.FreeCharacter.set(0);
		Give(0, 80 - GameData.user.Cash.get());

		run.Tap("Mng_PopupInLobby.Click_BtnCharacter");
		Popup_Characters popup = GameRun.Find<Popup_Characters>();
		Assert.True(popup.gameObject.activeInHierarchy);
		Assert.True(run.Tap("Popup_Characters.Click_ScrollListItem", "1"));
		run.Tap("Popup_Characters.Click_BtnPurchase");
		Assert.Equal("69", GameRun.Find<MessageBox_Purchase>().UI_Price_Cash.Text);
		run.Tap("MessageBox_Purchase.Click_BtnOK");
		Assert.True(PlayerPrefData.GetCharacterIndex(1) >= 0);
		Assert.Equal(1, GameData.equipstate.CharacterType.get());
		Assert.Equal(11, GameData.user.Cash.get());
		Assert.Contains("\"key\":\"Log_Purchase_Character\"", ServerLog());

		// A free ticket (a gift) buys the next one without cash.
		GameData.GetReward(GiftType.FreeCharacter, 1, false);
		Assert.True(run.Tap("Popup_Characters.Click_ScrollListItem", "2"));
		run.Tap("Popup_Characters.Click_BtnPurchaseFree");
		Assert.True(PlayerPrefData.GetCharacterIndex(2) >= 0);
		Assert.Equal(0, GameData.user.FreeCharacter.get());
		Assert.Equal(11, GameData.user.Cash.get());
		Assert.Equal(2, SavedGame.Value("EQ", "CT"));

		Assert.True(run.Tap("Popup_Characters.Click_ScrollListItem", "0"));
		run.Tap("Popup_Characters.Click_BtnEquip");
		Assert.Equal(0, GameData.equipstate.CharacterType.get());
		Assert.Equal(0, SavedGame.Value("EQ", "CT"));
	}

	// ---------------------------------------------------------------------------------------------------------------
	// J25 bullets

	[Fact]
	public void J25_ABulletIsFreeOnceItsGoalIsMetAndRefusedBefore()
	{
		GameData.bullets.Clear();
		GameData.PurchaseBullet(0);
		GameData.equipstate.BulletType.set(0);
		// Bullet 2 asks for the first episode cleared (done); bullet 1 for 100 league kills (none).
		GameData.user.NextEpisode.set(1);

		run.Tap("Mng_PopupInLobby.Click_BtnBullet");
		Popup_Bullets popup = GameRun.Find<Popup_Bullets>();
		Assert.True(run.Tap("Popup_Bullets.Click_ScrollListItem", "1"));
		run.Tap("Popup_Bullets.Purchase");
		Assert.Equal(Localization.instance.Get("MsgCanNotGetBullet"), GameRun.Find<MessageBox_OK>().UT_Message.Text, true);
		GameRun.Find<MessageBox_OK>().Hide();
		Assert.True(PlayerPrefData.GetBulletIndex(1) < 0);

		Assert.True(run.Tap("Popup_Bullets.Click_ScrollListItem", "2"));
		run.Tap("Popup_Bullets.Purchase");
		Assert.True(PlayerPrefData.GetBulletIndex(2) >= 0);
		Assert.Equal(2, GameData.equipstate.BulletType.get());
		Assert.Equal(2, SavedGame.Value("EQ", "BT"));
		Assert.Contains("\"key\":\"Log_Purchase_Bullet\"", ServerLog());

		Assert.True(run.Tap("Popup_Bullets.Click_ScrollListItem", "0"));
		run.Tap("Popup_Bullets.Click_BtnEquip");
		Assert.Equal(0, GameData.equipstate.BulletType.get());
	}

	// ---------------------------------------------------------------------------------------------------------------
	// J26 runes

	[Fact]
	public void J26_ARuneIsEquippedASlotBoughtAndAnotherRuneSold()
	{
		GameData.runes.Clear();
		Rune first = NewRune(0);
		Rune second = NewRune(1);
		for (int i = 0; i < CV.CountOfRuneSlots; i++)
			GameData.equipstate.SetRuneCode(i, -1);
		GameData.user.RuneSlot.set(0);
		Give(0, 50 - GameData.user.Cash.get());

		// Slot 0 (open) lists the runes; the first is chosen, then placed in slot 0.
		run.Tap("Mng_PopupInLobby.Show_PopupEquipRunes");
		Popup_EquipRunes equip = GameRun.Find<Popup_EquipRunes>();
		run.Tap("Popup_EquipRunes.Click_BtnSlot0");
		Popup_Runes runes = GameRun.Find<Popup_Runes>();
		Assert.True(runes.gameObject.activeInHierarchy);
		run.Frames(1);
		Assert.True(run.Tap("Popup_Runes.RuneInventorys", "0"));
		run.Tap("Popup_Runes.Click_BtnEquip");
		Assert.False(runes.gameObject.activeInHierarchy);
		Assert.True(equip.gameObject.activeInHierarchy);
		run.Tap("Popup_EquipRunes.Click_BtnSlot0");
		Assert.Equal(first.Code.get(), GameData.equipstate.GetRuneCode(0));
		Assert.Equal(first.Code.get(), SavedGame.Value("EQ", "R0"));

		// Slot 1 is locked: a tap offers it for 40 cash.
		run.Tap("Popup_EquipRunes.Click_BtnSlot1");
		Assert.Equal("40", GameRun.Find<MessageBox_Purchase>().UI_Price_Cash.Text);
		run.Tap("MessageBox_Purchase.Click_BtnOK");
		Assert.Equal(1, GameData.user.RuneSlot.get());
		Assert.Equal(10, GameData.user.Cash.get());
		Assert.Equal(1, SavedGame.Value("U", "RS"));
		Assert.Contains("\"key\":\"Log_Purchase_RuneSlot\"", ServerLog());

		// The unequipped rune is sold for cash.
		run.Tap("Popup_EquipRunes.Click_BtnSlot1");
		Assert.True(runes.gameObject.activeInHierarchy);
		run.Frames(1);
		Assert.True(run.Tap("Popup_Runes.RuneInventorys", "1"));
		run.Tap("Popup_Runes.Click_BtnRemove");
		run.Tap("MessageBox_Purchase.Click_BtnOK");
		Assert.Equal(-1, PlayerPrefData.GetRuneIndex(second.Code.get()));
		Assert.Single(GameData.runes);
		Assert.Equal(10 + PriceData.GetPriceOfSellRunes(0), GameData.user.Cash.get());
		Assert.Single((ArrayList)SavedGame.Decoded()["R"]);
	}

	[Fact]
	public void J26_ThreeRunesOfAClassAreComposedForGoldWithTheirChanceOfAHigherOne()
	{
		GameData.runes.Clear();
		Rune[] three = { NewRune(0), NewRune(1), NewRune(2) };
		for (int i = 0; i < CV.CountOfRuneSlots; i++)
			GameData.equipstate.SetRuneCode(i, -1);
		Give(500 - GameData.user.Gold.get(), 0);

		// The lobby's compose button.
		run.Tap("Mng_PopupInLobby.Show_PopupComposeRunes");
		Popup_ComposeRunes compose = GameRun.Find<Popup_ComposeRunes>();
		Assert.True(compose.gameObject.activeInHierarchy);

		// With a slot empty the composition is refused.
		run.Tap("Popup_ComposeRunes.Click_BtnCompose");
		Assert.Equal(Localization.instance.Get("ThereIsEmptySlotForCompose"), GameRun.Find<MessageBox_OK>().UT_Message.Text, true);
		GameRun.Find<MessageBox_OK>().Hide();

		// Each rune: chosen in the inventory, then put in a compose slot.
		for (int i = 0; i < 3; i++)
		{
			run.Frames(1);
			Assert.True(run.Tap("Popup_ComposeRunes.RunesInventorys", i.ToString()));
			run.Tap("Popup_ComposeRunes.Click_BtnEquip");
			run.Frames(1);
			Assert.True(run.Tap("Popup_ComposeRunes.RunesCompose", i.ToString()));
		}
		run.Tap("Popup_ComposeRunes.Click_BtnCompose");
		Assert.Equal("100", GameRun.Find<MessageBox_Purchase>().UI_Price_Gold.Text);
		run.Tap("MessageBox_Purchase.Click_BtnOK");

		// The gold is spent either way; on success (70%) the three become one rune of class 1.
		Assert.Equal(400, GameData.user.Gold.get());
		Assert.Equal(400, SavedGame.Value("U", "GD"));
		if (GameData.runes.Count == 1)
		{
			Assert.Equal(1, GameData.runes[0].Class.get());
			Assert.True(GameRun.Find<Popup_Runes>().gameObject.activeInHierarchy);
		}
		else
		{
			Assert.Equal(3, GameData.runes.Count);
			foreach (Rune rune in three)
				Assert.True(PlayerPrefData.GetRuneIndex(rune.Code.get()) >= 0);
		}
		Assert.Equal(GameData.runes.Count, ((ArrayList)SavedGame.Decoded()["R"]).Count);
	}

	// ---------------------------------------------------------------------------------------------------------------
	// J28 consumable items

	[Fact]
	public void J28_ThreeItemsCostSevenCashAndAreRefusedWithoutIt()
	{
		Give(0, 10 - GameData.user.Cash.get());
		GameData.user.Item0.set(0);
		GameData.user.Item1.set(0);

		run.Tap("Mng_PopupInLobby.Show_PopupConsumableItems");
		Popup_ConsumableItems popup = GameRun.Find<Popup_ConsumableItems>();
		Assert.True(popup.gameObject.activeInHierarchy);
		run.Tap("Popup_ConsumableItems.Click_BtnItem1");
		Assert.Equal("7", GameRun.Find<MessageBox_Purchase>().UI_Price_Cash.Text);
		run.Tap("MessageBox_Purchase.Click_BtnOK");
		Assert.Equal(3, GameData.user.Item1.get());
		Assert.Equal(3, GameData.user.Cash.get());
		Assert.Equal(3, SavedGame.Value("U", "I1"));
		Assert.EndsWith("x3", popup.UT_ItemCount[1].Text, StringComparison.OrdinalIgnoreCase);
		run.Frames(1);

		run.Tap("Popup_ConsumableItems.Click_BtnItem0");
		Assert.Null(GameRun.Find<MessageBox_Purchase>());
		Assert.Equal(Localization.instance.Get("NotEnoughCash"), GameRun.Find<MessageBox_OKCancel>().UT_Message.Text, true);
		Assert.Equal(0, GameData.user.Item0.get());
		Assert.Equal(3, GameData.user.Cash.get());
	}

	// ---------------------------------------------------------------------------------------------------------------
	// Helpers

	// Cash or gold as the game gives it (counted as earned, so the save is not reported as suspect).
	private static void Give(int gold, int cash)
	{
		GameData.ModifyWallet(gold, cash, false);
	}

	// The weapons owned: only the given type, at level 0.
	private static void OwnOnly(int weaponType)
	{
		GameData.weapons.Clear();
		GameData.PurchaseWeapon(weaponType);
		GameData.equipstate.WeaponType.set(weaponType);
		GameData.SaveGameData();
	}

	// A rune as the game hands one out (a new code), added to the inventory.
	private static Rune NewRune(int type)
	{
		Rune rune = new Rune(type, 0, -1);
		rune.ResetCode();
		GameData.PurchaseRune(rune);
		GameData.SaveGameData();
		return rune;
	}

	private static Hashtable WeaponSaved(int type)
	{
		foreach (Hashtable w in (ArrayList)SavedGame.Decoded()["W"])
			if (Convert.ToInt32(w["T"]) == type)
				return w;
		return null;
	}

	// The stand-in server's log of requests (one JSON line each).
	private string ServerLog()
	{
		run.Frames(2);
		string path = Path.Combine(run.Folder, "gameserver", "log.txt");
		return File.Exists(path) ? File.ReadAllText(path) : string.Empty;
	}

	// The save the stand-in server holds for this user (saveUserData), as the client's PlayerPrefs text.
	private string ServerSave()
	{
		run.Frames(2);
		string state = File.ReadAllText(Path.Combine(run.Folder, "gameserver", "state.json"));
		System.Text.Json.JsonElement user = System.Text.Json.JsonDocument.Parse(state).RootElement.GetProperty("Users").GetProperty(GameData.user.UserID.get());
		return user.GetProperty("Save").GetProperty("Data").GetString().Replace("$$@#PWB#@$$", "=");
	}
}
