/*
 * Enemy bazooka rocket built on Bullet_Parent's hooks. InitListener shows the rocket and its
 * particle trails, warns when player 0 is within 10 units of the target, and plays the flight
 * sound. EndListener runs when Move reaches the end of the flight. During play it damages living
 * players, active save objects and team soldiers within 10 units of the rocket. It then plays the
 * blast sound and effect, hides the rocket and clears the bullet state. FixedUpdate drives Move.
 */
using UnityEngine;

public class Bullet_Bazooka : Bullet_Parent {
	public GameObject GO_Rocket;
	public ParticleSystem[] PS;
	/// <summary>
	/// Set only when the warning was shown, so EndListener hides only a warning it raised.
	/// </summary>
	bool OnAlertBazooka = false;

	protected override void InitListener() {
		GO_Rocket.SetActive(true);
		for(int i=0; i<PS.Length; i++) {
			PS[i].enableEmission = true;
		}
		OnAlertBazooka = false;

		//가까이 있으면 주의 메시지
		if(Vector3.Distance(Mng_Players.instance.players[0].TfMy.position, HitPos) <= 10f) {
			OnAlertBazooka = true;
			if(Manager_UIInPlay.instance != null) {
				Manager_UIInPlay.instance.ShowAlertBazooka();
			}
		}

		//사운드 넣을 곳, 미사일 발사 소리
		Mng_Audios.instance.PlayOneShotAudioInPlay("Play_Enemy_Bazooka_Fly", false);
	}

	protected override void EndListener() {
		//주의표시 OFF
		if(OnAlertBazooka && Manager_UIInPlay.instance != null) {
			Manager_UIInPlay.instance.HideAlertBazooka();
		}

		// A rocket with zero damage skips all splash damage but still gets the blast sound, effect
		// and cleanup below.
		if(GameManager.gameState == GameState.Play && GameManager.OnStopAll == false && Damage > 0f) {
                
                //플레이어에게 공격 적용
                for(int i=0; i<Mng_Players.instance.players.Length; i++) {
					if(!Mng_Players.instance.players[i].Dead && 
						Vector3.Distance(Mng_Players.instance.players[i].TfMy.position, TfMy.position) <= 10f ) {
						Mng_Players.instance.players[i].OnDamage(Damage,
							0f, IsCritical, EnemyWeaponType.Bazooka0, false, PartOfBody.Body, StartingPos);
					}
				}

                //AI 세이브 오브젝트에게 공격 적용
                AISaveObject[] TmpSaveobjects = (GameObject.FindObjectsOfType(typeof(AISaveObject)) as AISaveObject[]);
                // Each explosion scans the whole scene for save objects; only active, living ones
                // within 10 units of the rocket are hit.
                if (TmpSaveobjects != null)
                {
                    for (int i = 0; i < TmpSaveobjects.Length; i++)
                    {
                        if (TmpSaveobjects[i].gameObject.activeInHierarchy
                            && ( TmpSaveobjects[i].IsDead() == false)
                            && (Vector3.Distance(TmpSaveobjects[i].TfMy.position, TfMy.position) <= 10f))
                        {
                            TmpSaveobjects[i].OnDamage(Damage);
                        }
                    }//end for
                }//end if

                //AI 돕는 병사들
                AITeamSoldier[] TmpTeamSoldiers = (GameObject.FindObjectsOfType(typeof(AITeamSoldier)) as AITeamSoldier[]);
                if (TmpTeamSoldiers != null)
                {
                    for (int i = 0; i < TmpTeamSoldiers.Length; i++)
                    {
                        if (TmpTeamSoldiers[i].gameObject.activeInHierarchy
                            && (TmpTeamSoldiers[i].Dead == false)
                            && (Vector3.Distance(TmpTeamSoldiers[i].TfMy.position, TfMy.position) <= 10f))
                        {
                            TmpTeamSoldiers[i].OnDamage(-1, Damage, HitPos, Direction, PartOfBody.Body, string.Empty, bulletType, 0, AIAttackType.Bazooka);
                        }
                    }//end for
                }//end if
		}

		//사운드 넣을 곳, 폭사, 여기서만 있으면 됨
		Mng_Audios.instance.PlayOneShotAudioInPlay("Play_Enemy_Bazooka_Bomb", false);

		//폭사 이펙트 생산
		Mng_Effect.instance.CreateBazookaBomb(HitPos, true);

		//로켓 숨기기, 이펙트 끄기
		GO_Rocket.SetActive(false);
		for(int i=0; i<PS.Length; i++) {
			PS[i].enableEmission = false;
		}

		// Reset runs last, after damage has been applied, so the pooled rocket starts its next use
		// with no damage or target left over.
		Reset();
	}

	void FixedUpdate() { Move(); }
}
