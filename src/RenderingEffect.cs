/*
 * Keeps a single persistent component that fades alpha on sprite, text and button widgets and
 * fills UI sprites with textures, names and flags. Fade requests are dispatched by runtime type to
 * per-type coroutines that step alpha after each fixed-update wait and then snap it to the end
 * value; SetAlpha does the same change in one step. Image setters build an asset-bundle name and
 * an asset name, either directly or through Manager_Resources lookups, and pass them to
 * Manager_Resources.SetTexture. User portraits come from a cached texture when the profile
 * managers or the other player's play data hold a matching one. Otherwise a download coroutine
 * fetches the portrait and fills those same caches, and callers reach all of this through the
 * lazily created instance property.
 */
using UnityEngine;
using System.Collections;
using System;

public class RenderingEffect : MonoBehaviour
{
	// Image, Text Object's alpha change in time
	#region Singleton

    private static RenderingEffect s_Instance = null;
    /// <summary>
    /// Returns the component already in the scene, or creates a GameObject named RenderingEffect to
    /// host one when none is found; outside play mode it only returns whatever is already cached,
    /// which may be null.
    /// </summary>
    public static RenderingEffect instance {
        get {
            if(Application.isPlaying && s_Instance == null) {
                s_Instance = FindObjectOfType(typeof(RenderingEffect)) as RenderingEffect;
                
                if(s_Instance == null) {
                    var GOInstance = new GameObject("RenderingEffect");
                    s_Instance = GOInstance.AddComponent(typeof(RenderingEffect)) as RenderingEffect;
                }
            }
            return s_Instance;
        }
    }

    /// <summary>
    /// Destroys the whole GameObject of every other RenderingEffect found, so only the instance
    /// running Awake survives, then keeps it across scene loads.
    /// </summary>
    void Awake() {
        RenderingEffect[] Objs = FindObjectsOfType(typeof(RenderingEffect)) as RenderingEffect[];
        if (Objs != null && Objs.Length > 0) {
            for (int i = 0; i < Objs.Length; ++i) {
                if (Objs[i] != this) {
                    Destroy(Objs[i].gameObject);
                }
            }
        }

        DontDestroyOnLoad(this);
    }
    
    /// <summary>
    /// Clears the cached reference at quit, so a later getter call in play mode searches or creates
    /// again.
    /// </summary>
    void OnApplicationQuit() {
        s_Instance = null;
    }
	public Texture2D MyPicture = null;

	#endregion Singleton

	#region FadeInOut

	/// <summary>
	/// Only PackedSprite, SpriteText and UIButton are handled; any other object, including null,
	/// starts nothing. Nothing stops an earlier fade, so several fades on the same target can run
	/// at once.
	/// </summary>
	public void FadeIn(UnityEngine.Object value, float timeFade, float TargetAlpha)
	{
		if (value is PackedSprite)
		{
			StartCoroutine(FadeInCoroutine((PackedSprite)value, timeFade, TargetAlpha));
		}
		else if (value is SpriteText)
		{
			StartCoroutine(FadeInCoroutine((SpriteText)value, timeFade, TargetAlpha));
		}
		else if (value is UIButton)
		{
			StartCoroutine(FadeInCoroutine((UIButton)value, timeFade, TargetAlpha));
		}
	}

	IEnumerator FadeInCoroutine(PackedSprite PS, float FadeTime, float TargetAlpha)
	{
		Color TmpColor = PS.Color;
		// Rate per second that covers the gap in FadeTime seconds: alpha 0 to target 1 over 0.5 s
		// gives 2, so a 0.02 s deltaTime step adds 0.04.
		float ColorDelta = ((TargetAlpha - TmpColor.a) / FadeTime);

		// The test reads the widget's live alpha while the increments build on the local copy; if
		// alpha already meets the target, the loop is skipped and only the final snap runs, which
		// can lower alpha.
		while (PS.Color.a < TargetAlpha)
		{
			TmpColor.a += ColorDelta * Time.deltaTime;
			// A destroyed Unity object compares equal to null, which ends the fade early.
			if (PS != null)
			{
				PS.Color = TmpColor;
			}
			else
			{
				break;
			}
			yield return new WaitForFixedUpdate();
		}
		if (PS != null)
		{
			// Snaps to the exact target, since the last step usually overshoots it.
			TmpColor.a = TargetAlpha;
			PS.Color = TmpColor;
		}
	}

