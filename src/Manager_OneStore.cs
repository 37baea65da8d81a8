/*
 * Drives ONE store billing through the AndroidNative plugin. InitInApp starts the plugin with the
 * current Android activity and this GameObject's name, then requests product info, which comes
 * back as JSON to CommandResponse. A purchase runs RequestPaymenet, then PaymentResponse, then
 * VerifyReceipt, and ends in ReceiptVerificationResponse, which reports success to
 * Manager_Billing. The handlers that take a string decode their JSON with JsonUtility.
 */
using UnityEngine;

public class Manager_OneStore : MonoBehaviour {

	const string appId = "YOUR_ONESTORE_APP_ID";

	private static Manager_OneStore s_Instance = null;
	public static Manager_OneStore instance {
		get {
			if(s_Instance == null) s_Instance = FindObjectOfType(typeof(Manager_OneStore)) as Manager_OneStore;
			return s_Instance;
		}
	}
	
	/// <summary>
	/// Clears the cached instance so that a later lookup searches the scene again.
	/// </summary>
	void OnApplicationQuit() {
		s_Instance = null;
	}

	public void InitInApp() {
		// The current activity is read from Unity's UnityPlayer Java class and handed to the
		// plugin at init.
		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject act = jc.GetStatic<AndroidJavaObject>("currentActivity");

		AndroidNative.OneStore_Init(this.gameObject.name, act, false);
		RequestProductInfo();
	}	

	void Destroy() {
	}	


	public void Exit() {
	}

	public void RequestPurchaseHistory() {
	}

	public void RequestProductInfo() {
		AndroidNative.OneStore_RequestProductInfo(true, appId);
	}

	public void RequestCheckPurchasability() {
	}

	public void RequestSubtractPoints() {
	}

	public void RequestCancelSubscription() {
	}

	public void CommandResponse(string response) {

		IapResponse.Response data = JsonUtility.FromJson<IapResponse.Response>(response);

		for(int i=0;i<data.result.product.Count;i++) {
			IapResponse.Product TmpPro = data.result.product[i];

			// Prices are labelled in won with currency code KRW; a price of 1100 becomes the label
			// ￦1100.
			Manager_Billing.Instance.AddProductData(TmpPro.id, "￦" + TmpPro.price.ToString(), TmpPro.price, "KRW", TmpPro.name);
		}

	}

	public void CommandError(string message) {

		IapError.Error data = JsonUtility.FromJson<IapError.Error>(message);
	}	


	public void RequestPaymenet(string productID) {
		ProductData TmpProductData = Manager_Billing.Instance.GetProductData(productID);

		AndroidNative.OneStore_RequestPayment(appId, TmpProductData.productID, TmpProductData.ProductName, "TID_0123", "BPINFO_0123");
	}

	public void VerifyReceipt(string txId, string signData) {
		AndroidNative.OneStore_VerifyReceipt(appId, txId, signData);
	}
		
	public void PaymentResponse(string response) {

		IapResponse.Response data = JsonUtility.FromJson<IapResponse.Response>(response);

		// The transaction id and receipt from the payment reply are passed straight on for
		// verification.
		VerifyReceipt(data.result.txid, data.result.receipt);
	}

	public void PaymentError(string message) {
	}


	public void ReceiptVerificationResponse(string result) {

		IapVerifyReceipt.VerifyReceipt data = JsonUtility.FromJson<IapVerifyReceipt.VerifyReceipt>(result);

		if(AManager.instance.buildType == BuildType.Release) {
			ProductData TmpProductData = Manager_Billing.Instance.GetProductData(data.product[0].product_id);
			
			try {
				Manager_UnityAnalytics.Transaction(TmpProductData.productID, decimal.Parse(TmpProductData.Price.ToString()), TmpProductData.CurrencyCode);
			} catch {
			}
		}
		
		// Only the first product in the verification reply is credited, with "-" as its
		// transaction id.
		Manager_Billing.Instance.OnPurchaseSuccess("-", data.product[0].product_id, data.ToString());
	}

	public void ReceiptVerificationError(string message) {
	}
}
