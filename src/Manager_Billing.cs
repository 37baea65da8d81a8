/*
 * Routes in-app purchases and rewarded video ads through the store and ad networks chosen by
 * AManager's market type, and turns confirmed results into saved game rewards. Init fills
 * listProductData from Manager_PlugIn and registers each product ID with the Google or Apple
 * manager before starting that store, so later price and analytics lookups by ID work. A purchase
 * runs from Purchase to the store, then OnPurchaseSuccess passes the receipt to GameServerManager,
 * and OnCheckReceiptSuccess applies the grant for a product ID and saves. Video ads are gated by
 * CanWatchVideoAD and IsThereAvailableVideo, played by ShowVideo in configured network order, and
 * paid out by OnADSuccess.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class Manager_Billing : MonoBehaviour {
	private static Manager_Billing _instance;

	public List<ProductData> listProductData = new List<ProductData>();

	/// <summary>
	/// The first access searches the scene and caches the hit; while no Manager_Billing exists this
	/// returns null and searches again on every later access.
	/// </summary>
	public static Manager_Billing Instance {
		get {
			if(_instance == null) {
				_instance = FindObjectOfType(typeof(Manager_Billing)) as Manager_Billing;
			}

			return _instance;
		}
	}

	/// <summary>
	/// The list is cleared first so a second Init rebuilds the prices instead of keeping stale
	/// entries.
	/// </summary>
	public void Init() {
		listProductData.Clear();

		// This fills the local price list for every ProductType before the store is initialised.
		// OneStore registers no products here, so its prices come only from later AddProductData
		// calls.
		for(int i=0;i<(int)ProductType.End;i++) {
			string ProductID = Manager_PlugIn.GetProductID(i);
			AddProductData(ProductID, Manager_PlugIn.GetLocalizedPrice(i), Manager_PlugIn.GetPrice(i), Manager_PlugIn.GetCurrencyCode());

			switch(AManager.instance.marketType) {
				case MarketType.Google:
					Manager_GooglePlay.Instance.AddProduct(ProductID);
					break;
				case MarketType.Apple:
					Manager_IOS.Instance.AddProduct(ProductID);
					break;
				case MarketType.OneStore:
					break;
			}
		}

		// The store is started only after the loop, so on Google and Apple every product ID is
		// already registered when InitInApp runs.
		switch(AManager.instance.marketType) {
			case MarketType.Google:
				Manager_GooglePlay.Instance.InitInApp();
				break;
			case MarketType.Apple:
				Manager_IOS.Instance.InitInApp();
				break;
			case MarketType.OneStore:
				Manager_OneStore.instance.InitInApp();
				break;
		}
	}

	/// <summary>
	/// Passes empty strings for ProductName and TID, so calling this for an ID already in the list
	/// also wipes any name and TID stored for it.
	/// </summary>
	public void AddProductData(string productID, string localizedPrice, float Price, string CurrencyCode) {
		AddProductData(productID, localizedPrice, Price, CurrencyCode, string.Empty, string.Empty);
	}

	/// <summary>
	/// Updates the first entry whose ID matches exactly (ordinal, case-sensitive) or appends a new
	/// one; the productID of an existing entry never changes, and while entries are only added here
	/// the list holds each ID once.
	/// </summary>
	public void AddProductData(string productID, string localizedPrice, float Price, string CurrencyCode, string ProductName, string TID = "") {
		int tempIndex = -1;
		for (int i = 0; i < listProductData.Count; i++) {
			if(string.Equals(listProductData[i].productID, productID)) {
				tempIndex = i;
				break;
			}
		}
		if(tempIndex >= 0) {
			listProductData[tempIndex].localizedPrice = localizedPrice;
			listProductData[tempIndex].Price = Price;
			listProductData[tempIndex].CurrencyCode = CurrencyCode;
			listProductData[tempIndex].ProductName = ProductName;
			listProductData[tempIndex].TID = TID;
		} else {
			listProductData.Add(new ProductData(productID, localizedPrice, Price, CurrencyCode, ProductName, TID));
		}

	}

	/// <summary>
	/// Linear search that returns the first entry with an exactly matching ID, or null when none
	/// matches.
	/// </summary>
	public ProductData GetProductData(string productID) {
		ProductData tempProductData = null;
		for (int i = 0; i < listProductData.Count; i++) {
			if(string.Equals(listProductData[i].productID, productID)) {
				tempProductData = listProductData[i];
				break;
			}
		}

		return tempProductData;
	}

	/// <summary>
	/// Returns an empty string when the product type's ID has no entry, so callers get a blank
	/// price rather than a null.
	/// </summary>
	public string GetLocalizedPrice(int productType) {
		string productID = Manager_PlugIn.GetProductID(productType);

		string localizedPrice = string.Empty;
		ProductData tempData = GetProductData(productID);
		if(tempData != null) {
			localizedPrice = tempData.localizedPrice;
		}

		return localizedPrice;
	}

	/// <summary>
	/// Only starts the store's purchase flow; nothing is granted here.
	/// </summary>
	public void Purchase(int productType) {
		string productID = Manager_PlugIn.GetProductID(productType);

		switch(AManager.instance.marketType) {
			case MarketType.Google:
				Manager_GooglePlay.Purchase(productID);
				break;
			case MarketType.Apple:
				Manager_IOS.Purchase(productID);
				break;
			case MarketType.OneStore:
				Manager_OneStore.instance.RequestPaymenet(productID);
				break;
		}
	}

	/// <summary>
	/// When no GameServerManager exists the receipt is not sent on, and nothing is granted from
	/// this path.
	/// </summary>
	public void OnPurchaseSuccess(string orderID, string productID, string originData) {
		if(GameServerManager.Instance != null) {
			GameServerManager.Instance.CheckReceipt(orderID, productID, originData);
		}
	}

	/// <summary>
	/// Applies every effect of a confirmed purchase, then saves, then shows UI and sends analytics.
	/// </summary>
	public void OnCheckReceiptSuccess(string productID) {
		int productType = Manager_PlugIn.GetProductType(productID);

		bool isMassage = false;
		// First-purchase bonus: the purchase counters are still unchanged at this point, so 2
		// coins are added only when no purchase was counted before; moving this below the switch
		// would stop the bonus from ever being given.
		if(GameData.iapdata.GetTotalCount() <= 0) {
			GameData.user.Coin.Add(2);
		}

		switch(productType) {
			case (int)ProductType.Cash_0:
				GameData.iapdata.Cash0.Add(1);
				break;
			case (int)ProductType.Cash_1:
				GameData.iapdata.Cash1.Add(1);
				break;
			case (int)ProductType.Cash_2:
				GameData.iapdata.Cash2.Add(1);
				break;
			case (int)ProductType.Cash_3:
				GameData.iapdata.Cash3.Add(1);
				break;
			case (int)ProductType.Cash_4:
				GameData.iapdata.Cash4.Add(1);
				break;
			case (int)ProductType.Cash_5:
				GameData.iapdata.Cash5.Add(1);
				break;
		}

		// Depends on Cash_0 through Cash_5 being contiguous in ProductType. Worked example: a
		// quantity of 100 with a bonus rate of 0.125 gives 100 + CeilToInt(12.5) = 113 cash; a
		// rate of 0 adds nothing.
		if(productType >= (int)ProductType.Cash_0 && productType <= (int)ProductType.Cash_5) {
			int cash = Manager_PlugIn.GetQuantitySale(productType);
			if(GameData.game.CashBonusRate.get() > 0f) {
				cash += Mathf.CeilToInt(cash * GameData.game.CashBonusRate.get());
			}

			GameData.GetReward(GiftType.Cash, cash, true);
		} else if(productType == (int)ProductType.ConsumarbleItems) {
			// Grants 5 of each of Item0, Item1 and Item2, resets the consumable set and counts the
			// purchase, with a confirmation message afterwards.
			int ReciveCount = 5;
			GameData.user.Item0.Add(ReciveCount);
			GameData.user.Item1.Add(ReciveCount);
			GameData.user.Item2.Add(ReciveCount);

			GameData.iapdata.ResetConsumableSet();
			isMassage = true;

			GameData.iapdata.ConsumableItem.Add(1);
		} else if(productType == (int)ProductType.MonthVip_0) {
			GameData.PurchaseMonthVIP(0);

			GameData.iapdata.MonthVIP0.Add(1);
		} else if(productType == (int)ProductType.MonthVip_1) {
			GameData.PurchaseMonthVIP(1);
			GameData.iapdata.MonthVIP1.Add(1);
		} else {
			// Every product type not matched above, including values outside ProductType, takes
			// this package branch.
			GameData.iapdata.PackageItem.Add(1);

			// Weapon and armor share one index, derived from the item set class: class 2 gives 2 *
			// 2 + 1 = 5. Both are bought and equipped before the item set is reset.
			int weaponData = GameData.iapdata.ItemSet_Class.get() * 2 + 1;
			GameData.PurchaseWeapon(weaponData);
			GameData.PurchaseArmor(weaponData);

			GameData.equipstate.WeaponType.set(weaponData);
			GameData.equipstate.ArmorType.set(weaponData);

			GameData.iapdata.ResetItemSet();
			isMassage = true;
		}

		// Saving comes after all grants so the counters and rewards are stored together, before
		// any UI or analytics call.
		GameData.SaveGameData();

		if(isMassage == true) {
			Mng_MessageBox.instance.OK(Localization.instance.Get("MsgCompletePurchase"));
			Mng_Audios.instance.PlayOneShotAudioInMain(AudioEffectInMain.GetReward, true);
		}

		// Analytics run only in Release builds; only Google and Apple report revenue, using the
		// price and currency stored by AddProductData, and nothing is reported for an ID without
		// an entry.
		if(AManager.instance.buildType == BuildType.Release) {
			if(GameServerManager.Instance != null) {
				GameServerManager.Instance.Log("Log_Purchase_GoldBar", new PostDataSet("Type", productType));
			}

			switch(AManager.instance.marketType) {
				case MarketType.Google:
				case MarketType.Apple:
					ProductData productData = GetProductData(productID);
					if(productData != null) {
						if(Manager_TapJoy.instance != null) {
							Manager_TapJoy.instance.TrackPurchase(productData.productID, productData.CurrencyCode, productData.Price);
						}

						if(Manager_Facebook.instance != null) {
							Manager_Facebook.instance.LogPurchase(productData.Price, productData.CurrencyCode, productData.productID);
						}
					}
					break;
			}
		}
	}

	public void OnPurchaseFail(string strMessage) {
	}

	/// <summary>
	/// A maxCount of 0, which is also left for any reward type not in the switch, means no limit.
	/// With max 5, a count of 4 allows a video and a count of 5 blocks it; OneStore always blocks.
	/// </summary>
	public bool CanWatchVideoAD(ADRewardType TmpADRewardType) {
		bool result = true;
		int maxCount = 0;
		int curCount = 0;
		switch(TmpADRewardType) {
			case ADRewardType.Cash:
				maxCount = Manager_CV.VideoADMaxCount_Cash.get();
				curCount = GameData.record.VideoADCount_Cash.get();
				break;
			case ADRewardType.Coin:
				maxCount = Manager_CV.VideoADMaxCount_Coin.get();
				curCount = GameData.record.VideoADCount_Coin.get();
				break;
			case ADRewardType.CoinLeague:
				maxCount = Manager_CV.VideoADMaxCount_CoinLeague.get();
				curCount = GameData.record.VideoADCount_CoinLeague.get();
				break;
			case ADRewardType.LeaguePoint:
				maxCount = Manager_CV.VideoADMaxCount_LeaguePoint.get();
				curCount = GameData.record.VideoADCount_LeaguePoint.get();
				break;
			case ADRewardType.LeaguePointReturn:
				maxCount = Manager_CV.VideoADMaxCount_LeaguePointReturn.get();
				curCount = GameData.record.VideoADCount_LeaguePointReturn.get();
				break;
			case ADRewardType.Items:
				maxCount = Manager_CV.VideoADMaxCount_Items.get();
				curCount = GameData.record.VideoADCount_Items.get();
				break;
			case ADRewardType.DoubleReward:
				maxCount = Manager_CV.VideoADMaxCount_DoubleReward.get();
				curCount = GameData.record.VideoADCount_DoubleReward.get();
				break;
			case ADRewardType.WeaponTime:
				maxCount = Manager_CV.VideoADMaxCount_WeaponTime.get();
				curCount = GameData.record.VideoADCount_WeaponTime.get();
				break;
			case ADRewardType.Box:
				maxCount = Manager_CV.VideoADMaxCount_Box.get();
				curCount = GameData.record.VideoADCount_Box.get();
				break;
			case ADRewardType.LevelUp:
				maxCount = Manager_CV.VideoADMaxCount_LevelUp.get();
				curCount = GameData.record.VideoADCount_LevelUp.get();
				break;
		}

		if(maxCount > 0 && curCount >= maxCount) {
			result = false;
		}

		if(AManager.instance.marketType == MarketType.OneStore) {
			result = false;
		}
		return result;
	}

	/// <summary>
	/// True when at least one of the three networks has a video ready; OneStore forces false, and
	/// the "no video" message is shown only when asked for and the result is false.
	/// </summary>
	public bool IsThereAvailableVideo(ADRewardType TmpADRewardType, bool ShowNotEnoughMessage) {
		bool result = false;
		if(Manager_UnityAds.instance.IsThereAvailableVideo(TmpADRewardType) ||
			Manager_AdColony.instance.IsThereAvailableVideo(TmpADRewardType) ||
			Manager_AppLovin.instance.IsThereAvailableVideo(TmpADRewardType)) {
			result = true;
		}

		if(AManager.instance.marketType == MarketType.OneStore) {
			result = false;
		}

		if(ShowNotEnoughMessage == true && result == false) {
			Mng_MessageBox.instance.OK(Localization.instance.Get("ThereIsNoVideoAd"));
		}
		return result;
	}

	public void ShowVideo(ADRewardType TmpADRewardType) {
		if(AManager.instance.marketType == MarketType.OneStore) {
			return;
		}

		// This check only proves some network has a video; the loop below picks which one plays.
		if(IsThereAvailableVideo(TmpADRewardType, false)) {
			// Pairs each network index with its configured order value from GameData.game; a lower
			// value is tried first.
			List<VideoAdCompnay> VideoAdCompnayList = new List<VideoAdCompnay>();
			for(int i=0;i<(int)VideoAdCompnayCount.End;i++) {
				int Order = 0;
				switch(i) {
					case (int)VideoAdCompnayCount.UNITY:
						Order = GameData.game.VideoAdOrder_UnityAds.get();
						break;
					case (int)VideoAdCompnayCount.AdColony:
						Order = GameData.game.VideoAdOrder_AdColony.get();
						break;
					case (int)VideoAdCompnayCount.AppLovin:
						Order = GameData.game.VideoAdOrder_AppLovin.get();
						break;
				}

				VideoAdCompnayList.Add(new VideoAdCompnay(i, Order));
			}

			// Exchange sort ascending by Order. Example: Unity 2, AdColony 0, AppLovin 1 sorts to
			// AdColony, AppLovin, Unity. Equal values may not keep their listing order.
			if(VideoAdCompnayList.Count > 0) {
				VideoAdCompnay tempVideoAdCompnay;
				for(int i=0;i<VideoAdCompnayList.Count;i++) {
					for(int j=(i + 1);j<VideoAdCompnayList.Count;j++) {
						if(VideoAdCompnayList[i].Order > VideoAdCompnayList[j].Order) {
							tempVideoAdCompnay = VideoAdCompnayList[i];
							VideoAdCompnayList[i] = VideoAdCompnayList[j];
							VideoAdCompnayList[j] = tempVideoAdCompnay;
						}
					}
				}
			}

			// Plays from the first network in sorted order that has a video and then breaks out,
			// so at most one ad is shown per call.
			for(int i=0;i<VideoAdCompnayList.Count;i++) {
				bool IsThereAvailableVideo = false;
				switch(VideoAdCompnayList[i].Company) {
					case (int)VideoAdCompnayCount.UNITY:
						IsThereAvailableVideo = Manager_UnityAds.instance.IsThereAvailableVideo(TmpADRewardType);
						break;
					case (int)VideoAdCompnayCount.AdColony:
						IsThereAvailableVideo = Manager_AdColony.instance.IsThereAvailableVideo(TmpADRewardType);
						break;
					case (int)VideoAdCompnayCount.AppLovin:
						IsThereAvailableVideo = Manager_AppLovin.instance.IsThereAvailableVideo(TmpADRewardType);
						break;
				}

				if(IsThereAvailableVideo) {
					switch(VideoAdCompnayList[i].Company) {
						case (int)VideoAdCompnayCount.UNITY:
							Manager_UnityAds.instance.ShowVideo((int)TmpADRewardType);
							break;
						case (int)VideoAdCompnayCount.AdColony:
							Manager_AdColony.instance.ShowVideo((int)TmpADRewardType);
							break;
						case (int)VideoAdCompnayCount.AppLovin:
							Manager_AppLovin.instance.ShowVideo((int)TmpADRewardType);
							break;
					}

					break;
				}
			}
		}
	}

	/// <summary>
	/// For video ads, increments the per-type counter that CanWatchVideoAD compares with its limit
	/// and fixes Value for most types; types with no assignment keep the Value passed in. Non-video
	/// ads skip the counters and always apply the reward.
	/// </summary>
	public void OnADSuccess(ADType TmpADType, string ADCompany, ADRewardType TmpADRewardType, int Value = 0) {
		bool shouldApplyReward = true;
		if(TmpADType == ADType.Video) {
			switch(TmpADRewardType) {
				case ADRewardType.Cash:
					Value = 1;
					GameData.record.VideoADCount_Cash.Add(1);
					break;
				case ADRewardType.Coin:
					Value = 1;
					GameData.record.VideoADCount_Coin.Add(1);
					break;
				case ADRewardType.CoinLeague:
					Value = 1;
					GameData.record.VideoADCount_CoinLeague.Add(1);
					break;
				case ADRewardType.LeaguePoint:
					Value = CVAD.VideoReward_LeaguePoint();
					GameData.record.VideoADCount_LeaguePoint.Add(1);
					break;
				case ADRewardType.LeaguePointReturn:
					GameData.record.VideoADCount_LeaguePointReturn.Add(1);
					break;
				case ADRewardType.Items:
					Value = 1;
					GameData.record.VideoADCount_Items.Add(1);
					break;
				case ADRewardType.DoubleReward:
					GameData.record.VideoADCount_DoubleReward.Add(1);
					break;
				case ADRewardType.WeaponTime:
					GameData.record.VideoADCount_WeaponTime.Add(1);
					break;
				case ADRewardType.Box:
					Value = 1;
					GameData.record.VideoADCount_Box.Add(1);
					break;
				case ADRewardType.LevelUp:
					GameData.record.VideoADCount_LevelUp.Add(1);
					break;
			}

			GameData.record.VideoADCount_Total.Add(1);
			// The counters are raised even when this returns false and no reward is applied.
			shouldApplyReward = CVAD.IsRewardVideoType(TmpADRewardType);
		}

		if(shouldApplyReward) {
			switch(TmpADRewardType) {
				case ADRewardType.Cash:
					GameData.GetReward(GiftType.Cash, Value, true);
					break;
				case ADRewardType.Coin:
					GameData.GetReward(GiftType.Coin, Value, true);
					break;
				case ADRewardType.CoinLeague:
					GameData.GetReward(GiftType.CoinLeague, Value, true);
					break;
				case ADRewardType.LeaguePoint:
					GameData.GetReward(GiftType.LeaguePoint, Value, true);
					break;
				case ADRewardType.LeaguePointReturn:
					// The amount comes from the open Popup_Result's ADValue, which is then set to
					// -1; if no Popup_Result is found nothing is granted.
					Popup_Result popup_Result = (Popup_Result)FindObjectOfType(typeof(Popup_Result));
					if(popup_Result != null) {
						GameData.GetReward(GiftType.LeaguePoint, popup_Result.ADValue.get(), true);
						popup_Result.ADValue.set(-1);
						popup_Result.UI_Price_LeaguePoint.Text = GameData.user.LeaguePoint.get().ToString("N0");
					}
					break;
				case ADRewardType.Items:
					GiftType tempGiftType = GiftType.Item0;
					// Item1 is picked when the roll is at most 0.6; otherwise a second roll splits
					// evenly, so Item0 and Item2 each come out about 20% of the time.
					float TmpForRandomItemType = UnityEngine.Random.Range(0f, 1f);
					if(TmpForRandomItemType <= 0.6f) {
						tempGiftType = GiftType.Item1;
					} else {
						if(UnityEngine.Random.Range(0f, 1f) <= 0.5f) {
							tempGiftType = GiftType.Item0;
						} else {
							tempGiftType = GiftType.Item2;
						}
					}

					GameData.GetReward(tempGiftType, Value, true);
					if(Mng_PopupInLobby.instance != null) {
						if(Mng_PopupInLobby.instance.popupReadyToPlay.gameObject.activeInHierarchy) {
							Mng_PopupInLobby.instance.popupReadyToPlay.RenewUIItems();
						}
					}
					break;
				case ADRewardType.DoubleReward:
					Popup_Result popup_Result2 = (Popup_Result)FindObjectOfType(typeof(Popup_Result));
					if(popup_Result2 != null) {
						GameData.GetReward(GiftType.Gold, popup_Result2.ADValue.get(), true);
						popup_Result2.ADValue.set(-1);
					}
					break;
				case ADRewardType.WeaponTime:
					// Uses the weapon index the upgrade popup kept for the video; an index out of
					// range grants nothing.
					int WeaponSelectedIndex = Mng_PopupInLobby.instance.popupWeaponUpgrade.WeaponIndexADVideo.get();
					if(WeaponSelectedIndex >= 0 && WeaponSelectedIndex < GameData.weapons.Count) {
						Weapon TmpWeapon = GameData.weapons[WeaponSelectedIndex];

						string WeaponIngTP = TmpWeapon.EndTimePoint.get();
						if(!string.IsNullOrEmpty(WeaponIngTP)) {
							// End times are stored as "yyyyMMddHHmmss"; a reduction of 600 seconds
							// moves the end 10 minutes earlier, and the main UI then rechecks its
							// timers.
							DateTime EndWeaponIngDT = DateTime.ParseExact(WeaponIngTP, "yyyyMMddHHmmss", null);
							int ReduceSecond = CVAD.VideoReward_WeaponTime(TmpWeapon.GetClass(), TmpWeapon.Level.get());
							EndWeaponIngDT = EndWeaponIngDT.AddSeconds(-ReduceSecond);
							WeaponIngTP = EndWeaponIngDT.ToString("yyyyMMddHHmmss");
							GameData.weapons[WeaponSelectedIndex].EndTimePoint.set(WeaponIngTP);
							Mng_MainUI.instance.CheckTime();

							if(Mng_PopupInLobby.instance.popupWeaponUpgrade.gameObject.activeInHierarchy) {
								Mng_PopupInLobby.instance.popupWeaponUpgrade.ReSelect();
							}
						}
					}
					break;
				case ADRewardType.Box:
					GameData.GetReward(GiftType.Box0, Value, true);
					if(Mng_PopupInLobby.instance != null) {
						if(Mng_PopupInLobby.instance.popupPurchaseBox.gameObject.activeInHierarchy) {
							Mng_PopupInLobby.instance.popupPurchaseBox.RenewAll(false);
						}
					}
					break;
			}
		}

		// Saves even when no reward was applied, so the raised video counters persist.
		GameData.SaveGameData();

		Manager_Analytics.CustomEvent("AD_" + TmpADType.ToString(), new TrackData("Type", TmpADRewardType.ToString()));
		if(GameServerManager.Instance != null) {
			GameServerManager.Instance.ReportAD(TmpADType.ToString(), ADCompany, TmpADRewardType.ToString(), Value);
			if(TmpADType == ADType.Video) {
				GameServerManager.Instance.Log("Log_AD_Video", new PostDataSet("Type", (int)TmpADRewardType));
			} else {
				// Offerwall logs send Value as the type field, while video logs send the reward
				// type.
				GameServerManager.Instance.Log("Log_AD_Offerwall", new PostDataSet("Type", Value));
			}
		}

		if(Mng_PopupInLobby.instance != null) {
			if(Mng_PopupInLobby.instance.popupBullets != null) {
				if(Mng_PopupInLobby.instance.popupBullets.gameObject.activeInHierarchy) {
					// The bullets popup is refreshed only while open with selected type 3.
					if(Mng_PopupInLobby.instance.popupBullets.SelectedType.get() == 3) {
						Mng_PopupInLobby.instance.popupBullets.RenewAll(false);
					}
				}
			}
		}
	}

	/// <summary>
	/// Only starts a TapJoy point query; nothing here handles its result.
	/// </summary>
	public void CheckOfferwallReward() {
		Manager_TapJoy.instance.QueryPoint();
	}

	/// <summary>
	/// Holds a network index from VideoAdCompnayCount with its sort key for ShowVideo.
	/// </summary>
	private class VideoAdCompnay {
		public int Company;
		public int Order;
		public VideoAdCompnay(int C, int O) { Company = C; Order = O; }
	}
}

/// <summary>
/// Mutable price entry keyed by productID; the four-argument constructor leaves ProductName and TID
/// null, whereas the four-argument AddProductData stores empty strings.
/// </summary>
public class ProductData {
	public string productID;
	public string localizedPrice;
	public float Price;
	public string CurrencyCode;
	public string ProductName;
	public string TID;

	public ProductData(string TmpProductID, string TmpLocalizedPrice, float TmpPrice, string TmpCurrencyCode) {
		productID = TmpProductID;
		localizedPrice = TmpLocalizedPrice;
		Price = TmpPrice;
		CurrencyCode = TmpCurrencyCode;
	}

	public ProductData(string TmpProductID, string TmpLocalizedPrice, float TmpPrice, string TmpCurrencyCode, string TmpProductName, string TmpTID) {
		productID = TmpProductID;
		localizedPrice = TmpLocalizedPrice;
		Price = TmpPrice;
		CurrencyCode = TmpCurrencyCode;
		ProductName = TmpProductName;
		TID = TmpTID;
	}
}