	/// <summary>
	/// Same stepping, overshoot snap and null handling as the PackedSprite overload, applied to
	/// text.
	/// </summary>
	IEnumerator FadeInCoroutine(SpriteText ST, float timeFade, float TargetAlpha)
	{
		Color TmpColor = ST.Color;
		float ColorDelta = ((TargetAlpha - TmpColor.a) / timeFade);
		
		while (ST.Color.a < TargetAlpha)
		{
			TmpColor.a += ColorDelta * Time.deltaTime;
			if (ST != null)
			{
				ST.Color = TmpColor;
			}
			else
			{
				break;
			}
			yield return new WaitForFixedUpdate();
		}
		if (ST != null)
		{
			TmpColor.a = TargetAlpha;
			ST.Color = TmpColor;
		}
	}

	/// <summary>
	/// Same stepping, overshoot snap and null handling as the PackedSprite overload, applied to
	/// buttons.
	/// </summary>
	IEnumerator FadeInCoroutine(UIButton Btn, float timeFade, float TargetAlpha)
	{
		Color TmpColor = Btn.Color;
		float ColorDelta = ((TargetAlpha - TmpColor.a) / timeFade);
		
		while (Btn.Color.a < TargetAlpha)
		{
			TmpColor.a += ColorDelta * Time.deltaTime;
			if (Btn != null)
			{
				Btn.Color = TmpColor;
			}
			else
			{
				break;
			}
			yield return new WaitForFixedUpdate();
		}
		if (Btn != null)
		{
			TmpColor.a = TargetAlpha;
			Btn.Color = TmpColor;
		}
	}

	/// <summary>
	/// Takes System.Object rather than UnityEngine.Object as FadeIn does; unmatched types start
	/// nothing. The fade always ends at zero alpha.
	/// </summary>
	public void FadeOut(System.Object value, float timeFade)
	{
		if (value is PackedSprite)
		{
			StartCoroutine(FadeOutCoroutine((PackedSprite)value, timeFade));
		}
		else if (value is SpriteText)
		{
			StartCoroutine(FadeOutCoroutine((SpriteText)value, timeFade));
		}
		else if (value is UIButton)
		{
			StartCoroutine(FadeOutCoroutine((UIButton)value, timeFade));
		}
	}

	IEnumerator FadeOutCoroutine(PackedSprite PS, float timeFade)
	{
		Color TmpColor = PS.Color;
		// Rate that empties the current alpha in timeFade seconds: alpha 0.8 over 2 s gives 0.4
		// per second.
		float ColorDelta = TmpColor.a / timeFade;

		// Runs until live alpha reaches zero or below; an already transparent widget goes straight
		// to the final zero assignment.
		while (PS.Color.a > 0.0f)
		{
			TmpColor.a -= ColorDelta * Time.deltaTime;
			if (PS != null)
			{
				PS.Color = TmpColor;
			}
			else
			{
				break;
			}
			yield return new WaitForFixedUpdate();
		}
		if (PS != null)
		{
			// Brings the negative overshoot of the last step back to exactly zero.
			TmpColor.a = 0.0f;
			PS.Color = TmpColor;
		}
	}

	/// <summary>
	/// Same stepping and final clamp as the PackedSprite fade-out, applied to text.
	/// </summary>
	IEnumerator FadeOutCoroutine(SpriteText ST, float timeFade)
	{
		Color TmpColor = ST.Color;
		float ColorDelta = TmpColor.a / timeFade;
		
		while (ST.Color.a > 0.0f)
		{
			TmpColor.a -= ColorDelta * Time.deltaTime;
			if (ST != null)
			{
				ST.Color = TmpColor;
			}
			else
			{
				break;
			}
			yield return new WaitForFixedUpdate();
		}
		if (ST != null)
		{
			TmpColor.a = 0.0f;
			ST.Color = TmpColor;
		}
	}
	
	/// <summary>
	/// Same stepping and final clamp as the PackedSprite fade-out, applied to buttons.
	/// </summary>
	IEnumerator FadeOutCoroutine(UIButton Btn, float timeFade)
	{
		Color TmpColor = Btn.Color;
		float ColorDelta = TmpColor.a / timeFade;
		
		while (Btn.Color.a > 0.0f)
		{
			TmpColor.a -= ColorDelta * Time.deltaTime;
			if (Btn != null)
			{
				Btn.Color = TmpColor;
			}
			else
			{
				break;
			}
			yield return new WaitForFixedUpdate();
		}
		if (Btn != null)
		{
			TmpColor.a = 0.0f;
			Btn.Color = TmpColor;
		}
	}

	/// <summary>
	/// Color is a struct returned by value, so each SetAlpha overload copies it out, edits alpha
	/// and assigns it back; setting .a on the property directly does not compile.
	/// </summary>
	public void SetAlpha(UI_Price UIPrice, float tmpAlpha)
	{
		Color TmpColor = UIPrice.Color;
		TmpColor.a = tmpAlpha;
		UIPrice.Color = TmpColor;
	}

