/*
 * Connects Google Play game services and Google in-app billing. InitGameCenter subscribes to
 * connection events so that OnPlayerConnected caches the player's ID, name and image URL, which
 * Manager_GameCenter reads. InitInApp attaches purchase handlers and connects billing; a
 * successful setup chains to product retrieval, which fills Manager_Billing's product data and
 * consumes any owned products. Purchases are signature-checked against the billing key before
 * Manager_Billing is told of success, and each purchased SKU is then consumed.
 */
#define USING_GOOGLE

using UnityEngine;
using SA.Common.Models;

public class Manager_GooglePlay : MonoBehaviour 
{
	public SString PlayerId;
	public SString PlayerName;
	public SString ImageURL;

	private static Manager_GooglePlay _instance = null;
	public static Manager_GooglePlay Instance
	{
		get
		{
			if(_instance == null)
			{
				_instance = FindObjectOfType(typeof(Manager_GooglePlay)) as Manager_GooglePlay;
			}
			return _instance;
		}
	}
	
	public void InitGameCenter()
	{
		UM_GameServiceManager.OnPlayerConnected += OnPlayerConnected;
		UM_GameServiceManager.OnPlayerDisconnected += OnPlayerDisconnected;
		
	}

	public bool IsLogIn()
	{
		bool Return = false;

		if(UM_GameServiceManager.Instance.ConnectionSate == UM_ConnectionState.CONNECTED)
	 	{
			Return = true;
		}

		return Return;
	}

	public void LogIn()
	{
		// When already connected, the cache is refreshed directly. Otherwise Connect leads to
		// OnPlayerConnected through the subscription made in InitGameCenter, so InitGameCenter
		// must run first.
		if(UM_GameServiceManager.Instance.ConnectionSate == UM_ConnectionState.CONNECTED)
		{
			OnPlayerConnected();
		}
		else 
		{
			UM_GameServiceManager.Instance.Connect();
		}
	}

	public void LogOut()
	{
		if(UM_GameServiceManager.Instance.ConnectionSate == UM_ConnectionState.CONNECTED)
		{
			UM_GameServiceManager.Instance.Disconnect();
		}
	}

	public void ShowLeaderBoardsUI()
	{
		UM_GameServiceManager.Instance.ShowLeaderBoardsUI();
	}

	public void SubmitScore(UM_Leaderboard leaderboard, long score)
	{
		UM_GameServiceManager.Instance.SubmitScorePWB(PlatformWarpper._GOOGLE, leaderboard, score);
    }

	public void ShowAchievementsUI()
	{
		UM_GameServiceManager.Instance.ShowAchievementsUI();
	}

	public void IncrementAchievement(UM_Achievement TmpUM_Achievement, float Rate)
	{
		UM_GameServiceManager.Instance.IncrementAchievementPWB(PlatformWarpper._GOOGLE, TmpUM_Achievement, Rate);
	}

	public void ResetAchievements()
	{
		UM_GameServiceManager.Instance.ResetAchievements();
	}

	void OnPlayerConnected()
	{
		PlayerId.Set( UM_GameServiceManager.Instance.Player.PlayerId );
		PlayerName.Set( UM_GameServiceManager.Instance.Player.Name );
		ImageURL.Set( UM_GameServiceManager.Instance.Player.GooglePlayPlayer.hiResImageUrl );
	}

	void OnPlayerDisconnected()
	{
	}

	public void AddProduct(string productID)
	{
		GoogleProductTemplate product = new GoogleProductTemplate();
		product.SKU = productID;
		product.ProductType = AN_InAppType.INAPP;
		AndroidInAppPurchaseManager.Client.AddProduct(productID);
	}

	public void InitInApp()
	{
		AndroidInAppPurchaseManager.ActionProductPurchased += OnProductPurchased;
		AndroidInAppPurchaseManager.ActionProductConsumed += OnProductConsumed;
		AndroidInAppPurchaseManager.ActionBillingSetupFinished += OnBillingConnected;
		// Handlers are attached before Connect so the setup result reaches OnBillingConnected. The
		// same key is later used to verify purchase signatures.
		AndroidInAppPurchaseManager.Client.Connect(Manager_PlugIn.GetBillingBase64RSA());
	}

