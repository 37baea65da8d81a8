/*
 * Collects every PoolingObject under PrefabParents once, at Awake or on an earlier Init call, and
 * returns them by GameObject name.
 */
using UnityEngine;

public class Manager_PrefabsInPlay : MonoBehaviour
{
	public GameObject PrefabParents;
	public PoolingObject[] PrefabList;

	public bool OnInit = false;

	private static Manager_PrefabsInPlay s_Instance = null;
	public static Manager_PrefabsInPlay instance
	{
		get
		{
			if (s_Instance == null)
			{
				s_Instance = FindObjectOfType(typeof(Manager_PrefabsInPlay)) as Manager_PrefabsInPlay;
			}
			return s_Instance;
		}
	}

	void Awake()
	{
		Init();
	}

	public void Init()
	{
		if(OnInit)
			return;
		OnInit = true;

		// The parent is shown only while collecting, then hidden again so the templates stay
		// invisible. Passing true to GetComponentsInChildren also includes inactive children.
		PrefabParents.SetActive(true);
		PrefabList = PrefabParents.GetComponentsInChildren<PoolingObject>(true);

		PrefabParents.SetActive(false);
	}

	public PoolingObject GetPrefabByName(string strPrefabName)
	{
		PoolingObject retValue = null;
		if(PrefabList != null)
			for(int i=0; i<PrefabList.Length; i++)
			{
				if(PrefabList[i] != null)
				{
					// Names must match exactly, including case; the first match wins, and an
					// unknown name returns null.
					if(string.Equals(PrefabList[i].name, strPrefabName))
					{
						retValue = PrefabList[i];
						break;
					}
						
				}
			}

		return retValue;
	}
}
