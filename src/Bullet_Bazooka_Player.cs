/*
 * Player bazooka rocket kept as a pooled object. Init stores the shooter index, damage, spawn
 * point, direction and range, and turns the model to face its heading. FixedUpdate flies it
 * straight until it has travelled its range, or 250 units when the range is 0 or less. At that
 * point it applies the blast once, then waits 0.3 s before Off returns it to the pool. The blast
 * hits AIs, barrels and bomb objects in range, shows a multi-kill effect when more than one enemy
 * is hit, calls StopSilenceTime, and plays the explosion effect and sound.
 */
using UnityEngine;

public class Bullet_Bazooka_Player : PoolingObject
{
    SInt PlayerIndex;
    SFloat Damage;
    Vector3 StartingPos;
    Vector3 Direction;
    float Distance;
    /// <summary>
    /// A negative value means the rocket is still flying; once positive, it holds the Time.time at
    /// which Off is called.
    /// </summary>
    float DieTime; //충돌시 딜레이 시간 넣어서 이펙트 나오게 함
    public float Speed; //속도

    public void Init(int TmpPlayerIndex, float TmpDamage, Vector3 TmpSpawnPos, Vector3 TmpDirection, float TmpDistance)
    {
        PlayerIndex.set(TmpPlayerIndex);
        Damage.set(TmpDamage);
        StartingPos = TmpSpawnPos;
        Direction = TmpDirection;
        Distance = TmpDistance;

        //객체 회전
        DieTime = -1f;
        // Looks at a point 10 units ahead along the direction so the model faces its flight path.
        transform.LookAt(TmpSpawnPos + TmpDirection * 10f);
    }

    void FixedUpdate()
    {
        if(DieTime < 0f) { //충돌이 없을 때 조건
            bool OnExplosion = false;

            transform.Translate(Direction * Speed * Time.deltaTime, Space.World);

            //지정된 거리, 혹은 지정이 없으면 250 날아가면
            float TmpDistance = Vector3.Distance(transform.position, StartingPos);
            if(Distance > 0f) {
                if(TmpDistance >= Distance) {
                    OnExplosion = true;
                }
            }
            else {
                if(TmpDistance >= 250f) {
                    OnExplosion = true;
                }
            }

            if(OnExplosion) {
                //폭발범위와 폭발 위치값
                float TmpExplosionRange = 10f;
                // The Item0 tutorial widens the blast radius from 10 to 50.
                if(GameManager.instance.OnTutorial && GameManager.instance.tutorialType == TutorialType.Item0) {
                    TmpExplosionRange *= 5f;
                }
                int TmpKillCount = 0;

                //AI에 대한 폭발
                AIBase[] AIs = (GameObject.FindObjectsOfType(typeof(AIBase)) as AIBase[]);
                if(AIs != null) {
                    for(int i=0; i<AIs.Length; i++) {
                        TmpDistance = Vector3.Distance(transform.position, AIs[i].transform.position);
                        if(TmpDistance < TmpExplosionRange && AIs[i].gameObject.activeInHierarchy && !AIs[i].Dead) {
                            Vector3 Forward = (AIs[i].transform.position - transform.position).normalized;
                            Forward += Vector3.up * 3.5f;
                            Forward.Normalize();
                            // Knock-back points away from the blast and is tilted upward by adding
                            // 3.5 up before normalizing. Its size grows toward the centre: at
                            // distance 0 the weight is Lerp(1.5,2,1)=2, giving 10, and at 5 of a
                            // 10 radius it is 1.75, giving 8.75.
                            float TmpWeightRate = Mathf.Lerp(1.5f, 2f, 1f - TmpDistance/TmpExplosionRange);
                            Forward *= (TmpWeightRate * 5f);
                            AIs[i].OnDamage(PlayerIndex.get(), Damage.get(), AIs[i].transform.position, Forward, PartOfBody.Body, "All", BulletType.PlayerToAI, 0, AIAttackType.Bazooka);
                            // Counts every living enemy inside the radius, whether or not the
                            // damage actually kills it.
                            if(AIs[i].IsEnemy) {
                                TmpKillCount++;
                            }
                        }
                    }//end for
                }//end if

                // 0 or 1 enemies shows nothing; 2 shows DoubleKill, 3 shows TrippleKille, and 4 or
                // more shows MultiKill.
                if(TmpKillCount > 1) {
                    SpecialShotEffectType tmpSpecialShotEffectType = SpecialShotEffectType.DoubleKill;
                    if(TmpKillCount == 2) {
                        tmpSpecialShotEffectType = SpecialShotEffectType.DoubleKill;
                    }
                    else if(TmpKillCount == 3) {
                        tmpSpecialShotEffectType = SpecialShotEffectType.TrippleKille;
                    }
                    else {
                        tmpSpecialShotEffectType = SpecialShotEffectType.MultiKill;
                    }
                    Mng_Effect.instance.Show_HeadShot(tmpSpecialShotEffectType);
                    Mng_Controller.instance.ShowHitPoint(tmpSpecialShotEffectType, PartOfBody.Body);
                }



                //for barrel
                AIBarrel[] TmpAIBarrels = GameObject.FindObjectsOfType(typeof(AIBarrel)) as AIBarrel[];
                if(TmpAIBarrels != null) {
                    for(int i=0; i<TmpAIBarrels.Length; i++) {
                        // Barrels already marked OnBomb are skipped so they are not set off a
                        // second time.
                        if(TmpAIBarrels[i] != this && !TmpAIBarrels[i].OnBomb) {
                            TmpDistance = Vector3.Distance(transform.position, TmpAIBarrels[i].transform.position);
                            if(TmpDistance < TmpExplosionRange) {
                                TmpAIBarrels[i].OnDamage(PlayerIndex.get());
                            }
                        }
                    }//end for
                }//end if

                //포물선 적 수류탄
                AIBombObject[] TmpAIBombObjects = GameObject.FindObjectsOfType(typeof(AIBombObject)) as AIBombObject[];
                if(TmpAIBombObjects != null) {
                    for(int i=0; i<TmpAIBombObjects.Length; i++) {
                        if(TmpAIBombObjects[i] != this) {
                            TmpDistance = Vector3.Distance(transform.position, TmpAIBombObjects[i].transform.position);
                            if(TmpDistance < TmpExplosionRange) {
                                // Damage one step above the object's maximum health destroys it
                                // even when it is at full health.
                                TmpAIBombObjects[i].OnDamage(TmpAIBombObjects[i].MaxHealth + 0.1f); //강제로 최대
                            }
                        }
                    }//end for
                }//end if



                //폭발, 시간멈춤
                GameManager.instance.StopSilenceTime();

                //폭사 이펙트 생산
                Mng_Effect.instance.CreateBazookaBomb(transform.position, false);

                //사운드 넣을 곳, 폭사, 여기서만 있으면 됨
                Mng_Audios.instance.PlayOneShotAudioInPlay("Play_Player_Bazooka_Bomb", false);

                // A positive DieTime sends later fixed steps to the else branch, so the blast runs
                // once and the effects get 0.3 s before the rocket is turned off.
                DieTime = Time.time + 0.3f; //소멸 딜레이
            }//end if
        }//end if
        else {
            if(Time.time >= DieTime) {
                Off();
            }
        }
    }
}
