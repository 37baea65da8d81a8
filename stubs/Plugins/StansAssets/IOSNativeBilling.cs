// Stand-in for Stan's Assets IOS Native StoreKit billing (IOSInAppPurchaseManager, IOSProductTemplate, IOSStoreKitResult, IOSStoreKitRestoreResult, IOSStoreKitVerificationResponse, InAppPurchaseState): lists the products the game adds and answers every purchase as cancelled by the user, unless a test sets TestPaid. Receipts are checked here, never sent to Apple.
using System;
using System.Collections.Generic;
using SA.Common.Models;
using SA.Common.Pattern;

public enum InAppPurchaseState
{
	Purchased,
	Restored,
	Deferred,
	Failed,
}

public class IOSProductTemplate
{
	public string Id = string.Empty;
	public string LocalizedPrice = string.Empty;
	public float Price;
	public string CurrencyCode = string.Empty;
}

public class IOSStoreKitResult : Result
{
	public readonly InAppPurchaseState State;
	public readonly string ProductIdentifier;

	public IOSStoreKitResult(string productIdentifier, InAppPurchaseState state) : base()
	{
		ProductIdentifier = productIdentifier;
		State = state;
	}

	public IOSStoreKitResult(string productIdentifier, Error error) : base(error)
	{
		ProductIdentifier = productIdentifier;
		State = InAppPurchaseState.Failed;
	}
}

public class IOSStoreKitRestoreResult : Result
{
	public IOSStoreKitRestoreResult() : base()
	{
	}

	public IOSStoreKitRestoreResult(Error error) : base(error)
	{
	}
}

/// <summary>
/// status 0 is a valid receipt; originalJSON is the verification reply.
/// </summary>
public class IOSStoreKitVerificationResponse
{
	public int status;
	public string originalJSON = string.Empty;
	public string productIdentifier = string.Empty;
}

/// <summary>
/// LoadStore lists every added product id with its price. BuyProduct is answered through
/// OnTransactionComplete as Failed with error 2 (payment cancelled), unless TestPaid is set: then
/// that one purchase is Purchased (TestPaid goes back to false) and VerifyLastPurchase answers
/// status 0 with a receipt whose original_transaction_id is "STANDIN-PAID-&lt;guid&gt;" (recorded in
/// IssuedPaidTokens). With no paid purchase, verification answers status 21002. Callbacks arrive
/// before the call returns.
/// </summary>
public class IOSInAppPurchaseManager : NonMonoSingleton<IOSInAppPurchaseManager>
{
	const string Plugin = "IOS Native StoreKit";
	const int PaymentCancelled = 2;
	const int ReceiptMissing = 21002;

	/// <summary>
	/// Test hook: set by a test's own code to make the next purchase succeed. Nothing in the game
	/// or the host sets it.
	/// </summary>
	public static bool TestPaid;

	/// <summary>
	/// Every original_transaction_id this store has issued as paid.
	/// </summary>
	public static readonly List<string> IssuedPaidTokens = new List<string>();

	public static event Action<Result> OnStoreKitInitComplete;
	public static event Action<IOSStoreKitResult> OnTransactionComplete;
	public static event Action<IOSStoreKitRestoreResult> OnRestoreComplete;
	public static event Action<IOSStoreKitVerificationResponse> OnVerificationComplete;

	readonly List<string> productIds = new List<string>();
	readonly List<IOSProductTemplate> products = new List<IOSProductTemplate>();
	bool storeLoaded;
	string lastPaidProduct;
	string lastPaidToken;

	public List<IOSProductTemplate> Products
	{
		get { return products; }
	}

	public void AddProductId(string productId)
	{
		if(!productIds.Contains(productId))
		{
			productIds.Add(productId);
		}
	}

	public void LoadStore()
	{
		products.Clear();
		foreach(string id in productIds)
		{
			IOSProductTemplate product = new IOSProductTemplate();
			product.Id = id;
			StandInStoreCatalog.PriceOf(id, out product.LocalizedPrice, out product.Price, out product.CurrencyCode);
			products.Add(product);
		}
		storeLoaded = true;
		PluginCallbacks.Log(Plugin, products.Count + " products listed");
		Raise(OnStoreKitInitComplete, new Result());
	}

	public IOSProductTemplate GetProductById(string productId)
	{
		return products.Find(p => p.Id == productId);
	}

	public void BuyProduct(string productId)
	{
		if(!storeLoaded)
		{
			Raise(OnTransactionComplete, new IOSStoreKitResult(productId, new Error(0, "Store is not loaded.")));
			return;
		}
		if(!TestPaid)
		{
			lastPaidProduct = null;
			lastPaidToken = null;
			PluginCallbacks.Log(Plugin, "purchase of " + productId + " not paid: answered as cancelled by the user");
			Raise(OnTransactionComplete, new IOSStoreKitResult(productId, new Error(PaymentCancelled, "Payment cancelled.")));
			return;
		}

		TestPaid = false;
		lastPaidProduct = productId;
		lastPaidToken = StandInStoreCatalog.NewPaidToken();
		IssuedPaidTokens.Add(lastPaidToken);
		PluginCallbacks.Log(Plugin, "test purchase of " + productId + " paid, transaction " + lastPaidToken);
		Raise(OnTransactionComplete, new IOSStoreKitResult(productId, InAppPurchaseState.Purchased));
	}

	/// <summary>
	/// Answers from this store's own records; nothing is sent to verificationUrl.
	/// </summary>
	public void VerifyLastPurchase(string verificationUrl)
	{
		IOSStoreKitVerificationResponse response = new IOSStoreKitVerificationResponse();
		if(lastPaidToken != null)
		{
			response.status = 0;
			response.productIdentifier = lastPaidProduct;
			response.originalJSON = "{\"status\":0,\"receipt\":{\"original_transaction_id\":\"" + lastPaidToken +
				"\",\"transaction_id\":\"" + lastPaidToken + "\",\"product_id\":\"" + lastPaidProduct + "\",\"quantity\":\"1\"}}";
		}
		else
		{
			response.status = ReceiptMissing;
			response.originalJSON = "{\"status\":" + ReceiptMissing + "}";
		}
		PluginCallbacks.Log(Plugin, "receipt checked locally (not sent to " + verificationUrl + "): status " + response.status);
		Raise(OnVerificationComplete, response);
	}

	static void Raise<T>(Action<T> handlers, T result)
	{
		if(handlers != null)
		{
			PluginCallbacks.Invoke(Plugin, delegate { handlers(result); });
		}
	}
}
