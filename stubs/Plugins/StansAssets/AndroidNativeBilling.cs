// Stand-in for Stan's Assets Android Native billing (AndroidInAppPurchaseManager, its client and inventory, BillingResult, GoogleProductTemplate, GooglePurchaseTemplate): lists the products the game adds and answers every purchase as cancelled by the user, unless a test sets TestPaid.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

public enum AN_InAppType
{
	INAPP,
	SUBS,
}

public class GoogleProductTemplate
{
	public string SKU = string.Empty;
	public AN_InAppType ProductType = AN_InAppType.INAPP;
	public string LocalizedPrice = string.Empty;
	public float Price;
	public string PriceCurrencyCode = string.Empty;
}

public class GooglePurchaseTemplate
{
	public string SKU = string.Empty;
	public string OrderId = string.Empty;
	public string OriginalJson = string.Empty;
	public string Signature = string.Empty;
}

/// <summary>
/// Google Play billing response: code 0 is success, 1 the user cancelled.
/// </summary>
public class BillingResult
{
	public const int BILLING_RESPONSE_RESULT_OK = 0;
	public const int BILLING_RESPONSE_RESULT_USER_CANCELED = 1;
	public const int BILLING_RESPONSE_RESULT_BILLING_UNAVAILABLE = 3;
	public const int BILLING_RESPONSE_RESULT_ITEM_NOT_OWNED = 8;

	readonly int response;
	readonly string message;
	readonly GooglePurchaseTemplate purchase;

	public BillingResult(int response, string message) : this(response, message, null)
	{
	}

	public BillingResult(int response, string message, GooglePurchaseTemplate purchase)
	{
		this.response = response;
		this.message = message;
		this.purchase = purchase;
	}

	public bool IsSuccess
	{
		get { return response == BILLING_RESPONSE_RESULT_OK; }
	}

	public string Message
	{
		get { return message; }
	}

	/// <summary>
	/// The purchase a purchase or consume result is about; null otherwise.
	/// </summary>
	public GooglePurchaseTemplate Purchase
	{
		get { return purchase; }
	}
}

public class AndroidInventory
{
	readonly List<GoogleProductTemplate> products = new List<GoogleProductTemplate>();
	readonly List<GooglePurchaseTemplate> purchases = new List<GooglePurchaseTemplate>();

	public List<GoogleProductTemplate> Products
	{
		get { return products; }
	}

	public bool IsProductPurchased(string sku)
	{
		return GetPurchase(sku) != null;
	}

	internal GoogleProductTemplate GetProduct(string sku)
	{
		return products.Find(p => p.SKU == sku);
	}

	internal GooglePurchaseTemplate GetPurchase(string sku)
	{
		return purchases.Find(p => p.SKU == sku);
	}

	internal void AddPurchase(GooglePurchaseTemplate purchase)
	{
		purchases.Add(purchase);
	}

	internal void RemovePurchase(GooglePurchaseTemplate purchase)
	{
		purchases.Remove(purchase);
	}
}

/// <summary>
/// Connect always succeeds; RetrieveProducDetails lists every added product with its price. A
/// purchase is answered through ActionProductPurchased as the user cancelling it (response 1),
/// unless TestPaid is set: then that one purchase succeeds (TestPaid goes back to false), with
/// OrderId and purchaseToken "STANDIN-PAID-&lt;guid&gt;" (recorded in IssuedPaidTokens) and a Base64
/// signature string that no Google key signed. Callbacks arrive before the call returns.
/// </summary>
public class AndroidInAppPurchaseClient
{
	const string Plugin = "Android Native billing";

	readonly AndroidInventory inventory = new AndroidInventory();
	bool connected;

	public AndroidInventory Inventory
	{
		get { return inventory; }
	}

	public void AddProduct(string sku)
	{
		if(inventory.GetProduct(sku) == null)
		{
			GoogleProductTemplate product = new GoogleProductTemplate();
			product.SKU = sku;
			inventory.Products.Add(product);
		}
	}

	public void Connect(string base64PublicKey)
	{
		connected = true;
		PluginCallbacks.Log(Plugin, "billing connected");
		AndroidInAppPurchaseManager.RaiseBillingSetupFinished(new BillingResult(BillingResult.BILLING_RESPONSE_RESULT_OK, "Setup successful."));
	}

