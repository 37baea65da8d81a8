using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Text.Json;
using Facebook.Unity;
using Procurios.Public;
using UnityEngine;
using Xunit;

// J2, J29-J37: the lobby's language, settings and small popups, its freebies, daily gift, post box, coupons, achievements,
// Facebook login and invites, and the save kept on the server; each run from the program's start to 2_MainMenu and on by
// the taps a player makes.
public class LobbySocialTests
{
	// A save of a player past the tutorials (stage 10 of the first episode, English, intro seen, last login today, so no
	// daily gift waits), changed by `save` before the start; `server` may set up the stand-in server's data folder.
	sealed class Lobby : IDisposable
	{
		public GameRun Run;
		readonly string prefs;
		readonly Action<string> server;

		public Lobby(Action save = null, Action<string> server = null)
		{
			this.server = server;
			prefs = SavedGame.Make(() =>
			{
				GameData.tutorial.SetAllValues(1);
				GameData.user.NextStage.set(10);
				GameData.eventdata.LastLoginTime = DateTime.Now.Date;
				if (save != null)
					save();
			});
			Environment.SetEnvironmentVariable("UNITY_RESOURCES_PATH", Path.Combine(GameRun.RepoRoot, "resources"));
			Start();
		}

		// The program's start on this save (a new process: the previous run is ended): the title, a touch, the lobby.
		public void Start()
		{
			if (Run != null)
				Run.Dispose();
			Run = new GameRun(prefs);
			if (server != null)
				server(ServerData);
			Run.StartToTitleTouch();
			Run.TouchToLobby(10);
		}

		public string ServerData
		{
			get { return Path.Combine(Run.Folder, "gameserver"); }
		}

		// The stand-in server's record of this player.
		public JsonElement ServerUser()
		{
			using (JsonDocument state = JsonDocument.Parse(File.ReadAllText(Path.Combine(ServerData, "state.json"))))
				return state.RootElement.GetProperty("Users").GetProperty(GameData.user.UserID.get()).Clone();
		}

		public void Dispose()
		{
			Run.Dispose();
			File.Delete(prefs);
		}
	}

	// The text of the message box on top, or null.
	static string Message()
	{
		MessageBox_OK box = GameRun.Find<MessageBox_OK>();
		return box != null && box.gameObject.activeInHierarchy ? box.UT_Message.Text : null;
	}

	static void AssertMessage(string key)
	{
		AssertText(key, Message());
	}

	// A label shows the text of the key (in the label's letter case).
	static void AssertText(string key, string shown)
	{
		Assert.Equal(Localization.instance.Get(key), shown, StringComparer.OrdinalIgnoreCase);
	}

	// The reward box's OK, once its icon has landed (input is locked until then).
	static void CloseReward(GameRun run)
	{
		GameRun.Check(run.RunUntil(() => !UIManager.instance.blockInput, 60), "the reward box takes input");
		run.Tap("MessageBox_Reward.HideWithAudio");
		run.Frames(1);
	}

	[Fact]
	public void J2_LanguageChosenInTheLobbyIsSavedAndItsTextsLoaded()
	{
		using (Lobby lobby = new Lobby())
		{
			GameRun run = lobby.Run;
			run.Tap("Mng_PopupInLobby.Show_PopupLanguage");
			Assert.True(GameRun.Find<Popup_Language>().gameObject.activeInHierarchy);

			run.Tap("Popup_Language.Click_BtnKorean");
			Assert.Equal(Language.Korean, Localization.instance.currentLanguage);
			Assert.Equal((int)Language.Korean, PlayerPrefs.GetInt("Language", -1));
			// There is no Korean text in the bundle: the key itself is shown.
			Assert.Equal("Msg_Loading_Touch", Localization.instance.Get("Msg_Loading_Touch"));

			run.Tap("Popup_Language.Click_BtnEnglish");
			Assert.Equal((int)Language.English, PlayerPrefs.GetInt("Language", -1));
			Assert.Equal("Touch the screen", Localization.instance.Get("Msg_Loading_Touch"));
		}
	}