	public void SetAlpha(PackedSprite PS, float tmpAlpha)
	{
		Color TmpColor = PS.Color;
		TmpColor.a = tmpAlpha;
		PS.Color = TmpColor;
	}

	public void SetAlpha(UIButton Btn, float tmpAlpha)
	{
		Color TmpColor = Btn.Color;
		TmpColor.a = tmpAlpha;
		Btn.Color = TmpColor;
	}

	public void SetAlpha(SpriteText Lbl, float tmpAlpha)
	{
		Color TmpColor = Lbl.Color;
		TmpColor.a = tmpAlpha;
		Lbl.Color = TmpColor;
	}

	public void SetAlpha(TextController Txt, float tmpAlpha)
	{
		Color TmpColor = Txt.Color;
		TmpColor.a = tmpAlpha;
		Txt.Color = TmpColor;
	}

	public void SetAlpha(UnityText Txt, float tmpAlpha)
	{
		Color TmpColor = Txt.Color;
		TmpColor.a = tmpAlpha;
		Txt.Color = TmpColor;
	}


	#endregion FadeInOut

	#region Member Functions

	/// <summary>
	/// Builds League_&lt;size&gt;_&lt;League&gt; in bundle texture_default: TextureSize 1 with
	/// League 3 gives League_128_3. A size code outside 0 to 2 leaves the size empty, giving
	/// League__3. The method returns early only when PS_League is null.
	/// </summary>
	public void SetImageLeague(PackedSprite PS_League, PackedSprite PS_Tier, int League, int Tier, int TextureSize)
	{
		if (PS_League == null)
			return;


		string textureSize = string.Empty;
		switch (TextureSize)
		{
		case 0: //256
			textureSize = "256";
			break;
		case 1: //128
			textureSize = "128";
			break;
		case 2: //64
			textureSize = "64";
			break;
		default:
			break;
		}
		string assetbundleName = "texture_default";
		string assetName = Mng_Text.CombineString(new string[]{"League_", textureSize, "_", League.ToString()});
		Manager_Resources.instance.SetTexture(PS_League, assetbundleName, assetName);
	}

	/// <summary>
	/// The sprite and the label are filled independently, each skipped when null. The texture name
	/// uses RankClass + 1 while the localization key uses RankClass itself: RankClass 0 with size
	/// code 0 gives RankClass_1_256 and key RC_0.
	/// </summary>
	public void SetImageRankClass(PackedSprite PS_RankClass, UnityText UT_RankClassName,
	                              int RankClass, int TextureSize)
	{
		if (PS_RankClass != null)
		{
			string textureSize = string.Empty;
			switch (TextureSize)
			{
			case 0: //256
				textureSize = "256";
				break;
			case 1: //128
				textureSize = "128";
				break;
			case 2: //64
				textureSize = "64";
				break;
			default:
				break;
			}
			string assetbundleName = "texture_rankclass";
			string assetName = Mng_Text.CombineString(new string[]{"RankClass_", (RankClass + 1).ToString(), "_", textureSize});
			Manager_Resources.instance.SetTexture(PS_RankClass, assetbundleName, assetName);
		}
		if (UT_RankClassName != null)
		{
			UT_RankClassName.Text = Localization.instance.Get(Mng_Text.CombineString(new string[]{"RC_", RankClass.ToString()}));
		}
	}

	/// <summary>
	/// Manager_Resources fills the bundle and asset names through the ref arguments for the given
	/// type, then the same manager applies the texture; the setters below follow this two-call
	/// pattern with their own lookups.
	/// </summary>
	public void SetImageCharacter(PackedSprite PS_Image, int CharacterType)
	{
		if (PS_Image == null)
			return;

		string assetbundleName = string.Empty;
		string assetName = string.Empty;
		Manager_Resources.instance.SetAssetbundleData_Texture_Character((int)CharacterType, ref assetbundleName, ref assetName);
		Manager_Resources.instance.SetTexture(PS_Image, assetbundleName, assetName);
	}

	public void SetImageCharacterSmall(PackedSprite PS_Image, int CharacterType)
	{
		if (PS_Image == null)
			return;
		
		string assetbundleName = string.Empty;
		string assetName = string.Empty;
		Manager_Resources.instance.SetAssetbundleData_Texture_CharacterSmall((int)CharacterType, ref assetbundleName, ref assetName);
		Manager_Resources.instance.SetTexture(PS_Image, assetbundleName, assetName);
	}

	public void SetImageWeapon(PackedSprite PS_Image, int WeaponType)
	{
		if (PS_Image == null)
			return;

		string assetbundleName = string.Empty;
		string assetName = string.Empty;
		Manager_Resources.instance.SetAssetbundleData_Texture_Weapon((int)WeaponType, ref assetbundleName, ref assetName);
		Manager_Resources.instance.SetTexture(PS_Image, assetbundleName, assetName);
	}

