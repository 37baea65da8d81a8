/*
 * Sets the object's UnityText to the translation of key when it first starts, and again on enable
 * whenever the language has changed since the last successful localize.
 */
using UnityEngine;
using UnityEngine.UI;

public class UILocalize : MonoBehaviour
{
	public string key;
	
	bool OnInit = false;
	Language lastLanguage;
	
	void Start()
	{
		if(!OnInit)
		{
			Localize();
		}
	}
	
	void OnEnable()
	{
		if(Localization.instance != null)
		{
			if(lastLanguage != Localization.instance.currentLanguage || !OnInit)
			{
				Localize();
			}
		}
	}
	
	public void Localize()
	{
		if(string.IsNullOrEmpty(key))
			return;
		
		// Without a Localization instance nothing is marked done, so the next Start or OnEnable
		// tries again.
		if(Localization.instance != null)
		{
			OnInit = true;
			lastLanguage = Localization.instance.currentLanguage;
			
			string strTextKey = string.IsNullOrEmpty(key) ? string.Empty : Localization.instance.Get(key);
			
			UnityText Unitytext = gameObject.GetComponent<UnityText>();
			
			if(Unitytext != null)
			{
				Unitytext.Text = strTextKey;
			}
		}
	}
}
