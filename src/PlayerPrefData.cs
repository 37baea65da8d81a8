/*
 * Holds static helpers: index lookups into GameData's lists, and getters and setters for values
 * stored in PlayerPrefs. The setters in the Setting section treat 0 as off and any other value as
 * on. They update the matching Setting flag, mute or unmute audio sources on managers that exist
 * for the audio settings, and then store the value under its key.
 */
using UnityEngine;

public class PlayerPrefData : MonoBehaviour 
{
	#region Datas
	public static int GetCharacterIndex(int Type)
	{
		// Linear search returning the position of the first character whose Type matches, or -1
		// when none does. The other index lookups work the same way on their own lists, with
		// GetRuneIndex comparing Code.
		int Result = -1;
		for(int i = 0; i < GameData.characters.Count; i++)
		{
			if(Type == GameData.characters[i].Type.get())
			{
				Result = i;
				break;
			}
		}
		return Result;
	}
	
	public static int GetWeaponIndex(int Type)
	{
		int Result = -1;
		for(int i = 0; i < GameData.weapons.Count; i++)
		{
			if(Type == GameData.weapons[i].Type.get())
			{
				Result = i;
				break;
			}	
		}
		return Result;
	}
	
	public static int GetArmorIndex(int Type)
	{
		int Result = -1;
		for(int i = 0; i < GameData.armors.Count; i++)
		{
			if(Type == GameData.armors[i].Type.get())
			{
				Result = i;
				break;
			}
		}
		return Result;
	}
	
	public static int GetRuneIndex(int Code)
	{
		int Result = -1;
		for(int i = 0; i < GameData.runes.Count; i++)
		{
			if(Code == GameData.runes[i].Code.get())
			{
				Result = i;
				break;
			}
		}
		return Result;
	}

	public static int GetBulletIndex(int Type)
	{
		int Result = -1;
		for(int i = 0; i < GameData.bullets.Count; i++)
		{
			if(Type == GameData.bullets[i].Type.get())
			{
				Result = i;
				break;
			}
		}
		return Result;
	}
	#endregion

	#region Graphic
	public static int GetStateShowAnimClearStage()
	{
		return PlayerPrefs.GetInt("ShowAnimClearStage", (int) 0);
	}
	
	public static void SetStateShowAnimClearStage(int TmpState)
	{
		PlayerPrefs.SetInt("ShowAnimClearStage", TmpState);
	}
	#endregion

	#region Controller Type
	public static int GetControllerType()
	{
		return PlayerPrefs.GetInt("ControllerType", (int) 0);
	}
	
	public static void SetControllerType(int TmpState)
	{
		PlayerPrefs.SetInt("ControllerType", TmpState);
	}
	#endregion
	
	#region Setting
	public static int GetStateAudioBGM()
	{
		// Missing keys default to 1, so background music starts on. Effect, blood and vibration
		// default to 1 as well, while save data fee, controller type, clear-stage animation and
		// intro movie default to 0.
		return PlayerPrefs.GetInt("StateAudioBGM", (int) 1);
	}
	
	public static void SetStateAudioBGM(int TmpState)
	{
		// The live music source is muted at once only when the audio manager exists; the flag and
		// stored value are updated either way.
		if(Mng_Audios.instance != null)
		{
			if(TmpState == 0) // off
			{
				Mng_Audios.instance.AS_BGM.mute = true;
			}
			else // on
			{
				Mng_Audios.instance.AS_BGM.mute = false;
			}
		}

		if(TmpState == 0)
		{
			Setting.OnAudioBGM = false;
		}
		else
		{
			Setting.OnAudioBGM = true;
		}

		PlayerPrefs.SetInt("StateAudioBGM", TmpState);
	}
	
	public static int GetStateAudioEffect()
	{
		return PlayerPrefs.GetInt("StateAudioEffect", (int) 1);
	}
	
	public static void SetStateAudioEffect(int TmpState)
	{
		// The ambience source is made by the first PlayAmbience, which mutes it by this setting; before
		// any match there is none to mute.
		if(Mng_Audios.instance != null && Mng_Audios.instance.AS_Ambience != null)
		{
			if(TmpState == 0) // off
			{
				Mng_Audios.instance.AS_Ambience.mute = true;
			}
			else // on
			{
				Mng_Audios.instance.AS_Ambience.mute = false;
			}
		}
		
		if(TmpState == 0)
		{
			Setting.OnAudioEffect = false;
		}
		else
		{
			Setting.OnAudioEffect = true;
		}

		// The helicopter background loop and low-health alert follow the effect setting, each only
		// when its manager exists.
		if(Manager_Helicopter.instance != null)
		{
			if(TmpState == 0)
			{
				Manager_Helicopter.instance.AS_BG.mute = true;
			}
			else
			{
				Manager_Helicopter.instance.AS_BG.mute = false;
			}
		}

		if(Mng_Effect.instance != null)
		{
			if(TmpState == 0)
			{
				Mng_Effect.instance.AS_AlertLowHealth.mute = true;
			}
			else
			{
				Mng_Effect.instance.AS_AlertLowHealth.mute = false;
			}
		}
		
		PlayerPrefs.SetInt("StateAudioEffect", TmpState);
	}
	
	public static int GetStateBlood()
	{
		return PlayerPrefs.GetInt("StateBlood", (int) 1);
	}
	
	public static void SetStateBlood(int TmpState)
	{
		if(TmpState == 0) // off
		{
			Setting.OnBlood = false;
		}
		else // on
		{
			Setting.OnBlood = true;
		}

		PlayerPrefs.SetInt("StateBlood", TmpState);
	}
	
	public static int GetStateSaveDataFee()
	{
		return PlayerPrefs.GetInt("StateSaveDataFee", (int) 0);
	}
	
	public static void SetStateSaveDataFee(int TmpState)
	{
		if(TmpState == 0)
		{
			Setting.OnSaveDataFee = false;
		}
		else
		{
			Setting.OnSaveDataFee = true;
		}
		
		PlayerPrefs.SetInt("StateSaveDataFee", TmpState);
	}
	
	public static int GetStateVibration()
	{
		return PlayerPrefs.GetInt("StateVibration", (int) 1);
	}
	
	public static void SetStateVibration(int TmpState)
	{
		if(TmpState == 0)
		{
			Setting.OnVibration = false;
		}
		else
		{
			Setting.OnVibration = true;
		}
		
		PlayerPrefs.SetInt("StateVibration", TmpState);
	}
	#endregion
	
	#region Movies
	public static int GetStateMovieIntro()
	{
		return PlayerPrefs.GetInt("MovieIntro", (int) 0);
	}
	
	public static void SetStateMovieIntro(int TmpState)
	{
		PlayerPrefs.SetInt("MovieIntro", TmpState);
	}
	#endregion
}
