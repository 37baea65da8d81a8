// Shared by the store stand-ins (Android Native and IOS Native billing; no vendor counterpart): the price a store lists for a product, and the receipt tokens a paid test purchase carries.
using System;

/// <summary>
/// The store consoles are set up with the game's own price list, so a store lists a product at
/// the price the game already holds for it (Manager_Billing), or at 0.99 USD when the game has
/// none.
/// </summary>
internal static class StandInStoreCatalog
{
	internal const string PaidTokenPrefix = "STANDIN-PAID-";

	internal static void PriceOf(string productId, out string localizedPrice, out float price, out string currencyCode)
	{
		ProductData data = Manager_Billing.Instance != null ? Manager_Billing.Instance.GetProductData(productId) : null;
		if(data != null && !string.IsNullOrEmpty(data.CurrencyCode))
		{
			localizedPrice = data.localizedPrice;
			price = data.Price;
			currencyCode = data.CurrencyCode;
		}
		else
		{
			localizedPrice = "0.99 $";
			price = 0.99f;
			currencyCode = "USD";
		}
	}

	internal static string NewPaidToken()
	{
		return PaidTokenPrefix + Guid.NewGuid().ToString("N");
	}
}
