/*
 * The pooled visual body of an AI, holding its mesh, animation root, hand mounts and hit-part
 * colliders. Init links each part collider to its AIBase and, for unassembled models, lifts the
 * animation root out to the parent; OffListener and Destroy put that root back under this object.
 * SetWeapon first switches off weapons under every hand mount, then pools one weapon model per
 * mount and fits it there.
 */
using UnityEngine;

public class AIFBX : PoolingObject {
	
	public GameObject GO_Mesh;
	public Transform Tf_RootAnimation;
	public Transform[] Tf_WeaponHand;
	
	public EnemyPartCollider[] enemyParts;

	public float Height;

#region INIT

	public void Init (bool AssembledFBX, AIBase aiBase) {
		
		if (!AssembledFBX) {
			// After this move the root lives outside this object, which is why OffListener and
			// Destroy reparent it before pooling or destroying.
			Tf_RootAnimation.parent = transform.parent;
		}
		if (enemyParts != null) {
			for (int i = 0; i < enemyParts.Length; i ++) {
				if (enemyParts [i] != null) {
					enemyParts [i].Init (aiBase);
				}
			}
		}
	}

	public void SetActive (bool IsActive) {

		if (enemyParts != null) {
			for (int i = 0; i < enemyParts.Length; i ++) {
				if (enemyParts [i] != null) {
					if (IsActive) {
						enemyParts[i].On();
					} else {
						enemyParts[i].Off();
					}
				}
			}
		}
	}

	public Vector3 GetHeadPos () {

		// Defaults to 2 units above the origin when no part is tagged Head; otherwise the first
		// Head part found wins.
		Vector3 TargetPos = transform.position + new Vector3 (0.0f, 2.0f, 0.0f);
		for (int i = 0; i < enemyParts.Length; i ++) {
			if (enemyParts [i] != null) {
				if (enemyParts [i].enemyPart == PartOfBody.Head) {
					TargetPos = enemyParts [i].transform.position;
					break;
				}
			}
		}
		return TargetPos;
	}

#endregion

#region OFF

	public override void OffListener () {
		
		// Tf_RootAnimation
		if (Tf_RootAnimation != null) {
			Tf_RootAnimation.parent = transform;
		}
	}

	public void OffAllWeapons () {

		if (Tf_WeaponHand != null && Tf_WeaponHand.Length > 0) {
			for (int i = 0; i < Tf_WeaponHand.Length; i ++) {
				// Every WeaponFBX found under each hand, including nested ones, is switched off.
				WeaponFBX[] tmpLastEquipedWeaponFBXs = Tf_WeaponHand[i].GetComponentsInChildren<WeaponFBX>();
				if (tmpLastEquipedWeaponFBXs != null) {
					for (int i2 = 0; i2 < tmpLastEquipedWeaponFBXs.Length; i2 ++) {
						if (tmpLastEquipedWeaponFBXs[i2] != null) {
							tmpLastEquipedWeaponFBXs [i2].Off();
						}
					}
				}
			}
		}
	}

#endregion

#region WEAPON_FBX

	public ObjectFBXParent[] SetWeapon (EnemyCategory enemyCategory, EnemyWeaponType enemyWeaponType, int OptionValue) { // 웨폰 FBX 셋팅
		
		OffAllWeapons ();
		ObjectFBXParent[] _weaponFBX = null;
		if (Tf_WeaponHand != null && Tf_WeaponHand.Length > 0) {
			// One weapon per hand mount, with the same asset lookup repeated for each hand.
			_weaponFBX = new ObjectFBXParent[Tf_WeaponHand.Length];
			for (int i = 0; i < Tf_WeaponHand.Length; i ++) {
				string AssetBundleName = string.Empty;
				string FileName = string.Empty;
				Manager_Resources.instance.SetAssetbundleData_AIWeaponFBX(enemyCategory, enemyWeaponType, ref AssetBundleName, ref FileName, OptionValue);
				_weaponFBX[i] = Mng_Pooling.instance.GetGameObject(PoolingListType.AIs, AssetBundleName, FileName, Tf_WeaponHand[i].position, Tf_WeaponHand[i].rotation, false, false).GetComponent <ObjectFBXParent>();
				if (_weaponFBX[i] != null) {
					// Zeroing the local transform snaps the weapon onto the mount at unit scale.
					_weaponFBX[i].transform.parent = Tf_WeaponHand[i];
					_weaponFBX[i].transform.localScale = Vector3.one;
					_weaponFBX[i].transform.localPosition = Vector3.zero;
					_weaponFBX[i].transform.localRotation = Quaternion.identity;
				}
				// With a GameManager present the weapon takes the ragdoll-weapon layer; otherwise
				// it copies this body's layer.
				if (GameManager.instance != null) {
					Supporter.CopyLayer (Manager_Layer.instance.layer_RagDollWeapon, _weaponFBX[i].gameObject);
				} else {
					Supporter.CopyLayer (this.gameObject, _weaponFBX[i].gameObject);
				}
			}
		}
		return _weaponFBX;
	}

#endregion

#region DESTROY

	public void Destroy () {
		
		if (Tf_RootAnimation != null) {
			Tf_RootAnimation.parent = this.transform;
		}
		GameObject.Destroy (this.gameObject);
	}

#endregion
}