	public void SetImageArmor(PackedSprite PS_Image, int ArmorType)
	{
		if (PS_Image == null)
			return;

		string assetbundleName = string.Empty;
		string assetName = string.Empty;
		Manager_Resources.instance.SetAssetbundleData_Texture_Armor((int)ArmorType, ref assetbundleName, ref assetName);
		Manager_Resources.instance.SetTexture(PS_Image, assetbundleName, assetName);
	}
	
	public void SetImageBullet(PackedSprite PS_Image, int BulletType)
	{
		if (PS_Image == null)
			return;
		
		string assetbundleName = string.Empty;
		string assetName = string.Empty;
		Manager_Resources.instance.SetAssetbundleData_Texture_Bullet((int)BulletType, ref assetbundleName, ref assetName);
		Manager_Resources.instance.SetTexture(PS_Image, assetbundleName, assetName);
	}

	/// <summary>
	/// Both the type and the class feed the lookup, here and in SetImageRune.
	/// </summary>
	public void SetImageWeaponPart(PackedSprite PS_Image, int TmpType, int TmpClass)
	{
		if (PS_Image == null)
			return;
		
		string assetbundleName = string.Empty;
		string assetName = string.Empty;
		Manager_Resources.instance.SetAssetbundleData_Texture_WeaponPart(TmpType, TmpClass, ref assetbundleName, ref assetName);
		Manager_Resources.instance.SetTexture(PS_Image, assetbundleName, assetName);
	}

	public void SetImageRune(PackedSprite PS_Image, int TmpType, int TmpClass)
	{
		if (PS_Image == null)
			return;
		
		string assetbundleName = string.Empty;
		string assetName = string.Empty;
		Manager_Resources.instance.SetAssetbundleData_Texture_Rune(TmpType, TmpClass, ref assetbundleName, ref assetName);
		Manager_Resources.instance.SetTexture(PS_Image, assetbundleName, assetName);
	}

	public void SetImageBox(PackedSprite PS_Image, int BoxType)
	{
		if (PS_Image == null)
			return;
		
		string assetbundleName = string.Empty;
		string assetName = string.Empty;
		Manager_Resources.instance.SetAssetbundleData_Texture_Box((int)BoxType, ref assetbundleName, ref assetName);
		Manager_Resources.instance.SetTexture(PS_Image, assetbundleName, assetName);
	}

	public void SetImageMiniBG(PackedSprite PS_Image, int EpisodeIndex, int MapIndex)
	{
		if (PS_Image == null)
			return;
		
		string assetbundleName = string.Empty;
		string assetName = string.Empty;
		Manager_Resources.instance.SetAssetbundleData_MiniBG(EpisodeIndex, MapIndex, ref assetbundleName, ref assetName);
		Manager_Resources.instance.SetTexture(PS_Image, assetbundleName, assetName);
	}

	/// <summary>
	/// Overload for a UnityEngine.UI.Image that uses the same mini background lookup as the
	/// PackedSprite version.
	/// </summary>
	public void SetImageMiniBG(UnityEngine.UI.Image S_Image, int EpisodeIndex, int MapIndex)
	{
		if (S_Image == null)
			return;
		
		string assetbundleName = string.Empty;
		string assetName = string.Empty;
		Manager_Resources.instance.SetAssetbundleData_MiniBG(EpisodeIndex, MapIndex, ref assetbundleName, ref assetName);
		Manager_Resources.instance.SetTexture(S_Image, assetbundleName, assetName);
	}

