/*
 * Keeps one scene-wide pool of reusable objects, split into eight lists chosen by PoolingListType.
 * GetGameObject first looks in the chosen list for an idle instance with the requested name. If it
 * finds none, it loads a prefab from Manager_PrefabsInPlay, an asset bundle or Resources, clones
 * it and adds the clone to the list. Objects handed out are active and unparented, while pooled
 * ones sit inactive under this manager, which is the state ReturnObjectToPooler restores.
 * InitPoolObjects fills lists ahead of time, and IsCheckedObject with UncheckAll lets callers
 * claim existing idle instances one at a time.
 */
using UnityEngine;
using System.Collections.Generic;

public class Mng_Pooling : Mng_PoolingParent
{
	// For public
	public List<PoolingObject> listAIMuzzles = new List<PoolingObject>();
	public List<PoolingObject> listAIBullets = new List<PoolingObject>();
	public List<PoolingObject> listAICasings = new List<PoolingObject>();
	public List<PoolingObject> listEffectsFast = new List<PoolingObject>();
	public List<PoolingObject> listEffectsMiddle = new List<PoolingObject>();
	public List<PoolingObject> listEffectsSlow = new List<PoolingObject>();
	public List<PoolingObject> listAIs = new List<PoolingObject>();
	public List<PoolingObject> listPlayers = new List<PoolingObject>();

	// For private
	static private Mng_Pooling s_Instance = null;
	/// <summary>
	/// Resolves the singleton lazily while playing: an existing Mng_Pooling in the scene is reused,
	/// otherwise a new GameObject named Mng_Pooling is created to hold one. Outside play mode it
	/// returns whatever was cached, which may be null.
	/// </summary>
	static public Mng_Pooling instance
	{
		get
		{
			if(Application.isPlaying == true && s_Instance == null)
			{
				s_Instance = FindObjectOfType(typeof(Mng_Pooling)) as Mng_Pooling;
				if(s_Instance == null)
				{
					GameObject TmpGameObject = new GameObject("Mng_Pooling");
					s_Instance = TmpGameObject.AddComponent(typeof(Mng_Pooling)) as Mng_Pooling;
				}
			}
			
			return s_Instance;
		}
	}

	// This function is called before initialization
	#region Init D_PoolingObjectsInPlay
	public void InitPoolObjects(PoolingListType poolinglistType, string assetbundleName, string fileName, int Count)
	{
		// A zero or negative Count creates nothing.
		if(Count <= 0) return;
		
		// IsInit true skips the reuse search, so each call adds one new inactive instance under
		// this manager whenever the prefab can be loaded.
		for(int i = 0; i < Count; i++)
		GetGameObject(poolinglistType, assetbundleName, fileName, CVPlay.GetPositionOfPoolingObjects(), Quaternion.identity, true, false, false);
	}

	// This function is called before initialization
	public void InitPoolObjects(PoolingListType poolinglistType, string fileName, int Count)
	{
		// An empty bundle name skips the asset bundle lookup, so the prefab comes from the
		// Resources folder for the list type.
		InitPoolObjects(poolinglistType, string.Empty, fileName, Count);
	}
	#endregion
	
	#region Get D_PoolingObjectsInPlay
	// Use this when you want to go on another scene
	// Don't use before initialization
	public bool IsCheckedObject(PoolingListType poolinglistType, string fileName)
	{
		// Claims one idle pooled instance named fileName that has not been claimed yet. A match
		// must be inactive, parented to this manager and have Checked false, and it is then marked
		// Checked. Repeated calls return true once per distinct idle instance until UncheckAll
		// clears the flags. New clones start out Checked.
		bool Result = false;
		List<PoolingObject> TmpList = GetListGameObject(poolinglistType);
		
		CheckList(TmpList);
		
		for(int i = 0; i < TmpList.Count; i++)
		{
			if(TmpList[i] != null)
			{
				if(string.Equals(fileName, TmpList[i].gameObject.name) == true &&
				   TmpList[i].Checked == false &&
				   TmpList[i].gameObject.activeInHierarchy == false &&
				   TmpList[i].transform.parent == transform)
				{
					Result = true;
					TmpList[i].Checked = true;
					break;
				}	
			}
		}
		
		return Result;
	}
	
