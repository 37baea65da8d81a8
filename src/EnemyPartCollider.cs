/*
 * Per-body-part collider on an enemy that passes hits to its AIBase, tagged with the part, its
 * object name and the sniper attack type. Init binds the AI and enables the collider.
 */
using UnityEngine;

public class EnemyPartCollider : MonoBehaviour {
	public PartOfBody enemyPart;
	public Collider enemypartCollider;

	public AIBase aiBase = null;

	public void Init(AIBase TmpAIBase){
		aiBase = TmpAIBase;
		On ();
	}

	void Awake(){
		if (enemypartCollider != null) {
			enemypartCollider.isTrigger = false;
		}
	}
		
	/// <summary>
	/// Hits are ignored while this component is disabled or has no AI bound.
	/// </summary>
	public void OnDamage(int playerIndex, float Damage, Vector3 HitPos, Vector3 direction, int TmpBulletType){
		if (!this.enabled) {
			return;
		}
		if(aiBase != null){
			aiBase.OnDamage (playerIndex, Damage, HitPos, direction, enemyPart, this.name, BulletType.AIToPlayerOrPlayerToAI, TmpBulletType, AIAttackType.Sniper);
		}
	}

	public void On(){
		if (enemypartCollider != null) {
			enemypartCollider.enabled = true;
		}
	}

	public void Off(){
		if (enemypartCollider != null) {
			enemypartCollider.enabled = false;
		}
	}
}