	/// <summary>
	/// Each reward type sets at most one of three selectors. TypeIndex picks an animation on the
	/// default image, Class loads a weapon-part texture into the load image, and ClassIndex loads a
	/// rune texture and plays a class animation. All three images are hidden first, so nothing from
	/// a previously shown reward stays visible, and a selector left at -1 keeps its image hidden.
	/// </summary>
	public void SetBoxReward(PackedSprite PS_ImageDefault, PackedSprite PS_ImageForLoad,
	                         UnityText UT_Name, UnityText UT_Value, PackedSprite PS_Class, BoxReward boxReward)
	{
		int TypeIndex = -1;
		int ClassIndex = -1;
		int Class = -1;
		string boxRewardName = string.Empty;
		string strRewardValue = string.Empty;
		int TmpExp;

		// A reward type not listed here leaves every selector at -1, so all images stay hidden and
		// the value label is cleared to empty.
		switch (boxReward.boxRewardType)
		{
		case BoxRewardType.Gold:
			TypeIndex = 0;
			boxRewardName = Localization.instance.Get("Gold");
			// N0 formats with group separators and no decimals, so 12345 becomes +12,345 under an
			// en-US culture.
			strRewardValue = Mng_Text.CombineString(new string[]{"+", boxReward.Count.value.ToString("N0")});
			break;
		case BoxRewardType.Cash:
			TypeIndex = 1;
			boxRewardName = Localization.instance.Get("Cash");
			strRewardValue = Mng_Text.CombineString(new string[]{"+", boxReward.Count.value.ToString("N0")});
			break;
		case BoxRewardType.Coin:
			TypeIndex = 2;
			boxRewardName = Localization.instance.Get("Coin");
			strRewardValue = Mng_Text.CombineString(new string[]{"+", boxReward.Count.value.ToString("N0")});
			break;
		case BoxRewardType.CoinLeague:
			TypeIndex = 7;
			boxRewardName = Localization.instance.Get("CoinLeague");
			strRewardValue = Mng_Text.CombineString(new string[]{"+", boxReward.Count.value.ToString("N0")});
			break;
		case BoxRewardType.Exp:
			TypeIndex = 3;
			boxRewardName = Localization.instance.Get("Exp");
			strRewardValue = Mng_Text.CombineString(new string[]{"+", boxReward.Count.value.ToString("N0")});
			break;
		case BoxRewardType.Item:
			// Type 0, 1 or 2 maps to TypeIndex 4, 5 or 6; any other type leaves TypeIndex at -1
			// and the name empty, so no default image shows and the name label keeps its old text.
			switch (boxReward.Type.value)
			{
			case 0:
				TypeIndex = 4;
				boxRewardName = Localization.instance.Get("ConsumableItemName0");
				break;
			case 1:
				TypeIndex = 5;
				boxRewardName = Localization.instance.Get("ConsumableItemName1");
				break;
			case 2:
				TypeIndex = 6;
				boxRewardName = Localization.instance.Get("ConsumableItemName2");
				break;
			}
			strRewardValue = Mng_Text.CombineString(new string[]{"+", boxReward.Count.value.ToString("N0")});
			break;
		case BoxRewardType.WeaponParts:
			// The name shown is the formatted experience value for this part class, not a
			// localized label.
			Class = boxReward.Class.value;
			TmpExp = PriceData.GetEXPOfWeaponPart(Class);
			boxRewardName = Mng_Text.GetFormatExp(TmpExp);
			strRewardValue = Mng_Text.CombineString(new string[]{"+", boxReward.Count.value.ToString("N0")});
			break;
		case BoxRewardType.Runes:
			// Runes set no value text, so the value label is cleared to empty.
			ClassIndex = boxReward.Class.value;
			boxRewardName = Localization.instance.Get("Rune");
			break;
		}
		

		// 리워드 타입 이미지 애니메이션 변경
		if (PS_ImageDefault != null)
			PS_ImageDefault.gameObject.SetActive(false);
		if (PS_ImageForLoad != null)
			PS_ImageForLoad.gameObject.SetActive(false);
		if (PS_Class != null)
			PS_Class.gameObject.SetActive(false);

		if (TypeIndex >= 0 && PS_ImageDefault != null)
		{
			PS_ImageDefault.gameObject.SetActive(true);
			// An index past the sprite's animation list leaves the image visible with whatever
			// animation it already had.
			if (TypeIndex < PS_ImageDefault.animations.Length)
				PS_ImageDefault.PlayAnim((int)TypeIndex);
		}
		if (Class >= 0 && PS_ImageForLoad != null)		
		{
			PS_ImageForLoad.gameObject.SetActive(true);
			SetImageWeaponPart(PS_ImageForLoad, boxReward.Type.value, Class);
		}
		if (ClassIndex >= 0)		
		{
			if (PS_ImageForLoad != null)
			{
				PS_ImageForLoad.gameObject.SetActive(true);
				SetImageRune(PS_ImageForLoad, boxReward.Type.value, ClassIndex);
			}
			
			if (PS_Class != null)	
			{
				PS_Class.gameObject.SetActive(true);
				if (ClassIndex >= 0 && ClassIndex < PS_Class.animations.Length)
					PS_Class.PlayAnim(ClassIndex);
			}
		}

		// 리워드 타입 이름 적용
		if (!string.IsNullOrEmpty(boxRewardName) && UT_Name != null)
			UT_Name.Text = boxRewardName;

		// 리워드 타입 값 적용
		if (UT_Value != null)
			UT_Value.Text = strRewardValue;
	}

	/// <summary>
	/// Class below 5 plays animation Class and clears the label; 5 and above plays animation 0 and
	/// shows x(Class+1), so Class 5 shows x6.
	/// </summary>
	public void SetClass(PackedSprite PS_Class, UnityText UT_Class, int Class)
	{
		if (Class < 5) // Normal
		{
			if (PS_Class != null)
				PS_Class.PlayAnim(Class);
			if (UT_Class != null)
				UT_Class.Text = string.Empty;
		}
		else // Gold
		{
			if (PS_Class != null)
				PS_Class.PlayAnim(0);
			if (UT_Class != null)
				UT_Class.Text = Mng_Text.CombineString(new string[]{"x", (Class + 1).ToString()});
		}
	}