	[Fact]
	public void J34_SettingsTogglesAndSlidersAreKeptInPlayerPrefs()
	{
		using (Lobby lobby = new Lobby())
		{
			GameRun run = lobby.Run;
			run.Tap("Mng_PopupInLobby.Show_PopupSetting");
			Popup_Setting setting = GameRun.Find<Popup_Setting>();
			Assert.True(setting.gameObject.activeInHierarchy);
			int quality = setting.TBtn_Quality.StateNum;

			foreach (string toggle in new[] { "BGM", "Effect", "Vibration", "Blood", "SaveDataFee", "LocalNoti", "Quality" })
				Assert.True(run.Tap("Popup_Setting.Click_TBtn" + toggle), toggle);
			Assert.Equal(0, PlayerPrefs.GetInt("StateAudioBGM", -1));
			Assert.Equal(0, PlayerPrefs.GetInt("StateAudioEffect", -1));
			Assert.Equal(0, PlayerPrefs.GetInt("StateVibration", -1));
			Assert.Equal(0, PlayerPrefs.GetInt("StateBlood", -1));
			Assert.Equal(1, PlayerPrefs.GetInt("StateSaveDataFee", -1));
			Assert.Equal(1, PlayerPrefs.GetInt("StateLocalNoti", -1));
			Assert.Equal(1 - quality, PlayerPrefs.GetInt("GraphicQuality", -1));
			Assert.Equal(1 - quality, QualitySettings.GetQualityLevel());
			Assert.False(Setting.OnAudioBGM);
			Assert.True(Mng_Audios.instance.AS_BGM.mute);
			Assert.True(Setting.OnSaveDataFee);

			// The sliders are saved when the popup closes.
			setting.SL_SensitivityController.Drag(0.5f);
			setting.SL_AccelerationController.Drag(0.25f);
			Assert.Equal(-1f, PlayerPrefs.GetFloat("SensitivityController", -1f));
			run.Tap("Mng_PopupInLobby.HidePopup");
			Assert.False(setting.gameObject.activeInHierarchy);
			Assert.Equal(0.5f, PlayerPrefs.GetFloat("SensitivityController", -1f));
			Assert.Equal(0.25f, PlayerPrefs.GetFloat("AccelerationController", -1f));

			// Opened again, it shows what was kept.
			run.Tap("Mng_PopupInLobby.Show_PopupSetting");
			Assert.Equal(0.5f, setting.SL_SensitivityController.Value);
			Assert.Equal(0, setting.TBtn_AudioBGM.StateNum);
			Assert.Equal(0, setting.TBtn_LocalNoti.StateNum);
			Assert.Equal(1 - quality, setting.TBtn_Quality.StateNum);
		}
	}

	[Fact]
	public void J37_TipsPageRoundAndTheCreditsScrollToTheirEnd()
	{
		using (Lobby lobby = new Lobby())
		{
			GameRun run = lobby.Run;
			run.Tap("Mng_PopupInLobby.Show_PopupTip");
			Popup_Tip tip = GameRun.Find<Popup_Tip>();
			Assert.True(tip.gameObject.activeInHierarchy);
			AssertText(Mng_Text.GetNameOfTip(0), tip.UT_Tip.Text);
			// Left from the first tip wraps to the twelfth.
			run.Tap("Popup_Tip.Click_BtnArrowLeft");
			AssertText(Mng_Text.GetNameOfTip(11), tip.UT_Tip.Text);
			run.Tap("Popup_Tip.Click_BtnArrowRight");
			run.Tap("Popup_Tip.Click_BtnArrowRight");
			AssertText(Mng_Text.GetNameOfTip(1), tip.UT_Tip.Text);
			run.Tap("Mng_PopupInLobby.HidePopup");

			run.Tap("Mng_PopupInLobby.Show_PopupCredit");
			Popup_Credit credit = GameRun.Find<Popup_Credit>();
			Assert.True(credit.gameObject.activeInHierarchy);
			Assert.StartsWith("CREDITS", credit.UT_Credit.Text);
			Assert.False(Mng_MainUI.instance.UI_Top.activeSelf);
			// The text scrolls up by itself and the popup closes at its end.
			GameRun.Check(run.RunUntil(() => !credit.gameObject.activeInHierarchy, 3000), "the credits close at their end");
			Assert.True(Mng_MainUI.instance.UI_Top.activeSelf);
		}
	}

