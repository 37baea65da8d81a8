// Stand-in for the Tapjoy Unity SDK (TapjoyUnity: Tapjoy, TJPlacement, TJActionRequest): the offerwall opens as a log line with no offers, the currency balance is always 0, tracking calls are logged.
namespace TapjoyUnity
{
	/// <summary>
	/// The virtual currency balance stays 0, since no offer is ever completed here:
	/// GetCurrencyBalance answers OnGetCurrencyBalanceResponse(currency, 0) and a spend beyond the
	/// balance answers OnSpendCurrencyResponseFailure. Callbacks arrive before the call returns.
	/// </summary>
	public static class Tapjoy
	{
		const string Plugin = "Tapjoy";
		const string CurrencyName = "Currency";

		public delegate void OnConnectSuccessHandler();
		public delegate void OnConnectFailureHandler();
		public delegate void OnCurrencyResponseHandler(string currencyName, int balance);
		public delegate void OnCurrencyResponseFailureHandler(string errorMessage);
		public delegate void OnEarnedCurrencyHandler(string currencyName, int amount);
		public delegate void OnVideoStartHandler();
		public delegate void OnVideoErrorHandler(string errorMessage);
		public delegate void OnVideoCompleteHandler();

		public static event OnConnectSuccessHandler OnConnectSuccess;
		public static event OnConnectFailureHandler OnConnectFailure;
		public static event OnCurrencyResponseHandler OnAwardCurrencyResponse;
		public static event OnCurrencyResponseFailureHandler OnAwardCurrencyResponseFailure;
		public static event OnCurrencyResponseHandler OnSpendCurrencyResponse;
		public static event OnCurrencyResponseFailureHandler OnSpendCurrencyResponseFailure;
		public static event OnCurrencyResponseHandler OnGetCurrencyBalanceResponse;
		public static event OnCurrencyResponseFailureHandler OnGetCurrencyBalanceResponseFailure;
		public static event OnEarnedCurrencyHandler OnEarnedCurrency;
		public static event OnVideoStartHandler OnVideoStart;
		public static event OnVideoErrorHandler OnVideoError;
		public static event OnVideoCompleteHandler OnVideoComplete;

		static int balance;

		public static void GetCurrencyBalance()
		{
			OnCurrencyResponseHandler handlers = OnGetCurrencyBalanceResponse;
			int current = balance;
			if(handlers != null)
			{
				PluginCallbacks.Invoke(Plugin, delegate { handlers(CurrencyName, current); });
			}
		}

		public static void SpendCurrency(int amount)
		{
			if(amount < 0 || amount > balance)
			{
				OnCurrencyResponseFailureHandler failure = OnSpendCurrencyResponseFailure;
				if(failure != null)
				{
					PluginCallbacks.Invoke(Plugin, delegate { failure("Balance too low."); });
				}
				return;
			}
			balance -= amount;
			OnCurrencyResponseHandler handlers = OnSpendCurrencyResponse;
			int current = balance;
			if(handlers != null)
			{
				PluginCallbacks.Invoke(Plugin, delegate { handlers(CurrencyName, current); });
			}
		}

		public static void TrackPurchase(string productId, string currencyCode, double productPrice)
		{
			PluginCallbacks.Log(Plugin, "purchase tracked: " + productId + " " + productPrice + " " + currencyCode);
		}

		public static void TrackPurchaseInGooglePlayStore(string skuDetails, string purchaseData, string dataSignature)
		{
			PluginCallbacks.Log(Plugin, "Google Play purchase tracked: " + skuDetails);
		}

		public static void TrackPurchaseInAppleAppStore(string productId, string currencyCode, double productPrice, string transactionId)
		{
			PluginCallbacks.Log(Plugin, "App Store purchase tracked: " + productId + " " + productPrice + " " + currencyCode + " " + transactionId);
		}

		public static void TrackEvent(string category, string name)
		{
			PluginCallbacks.Log(Plugin, "event " + category + "/" + name);
		}

		public static void TrackEvent(string name)
		{
			PluginCallbacks.Log(Plugin, "event " + name);
		}

		public static void SetUserID(string userId)
		{
			PluginCallbacks.Log(Plugin, "user id " + userId);
		}
	}

	/// <summary>
	/// Passed with a placement's purchase or reward request; Completed tells the SDK it was dealt
	/// with.
	/// </summary>
	public class TJActionRequest
	{
		public void Completed()
		{
		}
	}

	/// <summary>
	/// RequestContent answers OnRequestSuccess then OnContentReady, with content available.
	/// ShowContent shows the placement as a log line with no offers, raising OnContentShow then
	/// OnContentDismiss. Purchase and reward requests are never raised. Callbacks arrive before the
	/// call returns.
	/// </summary>
	public class TJPlacement
	{
		const string Plugin = "Tapjoy";

		public delegate void OnRequestSuccessHandler(TJPlacement placement);
		public delegate void OnRequestFailureHandler(TJPlacement placement, string error);
		public delegate void OnPurchaseRequestHandler(TJPlacement placement, TJActionRequest request, string productId);
		public delegate void OnRewardRequestHandler(TJPlacement placement, TJActionRequest request, string itemId, int quantity);

		public static event OnRequestSuccessHandler OnRequestSuccess;
		public static event OnRequestFailureHandler OnRequestFailure;
		public static event OnRequestSuccessHandler OnContentReady;
		public static event OnRequestSuccessHandler OnContentShow;
		public static event OnRequestSuccessHandler OnContentDismiss;
		public static event OnPurchaseRequestHandler OnPurchaseRequest;
		public static event OnRewardRequestHandler OnRewardRequest;

		readonly string name;
		bool contentAvailable;

		TJPlacement(string name)
		{
			this.name = name;
		}

		public static TJPlacement CreatePlacement(string placementName)
		{
			return new TJPlacement(placementName);
		}

		public string GetName()
		{
			return name;
		}

		public bool IsContentAvailable()
		{
			return contentAvailable;
		}

		public void RequestContent()
		{
			contentAvailable = true;
			Raise(OnRequestSuccess);
			Raise(OnContentReady);
		}

		public void ShowContent()
		{
			if(!contentAvailable)
			{
				return;
			}
			contentAvailable = false;
			PluginCallbacks.Log(Plugin, "placement \"" + name + "\" shown: no offers");
			Raise(OnContentShow);
			Raise(OnContentDismiss);
		}

		void Raise(OnRequestSuccessHandler handlers)
		{
			if(handlers != null)
			{
				PluginCallbacks.Invoke(Plugin, delegate { handlers(this); });
			}
		}
	}
}