	/// <summary>
	/// Each call starts an independent shake coroutine; overlapping shakes on one object both write
	/// its position.
	/// </summary>
	public void StartShake(GameObject TmpGO, float TmpDuration, float TmpMagnitude)
	{
		StartCoroutine(StartShakeInCoroutine(TmpGO, TmpDuration, TmpMagnitude));
	}
	
	IEnumerator StartShakeInCoroutine(GameObject TmpGO, float TmpDuration, float TmpMagnitude)
	{
		float elapsed = 0.0f;
		
		Vector3 originalCamPos = Vector3.zero;
		
		float duration = TmpDuration;
		float magnitude = TmpMagnitude;
		
		while (true)
		{
			elapsed += Time.deltaTime;

			float percentComplete = elapsed / duration;
			// The damper stays 1 for the first 75% of the duration, then falls linearly to 0: with
			// a 1 s duration, elapsed 0.5 gives 1 and elapsed 0.875 gives 0.5.
			float damper = 1.0f - Mathf.Clamp(4.0f * percentComplete - 3.0f, 0.0f, 1.0f);
			
			// map value to [-1, 1]
			Vector3 TmpPos = new Vector3(UnityEngine.Random.value * 2.0f - 1.0f, UnityEngine.Random.value * 2.0f - 1.0f, UnityEngine.Random.value * 2.0f - 1.0f);
			// x and y land in [-magnitude, magnitude] scaled by the damper and replace the local
			// position outright rather than offsetting it; z keeps its current value.
			TmpPos.x *= magnitude * damper;
			TmpPos.y *= magnitude * damper;
			TmpPos.z = TmpGO.transform.localPosition.z;
			TmpGO.transform.localPosition = TmpPos;
			
			// The check comes after the move, so at least one jitter step runs even when the
			// duration is zero or less.
			if (elapsed >= duration)
			{
				break;
			}
			
			yield return new WaitForFixedUpdate();
		}
		
		// The object ends at Vector3.zero, z included, whatever its position was before the shake.
		TmpGO.transform.localPosition = originalCamPos;
	}
	/// <summary>
	/// Picks a portrait source in priority order. The plain character image is used when data
	/// saving is on (unless IgnoreSaveFee is set) or for the one market type checked; next comes a
	/// social ID, then an image URL, and the character image again when neither has a usable
	/// format. For both the ID and the URL, a cached texture is applied at once, and a download
	/// starts only when no cached one matches.
	/// </summary>
	public void SetUserImage(PackedSprite TmpPS, string FBID, string ImageURL, int CharacterType, int Size, bool IgnoreSaveFee)
	{
		if (TmpPS == null)
			return;

		if ((!IgnoreSaveFee && Setting.OnSaveDataFee)
		    || AManager.instance.marketType == MarketType.OneStore)
		{
			SetImageCharacterSmall(TmpPS, CharacterType);
		}
		else if (Supporter.IsAvailableIDFormat(FBID))
		{
			if (Manager_Facebook.instance.IsMyID(FBID))
			{
				// The player's own picture is always requested at 128 pixels, overriding Size.
				Size = 128;

				if (Manager_Facebook.instance.MyPicture != null)
				{
					Texture2D image = Manager_Facebook.instance.MyPicture;
					try
					{
						image.EncodeToPNG();
					}
					catch
					{
					}
					// A full 0 to 1 UV rect shows the whole texture rather than an atlas region.
					TmpPS.SetUVs(new Rect(0, 0, 1.0f, 1.0f));
					TmpPS.SetTexture(image);
				}
				else
				{
					StartCoroutine(SetFacebookUserImageInCoroutine(TmpPS, FBID, Size));
				}
			}
			else
			{
				Texture2D image = null;
				// The other player's picture is reused only when this ID matches the one stored in
				// their play data.
				if (Mng_Scenes.instance != null &&
				    Mng_Scenes.instance.playData.OtherUserPlayData != null &&
				    string.Equals(FBID, Mng_Scenes.instance.playData.OtherUserPlayData.FacebookID) &&
				    Mng_Scenes.instance.playData.OtherUserPlayData.PlayerPicture != null)
				{
					image = Mng_Scenes.instance.playData.OtherUserPlayData.PlayerPicture;
				}
				
				if (image == null)
				{
					StartCoroutine(SetFacebookUserImageInCoroutine(TmpPS, FBID, Size));
				}
				else
				{
					try
					{
						image.EncodeToPNG();
					}
					catch
					{
					}
					TmpPS.SetUVs(new Rect(0, 0, 1.0f, 1.0f));
					TmpPS.SetTexture(image);
				}
			}
		}
		else if (Supporter.IsAvailableIDFormat(ImageURL))
		{
			// Same own/other split as the ID branch, keyed by URL and cached on the GameCenter
			// manager; no size is passed for URL downloads.
			if (Manager_GameCenter.Instance.IsMyURL(ImageURL))
			{
				if (Manager_GameCenter.Instance.MyPicture != null)
				{
					Texture2D image = Manager_GameCenter.Instance.MyPicture;
					try
					{
						image.EncodeToPNG();
					}
					catch
					{
					}
					TmpPS.SetUVs(new Rect(0, 0, 1.0f, 1.0f));
					TmpPS.SetTexture(image);
				}
				else
				{
					StartCoroutine(SetUserImageInCoroutine(TmpPS, ImageURL));
				}
			}
			else
			{
				Texture2D image = null;
				if (Mng_Scenes.instance != null &&
				    Mng_Scenes.instance.playData.OtherUserPlayData != null &&
				    string.Equals(ImageURL, Mng_Scenes.instance.playData.OtherUserPlayData.ImageURL) &&
				    Mng_Scenes.instance.playData.OtherUserPlayData.PlayerPicture != null)
				{
					image = Mng_Scenes.instance.playData.OtherUserPlayData.PlayerPicture;
				}
				
				if (image == null)
				{
					StartCoroutine(SetUserImageInCoroutine(TmpPS, ImageURL));
				}
				else
				{
					try
					{
						image.EncodeToPNG();
					}
					catch
					{
					}
					TmpPS.SetUVs(new Rect(0, 0, 1.0f, 1.0f));
					TmpPS.SetTexture(image);
				}
			}
		}
		else
		{
			SetImageCharacterSmall(TmpPS, CharacterType);
		}
	}
	
