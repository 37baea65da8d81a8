/*
 * A damageable team-side object. Init releases any previous model, sets health, fetches a team
 * health bar if none is held and attaches a pooled model chosen by type. OnDamage sends the health
 * fraction to both the bar and the spawner's AI profile. When health reaches zero it plays an
 * explosion and finishes the game with AgentFinishGame.SaveObject.
 */
using UnityEngine;

public class AISaveObject : PoolingObject {

	public Transform TfMy;

	private Prg_HealthAI Prg_Health;
	
	private float CurrentHealth;
	private float MaxHealth;
	private int AIIndex;
	
	private PoolingObject SaveObject;		

#region INIT

	public void Init (int TmpAIIndex, int SaveObjectType, float TmpHealth) {
		
		TfMy = transform;
		Reset ();
		AIIndex = TmpAIIndex;
		MaxHealth = TmpHealth; // AI 체력
		CurrentHealth = MaxHealth;
		if (Prg_Health == null) {
			Prg_Health = Mng_Pooling.instance.GetGameObject (PoolingListType.EffectsSlow, "Prg_HealthAIMyTeam", CVPlay.GetPositionOfPoolingObjects (), Quaternion.identity, false, false, true).GetComponent <Prg_HealthAI>();
		}
		if (Prg_Health != null) {
			Prg_Health.transform.parent = null;
			Prg_Health.Init (transform, 1.0f, 15001.1f);
		}
		// Types outside 0 to 1 fall back to 0, so the model name ends in 0 or 1.
		if (SaveObjectType < 0 || SaveObjectType > 1) {
			SaveObjectType = 0;
		}
		string SaveObjectName = Mng_Text.CombineString (new string[]{"AIFBX_SaveObject", SaveObjectType.ToString ()});
		SaveObject = Mng_Pooling.instance.GetGameObject(PoolingListType.AIs, "myteam_saveobject", SaveObjectName, transform.position, TfMy.rotation, false, true).GetComponent<PoolingObject>();
		if (SaveObject != null) {
			SaveObject.transform.parent = TfMy;
			SaveObject.transform.localPosition = Vector3.zero;
			SaveObject.transform.localEulerAngles = Vector3.zero;
			SaveObject.transform.localScale = Vector3.one;
		}
	}

#endregion

#region ON_DAMAGE
	
	public void OnDamage (float TmpDamage) {
		
		// Once dead, further hits are ignored, so the explosion and FinishGame run only on the hit
		// that crosses zero. Example: max 100 with 30 left and 50 damage gives -20, sends -0.2 to
		// the bar and profile, then clamps to 0.
		if (CurrentHealth <= 0.0f) {
			return;
		}
		CurrentHealth -= TmpDamage;
		float CurrentValue = CurrentHealth / MaxHealth;
		if (Prg_Health != null) {
			Prg_Health.Renew (CurrentValue);
		}
		Mng_Spawner.instance.RenewProfileAI (AIIndex, CurrentValue);
		if (CurrentHealth <= 0.0f) {
			CurrentHealth = 0.0f;
			Mng_Effect.instance.CreateBazookaBomb (TfMy.position, false);

			if (GameManager.instance != null) {
				GameManager.instance.FinishGame (AgentFinishGame.SaveObject, false, 1.0f);
			}
		}
	}

	public bool IsDead () {
		
		if (CurrentHealth <= 0) {
			return true;
		}
		return false;
	}
	
#endregion	
	
#region OFF

	public override void OffListener () {
		
		// Only the model is released; the health bar reference stays for the next Init to reuse.
		Reset ();
	}
	
	private void Reset () {
		
		if (SaveObject != null) {
			SaveObject.Off ();
			SaveObject = null;
		}
	}

#endregion
}
