/*
 * Keeps the whole player state in static fields and provides every operation that changes it:
 * wallet and coin arithmetic, level and rank-class experience, item grants, a gift mailbox,
 * redeemed gift codes and timed sale offers. SaveGameData turns all of that state into one nested
 * Hashtable, encodes it to JSON, passes it through GetEncrytString and Base64, and writes it to
 * PlayerPrefs under "GameData". LoadGameData runs ResetGameData first and then reverses the same
 * chain, falling back to SetInitialData when the payload cannot be read. The mailbox and the
 * gift-code list have their own PlayerPrefs entries ("GT" and "GC") built with the same chain, and
 * each save embeds both as JSON strings so a load can restore them. Many mutators call
 * SaveGameData themselves, so state has to be changed before that call and never after it.
 */
using UnityEngine;
using System;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using Procurios.Public;

/// <summary>
/// Every member is static, so the state is shared by the whole process and no instance of this
/// MonoBehaviour is needed to read or change it.
/// </summary>
public class GameData : MonoBehaviour {

	/// <summary>
	/// Only its Season value is read here, by CheckNewSeason; ResetGameData leaves this object in
	/// place.
	/// </summary>
	public static Game					game					= new Game();
	public static User					user					= new User();
	public static Tutorial				tutorial				= new Tutorial();
	/// <summary>
	/// One entry per training episode, found by EpisodeIndex through GetIndexOfTrainingClearData.
	/// </summary>
	public static List<TrainingClearData>	trainingcleardatas		= new List<TrainingClearData>();
	/// <summary>
	/// One entry per ranking episode; GetTotalScoreOfRankEpisodes sums these by list position, not
	/// by EpisodeIndex.
	/// </summary>
	public static List<RankEpisodeData>	rankepisodedatas		= new List<RankEpisodeData>();
	/// <summary>
	/// Play counters and statistics; SaveCount goes up by one on every SaveGameData call, and
	/// Earning_Gold and Earning_Cash are compared with the wallet during a save.
	/// </summary>
	public static Record				record					= new Record();
	public static EventData				eventdata				= new EventData();
	/// <summary>
	/// Purchase counts plus the on-flags and end times of the monthly plans and the two timed sale
	/// offers.
	/// </summary>
	public static InAppPurchaseData		iapdata					= new InAppPurchaseData();
	public static InviteFriend			invitefriend			= new InviteFriend();
	public static Achievement			achievement				= new Achievement();
	public static List<Character>		characters				= new List<Character>();
	public static List<Weapon>			weapons					= new List<Weapon>();
	public static List<Armor>			armors					= new List<Armor>();
	public static List<Rune>			runes					= new List<Rune>();
	public static List<Piece>			pieces					= new List<Piece>();
	public static List<PlayerBullet>	bullets					= new List<PlayerBullet>();
	/// <summary>
	/// Holds the type numbers of the equipped character, weapon, armor and bullet and up to three
	/// rune codes; GetMyUserPlayData turns them into list indices through PlayerPrefData.
	/// </summary>
	public static EquipState			equipstate				= new EquipState();
	public static List<AIRecordInLeague> airecordInLeagues		= new List<AIRecordInLeague>();

	public static SBool					OnSuccessLoad;

	//------------------------------------------------------------------------------------------
	// 공통함수.
	public static DateTime ChangeToDate(DateTime TmpDateTime) {
		// Formats only the year, month and day and parses them back, so the time of day is
		// dropped; an input of 14:35:10 becomes 00:00:00 on the same day.
		return DateTime.ParseExact(TmpDateTime.ToString("yyyyMMdd"), "yyyyMMdd", null);
	}

	//------------------------------------------------------------------------------------------
	// 유저 재화 값을 바꿔주는 함수.
	public static void ModifyWallet(int Gold, int Cash, bool OnAudio = true) {
		// A sound plays only for a currency whose change is non-zero, and only when the audio
		// manager exists, so a call with both values zero is silent.
		if (OnAudio) {
			if (Mng_Audios.instance != null) {
				if (Math.Abs(Gold) > 0) {
					Mng_Audios.instance.PlayOneShotAudioInMain(AudioEffectInMain.Gold, true);
				}
				if (Math.Abs(Cash) > 0) {
					Mng_Audios.instance.PlayOneShotAudioInMain(AudioEffectInMain.Cash, true);
				}
			}
		}

		// Each balance is changed first and then raised back to zero if it went negative, so
		// overspending leaves zero rather than a debt; with Gold at 30, a change of -50 leaves 0.
		user.Gold.Add(Gold);
		if (user.Gold.get() < 0)	user.Gold.set(0);
		user.Cash.Add(Cash);
		if (user.Cash.get() < 0)	user.Cash.set(0);

		// 기록 증가.
		if (Gold > 0) {
			// Only gains are added to the lifetime earnings; spending never lowers them. The
			// positive check also keeps the uint cast from wrapping a negative value.
			record.Earning_Gold.Add((uint)Gold);
		}
		if (Cash > 0) {
			record.Earning_Cash.Add((uint)Cash);
		}

		// 갱신.
		if (Mng_MainUI.instance != null) {
			// The wallet display is refreshed after the change so it shows the clamped values.
			Mng_MainUI.instance.RenewWallet();
		}
	}

	public static void ModifyWallet(WalletType walletType, int Value, bool OnAudio = true) {
		// Any wallet type other than Gold is handled as Cash.
		if (walletType == WalletType.Gold)	ModifyWallet(Value, 0, OnAudio);
		else								ModifyWallet(0, Value, OnAudio);
	}

	//------------------------------------------------------------------------------------------
	// 타입0은 일반 코인. 타입1은 리그 코인.
	public static void AddCoin(int coin, DateTime time, int CoinType) {
		// Type 0 changes the normal coin pool; any other value changes the league pool. The time
		// passed in becomes that pool's charging time.
		if (CoinType == 0) {
			user.Coin.Add(coin);
			user.CoinChargingTime = time;
		} else {
			user.CoinLeague.Add(coin);
			user.CoinLeagueChargingTime = time;
		}
	}

	//------------------------------------------------------------------------------------------
	public static void PurchaseCoin(int Coin, int Cash, int CoinType) {
		// CoinType과 Cash를 체크한 후 값을 더해준다.
		if (CoinType == 0) {
			// Coins are added with no upper limit. The Cash side goes through ModifyWallet with
			// sound off; this method does not check that enough Cash is held, and ModifyWallet
			// would clamp the balance at zero. With Cash 0 it simply grants coins, which is how
			// level-ups and rewards use it.
			user.Coin.Add(Coin);
		} else {
			user.CoinLeague.Add(Coin);
		}
		ModifyWallet(0, -Cash, false);
	}

	//------------------------------------------------------------------------------------------
	// 타입0은 일반 코인. 타입1은 리그 코인.
	public static void ConsumeCoin(int coin, int CoinType) {
		// Subtracts and then clamps at zero, so consuming more coins than are held leaves 0; any
		// CoinType other than 0 acts on the league pool.
		if (CoinType == 0) {
			user.Coin.Add(-coin);
			if (user.Coin.get() < 0) {
				user.Coin.set(0);
			}
		} else {
			user.CoinLeague.Add(-coin);
			if (user.CoinLeague.get() < 0) {
				user.CoinLeague.set(0);
			}
		}
	}

	//------------------------------------------------------------------------------------------
	// 타입0은 일반 코인. 타입1은 리그 코인.
	public static void ConsumeMaxCoin(int coin, DateTime time, int CoinType) {
		// The charging time is set before the coins are taken, and both changes go to the same
		// pool chosen by CoinType.
		if (CoinType == 0) {
			user.CoinChargingTime = time;
		} else {
			user.CoinLeagueChargingTime = time;
		}

		ConsumeCoin(coin, CoinType);
	}

	//------------------------------------------------------------------------------------------
	// 타입0은 일반 코인. 타입1은 리그 코인.
	public static bool IsEnoughCoin(int PriceOfCoin, int CoinType = 0) {
		// Besides returning the result, a short balance opens the not-enough-coin message for that
		// pool, so this method expects Mng_MessageBox.instance to exist when the check fails.
		bool IsEnough = false;

		if (CoinType == 0) {
			if (user.Coin.get() >= PriceOfCoin) {
				IsEnough = true;
			} else {
				Mng_MessageBox.instance.ShowNotEnoughCoin(0);
			}
		} else {
			if (user.CoinLeague.get() >= PriceOfCoin) {
				IsEnough = true;
			} else {
				Mng_MessageBox.instance.ShowNotEnoughCoin(1);
			}
		}

		return IsEnough;
	}

	//------------------------------------------------------------------------------------------
	public static bool AddExpLevel(int TmpExp, bool ShowLevelUpPopup) {
		// At level 29 or above nothing is added and false is returned. Otherwise the experience is
		// added and the loop may grant several levels from one call: if GetExpForLevelUp gave 100
		// for level 3 and 150 for level 4, then 40 held plus 250 gained becomes 190 at level 4,
		// then 40 at level 5, where the loop stops if 40 is below the next requirement.
		if (user.Level.get() >= 29)		return false;

		bool IsLevelUp = false;
		user.Exp.Add(TmpExp);

		while (true) {
			int exp = CVUserLevel.GetExpForLevelUp(user.Level.get());
			if (user.Exp.get() >= exp) {
				IsLevelUp = true;
				user.Exp.Add(-exp);
				// Keeps Exp from being stored below zero after the requirement is subtracted.
				if (user.Exp.get() < 0) {
					user.Exp.set(0);
				}
				user.Level.Add(1);

				// 레벨업 보상 지급.
				int RewardCash = CVReward.RewardCashByLevelUp(user.Level.get());
				// Each level gained pays its own Cash reward, without a sound, so gaining two
				// levels pays two rewards.
				ModifyWallet(0, RewardCash, false);

				Manager_Analytics.CustomEvent("Level_Up", new TrackData("Level", user.Level.get().ToString()));

				// 로그 남김.
				if (GameServerManager.Instance != null) {
					// A server log entry is sent once for each level gained, and only when the
					// server manager exists.
					GameServerManager.Instance.Log("Log_Level_Up");
				}
			} else {
				break;																// 레벨업 계산을 종료한다.
			}
		}
		// The refill and the popup happen once, after all levels have been gained, not once per
		// level.
		if (IsLevelUp) {
			// 코인 양 조절.
			int maxCoin = user.GetMaxCountOfCoins(iapdata.GetTotalCount(), 0);
			if (user.Coin.get() < maxCoin) {
				// The normal coin pool is filled up to the maximum for the current purchase count;
				// PurchaseCoin with zero Cash grants the difference, so a maximum of 10 with 3
				// held grants 7. A pool already at or above the maximum is left alone.
				PurchaseCoin(maxCoin - user.Coin.get(), 0, 0);
			}

			// 레벨업 팝업 생성.
			if (ShowLevelUpPopup) {
				// A single popup is shown however many levels were gained, and only when the
				// caller asked for it.
				Mng_MessageBox.instance.ShowLevelUpPopup();
			}
		}

		return IsLevelUp;
	}

	//------------------------------------------------------------------------------------------
	public static bool AddExpRankClass(int TmpExpRankClass, bool ShowUpPopup) {
		// Works like AddExpLevel with a cap of 74 and the rank-class requirement table; it logs
		// the new class to the server and refills the league coin pool instead of the normal one.
		// No popup is opened here.
		if (user.RankClass.get() >= 74)		return false;

		bool IsUp = false;
		user.RankClassExp.Add(TmpExpRankClass);

		while (true) {
			int exp = CVUserLevel.GetExpForUpRankClass(user.RankClass.get());
			if (user.RankClassExp.get() >= exp) {
				IsUp = true;
				user.RankClassExp.Add(-exp);
				if (user.RankClassExp.get() < 0) {
					user.RankClassExp.set(0);
				}
				user.RankClass.Add(1);

				Manager_Analytics.CustomEvent("RankClass_Up", new TrackData("RankClass", user.RankClass.get().ToString()));

				// 로그 남김.
				if (GameServerManager.Instance != null) {
					GameServerManager.Instance.Log("Log_RankClass_Up", new PostDataSet("RankClass", user.RankClass.get().ToString()));
				}
			} else {
				// Leaves the loop once the remaining rank-class experience is below the next
				// requirement.
				break;																// 계급업 계산을 종료한다.
			}
		}
		if (IsUp) {
			// 코인 양 조절.
			int maxCoin = user.GetMaxCountOfCoins(iapdata.GetTotalCount(), 1);
			if (user.CoinLeague.get() < maxCoin) {
				// Fills the league coin pool up to its maximum, computed with pool type 1.
				PurchaseCoin(maxCoin - user.CoinLeague.get(), 0, 1);
			}
		}

		return IsUp;
	}

	//------------------------------------------------------------------------------------------
	public static void PurchaseCharacter(int Type) {
		// Does not check whether a character of this type is already owned, so repeated calls add
		// duplicates. The save happens at once.
		Character newCharacter = new Character(Type);
		characters.Add(newCharacter);

		SaveGameData();
	}

	//------------------------------------------------------------------------------------------
	public static void PurchaseWeapon(int Type) {
		// Adds the weapon only when no owned weapon has the same Type. No save is made here, so
		// the caller has to save.
		bool Add = true;

		if (weapons.Count > 0) {
			for (int i = 0; i < weapons.Count; i++) {
				if (weapons[i].Type.get() == Type) {
					Add = false;
					break;
				}
			}
		}

		if (Add) {
			Weapon newWeapon = new Weapon(Type, 0);
			weapons.Add(newWeapon);
		}
	}

	//------------------------------------------------------------------------------------------
	public static void PurchaseArmor(int Type) {
		// Same duplicate check as PurchaseWeapon, but a save happens when a new armor is added.
		bool Add = true;

		if (armors.Count > 0) {
			for (int i = 0; i < armors.Count; i++) {
				if (armors[i].Type.get() == Type) {
					Add = false;
					break;
				}
			}
		}

		if (Add) {
			Armor newArmor = new Armor(Type, 0);
			armors.Add(newArmor);

			SaveGameData();
		}
	}

	//------------------------------------------------------------------------------------------
	public static void PurchaseRune(Rune rune) {
		// Adds the given rune as it is, with no duplicate check, and flags the rune new-icon. No
		// save is made here.
		runes.Add(rune);

		Manager_NewIcon.ShowNew(NewIconType.Rune);
	}

	//------------------------------------------------------------------------------------------
	public static void PurchaseBullet(int Type) {
		// Adds the bullet only when its Type is not owned yet. No save is made here.
		bool Add = true;

		if (bullets.Count > 0) {
			for (int i = 0; i < bullets.Count; i++) {
				if (bullets[i].Type.get() == Type) {
					Add = false;
					break;
				}
			}
		}

		if (Add) {
			PlayerBullet newBullet = new PlayerBullet(Type);
			bullets.Add(newBullet);
		}
	}

	//------------------------------------------------------------------------------------------
	public static void PurchaseMonthVIP(int Type) {
		// The end date is one month after the current server time, stored as year, month and day
		// only. A plan is started only when it is not already on, so buying again while it is
		// active changes nothing.
		int CashReward = 0;

		DateTime CurTime	= GameServerManager.GetCurrentServerTime().AddMonths(1);
		string Ccurrency	= CurTime.ToString("yyyyMMdd");

		switch (Type) {
		case 0:
			if (iapdata.MonthVIP0_On.get() <= 0) {
				iapdata.ResetMonthVIP(0);
				iapdata.MonthVIP0_On.set(1);
				iapdata.MonthVIP0_EndTime.set(Ccurrency);
				// Only plan 0 pays Cash at purchase. Plan 1 leaves CashReward at 0, so neither
				// GetReward nor CheckMonthVIP runs for it here; any other Type does nothing.
				CashReward = 50;
			}
			break;
		case 1:
			if (iapdata.MonthVIP1_On.get() <= 0) {
				iapdata.ResetMonthVIP(1);
				iapdata.MonthVIP1_On.set(1);
				iapdata.MonthVIP1_EndTime.set(Ccurrency);
			}
			break;
		}

		if (CashReward > 0) {
			// GetReward plays the Cash sound and shows the reward message. CheckMonthVIP then
			// mails the first daily gift right away, because the plan was just switched on with
			// its gift flag cleared.
			GetReward(GiftType.Cash, CashReward, true);
			CheckMonthVIP();
		}
	}

