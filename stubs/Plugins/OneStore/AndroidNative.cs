// Stand-in for the OneStore (T-store) native bridge calls AndroidNative.OneStore_*: answers by UnitySendMessage to the object named in OneStore_Init, listing no products and answering every payment as cancelled.
/// <summary>
/// No product is registered with this store through the bridge, so the product list is empty.
/// A payment is answered with PaymentError, as a payment the user cancelled; no receipt is ever
/// issued, so a receipt check is answered with ReceiptVerificationError. Replies arrive before the
/// call returns.
/// </summary>
public class AndroidNative
{
	const string Plugin = "OneStore";

	static string listenerName = string.Empty;

	/// <summary>
	/// args: listener object name, activity, debug flag.
	/// </summary>
	public static void OneStore_Init(params object[] args)
	{
		listenerName = Arg(args, 0);
		PluginCallbacks.Log(Plugin, "initialised for object \"" + listenerName + "\"");
	}

	/// <summary>
	/// args: background flag, app id.
	/// </summary>
	public static void OneStore_RequestProductInfo(params object[] args)
	{
		string json = "{\"api_version\":\"1.0\",\"identifier\":\"" + Arg(args, 1) +
			"\",\"method\":\"request_product_info\",\"result\":{\"code\":\"0000\",\"message\":\"\",\"txid\":\"\",\"receipt\":\"\",\"count\":0,\"product\":[]}}";
		PluginCallbacks.SendToObject(Plugin, listenerName, "CommandResponse", json);
	}

	/// <summary>
	/// args: app id, product id, product name, tid, bpinfo.
	/// </summary>
	public static void OneStore_RequestPayment(params object[] args)
	{
		PluginCallbacks.Log(Plugin, "payment for " + Arg(args, 1) + " not paid: answered as cancelled by the user");
		string json = "{\"requestId\":\"" + Arg(args, 3) + "\",\"errorCode\":\"USER_CANCELED\",\"errorMessage\":\"Payment cancelled by the user.\"}";
		PluginCallbacks.SendToObject(Plugin, listenerName, "PaymentError", json);
	}

	/// <summary>
	/// args: app id, txid, receipt.
	/// </summary>
	public static void OneStore_VerifyReceipt(params object[] args)
	{
		string json = "{\"requestId\":\"" + Arg(args, 1) + "\",\"errorCode\":\"INVALID_RECEIPT\",\"errorMessage\":\"This store issued no such receipt.\"}";
		PluginCallbacks.SendToObject(Plugin, listenerName, "ReceiptVerificationError", json);
	}

	static string Arg(object[] args, int index)
	{
		if(args == null || index >= args.Length || args[index] == null)
		{
			return string.Empty;
		}
		return args[index].ToString().Replace("\\", "\\\\").Replace("\"", "\\\"");
	}
}
