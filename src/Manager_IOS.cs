/*
 * Connects the game to Game Center and StoreKit through the UM_GameServiceManager and
 * IOSInAppPurchaseManager singletons. InitGameCenter and InitInApp subscribe to their static
 * events and must run before the callbacks they feed are expected. A purchase goes from Purchase
 * through the store's transaction event to IOS_OnTransactionComplete, which asks for receipt
 * verification. The verification result arrives in HandleOnVerificationComplete, which reports
 * success or failure to Manager_Billing. Store initialisation copies product prices into
 * Manager_Billing so that later handlers can look them up by product id.
 */
using UnityEngine;
using System;
using System.Collections;

public class Manager_IOS : MonoBehaviour
{
	/// <summary>
	/// PlayerId and PlayerName are set from the connected player in OnPlayerConnected.
	/// </summary>
	public SString PlayerId;
	public SString PlayerName;
	public SString ImageURL;
	
	static bool _isInited = false;
	
	private static Manager_IOS _instance = null;
	/// <summary>
	/// On first access, finds the first Manager_IOS in the scene and caches it; returns null while
	/// none exists.
	/// </summary>
	public static Manager_IOS Instance
	{
		get
		{
			if(_instance == null)
				_instance = FindObjectOfType(typeof(Manager_IOS)) as Manager_IOS;
			
			return _instance;
		}
	}
	
	
	/// <summary>
	/// Each call adds one more subscription to each connection event.
	/// </summary>
	public void InitGameCenter() {

		UM_GameServiceManager.OnPlayerConnected += OnPlayerConnected;
		UM_GameServiceManager.OnPlayerDisconnected += OnPlayerDisconnected;
	}
	
	/// <summary>
	/// True only in the CONNECTED state; every other state reads as logged out.
	/// </summary>
	public bool IsLogIn() {
		
		bool IsLogIn = false;
		
		if(UM_GameServiceManager.Instance.ConnectionSate == UM_ConnectionState.CONNECTED) {
			IsLogIn = true;
		}
		return IsLogIn;
	}
	
	/// <summary>
	/// Starts a connection from DISCONNECTED or UNDEFINED. When already CONNECTED it calls
	/// OnPlayerConnected directly, so the player fields are filled without waiting for an event.
	/// Any other state does nothing.
	/// </summary>
	public void LogIn() {
		
		if(UM_GameServiceManager.Instance.ConnectionSate == UM_ConnectionState.DISCONNECTED ||
		   UM_GameServiceManager.Instance.ConnectionSate == UM_ConnectionState.UNDEFINED)  {
			UM_GameServiceManager.Instance.Connect();
		} else if(UM_GameServiceManager.Instance.ConnectionSate == UM_ConnectionState.CONNECTED) {
			OnPlayerConnected();
		}
	}
	
	public void LogOut() {
		
		if(UM_GameServiceManager.Instance.ConnectionSate == UM_ConnectionState.CONNECTED)  {
			UM_GameServiceManager.Instance.Disconnect();
		}
	}
	
	//--------------------------------------
	// Leaderboard
	//--------------------------------------
	
	public void ShowLeaderBoardsUI() {
		UM_GameServiceManager.Instance.ShowLeaderBoardsUI();
	}
	
	public void SubmitScore(UM_Leaderboard leaderboard, long score)
	{
		UM_GameServiceManager.Instance.SubmitScorePWB(0, leaderboard, score);
	}
	
	//--------------------------------------
	// Achievements
	//--------------------------------------
	
	public void ShowAchievementsUI() {
		UM_GameServiceManager.Instance.ShowAchievementsUI();
	}
	
	public void IncrementAchievement(UM_Achievement TmpUM_Achievement, float Rate) {
		UM_GameServiceManager.Instance.IncrementAchievementPWB(1, TmpUM_Achievement, Rate);
	}
	
	public void ResetAchievements() {
		UM_GameServiceManager.Instance.ResetAchievements();
	}
	
	//--------------------------------------
	// Player info
	//--------------------------------------
	
	private void OnPlayerConnected() {
		PlayerId.set(UM_GameServiceManager.Instance.Player.PlayerId);
		PlayerName.set(UM_GameServiceManager.Instance.Player.Name);
	}
	
	private void OnPlayerDisconnected() {
		
	}
	
	
	public void AddProduct(string productID) {
		IOSInAppPurchaseManager.Instance.AddProductId(productID);
	}