	/// <summary>
	/// Downloads a picture for the ID and caches it on the profile manager when it is the player's
	/// own. It also caches it on the other player's play data when the ID matches, then applies it
	/// to the sprite if the sprite still exists.
	/// </summary>
	IEnumerator SetFacebookUserImageInCoroutine(PackedSprite TmpPS, string TmpID, int Size)
	{
		bool DestoryImage = true;
		
		Texture2D image = null;
		
		WWW www = null;
		// Width and height both take Size, asking for a square image.
		string url = string.Format("https://graph.facebook.com/{0}/picture?width={1}&height={2}", TmpID, Size, Size);

		int trycount = 0;
		string error = string.Empty;
		// Up to 5 attempts, each one a frame apart. The error is reset at the start of each
		// attempt, so every attempt requests the picture again.
		do
		{
			error = string.Empty;
			try
			{
				www = new WWW(url);
			}
			catch(Exception e)
			{
				error = "[FBImageLoader] " + e.Message;
			}
			
			if (error == string.Empty)
			{
				yield return www;
				
				if (!string.IsNullOrEmpty(www.error))
				{
					error = "[FBImageLoader] " + www.error;
				}
				
				if (error == string.Empty)
				{
					try
					{
						image = www.texture;
						// Each cache that keeps the texture clears DestoryImage, so a texture held
						// elsewhere is not destroyed below.
						if (Manager_Facebook.instance != null)
						{
							if (Manager_Facebook.instance.IsMyID(TmpID))
							{
								Manager_Facebook.instance.MyPicture = image;
								DestoryImage = false;
							}
						}
						if (Mng_Scenes.instance != null &&
						    Mng_Scenes.instance.playData.OtherUserPlayData != null &&
						    string.Equals(TmpID, Mng_Scenes.instance.playData.OtherUserPlayData.FacebookID))
						{
							Mng_Scenes.instance.playData.OtherUserPlayData.PlayerPicture = image;
							DestoryImage = false;
						}
					}
					catch(Exception e)
					{
						error = "[FBImageLoader] " + e.Message;
					}
				}
			}
			
			if (error != string.Empty)
			{
				yield return new WaitForEndOfFrame();
				trycount++;
			}
		} while (error != string.Empty && trycount < 5);
		
		www.Dispose();
		
		// After five failed attempts nothing is applied, and the sprite keeps its current texture.
		if (error != string.Empty)
		{
			
		}
		else if (TmpPS != null)
		{
			Texture2D Txt2D = image;
			try
			{
				Txt2D.EncodeToPNG();
			}
			catch
			{
			}
			TmpPS.SetUVs(new Rect(0, 0, 1.0f, 1.0f));
			TmpPS.SetTexture(Txt2D);
		}
		else if (DestoryImage)
		{
			// Reached when the sprite is gone (Unity's null check treats destroyed objects as
			// null) and no cache holds the texture, so it is freed at once instead of staying
			// unreferenced.
			UnityEngine.Object.DestroyImmediate(image);
		}
	}
	