	[Fact]
	public void J37_BossInfoShowsTheEpisodeBossFromTheStageInfo()
	{
		using (Lobby lobby = new Lobby())
		{
			GameRun run = lobby.Run;
			run.Tap("Mng_PopupInLobby.Show_PopupStageMap");
			Popup_StageMap stageMap = GameRun.Find<Popup_StageMap>();
			GameRun.TapListItem(stageMap.scrollList, 0);
			run.Frames(5);
			GameRun.TapListItem(stageMap.scrollList, 0);
			run.Frames(5);
			Assert.True(GameRun.Find<Popup_StageInfo>().gameObject.activeInHierarchy);

			run.Tap("Popup_StageInfo.Click_BtnShowBoss");
			Popup_BossInfo boss = GameRun.Find<Popup_BossInfo>();
			Assert.True(boss.gameObject.activeInHierarchy);
			AssertText("BossStory0", boss.UT_BossStory.Text);
			// The boss's special animation is counted for its first two previews.
			Assert.Equal(1, PlayerPrefs.GetInt("PreviewBoss_0", 0));

			run.Tap("Mng_PopupInLobby.HidePopup");
			Assert.False(boss.gameObject.activeInHierarchy);
			Assert.Equal(string.Empty, boss.UT_BossStory.Text);
			Assert.True(GameRun.Find<Popup_StageInfo>().gameObject.activeInHierarchy);
		}
	}

	[Fact]
	public void J37_BackKeyInTheLobbyAsksToQuitAndBackAgainCloses()
	{
		using (Lobby lobby = new Lobby())
		{
			GameRun run = lobby.Run;
			// With a popup open, back closes the popup.
			run.Tap("Mng_PopupInLobby.Show_PopupPostBox");
			run.Do("key Escape");
			Assert.False(GameRun.Find<Popup_PostBox>().gameObject.activeInHierarchy);
			Assert.Null(GameRun.Find<MessageBox_Quit>());

			// In the bare lobby it asks to quit and pauses the game. (A back press within 0.3 s of the last, real time, is
			// taken for the same press.)
			System.Threading.Thread.Sleep(350);
			run.Do("key Escape");
			Assert.NotNull(GameRun.Find<MessageBox_Quit>());
			Assert.Equal(0f, Time.timeScale);

			System.Threading.Thread.Sleep(350);
			run.Do("key Escape");
			run.Frames(2);
			Assert.Null(GameRun.Find<MessageBox_Quit>());
			Assert.Equal(1f, Time.timeScale);
			Assert.False(EngineLoop.QuitRequested);
		}
	}