	//------------------------------------------------------------------------------------------
	public static void CheckMonthVIP() {
		// Handles both plans the same way: an active plan whose daily gift has not been sent yet
		// either mails today's gift or, if its end date has passed, is reset. DailyReset clears
		// the GetGift flags each day, which allows one gift per plan per day.
		bool NeedCheck = false;

		// MonthVIP0
		if (iapdata.MonthVIP0_On.get() > 0 && iapdata.MonthVIP0_GetGift.get() <= 0) {
			// The end date is midnight of the stored day, so the plan counts as active only while
			// the server time is before that midnight.
			DateTime EndDate = DateTime.ParseExact(iapdata.MonthVIP0_EndTime.get(), "yyyyMMdd", null);
			TimeSpan Ts = EndDate - GameServerManager.GetCurrentServerTime();
			if (Ts.TotalSeconds > 0) {
				NeedCheck = true;
				// The flag is set before the gift is mailed, so a second call on the same day
				// skips this plan.
				iapdata.MonthVIP0_GetGift.set(1);

				int CashReward = 15;

				// The gift is valid for 365 days and is passed an empty code so AddGift makes a
				// new code; no message box is shown. AddGift saves on its own.
				AddGift(GiftType.Cash, CashReward, (int)eGIFT_FRON.MONTHVIP0, 365, string.Empty, false);
			} else {
				NeedCheck = true;
				iapdata.ResetMonthVIP(0);
			}
		}

		// MonthVIP1
		if (iapdata.MonthVIP1_On.get() > 0 && iapdata.MonthVIP1_GetGift.get() <= 0) {
			DateTime EndDate = DateTime.ParseExact(iapdata.MonthVIP1_EndTime.get(), "yyyyMMdd", null);
			TimeSpan Ts = EndDate - GameServerManager.GetCurrentServerTime();
			if (Ts.TotalSeconds > 0) {
				NeedCheck = true;
				iapdata.MonthVIP1_GetGift.set(1);

				int CashReward = 0;

				// Plan 1 mails a gift with a count of 0 through the same path.
				AddGift(GiftType.Cash, CashReward, (int)eGIFT_FRON.MONTHVIP1, 365, string.Empty, false);
			} else {
				NeedCheck = true;
				iapdata.ResetMonthVIP(1);
			}
		}

		if (NeedCheck) {
			// A save happens only when a plan mailed a gift or was reset.
			SaveGameData();
		}
	}

	//------------------------------------------------------------------------------------------
	public static void StartSaleConsumableSet() {
		// The offer ends twelve hours after the current server time, stored with seconds.
		iapdata.ConsumableSet_On.set(1);
		DateTime Ctime		= GameServerManager.GetCurrentServerTime().AddHours(12);
		string strCtime		= Ctime.ToString("yyyyMMddHHmmss");
		iapdata.ConsumableSet_EndTime.set(strCtime);

		// CheckWalletRecommand saves only when an offer has ended, so a freshly started offer is
		// written only by a later save.
		CheckWalletRecommand();
	}

	//------------------------------------------------------------------------------------------
	public static void StartSaleItemSet(int Class) {
		// The offer starts only for classes below the top weapon class; if CV.MaxClassOfWeapons
		// were 4, only classes 0 to 2 would start one. CheckWalletRecommand runs either way.
		if (Class < CV.MaxClassOfWeapons - 1) {
			iapdata.ItemSet_On.set(1);
			iapdata.ItemSet_Class.set(Class);
			DateTime Ctime		= GameServerManager.GetCurrentServerTime().AddHours(12);
			string strCtime		= Ctime.ToString("yyyyMMddHHmmss");
			iapdata.ItemSet_EndTime.set(strCtime);
		}

		CheckWalletRecommand();
	}

	//------------------------------------------------------------------------------------------
	public static void CheckWalletRecommand() {
		// Ends each running sale offer whose conditions no longer hold and saves once at the end
		// if any offer was reset.
		bool Save = false;

		if (iapdata.ConsumableSet_On.get() > 0) {
			bool Finish = false;

			try {
				// A stored end time that cannot be parsed ends the offer the same way as an
				// expired one.
				DateTime EndDate = DateTime.ParseExact(iapdata.ConsumableSet_EndTime.get(), "yyyyMMddHHmmss", null);
				TimeSpan Ts = EndDate - GameServerManager.GetCurrentServerTime();
				if (Ts.TotalSeconds <= 0) {
					Finish = true;
				}
			} catch {
				Finish = true;
			}

			if (Finish) {
				iapdata.ResetConsumableSet();
				Save = true;
			}
		}

		if (iapdata.ItemSet_On.get() > 0) {
			bool Finish = false;

			// 가지고 있는 경우(강화 시키는 등) 종료.
			int ShowNeedNum = iapdata.ItemSet_Class.get() * 2 + 1;				// 1, 3, 5, 7으로 00강 플레그가 보여져야 한다.
			// The item-set offer also ends when a weapon or armor whose Type equals class times
			// two plus one is already owned; for class 2 that is Type 5.
			for (int i = 0; i < weapons.Count; i++) {
				if (ShowNeedNum == weapons[i].Type.get()) {
					Finish = true;
					break;
				}
			}
			if (!Finish) {
				// Armors are searched only when no matching weapon was found.
				for (int i = 0; i < armors.Count; i++) {
					if (ShowNeedNum == armors[i].Type.get()) {
						Finish = true;
						break;
					}
				}
			}

			// 제한 시간 체크.
			if (!Finish) {
				try {
					// The time limit is checked only when the offer was not already ended by
					// ownership; an end time that cannot be parsed ends it too.
					DateTime EndDate = DateTime.ParseExact(iapdata.ItemSet_EndTime.get(), "yyyyMMddHHmmss", null);
					TimeSpan Ts = EndDate - GameServerManager.GetCurrentServerTime();
					if (Ts.TotalSeconds <= 0) {
						Finish = true;
					}
				} catch {
					Finish = true;
				}
			}

			// 종료.
			if (Finish) {
				iapdata.ResetItemSet();
				Save = true;
			}
		}

		if (Save) {
			SaveGameData();
		}
	}

	//------------------------------------------------------------------------------------------
	public static void AddPiece(PieceCategory Category, int Type, int Class, int Count) {
		// Entries are keyed by Category, Type and Class together; a match adds Count to the
		// existing entry, otherwise a new entry is made. No save is made here.
		bool Add = true;

		for (int i = 0; i < pieces.Count; i++) {
			if (pieces[i].Category.get() == (int)Category && pieces[i].Type.get() == Type && pieces[i].Class.get() == Class) {
				Add = false;
				pieces[i].Count.Add(Count);
				break;
			}
		}

		if (Add) {
			Piece newItem = new Piece(Category, Type, Class, Count);
			pieces.Add(newItem);
		}

		// Only weapon parts of type Head, Body or Hand raise a new-icon; other categories and
		// types add silently.
		if (Category == PieceCategory.WeaponPart) {
			switch (Type) {
			case (int)WeaponPartsType.Head:
				Manager_NewIcon.ShowNew(NewIconType.WeaponPart0);
				break;
			case (int)WeaponPartsType.Body:
				Manager_NewIcon.ShowNew(NewIconType.WeaponPart1);
				break;
			case (int)WeaponPartsType.Hand:
				Manager_NewIcon.ShowNew(NewIconType.WeaponPart2);
				break;
			}
		}
	}

	//------------------------------------------------------------------------------------------
	public static void AddFreeBox(int BoxType, int BoxCount) {
		// Box types 0 and 1 add boxes and flag their icons; any other type adds nothing but still
		// saves.
		switch (BoxType) {
		case 0:
			user.FreeBox0.Add(BoxCount);
			Manager_NewIcon.ShowNew(NewIconType.Box0);
			break;
		case 1:
			user.FreeBox1.Add(BoxCount);
			Manager_NewIcon.ShowNew(NewIconType.Box1);
			break;
		}

		SaveGameData();
	}

	//------------------------------------------------------------------------------------------
	public static void ModifyGiftCode(Hashtable Ht_Parent) {
		// Encodes the whole gift-code table in the same JSON, GetEncrytString and Base64 chain as
		// the main save, under the "GC" key.
		string StrData		= JSON.JsonEncode(Ht_Parent);												// String으로 변환.
		string StrOutput	= GetEncrytString(StrData);
		string CV			= Convert.ToBase64String(Encoding.UTF8.GetBytes(StrOutput));				// 인코딩.
		PlayerPrefs.SetString("GC", CV);
	}

	//------------------------------------------------------------------------------------------
	// 세이브 데이터 확인 및 Hashtable화.
	private static Hashtable GetGiftCodeHashtables() {
		// Returns null when the stored JSON does not decode to an object.
		string GiftJSON = GetGiftCodeJSON();
		Hashtable GiftCodes = JSON.JsonDecode(GiftJSON) as Hashtable;								// 여기서 데이터를 꺼낸다.
		return GiftCodes;
	}

	//------------------------------------------------------------------------------------------
	// 선물 코드의 JSON 정보를 디코딩해서 리턴시킨다.
	private static string GetGiftCodeJSON() {
		// Reverses the "GC" encoding chain; any exception, including a missing key or bad Base64,
		// leaves an empty result.
		string StrJSON = string.Empty;

		try {
			string NewGameData	= PlayerPrefs.GetString("GC", string.Empty);
			string NewGift		= Encoding.UTF8.GetString(Convert.FromBase64String(NewGameData));						// 디코딩.
			StrJSON				= Mng_Encryption.instance.GetDecodeData(NewGift);
		} catch {
			StrJSON				= string.Empty;
		}

		if (string.IsNullOrEmpty(StrJSON))
		{
			// When nothing readable is stored, an empty table with a "GC" list is written back so
			// later reads succeed, and its JSON is returned.
			Hashtable GiftCodes	= new Hashtable();
			ArrayList GCArray	= new ArrayList();
			GiftCodes["GC"]		= GCArray;

			ModifyGiftCode(GiftCodes);

			StrJSON				= JSON.JsonEncode(GiftCodes);
		}

		return StrJSON;
	}

	//------------------------------------------------------------------------------------------
	public static void AddGiftCode(string Code) {
		// Appends the code only when it is not already listed, then writes the table back and
		// saves the whole game so the main save embeds the new list.
		bool NeedSave		= true;
		ArrayList GCArray	= new ArrayList();

		Hashtable GiftCodes	= GetGiftCodeHashtables();
		if (GiftCodes != null) {
			GCArray			= (ArrayList)GiftCodes["GC"];
			if (GCArray != null) {
				for (int i = 0; i < GCArray.Count; i++) {
					if (string.Equals(Code, GCArray[i].ToString())) {
						NeedSave = false;
						break;
					}
				}
			}
		}

		if (NeedSave) {
			GCArray.Add(Code);
			GiftCodes["GC"]	= GCArray;
			ModifyGiftCode(GiftCodes);

			SaveGameData();
		}
	}

	//------------------------------------------------------------------------------------------
	public static bool IsExistInGiftCode(string giftCode) {
		// Compares codes with string.Equals on two strings, which is an exact, case-sensitive
		// match.
		bool IsExist		= false;

		Hashtable GiftCodes = GetGiftCodeHashtables();
		if (GiftCodes != null) {
			ArrayList GCArray	= (ArrayList)GiftCodes["GC"];
			if (GCArray != null) {
				for (int i = 0; i < GCArray.Count; i++) {
					if (string.Equals(giftCode, GCArray[i].ToString())) {
						IsExist = true;
						break;
					}
				}
			}
		}

		return IsExist;
	}

	//------------------------------------------------------------------------------------------
	public static void ModifyGift(Hashtable Ht_Parent) {
		// Writes the mailbox table with the same encoding chain under the "GT" key.
		string StrData		= JSON.JsonEncode(Ht_Parent);												// String으로 변환.
		string StrOutput	= GetEncrytString(StrData);
		string CV			= Convert.ToBase64String(Encoding.UTF8.GetBytes(StrOutput));				// 인코딩.
		PlayerPrefs.SetString("GT", CV);
	}

	//------------------------------------------------------------------------------------------
	public static void AddGift(GiftType Type, int Count, int GiftFrom, int ValidDay, string Code, bool ShowMessageBox) {
		// Gifts are identified by their "CD" code; if an entry with the same code already exists,
		// nothing is added, so mailing the same code twice has no effect.
		bool NeedSave = true;
		ArrayList GTArray		= new ArrayList();

		Hashtable GiftTables	= GetGiftHashtables();
		if (GiftTables != null) {
			GTArray				= (ArrayList)GiftTables["GT"];
			if (GTArray != null) {
				for (int i = 0; i < GTArray.Count; i++) {
					Hashtable GiftTable	= (Hashtable)GTArray[i];
					if (string.Equals(Code, GiftTable["CD"].ToString())) {
						NeedSave = false;
						break;
					}
				}

				// 선물함에 추가된다.
				if (string.IsNullOrEmpty(Code)) {
					// An empty code is replaced by a random number not used by any stored gift.
					// The upper bound grows with the mailbox, so with 3 gifts the call is
					// GetRandomValue(1, 8); IsExist stays true when the candidate is unused, which
					// ends the loop.
					int rndInt;
					while (true)																														// 코드를 만든다.
					{
						bool IsExist	= true;

						rndInt			= FrequentFunction.GetRandomValue(1, (2 + (GTArray.Count * 2)));			// 줄 때 마다 1개씩 커지는 구조.
						Code			= rndInt.ToString();

						for (int i = 0; i < GTArray.Count; i++) {
							Hashtable ht_temp	= (Hashtable)GTArray[i];
							if (string.Equals(Code, ht_temp["CD"].ToString()))	IsExist = false;
						}

						if (IsExist)	break;
					}
				}
			}
		}

		if (NeedSave) {
			if (ValidDay <= 0) {			// 음수 혹은 0으로 들어오면 기본적으로 90일.
				ValidDay = 90;
			}

			Hashtable newGT	= new Hashtable();
			newGT["T"]		= Type;
			newGT["C"]		= Count;
			newGT["F"]		= GiftFrom;
			// The expiry is midnight of the current server day plus ValidDay days, so a gift
			// mailed at any time of day expires at the start of a day; a 365-day gift mailed in
			// the evening lasts until midnight 365 days later.
			newGT["E"]		= ChangeToDate(GameServerManager.GetCurrentServerTime()).AddDays(ValidDay).ToString("yyyyMMddHHmmss");
			newGT["CD"]		= Code;
			// Each entry stores the gift type (T), count (C), source (F), expiry (E) and code
			// (CD); GetGifts and RenewAllGifts read these keys.
			GTArray.Add(newGT);
			GiftTables["GT"]= GTArray;

			// The "GT" entry must be written before SaveGameData, because the save reads the
			// mailbox back from that entry; swapping the two calls would save the old mailbox.
			ModifyGift(GiftTables);
			SaveGameData();

			Manager_NewIcon.ShowNew(NewIconType.PostBox);

			// The message box appears only when the caller asked for it and the message box
			// manager exists.
			if (Mng_MessageBox.instance != null && ShowMessageBox) {
				Mng_MessageBox.instance.Reward(Type, Count, true);
			}
		}
	}

	//------------------------------------------------------------------------------------------
	// 선물의 JSON 정보를 디코딩해서 리턴시킨다.
	private static string GetGiftJSON() {
		// Same decode-and-seed logic as GetGiftCodeJSON, for the "GT" entry and its "GT" list.
		string StrJSON = string.Empty;
		try {
			string NewGameData	= PlayerPrefs.GetString("GT", string.Empty);
			string NewGift		= Encoding.UTF8.GetString(Convert.FromBase64String(NewGameData));						// 디코딩.
			StrJSON				= Mng_Encryption.instance.GetDecodeData(NewGift);
		} catch {
			StrJSON				= string.Empty;
		}

		if (string.IsNullOrEmpty(StrJSON))
		{
			Hashtable GiftTables= new Hashtable();
			ArrayList GTArray	= new ArrayList();
			GiftTables["GT"]	= GTArray;

			ModifyGift(GiftTables);

			StrJSON				= JSON.JsonEncode(GiftTables);
		}

		return StrJSON;
	}

