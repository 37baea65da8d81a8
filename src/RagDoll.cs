/*
 * Controls a pooled ragdoll made of part colliders. SetActive switches all parts between kinematic
 * and physical, and AddForce launches the parts of one body part, then destroys the ragdoll six
 * seconds later unless the game has ended.
 */
using UnityEngine;
using System.Collections;

public class RagDoll : PoolingObject 
{
	public SInt AIIndex;

	public RagDollPartCollider[] parts;
	
	public void Init(int TmpAIIndex)
	{
		AIIndex.set (TmpAIIndex);
		// The ragdoll starts kinematic with its colliders off, so it stays inert until
		// SetActive(true).
		SetActive (false);
	}

	public void SetActive(bool IsActive)
	{
		if(parts != null)
		{
			for(int i = 0; i < parts.Length; i ++)
			{
				if(parts[i] != null)
				{
					if(IsActive == false)
					{
						parts[i].Off ();
					}
					else
					{
						parts[i].On ();
					}
				}
			}
		}

		this.enabled = IsActive;
	}

	public void AddForce(PartOfBody bodyPart, Vector3 TmpVelocity)
	{
		if(parts != null)
		{
			for(int i = 0; i < parts.Length; i ++)
			{
				if(parts[i] != null)
				{
					// Every part's velocity is zeroed, not just the hit one, so earlier motion
					// does not add to the push.
					parts[i].rigidBody.velocity = Vector3.zero;

					if(parts[i].enemyPart == bodyPart)
					{
						StartCoroutine (AddForceInCoroutine(parts[i].rigidBody, TmpVelocity));
					}
				}
			}
		}

		StartCoroutine (HideInCoroutine());
	}

	public Transform GetPartTransform(string partName)
	{
		Transform tmpTransform = null;

		// Searches this transform and its active descendants, and the first exact name match wins.
		Transform[] TmpTfs = gameObject.GetComponentsInChildren<Transform>();

		if(TmpTfs != null)
		{
			for(int i = 0; i < TmpTfs.Length; i ++)
			{
				if(string.Equals(TmpTfs[i].name, partName))
				{
					tmpTransform = TmpTfs[i];
					break;
				}
			}
		}

		return tmpTransform;
	}

	public GameObject GetPartGameObject(PartOfBody bodyPart)
	{
		GameObject TmpObject = null;
		
		if(parts != null)
		{
			for(int i = 0; i < parts.Length; i ++)
			{
				if(parts[i] != null)
				{
					if(parts[i].enemyPart == bodyPart)
					{
						TmpObject = parts[i].gameObject;
						break;
					}
				}
			}
		}
		
		return TmpObject;
	}

	public void Reset()
	{
	}

	/// <summary>
	/// Retries each physics step until the body is both active in the hierarchy and non-kinematic,
	/// so AddForce can come before SetActive(true). It stops if the body is destroyed.
	/// </summary>
	IEnumerator AddForceInCoroutine(Rigidbody TmpRigidBody, Vector3 TmpVelocity)
	{
		while (true) 
		{
			if (TmpRigidBody != null) 
			{
				if (TmpRigidBody.gameObject.activeInHierarchy == true && TmpRigidBody.isKinematic == false) 
				{
					TmpRigidBody.velocity = Vector3.zero;
					// VelocityChange ignores mass, so a velocity of (0,1,0) gives the body an
					// upward speed of 10.
					TmpRigidBody.AddForce (TmpVelocity * 10f, ForceMode.VelocityChange);
					break;
				}
			} 
			else 
			{
				break;
			}

			yield return new WaitForFixedUpdate();
		}
	}

	IEnumerator HideInCoroutine()
	{
		yield return new WaitForSeconds (6f);

		if (GameManager.gameState != GameState.End) 
		{
			Destroy(this.gameObject);
		}
	}

	public override void OffListener()
	{
		Reset ();
	}
}
