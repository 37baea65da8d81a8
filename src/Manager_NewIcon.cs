/*
 * Stores a per-type "new" flag in PlayerPrefs under "NewIcon_" plus the type name. After each Show
 * or Hide, it renews every NewIcon in the scene that lists that type, so those icons can re-read
 * IsNew.
 */
using UnityEngine;
using System;

public class Manager_NewIcon : MonoBehaviour
{
	public static void ShowNew(NewIconType TmpNewIconType)
	{
		PlayerPrefs.SetString(GetPlayerPrefName(TmpNewIconType), "1");
		RefreshAllNewIcons(TmpNewIconType);
	}

	public static void HideNew(NewIconType TmpNewIconType)
	{
		PlayerPrefs.SetString(GetPlayerPrefName(TmpNewIconType), "0");
		RefreshAllNewIcons(TmpNewIconType);
	}

	public static void RefreshAllNewIcons(NewIconType TmpNewIconType)
	{
		NewIcon[] TmpList = FindObjectsOfType(typeof(NewIcon)) as NewIcon[];
		if(TmpList != null)
			for(int i=0; i<TmpList.Length; i++)
			{
				bool OnRenew = false;
				for(int j=0; j<TmpList[i].NewIconTypes.Length; j++)
				{
					if(TmpList[i].NewIconTypes[j] == TmpNewIconType)
					{
						OnRenew = true;
						break;
					}
				}
				if(OnRenew)
					TmpList[i].Renew();
			}
	}

	public static bool IsNew(NewIconType TmpNewIconType)
	{
		string TmpResult = PlayerPrefs.GetString(GetPlayerPrefName(TmpNewIconType), "0");
		// A missing key defaults to "0", so a type that was never shown reads as not new; any
		// other stored value counts as new.
		if(TmpResult.Equals("0"))		return false;
		else									return true;
	}


	public static string GetPlayerPrefName(NewIconType TmpNewIconType)
	{
		string retValue = Mng_Text.CombineString("NewIcon_", TmpNewIconType.ToString());
		return retValue;
	}
}
