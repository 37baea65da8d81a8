/*
 * Describes one listed asset bundle with its size, category and two per-platform version numbers;
 * Version reports only VerAOS and ignores VerIOS.
 */
using UnityEngine;

// Full Name = DirectoryName + AssetBundleName.
public class AssetBundleListData
{
	public string AssetBundleName;
	public string DirectoryName;
	public int VerAOS;
	public int VerIOS;
	public long Size;
	public bool Essential;
	public AssetBundleCategory Category;

	public string TimeConfirm;
	public int FileCount;

	public AssetBundleListData()
	{
	}

	public string GetFullAssetBundleName()
	{
		return Mng_Text.CombineString(new string[]{DirectoryName, AssetBundleName});
	}

	public int Version()
	{
		return VerAOS;
	}

}
