/*
 * Single-use sound player that persists across scene loads: Init stops any current sound, sets the
 * clip from a Resources path or a given clip, activates and plays it, and Die resets it and parks
 * it, inactive, under Mng_Audios half a second after the clip ends. A missing clip goes straight
 * to Die.
 */
using UnityEngine;
using System.Collections;

public class OneShot_Audio : MonoBehaviour 
{
	public AudioSource EffectAudioSource;

	void Start()
	{
		DontDestroyOnLoad(gameObject);
	}

	public void Init(string TmpStr, float Volume)
	{
		EffectAudioSource.volume = Volume;
		// The path-only overload leaves the volume from the previous use.
		Init(TmpStr);
	}

	public void Init(string TmpStr)
	{
		if(EffectAudioSource.isPlaying)
		{
			EffectAudioSource.Stop();
		}

		EffectAudioSource.clip = Resources.Load(TmpStr, typeof(AudioClip)) as AudioClip;
		
		gameObject.SetActive(true);

		PlayAudio();
	}
	
	public void Init(AudioClip audioClip, float Volume = 1f)
	{
		if(EffectAudioSource.isPlaying)
		{
			EffectAudioSource.Stop();
		}

		EffectAudioSource.volume = Volume;
		EffectAudioSource.clip = audioClip;
		
		gameObject.SetActive(true);
		
		PlayAudio();
	}

	void PlayAudio()
	{
		if(EffectAudioSource.clip != null)
		{
			EffectAudioSource.pitch = 1f;
			EffectAudioSource.Play();
			
			StartCoroutine(PlayAudioInCoroutine(EffectAudioSource.clip.length));
		}
		else	Die();
	}
	
	IEnumerator PlayAudioInCoroutine(float playTime)
	{
		yield return new WaitForSeconds(playTime + 0.5f);

		Die();
	}

	public void Die()
	{
		EffectAudioSource.pitch = 1f;
		EffectAudioSource.Stop();
		EffectAudioSource.clip = null;
		
		if(Mng_Audios.instance != null)
		{
			transform.parent = Mng_Audios.instance.transform;
			transform.localPosition = Vector3.zero;
		}
		
		gameObject.SetActive(false);
	}
}