	//------------------------------------------------------------------------------------------
	// 세이브 데이터 확인 및 Hashtable화.
	private static Hashtable GetGiftHashtables() {
		// Returns null when the mailbox JSON is not an object.
		string GiftJSON		= GetGiftJSON();
		Hashtable GiftTables= JSON.JsonDecode(GiftJSON) as Hashtable;											// 여기서 데이터를 꺼낸다.
		return GiftTables;
	}

	//------------------------------------------------------------------------------------------
	// 게임에 표시될 선물 정보를 리턴시킨다.
	public static Gift[] GetGifts() {
		// Expired gifts are removed first, so the returned list never shows one whose expiry has
		// passed. An empty mailbox returns null rather than an empty array.
		RenewAllGifts();
		Gift[] gifts = null;

		Hashtable GiftTables	= GetGiftHashtables();
		if (GiftTables != null) {
			ArrayList GiftsArray= (ArrayList)GiftTables["GT"];
			if (GiftsArray != null) {
				if (GiftsArray.Count > 0) {
					gifts		= new Gift[GiftsArray.Count];

					for (int i = 0; i < GiftsArray.Count; i++) {
						Hashtable temp			= (Hashtable)GiftsArray[i];
						gifts[i]				= new Gift();
						// Each value is read through ToString and then converted, because decoded
						// JSON numbers are not guaranteed to be int.
						gifts[i].Type			= (GiftType)Convert.ToInt32(temp["T"].ToString());
						gifts[i].Count			= Convert.ToInt32(temp["C"].ToString());
						gifts[i].GiftFrom		= Convert.ToInt32(temp["F"].ToString());
						gifts[i].EndTime		= temp["E"].ToString();
						gifts[i].Code			= temp["CD"].ToString();
					}
				}
			}
		}

		return gifts;
	}

	//------------------------------------------------------------------------------------------
	// 특정 코드의 선물을 받아왔을 경우 처리해주는 부분.
	public static void RemoveGift(string Code) {
		// Removes every entry with this code and writes the mailbox back, but does not call
		// SaveGameData, so the main save still holds the old mailbox until the next save.
		Hashtable GiftTables = GetGiftHashtables();
		if (GiftTables != null) {
			ArrayList GiftsArray	= (ArrayList)GiftTables["GT"];
			if (GiftsArray != null) {
				// 중간 값이 삭제되었을 경우 다시 검토하는 과정이 필요해서 while문이 들어갔다.
				while (true) {
					bool IsFinish	= true;

					// The scan starts over after each removal because RemoveAt shifts the later
					// entries down one index.
					for (int i = 0; i < GiftsArray.Count; i++) {
						Hashtable temp			= (Hashtable)GiftsArray[i];
						if (string.Equals(Code, temp["CD"].ToString())) {
							IsFinish	= false;
							GiftsArray.RemoveAt(i);
							break;
						}
					}

					if (IsFinish) {
						break;
					}
				}

				GiftTables["GT"] = GiftsArray;
				ModifyGift(GiftTables);
			}
		}
	}

	//------------------------------------------------------------------------------------------
	// 선물의 유효 기간이 지난 경우 제거하는 루틴.
	public static void RenewAllGifts() {
		// Removes each gift whose expiry is earlier than the current server time, one per pass
		// until a pass finds none; the mailbox and the main save are written only when something
		// was removed.
		Hashtable GiftTables	= GetGiftHashtables();
		if (GiftTables != null) {
			ArrayList GiftsArray	= (ArrayList)GiftTables["GT"];
			if (GiftsArray != null) {
				bool IsRefreshed	= false;
				while (true) {
					bool IsFinish	= true;

					for (int i = 0; i < GiftsArray.Count; i++) {
						Hashtable temp			= (Hashtable)GiftsArray[i];

						DateTime EndDate	= DateTime.ParseExact(temp["E"].ToString(), "yyyyMMddHHmmss", null);
						TimeSpan Ts			= EndDate - GameServerManager.GetCurrentServerTime();
						// A gift expiring at midnight and checked one second later gives -1
						// seconds and is removed; at exactly zero it is kept.
						if (Ts.TotalSeconds < 0) {
							IsRefreshed		= true;
							IsFinish		= false;
							GiftsArray.RemoveAt(i);
							break;
						}
					}

					if (IsFinish) {
						break;
					}
				}

				if (IsRefreshed) {
					GiftTables["GT"] = GiftsArray;
					ModifyGift(GiftTables);

					SaveGameData();
				}
			}
		}
	}

	//------------------------------------------------------------------------------------------
	// 실제 선물 받기 혹은 실제 선물 보내기 등의 동작시. 파라미터는 GiftType과 GiftValue가 될 수 있다.
	public static void GetReward(GiftType giftType, int Value, bool ShowMessageBox = true) {
		// Applies one reward directly. Gold and Cash go through ModifyWallet with sound on,
		// whatever ShowMessageBox says, and the coin types are granted without a cap.
		switch (giftType) {
		case GiftType.Gold:					ModifyWallet(Value, 0, true);														break;
		case GiftType.Cash:					ModifyWallet(0, Value, true);														break;
		case GiftType.Coin:					PurchaseCoin(Value, 0, 0);															break;				// Coin.
		case GiftType.CoinLeague:			PurchaseCoin(Value, 0, 1);															break;				// CoinLeague.
		case GiftType.LeaguePoint:
			user.LeaguePoint.Add(Value);
			if (Mng_PopupInLobby.instance != null) {
				// Each lobby popup is refreshed only while it is active, so a hidden popup shows
				// the new points the next time it updates itself.
				if (Mng_PopupInLobby.instance.popupLeagueStageMap.gameObject.activeInHierarchy) {
					Mng_PopupInLobby.instance.popupLeagueStageMap.RenewLeaguePoint();
				}
				if (Mng_PopupInLobby.instance.popupLeagueLobby.gameObject.activeInHierarchy) {
					Mng_PopupInLobby.instance.popupLeagueLobby.RenewInfo();
				}
			}
			break;
		case GiftType.Item0:				user.Item0.Add(Value);																break;
		case GiftType.Item1:				user.Item1.Add(Value);																break;
		case GiftType.Item2:				user.Item2.Add(Value);																break;
		case GiftType.Box0:					AddFreeBox(0, Value);																break;
		case GiftType.Box1:					AddFreeBox(1, Value);																break;
		// Experience rewards can cause level-ups, which apply their own rewards and coin refills,
		// but never open the level-up popup from here.
		case GiftType.Exp:					AddExpLevel(Value, false);															break;
		case GiftType.ExpRankClass:			AddExpRankClass(Value, false);														break;
		case GiftType.FreeCharacter:
			user.FreeCharacter.Add(1);
			// The free-character icon is flagged only while fewer than three characters are owned;
			// the counter rises either way.
			if (GameData.characters.Count < 3) {
				Manager_NewIcon.ShowNew(NewIconType.FreeCharacter);
			}
			break;
		}

		// Only AddFreeBox saves by itself; for other types the caller has to save. An unknown type
		// changes nothing but still refreshes the user info and can show the message.
		if (Mng_MainUI.instance != null)			Mng_MainUI.instance.RenewUserInfo();
		if (ShowMessageBox && Mng_MessageBox.instance != null) {
			Mng_MessageBox.instance.Reward(giftType, Value, false);
		}
	}

	//------------------------------------------------------------------------------------------
	// 로컬에 데이터 존재 유무에 대해 리턴시킨다.
	public static bool IsThereGameData() {
		// Only checks that the "GameData" entry is not empty; it does not check that the entry can
		// be decoded.
		bool IsExist	= true;

		string NewGameData	= PlayerPrefs.GetString("GameData", string.Empty);
		if (string.IsNullOrEmpty(NewGameData))	IsExist = false;

		return IsExist;
	}

