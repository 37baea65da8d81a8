/*
 * Fills a profile panel from a UserPlayData: portrait, flag, name and rank, a 3D character
 * preview, the names, images and classes of the character, weapon and armor, and the rune slots.
 * Most UI references are checked for null and skipped when unassigned, so one script serves panels
 * with different layouts. SetActiveWeapon and SetActiveArmor dim the item backgrounds and set lock
 * flags. The click handlers check those flags before opening the lobby item popups.
 */
using UnityEngine;

public class PreviewUser : MonoBehaviour 
{	
	public PackedSprite PS_Image;		
	public PackedSprite PS_Flag;
	
	public UnityText UT_Name;
	public UnityText UT_FlagName;
	
	public PackedSprite PS_RankClass;
	
	public UnityText UT_RankClass;
	
	public UnityText UT_CharacterName;
	public PreviewCharacter previewCharacter = null;
	public PackedSprite PS_ImageCharacter;
	public PackedSprite PS_CharacterAbility;
	public UnityText UT_CharacterAbilityName;
	public UnityText UT_CharacterAbilityValue;

	public UnityText UT_WeaponName;
	public PackedSprite PS_WeaponClass;
	public UnityText UT_WeaponClass;
	public PackedSprite PS_ImageWeapon;
	public PackedSprite PS_BGWeapon;

	public UnityText UT_ArmorName;
	public PackedSprite PS_ImageArmor;
	public PackedSprite PS_ArmorClass;
	public UnityText UT_ArmorClass;
	public PackedSprite PS_BGArmor;

	/// <summary>
	/// Rune slots are indexed in step with userPlayData.runes.
	/// </summary>
	public RuneSlot[] runeSlots = null;
	
	/// <summary>
	/// Lock flags set by SetActiveWeapon and SetActiveArmor; while a flag is set, the matching
	/// click handler shows a message instead of opening the popup.
	/// </summary>
	public SBool OnLockWeapon = new SBool(false);
	public SBool OnLockArmor = new SBool(false);

