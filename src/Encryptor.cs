/*
 * Both static methods return their input string unchanged and ignore their bool flag; the two
 * public fields are only declared here.
 */
using UnityEngine;

public class Encryptor : MonoBehaviour {
	public UnityEngine.Object TargetTextAsset;
	public EncrytType encrytType;

	public static string GetEncryptString( string data, bool Encode )
	{
		string outputData = data;
		return outputData;
	}
	
	public static string GetDecryptString( string data, bool Decode )
	{
		string outputData = string.Empty;
		outputData = data;
		return outputData;
	}
}