	public static void Purchase(string SKU)
	{
		// Any owned copy of the SKU is consumed before buying, so a consumable left unconsumed
		// does not block the new purchase.
		Consume(SKU);
		AndroidInAppPurchaseManager.Client.Purchase(SKU);
	}

	public static void Consume(string SKU)
	{
		if(AndroidInAppPurchaseManager.Client.Inventory.IsProductPurchased(SKU))
		{
			AndroidInAppPurchaseManager.Client.Consume(SKU);
		}
	}

	private static bool _isInited = false;
	public static bool isInited {
		get {
			return _isInited;
		}
	}

	public static void ConsumeAll()
	{
		for(int i = 0; i < Manager_Billing.Instance.listProductData.Count; i++)
		{
			Consume(Manager_Billing.Instance.listProductData[i].productID);
		}
	}
	
	private static void OnProductPurchased(BillingResult result) 
	{
		if(result.IsSuccess)
		{
			GooglePurchaseTemplate purchase = result.Purchase;

			if(purchase != null)
			{
				bool IsRelease = true;

				string OriginalJson = purchase.OriginalJson;
				string purchaseData = purchase.Signature;
				GoogleSignatureVerify mGoogleSignatureVerify = new GoogleSignatureVerify(Manager_PlugIn.GetBillingBase64RSA());
				// Verification needs both the original JSON and its signature. If either is empty,
				// the purchase is treated as unverified.
				if(!string.IsNullOrEmpty(OriginalJson) && !string.IsNullOrEmpty(purchaseData))
				{
					IsRelease = mGoogleSignatureVerify.Verify(OriginalJson, purchaseData);
				}
				else
				{
					IsRelease = false;
				}

				if(IsRelease)
				{
					// Revenue analytics are logged only in Release builds, and any parsing or
					// analytics exception is ignored so the reward still goes through.
					if(AManager.instance.buildType == BuildType.Release)
					{
						ProductData TmpProductData = Manager_Billing.Instance.GetProductData(purchase.SKU);
						
						try
						{
							Manager_UnityAnalytics.Transaction(TmpProductData.productID, decimal.Parse( TmpProductData.Price.ToString() ),
							                                   TmpProductData.CurrencyCode, purchase.OrderId, purchaseData);
						}
						catch
						{}
					}

					Manager_Billing.Instance.OnPurchaseSuccess(purchase.OrderId, purchase.SKU, purchase.OriginalJson);
				}
				else
				{
					// An unverified purchase quits the app and returns before Manager_Billing is
					// told or the SKU is consumed.
					AManager.instance.Quit();

					return;
				}
			}
			else
			{
				Manager_Billing.Instance.OnPurchaseFail("No Product Info");
			}

			// Consuming after the reward lets the same consumable SKU be bought again.
			Consume(purchase.SKU);
		}
		else
		{
			Manager_Billing.Instance.OnPurchaseFail(result.Message);
		}
	}
	
	private static void OnProductConsumed(BillingResult result) 
	{
		if(result.IsSuccess)
		{
		}
	}
	
	//--------------------------------------
	//  GMS EVENTS
	//--------------------------------------
	
	private static void OnBillingConnected(BillingResult result) 
	{
		// Each setup handler unsubscribes itself, so it runs once per InitInApp call.
		AndroidInAppPurchaseManager.ActionBillingSetupFinished -= OnBillingConnected;
		
		if(result.IsSuccess)
		{
			AndroidInAppPurchaseManager.ActionRetrieveProducsFinished += OnRetrieveProductsFinised;   
			AndroidInAppPurchaseManager.Client.RetrieveProducDetails();
		}
		else
		{
			
		}
	}

	private static void OnRetrieveProductsFinised(BillingResult result) 
	{
		AndroidInAppPurchaseManager.ActionRetrieveProducsFinished -= OnRetrieveProductsFinised;
		
		if(result.IsSuccess)
		{
			foreach(GoogleProductTemplate p in AndroidInAppPurchaseManager.Client.Inventory.Products)
			{
				Manager_Billing.Instance.AddProductData(p.SKU, p.LocalizedPrice, p.Price, p.PriceCurrencyCode);
			}

			// Once product data is loaded, any product still owned is consumed.
			ConsumeAll();
		}
		else
		{

		}
	}
}
