/*
 * One ragdoll body part: On makes its rigidbody physical and enables its collider, and Off makes
 * it kinematic and disables the collider. Either step is skipped when its reference is missing.
 */
using UnityEngine;

public class RagDollPartCollider : MonoBehaviour 
{
	public PartOfBody enemyPart;

	public Rigidbody rigidBody;

	public CharacterJoint characterJoint;

	public Collider ragdollCollider;

	public void On()
	{		
		if (rigidBody != null)
		{
			rigidBody.isKinematic = false;
		}
		
		if (ragdollCollider != null)
		{
			ragdollCollider.enabled = true;
		}
	}

	public void Off()
	{
		if (rigidBody != null) 
		{
			rigidBody.isKinematic = true;
		}
		
		if (ragdollCollider != null)
		{
			ragdollCollider.enabled = false;
		}
	}
}
