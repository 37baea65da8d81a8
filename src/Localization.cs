/*
 * Holds the active UI language and two string tables, one loaded from Resources and one from an
 * asset bundle, and resolves text keys against them. A single persistent component is reached
 * through the static instance property, which finds or creates it. Init must run once to pick the
 * saved or system language before lookups return translated text. Changing the language reloads
 * the Resources table and then the bundle table, and after each successful load every UILocalize
 * found in the scene is told to localize again.
 */
using UnityEngine;
using System.Collections.Generic;

public class Localization : MonoBehaviour
{
    /// <summary>
    /// Shared singleton reference, set by Awake, OnEnable, Init or the instance getter, and cleared
    /// in OnDestroy only while it still points at that component.
    /// </summary>
    private static Localization mInstance;
    public Language currentLanguage;
    /// <summary>
    /// Strings from the asset-bundle table for currentLanguage; it is emptied on every language
    /// change and Get consults it first.
    /// </summary>
    Dictionary<string, string> mDictionary = new Dictionary<string, string>();
    /// <summary>
    /// Strings from the Resources Default_ table; it is the fallback for keys the bundle table
    /// lacks, and it stays empty when that file is missing.
    /// </summary>
    Dictionary<string, string> mDictionaryDefault = new Dictionary<string, string>();

    public static Localization instance
    {
        get
        {
            // An existing component in the scene is reused, and a new persistent object is created
            // only in play mode, so outside play mode with no component present this returns null.
            if (mInstance == null)
            {
                mInstance = FindObjectOfType(typeof(Localization)) as Localization;
                if (Application.isPlaying && mInstance == null)
                {
                    GameObject go = new GameObject("_Localization");
                    DontDestroyOnLoad(go);
                    mInstance = go.AddComponent<Localization>();
                }
            }
            return mInstance;
        }
    }

    /// <summary>
    /// Claims the singleton only if none is set, so enabling a second component does not replace
    /// the first here.
    /// </summary>
    void OnEnable()
    {
        if (mInstance == null)
        {
            mInstance = this;
        }
    }

    void OnDestroy()
    {
        if (mInstance == this)
        {
            mInstance = null;
        }
    }

    public void Awake()
    {
        // Overwrites any earlier reference unconditionally, so the component that woke most
        // recently becomes the singleton.
        mInstance = this;
        DontDestroyOnLoad(gameObject);
    }

    /// <summary>
    /// Picks the language in this order: the value saved in PlayerPrefs, then the device's system
    /// language, then English.
    /// </summary>
    public void Init()
    {
        mInstance = this;

        // -1 marks that nothing has been saved, since ChangeLanguage only stores the non-negative
        // int values of Language.
        int savedLanguage = PlayerPrefs.GetInt("Language", -1);
        Language language;

        if (savedLanguage >= 0)
        {
            language = (Language)savedLanguage;
        }
        else
        {
            // System languages without a case here, for example Dutch, fall through to English.
            switch (Application.systemLanguage)
            {
                case SystemLanguage.English:
                    language = Language.English;
                    break;
                case SystemLanguage.Korean:
                    language = Language.Korean;
                    break;
                case SystemLanguage.Spanish:
                    language = Language.Spanish;
                    break;
                case SystemLanguage.Portuguese:
                    language = Language.Portuguese;
                    break;
                case SystemLanguage.Indonesian:
                    language = Language.Indonesian;
                    break;
                case SystemLanguage.Vietnamese:
                    language = Language.Vietnamese;
                    break;
                case SystemLanguage.ChineseTraditional:
                    language = Language.ChineseTraditional;
                    break;
                case SystemLanguage.ChineseSimplified:
                    language = Language.ChineseSimplified;
                    break;
                case SystemLanguage.French:
                    language = Language.French;
                    break;
                case SystemLanguage.Italian:
                    language = Language.Italian;
                    break;
                case SystemLanguage.Russian:
                    language = Language.Russian;
                    break;
                case SystemLanguage.German:
                    language = Language.German;
                    break;
                case SystemLanguage.Arabic:
                    language = Language.Arabic;
                    break;
                case SystemLanguage.Polish:
                    language = Language.Polish;
                    break;
                case SystemLanguage.Japanese:
                    language = Language.Japanese;
                    break;
                case SystemLanguage.Thai:
                    language = Language.Thai;
                    break;
                default:
                    language = Language.English;
                    break;
            }
        }

        // Passing false keeps a detected system language out of PlayerPrefs, so only an explicit
        // ChangeLanguage call fixes the choice, and a later device-language change still takes
        // effect at the next Init.
        ChangeLanguage(language, false);
    }

	/// <summary>
	/// Sets currentLanguage, optionally stores its int value under the same "Language" key that
	/// Init reads, then rebuilds both tables.
	/// </summary>
	public void ChangeLanguage( Language languageType,bool SavePlayerPrefs = true)
	{
		currentLanguage = languageType;

        if (SavePlayerPrefs)
        {
            PlayerPrefs.SetInt("Language", (int)currentLanguage);
        }

        // Default.txt 가 있다면 우선 로드
        mDictionary.Clear();
        // The bundle table is already empty here, so the UILocalize refresh triggered by the
        // default load resolves text only from the new Default_ table and not from the previous
        // language's bundle strings; LoadTextAsset then triggers a second refresh.
        LoadTextAssetDefault();

        LoadTextAsset();
	}

