/*
 * Holds Inspector-assigned prefab references for the main scene and exposes them through a lazily
 * found singleton. The templates sit under PrefabParents, which Awake deactivates so they stay
 * hidden. GetGameObjectWithInstantiate maps a name to one template and returns an inactive copy.
 */
using UnityEngine;

public class Manager_PrefabsInMain : MonoBehaviour
{
	public GameObject PrefabParents;

	public LIC_Ranker Prefab_LIC_RankerInLeague;
	public LIC_Ranker Prefab_LIC_RankerInOther;
	public LIC_Ranker Prefab_LIC_RankerInRankEpisode;
	public LIC_BoxReward Prefab_LIC_BoxReward;

	public Dialogue_Box Prefab_Dialogue_Box;
	public PackedSprite Prefab_Effect_BulletMark;
	public GameObject Prefab_Effect_BulletMarkSmokeSmall;
	public GameObject Prefab_Effect_BulletMarkSmokeBig;

	public SlotEpisode Prefab_SlotEpisode;
	public Effect_PurchaseLight Prefab_Effect_PurchaseLight;

	public UI_DownloadAssetBundle Prefab_UI_DownloadAssetBundle;

	public Effect_UpArrow Prefab_Effect_UpArrow;

	private static Manager_PrefabsInMain s_Instance = null;
	public static Manager_PrefabsInMain instance
	{
		get
		{
			// Found with FindObjectOfType on first access and then cached; while none exists, it
			// returns null and searches again on the next access.
			if (s_Instance == null)
			{
				s_Instance = FindObjectOfType(typeof(Manager_PrefabsInMain)) as Manager_PrefabsInMain;
			}
			return s_Instance;
		}
	}

	void Awake()
	{
		PrefabParents.SetActive(false);
	}

	public GameObject GetGameObjectWithInstantiate(string strFile, Vector3 SpawnPos, Quaternion SpawnRot)
	{
		GameObject retValue = null;
		switch(strFile)
		{
			// Only this name is mapped to a template.
			case "UI_DownloadAssetBundle":
				retValue = Prefab_UI_DownloadAssetBundle.gameObject;
				break;
		}
		// The template is switched active before cloning so the clone's own active flag is on.
		// Only the clone is deactivated afterwards; the template stays active but hidden under the
		// inactive PrefabParents.
		retValue.SetActive(true);
		retValue = Instantiate(retValue, SpawnPos, SpawnRot) as GameObject;
		retValue.SetActive(false);
		return retValue;
	}

	public GameObject GetGameObjectWithInstantiate(string strFile, Vector3 SpawnPos)
	{
		return GetGameObjectWithInstantiate(strFile, SpawnPos, Quaternion.identity);
	}
}
