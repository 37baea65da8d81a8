// Stand-in for the OneStore IAP Unity sample's model classes IapResponse.Product and IapVerifyReceipt.Product (the product entries of the replies), beside src/IapResponse and src/IapVerifyReceipt.
using System.Text;

namespace IapResponse
{
	/// <summary>
	/// One entry of a product info reply's "product" list.
	/// </summary>
	[System.Serializable]
	public class Product
	{
		public string id;
		public string name;
		public float price;

		public override string ToString()
		{
			StringBuilder sb = new StringBuilder("[Product]\n");
			sb.Append("id: " + id + "\n");
			sb.Append("name: " + name + "\n");
			sb.Append("price: " + price + "\n");
			return sb.ToString();
		}
	}
}

namespace IapVerifyReceipt
{
	/// <summary>
	/// One entry of a receipt verification reply's "product" list.
	/// </summary>
	[System.Serializable]
	public class Product
	{
		public string product_id;

		public override string ToString()
		{
			StringBuilder sb = new StringBuilder("[Product]\n");
			sb.Append("product_id: " + product_id + "\n");
			return sb.ToString();
		}
	}
}