	[Fact]
	public void J29_IdleGoldDailyCashAndRandomGiftAreClaimedOnceDue()
	{
		int episode = 0, stage = 10;
		using (Lobby lobby = new Lobby(() =>
		{
			// Idle gold has run its full 6 hours; today's 5 plays for free cash are done; the login streak is 3 days.
			GameData.user.FreeGoldTime.set(DateTime.Now.AddHours(-7).ToString("yyyyMMddHHmmss"));
			GameData.user.FreeGoldEpisode.set(episode);
			GameData.user.FreeGoldStage.set(stage);
			GameData.user.FreeCashValue.set(5);
			GameData.user.FreeRandomGiftValue.set(3);
		}))
		{
			GameRun run = lobby.Run;
			int gold = GameData.user.Gold.get();
			int full = (int)(CVReward.GetGoldStage(episode, stage, false) * Manager_CV.FreeGoldRate.get());
			run.Tap("Mng_Lobby.Click_BtnGetGold");
			Assert.Equal(gold + full, GameData.user.Gold.get());
			Assert.Equal(gold + full, SavedGame.Value("U", "GD"));
			// The idle time starts again now: a tap right after gives nothing.
			run.Tap("Mng_Lobby.Click_BtnGetGold");
			Assert.Equal(gold + full, GameData.user.Gold.get());

			int cash = GameData.user.Cash.get();
			run.Tap("Mng_Lobby.Click_BtnFreeCash");
			Assert.Equal(cash + 1, GameData.user.Cash.get());
			Assert.Equal(1, SavedGame.Value("U", "FCR"));
			CloseReward(run);
			// Today's free cash is taken.
			run.Tap("Mng_Lobby.Click_BtnFreeCash");
			AssertMessage("FreeCashAlreadyFinish");
			run.Tap("MessageBox_OK.HideWithAudio");
			Assert.Equal(cash + 1, GameData.user.Cash.get());

			run.Tap("Mng_Lobby.Click_BtnFreeRandomGift");
			Assert.Equal(1, GameData.user.FreeBox1.get());
			Assert.Equal(0, SavedGame.Value("U", "FRV"));
			Assert.Equal(1, SavedGame.Value("U", "FB1"));
			CloseReward(run);
			// The streak starts again.
			run.Tap("Mng_Lobby.Click_BtnFreeRandomGift");
			AssertMessage("FreeCashNotClear");
			Assert.Equal(1, GameData.user.FreeBox1.get());
		}
	}

	[Fact]
	public void J29_FreeCashBeforeTheDaysPlaysAreDoneIsRefused()
	{
		using (Lobby lobby = new Lobby(() => GameData.user.FreeCashValue.set(4)))
		{
			GameRun run = lobby.Run;
			int cash = GameData.user.Cash.get();
			// 4 of 5 plays.
			run.Tap("Mng_Lobby.Click_BtnFreeCash");
			AssertMessage("FreeCashNotClear");
			Assert.Equal(cash, GameData.user.Cash.get());
			Assert.Equal(0, GameData.user.FreeCashGetReward.get());
		}
	}

	[Fact]
	public void J30_J33_DailyGiftIsStampedAndItsAchievementRewardClaimed()
	{
		// Last played yesterday: the day's first login unlocks the next daily gift.
		using (Lobby lobby = new Lobby(() => GameData.eventdata.LastLoginTime = DateTime.Now.Date.AddDays(-1)))
		{
			GameRun run = lobby.Run;
			Popup_DailyGift daily = GameRun.Find<Popup_DailyGift>();
			Assert.True(daily.gameObject.activeInHierarchy);
			Assert.Equal(1, GameData.eventdata.DailyGiftReward.get());
			Assert.True(UIManager.instance.blockInput);

			// A touch stamps day 1: the stage's gold.
			int gold = GameData.user.Gold.get();
			int dayOne = CVReward.GetGoldStage(GameData.user.FreeGoldEpisode.get(), GameData.user.FreeGoldStage.get());
			run.Do("touch");
			GameRun.Check(run.RunUntil(() => GameData.eventdata.DailyGiftReward.get() == 0, 120), "the stamp's reward");
			Assert.Equal(gold + dayOne, GameData.user.Gold.get());
			Assert.Equal(1, GameData.eventdata.DailyGiftCount.get());
			Assert.Equal(1, SavedGame.Value("EV", "DC"));
			Assert.Equal(0, SavedGame.Value("EV", "DR"));
			Assert.False(UIManager.instance.blockInput);
			CloseReward(run);
			run.Tap("Mng_PopupInLobby.HidePopup");
			Assert.False(daily.gameObject.activeInHierarchy);

			// J33: taking a daily gift completes the DailyReward achievement; its reward is claimed once.
			Assert.Equal(-1, GameData.achievement.GetVariable(AchievementType.DailyReward).Get());
			run.Tap("Mng_PopupInLobby.Show_PopupAchievement");
			Popup_Achievement achievement = GameRun.Find<Popup_Achievement>();
			Assert.True(achievement.gameObject.activeInHierarchy);
			Assert.Equal(Manager_Achievement.GetListAchievementInfos().Count, achievement.listLIC_AchievementText.Count);
			// The list scrolls to the claimable achievement; the list's centre sensor selects it, which enables the claim.
			GameRun.Check(run.RunUntil(() => achievement.Btn_GetReward.controlState == UIButton.CONTROL_STATE.NORMAL, 60), "the claimable achievement selected");
			int cash = GameData.user.Cash.get();
			run.Tap("Popup_Achievement.GetReward");
			Assert.Equal(cash + 1, GameData.user.Cash.get());
			Assert.Equal(-2, GameData.achievement.GetVariable(AchievementType.DailyReward).Get());
			CloseReward(run);
			run.Tap("Popup_Achievement.GetReward");
			Assert.Equal(cash + 1, GameData.user.Cash.get());
		}
	}