	public void Renew(UserPlayData userPlayData, bool IsMine = true)
	{		
		gameObject.SetActive(true);

		if(PS_Image != null)
		{
			RenderingEffect.instance.SetUserImage(PS_Image, userPlayData.FacebookID, userPlayData.ImageURL, userPlayData.character.Type.get(), 128, true);
		}
		
		if(PS_Flag != null)
		{
			RenderingEffect.instance.SetFlag(PS_Flag, userPlayData.FlagName);
		}
		
		if(UT_Name != null)
		{
			UT_Name.Text = userPlayData.PlayerName;
		}
		
		// The country name is written only for a non-empty flag that is not "-" or "none";
		// otherwise UT_FlagName keeps the text it already had.
		if(UT_FlagName != null && false == string.IsNullOrEmpty(userPlayData.FlagName) && false == string.Equals(userPlayData.FlagName, "-") && false == string.Equals(userPlayData.FlagName, "none"))
		{
			UT_FlagName.Text = Mng_Text.GetCountryName(userPlayData.FlagName);
		}
		
		RenderingEffect.instance.SetImageRankClass (PS_RankClass, UT_RankClass, userPlayData.RankClass, (int)ENUM_RANK_CLASS_DISPLAY_TYPE.RANK_CLASS_DISPLAY_TYPE_NORMAL);

		if(UT_CharacterName != null)
		{
			// The localization key is built from a fixed prefix and the character type number; the
			// weapon and armor names below follow the same pattern.
			UT_CharacterName.Text = Localization.instance.Get(Mng_Text.CombineString(new string[]{"CharacterName", userPlayData.character.Type.get().ToString()}));
		}
		if(previewCharacter != null)
		{
			// Resetting before CreateCharacter makes the new model appear at DefaultScale instead
			// of keeping the previous user's zoom.
			previewCharacter.ResetChildVariables();
			previewCharacter.CreateCharacter(userPlayData.character.Type.get(), userPlayData.weapon.Type.get(), true);
		}
		
		if(PS_ImageCharacter != null) // 캐릭터 이미지를 PS_ImageCharacter 에 추가
		{
			int TmpCharacterType = userPlayData.character.Type.get();
			if(RenderingEffect.instance != null)
			{
				RenderingEffect.instance.SetImageCharacter(PS_ImageCharacter, TmpCharacterType);
			}
		}
		if(PS_CharacterAbility != null) // 캐릭터 이미지 밑의 동영상
		{
			int TmpCharacterType = userPlayData.character.Type.get();
			// The character type is used as the animation index and is played only when it lies
			// within the sprite's animation list; otherwise the previous animation stays.
			if(TmpCharacterType >= 0 && TmpCharacterType < PS_CharacterAbility.animations.Length)
			{
				PS_CharacterAbility.PlayAnim(TmpCharacterType);
			}
		}
		
		float TmpAttack = 0.0f, TmpLife = 0.0f, TmpRegenLife = 0.0f;
		int TmpDropGold = 0;
		
		// 캐릭터 능력치 값을 가져옴 
		AbilitiesData.SetCharacterAbilities(userPlayData.character.Type.get(), ref TmpAttack, ref TmpLife, ref TmpRegenLife, ref TmpDropGold);
				
		string Name = string.Empty;
		string Value = string.Empty;
		// Only the attack, life and life-regeneration values are passed; every other ability
		// argument is zero.
		Mng_Text.GetExplanationOfAbility(ref Name, ref Value, 0, 0, TmpAttack, 0, 0, TmpLife, 0, 0, 0, 0, 0, TmpRegenLife, 0, 0);
		
		if(UT_CharacterAbilityName != null)
		{
			UT_CharacterAbilityName.Text = Name;
		}
		if(UT_CharacterAbilityValue != null)
		{
			UT_CharacterAbilityValue.Text = Value;
		}
			
		if(UT_WeaponName != null)
		{
			UT_WeaponName.Text = Localization.instance.Get(Mng_Text.CombineString(new string[]{"WeaponName", userPlayData.weapon.Type.get().ToString()}));
		}
		
		if(PS_WeaponClass != null && UT_WeaponClass != null)
		{
			// Classes below CLASS_5 are shown as the sprite frame with that index. Higher classes
			// show frame 0 plus a text built from "x" and the class plus one.
			if(userPlayData.weapon.GetClass() < (int)ENUM_CLASS.CLASS_5) //// 이미지로 표시 (ENUM_CLASS : 아이템 등급/클래스)
			{
				PS_WeaponClass.PlayAnim(userPlayData.weapon.GetClass());
				UT_WeaponClass.Text = string.Empty;
			}
			else //// 텍스트로 표시
			{
				PS_WeaponClass.PlayAnim(0);
				UT_WeaponClass.Text = Mng_Text.CombineString(new string[]{"x", (userPlayData.weapon.GetClass() + 1).ToString()});
			}
		}
		
		if(PS_ImageWeapon != null)
		{
			int tmpWeaponType = userPlayData.weapon.Type.get();
			
			if(RenderingEffect.instance != null)
			{
				RenderingEffect.instance.SetImageWeapon(PS_ImageWeapon, tmpWeaponType);
			}
		}
		
		
		if(UT_ArmorName != null)
		{
			UT_ArmorName.Text = Localization.instance.Get(Mng_Text.CombineString(new string[]{"ArmorName", userPlayData.armor.Type.get().ToString()}));
		}
		
		if(PS_ArmorClass != null && UT_ArmorClass != null)
		{
			if(userPlayData.armor.GetClass() < (int)ENUM_CLASS.CLASS_5)
			{
				PS_ArmorClass.PlayAnim(userPlayData.armor.GetClass());
				UT_ArmorClass.Text = string.Empty;
			}
			else
			{
				PS_ArmorClass.PlayAnim(0);
				UT_ArmorClass.Text = Mng_Text.CombineString(new string[]{"x", (userPlayData.armor.GetClass() + 1).ToString()});
			}
		}
		
		if(PS_ImageArmor != null)
		{
			int TmpArmorType = userPlayData.armor.Type.get();
			
			if(RenderingEffect.instance != null)
			{
				RenderingEffect.instance.SetImageArmor(PS_ImageArmor, TmpArmorType);
			}
		}


		if(null != runeSlots && runeSlots.Length > 0)
		{
			// 슬롯 초기화
			for(int i=0 ; i<runeSlots.Length ; ++i)
			{
				if(null != runeSlots[i])
				{
					runeSlots[i].Init();
				}
			}

			// 룬 설정
			for(int i=0 ; i<userPlayData.runes.Length ; ++i)
			{
				Rune rune = userPlayData.runes[i];
				
				if(null == rune)
					continue;
				
				// Indices up to RuneSlot inclusive are unlocked. With RuneSlot 2, slots 0, 1 and 2
				// show equipped runes and slot 3 onward is locked; a null rune is skipped, so its
				// slot keeps the Init state.
				if(i < userPlayData.RuneSlot + 1)
				{
					if(rune.IsEquiped() && runeSlots[i] != null)
					{
						runeSlots[i].Renew(rune);
					}
				}
				else
				{
					if(runeSlots[i] != null)
                    {
                        runeSlots[i].Lock();
                    }
				}

			}
		}
	}
	
	/// <summary>
	/// False greys the weapon background to half brightness and locks changes; true restores white
	/// and unlocks.
	/// </summary>
	public void SetActiveWeapon(bool OnActive)
	{
		if(PS_BGWeapon != null)
		{
			if(OnActive)
			{
				PS_BGWeapon.Color = new UnityEngine.Color(1.0f, 1.0f, 1.0f, 1.0f);
			}	
			else
			{
				PS_BGWeapon.Color = new UnityEngine.Color(0.5f, 0.5f, 0.5f, 1.0f);
			}
		}
		
		OnLockWeapon.set(!OnActive);
	}
	
	public void SetActiveArmor(bool OnActive)
	{
		if(PS_BGArmor != null)
		{
			if(OnActive)
			{
				PS_BGArmor.Color = new UnityEngine.Color(1.0f, 1.0f, 1.0f, 1.0f);
			}	
			else
			{
				PS_BGArmor.Color = new UnityEngine.Color(0.5f, 0.5f, 0.5f, 1.0f);
			}
		}
		
		OnLockArmor.set(!OnActive);
	}
	
	void Click_BtnWeapon()
	{		
		if(OnLockWeapon.get())
		{
			Mng_MessageBox.instance.OK(Localization.instance.Get("MsgCanNotModifyItem"));
			return ;
		}
		
		Mng_PopupInLobby.instance.Click_BtnPopupWeapons();
	}
	
	void Click_BtnArmor()
	{
		if(OnLockArmor.get())
		{
			Mng_MessageBox.instance.OK(Localization.instance.Get("MsgCanNotModifyItem"));
			return ;
		}

		Mng_PopupInLobby.instance.Click_BtnPopupArmors();
	}
	
	public void Hide()
	{
		// Releases the previewed model before the panel is deactivated; previewCharacter must be
		// assigned when Hide is called.
		previewCharacter.RemoveAll();
		gameObject.SetActive(false);
	}
}