	/// <summary>
	/// Same retry, caching and cleanup flow as the ID download, but it fetches ImageURL as given
	/// and caches on the GameCenter manager or on play data matched by ImageURL.
	/// </summary>
	IEnumerator SetUserImageInCoroutine(PackedSprite TmpPS, string ImageURL)
	{
		bool DestoryImage = true;
		
		Texture2D image = null;
		
		WWW www = null;
		string url = ImageURL;

		
		int trycount = 0;
		string error = string.Empty;
		do
		{
			error = string.Empty;
			try
			{
				www = new WWW(url);
			}
			catch(Exception e)
			{
				error = "[ImageLoader] " + e.Message;
			}
			
			if (error == string.Empty)
			{
				yield return www;
				
				if (!string.IsNullOrEmpty(www.error))
				{
					error = "[ImageLoader] " + www.error;
				}
				
				if (error == string.Empty)
				{
					try
					{
						image = www.texture;
						if (Manager_GameCenter.Instance != null)
						{
							if (Manager_GameCenter.Instance.IsMyURL(ImageURL))
							{
								Manager_GameCenter.Instance.MyPicture = image;
								DestoryImage = false;
							}
						}
						if (Mng_Scenes.instance != null &&
						    Mng_Scenes.instance.playData.OtherUserPlayData != null &&
						    string.Equals(ImageURL, Mng_Scenes.instance.playData.OtherUserPlayData.ImageURL))
						{
							Mng_Scenes.instance.playData.OtherUserPlayData.PlayerPicture = image;
							DestoryImage = false;
						}
					}
					catch(Exception e)
					{
						error = "[ImageLoader] " + e.Message;
					}
				}
			}
			
			if (error != string.Empty)
			{
				yield return new WaitForEndOfFrame();
				trycount++;
			}
		} while (error != string.Empty && trycount < 5);
		
		www.Dispose();
		
		if (error != string.Empty)
		{
			
		}
		else if (TmpPS != null)
		{
			Texture2D Txt2D = image;
			try
			{
				Txt2D.EncodeToPNG();
			}
			catch
			{
			}
			TmpPS.SetUVs(new Rect(0, 0, 1.0f, 1.0f));
			TmpPS.SetTexture(Txt2D);
		}
		else if (DestoryImage)
		{
			UnityEngine.Object.DestroyImmediate(image);
		}
	}

	/// <summary>
	/// Empty, "-" and "none" count as no country and hide the flag object; any other code loads
	/// Flag_&lt;code&gt; from texture_flag, so KR gives Flag_KR.
	/// </summary>
	public void SetFlag(PackedSprite PS_Flag, string strCountry)
	{
		if (PS_Flag != null)
		{
			if (!String.IsNullOrEmpty(strCountry) &&
			    !string.Equals(strCountry, "-") &&
			    !String.Equals(strCountry, "none"))
			{
				string AssetBundleName = "texture_flag";
				string AssetName = Mng_Text.CombineString(new string[]{"Flag_", strCountry});
				Manager_Resources.instance.SetTexture(PS_Flag, AssetBundleName, AssetName);
			}
			else
			{
				PS_Flag.gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Korean picks the Korean title texture with its own size and position; every other language
	/// falls back to the English texture and layout. The texture comes from Resources rather than
	/// an asset bundle, is shown with full UVs and is resized to fixed dimensions.
	/// </summary>
	public void SetGameTitle(SimpleSprite TmpSS)
	{
		if (TmpSS == null)
			return;
		
		string TmpLanguage = string.Empty;
		Vector2 Size;
		Vector3 Pos;
		
		switch (Localization.instance.currentLanguage)
		{
		case Language.Korean:
			TmpLanguage = "Korean";
			Size = new Vector2(894, 368);
			Pos = new Vector3(-7.5f, 20.0f, -3);
			break;
		default:
			TmpLanguage = "English";
			Size = new Vector2(894, 278);
			Pos = new Vector3(0, 15, -3);
			break;
		}
		
		string TmpPath = Mng_Text.CombineString(new string[]{"Textures/Title/", TmpLanguage});
		Texture2D TmpTexture = (Texture2D)Resources.Load(TmpPath, typeof(Texture2D));
		TmpSS.SetUVs(new Rect(0, 0, 1.0f, 1.0f));
		TmpSS.SetTexture(TmpTexture);
		TmpSS.SetSize(Size.x, Size.y);
		TmpSS.transform.localPosition = Pos;
	}

	#endregion Member Functions
}
