/*
 * Builds a named package of asset bundles to download, with one entry per distinct bundle name.
 * AddEnemy and AddMyTeam turn a character category into the bundle names it needs, and every name
 * goes through AddAssetBundle, which drops duplicates. Each AssetBundleDownLoading entry tracks
 * its own total size and fractional progress, and the package sums these into overall byte and
 * file counts. AddAssetBundle sets only the name, so an entry's size and progress read zero until
 * those fields are filled in.
 */
using UnityEngine;
using System.Collections.Generic;

public class AssetBundleDownLoading
{
	public string URL;
	public string AssetBundleName;
	public int Version;
	public long TotalFileSize;
	public float Progress;

	public float TimeFailDownload;

	public AssetBundleDownLoading()
	{
	}

	/// <summary>
	/// Treats Progress as a 0..1 fraction: TotalFileSize 2000 with Progress 0.5 gives 1000, and the
	/// cast truncates any remainder toward zero.
	/// </summary>
	public long GetCurrentFileSize()
	{
		return (long)(TotalFileSize * Progress);
	}
}

public class AssetBundlePackageForDownload
{
	public string ID;
	public List<AssetBundleDownLoading> listAssetBundlesDownload = new List<AssetBundleDownLoading>();
	public int DownloadingIndex;
	public bool DownloadError;
	public bool OnStartWithButton;
	public bool OnAutoRetryInDownloadError;

	/// <summary>
	/// With only an ID given, both flags default to false.
	/// </summary>
	public AssetBundlePackageForDownload(string TmpID, bool TmpOnStartWithButton = false, bool TmpOnAutoRetryInDownloadError = false)
	{
		ID = TmpID;
		OnStartWithButton = TmpOnStartWithButton;
		OnAutoRetryInDownloadError = TmpOnAutoRetryInDownloadError;
	}

	public void AddAssetBundle(string AssetBundleName)
	{
		// object.Equals on two strings is an ordinal, case-sensitive comparison that also treats
		// two nulls as equal, so "Pistol" and "pistol" would make separate entries.
		bool OnAdd = true;
		if(listAssetBundlesDownload != null)
		{
			for(int i=0; i<listAssetBundlesDownload.Count; i++)
			{
				if(object.Equals(AssetBundleName, listAssetBundlesDownload[i].AssetBundleName))
				{
					OnAdd = false;
					break;
				}
			}
		}

		if(OnAdd)
		{
			AssetBundleDownLoading tmpData = new AssetBundleDownLoading();
			tmpData.AssetBundleName = AssetBundleName;
			listAssetBundlesDownload.Add(tmpData);
		}
	}

	public long GetCurrentFileSize()
	{
		// Adds up each entry's downloaded bytes, so partly finished entries count in proportion to
		// their progress.
		long fileSize = 0;
		if(listAssetBundlesDownload.Count > 0)
		{
			for(int i=0; i<listAssetBundlesDownload.Count; i++)
			{
				fileSize += listAssetBundlesDownload[i].GetCurrentFileSize();
			}
		}
		return fileSize;
	}

	public long GetTotalFileSize()
	{
		long fileSize = 0;
		if(listAssetBundlesDownload.Count > 0)
		{
			for(int i=0; i<listAssetBundlesDownload.Count; i++)
			{
				fileSize += listAssetBundlesDownload[i].TotalFileSize;
			}
		}
		return fileSize;
	}

	public int GetCompleteFileCount()
	{
		// An entry counts only once its Progress reaches 1.0; a value such as 0.999 is not
		// counted.
		int count = 0;
		if(listAssetBundlesDownload.Count > 0)
		{
			for(int i=0; i<listAssetBundlesDownload.Count; i++)
			{
				if(listAssetBundlesDownload[i].Progress >= 1.0f)
				{
					count++;
				}
			}
		}
		return count;
	}

	public int GetTotalFileCount()
	{
		int count = 0;
		if(listAssetBundlesDownload.Count > 0)
		{
			count = listAssetBundlesDownload.Count;
		}
		return count;
	}

	/// <summary>
	/// Only 1 Enemy can add.
	/// </summary>
	/// <param name="enemyCategory">Enemy category.</param>
	/// <param name="enemyWeaponType">Enemy weapon type.</param>
	/// <param name="OptionValue">Option value. ex) BossStageIndex</param>
	public void AddEnemy(EnemyCategory enemyCategory, EnemyWeaponType enemyWeaponType, int OptionValue = 0)
	{
		// Normal enemies always get aiweapon, plus a model and animation pair for the listed
		// weapon types; any other weapon type adds only aiweapon.
		switch(enemyCategory)
		{
		case EnemyCategory.Normal:
			AddAssetBundle("aiweapon");

			switch(enemyWeaponType)
			{
			case EnemyWeaponType.Colt:
				AddAssetBundle("pistol");
				AddAssetBundle("aianim_pistol");
				break;

			case EnemyWeaponType.Lamington:
				AddAssetBundle("lamington");
				AddAssetBundle("aianim_shotgun");
				break;

			case EnemyWeaponType.MP40:
				AddAssetBundle("mp40");
				AddAssetBundle("aianim_rifle");
				break;

			// AK47 uses the army model with the shotgun animation set.
			case EnemyWeaponType.AK47:
				AddAssetBundle("army");
				AddAssetBundle("aianim_shotgun");
				break;

			case EnemyWeaponType.M24SWS:
				AddAssetBundle("sniper");
				AddAssetBundle("aianim_sniper");
				break;

			case EnemyWeaponType.Bazooka0:
				AddAssetBundle("bazooka");
				AddAssetBundle("aianim_bazooka");
				break;

			case EnemyWeaponType.Gatling0:
				AddAssetBundle("gatling");
				AddAssetBundle("aianim_gatling");
				break;
			}
			break;

		case EnemyCategory.MiddleBoss:
			AddAssetBundle("aiweapon");
			AddAssetBundle("middleboss");
			AddAssetBundle("aianim_pistol");
			AddAssetBundle("aianim_shotgun");
			AddAssetBundle("aianim_rifle");
			break;

		case EnemyCategory.Boss:
			// The boss bundle name is built from OptionValue, so OptionValue 3 asks for boss_3.
			AddAssetBundle(Mng_Text.CombineString(new string[]{"boss_", OptionValue.ToString()}));
			break;

		case EnemyCategory.Researcher:
		// Researcher and Bomber share the single special bundle.
		case EnemyCategory.Bomber:
			AddAssetBundle("special");
			break;
		}
	}

	public void AddMyTeam(MyTeamCategory myteamCategory)
	{
		// The leader adds no aianim bundles, SaveObject adds no aiweapon, and a category not
		// listed adds nothing.
		switch(myteamCategory)
		{
		case MyTeamCategory.TeamLeader:
			AddAssetBundle("aiweapon");
			AddAssetBundle("myteam_leader");
			break;

		case MyTeamCategory.Soldier:
			AddAssetBundle("aiweapon");
			AddAssetBundle("myteam_soldier");
			AddAssetBundle("aianim_pistol");
			AddAssetBundle("aianim_shotgun");
			AddAssetBundle("aianim_rifle");
			break;

		case MyTeamCategory.SaveObject:
			AddAssetBundle("myteam_saveobject");
			break;
		}
	}
}
