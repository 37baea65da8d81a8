// Stand-in for Unity Analytics (UnityEngine.Analytics): each event is logged as one line and accepted.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace UnityEngine.Analytics
{
	public enum AnalyticsResult
	{
		Ok = 0,
		NotInitialized = 1,
		AnalyticsDisabled = 2,
		TooManyItems = 3,
		SizeLimitReached = 4,
		TooManyRequests = 5,
		InvalidData = 6,
		UnsupportedPlatform = 7
	}

	public static class Analytics
	{
		/// <summary>
		/// Every call here only logs and returns Ok, unlike Unity, whose calls can also report
		/// results such as NotInitialized or AnalyticsDisabled.
		/// </summary>
		public static AnalyticsResult CustomEvent(string customEventName)
		{
			Debug.Log("[Analytics] CustomEvent " + customEventName);
			return AnalyticsResult.Ok;
		}

		public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
		{
			StringBuilder sb = new StringBuilder("[Analytics] CustomEvent " + customEventName);
			if (eventData != null)
			{
				foreach (KeyValuePair<string, object> kv in eventData)
				{
					sb.Append(' ').Append(kv.Key).Append('=').Append(Convert.ToString(kv.Value, CultureInfo.InvariantCulture));
				}
			}
			Debug.Log(sb.ToString());
			return AnalyticsResult.Ok;
		}

		public static AnalyticsResult SetUserId(string userId)
		{
			Debug.Log("[Analytics] SetUserId " + userId);
			return AnalyticsResult.Ok;
		}

		public static AnalyticsResult Transaction(string productId, decimal amount, string currency)
		{
			return Transaction(productId, amount, currency, null, null);
		}

		/// <summary>
		/// The receipt and signature are ignored in this stub; the transaction is only logged.
		/// </summary>
		public static AnalyticsResult Transaction(string productId, decimal amount, string currency, string receiptPurchaseData, string signature)
		{
			Debug.Log("[Analytics] Transaction " + productId + " " + amount.ToString(CultureInfo.InvariantCulture) + " " + currency);
			return AnalyticsResult.Ok;
		}
	}
}
