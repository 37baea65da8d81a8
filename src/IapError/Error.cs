/*
 * Serializable data holder for an in-app purchase error, carrying request id, error code and
 * message as strings; its ToString builds a multi-line dump headed "[Error]" with one field per
 * line.
 */
using UnityEngine;

namespace IapError
{
	//[Google 오류] {"requestId":"{{RECEIPT}}","errorCode":"{{ERROR_CODE}}", "errorMessage":"{{ERROR_MESSAGE}}"}
	//[Apple  오류] {"requestId":"{{RECEIPT}}","errorCode":"{{ERROR_CODE}}", "errorMessage":"{{ERROR_MESSAGE}}"}
	
	[System.Serializable]
	public class Error
	{
		public string requestId;
		public string errorCode;
		public string errorMessage;
		
		public string ToString()
		{
			System.Text.StringBuilder sb = new System.Text.StringBuilder("[Error]\n");
			
			sb.Append("requestId: " + requestId + "\n");
			sb.Append("errorCode: " + errorCode + "\n");
			sb.Append("errorMessage: " + errorMessage + "\n");
			
			return sb.ToString();
		}
	}
}