	[Fact]
	public void J33_AnAchievementInProgressGivesNoReward()
	{
		using (Lobby lobby = new Lobby())
		{
			GameRun run = lobby.Run;
			run.Tap("Mng_PopupInLobby.Show_PopupAchievement");
			// The first entry (the first boss) is selected: not reached, so its button is disabled and a claim gives nothing.
			Popup_Achievement achievement = GameRun.Find<Popup_Achievement>();
			Assert.Equal(UIButton.CONTROL_STATE.DISABLED, achievement.Btn_GetReward.controlState);
			int cash = GameData.user.Cash.get();
			run.Tap("Popup_Achievement.GetReward");
			Assert.Equal(cash, GameData.user.Cash.get());
			Assert.Equal(0, GameData.achievement.GetVariable(AchievementType.KillBoss_0).Get());
		}
	}

	[Fact]
	public void J31_LoginEventGiftsWaitInThePostBoxAndAreClaimedOneByOne()
	{
		string now = DateTime.Now.ToString("yyyyMMddHHmmss");
		using (Lobby lobby = new Lobby(null, data => File.WriteAllText(Path.Combine(data, "events.txt"),
			"SPRING " + DateTime.Now.AddDays(-1).ToString("yyyyMMddHHmmss") + " " + DateTime.Now.AddDays(1).ToString("yyyyMMddHHmmss") + " 0:500,1:5\n" +
			"OVER 20200101000000 20200102000000 1:99\n")))
		{
			GameRun run = lobby.Run;
			// The running event's two gifts entered the post box, for 30 days; the event that is over did not.
			Assert.True(GameData.IsExistInGiftCode("SPRING"));
			Assert.False(GameData.IsExistInGiftCode("OVER"));
			run.Tap("Mng_PopupInLobby.Show_PopupPostBox");
			Popup_PostBox postBox = GameRun.Find<Popup_PostBox>();
			Assert.Equal(Localization.instance.Get("Popup_PostBox"), Mng_MainUI.instance.UT_PopupTitle.Text, ignoreCase: true);
			Assert.Equal(2, postBox.scrollList.Count);
			Gift[] gifts = GameData.GetGifts();
			Assert.Equal(DateTime.Now.Date.AddDays(30).ToString("yyyyMMddHHmmss"), gifts[0].EndTime);

			int gold = GameData.user.Gold.get();
			GameRun.TapListItem(postBox.scrollList, 0);
			Assert.Equal(gold + 500, GameData.user.Gold.get());
			Assert.Equal(1, postBox.scrollList.Count);
			Assert.Single(GameData.GetGifts());
			CloseReward(run);

			int cash = GameData.user.Cash.get();
			GameRun.TapListItem(postBox.scrollList, 0);
			Assert.Equal(cash + 5, GameData.user.Cash.get());
			Assert.Null(GameData.GetGifts());
			Assert.Equal(gold + 500, SavedGame.Value("U", "GD"));
			Assert.Equal(cash + 5, SavedGame.Value("U", "CS"));
			CloseReward(run);
			run.Tap("Mng_PopupInLobby.HidePopup");

			// The next start logs in again during the event: its gifts are not given twice.
			lobby.Start();
			Assert.True(GameData.IsExistInGiftCode("SPRING"));
			Assert.Null(GameData.GetGifts());
		}
	}

