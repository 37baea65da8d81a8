/*
 * Helicopter bullet moved by Move; on arrival it shows a hit effect only when Init marked a
 * collider hit.
 */
using UnityEngine;

public class Bullet_Helicopter : Bullet_Parent {
	protected override void EndListener() {
		if(OnHitCollider) {
			Mng_Effect.instance.CreateHitObstacleHelicopter(HitPos);
		}
	}

	void FixedUpdate() { Move(); }
}