	/// <summary>
	/// The handlers are attached before LoadStore so they are already in place when the store
	/// reports back.
	/// </summary>
	public void InitInApp() {

		IOSInAppPurchaseManager.OnStoreKitInitComplete += IOS_OnStoreKitInitComplete;
		IOSInAppPurchaseManager.OnTransactionComplete += IOS_OnTransactionComplete;
		IOSInAppPurchaseManager.OnRestoreComplete += IOS_OnRestoreComplete;
		IOSInAppPurchaseManager.OnVerificationComplete += HandleOnVerificationComplete;
		
		IOSInAppPurchaseManager.Instance.LoadStore();
	}
		
	public static void Purchase (string SKU) {
		IOSInAppPurchaseManager.Instance.BuyProduct(SKU);
	}
	
	/// <summary>
	/// Purchased and Restored both go on to receipt verification, whose result arrives in
	/// HandleOnVerificationComplete. Deferred and Failed end here without notifying
	/// Manager_Billing.
	/// </summary>
	private void IOS_OnTransactionComplete (IOSStoreKitResult responce) {

		switch(responce.State) {
		case InAppPurchaseState.Purchased: 
		case InAppPurchaseState.Restored:

			// Test builds verify against the sandbox endpoint; every other build type uses the
			// production one.
			if(AManager.instance.buildType == BuildType.Test) {
				IOSInAppPurchaseManager.Instance.VerifyLastPurchase("https://sandbox.itunes.apple.com/verifyReceipt");
			} else {
				IOSInAppPurchaseManager.Instance.VerifyLastPurchase("https://buy.itunes.apple.com/verifyReceipt");
			}

			break;
		case InAppPurchaseState.Deferred:
		case InAppPurchaseState.Failed:

			break;
		}
	}
	
	/// <summary>
	/// A status of 0 counts as success; any other status is passed as text to OnPurchaseFail.
	/// </summary>
	private static void HandleOnVerificationComplete(IOSStoreKitVerificationResponse response) {
		
		if(response.status == 0) {
			// This id, built from the local clock, is a fallback that is replaced below when the
			// decoded receipt JSON carries receipt.original_transaction_id.
			string TransactionID = "ios:" + DateTime.Now;
			
			Hashtable newParams = Procurios.Public.JSON.JsonDecode(response.originalJSON) as Hashtable;
			
			if(newParams != null) {
				if(newParams["receipt"] != null) {
					Hashtable receipt = new Hashtable();
					
					receipt = (Hashtable)newParams["receipt"];
					
					if(receipt["original_transaction_id"] != null) {
						TransactionID = receipt["original_transaction_id"].ToString();
					}
				}
			}
			
			string productID = response.productIdentifier;
			
			// Analytics is reported only for Release builds. Any exception it throws is swallowed,
			// so the success call below still runs.
			if(AManager.instance.buildType == BuildType.Release) {
				ProductData TmpProductData = Manager_Billing.Instance.GetProductData(productID);
				
				try {
					Manager_UnityAnalytics.Transaction(TmpProductData.productID, decimal.Parse(TmpProductData.Price.ToString()), TmpProductData.CurrencyCode);
				} catch {
				}
			}
			
			Manager_Billing.Instance.OnPurchaseSuccess(TransactionID, productID, response.originalJSON);
			
		} else {
			Manager_Billing.Instance.OnPurchaseFail(response.status.ToString());
		}
	}
	
	//--------------------------------------
	// Initialization
	//--------------------------------------
	
	void IOS_OnStoreKitInitComplete(SA.Common.Models.Result res) {
		
		UM_BillingConnectionResult Result = new UM_BillingConnectionResult();
		
		Result.isSuccess = res.IsSucceeded;
		
		
		if(res.IsSucceeded) {
			Result.message = "Inited";
			
			
			// Each listed product is fetched again by id and, when found, its localized price,
			// numeric price and currency code are registered with Manager_Billing.
			foreach(IOSProductTemplate t in IOSInAppPurchaseManager.Instance.Products) {
				
				IOSProductTemplate product = IOSInAppPurchaseManager.Instance.GetProductById(t.Id);
				if(product != null) {
					Manager_Billing.Instance.AddProductData(product.Id, product.LocalizedPrice, product.Price, product.CurrencyCode);
				}
			}
		} else {
			// Without an Error object, the failure message stays unset.
			if(res.Error != null) {
				Result.message = res.Error.Message;
			}
		}
	}
	
	//--------------------------------------
	//  Restore
	//--------------------------------------
	
	void IOS_OnRestoreComplete(IOSStoreKitRestoreResult res) {
		UM_BaseResult Result = new UM_BaseResult();
		
		Result.IsSucceeded = res.IsSucceeded;
	}
}
