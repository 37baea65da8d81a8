/*
 * Sets up the chosen map at load and plays its ambient sound. SelectMapSection points the
 * pathfinding layer component at the game's layers, keeps one map section and destroys the rest,
 * and does the same for objects tied to a map index. PlayAmbienceAudio adds a looping 2D source
 * for the base clip and starts one coroutine per effect entry. Each coroutine plays its clip at
 * random intervals until the game ends. PauseOnOff and StopAmbienceAudio act on the looping source
 * only.
 */
using UnityEngine;
using System.Collections;

public class Mng_Map : MonoBehaviour {

private static Mng_Map s_Instance = null;
public static Mng_Map instance {
	get {
		// check!
		if(s_Instance == null) {
			s_Instance = FindObjectOfType(typeof(Mng_Map)) as Mng_Map;
		}
		return s_Instance;
	}
}

//------------------------------------------------------------------------------
// public Variables
[HideInInspector]public MapSection mapSection;

public MapSection[] mapSections;

public BelongObjectByMapIndex[] belongObjects;

// League - Terrain
public GameObject Pf_LeagueStageWall;

//------------------------------------------------------------------------------
// Ambience sound
public AudioClip AC_Ambience;
public AmbienceEffectData[] AmbienceEffectDatas;
private AudioSource AS_Ambience;

	//------------------------------------------------------------------------------
	void OnApplicationQuit() {
		// Drops the cached reference on quit; the next read of instance searches the scene again.
		s_Instance = null;
	}

//------------------------------------------------------------------------------
public void SelectMapSection(int TmpIndex) {
	// Pathfingding
	Apex.WorldGeometry.LayerMappingComponent LM_Component = FindObjectOfType(typeof(Apex.WorldGeometry.LayerMappingComponent)) as Apex.WorldGeometry.LayerMappingComponent;
	if(LM_Component != null) {
		LM_Component.staticObstacleLayer = Manager_Layer.instance.layer_GameWorld_Obstacle;
		LM_Component.terrainLayer = Manager_Layer.instance.layer_GameWorld_Terrain;
		LM_Component.unitLayer = Manager_Layer.instance.layer_GameWorld_Unit;
	}

	//Search index of using stage and assign space
	if(mapSections != null) {
		for(int i=0; i<this.mapSections.Length; i++) {
			// Only index TmpIndex survives. An index outside the array destroys every section and
			// leaves mapSection as it was.
			if(TmpIndex == i) {
				mapSection = mapSections[i];
				// AStarGrid_BuildingOptimization
				if(mapSection.gridComponent != null) {
					mapSection.gridComponent.InitInPlay();
				}
			} else {
				Destroy(mapSections[i].gameObject);
			}
		}
	}
	// do not access mapSections!
	this.mapSections = null;
	// mapSection is still null here if no section was ever chosen. A later call finds mapSections
	// null and keeps the current section.
	if(mapSection != null) {
		mapSection.Init();
	}

	// BelongObject
	if(belongObjects != null) {
		for(int i=0; i<belongObjects.Length; i++) {
			// check!
			if(belongObjects[i] != null && belongObjects[i].TmpGO != null) {
				// Same rule as the sections: the matching index is activated, and every other
				// entry's object is destroyed.
				if(TmpIndex == belongObjects[i].MapIndex) {
					belongObjects[i].TmpGO.SetActive(true);
				} else {
					Destroy(belongObjects[i].TmpGO);
				}
			}
		}
	}
}

//------------------------------------------------------------------------------
public void PlayAmbienceAudio() {
	if(AC_Ambience != null) {
		// Each call adds another AudioSource. spatialBlend 0 makes it 2D, and mute follows
		// Setting.OnAudioEffect as it is at this moment.
		AS_Ambience = gameObject.AddComponent<AudioSource>();
		AS_Ambience.clip = AC_Ambience;
		AS_Ambience.spatialBlend = 0f;
		AS_Ambience.loop = true;
		AS_Ambience.volume = 1f;
		AS_Ambience.playOnAwake = true;
		AS_Ambience.Play();
		if(Setting.OnAudioEffect == true) {
			AS_Ambience.mute = false;
		} else {
			AS_Ambience.mute = true;
		}
	}

	// for AmbienceEffectDatas
	if(AmbienceEffectDatas != null) {
		for(int i=0; i<AmbienceEffectDatas.Length; i++) {
			if(AmbienceEffectDatas[i] != null) {
				StartCoroutine(PlayAmbienceAudioInCoroutine(AmbienceEffectDatas[i]));
			}
		}
	}
}
//------------------------------------------------------------------------------
public void PauseOnOff(bool IsOn) {
	if(IsOn) {
		if(AS_Ambience != null) {
			AS_Ambience.Pause();
		}
	}
	else {
		if(AS_Ambience != null) {
			AS_Ambience.Play();
		}
	}
}	
//------------------------------------------------------------------------------
public void StopAmbienceAudio() {
	// Stops only the looping source; the effect coroutines keep playing until the game state is
	// End.
	if(AS_Ambience != null) {
		AS_Ambience.Stop();
	}
}	//------------------------------------------------------------------------------
private IEnumerator PlayAmbienceAudioInCoroutine(AmbienceEffectData AED) {
	// check!
	if(AED.AC_AmbienceEffect != null) {
		int LoopCount = 0;
		while(true) {
			float delayTime = 0f;
			// first time
			if(LoopCount <= 0) {
				// The first wait is drawn from 0 to IntervalTime_Max so the effects do not all
				// start together; later waits use the full Min to Max range.
				delayTime = Random.Range(0f, AED.IntervalTime_Max);
			} else {
				delayTime = Random.Range(AED.IntervalTime_Min, AED.IntervalTime_Max);
			}
			
			// A non-positive draw becomes 1 s, so Min = Max = 0 plays the effect every second.
			if(delayTime <= 0f)	delayTime = 1f;
			// Delay
			yield return new WaitForSeconds(delayTime);
			
			// check!
			if(GameManager.gameState == GameState.End) {
				// The state is checked only after each wait, so the loop ends within one interval
				// of the game reaching End and skips that pass's sound.
				break;
			}
			
			// Sound - AmbienceEffect
			Mng_Audios.instance.PlayOneShotAudio(AED.AC_AmbienceEffect, 1f, true);
			LoopCount++;
		}
	}
}
}//public class Mng_Map : MonoBehaviour {
//------------------------------------------------------------------------------
// Etc...
// AIArea
[System.Serializable]
public class AIArea {
	public MapArea Area;
	
	// Using Inspector!
	// prefs Save - False!
	[HideInInspector]public int AIIndex = -1;
}
[System.Serializable]
public class SniperArea {
	public bool OnTraining = false;
	public bool OnZombie = false;
	public MapArea spawnArea;
	public MapArea fightArea;
	
	[HideInInspector]public int AIIndex = -1;
}
//------------------------------------------------------------------------------
[System.Serializable]
public class BelongObjectByMapIndex {
	public GameObject TmpGO;
	/// <summary>
	/// SelectMapSection activates TmpGO when this equals the chosen index and destroys it
	/// otherwise.
	/// </summary>
	public int MapIndex;
}
//------------------------------------------------------------------------------
[System.Serializable]
public class AmbienceEffectData {
	public AudioClip AC_AmbienceEffect;
	/// <summary>
	/// Seconds between plays, drawn for each pass by PlayAmbienceAudioInCoroutine.
	/// </summary>
	public float IntervalTime_Min;
	public float IntervalTime_Max;
}
