/*
 * Plays short sound effects from two pools of OneShot_Audio instances, plus one looping background
 * track and one looping ambience track, all on a single scene object reached through the lazily
 * created instance property. The kill pool limits how many sounds may be active at once and calls
 * Die on the one taken least recently when the limit is hit. The plain pool reuses any inactive
 * entry and otherwise grows. Each play method picks a pool, gets a clip from Manager_Resources or
 * passes a name, and calls Init on the pooled instance. BGM and ambience remember the last type
 * requested, so asking again for the same type changes nothing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Mng_Audios : MonoBehaviour
{
	private static Mng_Audios s_Instance = null;
	/// <summary>
	/// Returns null when the application is not playing. Otherwise it looks for an existing
	/// component first and only creates a new GameObject when none is found.
	/// </summary>
	public static Mng_Audios instance
	{
		get
		{
			if(Application.isPlaying == true)
			{
				if(s_Instance == null)
				{
					s_Instance = FindObjectOfType(typeof(Mng_Audios)) as Mng_Audios;

					if(s_Instance == null)
					{
						GameObject obj = new GameObject("Mng_Audios");
						// AddComponent runs Awake at once, which builds 20 and 20 pooled entries.
						// The call below then clears both lists and refills them with 5 and 5,
						// leaving MaxAudioCount at 5.
						s_Instance = obj.AddComponent(typeof(Mng_Audios)) as Mng_Audios;

						s_Instance.InitPoolListOneShotAudio(5, 5);
					}
				}
			}

			return s_Instance;
		}
	}

	void OnApplicationQuit()
	{
		// Clears the cached reference, so the next access during play searches the scene again.
		s_Instance = null;
	}

	public OneShot_Audio Pf_OneShotAudio = null;
	/// <summary>
	/// Kept in order of use: an entry is moved to index 0 when it is handed out, so the entry
	/// nearest the end was taken least recently.
	/// </summary>
	public List<OneShot_Audio> listPooledOneShotAudioKill = new List<OneShot_Audio>();
	/// <summary>
	/// New entries are appended and are never reordered, so there is no limit on how many can play
	/// at once.
	/// </summary>
	public List<OneShot_Audio> listPooledOneShotAudio = new List<OneShot_Audio>();
	/// <summary>
	/// True only while InitPoolListOneShotAudio runs. It makes both getters skip reuse and always
	/// create a new instance.
	/// </summary>
	private bool OnInit = false;
	/// <summary>
	/// Limit on active entries in the kill pool before the least recently taken one gets Die.
	/// </summary>
	private int MaxAudioCount = 0;
	public AudioSource AS_BGM = null;
	/// <summary>
	/// Handle to the running fade-out, kept so StopBGM can cancel it before a new track starts.
	/// </summary>
	private Coroutine FadeBGMCoroutine = null;
	public AudioSource AS_Ambience = null;
	/// <summary>
	/// Set to BGMType.Off whenever BGM is stopped, so any later PlayBGM request counts as a change.
	/// </summary>
	public BGMType LastPlayBGM;
	public AmbienceType LastAmbienceType;

	void Awake()
	{
		LastPlayBGM = BGMType.Off;

		InitPoolListOneShotAudio(20, 20);
	}

	/// <summary>
	/// Loads the prefab from Resources only once. Each refill clears a list and creates the given
	/// number of new instances.
	/// </summary>
	public void InitPoolListOneShotAudio(int TmpMaxAudioCount, int PoolingAudioCount)
	{
		if(Pf_OneShotAudio == null)
		{
			Pf_OneShotAudio = Resources.Load("Prefabs/Etc/OneShot_Audio", typeof(OneShot_Audio)) as OneShot_Audio;
		}

		MaxAudioCount = TmpMaxAudioCount;

		OnInit = true;

		listPooledOneShotAudioKill.Clear();
		for(int iPoolingObjectIndex = 0; iPoolingObjectIndex < MaxAudioCount; iPoolingObjectIndex++)
		{
			GetPooledOneShotAudioKill();
		}

		listPooledOneShotAudio.Clear();
		for(int iPoolingObjectIndex = 0; iPoolingObjectIndex < PoolingAudioCount; iPoolingObjectIndex++)
		{
			GetPooledOneShotAudio();
		}

		OnInit = false;
	}

	/// <summary>
	/// Outside init, the first pass scans from the back and counts active entries, remembering the
	/// rearmost active one. The second pass takes the rearmost inactive entry other than that one
	/// and moves it to the front. Example with MaxAudioCount 5 and five entries that are all
	/// active: the count reaches 5, index 4 gets Die, and because index 4 is skipped in the second
	/// pass a sixth instance is created.
	/// </summary>
	private OneShot_Audio GetPooledOneShotAudioKill()
	{
		OneShot_Audio GetOneShotAudio = null;
		
		if(OnInit == false)
		{
			// 순차 확인
			int FirstActiveIndex = -1;
			int ActiveAudioCount = 0;
			for(int iOneShotAudioIndex = listPooledOneShotAudioKill.Count - 1; iOneShotAudioIndex >= 0; iOneShotAudioIndex--)
			{
				if(listPooledOneShotAudioKill[iOneShotAudioIndex].gameObject.activeInHierarchy == true)
				{
					if(ActiveAudioCount <= 0)
					{
						FirstActiveIndex = iOneShotAudioIndex;
					}

					ActiveAudioCount++;

					if(ActiveAudioCount >= MaxAudioCount)
					{
						break;
					}
				}
			}

			// Both conditions are needed because FirstActiveIndex stays -1 when no entry is
			// active.
			if(ActiveAudioCount >= MaxAudioCount && FirstActiveIndex >= 0)
			{
				listPooledOneShotAudioKill[FirstActiveIndex].Die();
			}

			for(int iOneShotAudioIndex = listPooledOneShotAudioKill.Count - 1; iOneShotAudioIndex >= 0; iOneShotAudioIndex--)
			{
				// The later search treats inactive objects as free, so an entry that is still
				// active is never taken here.
				if(listPooledOneShotAudioKill[iOneShotAudioIndex].gameObject.activeInHierarchy == false && FirstActiveIndex != iOneShotAudioIndex)
				{
					GetOneShotAudio = listPooledOneShotAudioKill[iOneShotAudioIndex];
					listPooledOneShotAudioKill.RemoveAt(iOneShotAudioIndex);
					listPooledOneShotAudioKill.Insert(0, GetOneShotAudio);

					break;
				}
			}
		}

		if(GetOneShotAudio == null)
		{
			GetOneShotAudio = Instantiate(Pf_OneShotAudio, CVPlay.GetPositionOfPoolingObjects(), Quaternion.identity) as OneShot_Audio;
			GetOneShotAudio.transform.parent = transform;
			// The count is read before the insert, so the names follow creation order (0, 1,
			// 2...), not list position.
			GetOneShotAudio.name = Mng_Text.CombineString(new string[] {"Audio_Kill_", listPooledOneShotAudioKill.Count.ToString()});
			listPooledOneShotAudioKill.Insert(0, GetOneShotAudio);

			// During init each new instance gets Die, so pre-filled entries start in the state the
			// reuse search looks for.
			if(OnInit == true)
			{
				GetOneShotAudio.Die();
			}
		}

		return GetOneShotAudio;
	}

	private OneShot_Audio GetPooledOneShotAudio()
	{
		OneShot_Audio GetOneShotAudio = null;

		if(OnInit == false)
		{
			// Takes the rearmost inactive entry but leaves it where it is. It is not moved the way
			// kill-pool entries are.
			for(int iObjIndex = listPooledOneShotAudio.Count - 1; iObjIndex >= 0; iObjIndex--)
			{
				if(listPooledOneShotAudio[iObjIndex].gameObject.activeInHierarchy == false)
				{
					GetOneShotAudio = listPooledOneShotAudio[iObjIndex];
					
					break;
				}
			}
		}

		if(GetOneShotAudio == null)
		{
			GetOneShotAudio = Instantiate(Pf_OneShotAudio, CVPlay.GetPositionOfPoolingObjects(), Quaternion.identity) as OneShot_Audio;
			GetOneShotAudio.transform.parent = transform;
			GetOneShotAudio.name = Mng_Text.CombineString(new string[] {"Audio_", listPooledOneShotAudio.Count.ToString()});
			listPooledOneShotAudio.Add(GetOneShotAudio);

			if(OnInit == true)
			{
				GetOneShotAudio.Die();
			}
		}

		return GetOneShotAudio;
	}

	/// <summary>
	/// Maps each UI effect to a clip name in the "audio_default" bundle at full volume, except
	/// ADVideo, which plays at 0.5. CoinLeague reuses the UI_Coin clip.
	/// </summary>
	public void PlayOneShotAudioInMain(AudioEffectInMain TmpAudioEffectInMain, bool KillFirstAudio = true)
	{
		if(Setting.OnAudioEffect == false)
		{
			return;
		}

		string AudioName = string.Empty;
		float AudioVolum = 1.0f;

		switch(TmpAudioEffectInMain)
		{
			case AudioEffectInMain.Click_BtnOn :
				AudioName = "UI_Click_BtnOn";
				break;
			case AudioEffectInMain.Click_BtnOff :
				AudioName = "UI_Click_BtnOff";
				break;
			case AudioEffectInMain.TextTyping :
				AudioName = "UI_TextTyping";
				break;
			case AudioEffectInMain.Gold :
				AudioName = "UI_Gold";
				break;
			case AudioEffectInMain.Cash :
				AudioName = "UI_Cash";
				break;
			case AudioEffectInMain.Coin :
				AudioName = "UI_Coin";
				break;
			case AudioEffectInMain.CoinLeague :
				AudioName = "UI_Coin";
				break;
			case AudioEffectInMain.EquipMain :
				AudioName = "UI_EquipMain";
				break;
			case AudioEffectInMain.UnequipMain :
				AudioName = "UI_UnequipMain";
				break;
			case AudioEffectInMain.PartsRemove :
				AudioName = "UI_PartsRemove";
				break;
			case AudioEffectInMain.PartsProgress :
				AudioName = "UI_PartsProgress";
				break;
			case AudioEffectInMain.Show_Item0 :
				AudioName = "UI_Show_Item0";
				break;
			case AudioEffectInMain.Show_Item1 :
				AudioName = "UI_Show_Item1";
				break;
			case AudioEffectInMain.Show_RuneSlots :
				AudioName = "UI_Show_RuneSlots";
				break;
			case AudioEffectInMain.UpgradeMain :
				AudioName = "UI_UpgradeMain";
				break;
			case AudioEffectInMain.Stamp :
				AudioName = "UI_Stamp";
				break;
			case AudioEffectInMain.SpecialStageType :
				AudioName = "UI_SpecialStageType";
				break;
			case AudioEffectInMain.BossProfile :
				AudioName = "UI_BossProfile";
				break;
			case AudioEffectInMain.StageClearFire :
				AudioName = "Play_Player_SniperGun_Fire";
				break;
			case AudioEffectInMain.StageClearCasing :
				// Random.Range with ints excludes the upper bound, so this picks one of Casing_0
				// to Casing_3.
				AudioName = Mng_Text.CombineString(new string[] {"Play_Player_SniperGun_Casing_", UnityEngine.Random.Range(0, 4).ToString()});
				break;
			case AudioEffectInMain.GetReward :
				AudioName = "UI_GetReward";
				break;
			case AudioEffectInMain.Achievement :
				AudioName = "UI_Achievement";
				break;
			case AudioEffectInMain.ScrollList_Stage :
				AudioName = "UI_ScrollList_Stage";
				break;
			case AudioEffectInMain.PurchaseBox_Appear :
				AudioName = "UI_PurchaseBox_Appear";
				break;
			case AudioEffectInMain.PurchaseBox_Unlock_0 :
				AudioName = "UI_PurchaseBox_Unlock_0";
				break;
			case AudioEffectInMain.PurchaseBox_Unlock_1 :
				AudioName = "UI_PurchaseBox_Unlock_1";
				break;
			case AudioEffectInMain.PurchaseBox_Open :
				AudioName = "UI_PurchaseBox_Open";
				break;
			case AudioEffectInMain.FindPlayer :
				AudioName = "UI_FindPlayer";
				break;
			case AudioEffectInMain.LeaguePoint :
				AudioName = "UI_LeaguePoint";
				break;
			case AudioEffectInMain.LevelUp :
				AudioName = "UI_LevelUp";
				break;
			case AudioEffectInMain.ADVideo :
				AudioName = "UI_ADVideo";
				AudioVolum = 0.5f;
				break;
			case AudioEffectInMain.CanNot :
				AudioName = "UI_CanNot";
				break;
		}

		PlayOneShotAudioWithAssetBundle(AudioName, AudioVolum, KillFirstAudio, "audio_default");
	}

	/// <summary>
	/// Both overloads load from the "audio_play" bundle. This one always plays at volume 1.
	/// </summary>
	public void PlayOneShotAudioInPlay(string fileName, bool KillFirstAudio)
	{
		PlayOneShotAudioWithAssetBundle(fileName, 1, KillFirstAudio, "audio_play");
	}

	public void PlayOneShotAudioInPlay(string fileName, float volume, bool KillFirstAudio = true)
	{
		PlayOneShotAudioWithAssetBundle(fileName, volume, KillFirstAudio, "audio_play");
	}

	public void PlayOneShotAudioDelayWithAssetBundleInPlay(string fileName, float volume, float delay, bool KillFirstAudio = true)
	{
		PlayOneShotAudioDelayWithAssetBundle(fileName, volume, delay, KillFirstAudio, "audio_play");
	}
	/// <summary>
	/// The effect setting is checked before a pool entry is taken, so a muted call does not move or
	/// kill anything.
	/// </summary>
	public void PlayOneShotAudioWithAssetBundle(string fileName, float volume, bool KillFirstAudio, string assetbundleName)
	{
		if(Setting.OnAudioEffect == false)
		{
			return;
		}

		OneShot_Audio SetOneShotAudio = null;

		if(KillFirstAudio == true)
		{
			SetOneShotAudio = GetPooledOneShotAudioKill();
		}
		else
		{
			SetOneShotAudio = GetPooledOneShotAudio();
		}

		var AudioClip = Manager_Resources.instance.GetAudioClip(fileName, assetbundleName);

		SetOneShotAudio.Init(AudioClip, volume);
	}

	/// <summary>
	/// The setting is checked here when the sound is scheduled, and again when it fires, through
	/// PlayOneShotAudioWithAssetBundle.
	/// </summary>
	public void PlayOneShotAudioDelayWithAssetBundle(string fileName, float volume, float delay, bool KillFirstAudio, string assetbundleName)
	{
		if(Setting.OnAudioEffect == false)
		{
			return;
		}

		StartCoroutine( PlayOneShotAudioDelayWithAssetBundleInCoroutine(fileName, volume, delay, KillFirstAudio, assetbundleName) );
	}

	private IEnumerator PlayOneShotAudioDelayWithAssetBundleInCoroutine(string fileName, float volume, float delay, bool KillFirstAudio, string assetbundleName)
	{
		// With a delay of zero or less, nothing is yielded, so the sound plays right away inside
		// StartCoroutine.
		if(delay > 0.0f)
		{
			yield return new WaitForSeconds( delay );
		}

		PlayOneShotAudioWithAssetBundle(fileName, volume, KillFirstAudio, assetbundleName);
	}

	public void PlayOneShotAudio(string TmpStr, bool KillFirstAudio)
	{
		if(Setting.OnAudioEffect == false)
		{
			return;
		}

		OneShot_Audio SetOneShotAudio = null;

		if(KillFirstAudio == true)
		{
			SetOneShotAudio = GetPooledOneShotAudioKill();
		}
		else
		{
			SetOneShotAudio = GetPooledOneShotAudio();
		}

		// Passes the name itself. OneShot_Audio.Init resolves the sound from it, not
		// Manager_Resources.
		SetOneShotAudio.Init(TmpStr, 1.0f);
	}

	public void PlayOneShotAudio(string TmpStr, float volume, bool KillFirstAudio)
	{
		if(Setting.OnAudioEffect == false)
		{
			return;
		}

		OneShot_Audio SetOneShotAudio = null;

		if(KillFirstAudio == true)
		{
			SetOneShotAudio = GetPooledOneShotAudioKill();
		}
		else
		{
			SetOneShotAudio = GetPooledOneShotAudio();
		}

		SetOneShotAudio.Init(TmpStr, volume);
	}

	public void PlayOneShotAudio(AudioClip TmpAudioClip, float volume, bool KillFirstAudio)
	{
		if(Setting.OnAudioEffect == false)
		{
			return;
		}

		OneShot_Audio SetOneShotAudio = null;

		if(KillFirstAudio == true)
		{
			SetOneShotAudio = GetPooledOneShotAudioKill();
		}
		else
		{
			SetOneShotAudio = GetPooledOneShotAudio();
		}

		SetOneShotAudio.Init(TmpAudioClip, volume);
	}
	
	/// <summary>
	/// Unlike the other play methods, this one does not check Setting.OnAudioEffect. It always
	/// plays and returns the instance so the caller can keep working with it.
	/// </summary>
	public OneShot_Audio PlayOneShotAudioReturnOneShotAudio(AudioClip TmpAudioClip, float volume, bool KillFirstAudio)
	{
		OneShot_Audio SetOneShotAudio = null;

		if(KillFirstAudio == true)
		{
			SetOneShotAudio = GetPooledOneShotAudioKill();
		}
		else
		{
			SetOneShotAudio = GetPooledOneShotAudio();
		}

		SetOneShotAudio.Init(TmpAudioClip, volume);

		return SetOneShotAudio;
	}

	/// <summary>
	/// No setting check at schedule time. PlayOneShotAudio checks it only when the delay ends.
	/// </summary>
	public void PlayOneShotAudioWidhDelay(string TmpStr, float volume, float delay, bool KillFirstAudio)
	{
		StartCoroutine( PlayOneShotAudioWidhDelayInCoroutine(TmpStr, volume, delay, KillFirstAudio) );
	}

	private IEnumerator PlayOneShotAudioWidhDelayInCoroutine(string TmpStr, float volume, float delay, bool KillFirstAudio)
	{
		if(delay > 0.0f)
		{
			yield return new WaitForSeconds( delay );
		}

		PlayOneShotAudio(TmpStr, volume, KillFirstAudio);
	}

	// BGM
	public void PlayBGM(BGMType TmpBGMType, bool Play = true, int TmpBGMIndex = 0)
	{
		if(AS_BGM == null)
		{
			AS_BGM = gameObject.AddComponent<AudioSource>();
			AS_BGM.loop = true;
			AS_BGM.volume = 0.25f;
			AS_BGM.playOnAwake = false;
		}

		if(TmpBGMType != LastPlayBGM)
		{
			// StopBGM without fade also cancels any running fade coroutine, which would otherwise
			// keep lowering the volume and set the new clip to null.
			StopBGM();

			// Mute follows the BGM setting, so a muted track still loads and keeps playing
			// silently.
			if(Setting.OnAudioBGM == true)
			{
				AS_BGM.mute = false;
			}
			else
			{
				AS_BGM.mute = true;
			}

			float AudioVolum = 0.0f;
			string assetbundleName = string.Empty;
			string audioName = string.Empty;

			switch(TmpBGMType)
			{
				case BGMType.MainUI :
					audioName = "BGM_Main";
					AudioVolum = 0.2f;
					break;

				case BGMType.InPlay_Mission :
					assetbundleName = "audio_play";
					// The index is appended directly, for example TmpBGMIndex 2 gives
					// "BGM_Mission2".
					audioName = Mng_Text.CombineString(new string[] {"BGM_Mission", TmpBGMIndex.ToString()});
					AudioVolum = 0.1f;
					break;

				case BGMType.InPlay_Boss :
					assetbundleName = "audio_play";
					audioName = "BGM_Boss";
					AudioVolum = 0.2f;
					break;
			}

			AS_BGM.volume = AudioVolum;
			AS_BGM.loop = true;

			// Only MainUI has no bundle name, so it loads from Resources under "Audio/". Mission
			// and boss tracks come from the "audio_play" bundle.
			if(string.IsNullOrEmpty(assetbundleName) == false)
			{
				AS_BGM.clip = Manager_Resources.instance.GetAudioClip(audioName, assetbundleName);
			}
			else
			{
				AS_BGM.clip = Resources.Load(Mng_Text.CombineString(new string[] {"Audio/", audioName}), typeof(AudioClip)) as AudioClip;
			}

			if(Play == true)
			{
				AS_BGM.playOnAwake = true;

				PlayBGM();
			}
			else
			{
				// With Play false the clip stays loaded and LastPlayBGM is still recorded, so the
				// parameterless PlayBGM can start it later without reloading.
				AS_BGM.playOnAwake = false;
			}
		}

		LastPlayBGM = TmpBGMType;
	}

	public void PlayBGM()
	{
		if(AS_BGM != null && AS_BGM.clip != null)
		{
			AS_BGM.Play();
		}
	}

	/// <summary>
	/// LastPlayBGM is reset first, even when fading, so a PlayBGM call during the fade is treated
	/// as a change and stops the fade.
	/// </summary>
	public void StopBGM(bool FadeOut = false)
	{
		LastPlayBGM = BGMType.Off;

		if(FadeBGMCoroutine != null)
		{
			StopCoroutine(FadeBGMCoroutine);
			FadeBGMCoroutine = null;
		}

		if(FadeOut == false)
		{
			if(AS_BGM != null)
			{
				if(AS_BGM.isPlaying == true)
				{
					AS_BGM.Stop();
				}
				AS_BGM.clip = null;
			}
		}
		else
		{
			FadeBGMCoroutine = StartCoroutine( StopBGMInCoroutine() );
		}
	}

	private IEnumerator StopBGMInCoroutine()
	{
		if(AS_BGM != null)
		{
			if(AS_BGM.isPlaying == true)
			{
				float AnimTime = 0.5f;

				// The fade speed is derived from the current volume so the fade takes about
				// AnimTime, for example 0.2 / 0.5 = 0.4 per second. The volume ends at or below
				// zero, and PlayBGM sets it again when a new type starts.
				float Speed = AS_BGM.volume / AnimTime;
				while(true)
				{
					AS_BGM.volume -= Speed * Time.deltaTime;

					if(AS_BGM.volume > 0.0f)
					{
						yield return new WaitForFixedUpdate();
					}
					else
					{
						break;
					}
				}

				AS_BGM.Stop();
			}
			AS_BGM.clip = null;
		}
	}

	// Ambience
	public void PlayAmbience(AmbienceType TmpAmbienceType)
	{
		if(AS_Ambience == null)
		{
			AS_Ambience = gameObject.AddComponent<AudioSource>();
			AS_Ambience.playOnAwake = false;
		}

		// Same-type requests keep the current loop playing. A different type stops the old loop,
		// loads the new clip from its asset bundle and starts it at once.
		if(TmpAmbienceType != LastAmbienceType)
		{
			StopAmbience();

			// Ambience is muted by the sound-effect setting, not the BGM setting.
			if(Setting.OnAudioEffect == true)
			{
				AS_Ambience.mute = false;
			}
			else
			{
				AS_Ambience.mute = true;
			}

			float AudioVolum = 1.0f;
			string assetbundleName = string.Empty;
			string audioName = string.Empty;

			switch(TmpAmbienceType)
			{
				case AmbienceType.Training :
					assetbundleName = "audio_default";
					audioName = "Ambiance_Training";
					AudioVolum = 1.0f;
					break;
				
				case AmbienceType.Harlem :
					assetbundleName = "boss_0";
					audioName = "Ambiance_Episode_0";
					AudioVolum = 0.125f;
					break;

				case AmbienceType.Airport :
					assetbundleName = "boss_1";
					audioName = "Ambiance_Episode_1";
					AudioVolum = 1.0f;
					break;

				case AmbienceType.Mine :
					assetbundleName = "boss_2";
					audioName = "Ambiance_Episode_2";
					AudioVolum = 0.5f;
					break;
			}

			AS_Ambience.volume = AudioVolum;
			AS_Ambience.playOnAwake = true;
			AS_Ambience.loop = true;
			AS_Ambience.clip = Manager_Resources.instance.GetAudioClip(audioName, assetbundleName);
			AS_Ambience.Play();
		}

		LastAmbienceType = TmpAmbienceType;
	}

	public void StopAmbience()
	{
		// Resetting to Off makes any later PlayAmbience call count as a change and reload its
		// clip.
		LastAmbienceType = AmbienceType.Off;

		if(AS_Ambience != null)
		{
			if(AS_Ambience.isPlaying == true)
			{
				AS_Ambience.Stop();
			}
			AS_Ambience.clip = null;
		}
	}
}