	//------------------------------------------------------------------------------------------
	public static void SaveGameData() {
		// Builds the save tree with short keys, one sub-table per area; every key written here is
		// read back by the same key in LoadGameData, so both places must be changed together.
		Hashtable Ht_Parent				= new Hashtable();

		Hashtable Ht_UserInfo			= new Hashtable();
		Ht_UserInfo["UI"]				= user.UserID.get();
		Ht_UserInfo["PNO"]				= user.PlayerNameOrigin.get();
		Ht_UserInfo["FN"]				= user.FlagName.get();
		Ht_UserInfo["SFN"]				= user.SetFlagName.get();
		Ht_UserInfo["GD"]				= user.Gold.get();
		Ht_UserInfo["CS"]				= user.Cash.get();
		Ht_UserInfo["CI"]				= user.Coin.get();
		// Dates are written with the 14-digit year-to-second format, the same format LoadGameData
		// parses.
		Ht_UserInfo["CT"]				= user.CoinChargingTime.ToString("yyyyMMddHHmmss");
		Ht_UserInfo["CLI"]				= user.CoinLeague.get();
		Ht_UserInfo["CLT"]				= user.CoinLeagueChargingTime.ToString("yyyyMMddHHmmss");
		Ht_UserInfo["FC"]				= user.FreeCharacter.get();
		Ht_UserInfo["FB0"]				= user.FreeBox0.get();
		Ht_UserInfo["FB1"]				= user.FreeBox1.get();
		Ht_UserInfo["LV"]				= user.Level.get();
		Ht_UserInfo["EX"]				= user.Exp.get();
		Ht_UserInfo["RC"]				= user.RankClass.get();
		Ht_UserInfo["RCE"]				= user.RankClassExp.get();
		Ht_UserInfo["NE"]				= user.NextEpisode.get();
		Ht_UserInfo["NS"]				= user.NextStage.get();
		Ht_UserInfo["EI"]				= user.EpisodeIndexOfClearReward.get();
		Ht_UserInfo["TC"]				= user.TryCount.get();
		Ht_UserInfo["LP"]				= user.LeaguePoint.get();
		Ht_UserInfo["LPW"]				= user.LeaguePointWeekly.get();
		Ht_UserInfo["LPC"]				= user.LeaguePointChargingTime.ToString("yyyyMMddHHmmss");
		Ht_UserInfo["RS"]				= user.RuneSlot.get();
		Ht_UserInfo["I0"]				= user.Item0.get();
		Ht_UserInfo["I1"]				= user.Item1.get();
		Ht_UserInfo["I2"]				= user.Item2.get();
		Ht_UserInfo["IC"]				= user.ItemCodeCount.get();
		Ht_UserInfo["FGT"]				= user.FreeGoldTime.get();
		Ht_UserInfo["FGE"]				= user.FreeGoldEpisode.get();
		Ht_UserInfo["FGS"]				= user.FreeGoldStage.get();
		Ht_UserInfo["FCM"]				= user.FreeCashMissionType.get();
		Ht_UserInfo["FCV"]				= user.FreeCashValue.get();
		Ht_UserInfo["FCR"]				= user.FreeCashGetReward.get();
		Ht_UserInfo["FRV"]				= user.FreeRandomGiftValue.get();
		Ht_UserInfo["NWP"]				= user.NewWeaponPlayToday.get();
		Ht_UserInfo["NWD"]				= user.NewWeaponDailyCount.get();
		Ht_UserInfo["NWR"]				= user.NewWeaponRewardType.get();
		Ht_UserInfo["LS"]				= user.LastSeason.get();
		Ht_UserInfo["LLP"]				= user.LastLeaguePoint.get();
		Ht_UserInfo["RLF"]				= user.RewardLoginFacebook.get();
		Ht_UserInfo["IS"]				= user.IsRating.get();
		Ht_UserInfo["CJ"]				= user.CompleteJoin.get();
		Ht_UserInfo["CJT"]				= user.CompleteJoinTime.ToString("yyyyMMddHHmmss");
		// PlayMinute is written as a plain value, and LoadGameData reads it back as a uint.
		Ht_UserInfo["PM"]				= user.PlayMinute;
		Ht_Parent["U"]					= Ht_UserInfo;

		Hashtable Ht_Tutorial			= new Hashtable();
		Ht_Tutorial["AT"]				= tutorial.AttackInTraining.get();
		Ht_Tutorial["GM"]				= tutorial.GoToMission.get();
		Ht_Tutorial["SV"]				= tutorial.Sensitivity.get();
		Ht_Tutorial["HD"]				= tutorial.Hide.get();
		Ht_Tutorial["UW"]				= tutorial.UpgradeWeapon.get();
		Ht_Tutorial["PI"]				= tutorial.PurchaseItems.get();
		Ht_Tutorial["BP"]				= tutorial.BossProfile.get();
		Ht_Tutorial["MT"]				= tutorial.MyTeam.get();
		Ht_Tutorial["GW"]				= tutorial.GetWeaponPart.get();
		Ht_Tutorial["EW"]				= tutorial.EquipWeaponPart.get();
		Ht_Tutorial["TR"]				= tutorial.Training.get();
		Ht_Tutorial["PT"]				= tutorial.PlayTraining.get();
		Ht_Tutorial["UA"]				= tutorial.UpgradeArmor.get();
		Ht_Tutorial["GR"]				= tutorial.GetRune.get();
		Ht_Tutorial["ER"]				= tutorial.EquipRune.get();
		Ht_Tutorial["GL"]				= tutorial.GoToLeague.get();
		Ht_Tutorial["PL"]				= tutorial.PlayLeague.get();
		Ht_Tutorial["I0"]				= tutorial.Item0.get();
		Ht_Tutorial["I1"]				= tutorial.Item1.get();
		Ht_Tutorial["I2"]				= tutorial.Item2.get();
		Ht_Tutorial["G_BB"]				= tutorial.Goal_Bomber.get();
		Ht_Tutorial["G_TL"]				= tutorial.Goal_SaveTeamLeader.get();
		Ht_Tutorial["G_WS"]				= tutorial.Goal_WithSniper.get();
		Ht_Tutorial["G_BR"]				= tutorial.Goal_Barrel.get();
		Ht_Tutorial["G_RC"]				= tutorial.Goal_Researcher.get();
		Ht_Tutorial["G_BO"]				= tutorial.Goal_BombObject.get();
		Ht_Tutorial["G_SO"]				= tutorial.Goal_SaveObject.get();
		Ht_Tutorial["G_MB"]				= tutorial.Goal_MiddileBoss.get();
		Ht_Tutorial["G_BS"]				= tutorial.Goal_Boss.get();
		Ht_Parent["T"]					= Ht_Tutorial;

		// Lists are written only when they have entries; LoadGameData treats a missing key as an
		// empty list.
		if (trainingcleardatas.Count > 0) {
			ArrayList Ht_ClearDatas		= new ArrayList();
			for (int i = 0; i < trainingcleardatas.Count; i++) {
				TrainingClearData ClearData		= trainingcleardatas[i];

				Hashtable Ht_ClearData			= new Hashtable();
				Ht_ClearData["E"]				= ClearData.EpisodeIndex.get();
				Ht_ClearData["C"]				= ClearData.ClearCount.get();

				Ht_ClearDatas.Add(Ht_ClearData);
			}
			Ht_Parent["TC"]					= Ht_ClearDatas;
		}

		if (rankepisodedatas.Count > 0) {
			ArrayList Ht_Scores		= new ArrayList();
			for (int i = 0; i < rankepisodedatas.Count; i++) {
				RankEpisodeData Score				= rankepisodedatas[i];
				Hashtable Ht_Score					= new Hashtable();
				Ht_Score["E"]						= Score.EpisodeIndex.get();
				Ht_Score["P"]						= Score.PlayIndex.get();
				Ht_Score["L"]						= Score.LoopCount.get();
				Ht_Score["S0"]						= Score.Score0.get();
				Ht_Score["S1"]						= Score.Score1.get();
				Ht_Score["S2"]						= Score.Score2.get();
				Ht_Score["S3"]						= Score.Score3.get();
				Ht_Score["S4"]						= Score.Score4.get();
				Ht_Score["S0B"]						= Score.Score0_Best.get();
				Ht_Score["S1B"]						= Score.Score1_Best.get();
				Ht_Score["S2B"]						= Score.Score2_Best.get();
				Ht_Score["S3B"]						= Score.Score3_Best.get();
				Ht_Score["S4B"]						= Score.Score4_Best.get();
				Ht_Score["B"]						= Score.BestScore.get();
				Ht_Score["T"]						= Score.EndTime.get();
				Ht_Score["R"]						= Score.LastRank.get();
				Ht_Scores.Add(Ht_Score);
			}
			Ht_Parent["RE"]					= Ht_Scores;
		}

		Hashtable Ht_Record				= new Hashtable();
		// The counter is raised before it is written, so each save, including the nested save at
		// the end of this method, stores a higher number.
		record.SaveCount++;
		Ht_Record["SC"]					= record.SaveCount;

		Ht_Record["T1"]					= record.Top100.get();
		Ht_Record["BL"]					= record.BestLeaguePoint.get();
		Ht_Record["PM"]					= record.PlayCount_Mission.get();
		Ht_Record["PT"]					= record.PlayCount_Training.get();
		Ht_Record["PMT"]				= record.PlayCount_League.get();
		Ht_Record["PR"]					= record.PlayCount_RankEpisode.get();
		Ht_Record["PN"]					= record.PlayCount_NewWeapon.get();
		Ht_Record["CW"]					= record.ContinuousWin.get();
		Ht_Record["CF"]					= record.ContinuousFail.get();
		Ht_Record["CWB"]				= record.ContinuousWinBest.get();
		Ht_Record["CFB"]				= record.ContinuousFailBest.get();
		Ht_Record["WS"]					= record.WinCount_Single.get();
		Ht_Record["WM"]					= record.WinCount_League.get();
		Ht_Record["S_H"]				= record.RK_Single.KillCount_Head.get();
		Ht_Record["S_B"]				= record.RK_Single.KillCount_Body.get();
		Ht_Record["S_A"]				= record.RK_Single.KillCount_Arms.get();
		Ht_Record["S_D"]				= record.RK_Single.KillCount_Hands.get();
		Ht_Record["S_T"]				= record.RK_Single.KillCount_Thighs.get();
		Ht_Record["S_L"]				= record.RK_Single.KillCount_Legs.get();
		Ht_Record["M_H"]				= record.RK_League.KillCount_Head.get();
		Ht_Record["M_B"]				= record.RK_League.KillCount_Body.get();
		Ht_Record["M_A"]				= record.RK_League.KillCount_Arms.get();
		Ht_Record["M_D"]				= record.RK_League.KillCount_Hands.get();
		Ht_Record["M_T"]				= record.RK_League.KillCount_Thighs.get();
		Ht_Record["M_L"]				= record.RK_League.KillCount_Legs.get();
		Ht_Record["T_C"]				= record.RF_Total.FireCount.get();
		Ht_Record["T_V"]				= record.RF_Total.FireCountValid.get();
		Ht_Record["T_H"]				= record.RF_Total.FireCount_Head.get();
		Ht_Record["T_A"]				= record.RF_Total.FireCount_Arm.get();
		Ht_Record["T_D"]				= record.RF_Total.FireCount_Hand.get();
		Ht_Record["T_T"]				= record.RF_Total.FireCount_Thigh.get();
		Ht_Record["T_L"]				= record.RF_Total.FireCount_Leg.get();
		Ht_Record["W_C"]				= record.RF_Weekly.FireCount.get();
		Ht_Record["W_V"]				= record.RF_Weekly.FireCountValid.get();
		Ht_Record["W_H"]				= record.RF_Weekly.FireCount_Head.get();
		Ht_Record["W_A"]				= record.RF_Weekly.FireCount_Arm.get();
		Ht_Record["W_D"]				= record.RF_Weekly.FireCount_Hand.get();
		Ht_Record["W_T"]				= record.RF_Weekly.FireCount_Thigh.get();
		Ht_Record["W_L"]				= record.RF_Weekly.FireCount_Leg.get();
		Ht_Record["L_P"]				= record.League_PlayCount.get();
		Ht_Record["L_W"]				= record.League_WinCount.get();
		Ht_Record["L_G"]				= record.League_LeaguePointGet.get();
		Ht_Record["L_L"]				= record.League_LeaguePointLose.get();
		Ht_Record["R_L"]				= record.LastRank_League.get();
		Ht_Record["R_R"]				= record.LastRank_RankEpisode.get();
		Ht_Record["R_S"]				= record.LastRank_StarCount.get();
		Ht_Record["EG"]					= record.Earning_Gold.get();
		Ht_Record["EC"]					= record.Earning_Cash.get();
		Ht_Record["IS"]					= record.IsSuspect.get();
		Ht_Record["PB"]					= record.PurchaseCount_Box.get();
		Ht_Record["IC"]					= record.InviteCount.get();
		Ht_Record["VT"]					= record.VideoADCount_Total.get();
		Ht_Record["VC"]					= record.VideoADCount_Cash.get();
		Ht_Record["VCO"]				= record.VideoADCount_Coin.get();
		Ht_Record["VCL"]				= record.VideoADCount_CoinLeague.get();
		Ht_Record["VL"]					= record.VideoADCount_LeaguePoint.get();
		Ht_Record["VLR"]				= record.VideoADCount_LeaguePointReturn.get();
		Ht_Record["VI"]					= record.VideoADCount_Items.get();
		Ht_Record["VD"]					= record.VideoADCount_DoubleReward.get();
		Ht_Record["VW"]					= record.VideoADCount_WeaponTime.get();
		Ht_Record["VB"]					= record.VideoADCount_Box.get();
		Ht_Record["VLU"]				= record.VideoADCount_LevelUp.get();
		Ht_Parent["RC"]					= Ht_Record;

		Hashtable Ht_Event				= new Hashtable();
		Ht_Event["LT"]					= eventdata.LastLoginTime.ToString("yyyyMMddHHmmss");
		Ht_Event["DC"]					= eventdata.DailyGiftCount.get();
		Ht_Event["DR"]					= eventdata.DailyGiftReward.get();
		Ht_Parent["EV"]					= Ht_Event;

		Hashtable Ht_IAP				= new Hashtable();
		Ht_IAP["C0"]					= iapdata.Cash0.get();
		Ht_IAP["C1"]					= iapdata.Cash1.get();
		Ht_IAP["C2"]					= iapdata.Cash2.get();
		Ht_IAP["C3"]					= iapdata.Cash3.get();
		Ht_IAP["C4"]					= iapdata.Cash4.get();
		Ht_IAP["C5"]					= iapdata.Cash5.get();
		Ht_IAP["MV0"]					= iapdata.MonthVIP0.get();
		Ht_IAP["MV1"]					= iapdata.MonthVIP1.get();
		Ht_IAP["PI"]					= iapdata.PackageItem.get();
		Ht_IAP["CI"]					= iapdata.ConsumableItem.get();
		Ht_IAP["MV0_O"]					= iapdata.MonthVIP0_On.get();
		Ht_IAP["MV0_G"]					= iapdata.MonthVIP0_GetGift.get();
		Ht_IAP["MV0_E"]					= iapdata.MonthVIP0_EndTime.get();

		Ht_IAP["MV1_O"]					= iapdata.MonthVIP1_On.get();
		Ht_IAP["MV1_G"]					= iapdata.MonthVIP1_GetGift.get();
		Ht_IAP["MV1_E"]					= iapdata.MonthVIP1_EndTime.get();

		Ht_IAP["CS_O"]					= iapdata.ConsumableSet_On.get();
		Ht_IAP["CS_E"]					= iapdata.ConsumableSet_EndTime.get();
		Ht_IAP["IS_O"]					= iapdata.ItemSet_On.get();
		Ht_IAP["IS_C"]					= iapdata.ItemSet_Class.get();
		Ht_IAP["IS_E"]					= iapdata.ItemSet_EndTime.get();
		Ht_Parent["PD"]					= Ht_IAP;

		Hashtable Ht_InviteFriend		= new Hashtable();
		// Invite entries store an ID and a 14-digit time; completed invites are stored as plain
		// values.
		if (invitefriend != null) {
			if (invitefriend.listInviteInfo.Count > 0) {
				ArrayList Ht_InviteInfo		= new ArrayList();
				for (int i = 0; i < invitefriend.listInviteInfo.Count; i++) {
					Hashtable Ht_info				= new Hashtable();
					Ht_info["I"]					= invitefriend.listInviteInfo[i].ID;
					Ht_info["T"]					= invitefriend.listInviteInfo[i].InviteTime.ToString("yyyyMMddHHmmss");
					Ht_InviteInfo.Add(Ht_info);
				}
				Ht_InviteFriend["I"]			= Ht_InviteInfo;
			}
			if (invitefriend.listComplete.Count > 0) {
				ArrayList Ht_Complete			= new ArrayList();
				for (int i = 0; i < invitefriend.listComplete.Count; i++) {
					Ht_Complete.Add(invitefriend.listComplete[i]);
				}
				Ht_InviteFriend["C"]			= Ht_Complete;
			}
		}
		Ht_Parent["IF"]					= Ht_InviteFriend;

		Hashtable Ht_Achievement				= new Hashtable();
		Ht_Achievement["KB0"]				= achievement.KillBoss_0.get();
		Ht_Achievement["KB1"]				= achievement.KillBoss_1.get();
		Ht_Achievement["KB2"]				= achievement.KillBoss_2.get();

		Ht_Achievement["CT0"]				= achievement.ClearTraining_0.get();
		Ht_Achievement["CT1"]				= achievement.ClearTraining_1.get();
		Ht_Achievement["CT2"]				= achievement.ClearTraining_2.get();

		Ht_Achievement["CT3"]				= achievement.ClearTraining_3.get();
		Ht_Achievement["CT4"]				= achievement.ClearTraining_4.get();

		Ht_Achievement["SC0"]				= achievement.StarCount_0.get();
		Ht_Achievement["SC1"]				= achievement.StarCount_1.get();
		Ht_Achievement["SC2"]				= achievement.StarCount_2.get();

		Ht_Achievement["LW0"]				= achievement.LeagueWin_0.get();
		Ht_Achievement["LW1"]				= achievement.LeagueWin_1.get();
		Ht_Achievement["LW2"]				= achievement.LeagueWin_2.get();
		Ht_Achievement["LW3"]				= achievement.LeagueWin_3.get();
		Ht_Achievement["LW4"]				= achievement.LeagueWin_4.get();
		Ht_Achievement["LW5"]				= achievement.LeagueWin_5.get();
		Ht_Achievement["LW6"]				= achievement.LeagueWin_6.get();

		Ht_Achievement["LD0"]				= achievement.LeagueNoDamage_0.get();
		Ht_Achievement["LD1"]				= achievement.LeagueNoDamage_1.get();
		Ht_Achievement["LD2"]				= achievement.LeagueNoDamage_2.get();

		Ht_Achievement["LT0"]				= achievement.LeagueTop100_0.get();
		Ht_Achievement["LT1"]				= achievement.LeagueTop100_1.get();
		Ht_Achievement["LT2"]				= achievement.LeagueTop100_2.get();

		Ht_Achievement["RET"]				= achievement.RankEpisodeTop100_Total.get();
		Ht_Achievement["RE0"]				= achievement.RankEpisodeTop100_0.get();
		Ht_Achievement["RE1"]				= achievement.RankEpisodeTop100_1.get();
		Ht_Achievement["RE2"]				= achievement.RankEpisodeTop100_2.get();

		Ht_Achievement["SCT"]				= achievement.StarCountTop100.get();

		Ht_Achievement["AM0"]				= achievement.AvoidMissile_0.get();
		Ht_Achievement["AM1"]				= achievement.AvoidMissile_1.get();
		Ht_Achievement["AM2"]				= achievement.AvoidMissile_2.get();
		Ht_Achievement["AM3"]				= achievement.AvoidMissile_3.get();
		Ht_Achievement["AM4"]				= achievement.AvoidMissile_4.get();

		Ht_Achievement["KE0"]				= achievement.KillEnemy_0.get();
		Ht_Achievement["KE1"]				= achievement.KillEnemy_1.get();
		Ht_Achievement["KE2"]				= achievement.KillEnemy_2.get();
		Ht_Achievement["KE3"]				= achievement.KillEnemy_3.get();
		Ht_Achievement["KE4"]				= achievement.KillEnemy_4.get();
		Ht_Achievement["KE5"]				= achievement.KillEnemy_5.get();

		Ht_Achievement["KD"]				= achievement.KillDouble.get();
		Ht_Achievement["KT"]				= achievement.KillTriple.get();

		Ht_Achievement["B0"]				= achievement.Barrel_0.get();
		Ht_Achievement["B1"]				= achievement.Barrel_1.get();
		Ht_Achievement["B2"]				= achievement.Barrel_2.get();

		Ht_Achievement["KT0"]				= achievement.KillTrainingTarget_0.get();
		Ht_Achievement["KT1"]				= achievement.KillTrainingTarget_1.get();
		Ht_Achievement["KT2"]				= achievement.KillTrainingTarget_2.get();
		Ht_Achievement["KT3"]				= achievement.KillTrainingTarget_3.get();
		Ht_Achievement["KT4"]				= achievement.KillTrainingTarget_4.get();
		Ht_Achievement["KT5"]				= achievement.KillTrainingTarget_5.get();

		Ht_Achievement["TC0"]				= achievement.TrainingClass_0.get();
		Ht_Achievement["TC1"]				= achievement.TrainingClass_1.get();

		Ht_Achievement["KHO"]				= achievement.KillHeadInOneStage.get();

		Ht_Achievement["KH0"]				= achievement.KillHeadEnemies_0.get();
		Ht_Achievement["KH1"]				= achievement.KillHeadEnemies_1.get();
		Ht_Achievement["KH2"]				= achievement.KillHeadEnemies_2.get();

		Ht_Achievement["KM"]				= achievement.KillMoving.get();
		Ht_Achievement["KHS"]				= achievement.KillHeadSniper.get();

		Ht_Achievement["LK0"]				= achievement.LeagueKillHead_0.get();
		Ht_Achievement["LK1"]				= achievement.LeagueKillHead_1.get();
		Ht_Achievement["LK2"]				= achievement.LeagueKillHead_2.get();
		Ht_Achievement["LK3"]				= achievement.LeagueKillHead_3.get();
		Ht_Achievement["LK4"]				= achievement.LeagueKillHead_4.get();
		Ht_Achievement["LK5"]				= achievement.LeagueKillHead_5.get();

		Ht_Achievement["CI0"]				= achievement.ConsumableItem_0.get();
		Ht_Achievement["CI1"]				= achievement.ConsumableItem_1.get();
		Ht_Achievement["CI2"]				= achievement.ConsumableItem_2.get();

		Ht_Achievement["PB"]				= achievement.PurchaseBox.get();

		Ht_Achievement["UW0"]				= achievement.UpgradeWeapon_0.get();
		Ht_Achievement["UW1"]				= achievement.UpgradeWeapon_1.get();
		Ht_Achievement["SW0"]				= achievement.SpecialUpgradeWeapon_0.get();
		Ht_Achievement["SW1"]				= achievement.SpecialUpgradeWeapon_1.get();
		Ht_Achievement["UA0"]				= achievement.UpgradeArmor_0.get();
		Ht_Achievement["UA1"]				= achievement.UpgradeArmor_1.get();

		Ht_Achievement["DR"]				= achievement.DailyReward.get();

		Ht_Achievement["RE"]				= achievement.RankEpisode.get();

		Ht_Achievement["NW"]				= achievement.NewWeapon.get();

		Ht_Achievement["WL"]				= achievement.Welcome.get();

		Ht_Achievement["CT"]				= achievement.CompleteTutorial.get();

		Ht_Parent["AC"]					= Ht_Achievement;

		// Item lists are written through each item's own GetHashtable; weapons and runes are
		// passed false.
		if (characters.Count > 0) {
			ArrayList list				= new ArrayList();
			for (int i = 0; i < characters.Count; i++) {
				list.Add(characters[i].GetHashtable());
			}

			Ht_Parent["C"]				= list;
		}

		if (weapons.Count > 0) {
			ArrayList list				= new ArrayList();
			for (int i = 0; i < weapons.Count; i++) {
				list.Add(weapons[i].GetHashtable(false));
			}

			Ht_Parent["W"]				= list;
		}

		if (armors.Count > 0) {
			ArrayList list				= new ArrayList();
			for (int i = 0; i < armors.Count; i++) {
				list.Add(armors[i].GetHashtable());
			}

			Ht_Parent["A"]				= list;
		}

		if (runes.Count > 0) {
			ArrayList list				= new ArrayList();
			for (int i = 0; i < runes.Count; i++) {
				list.Add(runes[i].GetHashtable(false));
			}

			Ht_Parent["R"]				= list;
		}

		if (pieces.Count > 0) {
			ArrayList list				= new ArrayList();
			for (int i = 0; i < pieces.Count; i++) {
				list.Add(pieces[i].GetHashtable());
			}

			Ht_Parent["PI"]				= list;
		}

		if (bullets.Count > 0) {
			ArrayList list				= new ArrayList();
			for (int i = 0; i < bullets.Count; i++) {
				list.Add(bullets[i].GetHashtable());
			}

			Ht_Parent["BL"]				= list;
		}

		// Equipped items are stored by type and rune code, not by list position.
		Hashtable Ht_Equip				= new Hashtable();
		Ht_Equip["CT"]					= equipstate.CharacterType.get();
		Ht_Equip["WT"]					= equipstate.WeaponType.get();
		Ht_Equip["AT"]					= equipstate.ArmorType.get();
		Ht_Equip["BT"]					= equipstate.BulletType.get();
		Ht_Equip["R0"]					= equipstate.RuneCode0.get();
		Ht_Equip["R1"]					= equipstate.RuneCode1.get();
		Ht_Equip["R2"]					= equipstate.RuneCode2.get();
		Ht_Parent["EQ"]					= Ht_Equip;

		if (airecordInLeagues.Count > 0) {
			ArrayList list				= new ArrayList();
			for (int i = 0; i < airecordInLeagues.Count; i++) {
				list.Add(airecordInLeagues[i].GetHashtable());
			}

			Ht_Parent["AL"]				= list;
		}

		// 정해진 스테이지 기록 정보.
		Ht_Parent["SR"]					= StageRecords.GetJSON();

		// 교환되는 선물 코드들.
		Ht_Parent["GC"]					= GetGiftCodeJSON();

		// 선물이 될 수 있는 코드들.
		Ht_Parent["GT"]					= GetGiftJSON();

		// The stage records, the gift-code table and the mailbox are embedded above as JSON
		// strings, not tables, so LoadGameData has to decode them a second time. Reading them may
		// also seed empty "GC" and "GT" entries. The tree then goes through the same JSON,
		// GetEncrytString and Base64 chain as the separate entries.
		string StrData					= JSON.JsonEncode(Ht_Parent);														// String으로 변환.
		string Output					= GetEncrytString(StrData);
		string strSaveData				= Convert.ToBase64String(Encoding.UTF8.GetBytes(Output));							// 인코딩 데이터.
		PlayerPrefs.SetString("GameData", strSaveData);

		// 게임 서버.
		if (Mng_MainUI.instance != null && GameServerManager.Instance != null) {
			GameServerManager.Instance.SaveData();
			GameServerManager.Instance.SaveSummary(true);

			// The check runs only while no report has been sent yet.
			if (record.IsSuspect.get() <= 0)			// 의심 확인 리포트를 보내지 않았을 때 한 번 보낸다.
			{
				// A report is sent if the current Gold or Cash is larger than the total ever
				// earned through ModifyWallet; with Earning_Gold at 5000 and Gold at 6000 it is
				// sent. Starting balances pass through ModifyWallet as well, so they count as
				// earned.
				bool NeedToReport	= false;

				// 골드.
				if (user.Gold.get() > record.Earning_Gold.get())
				{
					NeedToReport	= true;
				}

				// 캐시.
				if (user.Cash.get() > record.Earning_Cash.get())
				{
					NeedToReport	= true;
				}

				if (NeedToReport)
				{
					GameServerManager.Instance.ReportSuspect();

					// The flag is set before the nested save, so that save stores it and skips
					// this block; the nested save sends the server data a second time.
					record.IsSuspect.set(1);
					SaveGameData();
				}
			}
		}
	}

