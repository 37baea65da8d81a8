/*
 * Static pass-throughs to Unity Analytics for the user ID, custom events and purchases; the class
 * keeps no state.
 */
using UnityEngine;
using UnityEngine.Analytics;
using System.Collections.Generic;

public class Manager_UnityAnalytics : MonoBehaviour {

	public static void SetUserID(string userID) {
		Analytics.SetUserId (userID);
	}

	public static void CustomEvent(string eventName) {
		Analytics.CustomEvent (eventName);
	}

	public static void CustomEvent(string eventName, Dictionary<string, object> dict) {
		Analytics.CustomEvent (eventName, dict);
	}
	
	/// <summary>
	/// A transaction with a null or empty currency code is dropped without being reported;
	/// otherwise every argument is forwarded unchanged.
	/// </summary>
	public static void Transaction( string productId, decimal price, string currency, string receipt, string signature ) {
		if (!string.IsNullOrEmpty(currency)) {
			Analytics.Transaction( productId, price, currency, receipt, signature );
		}
	}

	public static void Transaction( string productId, decimal price, string currency ) {
		if (!string.IsNullOrEmpty(currency)) {
			Analytics.Transaction( productId, price, currency );
		}
	}
}
