/*
 * Flies a weapon-part image from one transform to another, then applies the move in the special
 * upgrade popup. Init records whether to equip or unequip, the class and the count, and plays the
 * equip sound. StartAnim copies size and texture from a source sprite, makes the image 75% opaque
 * and starts the flight coroutine. That coroutine reads the stored values when it ends, so Init
 * has to run before the flight finishes.
 */
using UnityEngine;
using System.Collections;

public class AnimWeaponPart : MonoBehaviour {
	public PackedSprite	PS_Image;

	/// <summary>
	/// Both positions are read on every step, so the part follows its ends even if they move during
	/// the flight.
	/// </summary>
	Transform Tf_Origin, Tf_Target;

	public SInt IsEquip;
	public SInt Class;
	public SInt Count;

	public void Init(int TmpIsEquip, int TmpClass, int TmpCount)
	{
		Mng_Audios.instance.PlayOneShotAudioInMain(AudioEffectInMain.EquipMain, true);
			
		IsEquip.set(TmpIsEquip);
		Class.set(TmpClass);
		Count.set(TmpCount);
	}

	public void StartAnim(PackedSprite PS_Origin, Transform TmpTf_Origin, Transform TmpTf_Target)
	{
		// 设置size和主材
		if (PS_Origin != null) {
			PS_Image.SetSize (PS_Origin.width, PS_Origin.height);
			// The full texture is shown (UVs 0 to 1), not a sub-region of the source sprite.
			PS_Image.SetUVs (new Rect (0f, 0f, 1f, 1f));
			PS_Image.SetTexture (PS_Origin._renderer.material.mainTexture as Texture2D);
		}

		Color TmpColor = PS_Image.Color;
		TmpColor.a = 0.75f;
		PS_Image.Color = TmpColor;

		Tf_Origin = TmpTf_Origin;
		Tf_Target = TmpTf_Target;

		float AnimTime = 0.2f;
		StartCoroutine (AnimInCoroutine(AnimTime));
	}

	IEnumerator AnimInCoroutine (float AnimTime) {
		float DeltaTime = 0f;
		bool Error = false;

		while (true) {
			// If either end is destroyed mid-flight, the loop stops with Error set. The popup is
			// then left unchanged, but this object is still destroyed.
			if (Tf_Origin != null && Tf_Target != null) {
				// 计算当前的归一值
				DeltaTime += Time.deltaTime;
				float Rate = DeltaTime / AnimTime;
				if (Rate > 1f) {
					Rate = 1f;
				}
				// Sin(Rate·π/2) eases out. At half the time (Rate 0.5) the part has already
				// covered about 71% of the distance.
				float SinRate = Mathf.Sin (Rate * 0.5f * Mathf.PI);

				transform.position = Vector3.Lerp (Tf_Origin.position, Tf_Target.position, SinRate);

				// 是否执行完毕
				if (Rate >= 1f) {
					break;
				}

				yield return new WaitForFixedUpdate ();
			} else {
				Error = true;
				break;
			}
		}

		// 装备零件
		if (Error == false) {
			Popup_WeaponUpgradeSpecial popup = Mng_PopupInLobby.instance.popupWeaponUpgradeSpecial;
			if (popup != null) {
				// IsEquip 1 equips; any other value unequips.
				if (IsEquip.get() == 1) {
					popup.EquipPiece (Class.get(), Count.get());
				} else {
					popup.UnequipPiece (Class.get(), Count.get());
				}

				// 删掉动画动作的零件
				popup.RemoveAnimPiece (Class.get(), Count.get());
				// 刷新显示数据
				popup.Renew ();
			}
		}

		// 删除自身
		Destroy (gameObject);
    }
}