	//------------------------------------------------------------------------------------------
	public static string GetEncrytString(string data) {
		// Wraps the data between two fixed entries and hands them to Mng_Encryption.GetHash with
		// false. The main save and both mailbox entries use this wrapping, so any change here has
		// to stay readable by GetDecodeData on load.
		return Mng_Encryption.instance.GetHash(new PostDataSet[3] {
			new PostDataSet("firstkey", "wb"),
			new PostDataSet("data", data),
			new PostDataSet("lastkey", "sb"),
		}, false);
	}

	//------------------------------------------------------------------------------------------
	public static void ResetGameData() {
		// The object-valued fields are replaced with new instances, so references held elsewhere
		// to the old objects stop being the live state; the lists are cleared in place, so
		// references to them stay valid. game and the "GameData" entry are left alone.
		user						= new User();
		tutorial					= new Tutorial();
		trainingcleardatas.Clear();
		rankepisodedatas.Clear();
		record						= new Record();
		eventdata					= new EventData();
		iapdata						= new InAppPurchaseData();
		invitefriend				= new InviteFriend();
		achievement					= new Achievement();
		characters.Clear();
		weapons.Clear();
		armors.Clear();
		runes.Clear();
		pieces.Clear();
		bullets.Clear();
		equipstate					= new EquipState();
		// The new equip state is initialised so that it starts from the defaults Init sets.
		equipstate.Init();
		airecordInLeagues.Clear();

		// 데이터가 남아있지 않도록 스테이지 타이머 / Gift / GC데이터를 처리한다.
		PlayerPrefs.SetString("SR", string.Empty);
		// The separate stage-record, gift-code and mailbox entries are emptied so nothing from the
		// previous state remains; LoadGameData restores them from the copies embedded in the save.
		PlayerPrefs.SetString("GC", string.Empty);
		PlayerPrefs.SetString("GT", string.Empty);
	}

