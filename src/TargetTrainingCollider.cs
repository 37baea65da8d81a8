using UnityEngine;

/// <summary>
/// Hit body of a training target, a pooled object (pool "training_objects", tag "TargetPart").
/// A hit is a head shot when it lands within HeadRadius of Tf_Head (the bull's eye), else a body
/// shot; the hit is passed to the owning AITargetTraining.
/// </summary>
public class TargetTrainingCollider : PoolingObject
{
	public Transform Tf_Head;
	public float HeadRadius = 0.1f;
	public Collider targetCollider;

	public AITargetTraining aiTargetTraining = null;

	public void Init(AITargetTraining TmpAITargetTraining)
	{
		aiTargetTraining = TmpAITargetTraining;

		if (targetCollider != null)
		{
			targetCollider.enabled = true;
		}
	}

	/// <summary>
	/// Returns the part that was hit. The hit is not passed on while this component is disabled or
	/// before Init has set the owner.
	/// </summary>
	public PartOfBody OnDamage(int playerIndex, Vector3 HitPos, Vector3 direction)
	{
		PartOfBody part = PartOfBody.Body;

		if (Tf_Head != null && Vector3.Distance(HitPos, Tf_Head.position) <= HeadRadius)
		{
			part = PartOfBody.Head;
		}

		if (!this.enabled || aiTargetTraining == null)
		{
			return part;
		}

		aiTargetTraining.OnDamaged(playerIndex, part, HitPos, direction);

		return part;
	}

	public override void OffListener()
	{
		aiTargetTraining = null;
	}
}
