/*
 * Wraps the Tapjoy SDK behind a scene singleton. Start subscribes to the connect events, restarts
 * the placement component and sets OnInitTapjoy, except on OneStore builds, where it returns
 * early. Every public call checks that flag and does nothing until it is set. Because the flag is
 * static, the static TrackEvent and SetUserID methods share it with the instance methods.
 */
using UnityEngine;
using TapjoyUnity;

public class Manager_TapJoy : MonoBehaviour
{
	private static Manager_TapJoy s_Instance = null;
	public static Manager_TapJoy instance
	{
		get
		{
			if (s_Instance == null)
			{
				s_Instance = FindObjectOfType(typeof(Manager_TapJoy)) as Manager_TapJoy;
			}
			return s_Instance;
		}
	}
	
	public Manager_TapJoyPlacement managerTapJoyPlacement;

	private static bool OnInitTapjoy = false;


	void Start()
	{
		// Reset on each Start so a new instance begins uninitialized, since the static flag
		// outlives any single object.
		OnInitTapjoy = false;
		gameObject.name = "Manager_TapJoy";

		if(AManager.instance.marketType==MarketType.OneStore)
			return;

		Tapjoy.OnConnectSuccess += HandleConnectSuccess;
		Tapjoy.OnConnectFailure += HandleConnectFailure;

		// Disabling and then re-enabling the placement component makes Unity run its OnDisable and
		// OnEnable again, so whatever it does on enable runs after the event handlers above are
		// attached.
		managerTapJoyPlacement.enabled = false;
		managerTapJoyPlacement.enabled = true;
		OnInitTapjoy = true;
	}

	void OnDisable()
	{
		// Handlers are attached only when initialization finished, so an early-returning OneStore
		// build has nothing to remove.
		if(!OnInitTapjoy) return;

		Tapjoy.OnConnectSuccess -= HandleConnectSuccess;
		Tapjoy.OnConnectFailure -= HandleConnectFailure;
	}


	public void ShowOfferWall()
	{
		if(!OnInitTapjoy) return;

		if(managerTapJoyPlacement != null)
			managerTapJoyPlacement.ShowOfferwall();
	}

	public void QueryPoint()
	{
		if(!OnInitTapjoy) return;

		if(managerTapJoyPlacement != null)
			managerTapJoyPlacement.QueryPoint();
	}

	public void TrackPurchase(string productId, string currencyCode, double productPrice)
	{
		if(!OnInitTapjoy) return;

		Tapjoy.TrackPurchase(productId, currencyCode, productPrice);
	}
	public void TrackPurchaseInGooglePlayStore(string skuDetails, string purchaseData, string dataSignature)
	{
		if(!OnInitTapjoy) return;

		Tapjoy.TrackPurchaseInGooglePlayStore(skuDetails, purchaseData, dataSignature);
	}
	public void TrackPurchaseInAppleAppStore(string productId, string currencyCode, double productPrice, string transactionId)
	{
		if(!OnInitTapjoy) return;

		Tapjoy.TrackPurchaseInAppleAppStore(productId, currencyCode, productPrice, transactionId);
	}
	public static void TrackEvent(string category, string eventName)
	{
		if(!OnInitTapjoy) return;

		Tapjoy.TrackEvent(category, eventName);
	}
	public static void TrackEvent(string eventName)
	{
		if(!OnInitTapjoy) return;

		Tapjoy.TrackEvent(eventName);
	}
	public static void SetUserID(string userID)
	{
		if(!OnInitTapjoy) return;

		Tapjoy.SetUserID(userID);
	}

	public void HandleConnectSuccess ()
	{
	}

	public void HandleConnectFailure ()
	{
	}

	public void HandleViewWillOpen (int viewType)
	{
	}
	public void HandleViewDidOpen (int viewType)
	{
	}
	public void HandleViewWillClose (int viewType)
	{
	}
	public void HandleViewDidClose (int viewType)
	{
	}
}
