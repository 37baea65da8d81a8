/*
 * Serializable shapes for an in-app purchase response: Response wraps request metadata and one
 * Result, and Result holds status text, transaction id, receipt and an optional list of Product
 * entries. Status stands apart and matches the code/message pair of an error reply. Each class's
 * ToString builds a labelled multi-line dump, and the dumps nest: Response appends its Result's
 * dump, which appends each Product's own dump in list order.
 */
using UnityEngine;
using System.Collections.Generic;

namespace IapResponse
{
	//[Google 성공] {"api_version":"1.0","identifier":"{{IDENTIFIER}}","method":"{{METHOD_NAME}}","result":{"code":"{{RESULT_STATUS_CODE}}","message":"{{RESULT_STATUS_MESSAGE}}","receipt":"{{RECEIPT}}"}}
	//[Google 오류] {"status":{"code":1001,"message":"잘못된 파라미터 값이 입력되었습니다."}}

	//[iOS 성공] {"api_version":"1.0","identifier":"{{IDENTIFIER}}","method":"{{METHOD_NAME}}","result":{"code":"{{RESULT_STATUS_CODE}}","receipt":"{{RECEIPT}}"}}
	//[iOS 오류] {"requestId":"{{RECEIPT}}","errorCode":"{{ERROR_CODE}}", "errorMessage":"{{ERROR_MESSAGE}}"}
	
	[System.Serializable]
	public class Status
	{
		public string code;
		public string message;
		
		public string ToString()
		{
			System.Text.StringBuilder sb = new System.Text.StringBuilder("[Status]\n");
			
			sb.Append("code: " + code + "\n");
			sb.Append("message: " + message + "\n");
			
			return sb.ToString();
		}
	}
	
	[System.Serializable]
	public class Result
	{
		public string message;
		public string code;
		public string txid;
		public string receipt;
		public int count;	//결제한 상품의 갯수를 의미합니다.
		/// <summary>
		/// Stays null unless filled; ToString skips the product section when null, and an empty
		/// list adds nothing after the count line.
		/// </summary>
		public List<Product> product = null;
		
		public string ToString()
		{
			System.Text.StringBuilder sb = new System.Text.StringBuilder("[Result]\n");
			
			sb.Append("message: " + message + "\n");
			sb.Append("code: " + code + "\n");
			sb.Append("txid: " + txid + "\n");
			sb.Append("receipt: " + receipt + "\n");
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
	
	[System.Serializable]
	public class Response
	{
		public string api_version;
		public string identifier;
		public string method;
		public Result result;
		
		public string ToString()
		{
			System.Text.StringBuilder sb = new System.Text.StringBuilder("[Response]\n");
			
			sb.Append("api_version: " + api_version + "\n");
			sb.Append("identifier: " + identifier + "\n");
			sb.Append("method: " + method + "\n");
			
			// A response with no result still prints its three header fields; the blank line
			// separates the nested dump.
			if(result != null)
			{
				sb.Append("\n" + result.ToString());
			}
			
			return sb.ToString();
		}
	}
}
