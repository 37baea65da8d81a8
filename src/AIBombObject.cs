/*
 * A destructible bomb target with its own pooled health bar. Init sets both health values and
 * fetches a bar if none is held. While the game is in play, FixedUpdate raises an enemy-attack
 * alert at the target's position every 10 seconds of progress time. OnDamage lowers health,
 * refreshes the bar and, at zero or below, plays an explosion, counts the kill toward a
 * bomb-object goal and returns the object to the pool, where OffListener releases the bar.
 */
using UnityEngine;

public class AIBombObject : PoolingObject {

	private Prg_HealthAI Prg_Health;
	
	public float MaxHealth;
	private float CurrentHealth;

	private float NextNoticeTime;

#region INIT

	public void Init (float TmpHealth) {

		MaxHealth = TmpHealth;
		CurrentHealth = TmpHealth;
		if (Prg_Health == null) {
			Prg_Health = Mng_Pooling.instance.GetGameObject (PoolingListType.EffectsSlow, "Prg_HealthAIEnemy", CVPlay.GetPositionOfPoolingObjects (), Quaternion.identity, false, false, true).GetComponent <Prg_HealthAI>();
		}
		if (Prg_Health != null) {
			Prg_Health.transform.parent = null;
			Prg_Health.Init (transform, 1.0f, 15001.1f);
		}
		// Zero makes the first play-state FixedUpdate show the alert as soon as progress time
		// reaches zero.
		NextNoticeTime = 0.0f;
	}

#endregion

#region FIXED_UPDATE

	private void FixedUpdate () {

		if (GameManager.gameState != GameState.Play) {
			return;
		}		
		if (Mng_Timer.ProgressTime >= NextNoticeTime) {
			ShowNotice ();
		}
	}

	private void ShowNotice () {
		
		NextNoticeTime = Mng_Timer.ProgressTime + 10.0f;
		Mng_Effect.instance.CreateAlert_EnemyAttack (null, transform.position, 1);
	}

#endregion

#region ON_DAMAGE

	public void OnDamage (float TmpDamage) {

		CurrentHealth -= TmpDamage;
		if (Prg_Health != null) {
			Prg_Health.Renew (CurrentHealth / MaxHealth);
		}
		if (CurrentHealth <= 0.0f) {
			CurrentHealth = 0.0f;
			Mng_Effect.instance.CreateBazookaBomb (transform.position, true);	
			if (Mng_Scenes.instance.playData.playGoalType == PlayGoalType.BombObject) {
				// The remaining count is shared on the spawner. The game finishes once it drops to
				// zero or below, and the remaining-enemies UI is refreshed either way.
				Mng_Spawner.instance.RemainCountOfBombObject --;
				if (Mng_Spawner.instance.RemainCountOfBombObject <= 0) {
					GameManager.instance.FinishGame (AgentFinishGame.BombObject, true, 1.0f);
				}
				Mng_Spawner.instance.RenewUIRemainEnemies ();
			}		
			Off ();
		} else {
		}
	}
	
#endregion

#region OFF

	public override void OffListener () {

		if (Prg_Health != null) {
			Prg_Health.Off();
			Prg_Health = null;
		}
	}
	
#endregion
}