	[Fact]
	public void J31_AnExpiredGiftIsDroppedFromThePostBox()
	{
		using (Lobby lobby = new Lobby(() =>
		{
			// The post box holds a gift that expired yesterday and one that runs until tomorrow.
			Hashtable expired = new Hashtable();
			expired["T"] = (int)GiftType.Gold; expired["C"] = 100; expired["F"] = 0; expired["CD"] = "1";
			expired["E"] = DateTime.Now.Date.AddDays(-1).ToString("yyyyMMddHHmmss");
			Hashtable valid = (Hashtable)expired.Clone();
			valid["T"] = (int)GiftType.Cash; valid["CD"] = "2";
			valid["E"] = DateTime.Now.Date.AddDays(1).ToString("yyyyMMddHHmmss");
			Hashtable box = new Hashtable();
			box["GT"] = new ArrayList { expired, valid };
			GameData.ModifyGift(box);
		}))
		{
			GameRun run = lobby.Run;
			run.Tap("Mng_PopupInLobby.Show_PopupPostBox");
			Popup_PostBox postBox = GameRun.Find<Popup_PostBox>();
			Assert.Equal(1, postBox.scrollList.Count);
			Gift[] gifts = GameData.GetGifts();
			Assert.Single(gifts);
			Assert.Equal(GiftType.Cash, gifts[0].Type);
			Assert.Single((ArrayList)((Hashtable)JSON.JsonDecode((string)SavedGame.Decoded()["GT"]))["GT"]);
		}
	}

	[Fact]
	public void J32_CouponCodeIsCheckedByTheServerAndGrantsOnce()
	{
		using (Lobby lobby = new Lobby())
		{
			GameRun run = lobby.Run;
			int gold = GameData.user.Gold.get(), cash = GameData.user.Cash.get();
			EnterCoupon(run, "welcome");
			// WELCOME: 1000 gold and 10 cash.
			Assert.Equal(gold + 1000, GameData.user.Gold.get());
			Assert.Equal(cash + 10, GameData.user.Cash.get());
			Assert.Equal(gold + 1000, SavedGame.Value("U", "GD"));
			Assert.Contains("WELCOME", lobby.ServerUser().GetProperty("UsedCoupons").EnumerateArray().Select(e => e.GetString()));
			CloseReward(run);
			CloseReward(run);

			EnterCoupon(run, "WELCOME");
			AssertMessage("MsgCouponAlreadyUse");
			run.Tap("MessageBox_OK.HideWithAudio");
			EnterCoupon(run, "NOSUCHCODE");
			AssertMessage("MsgCouponNotExist");
			run.Tap("MessageBox_OK.HideWithAudio");
			// Of the codes of one group, only one is granted.
			EnterCoupon(run, "SPRINGA");
			CloseReward(run);
			EnterCoupon(run, "SPRINGB");
			AssertMessage("MsgCouponAlreadyGroup");
			Assert.Equal(gold + 1000, GameData.user.Gold.get());
			Assert.Equal(cash + 30, GameData.user.Cash.get());
		}
	}

	[Fact]
	public void J32_ACodeWithSpacesOrSignsIsRefusedBeforeSending()
	{
		using (Lobby lobby = new Lobby())
		{
			GameRun run = lobby.Run;
			int gold = GameData.user.Gold.get();
			EnterCoupon(run, "WEL COME");
			AssertMessage("MsgCanNotUseEtcLetter");
			// The box stays for another try, and nothing reached the server.
			Assert.NotNull(GameRun.Find<MessageBox_Coupon>());
			Assert.False(File.Exists(Path.Combine(lobby.ServerData, "log.txt")) && File.ReadAllText(Path.Combine(lobby.ServerData, "log.txt")).Contains("checkCoupon"));
			Assert.Equal(gold, GameData.user.Gold.get());
		}
	}