	//------------------------------------------------------------------------------------------
	public static void LoadGameData(string savedData) {
		// The reset comes first because the loaders below add to the lists and set only the keys
		// they find.
		ResetGameData();

		string tempOrigin = string.Empty;
		try {
			// Input that is not Base64 is passed on unchanged to the decoder.
			tempOrigin = Encoding.UTF8.GetString(Convert.FromBase64String(savedData));
		} catch {				// 데이터를 인코딩한 경우 디코딩(Base64로 이전 값을 보낸다) 처리하도록 한다.
			tempOrigin = savedData;
		}

		try {
			string StrJSON				= Mng_Encryption.instance.GetDecodeData(tempOrigin);
			Hashtable ParentTa			= JSON.JsonDecode(StrJSON) as Hashtable;

			// A decoder result of "error", or JSON that is not an object, starts a new game
			// through SetInitialData instead of loading.
			if (string.Equals(StrJSON, "error") || ParentTa == null) {
				SetInitialData();
			} else {
				try {
					// The user section is read in its own try: any missing key or bad value
					// discards the whole section and leaves a new User, while the other sections
					// still load.
					Hashtable Ht_temp	= ParentTa["U"] as Hashtable;
					user.UserID.set(Ht_temp["UI"].ToString());
					user.PlayerNameOrigin.set(Ht_temp["PNO"].ToString());
					user.FlagName.set(Ht_temp["FN"].ToString());
					user.SetFlagName.set(Convert.ToInt32(Ht_temp["SFN"]));
					user.Gold.set(Convert.ToInt32(Ht_temp["GD"]));
					user.Cash.set(Convert.ToInt32(Ht_temp["CS"]));
					user.Coin.set(Convert.ToInt32(Ht_temp["CI"]));
					try {
						// Each date falls back to the current server time when it is missing or
						// cannot be parsed, without failing the section.
						user.CoinChargingTime			= DateTime.ParseExact(Ht_temp["CT"].ToString(), "yyyyMMddHHmmss", null);
					} catch {
						user.CoinChargingTime			= GameServerManager.GetCurrentServerTime();
					}
					user.CoinLeague.set(Convert.ToInt32(Ht_temp["CLI"]));
					try {
						user.CoinLeagueChargingTime		= DateTime.ParseExact(Ht_temp["CLT"].ToString(), "yyyyMMddHHmmss", null);
					} catch {
						user.CoinLeagueChargingTime		= GameServerManager.GetCurrentServerTime();
					}
					user.FreeCharacter.set(Convert.ToInt32(Ht_temp["FC"]));
					user.FreeBox0.set(Convert.ToInt32(Ht_temp["FB0"]));
					user.FreeBox1.set(Convert.ToInt32(Ht_temp["FB1"]));
					user.Level.set(Convert.ToInt32(Ht_temp["LV"]));
					user.Exp.set(Convert.ToInt32(Ht_temp["EX"]));
					user.RankClass.set(Convert.ToInt32(Ht_temp["RC"]));
					user.RankClassExp.set(Convert.ToInt32(Ht_temp["RCE"]));
					user.NextEpisode.set(Convert.ToInt32(Ht_temp["NE"]));
					user.NextStage.set(Convert.ToInt32(Ht_temp["NS"]));
					user.EpisodeIndexOfClearReward.set(Convert.ToInt32(Ht_temp["EI"]));
					user.TryCount.set(Convert.ToInt32(Ht_temp["TC"]));
					user.LeaguePoint.set(Convert.ToInt32(Ht_temp["LP"]));
					user.LeaguePointWeekly.set(Convert.ToInt32(Ht_temp["LPW"]));
					try {
						user.LeaguePointChargingTime	= DateTime.ParseExact(Ht_temp["LPC"].ToString(), "yyyyMMddHHmmss", null);
					} catch {
						user.LeaguePointChargingTime	= GameServerManager.GetCurrentServerTime();
					}
					user.RuneSlot.set(Convert.ToInt32(Ht_temp["RS"]));
					user.Item0.set(Convert.ToInt32(Ht_temp["I0"]));
					user.Item1.set(Convert.ToInt32(Ht_temp["I1"]));
					user.Item2.set(Convert.ToInt32(Ht_temp["I2"]));
					user.ItemCodeCount.set(Convert.ToInt32(Ht_temp["IC"]));

					user.FreeGoldTime.set(Ht_temp["FGT"].ToString());
					user.FreeGoldEpisode.set(Convert.ToInt32(Ht_temp["FGE"]));
					user.FreeGoldStage.set(Convert.ToInt32(Ht_temp["FGS"]));
					user.FreeCashMissionType.set(Convert.ToInt32(Ht_temp["FCM"]));
					user.FreeCashValue.set(Convert.ToInt32(Ht_temp["FCV"]));
					user.FreeCashGetReward.set(Convert.ToInt32(Ht_temp["FCR"]));
					user.FreeRandomGiftValue.set(Convert.ToInt32(Ht_temp["FRV"]));

					user.NewWeaponPlayToday.set(Convert.ToInt32(Ht_temp["NWP"]));
					user.NewWeaponDailyCount.set(Convert.ToInt32(Ht_temp["NWD"]));
					user.NewWeaponRewardType.set(Convert.ToInt32(Ht_temp["NWR"]));

					user.LastSeason.set(Convert.ToInt32(Ht_temp["LS"]));
					user.LastLeaguePoint.set(Convert.ToInt32(Ht_temp["LLP"]));

					user.RewardLoginFacebook.set(Convert.ToInt32(Ht_temp["RLF"]));
					user.IsRating.set(Convert.ToInt32(Ht_temp["IS"]));

					user.CompleteJoin.set(Convert.ToInt32(Ht_temp["CJ"]));
					try {
						user.CompleteJoinTime	= DateTime.ParseExact(Ht_temp["CJT"].ToString(), "yyyyMMddHHmmss", null);
					} catch {
						user.CompleteJoinTime	= GameServerManager.GetCurrentServerTime();
					}

					user.PlayMinute = Convert.ToUInt32(Ht_temp["PM"]);
				} catch {
					user					= new User();
				}

				try {
					// The tutorial section is all-or-nothing in the same way; a failure leaves
					// every tutorial flag at its default.
					Hashtable Ht_temp	= ParentTa["T"] as Hashtable;
					tutorial.AttackInTraining.set(Convert.ToInt32(Ht_temp["AT"]));
					tutorial.GoToMission.set(Convert.ToInt32(Ht_temp["GM"]));
					tutorial.Sensitivity.set(Convert.ToInt32(Ht_temp["SV"]));
					tutorial.Hide.set(Convert.ToInt32(Ht_temp["HD"]));
					tutorial.UpgradeWeapon.set(Convert.ToInt32(Ht_temp["UW"]));
					tutorial.PurchaseItems.set(Convert.ToInt32(Ht_temp["PI"]));
					tutorial.BossProfile.set(Convert.ToInt32(Ht_temp["BP"]));
					tutorial.MyTeam.set(Convert.ToInt32(Ht_temp["MT"]));
					tutorial.GetWeaponPart.set(Convert.ToInt32(Ht_temp["GW"]));
					tutorial.EquipWeaponPart.set(Convert.ToInt32(Ht_temp["EW"]));
					tutorial.Training.set(Convert.ToInt32(Ht_temp["TR"]));
					tutorial.PlayTraining.set(Convert.ToInt32(Ht_temp["PT"]));
					tutorial.UpgradeArmor.set(Convert.ToInt32(Ht_temp["UA"]));
					tutorial.GetRune.set(Convert.ToInt32(Ht_temp["GR"]));
					tutorial.EquipRune.set(Convert.ToInt32(Ht_temp["ER"]));
					tutorial.Item0.set(Convert.ToInt32(Ht_temp["I0"]));
					tutorial.Item1.set(Convert.ToInt32(Ht_temp["I1"]));
					tutorial.Item2.set(Convert.ToInt32(Ht_temp["I2"]));
					tutorial.GoToLeague.set(Convert.ToInt32(Ht_temp["GL"]));
					tutorial.PlayLeague.set(Convert.ToInt32(Ht_temp["PL"]));
					tutorial.Goal_Bomber.set(Convert.ToInt32(Ht_temp["G_BB"]));
					tutorial.Goal_SaveTeamLeader.set(Convert.ToInt32(Ht_temp["G_TL"]));
					tutorial.Goal_WithSniper.set(Convert.ToInt32(Ht_temp["G_WS"]));
					tutorial.Goal_Barrel.set(Convert.ToInt32(Ht_temp["G_BR"]));
					tutorial.Goal_Researcher.set(Convert.ToInt32(Ht_temp["G_RC"]));
					tutorial.Goal_BombObject.set(Convert.ToInt32(Ht_temp["G_BO"]));
					tutorial.Goal_SaveObject.set(Convert.ToInt32(Ht_temp["G_SO"]));
					tutorial.Goal_MiddileBoss.set(Convert.ToInt32(Ht_temp["G_MB"]));
					tutorial.Goal_Boss.set(Convert.ToInt32(Ht_temp["G_BS"]));
				} catch {
					tutorial				= new Tutorial();
				}

				// 트레이닝 클리어 기록.
				if (ParentTa["TC"] != null) {
					// These list sections have no local try, so a value that cannot be cast or
					// converted ends the whole load in the outer catch; entries that are not
					// tables are skipped.
					ArrayList ary		= (ArrayList)ParentTa["TC"];
					for (int i = 0; i < ary.Count; i++) {
						Hashtable table			= (Hashtable)ary[i];
						if (table != null) {
							TrainingClearData ClearData	= new TrainingClearData();
							ClearData.EpisodeIndex.set(Convert.ToInt32(table["E"]));
							ClearData.ClearCount.set(Convert.ToInt32(table["C"]));

							trainingcleardatas.Add(ClearData);
						}
					}
				}
				// 랭킹 모드.
				if (ParentTa["RE"] != null) {
					ArrayList ary		= (ArrayList)ParentTa["RE"];
					for (int i = 0; i < ary.Count; i++) {
						Hashtable table			= (Hashtable)ary[i];
						if (table != null) {
							RankEpisodeData Score		= new RankEpisodeData();
							Score.EpisodeIndex.set(Convert.ToInt32(table["E"]));
							Score.PlayIndex.set(Convert.ToInt32(table["P"]));
							Score.LoopCount.set(Convert.ToInt32(table["L"]));
							Score.Score0.set(Convert.ToInt32(table["S0"]));
							Score.Score1.set(Convert.ToInt32(table["S1"]));
							Score.Score2.set(Convert.ToInt32(table["S2"]));
							Score.Score3.set(Convert.ToInt32(table["S3"]));
							Score.Score4.set(Convert.ToInt32(table["S4"]));
							Score.Score0_Best.set(Convert.ToInt32(table["S0B"]));
							Score.Score1_Best.set(Convert.ToInt32(table["S1B"]));
							Score.Score2_Best.set(Convert.ToInt32(table["S2B"]));
							Score.Score3_Best.set(Convert.ToInt32(table["S3B"]));
							Score.Score4_Best.set(Convert.ToInt32(table["S4B"]));
							Score.BestScore.set(Convert.ToInt32(table["B"]));
							Score.EndTime.set(table["T"].ToString());
							Score.LastRank.set(Convert.ToInt32(table["R"]));

							rankepisodedatas.Add(Score);
						}
					}
				}

				Hashtable Ht				= ParentTa["RC"] as Hashtable;
				// The record section is all-or-nothing: any failure leaves a new Record, which
				// also clears SaveCount, the earnings totals and the suspect flag.
				try {
					record.SaveCount				= ulong.Parse(Ht["SC"].ToString());
					record.Top100.set(Convert.ToInt32(Ht["T1"]));
					record.BestLeaguePoint.set(Convert.ToInt32(Ht["BL"]));
					record.PlayCount_Mission.set(Convert.ToUInt32(Ht["PM"]));
					record.PlayCount_Training.set(Convert.ToUInt32(Ht["PT"]));
					record.PlayCount_League.set(Convert.ToUInt32(Ht["PMT"]));
					record.PlayCount_RankEpisode.set(Convert.ToUInt32(Ht["PR"]));
					record.PlayCount_NewWeapon.set(Convert.ToUInt32(Ht["PN"]));
					record.ContinuousWin.set(Convert.ToUInt32(Ht["CW"]));
					record.ContinuousFail.set(Convert.ToUInt32(Ht["CF"]));
					record.ContinuousWinBest.set(Convert.ToUInt32(Ht["CWB"]));
					record.ContinuousFailBest.set(Convert.ToUInt32(Ht["CFB"]));
					record.WinCount_Single.set(Convert.ToUInt32(Ht["WS"]));
					record.WinCount_League.set(Convert.ToUInt32(Ht["WM"]));
					record.RK_Single.KillCount_Head.set(Convert.ToUInt32(Ht["S_H"]));
					record.RK_Single.KillCount_Body.set(Convert.ToUInt32(Ht["S_B"]));
					record.RK_Single.KillCount_Arms.set(Convert.ToUInt32(Ht["S_A"]));
					record.RK_Single.KillCount_Hands.set(Convert.ToUInt32(Ht["S_D"]));
					record.RK_Single.KillCount_Thighs.set(Convert.ToUInt32(Ht["S_T"]));
					record.RK_Single.KillCount_Legs.set(Convert.ToUInt32(Ht["S_L"]));
					record.RK_League.KillCount_Head.set(Convert.ToUInt32(Ht["M_H"]));
					record.RK_League.KillCount_Body.set(Convert.ToUInt32(Ht["M_B"]));
					record.RK_League.KillCount_Arms.set(Convert.ToUInt32(Ht["M_A"]));
					record.RK_League.KillCount_Hands.set(Convert.ToUInt32(Ht["M_D"]));
					record.RK_League.KillCount_Thighs.set(Convert.ToUInt32(Ht["M_T"]));
					record.RK_League.KillCount_Legs.set(Convert.ToUInt32(Ht["M_L"]));
					record.RF_Total.FireCount.set(Convert.ToUInt32(Ht["T_C"]));
					record.RF_Total.FireCountValid.set(Convert.ToUInt32(Ht["T_V"]));
					record.RF_Total.FireCount_Head.set(Convert.ToUInt32(Ht["T_H"]));
					record.RF_Total.FireCount_Arm.set(Convert.ToUInt32(Ht["T_A"]));
					record.RF_Total.FireCount_Hand.set(Convert.ToUInt32(Ht["T_D"]));
					record.RF_Total.FireCount_Thigh.set(Convert.ToUInt32(Ht["T_T"]));
					record.RF_Total.FireCount_Leg.set(Convert.ToUInt32(Ht["T_L"]));
					record.RF_Weekly.FireCount.set(Convert.ToUInt32(Ht["W_C"]));
					record.RF_Weekly.FireCountValid.set(Convert.ToUInt32(Ht["W_V"]));
					record.RF_Weekly.FireCount_Head.set(Convert.ToUInt32(Ht["W_H"]));
					record.RF_Weekly.FireCount_Arm.set(Convert.ToUInt32(Ht["W_A"]));
					record.RF_Weekly.FireCount_Hand.set(Convert.ToUInt32(Ht["W_D"]));
					record.RF_Weekly.FireCount_Thigh.set(Convert.ToUInt32(Ht["W_T"]));
					record.RF_Weekly.FireCount_Leg.set(Convert.ToUInt32(Ht["W_L"]));
					record.League_PlayCount.set(Convert.ToInt32(Ht["L_P"]));
					record.League_WinCount.set(Convert.ToInt32(Ht["L_W"]));
					record.League_LeaguePointGet.set(Convert.ToInt32(Ht["L_G"]));
					record.League_LeaguePointLose.set(Convert.ToInt32(Ht["L_L"]));
					record.LastRank_League.set(Convert.ToInt32(Ht["R_L"]));
					record.LastRank_RankEpisode.set(Convert.ToInt32(Ht["R_R"]));
					record.LastRank_StarCount.set(Convert.ToInt32(Ht["R_S"]));
					record.Earning_Gold.set(Convert.ToUInt32(Ht["EG"]));
					record.Earning_Cash.set(Convert.ToUInt32(Ht["EC"]));
					record.IsSuspect.set(Convert.ToInt32(Ht["IS"]));
					record.PurchaseCount_Box.set(Convert.ToUInt32(Ht["PB"]));
					record.InviteCount.set(Convert.ToUInt32(Ht["IC"]));
					record.VideoADCount_Total.set(Convert.ToInt32(Ht["VT"]));
					record.VideoADCount_Cash.set(Convert.ToInt32(Ht["VC"]));
					record.VideoADCount_Coin.set(Convert.ToInt32(Ht["VCO"]));
					record.VideoADCount_CoinLeague.set(Convert.ToInt32(Ht["VCL"]));
					record.VideoADCount_LeaguePoint.set(Convert.ToInt32(Ht["VL"]));
					record.VideoADCount_LeaguePointReturn.set(Convert.ToInt32(Ht["VLR"]));
					record.VideoADCount_Items.set(Convert.ToInt32(Ht["VI"]));
					record.VideoADCount_DoubleReward.set(Convert.ToInt32(Ht["VD"]));
					record.VideoADCount_WeaponTime.set(Convert.ToInt32(Ht["VW"]));
					record.VideoADCount_Box.set(Convert.ToInt32(Ht["VB"]));
					record.VideoADCount_LevelUp.set(Convert.ToInt32(Ht["VLU"]));
				} catch {
					record							= new Record();
				}

				Ht							= ParentTa["EV"] as Hashtable;
				// The event section is all-or-nothing; a login time that cannot be parsed falls
				// back to the current server time inside it.
				try {
					try {
						eventdata.LastLoginTime		= DateTime.ParseExact(Ht["LT"].ToString(), "yyyyMMddHHmmss", null);
					} catch {
						eventdata.LastLoginTime		= GameServerManager.GetCurrentServerTime();
					}
					eventdata.DailyGiftCount.set(Convert.ToInt32(Ht["DC"]));
					eventdata.DailyGiftReward.set(Convert.ToInt32(Ht["DR"]));
				} catch {
					eventdata						= new EventData();
				}

				// The purchase section has no local try, so a missing key here goes to the outer
				// catch and SetInitialData runs on top of the sections already loaded.
				Ht							= ParentTa["PD"] as Hashtable;
				iapdata.Cash0.set(Convert.ToInt32(Ht["C0"]));
				iapdata.Cash1.set(Convert.ToInt32(Ht["C1"]));
				iapdata.Cash2.set(Convert.ToInt32(Ht["C2"]));
				iapdata.Cash3.set(Convert.ToInt32(Ht["C3"]));
				iapdata.Cash4.set(Convert.ToInt32(Ht["C4"]));
				iapdata.Cash5.set(Convert.ToInt32(Ht["C5"]));
				iapdata.MonthVIP0.set(Convert.ToInt32(Ht["MV0"]));
				iapdata.MonthVIP1.set(Convert.ToInt32(Ht["MV1"]));
				iapdata.PackageItem.set(Convert.ToInt32(Ht["PI"]));
				iapdata.ConsumableItem.set(Convert.ToInt32(Ht["CI"]));
				iapdata.MonthVIP0_On.set(Convert.ToInt32(Ht["MV0_O"]));
				iapdata.MonthVIP0_GetGift.set(Convert.ToInt32(Ht["MV0_G"]));
				iapdata.MonthVIP0_EndTime.set(Ht["MV0_E"].ToString());
				iapdata.MonthVIP1_On.set(Convert.ToInt32(Ht["MV1_O"]));
				iapdata.MonthVIP1_GetGift.set(Convert.ToInt32(Ht["MV1_G"]));
				iapdata.MonthVIP1_EndTime.set(Ht["MV1_E"].ToString());
				iapdata.ConsumableSet_On.set(Convert.ToInt32(Ht["CS_O"]));
				iapdata.ConsumableSet_EndTime.set(Ht["CS_E"].ToString());
				iapdata.ItemSet_On.set(Convert.ToInt32(Ht["IS_O"]));
				iapdata.ItemSet_Class.set(Convert.ToInt32(Ht["IS_C"]));
				iapdata.ItemSet_EndTime.set(Ht["IS_E"].ToString());

				if (ParentTa["IF"] != null) {
					Hashtable IF				= (Hashtable)ParentTa["IF"];
					if (IF != null) {
						if (IF["I"] != null) {
							ArrayList list		= (ArrayList)IF["I"];
							if (list != null) {
								for (int i = 0; i < list.Count; i++) {
									Hashtable ht_tmp			= (Hashtable)list[i];

									InviteInfo newinfo;
									try {
										// An invite time that cannot be parsed becomes the current
										// server time, and the invite is kept.
										newinfo			= new InviteInfo(ht_tmp["I"].ToString(), DateTime.ParseExact(ht_tmp["T"].ToString(), "yyyyMMddHHmmss", null));
									} catch {
										newinfo			= new InviteInfo(ht_tmp["I"].ToString(), GameServerManager.GetCurrentServerTime());
									}
									invitefriend.listInviteInfo.Add(newinfo);
								}
							}
						}
						if (IF["C"] != null) {
							ArrayList list		= (ArrayList)IF["C"];
							if (list != null) {
								for (int i = 0; i < list.Count; i++) {
									invitefriend.listComplete.Add(list[i].ToString());
								}
							}
						}
					}
				}

				// The achievement section is all-or-nothing, like the record section.
				try {
					Hashtable tb				= ParentTa["AC"] as Hashtable;
					achievement.KillBoss_0.set(Convert.ToInt32(tb["KB0"]));
					achievement.KillBoss_1.set(Convert.ToInt32(tb["KB1"]));
					achievement.KillBoss_2.set(Convert.ToInt32(tb["KB2"]));
					achievement.ClearTraining_0.set(Convert.ToInt32(tb["CT0"]));
					achievement.ClearTraining_1.set(Convert.ToInt32(tb["CT1"]));
					achievement.ClearTraining_2.set(Convert.ToInt32(tb["CT2"]));
					achievement.ClearTraining_3.set(Convert.ToInt32(tb["CT3"]));
					achievement.ClearTraining_4.set(Convert.ToInt32(tb["CT4"]));
					achievement.StarCount_0.set(Convert.ToInt32(tb["SC0"]));
					achievement.StarCount_1.set(Convert.ToInt32(tb["SC1"]));
					achievement.StarCount_2.set(Convert.ToInt32(tb["SC2"]));
					achievement.LeagueWin_0.set(Convert.ToInt32(tb["LW0"]));
					achievement.LeagueWin_1.set(Convert.ToInt32(tb["LW1"]));
					achievement.LeagueWin_2.set(Convert.ToInt32(tb["LW2"]));
					achievement.LeagueWin_3.set(Convert.ToInt32(tb["LW3"]));
					achievement.LeagueWin_4.set(Convert.ToInt32(tb["LW4"]));
					achievement.LeagueWin_5.set(Convert.ToInt32(tb["LW5"]));
					achievement.LeagueWin_6.set(Convert.ToInt32(tb["LW6"]));
					achievement.LeagueNoDamage_0.set(Convert.ToInt32(tb["LD0"]));
					achievement.LeagueNoDamage_1.set(Convert.ToInt32(tb["LD1"]));
					achievement.LeagueNoDamage_2.set(Convert.ToInt32(tb["LD2"]));
					achievement.LeagueTop100_0.set(Convert.ToInt32(tb["LT0"]));
					achievement.LeagueTop100_1.set(Convert.ToInt32(tb["LT1"]));
					achievement.LeagueTop100_2.set(Convert.ToInt32(tb["LT2"]));
					achievement.RankEpisodeTop100_Total.set(Convert.ToInt32(tb["RET"]));
					achievement.RankEpisodeTop100_0.set(Convert.ToInt32(tb["RE0"]));
					achievement.RankEpisodeTop100_1.set(Convert.ToInt32(tb["RE1"]));
					achievement.RankEpisodeTop100_2.set(Convert.ToInt32(tb["RE2"]));
					achievement.StarCountTop100.set(Convert.ToInt32(tb["SCT"]));
					achievement.AvoidMissile_0.set(Convert.ToInt32(tb["AM0"]));
					achievement.AvoidMissile_1.set(Convert.ToInt32(tb["AM1"]));
					achievement.AvoidMissile_2.set(Convert.ToInt32(tb["AM2"]));
					achievement.AvoidMissile_3.set(Convert.ToInt32(tb["AM3"]));
					achievement.AvoidMissile_4.set(Convert.ToInt32(tb["AM4"]));
					achievement.KillEnemy_0.set(Convert.ToInt32(tb["KE0"]));
					achievement.KillEnemy_1.set(Convert.ToInt32(tb["KE1"]));
					achievement.KillEnemy_2.set(Convert.ToInt32(tb["KE2"]));
					achievement.KillEnemy_3.set(Convert.ToInt32(tb["KE3"]));
					achievement.KillEnemy_4.set(Convert.ToInt32(tb["KE4"]));
					achievement.KillEnemy_5.set(Convert.ToInt32(tb["KE5"]));
					achievement.KillDouble.set(Convert.ToInt32(tb["KD"]));
					achievement.KillTriple.set(Convert.ToInt32(tb["KT"]));
					achievement.Barrel_0.set(Convert.ToInt32(tb["B0"]));
					achievement.Barrel_1.set(Convert.ToInt32(tb["B1"]));
					achievement.Barrel_2.set(Convert.ToInt32(tb["B2"]));
					achievement.KillTrainingTarget_0.set(Convert.ToInt32(tb["KT0"]));
					achievement.KillTrainingTarget_1.set(Convert.ToInt32(tb["KT1"]));
					achievement.KillTrainingTarget_2.set(Convert.ToInt32(tb["KT2"]));
					achievement.KillTrainingTarget_3.set(Convert.ToInt32(tb["KT3"]));
					achievement.KillTrainingTarget_4.set(Convert.ToInt32(tb["KT4"]));
					achievement.KillTrainingTarget_5.set(Convert.ToInt32(tb["KT5"]));
					achievement.TrainingClass_0.set(Convert.ToInt32(tb["TC0"]));
					achievement.TrainingClass_1.set(Convert.ToInt32(tb["TC1"]));
					achievement.KillHeadInOneStage.set(Convert.ToInt32(tb["KHO"]));
					achievement.KillHeadEnemies_0.set(Convert.ToInt32(tb["KH0"]));
					achievement.KillHeadEnemies_1.set(Convert.ToInt32(tb["KH1"]));
					achievement.KillHeadEnemies_2.set(Convert.ToInt32(tb["KH2"]));
					achievement.KillMoving.set(Convert.ToInt32(tb["KM"]));
					achievement.KillHeadSniper.set(Convert.ToInt32(tb["KHS"]));
					achievement.LeagueKillHead_0.set(Convert.ToInt32(tb["LK0"]));
					achievement.LeagueKillHead_1.set(Convert.ToInt32(tb["LK1"]));
					achievement.LeagueKillHead_2.set(Convert.ToInt32(tb["LK2"]));
					achievement.LeagueKillHead_3.set(Convert.ToInt32(tb["LK3"]));
					achievement.LeagueKillHead_4.set(Convert.ToInt32(tb["LK4"]));
					achievement.LeagueKillHead_5.set(Convert.ToInt32(tb["LK5"]));
					achievement.ConsumableItem_0.set(Convert.ToInt32(tb["CI0"]));
					achievement.ConsumableItem_1.set(Convert.ToInt32(tb["CI1"]));
					achievement.ConsumableItem_2.set(Convert.ToInt32(tb["CI2"]));
					achievement.PurchaseBox.set(Convert.ToInt32(tb["PB"]));
					achievement.UpgradeWeapon_0.set(Convert.ToInt32(tb["UW0"]));
					achievement.UpgradeWeapon_1.set(Convert.ToInt32(tb["UW1"]));
					achievement.SpecialUpgradeWeapon_0.set(Convert.ToInt32(tb["SW0"]));
					achievement.SpecialUpgradeWeapon_1.set(Convert.ToInt32(tb["SW1"]));
					achievement.UpgradeArmor_0.set(Convert.ToInt32(tb["UA0"]));
					achievement.UpgradeArmor_1.set(Convert.ToInt32(tb["UA1"]));
					achievement.DailyReward.set(Convert.ToInt32(tb["DR"]));
					achievement.RankEpisode.set(Convert.ToInt32(tb["RE"]));
					achievement.NewWeapon.set(Convert.ToInt32(tb["NW"]));
					achievement.Welcome.set(Convert.ToInt32(tb["WL"]));
					achievement.CompleteTutorial.set(Convert.ToInt32(tb["CT"]));
				} catch {
					achievement						= new Achievement();
				}

				// Items are rebuilt from their saved tables by each item class's table
				// constructor, in saved order.
				if (ParentTa["C"] != null) {
					ArrayList ary					= (ArrayList)ParentTa["C"];
					if (ary != null && ary.Count > 0) {
						for (int i = 0; i < ary.Count; i++) {
							Hashtable table				= (Hashtable)ary[i];
							if (table != null) {
								characters.Add(new Character(table));
							}
						}
					}
				}

				if (ParentTa["W"] != null) {
					ArrayList ary					= (ArrayList)ParentTa["W"];
					if (ary != null && ary.Count > 0) {
						for (int i = 0; i < ary.Count; i++) {
							Hashtable table				= (Hashtable)ary[i];
							if (table != null) {
								weapons.Add(new Weapon(table));
							}
						}
					}
				}

				if (ParentTa["A"] != null) {
					ArrayList ary					= (ArrayList)ParentTa["A"];
					if (ary != null && ary.Count > 0) {
						for (int i = 0; i < ary.Count; i++) {
							Hashtable table				= (Hashtable)ary[i];
							if (table != null) {
								armors.Add(new Armor(table));
							}
						}
					}
				}

				if (ParentTa["R"] != null) {
					ArrayList ary					= (ArrayList)ParentTa["R"];
					if (ary != null && ary.Count > 0) {
						for (int i = 0; i < ary.Count; i++) {
							Hashtable table				= (Hashtable)ary[i];
							if (table != null) {
								runes.Add(new Rune(table));
							}
						}
					}
				}

				if (ParentTa["PI"] != null) {
					ArrayList ary					= (ArrayList)ParentTa["PI"];
					if (ary != null && ary.Count > 0) {
						for (int i = 0; i < ary.Count; i++) {
							Hashtable table				= (Hashtable)ary[i];
							if (table != null) {
								pieces.Add(new Piece(table));
							}
						}
					}
				}

				if (ParentTa["BL"] != null) {
					ArrayList ary					= (ArrayList)ParentTa["BL"];
					if (ary != null && ary.Count > 0) {
						for (int i = 0; i < ary.Count; i++) {
							Hashtable table				= (Hashtable)ary[i];
							if (table != null) {
								bullets.Add(new PlayerBullet(table));
							}
						}
					}
				}

				// Each equip key is optional, and a missing key keeps the value set by Init during
				// the reset; a save with no equip section gets a fresh initialised state.
				if (ParentTa["EQ"] != null) {
					Hashtable Tb				= ParentTa["EQ"] as Hashtable;
					if (Tb["CT"] != null) {
						equipstate.CharacterType.set(Convert.ToInt32(Tb["CT"]));
					}
					if (Tb["WT"] != null) {
						equipstate.WeaponType.set(Convert.ToInt32(Tb["WT"]));
					}
					if (Tb["AT"] != null) {
						equipstate.ArmorType.set(Convert.ToInt32(Tb["AT"]));
					}
					if (Tb["BT"] != null) {
						equipstate.BulletType.set(Convert.ToInt32(Tb["BT"]));
					}
					if (Tb["R0"] != null) {
						equipstate.RuneCode0.set(Convert.ToInt32(Tb["R0"]));
					}
					if (Tb["R1"] != null) {
						equipstate.RuneCode1.set(Convert.ToInt32(Tb["R1"]));
					}
					if (Tb["R2"] != null) {
						equipstate.RuneCode2.set(Convert.ToInt32(Tb["R2"]));
					}
				} else {
					equipstate					= new EquipState();
					equipstate.Init();
				}

				if (ParentTa["AL"] != null) {
					ArrayList ary					= (ArrayList)ParentTa["AL"];
					if (ary != null && ary.Count > 0) {
						for (int i = 0; i < ary.Count; i++) {
							Hashtable table				= (Hashtable)ary[i];
							if (table != null) {
								airecordInLeagues.Add(new AIRecordInLeague(table));
							}
						}
					}
				}

				// 정해진 스테이지에 대한 기록.
				if (ParentTa["SR"] != null) {
					// Stage records are decoded from the embedded JSON string and handed to
					// StageRecords.ModifyRecords.
					string TmpData = ParentTa["SR"].ToString();
					if (!string.IsNullOrEmpty(TmpData)) {
						Hashtable Ht_SR	= JSON.JsonDecode(TmpData) as Hashtable;
						if (Ht_SR != null) {
							StageRecords.ModifyRecords(Ht_SR);
						}
					}
				}

				// 받았던 선물 중에 선물을 보내 받은 유저를 또 선물해주는 일은 방지하기 위해 유저가 보낸 선물 코드를 저장해둔다.
				if (ParentTa["GC"] != null) {
					// The embedded gift-code table is written back to its own "GC" entry,
					// reversing what SaveGameData embedded.
					string TmpData = ParentTa["GC"].ToString();
					if (!string.IsNullOrEmpty(TmpData)) {
						Hashtable Ht_SR	= JSON.JsonDecode(TmpData) as Hashtable;						// 선물을 보낸 유저&자신 코드 체크
						if (Ht_SR != null) {
							ModifyGiftCode(Ht_SR);
						}
					}
				}

				// 저장된 선물함 정보를 복원한다.
				if (ParentTa["GT"] != null) {
					// The embedded mailbox is written back to its own "GT" entry the same way.
					string TmpData = ParentTa["GT"].ToString();
					if (!string.IsNullOrEmpty(TmpData)) {
						Hashtable Ht_SR	= JSON.JsonDecode(TmpData) as Hashtable;
						if (Ht_SR != null) {
							ModifyGift(Ht_SR);
						}
					}
				}

				// Runs after the invite list is filled so the check sees the loaded entries.
				invitefriend.CheckTimeOverInviteInfo();
			}
		}
		catch {
			// Any exception not handled in a section above ends in a new game setup.
			SetInitialData();
		}
	}

