/*
 * Pooled weapon model whose mesh parts are either held or dropped: Equip makes each part
 * kinematic, gravity-free and collider-less so it follows its parent, Unequip hands them to
 * physics and returns the object to the pool after six seconds unless the game has ended, and
 * OffListener, run on release, freezes the parts and restores their stored local poses.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ObjectFBXParent : PoolingObject 
{
	public GameObject[] WeaponMesh;

	public Vector3[] OriginPos;
	public Quaternion[] OriginRot;

	public void Equip(bool OnCollider)
	{
		if(WeaponMesh != null)
		{
			for(int i = 0; i < WeaponMesh.Length; i++)
			{
				if(WeaponMesh[i] != null)
				{
					Rigidbody TmpRigidbody = WeaponMesh[i].GetComponent<Rigidbody>();
					if(TmpRigidbody != null)
					{
						//날고 있는 중에 벌어질 수 도 있으니 속도를 0으로 초기화 시킨다
						if(!TmpRigidbody.isKinematic)
						{
							TmpRigidbody.velocity = Vector3.zero;
						}
						
						TmpRigidbody.isKinematic = true;
						TmpRigidbody.useGravity = false;
					}

					Collider TmpCollider = WeaponMesh[i].GetComponent<Collider>();
					if(TmpCollider != null)
					{
						TmpCollider.enabled = false;
					}
				}
			}
		}
	}

	public void Unequip(Vector3 direction, float force = 0f)
	{
		if(WeaponMesh != null)
		{
			for(int i = 0; i < WeaponMesh.Length; i++)
			{
				if(WeaponMesh[i] != null)
				{
					Rigidbody TmpRigidbody = WeaponMesh[i].GetComponent<Rigidbody>();
					if(TmpRigidbody != null)
					{
						TmpRigidbody.isKinematic = false;
						TmpRigidbody.useGravity = true;

						// No force means the parts just fall; otherwise the direction gets an
						// upward bias before normalizing: (1,0,0) becomes (1,5,0)/√26 ≈
						// (0.20,0.98,0), so force 3 mostly tosses them up.
						if(force <= 0)
						{
							direction = Vector3.zero;
						}
						else
						{
							direction.y = 5f;
							direction.Normalize();
						}

						TmpRigidbody.velocity = direction * force;
					}

					Collider TmpCollider = WeaponMesh[i].GetComponent<Collider>();
					if(TmpCollider != null)
					{
						// Colliders are made solid so the dropped parts collide physically instead
						// of only reporting triggers.
						TmpCollider.isTrigger = false;
						TmpCollider.enabled = true;
					}
				}
			}
		}

		StartCoroutine(HideInCoroutine());
	}

	IEnumerator HideInCoroutine()
	{
		yield return new WaitForSeconds(6f);

		if(GameManager.gameState != GameState.End)
		{
			Off();
		}
	}

	public override void OffListener ()
	{
		if(WeaponMesh != null)
		{
			for(int i = 0; i < WeaponMesh.Length; i++)
			{
				if(WeaponMesh[i] != null)
				{
					Rigidbody TmpRigidbody = WeaponMesh[i].GetComponent<Rigidbody>();
					if(TmpRigidbody != null)
					{
						//날고 있는 중에 벌어질 수 도 있으니 속도를 0으로 초기화 시킨다
						if(!TmpRigidbody.isKinematic)
						{
							TmpRigidbody.velocity = Vector3.zero;
						}

						TmpRigidbody.isKinematic = true;
						TmpRigidbody.useGravity = false;
					}
					
					if(OriginPos != null)
					{
						// OriginPos and OriginRot are matched to WeaponMesh by index; parts beyond
						// either array keep their current pose.
						if(i < OriginPos.Length)
						{
							WeaponMesh[i].transform.localPosition = OriginPos[i];
						}
					}

					if(OriginRot != null)
					{
						if(i < OriginRot.Length)
						{
							WeaponMesh[i].transform.localRotation = OriginRot[i];
						}
					}
				}
			}
		}
	}
}
