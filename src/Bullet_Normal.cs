using UnityEngine;

public class Bullet_Normal : Bullet_Parent {
	
	protected override void EndListener() {
		if(GameManager.gameState == GameState.Play && GameManager.OnStopAll == false) {
			if(Damage > 0f) {
				// Player target only when no AI or save object is set; TargetPlayerIndex is reset
				// to 0, so a reset bullet aims at player 0.
				if(TargetPlayerIndex >= 0 && aiBase == null && aiSaveObject == null) { //대상이 플레이어인 경우
					//데미지 주기
					bool tmpDamageReturnVal  = Mng_Players.instance.players[TargetPlayerIndex].OnDamage(Damage,
					                                                                       0f, IsCritical, aiWeaponType, false, PartOfBody.Body, StartingPos);

					// When the player rejects the hit, the bullet is sent back into flight with
					// 25% more range, so it flies past.
					if(tmpDamageReturnVal == false) { //데미지 처리가 익명 처리되었을 경우 (없는 플레이어를 향했을 때)
						DieTime = -1f;
						Distance *= 1.25f;
					}

				}//end if
				else if(aiBase != null) { //대상이 AI인 경우
					if(aiBase.gameObject.activeInHierarchy && !aiBase.Dead) {
						// Player-to-AI hits pass player index -1 and are tagged as Bazooka
						// attacks.
						aiBase.OnDamage(-1, Damage, HitPos, Direction, PartOfBody.Body, string.Empty, bulletType, 0, AIAttackType.Bazooka);
					}
				}//end if
				else if(aiSaveObject != null) { //대상이 SaveObject인 경우
					if(aiSaveObject.gameObject.activeInHierarchy && !aiSaveObject.IsDead()) {
						aiSaveObject.OnDamage(Damage);

						//총알 이펙트
						Mng_Effect.instance.CreateHitObstacle(ObstacleMaterial.Metal, HitPos, false);
					}
				}//end if
			}
			else {
				if(OnHitCollider) {
					//situation 1: obstacle //non wall stuffs
					if(aiSaveObject == null) {
						Mng_Effect.instance.CreateHitObstacle(ObstacleMaterial.Concrete, HitPos, false);
					}
					//situation 2: save object
					else {
						Mng_Effect.instance.CreateHitObstacle(ObstacleMaterial.Metal, HitPos, false);
					}
				}
			}//end if
		}

		//컴포넌트 초기화
		Reset();
	}
	
	void FixedUpdate() { Move(); }
}