	// Settings, the coupon button, the code typed into the box, OK; then the server's answer.
	static void EnterCoupon(GameRun run, string code)
	{
		if (!GameRun.Find<Popup_Setting>().gameObject.activeInHierarchy)
			run.Tap("Mng_PopupInLobby.Show_PopupSetting");
		run.Tap("Popup_Setting.Click_BtnCoupon");
		run.Frames(1);
		// The player types the code into the box's field.
		Assert.True(run.Tap("UI.InputField.set_text", code));
		Assert.Equal(code, GameRun.Find<MessageBox_Coupon>().IF_Coupon.text);
		run.Tap("MessageBox_Coupon.Click_BtnOK");
		run.Frames(2);
	}

	[Fact]
	public void J35_FacebookLoginRewardThenTheInvitePopupListsPendingAndJoinedFriends()
	{
		try
		{
			using (Lobby lobby = new Lobby())
			{
				GameRun run = lobby.Run;
				int cash = GameData.user.Cash.get();
				// The Facebook button: not logged in, so it asks (with the reward), and OK logs in.
				run.Tap("Mng_PopupInLobby.Show_PopupInvite");
				AssertText("QLoginFacebookWithReward", GameRun.Find<MessageBox_OKCancel>().UT_Message.Text);
				run.Tap("MessageBox_OKCancel.Click_BtnOK");
				run.Frames(2);
				Assert.True(Manager_Facebook.instance.IsLogIn());
				Assert.Equal(cash + CVInvite.FacebookLoginReward, GameData.user.Cash.get());
				Assert.Equal(1, SavedGame.Value("U", "RLF"));
				Assert.Equal(FB.LocalUserId, lobby.ServerUser().GetProperty("Facebook").GetProperty("fb_ID").GetString());
				CloseReward(run);

				// Logged in, the button opens the invite popup, which fetches the friends; its own button invites two.
				FB.TestInvitees.AddRange(new[] { "friend-1", "friend-2" });
				run.Tap("Mng_PopupInLobby.Show_PopupInvite");
				Popup_Invite invite = GameRun.Find<Popup_Invite>();
				Assert.True(invite.gameObject.activeInHierarchy);
				Assert.True(Manager_Facebook.instance.OnInitGetFacebookFriend);
				run.Tap("Popup_Invite.Click_BtnInvite");
				Assert.Equal(new[] { "friend-1", "friend-2" }, GameData.invitefriend.listInviteInfo.Select(i => i.ID));
				Assert.Equal("friend-1", ((Hashtable)((ArrayList)((Hashtable)SavedGame.Decoded()["IF"])["I"])[0])["I"]);
				Assert.Equal(2, invite.scrollList.Count);

				// friend-1 joined. The next start logs in again (no second reward); the popup lists friend-2 waiting, then
				// friend-1 done.
				FB.TestFriends.Add("friend-1");
				lobby.Start();
				run = lobby.Run;
				Assert.False(Manager_Facebook.instance.IsLogIn());
				run.Tap("Mng_PopupInLobby.Show_PopupInvite");
				AssertText("QLoginFacebook", GameRun.Find<MessageBox_OKCancel>().UT_Message.Text);
				run.Tap("MessageBox_OKCancel.Click_BtnOK");
				run.Frames(2);
				Assert.Equal(1, SavedGame.Value("U", "RLF"));
				run.Tap("Mng_PopupInLobby.Show_PopupInvite");
				invite = GameRun.Find<Popup_Invite>();
				Assert.Equal(new[] { "friend-2", "friend-1" }, Enumerable.Range(0, invite.scrollList.Count)
					.Select(i => ((Component)invite.scrollList.GetItem(i)).GetComponent<LIC_Friends>().FBID));
				Assert.Equal("friend-2", Assert.Single(GameData.invitefriend.listInviteInfo).ID);
				Assert.Equal("friend-1", Assert.Single(GameData.invitefriend.listComplete));
				Assert.Equal("friend-1", ((ArrayList)((Hashtable)SavedGame.Decoded()["IF"])["C"])[0]);
			}
		}
		finally
		{
			FB.TestInvitees.Clear();
			FB.TestFriends.Clear();
		}
	}