	// Use this when you want to go on another scene
	// Don't use before initialization
	public GameObject GetGameObject(PoolingListType poolinglistType, string assetbundleName, string fileName, Vector3 SpawnPos, Quaternion SpawnRot, bool IsInit = false, bool IsTemporary = false, bool OnUseManager_PrefabsInPlay = false)
	{
		List<PoolingObject> TmpList = GetListGameObject(poolinglistType);
		
		// Remove null
		CheckList(TmpList);
		
		PoolingObject TmpPO = null;
		
		// Pre-warming skips the search so it always adds instances instead of returning pooled
		// ones.
		if(IsInit == false)
		{
			for(int i = 0; i < TmpList.Count; i++)
			{
				if(TmpList[i] != null)
				{
					// Reuse needs the name given at clone time, OnUse false, an inactive object,
					// and this manager as parent. An object handed out is unparented, so it is not
					// picked again until ReturnObjectToPooler re-parents it.
					if(string.Equals(fileName, TmpList[i].gameObject.name) == true &&
					   TmpList[i].OnUse == false &&
					   TmpList[i].gameObject.activeInHierarchy == false &&
					   TmpList[i].transform.parent == transform)
					{
						TmpPO = TmpList[i];
						break;
					}	
				}
			}
		}
		
		// Clone new one
		if(TmpPO == null)
		{
			PoolingObject POPre = null;
			// Manager_PrefabsInPlay is used alone when requested, with no fallback. Otherwise the
			// named asset bundle is tried first, and Resources is used when the bundle yields no
			// PoolingObject.
			if(OnUseManager_PrefabsInPlay == true)
			{
				POPre = Manager_PrefabsInPlay.instance.GetPrefabByName(fileName);
			}
			else
			{
				if(string.IsNullOrEmpty(assetbundleName) == false && Manager_AssetBundle.instance != null)
				{
					GameObject TmpGO = (GameObject) Manager_AssetBundle.instance.GetObject(assetbundleName, fileName, typeof(GameObject));

					if(TmpGO != null)
					{
						POPre = TmpGO.GetComponent<PoolingObject>();
					}
				}
				
				if(POPre == null)
				{
					string ResourcePath = string.Empty;
					// The Resources folder depends on the list type: for EffectsFast and a
					// fileName of Spark, the path is built from AssetBundle/PrefabInPlay/ and
					// Spark. A type not listed leaves the path empty, so nothing is loaded.
					switch(poolinglistType)
					{
						case PoolingListType.AIBullets:
						case PoolingListType.AIMuzzles:
						case PoolingListType.AICasings:
						case PoolingListType.EffectsFast:
						case PoolingListType.EffectsMiddle:
						case PoolingListType.EffectsSlow:
							ResourcePath = Mng_Text.CombineString(new string[] { "AssetBundle/PrefabInPlay/", fileName });
							break;
						case PoolingListType.AIs:
							ResourcePath = Mng_Text.CombineString(new string[] { "AssetBundle/AIs/", fileName });
							break;
						case PoolingListType.Players:
							ResourcePath = Mng_Text.CombineString(new string[] { "AssetBundle/Players/", fileName });
							break;
					}

					if(string.IsNullOrEmpty(ResourcePath) == false)
					{
						POPre = (PoolingObject) Resources.Load(ResourcePath, typeof(PoolingObject));
					}
				}
			}
			
			if(POPre != null)
			{
				if(IsInit == true)
				{
					SpawnPos = CVPlay.GetPositionOfPoolingObjects();
					SpawnRot = Quaternion.identity;
				}
				
				TmpPO = (PoolingObject) Instantiate(POPre, SpawnPos, SpawnRot);
				
				if(TmpPO != null)
				{
					TmpPO.IsTemporary = IsTemporary;
					TmpPO.Checked = true;
					// Unity gives clones a (Clone) suffix; renaming to fileName is what lets this
					// class's name comparisons find the instance again.
					TmpPO.gameObject.name = fileName;
					TmpList.Add(TmpPO);
				}
			}
		}
		
		if(TmpPO != null)
		{
			TmpPO.transform.position = SpawnPos;
			TmpPO.transform.rotation = SpawnRot;
			
			// A handed-out object is active, detached and in use. A pre-warmed one is inactive,
			// under this manager and idle, matching the reuse test above.
			if(IsInit == false)
			{
				TmpPO.gameObject.SetActive(true);
				TmpPO.transform.parent = null;
				TmpPO.OnUse = true;
			}
			else
			{
				TmpPO.gameObject.SetActive(false);
				TmpPO.transform.parent = transform;
				TmpPO.OnUse = false;
			}
			
			return TmpPO.gameObject;
		}
		
		// Null when no idle instance exists and no prefab could be loaded.
		return null;
	}
	
