/*
 * Static wrappers around Unity's Debug.Log: the shorter overloads pass an empty title or color to
 * the three-argument overload, which adds a fixed prefix, an optional bracketed title and an
 * optional rich-text color.
 */
using UnityEngine;

public class DebugMan : MonoBehaviour {

	public static void Log( string strMessage )
	{
		if( AManager.instance != null ) if( AManager.instance.OnDebugMan == false ) return;
		DebugMan.Log( string.Empty, strMessage, string.Empty );
	}

	public static void Log( string strMessage, string strColor )
	{
		if( AManager.instance != null ) if( AManager.instance.OnDebugMan == false ) return;
		DebugMan.Log( string.Empty, strMessage, strColor );
	}

	public static void Log( string strTitle, string strMessage, string strColor )
	{
		string strPrint = string.Empty;
		// Skipped only when a manager exists with its flag off; without one, messages still print.
		if( AManager.instance != null ) if( AManager.instance.OnDebugMan == false ) return;

		strPrint += "galrelix";
		if( string.IsNullOrEmpty( strTitle ) == false ) strPrint += "[" + strTitle + "] ";
		strPrint += strMessage;

		if( string.IsNullOrEmpty( strColor ) == false )
		{
			strPrint = "<color=" + strColor + ">" + strPrint + "</color>";
		}

		Debug.Log( strPrint );
	}
}