    private void LoadTextAssetDefault()
    {
        mDictionaryDefault.Clear();
        string fileName = string.Empty;
        // Each listed value maps to its own enum name, e.g. Language.Korean gives "Korean" and the
        // path "TextAsset/Default_Korean"; any value not listed uses English.
        switch (currentLanguage)
        {
            case Language.English:
                fileName = Language.English.ToString();
                break;
            case Language.Korean:
                fileName = Language.Korean.ToString();
                break;
            case Language.Spanish:
                fileName = Language.Spanish.ToString();
                break;
            case Language.Portuguese:
                fileName = Language.Portuguese.ToString();
                break;
            case Language.Indonesian:
                fileName = Language.Indonesian.ToString();
                break;
            case Language.Vietnamese:
                fileName = Language.Vietnamese.ToString();
                break;
            case Language.ChineseTraditional:
                fileName = Language.ChineseTraditional.ToString();
                break;
            case Language.ChineseSimplified:
                fileName = Language.ChineseSimplified.ToString();
                break;
            case Language.French:
                fileName = Language.French.ToString();
                break;
            case Language.Italian:
                fileName = Language.Italian.ToString();
                break;
            case Language.Russian:
                fileName = Language.Russian.ToString();
                break;
            case Language.German:
                fileName = Language.German.ToString();
                break;
            case Language.Arabic:
                fileName = Language.Arabic.ToString();
                break;
            case Language.Polish:
                fileName = Language.Polish.ToString();
                break;
            case Language.Japanese:
                fileName = Language.Japanese.ToString();
                break;
            case Language.Thai:
                fileName = Language.Thai.ToString();
                break;
            default:
                fileName = Language.English.ToString();
                break;
        }

        TextAsset asset = Resources.Load("TextAsset/Default_" + fileName, typeof(TextAsset)) as TextAsset;
        // When the file is missing the table stays cleared and no refresh is sent, so Get falls
        // back to the bundle table or to the raw key.
        if (asset != null)
        {
            ByteReader reader = new ByteReader(asset);
            mDictionaryDefault = reader.ReadDictionary();

            // 글자변경 이벤트를 보냅니다.
            UILocalize[] uiLocalizeArray = FindObjectsOfType(typeof(UILocalize)) as UILocalize[];
            if (uiLocalizeArray != null)
            {
                foreach (UILocalize uiLocalize in uiLocalizeArray)
                {
                    uiLocalize.Localize();
                }
            }
        }
    }

	public void LoadTextAsset()
	{
        // Cleared here as well because this method is public and can be called on its own to
        // reload the bundle table.
        mDictionary.Clear();

        string strBundleName = "textasset_language";
        string fileName = string.Empty;

        switch (currentLanguage)
        {
            case Language.English:
            fileName = Language.English.ToString();
            break;
            case Language.Korean:
            fileName = Language.Korean.ToString();
            break;
            case Language.Spanish:
            fileName = Language.Spanish.ToString();
            break;
            case Language.Portuguese:
            fileName = Language.Portuguese.ToString();
            break;
            case Language.Indonesian:
            fileName = Language.Indonesian.ToString();
            break;
            case Language.Vietnamese:
            fileName = Language.Vietnamese.ToString();
            break;
            case Language.ChineseTraditional:
            fileName = Language.ChineseTraditional.ToString();
            break;
            case Language.ChineseSimplified:
            fileName = Language.ChineseSimplified.ToString();
            break;
            case Language.French:
            fileName = Language.French.ToString();
            break;
            case Language.Italian:
            fileName = Language.Italian.ToString();
            break;
            case Language.Russian:
            fileName = Language.Russian.ToString();
            break;
            case Language.German:
            fileName = Language.German.ToString();
            break;
            case Language.Arabic:
            fileName = Language.Arabic.ToString();
            break;
            case Language.Polish:
            fileName = Language.Polish.ToString();
            break;
            case Language.Japanese:
            fileName = Language.Japanese.ToString();
            break;
            case Language.Thai:
            fileName = Language.Thai.ToString();
            break;
            default:
            fileName = Language.English.ToString();
            break;
        }
        
        // Looks up an asset named after the enum value, e.g. "Korean", inside the bundle
        // "textasset_language".
        TextAsset asset = (TextAsset)Manager_AssetBundle.instance.GetObject(strBundleName, fileName, typeof(TextAsset));

        // If the bundle yields no asset, mDictionary stays empty and the text set from the
        // Default_ table remains in place.
        if (asset != null)
        {
            ByteReader reader = new ByteReader(asset);
            mDictionary = reader.ReadDictionary();
            UILocalize[] uiLocalizeArray = FindObjectsOfType(typeof(UILocalize)) as UILocalize[];
            if (uiLocalizeArray != null)
            {
                foreach (UILocalize uiLocalize in uiLocalizeArray)
                {
                    uiLocalize.Localize();
                }
            }
        }
	}

    /// <summary>
    /// Checks, in order, key plus " Mobile" in the bundle table, then in the default table, then
    /// the plain key in the bundle table, then in the default table, and finally returns the key
    /// itself. For Get("Start"), a "Start Mobile" entry in the Default_ table wins over a plain
    /// "Start" in the bundle table.
    /// </summary>
    public string Get(string key)
    {
        string val;

        if (mDictionary.TryGetValue(key + " Mobile", out val)) return val;
        if (mDictionaryDefault.TryGetValue(key + " Mobile", out val)) return val;

        return mDictionary.TryGetValue(key, out val) ? val : mDictionaryDefault.TryGetValue(key, out val) ? val : key; // AssetBundle 파일이 없을 때를 대비하여
    }

    static public string Localize(string key)
    {
		// Returns the key unchanged when no instance is available, which happens outside play mode
		// when no Localization component exists in the scene.
		return (instance != null) ? instance.Get(key) : key;
    }
}