	// Do not use before initialization
	public GameObject GetGameObject(PoolingListType poolinglistType, string fileName, Vector3 SpawnPos, Quaternion SpawnRot, bool IsInit = false, bool IsTemporary = false, bool OnUseManager_PrefabsInPlay = true)
	{
		// Unlike the full overload, this one defaults to loading from Manager_PrefabsInPlay.
		return GetGameObject(poolinglistType, string.Empty, fileName, SpawnPos, SpawnRot, IsInit, IsTemporary, OnUseManager_PrefabsInPlay);
	}
	
	public GameObject GetGameObject(PoolingListType poolinglistType, string fileName, Vector3 SpawnPos)
	{
		// Resolves to the overload above, so the prefab comes from Manager_PrefabsInPlay.
		return GetGameObject(poolinglistType, fileName, SpawnPos, Quaternion.identity);
	}
	
	public GameObject GetGameObject(PoolingListType poolinglistType, string assetbundleName, string fileName, Vector3 SpawnPos)
	{
		// Resolves to the full overload with its defaults, so loading goes through the bundle and
		// then Resources, never Manager_PrefabsInPlay.
		return GetGameObject(poolinglistType, assetbundleName, fileName, SpawnPos, Quaternion.identity);
	}
	#endregion

	// private function
	#region Public Function
	private List<PoolingObject> GetListGameObject(PoolingListType poolinglistType)
	{
		// Any enum value not listed yields null.
		List<PoolingObject> Result = null;
		
		if(poolinglistType == PoolingListType.AIBullets)
		Result = listAIBullets;
		else if(poolinglistType == PoolingListType.AIMuzzles)
		Result = listAIMuzzles;
		else if(poolinglistType == PoolingListType.AICasings)
		Result = listAICasings;
		else if(poolinglistType == PoolingListType.EffectsFast)
		Result = listEffectsFast;
		else if(poolinglistType == PoolingListType.EffectsMiddle)
		Result = listEffectsMiddle;
		else if(poolinglistType == PoolingListType.EffectsSlow)
		Result = listEffectsSlow;
		else if(poolinglistType == PoolingListType.AIs)
		Result = listAIs;
		else if(poolinglistType == PoolingListType.Players)
		Result = listPlayers;
		
		return Result;
	}
	
	/// <summary>
	/// Removes null and destroyed entries; Unity's == null is true for destroyed objects. After
	/// each RemoveAt the scan restarts, because removal shifts later indexes. For [A, null, null,
	/// B], two passes remove one null each and a third pass ends the loop.
	/// </summary>
	private void CheckList(List<PoolingObject> listObjects)
	{
		if(listObjects == null) return;
		
		while(true)
		{
			bool IsFinished = true;
			
			for(int i = 0; i < listObjects.Count; i++)
			{
				bool IsSuspicion = false;
				
				if(listObjects[i] == null) IsSuspicion = true;
				
				if(IsSuspicion == true)
				{
					IsFinished = false;
					listObjects.RemoveAt(i);
					break;
				}
			}
			
			if(IsFinished == true) break;
		}
	}
	