	[Fact]
	public void J35_AFriendWhoJoinsPaysCashAndTheFirstTierPaysOnce()
	{
		try
		{
			// Logged in to Facebook before (its reward taken), two invites wait; friend-1 has joined.
			using (Lobby lobby = new Lobby(() =>
			{
				GameData.user.RewardLoginFacebook.set(1);
				GameData.invitefriend.Add(false, "friend-1");
				GameData.invitefriend.Add(false, "friend-2");
			}))
			{
				GameRun run = lobby.Run;
				FB.TestFriends.Add("friend-1");
				run.Tap("Mng_PopupInLobby.Show_PopupInvite");
				run.Tap("MessageBox_OKCancel.Click_BtnOK");
				run.Frames(2);
				int cash = GameData.user.Cash.get();

				// The popup finds friend-1: 5 cash for the friend and 4 for the first tier (1 friend).
				run.Tap("Mng_PopupInLobby.Show_PopupInvite");
				Assert.Equal(cash + CVInvite.FacebookInviteDefault + 4, GameData.user.Cash.get());
				Assert.Equal(cash + 9, SavedGame.Value("U", "CS"));
				CloseReward(run);
				CloseReward(run);

				// friend-2 joins too: 5 cash, and the first tier is not paid again.
				FB.TestFriends.Add("friend-2");
				run.Tap("Mng_PopupInLobby.HidePopup");
				run.Tap("Mng_PopupInLobby.Show_PopupInvite");
				Assert.Equal(2, GameData.invitefriend.listComplete.Count);
				Assert.Equal(cash + 14, GameData.user.Cash.get());
			}
		}
		finally
		{
			FB.TestFriends.Clear();
		}
	}

	[Fact]
	public void J36_TheSaveUploadedToTheServerComesBackThroughLoadUserData()
	{
		using (Lobby lobby = new Lobby(() => GameData.user.FreeGoldTime.set(DateTime.Now.AddHours(-7).ToString("yyyyMMddHHmmss"))))
		{
			GameRun run = lobby.Run;
			// The first save in the lobby is uploaded: the idle gold claimed.
			run.Tap("Mng_Lobby.Click_BtnGetGold");
			run.Frames(2);
			int uploadedGold = GameData.user.Gold.get();
			JsonElement user = lobby.ServerUser();
			string uploaded = user.GetProperty("Save").GetProperty("Data").GetString();
			Assert.Equal(PlayerPrefs.GetString("GameData", string.Empty), uploaded.Replace(CV.ReplaceKey, "="));
			Assert.Equal(uploadedGold, Convert.ToInt32(((Hashtable)SavedGame.Decoded(uploaded.Replace(CV.ReplaceKey, "="))["U"])["GD"]));
			Assert.Equal(uploadedGold.ToString(), user.GetProperty("Summary").GetProperty("gold").GetString());

			// Saves within the interval are kept locally only.
			EnterCoupon(run, "WELCOME");
			CloseReward(run);
			CloseReward(run);
			Assert.Equal(uploadedGold + 1000, GameData.user.Gold.get());
			Assert.Equal(uploaded, lobby.ServerUser().GetProperty("Save").GetProperty("Data").GetString());

			// Support's coupon restores the account's save from the server (loadUserData) and restarts at the title.
			File.WriteAllText(Path.Combine(lobby.ServerData, "coupons.txt"), "RESTORE 100:" + GameData.user.UserID.get() + "\n");
			EnterCoupon(run, "RESTORE");
			GameRun.Check(run.RunUntil(() => Message() != null, 60), "the restore's message");
			AssertMessage("MsgSuccessLoadData");
			Assert.Equal(uploadedGold, GameData.user.Gold.get());
			Assert.Equal(uploaded.Replace(CV.ReplaceKey, "="), PlayerPrefs.GetString("GameData", string.Empty));
			run.Tap("MessageBox_OK.HideWithAudio");
			GameRun.Check(run.RunUntil(() => GameRun.SceneLoaded("1_Title"), 300), "1_Title");
		}
	}
}
