/*
 * Serializable result of a receipt check, where status 0 means success and 1 an error with detail
 * as in the samples above, plus message, product count and an optional product list, all dumped by
 * ToString.
 */
using UnityEngine;
using System.Collections.Generic;

namespace IapVerifyReceipt
{
	//[성공] {"status":0}
	//[오류] {"status":1,"detail":"ErrorDetail"}
	
	[System.Serializable]
	public class VerifyReceipt
	{
		public int status;
		public string detail;
		public string message;
		public int count;
		public List<Product> product = null;

		public string ToString()
		{
			System.Text.StringBuilder sb = new System.Text.StringBuilder("[VerifyReceipt]\n");
			
			sb.Append("status: " + status + "\n");
			sb.Append("detail: " + detail + "\n");
			sb.Append("message: " + message + "\n");
			sb.Append("count: " + count + "\n");
			
			if(product != null)
			{
				foreach(Product p in product)
				{
					sb.Append(p.ToString());
				}
			}
			
			return sb.ToString();
		}
	}
}