	/// <summary>
	/// For every list, each object is returned to the pool, then destroyed if temporary, and
	/// CheckList prunes the list's null entries.
	/// </summary>
	public void ReturnAll()
	{
		for(int i = 0; i < listAIMuzzles.Count; i++)
		{
			ReturnObjectToPooler(listAIMuzzles[i]);
			CheckDestroy(listAIMuzzles[i]);
		}
		CheckList(listAIMuzzles);
		
		for(int i = 0; i < listAIBullets.Count; i++)
		{
		   ReturnObjectToPooler(listAIBullets[i]);
		   CheckDestroy(listAIBullets[i]);
		}
		CheckList(listAIBullets);
		
		for(int i = 0; i < listAICasings.Count; i++)
		{
			ReturnObjectToPooler(listAICasings[i]);
			CheckDestroy(listAICasings[i]);
		}
		CheckList(listAICasings);
		
		for(int i = 0; i < listEffectsFast.Count; i++)
		{
			ReturnObjectToPooler(listEffectsFast[i]);
			CheckDestroy(listEffectsFast[i]);
		}
		CheckList(listEffectsFast);
		
		for(int i = 0; i < listEffectsMiddle.Count; i++)
		{
			ReturnObjectToPooler(listEffectsMiddle[i]);
			CheckDestroy(listEffectsMiddle[i]);
		}
		CheckList(listEffectsMiddle);
		
		for(int i = 0; i < listEffectsSlow.Count; i++)
		{
			ReturnObjectToPooler(listEffectsSlow[i]);
			CheckDestroy(listEffectsSlow[i]);
		}
		CheckList(listEffectsSlow);
		
		for(int i = 0; i < listAIs.Count; i++)
		{
			ReturnObjectToPooler(listAIs[i]);
			CheckDestroy(listAIs[i]);
		}
		CheckList(listAIs);

		for(int i = 0; i < listPlayers.Count; i++)
		{
			ReturnObjectToPooler(listPlayers[i]);
			CheckDestroy(listPlayers[i]);
		}
		CheckList(listPlayers);
	}
	
	/// <summary>
	/// Clears Checked on every pooled object so IsCheckedObject can claim them again.
	/// </summary>
	public void UncheckAll()
	{
		for(int i = 0; i < listAIMuzzles.Count; i++)
		{
			if(listAIMuzzles[i] != null)
			{
				listAIMuzzles[i].Checked = false;
			}
		}
		
		for(int i = 0; i < listAIBullets.Count; i++)
		{
			if(listAIBullets[i] != null)
			{
				listAIBullets[i].Checked = false;
			}
		}
		
		for(int i = 0; i < listAICasings.Count; i++)
		{
			if(listAICasings[i] != null)
			{
				listAICasings[i].Checked = false;
			}
		}
		
		for(int i = 0; i < listEffectsFast.Count; i++)
		{
			if(listEffectsFast[i] != null)
			{
				listEffectsFast[i].Checked = false;
			}
		}
		
		for(int i = 0; i < listEffectsMiddle.Count; i++)
		{
			if(listEffectsMiddle[i] != null)
			{
				listEffectsMiddle[i].Checked = false;
			}
		}
		
		for(int i = 0; i < listEffectsSlow.Count; i++)
		{
			if(listEffectsSlow[i] != null)
			{
				listEffectsSlow[i].Checked = false;
			}
		}
		
		for(int i = 0; i < listAIs.Count; i++)
		{
			if(listAIs[i] != null)
			{
				listAIs[i].Checked = false;
			}
		}
		
		for(int i = 0; i < listPlayers.Count; i++)
		{
			if(listPlayers[i] != null)
			{
				listPlayers[i].Checked = false;
			}
		}
	}
	#endregion
}