	public void RetrieveProducDetails()
	{
		if(!connected)
		{
			AndroidInAppPurchaseManager.RaiseRetrieveProductsFinished(new BillingResult(BillingResult.BILLING_RESPONSE_RESULT_BILLING_UNAVAILABLE, "Billing service unavailable."));
			return;
		}
		foreach(GoogleProductTemplate product in inventory.Products)
		{
			StandInStoreCatalog.PriceOf(product.SKU, out product.LocalizedPrice, out product.Price, out product.PriceCurrencyCode);
		}
		PluginCallbacks.Log(Plugin, inventory.Products.Count + " products listed");
		AndroidInAppPurchaseManager.RaiseRetrieveProductsFinished(new BillingResult(BillingResult.BILLING_RESPONSE_RESULT_OK, "Inventory refresh done."));
	}

	public void Purchase(string sku)
	{
		if(!connected)
		{
			AndroidInAppPurchaseManager.RaiseProductPurchased(new BillingResult(BillingResult.BILLING_RESPONSE_RESULT_BILLING_UNAVAILABLE, "Billing service unavailable."));
			return;
		}
		if(!AndroidInAppPurchaseManager.TestPaid)
		{
			PluginCallbacks.Log(Plugin, "purchase of " + sku + " not paid: answered as cancelled by the user");
			AndroidInAppPurchaseManager.RaiseProductPurchased(new BillingResult(BillingResult.BILLING_RESPONSE_RESULT_USER_CANCELED, "User canceled."));
			return;
		}

		AndroidInAppPurchaseManager.TestPaid = false;
		string token = StandInStoreCatalog.NewPaidToken();
		GooglePurchaseTemplate purchase = new GooglePurchaseTemplate();
		purchase.SKU = sku;
		purchase.OrderId = token;
		purchase.OriginalJson = "{\"orderId\":\"" + token + "\",\"productId\":\"" + sku +
			"\",\"purchaseTime\":" + DateTimeOffset.UtcNow.ToUnixTimeMilliseconds().ToString(CultureInfo.InvariantCulture) +
			",\"purchaseState\":0,\"purchaseToken\":\"" + token + "\"}";
		purchase.Signature = Convert.ToBase64String(Encoding.ASCII.GetBytes("STANDIN-SIGNATURE:" + token));
		inventory.AddPurchase(purchase);
		AndroidInAppPurchaseManager.IssuedPaidTokens.Add(token);
		PluginCallbacks.Log(Plugin, "test purchase of " + sku + " paid, token " + token);
		AndroidInAppPurchaseManager.RaiseProductPurchased(new BillingResult(BillingResult.BILLING_RESPONSE_RESULT_OK, "Purchase successful.", purchase));
	}

	public void Consume(string sku)
	{
		GooglePurchaseTemplate purchase = inventory.GetPurchase(sku);
		if(purchase == null)
		{
			AndroidInAppPurchaseManager.RaiseProductConsumed(new BillingResult(BillingResult.BILLING_RESPONSE_RESULT_ITEM_NOT_OWNED, "Item not owned."));
			return;
		}
		inventory.RemovePurchase(purchase);
		PluginCallbacks.Log(Plugin, sku + " consumed");
		AndroidInAppPurchaseManager.RaiseProductConsumed(new BillingResult(BillingResult.BILLING_RESPONSE_RESULT_OK, "Consume successful.", purchase));
	}
}

public class AndroidInAppPurchaseManager
{
	const string Plugin = "Android Native billing";

	/// <summary>
	/// Test hook: set by a test's own code to make the next purchase succeed. Nothing in the game
	/// or the host sets it.
	/// </summary>
	public static bool TestPaid;

	/// <summary>
	/// Every purchase token (also the order id) this store has issued as paid.
	/// </summary>
	public static readonly List<string> IssuedPaidTokens = new List<string>();

	public static event Action<BillingResult> ActionBillingSetupFinished;
	public static event Action<BillingResult> ActionRetrieveProducsFinished;
	public static event Action<BillingResult> ActionProductPurchased;
	public static event Action<BillingResult> ActionProductConsumed;

	static readonly AndroidInAppPurchaseClient client = new AndroidInAppPurchaseClient();

	public static AndroidInAppPurchaseClient Client
	{
		get { return client; }
	}

	internal static void RaiseBillingSetupFinished(BillingResult result) { Raise(ActionBillingSetupFinished, result); }
	internal static void RaiseRetrieveProductsFinished(BillingResult result) { Raise(ActionRetrieveProducsFinished, result); }
	internal static void RaiseProductPurchased(BillingResult result) { Raise(ActionProductPurchased, result); }
	internal static void RaiseProductConsumed(BillingResult result) { Raise(ActionProductConsumed, result); }

	static void Raise(Action<BillingResult> handlers, BillingResult result)
	{
		if(handlers != null)
		{
			PluginCallbacks.Invoke(Plugin, delegate { handlers(result); });
		}
	}
}