	//------------------------------------------------------------------------------------------
	public static void SetInitialData() {
		// Gold and Cash are granted through ModifyWallet so they also count as lifetime earnings
		// and do not trigger the report in SaveGameData.
		ModifyWallet(1000, 1, false);

		// 충전형 코인에 대한 설정.
		user.Coin.set(8);
		// Both coin pools start full with their charging times set to now.
		user.CoinChargingTime				= GameServerManager.GetCurrentServerTime();
		user.CoinLeague.set(5);
		user.CoinLeagueChargingTime			= GameServerManager.GetCurrentServerTime();

		user.LeaguePoint.set(CVLeague.GetLeaguePointCharging());
		user.LeaguePointChargingTime		= GameServerManager.GetCurrentServerTime();
		// -1 values mark that no clear reward episode and no finished league season exist yet;
		// CheckNewSeason and GetRewardLastSeason act only when LastSeason and LastLeaguePoint are
		// 0 or more.
		user.EpisodeIndexOfClearReward.set(-1);
		user.Item0.set(0);
		user.Item1.set(0);
		user.Item2.set(0);

		user.LastSeason.set(-1);
		user.LastLeaguePoint.set(-1);
		user.ResetNewWeapon();

		Character newCharacter				= new Character(0);
		// One default character, weapon, armor and bullet of type 0 are added and equipped; these
		// lists are not cleared here, so after a partial load they may already hold entries.
		characters.Add(newCharacter);
		equipstate.CharacterType.set(0);

		Weapon newWeapon					= new Weapon(0, 0);
		weapons.Add(newWeapon);
		equipstate.WeaponType.set(0);

		Armor newArmor						= new Armor(0, 0);
		armors.Add(newArmor);
		equipstate.ArmorType.set(0);

		PlayerBullet newBullet				= new PlayerBullet(0);
		bullets.Add(newBullet);
		equipstate.BulletType.set(0);
		// The new state is saved at once, so a failed load is replaced on storage by this starting
		// state.
		SaveGameData();
	}

	//------------------------------------------------------------------------------------------
	public static Ranker GetMyRanker() {
		// Builds the player's leaderboard entry; the social ID is set to "-" when the social login
		// manager is missing, not logged in, or returns an empty ID.
		Ranker user_ranker		= new Ranker();

		user_ranker.T_ID		= user.UserID.get();
		user_ranker.Name		= user.GetPlayerName();
		if (Manager_Facebook.instance != null) {
			if (Manager_Facebook.instance.IsLogIn()) {
				user_ranker.F_ID		= Manager_Facebook.instance.ID.get();
			}
		}
		if (string.IsNullOrEmpty(user_ranker.F_ID)) {
			user_ranker.F_ID		= "-";
		}
		user_ranker.ImageURL	= user.imageURL();
		user_ranker.Country		= user.FlagName.get();
		user_ranker.RankClass	= user.RankClass.get();
		// Rank and score are set to -1 here; this method does not look up either value.
		user_ranker.Rank		= -1;
		user_ranker.Score		= -1;
		user_ranker.CharacterType = equipstate.CharacterType.get();

		return user_ranker;
	}

	//------------------------------------------------------------------------------------------
	public static UserPlayData GetMyUserPlayData(PlayType playType) {
		// Collects what a play session needs. The profile, league statistics, achievement count
		// and star count are filled only for league play; the equipment, runes and items are
		// filled for every play type.
		UserPlayData playData	= new UserPlayData();

		try {
			if (playType == PlayType.League) {
				// 나 기록.
				Ranker my		= GetMyRanker();

				// The profile fields come from GetMyRanker so they match the leaderboard entry.
				playData.UserID						= my.T_ID;
				playData.PlayerName					= my.Name;
				playData.FacebookID					= my.F_ID;
				playData.ImageURL					= my.ImageURL;
				playData.FlagName					= my.Country;
				playData.RankClass					= my.RankClass;
				playData.Top100						= record.Top100.get();
				playData.BestLeaguePoint			= record.BestLeaguePoint.get();
				playData.PlayCountLeague			= record.PlayCount_League.get();
				playData.WinCount					= record.WinCount_League.get();
				playData.KillCountTotal				= record.RK_League.GetKillCountTotal();
				playData.killCountHead				= record.RK_League.KillCount_Head.get();
				playData.FireCountTotal				= record.RF_Total.FireCount.get();
				playData.FireCountValid				= record.RF_Total.FireCountValid.get();
				playData.FireCountHead				= record.RF_Total.FireCount_Head.get();

				List<AchievementInfo> achievementInfos		= Manager_Achievement.GetListAchievementInfos();
				int curCount								= 0;
				// Counts the listed achievements whose stored value is -2 or less.
				for (int i = 0; i < achievementInfos.Count; i++) {
					int val		= achievement.GetVariable(achievementInfos[i].achievementType).get();
					if (val <= -2) {
						curCount++;
					}
				}

				playData.AchievementCount			= curCount;

				playData.NextEpisode				= user.NextEpisode.get();
				playData.NextStage					= user.NextStage.get();
				int StageScore						= 0;
				int RankScore						= 0;
				StageRecords.SetStarCountData(ref StageScore, ref RankScore);
				playData.StarCount					= StageScore;
			}

			playData.RuneSlot					= user.RuneSlot.get();
			
			// 장착 캐릭터.
			playData.character					= new Character(0);
			// An equipped character type with no matching index leaves the default type-0
			// character.
			int TmpIndex						= PlayerPrefData.GetCharacterIndex(equipstate.CharacterType.get());
			if (TmpIndex >= 0) {
				playData.character.Copy(characters[TmpIndex]);
			}

			// 장착 웨폰.
			playData.weapon						= null;
			// New-weapon, ranking and league play use the scene's target weapon when one is set;
			// otherwise, and for all other play types, the equipped weapon is used with a type-0
			// fallback.
			if (playType == PlayType.NewWeapon || playType == PlayType.RankEpisode || playType == PlayType.League) {
				if (Mng_Scenes.instance.playData.targetWeapon != null) {
					playData.weapon					= new Weapon(Mng_Scenes.instance.playData.targetWeapon);
				}
			}
			if (playData.weapon == null) {
				playData.weapon						= new Weapon(0, 0);
				TmpIndex							= PlayerPrefData.GetWeaponIndex(equipstate.WeaponType.get());
				if (TmpIndex >= 0) {
					playData.weapon.Copy(weapons[TmpIndex]);
				}
			}

			// 장착 방어구.
			playData.armor						= null;
			// The target armor is used only for ranking and league play; otherwise the equipped
			// armor is used with a type-0 fallback.
			if (playType == PlayType.RankEpisode || playType == PlayType.League) {
				if (Mng_Scenes.instance.playData.targetArmor != null) {
					playData.armor						= new Armor(Mng_Scenes.instance.playData.targetArmor);
				}
			}
			if (playData.armor == null) {
				playData.armor						= new Armor(0, 0);
				TmpIndex							= PlayerPrefData.GetArmorIndex(equipstate.ArmorType.get());
				if (TmpIndex >= 0) {
					playData.armor.Copy(armors[TmpIndex]);
				}
			}

			playData.bullet						= new PlayerBullet(0);
			TmpIndex							= PlayerPrefData.GetBulletIndex(equipstate.BulletType.get());
			if (TmpIndex >= 0) {
				playData.bullet.Copy(bullets[TmpIndex]);
			}

			// 룬
			playData.ResetRunes();
			// Only slots below the player's current slot limit are filled, and a rune code whose
			// index is out of range leaves that slot as reset.
			int MaxSlotOfRune					= user.GetMaxSlotOfRune();
			for (int i = 0; i < MaxSlotOfRune; i++) {
				int tmpRuneCode		= equipstate.GetRuneCode(i);
				int TmpIndex2		= PlayerPrefData.GetRuneIndex(tmpRuneCode);
				if (0 <= TmpIndex2 && TmpIndex2 < GameData.runes.Count) {
					playData.runes[i].Copy(runes[TmpIndex2]);
				}
			}

			// 아이템.
			playData.Item0						= user.Item0.get();
			playData.Item1						= user.Item1.get();
			playData.Item2						= user.Item2.get();
		} catch {
			// Any exception returns null instead of partial data, so callers must handle null.
			playData							= null;
		}

		return playData;
	}

	//------------------------------------------------------------------------------------------
	public static int GetStageState(int Episode, int Stage) {
		// Compares the episode and stage with the player's next position in order. With
		// NextEpisode 1 and NextStage 3, episode 0 or stage 2 of episode 1 is Clear, stage 3 of
		// episode 1 is Playing, and stage 4 of episode 1 or any later episode returns 0.
		int NextEpisode		= user.NextEpisode.get();
		int NextStage		= user.NextStage.get();
		int returnValue		= 0;

		if (Episode < NextEpisode) {
			returnValue = (int)StageState_.Clear;
		} else if (Episode == NextEpisode) {
			if (Stage < NextStage) {
				returnValue = (int)StageState_.Clear;
			} else if (Stage == NextStage) {
				returnValue = (int)StageState_.Playing;
			}
		}

		return returnValue;
	}

