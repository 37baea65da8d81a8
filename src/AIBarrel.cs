/*
 * Explosive barrel that, when damaged, hits each active, living enemy within 8 units with a fixed
 * damage and an upward knockback, then shows multi-kill effects and records the count. It also
 * detonates other unexploded barrels in range before turning itself off. Chain explosions recurse
 * through OnDamage, and the OnBomb flag, set first, keeps a barrel from going off twice in one
 * chain. While the tutorial barrel goal is at or below zero, it repeats an alert above itself
 * every 5 seconds of play time.
 */
using UnityEngine;

public class AIBarrel : PoolingObject {

    public bool OnBomb;
    /// <summary>
    /// Play time of the next alert; a negative value turns the alert off.
    /// </summary>
    float NextNoticeTime = 0;

    void OnEnable()
    {
        ParentNull();
        OnBomb = false;
        NextNoticeTime = -1;
        if (GameData.tutorial.Goal_Barrel.Get() <= 0)
        {
            NextNoticeTime = 0;
        }
        else
        {
            NextNoticeTime = -1;
        }
    }

    void FixedUpdate()
    {
        if (GameManager.gameState != GameState.Play) return;
        if (NextNoticeTime >= 0 && Mng_Timer.ProgressTime >= NextNoticeTime)
        {
            ShowNotice();
        }
    }
    void ShowNotice()
    {
        NextNoticeTime = Mng_Timer.ProgressTime + 5f;
        Mng_Effect.instance.CreateAlert_EnemyAttack(null, transform.position + new Vector3(0, 1.05f, 0), 1);
    }

    public void OnDamage(int PlayerIndex)
    {
        OnBomb = true;
        float damageRange = 8;
        int killCount = 0;
        AIEnemyParent[] enemys = FindObjectsOfType(typeof(AIEnemyParent)) as AIEnemyParent[];
        if (enemys != null)
        {
            // Every enemy in range takes this same damage regardless of distance; only the
            // knockback depends on distance.
            float Damage = Mng_Spawner.instance.MaxHealthOfEnemyPistol * Manager_CV.HealthRate_Enemy_Class3.Get();
            for (int i = 0; i < enemys.Length; i++)
            {
                float distance = Vector3.Distance(transform.position, enemys[i].transform.position);
                if (distance < damageRange && enemys[i].gameObject.activeInHierarchy && !enemys[i].Dead)
                {
                    Vector3 Dir = (enemys[i].transform.position - transform.position).normalized;
                    Dir += Vector3.up * 3.5f;
                    Dir.Normalize();
                    // Nearer enemies get more force: at distance 0 the force is 2, at 4 it is
                    // 1.75, and it approaches 1.5 toward the 8-unit edge. The direction is tilted
                    // up by adding 3.5 up and normalizing, then scaled by force times 5.
                    float force = Mathf.Lerp(1.5f, 2f, 1 - (distance / damageRange));
                    Dir *= force * 5f;
                    enemys[i].OnDamage(PlayerIndex, Damage, enemys[i].transform.position, Dir, PartOfBody.Body, "All", BulletType.PlayerToAI, 0, AIAttackType.Bazooka);
                    // Counts enemies hit that have IsEnemy set, not confirmed deaths.
                    if (enemys[i].IsEnemy) killCount++;
                }
            }
        }
        if (killCount > 1)
        {
            SpecialShotEffectType speicalShotType = SpecialShotEffectType.DoubleKill;
            if (killCount == 2) speicalShotType = SpecialShotEffectType.DoubleKill;
            else if (killCount == 3) speicalShotType = SpecialShotEffectType.TrippleKille;
            else speicalShotType = SpecialShotEffectType.MultiKill;
            Mng_Effect.instance.Show_HeadShot(speicalShotType);
            Mng_Controller.instance.ShowHitPoint(speicalShotType, PartOfBody.Body);
        }
        if (killCount > 0)
        {
            if (Mng_Players.instance != null && PlayerIndex >= 0 && PlayerIndex < Mng_Players.instance.playerDatas.Length)
            {
                Mng_Players.instance.playerDatas[PlayerIndex].KillCount_Barrel.Add(killCount);
            }
        }
        AIBarrel[] Barrels = FindObjectsOfType(typeof(AIBarrel)) as AIBarrel[];
        if (Barrels != null)
        {
            for (int i = 0; i < Barrels.Length; i++)
            {
                // OnBomb stops the recursion from detonating barrels already in this chain again.
                if (Barrels[i] != this && !Barrels[i].OnBomb)
                {
                    float distance = Vector3.Distance(transform.position, Barrels[i].transform.position);
                    if (distance < damageRange)
                    {
                        Barrels[i].OnDamage(PlayerIndex);
                    }
                }
            }
        }
        GameManager.instance.StopSilenceTime();

        Mng_Effect.instance.CreateBarrelBomb(transform.position);
        Mng_Audios.instance.PlayOneShotAudioInPlay("Play_Player_Bazooka_Bomb", true);
        Off();
    }

    public override void OffListener()
    {

    }
}