	//------------------------------------------------------------------------------------------
	// 룬 삭제.
	public static void RemoveRune(int RuneCode) {
		// 전부 검사.
		for (int i = 0; i < 3; i++) {
			// The rune is first removed from each of the three equip slots that hold it; -1 marks
			// an empty slot.
			if (RuneCode == equipstate.GetRuneCode(i)) {
				equipstate.SetRuneCode(i, -1);
			}
		}

		// 룬 삭제.
		int TmpIndex = PlayerPrefData.GetRuneIndex(RuneCode);
		// Its list index is looked up by code and checked against the list size before removal; a
		// code that is not found removes nothing, but the save still happens.
		if (TmpIndex >= 0 && TmpIndex < GameData.runes.Count) {
			GameData.runes.RemoveAt(TmpIndex);
		}

		// 저장.
		SaveGameData();
	}

	//------------------------------------------------------------------------------------------
	// 공통 실행 루틴. 분초는 고려하지 않는다.
	public static void DailyReset() {
		// Does nothing when the server manager is missing or when this is not the first login of
		// the day.
		if (GameServerManager.Instance == null) {
			return;
		}

		if (GameServerManager.Instance.IsDayFirstLogin()) {
			// Stores midnight of the current server day as the last login time.
			eventdata.LastLoginTime				= DateTime.ParseExact(GameServerManager.GetCurrentServerTime().ToString("yyyyMMdd"), "yyyyMMdd", null);

			// 광고 Reset.
			int TmpRandom		= 0;
			// Players still in episode 0 always get mission type 0; later players get 0 or 1 with
			// even odds.
			if (user.NextEpisode.get() > 0) {
				if (UnityEngine.Random.Range(0.0f, 1.0f) <= 0.5f) {
					TmpRandom		= 0;
				} else {
					TmpRandom		= 1;
				}
			}
			user.FreeCashMissionType.set(TmpRandom);
			user.FreeCashValue.set(0);
			user.FreeCashGetReward.set(0);
			user.FreeRandomGiftValue.Add(1);

			// Only the per-day ad counters are cleared; the total, box and level-up ad counters
			// keep counting.
			record.VideoADCount_Cash.set(0);
			record.VideoADCount_Coin.set(0);
			record.VideoADCount_CoinLeague.set(0);
			record.VideoADCount_LeaguePoint.set(0);
			record.VideoADCount_LeaguePointReturn.set(0);
			record.VideoADCount_Items.set(0);
			record.VideoADCount_DoubleReward.set(0);
			record.VideoADCount_WeaponTime.set(0);

			// 출석 Reset.
			if (eventdata.DailyGiftCount.get() >= 20) {
				// The daily gift counter starts over once it reaches 20, and the daily reward is
				// made available again.
				eventdata.DailyGiftCount.set(0);
			}
			eventdata.DailyGiftReward.set(1);

			// 신규 무기 정보 Reset.
			user.NewWeaponPlayToday.set(0);
			// The new-weapon state is reset only after its daily count reaches 5; today's play
			// flag is cleared every day.
			if (user.NewWeaponDailyCount.get() >= 5) {
				user.ResetNewWeapon();
			}

			// Month VIP 체크Reset.
			iapdata.MonthVIP0_GetGift.set(0);
			// Clearing both gift flags lets CheckMonthVIP mail the next daily gift of each active
			// plan.
			iapdata.MonthVIP1_GetGift.set(0);

			CVUserInStage.RemoveAll();				// 정규 스테이지 들어간 상태 초기화.

			// Saved once, after all the daily changes.
			SaveGameData();
		}
	}

	//------------------------------------------------------------------------------------------
	public static int GetClearCountTraining(int TargetEpisode) {
		// Returns 0 when no clear record exists for the episode.
		int ReturnValue		= 0;
		int tmpIndex		= GetIndexOfTrainingClearData(TargetEpisode);
		if (tmpIndex >= 0) {
			ReturnValue	= trainingcleardatas[tmpIndex].ClearCount.get();
		}
		return ReturnValue;
	}

	//------------------------------------------------------------------------------------------
	public static int GetIndexOfTrainingClearData(int TargetEpisode) {
		// Returns -1 when no record has this episode index.
		int ReturnValue			= -1;

		if (trainingcleardatas.Count > 0) {
			for (int i = 0; i < trainingcleardatas.Count; i++) {
				if (TargetEpisode == trainingcleardatas[i].EpisodeIndex.get()) {
					ReturnValue	= i;
					break;
				}
			}
		}

		return ReturnValue;
	}

	//------------------------------------------------------------------------------------------
	public static int GetIndexOfRankEpisode(int TargetEpisode) {
		// Returns -1 when no ranking record has this episode index.
		int ReturnValue			= -1;

		for (int i = 0; i < rankepisodedatas.Count; i++) {
			if (TargetEpisode == rankepisodedatas[i].EpisodeIndex.get()) {
				ReturnValue		= i;
				break;
			}
		}

		return ReturnValue;
	}

	//------------------------------------------------------------------------------------------
	public static int GetTotalScoreOfRankEpisodes(bool IsBestScore) {
		// Sums entries by list position, counting only positions below NextEpisode; with
		// NextEpisode 2 only the first two list entries count, whatever their EpisodeIndex is.
		int ReturnValue			= 0;

		for (int i = 0; i < rankepisodedatas.Count; i++) {
			if (i < user.NextEpisode.get()) {
				if (!IsBestScore) {
					ReturnValue	+= rankepisodedatas[i].GetTotalScore();
				} else {
					ReturnValue	+= rankepisodedatas[i].BestScore.get();
				}
			}
		}

		return ReturnValue;
	}

	//------------------------------------------------------------------------------------------
	public static void SetBulletRequirement(int BulletType, ref int CurValue, ref int MaxValue) {
		// Fills the current progress and the target for unlocking a bullet type; an unknown type
		// leaves both reference values unchanged.
		switch (BulletType) {
		case 0:
			#region 총알 : 강철탄
			CurValue					= 1;
			// Type 0 reports 1 out of 1, so it always counts as met.
			MaxValue					= 1;
			#endregion
			break;
		case 1:
			#region 총알 : 강화 철갑탄
			// Type 1 counts league kills against a target of 100.
			CurValue					= (int)record.RK_League.GetKillCountTotal();
			MaxValue					= 100;
			#endregion
			break;
		case 2:
			#region 총알 : 특수탄
			// Type 2 uses the stage count of episode 0 as its target; while the player is still in
			// episode 0, progress is NextStage plus one, and after that it is full.
			MaxValue					= CV.GetCountOfStage(0);

			if (user.NextEpisode.get() == 0) {
				CurValue				= user.NextStage.get() + 1;			// 열려있는 스테이지는 제거.
			} else {
				CurValue				= MaxValue;
			}
			#endregion
			break;
		case 3:
			#region 총알 : 명예탄
			// Type 3 counts every ad video ever watched against a target of 30.
			CurValue					= record.VideoADCount_Total.get();
			MaxValue					= 30;
			#endregion
			break;
		case 4:
			#region 총알 : 은하탄
			// Type 4 compares the stars earned with the total stage count of episodes 0 to 2.
			int MaxStageCount			= 0;
			for (int i = 0; i < 3; i++) {
				MaxStageCount				+= CV.GetCountOfStage(i);
			}

			int StageScore				= 0;
			int RankScore				= 0;
			StageRecords.SetStarCountData(ref StageScore, ref RankScore);

			CurValue					= StageScore;
			MaxValue					= MaxStageCount;
			#endregion
			break;
		}
	}

	//------------------------------------------------------------------------------------------
	public static bool CheckNewSeason() {
		// A new season is detected only when a previous season and its points were stored (both 0
		// or more) and the game's current season differs from it.
		bool IsNewSeason	= false;

		int LastSeason		= user.LastSeason.get();
		int LastLeaguePoint	= user.LastLeaguePoint.get();

		if (LastSeason >= 0 && LastLeaguePoint >= 0 && ((game.Season.get() != LastSeason) ? true : false)) {
			IsNewSeason	= true;
			// The cached league ranks and rank class are cleared to -1, the result popup is opened
			// with null, and the previous season's leaderboard is requested.
			CVLeaderBoard.SaveMyRank(LeaderboardType.League, -1);
			CVLeaderBoard.SaveMyRank(LeaderboardType.LeagueLocal, -1);
			CVLeaderBoard.SetMyRankClass(-1);

			Mng_PopupInLobby.instance.Show_PopupLeagueResult(null);
			GameServerManager.Instance.LoadLeaderboard_League(LastSeason, true);
		}

		return IsNewSeason;
	}

	//------------------------------------------------------------------------------------------
	public static void GetRewardLastSeason(string JSON) {
		// Pays the previous season's league reward from leaderboard JSON and then clears the
		// season state; nothing happens unless LastSeason and LastLeaguePoint are both 0 or more.
		int LastSeason		= user.LastSeason.get();
		int LastLeaguePoint	= user.LastLeaguePoint.get();

		if (LastSeason >= 0 && LastLeaguePoint >= 0) {
			LeagueData league_data			= CVLeaderBoard.GetLeagueData(LeaderboardType.League, LastSeason, JSON);

			int MyRank		= -1;
			// The list is scanned to the end without stopping, so if the same ID appeared twice
			// the last match would win.
			for (int i = 0; i < league_data.listRanker.Count; i++) {
				if (string.Equals(user.UserID.get(), league_data.listRanker[i].T_ID)) {
					MyRank			= league_data.listRanker[i].Rank;
				}
			}

			// 보상 금액, 순위에 대한 문자.
			int RewardCash	= 0;
			// Ranks are zero-based and shown plus one.
			string strRank	= string.Empty;

			if (MyRank >= 0) {
				strRank			= (MyRank + 1).ToString();

				// Listed ranks pay in bands of ten: ranks 0 to 9 pay 100, and each later band pays
				// 10 less, down to 10 for rank 90 and above; rank 23 is shown as 24 and pays 80.
				if (MyRank <= 9)			RewardCash = 100;
				else if (MyRank <= 19)		RewardCash = 90;
				else if (MyRank <= 29)		RewardCash = 80;
				else if (MyRank <= 39)		RewardCash = 70;
				else if (MyRank <= 49)		RewardCash = 60;
				else if (MyRank <= 59)		RewardCash = 50;
				else if (MyRank <= 69)		RewardCash = 40;
				else if (MyRank <= 79)		RewardCash = 30;
				else if (MyRank <= 89)		RewardCash = 20;
				else						RewardCash = 10;

				// The top-100 record and the three achievements are credited only for a listed
				// rank.
				record.Top100.Add(1);
				// 업적.
				if (Manager_Achievement.instance != null) {
					Manager_Achievement.instance.AddValue(AchievementType.LeagueTop100_0, 1, false, true);			// 이함수 호출시 저장시킨다.
					Manager_Achievement.instance.AddValue(AchievementType.LeagueTop100_1, 1, false, true);			// 이함수 호출시 저장시킨다.
					Manager_Achievement.instance.AddValue(AchievementType.LeagueTop100_2, 1, false, true);			// 이함수 호출시 저장시킨다.
				}
			} else {
				// A player who is not listed is placed in a section by last season's points.
				// Section s is shown as (s + 1) * 10 percent and pays 10 - s, so section 2 shows
				// 30 percent and pays 8; a negative section or one above 9 pays nothing.
				int RankSection		= league_data.GetRankSectionInLeague(LastLeaguePoint);
				if (RankSection >= 0) {
					int TmpRankValue	= (RankSection + 1) * 10;
					strRank				= Mng_Text.CombineString(Localization.instance.Get("Title_RankClass"), " ", TmpRankValue.ToString(), "%");

					switch (RankSection) {
					case 0:				RewardCash			= 10;			break;
					case 1:				RewardCash			= 9;			break;
					case 2:				RewardCash			= 8;			break;
					case 3:				RewardCash			= 7;			break;
					case 4:				RewardCash			= 6;			break;
					case 5:				RewardCash			= 5;			break;
					case 6:				RewardCash			= 4;			break;
					case 7:				RewardCash			= 3;			break;
					case 8:				RewardCash			= 2;			break;
					case 9:				RewardCash			= 1;			break;
					}
				}
			}

			// The result popup opens only when there is a reward; the weekly statistics it shows
			// are read before they are cleared below.
			if (RewardCash > 0) {
				LeagueResult result			= new LeagueResult();
				result.RewardCash.set(RewardCash);
				result.strRank				= Mng_Text.CombineString(Localization.instance.Get("LeagueResult_Rank"), ":", strRank);
				result.MyScore				= user.LastLeaguePoint.get();
				result.PlayCount			= record.League_PlayCount.get();
				result.WinCount				= record.League_WinCount.get();
				result.LeaguePointGet		= record.League_LeaguePointGet.get();
				result.LeaguePointLose		= record.League_LeaguePointLose.get();
				result.FireCount			= record.RF_Weekly.FireCount.get();
				result.ValidCount			= record.RF_Weekly.FireCountValid.get();
				result.HeadCount			= record.RF_Weekly.FireCount_Head.get();

				Mng_PopupInLobby.instance.Show_PopupLeagueResult(result);
			}

			// The Cash is added without a sound; a zero reward leaves the wallet unchanged.
			ModifyWallet(0, RewardCash, false);

			// The season markers go back to -1 so the reward is paid only once, and the weekly
			// league statistics and last ranks are cleared before the save.
			user.LastSeason.set(-1);
			user.LastLeaguePoint.set(-1);
			user.LeaguePointWeekly.set(0);
			record.League_PlayCount.set(0);
			record.League_WinCount.set(0);
			record.League_LeaguePointGet.set(0);
			record.League_LeaguePointLose.set(0);
			record.RF_Weekly.Reset();
			record.LastRank_League.set(-1);
			record.LastRank_RankEpisode.set(-1);
			record.LastRank_StarCount.set(-1);

			SaveGameData();
		}
	}

	//------------------------------------------------------------------------------------------
	// 현재 소지중인 리그 포인트로 보유중인 [Weapon_Class]0~2 / [Armor_Class]0~2을 이용해서 갈 수 있는 최대 리그 인덱스를 가져온다.
	public static int GetAvailableMaxLeagueStageIndex() {
		// Checks classes from the highest down and returns the first one for which the league
		// points cover the entry fee and at least one weapon and at least one armor of that class
		// are owned. If none qualifies, 0 is returned.
		int MaxStageIndex		= 0;

		for (int i = CV.MaxClassOfWeapons - 1; i >= 0; i--) {
			int EntryFee		= CVLeague.GetLeagueStageEntryFee(i);

			if (user.LeaguePoint.get() >= EntryFee) {							// 리그 포인트를 충족.
				int tmpCount					= 0;

				// Each list adds at most one to tmpCount, because the loop stops at the first
				// match, so a count of two means both a weapon and an armor of the class are
				// owned.
				for (int k = 0; k < GameData.weapons.Count; k++) {
					if (GameData.weapons[k].GetClass() == i) {
						tmpCount++;
						break;
					}
				}

				for (int k = 0; k < GameData.armors.Count; k++) {
					if (GameData.armors[k].GetClass() == i) {
						tmpCount++;
						break;
					}
				}

				if (tmpCount >= 2) {
					MaxStageIndex				= i;
					break;
				}
			}
		}

		return MaxStageIndex;
	}

	//------------------------------------------------------------------------------------------
	public static int GetIndexAIRecordInLeague(int LeagueMapIndex) {
		// Returns -1 when no AI record has this league map index.
		int tmpIndex					= -1;

		for (int i = 0; i < airecordInLeagues.Count; i++) {
			if (airecordInLeagues[i].LeagueMapIndex.get() == LeagueMapIndex) {
				tmpIndex				= i;
				break;
			}
		}

		return tmpIndex;
	}

	//------------------------------------------------------------------------------------------
	public static string GetRndPlayerName() {
		// Builds an 8-character name from 36 digits and capital letters; Random.Range with int
		// arguments excludes the upper bound, so each index is 0 to 35. Names are not checked for
		// uniqueness.
		char[] letters	= new char[36] {
			'1', '2', '3', '4', '5', '6', '7', '8', '9', '0',
			'A', 'B', 'C', 'D', 'E', 'F', 'G', 'H', 'I', 'J',
			'K', 'L', 'M', 'N', 'O', 'P', 'Q', 'R', 'S', 'T',
			'U', 'V', 'W', 'X', 'Y', 'Z'
		};

		string PlayerID = string.Empty;

		int PlayerIdLength = 8;
		for (int i = 0; i < PlayerIdLength; i++) {
			int rnd = UnityEngine.Random.Range(0, letters.Length);
			PlayerID = PlayerID + letters[rnd];
		}

		return PlayerID;
	}
}
