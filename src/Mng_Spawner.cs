/*
 * Runs the spawning of enemy and friendly AI during play and keeps the remaining-enemy HUD up to
 * date. SetSheet loads the stage's queues, and SetInfiniteList builds a random endless queue
 * instead. While OnSpawner is set and the game state is Play, FixedUpdate dequeues at most one
 * friendly soldier and one enemy per tick whenever the counters and caps allow. Each dequeued
 * entry goes to a coroutine that waits out its delay, picks a position, takes a pooled object and
 * initializes it. Deaths come back through DecreaseCountOfMyTeam and DecreaseCountOfEnemies, which
 * lower the counters, lift pauses, refill the endless queue or ask GameManager to end the game.
 * SetSheet only adds to the boss, bomber and researcher counters, so Reset must run before it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Scene-level manager reached through the lazily cached static instance; it owns every spawn
/// queue, counter, AI id and portrait that the methods below share.
/// </summary>
public class Mng_Spawner : MonoBehaviour
{
    /// <summary>
    /// RenewUIRemainEnemies re-activates this root whenever it was hidden; the animation index on
    /// PS_BGRemainCount picks the icon, and UT_RemainCount shows the count.
    /// </summary>
    public GameObject UI_RemainCount;
    public PackedSprite PS_BGRemainCount;
    public UnityText UT_RemainCount;

    /// <summary>
    /// ConvertToCollisionPos raycasts against layerGround when IsGround is true, otherwise against
    /// layerRoof.
    /// </summary>
    public LayerMask layerGround;
    public LayerMask layerRoof;

    /// <summary>
    /// Decides what happens when the enemy queue runs dry: Sheet may finish the game, Infinite
    /// queues another random batch.
    /// </summary>
    public SpawnerType spawnerType = SpawnerType.Sheet;

    /// <summary>
    /// Read and advanced only by GetAIIndex; Reset leaves it alone, so ids keep rising for the
    /// whole life of the component.
    /// </summary>
    int AccumulatedCountOfAI = 0;

    // Variable of Enemy
    [HideInInspector]
    public bool OnSpawner;
    /// <summary>
    /// OnPauseSpawnEnemy takes the Puase flag of the most recently dequeued regular enemy and
    /// blocks CheckSpawnEnemy until the living regular enemy count falls to zero.
    /// </summary>
    [HideInInspector]
    public bool OnPauseSpawnEnemy;
    /// <summary>
    /// Counts how many enemy pauses have been cleared; a friendly soldier entry waits until this
    /// reaches its WaveCutIndex.
    /// </summary>
    [HideInInspector]
    public int CountOfPauseSpawnEnemy;
    /// <summary>
    /// Living regular enemies from the queue; bodyguard spawns pass a non-negative index and never
    /// touch it.
    /// </summary>
    [HideInInspector]
    public int CountOfEnemies;
    /// <summary>
    /// Cap on CountOfEnemies, overwritten by the MaxEnemyCount of each regular entry as it is
    /// dequeued; Reset sets it to 1 so the first entry can always spawn.
    /// </summary>
    [HideInInspector]
    public int MaxCountOfEnemies;
    /// <summary>
    /// Value shown on the HUD. It starts at the size of the queue and drops by one on every death
    /// report, whatever the play type.
    /// </summary>
    [HideInInspector]
    public int RemainCountOfEnemies;
    /// <summary>
    /// Set from the queue size in SetSheet and then copied into RemainCountOfEnemies.
    /// </summary>
    int CountOfTotalEnemies;
    /// <summary>
    /// Counted up in SetSheet from Bomber entries; in mission-like modes the game ends when it
    /// reaches zero or below.
    /// </summary>
    [HideInInspector]
    public int RemainCountOfBomber;
    /// <summary>
    /// Same rule as the bomber counter, for Researcher entries.
    /// </summary>
    [HideInInspector]
    public int RemainCountOfResearcher;
    /// <summary>
    /// Only reset and displayed in this class, under the BombObject goal.
    /// </summary>
    [HideInInspector]
    public int RemainCountOfBombObject;
    /// <summary>
    /// Covers both Boss and MiddleBoss entries from the sheet; it only ends the game when
    /// FinalBossStage is set.
    /// </summary>
    int RemainCountOfBoss;
    /// <summary>
    /// Set when any boss or middle-boss entry has a run-away health rate of zero or less. It
    /// switches the HUD to a fixed "x1" and lets the last boss death end the game.
    /// </summary>
    [HideInInspector]
    public bool FinalBossStage;
    /// <summary>
    /// Counts Boss spawns only (not MiddleBoss). While it is above zero, FixedUpdate keeps spawning
    /// any bodyguards that are not already out.
    /// </summary>
    [HideInInspector]
    public int CurrentCountOfBoss;

    /// <summary>
    /// FIFO queue of enemy sheets; SpawnEnemyInList removes index 0 each time it spawns.
    /// </summary>
    [HideInInspector]
    public List<EnemySheet> listEnemies = new List<EnemySheet>();

    // BodyGaurd * If BossStage Start BodyGaurd in Spawner
    [HideInInspector]
    public float BodyGaurdDistanceMin;
    /// <summary>
    /// SetSheet clamps both bodyguard distance bounds when the stage has bodyguards: the minimum to
    /// at least 0 and the maximum to at least 1.
    /// </summary>
    [HideInInspector]
    public float BodyGaurdDistanceMax;
    /// <summary>
    /// Bodyguard entries with a Spawned flag; ResetBodyGaurdList clears the flag so the next
    /// FixedUpdate respawns that guard while a boss is alive.
    /// </summary>
    [HideInInspector]
    public List<BodyGaurdSheet> listBodyGaurd = new List<BodyGaurdSheet>();

    // Variable of MySoldier
    [HideInInspector]
    public bool OnPauseSpawnMyTeam;
    /// <summary>
    /// Living friendly soldiers; DecreaseCountOfMyTeam clamps it at zero and, at zero, lifts
    /// OnPauseSpawnMyTeam.
    /// </summary>
    [HideInInspector]
    public int CountOfMyTeam;
    /// <summary>
    /// Raised once for each TeamLeader spawned.
    /// </summary>
    [HideInInspector]
    public int CountOfMyTeamLeader;
    /// <summary>
    /// Cap taken from the MaxCount of the last friendly entry dequeued; Reset sets it to 1.
    /// </summary>
    [HideInInspector]
    public int MaxCountOfMyTeam;
    /// <summary>
    /// FIFO queue of friendly entries; the coroutine removes index 0 before waiting out the delay.
    /// </summary>
    [HideInInspector]
    public List<MyTeamSoldierSheet> listMySoldierSheet = new List<MyTeamSoldierSheet>();

    /// <summary>
    /// Portrait list keyed by AI id. RemoveProfileAI only turns an entry off and leaves it in the
    /// list, so it still blocks duplicates and still counts toward slot offsets.
    /// </summary>
    [HideInInspector]
    public List<ProfileAI> listProfiles = new List<ProfileAI>();
    public Transform Tf_ProfileAI_MyTeam;
    public Transform Tf_ProfileAI_Enemies;

    /// <summary>
    /// Reference health of a pistol enemy at the current stage level; friendly leaders get twice
    /// this and soldiers get exactly this.
    /// </summary>
    public float MaxHealthOfEnemyPistol;

    static Mng_Spawner s_Instance = null;
    /// <summary>
    /// Looks the component up with FindObjectOfType on first use and caches it; if none exists it
    /// returns null and searches again on the next call.
    /// </summary>
    public static Mng_Spawner instance
    {
        get
        {
            if (s_Instance == null)
            {
                s_Instance = FindObjectOfType(typeof(Mng_Spawner)) as Mng_Spawner;
            }

            return s_Instance;
        }
    }

    /// <summary>
    /// Init reads Mng_Scenes.instance.playData, so the scene manager and play data must already
    /// exist when this Awake runs.
    /// </summary>
    private void Awake()
    {
        Init();
    }

    /// <summary>
    /// Clears the counters and flags for a new run, but not the queues, AccumulatedCountOfAI,
    /// listProfiles or listBossFinalData. Unity also calls a method with this name in the editor
    /// when the component is reset.
    /// </summary>
    public void Reset()
    {
        // Variable of Enemy
        OnSpawner = false;
        OnPauseSpawnEnemy = false;
        CountOfPauseSpawnEnemy = 0;
        CountOfEnemies = 0;
        MaxCountOfEnemies = 1;
        RemainCountOfEnemies = 0;
        CountOfTotalEnemies = 0;

        // Variable of MySoldier
        CountOfMyTeam = 0;
        CountOfMyTeamLeader = 0;
        MaxCountOfMyTeam = 1;

        RemainCountOfBomber = 0;
        RemainCountOfResearcher = 0;
        RemainCountOfBombObject = 0;
        RemainCountOfBoss = 0;
        FinalBossStage = false;
        CurrentCountOfBoss = 0;

        BodyGaurdDistanceMin = 0f;
        BodyGaurdDistanceMax = 0f;
        FinalAIIndex_MiddleBoss.set(-1);
        FinalAIIndex_Boss.set(-1);
    }

    /// <summary>
    /// Fills a throwaway Colt sheet at the stage's level through ELSS and keeps only its MaxHealth
    /// as the pistol-enemy reference.
    /// </summary>
    public void Init()
    {
        EnemySheet TmpEnemySheet = new EnemySheet();
        TmpEnemySheet.WeaponType = EnemyWeaponType.Colt;

        TmpEnemySheet.enemyLevel = CVEnemiesAbilities.GetEnemyLevel(Mng_Scenes.instance.playData.EpisodeIndex.get(), Mng_Scenes.instance.playData.StageIndex.get());

        Mng_Scenes.instance.ELSS.SetEnemyAbilities(ref TmpEnemySheet, true);
        MaxHealthOfEnemyPistol = TmpEnemySheet.MaxHealth;
    }

    /// <summary>
    /// Turns the spawner on in Sheet mode and copies each enemy entry through AddEnemy while
    /// counting bosses, bombers and researchers. It then copies the friendly and bodyguard lists.
    /// Those counters are only incremented here, so Reset has to come first.
    /// </summary>
    public void SetSheet(StageSheet stageSheet)
    {
        spawnerType = SpawnerType.Sheet;
        OnSpawner = true;

        listEnemies.Clear();

        List<EnemySheet> TmpEnemyList = stageSheet.ELS.listEnemies;
        for (int i = 0; i < TmpEnemyList.Count; i++)
        {
            AddEnemy(TmpEnemyList[i]);

            switch (TmpEnemyList[i].enemyCategory)
            {
                case EnemyCategory.Boss:
                case EnemyCategory.MiddleBoss:
                    RemainCountOfBoss++;
                    // A single boss entry that never runs away is enough to make the whole stage
                    // final.
                    if (TmpEnemyList[i].RateHealthOfRunAway <= 0f)
                    {
                        FinalBossStage = true;
                    }
                    break;

                case EnemyCategory.Bomber:
                    RemainCountOfBomber++;
                    break;

                case EnemyCategory.Researcher:
                    RemainCountOfResearcher++;
                    break;
            }
        }

        // The total includes every category, so bosses, bombers and researchers also count toward
        // the HUD number.
        CountOfTotalEnemies = listEnemies.Count;
        RemainCountOfEnemies = CountOfTotalEnemies;
        RenewUIRemainEnemies();

        listMySoldierSheet.Clear();
        if (stageSheet.listMySoldierSheet.Count > 0)
        {
            for (int i = 0; i < stageSheet.listMySoldierSheet.Count; i++)
            {
                // Only references are copied; the coroutine then uses up this list from the front.
                listMySoldierSheet.Add(stageSheet.listMySoldierSheet[i]);
            }
        }

        listBodyGaurd.Clear();
        if (stageSheet.listBodyGaurdSheet.Count > 0)
        {
            BodyGaurdDistanceMin = stageSheet.BodyGaurdDistanceMin;
            BodyGaurdDistanceMax = stageSheet.BodyGaurdDistanceMax;
            // Example: sheet bounds of -2 and 0.5 end up as 0 and 1.
            if (BodyGaurdDistanceMin < 0f) BodyGaurdDistanceMin = 0f;
            if (BodyGaurdDistanceMax < 1f) BodyGaurdDistanceMax = 1f;

            for (int i = 0; i < stageSheet.listBodyGaurdSheet.Count; i++)
            {
                // Elsewhere a field is assigned through the list indexer, which only compiles for
                // a class, so these entries are shared references. Setting the index and Spawned
                // here therefore also changes the objects held by stageSheet.
                BodyGaurdSheet TmpBodyGaurd = stageSheet.listBodyGaurdSheet[i];
                // The position in the sheet list becomes the guard's identity; it is handed to the
                // spawned AISoldier and matched by ResetBodyGaurdList.
                TmpBodyGaurd.BodyGaurdIndex = i;
                TmpBodyGaurd.Spawned = false;

                listBodyGaurd.Add(TmpBodyGaurd);
            }
        }
    }
    
    /// <summary>
    /// Starts Infinite mode without clearing counters; each time the queue empties after a death,
    /// DecreaseCountOfEnemies generates another batch.
    /// </summary>
    public void SetInfiniteList()
    {
        OnSpawner = true;
        spawnerType = SpawnerType.Infinite;
        AddInfiniteEnemiesToList();
    }

    /// <summary>
    /// Chooses 2 to 4 random weapon entries and queues each one twice. For example, Count 3 gives 6
    /// entries, each with MaxEnemyCount 6, so the whole batch may be alive at once.
    /// </summary>
    void AddInfiniteEnemiesToList()
    {
        // The integer overload excludes its upper bound, so Count is 2, 3 or 4.
        int Count = Random.Range(2, 5);
        for (int i = 0; i < Count; i++)
        {
            EnemySheet TmpEnemySheet = new EnemySheet();
            TmpEnemySheet.enemyCategory = EnemyCategory.Normal;

            float TmpRate = Random.Range(0f, 1f);

            // Cumulative thresholds give Colt 30%, Lamington, MP40 and AK47 20% each, M24SWS 5%,
            // and Bazooka0 and Gatling0 2.5% each. For example, a roll of 0.62 gives MP40.
            if (TmpRate < 0.3f)
                TmpEnemySheet.WeaponType = EnemyWeaponType.Colt;
            else if (TmpRate < 0.5f)
                TmpEnemySheet.WeaponType = EnemyWeaponType.Lamington;
            else if (TmpRate < 0.7f)
                TmpEnemySheet.WeaponType = EnemyWeaponType.MP40;
            else if (TmpRate < 0.9f)
                TmpEnemySheet.WeaponType = EnemyWeaponType.AK47;
            else if (TmpRate < 0.95f)
                TmpEnemySheet.WeaponType = EnemyWeaponType.M24SWS;
            else if (TmpRate < 0.975f)
                TmpEnemySheet.WeaponType = EnemyWeaponType.Bazooka0;
            else
                TmpEnemySheet.WeaponType = EnemyWeaponType.Gatling0;

            // Endless mode uses a fixed level instead of the episode and stage lookup.
            int TmpLevel = 30;
            TmpEnemySheet.enemyLevel = TmpLevel;

            // Sniper-type weapons are sent to rooftops; every other weapon spawns on the ground.
            if (TmpEnemySheet.GetAIAttackType() != AIAttackType.Sniper)
                TmpEnemySheet.spawnPosition = EnemySpawnPosition.OnGround;
            else
                TmpEnemySheet.spawnPosition = EnemySpawnPosition.OnRooftop;

            TmpEnemySheet.movingPattern = EnemyMovingPattern.WalkAndRun;
            TmpEnemySheet.MaxEnemyCount = Count * 2;
            TmpEnemySheet.Puase = false;

            TmpEnemySheet.Appearance = -1;
            TmpEnemySheet.RateHealthOfRunAway = 0f;
            TmpEnemySheet.TimeOfRunAway = 0f;

            TmpEnemySheet.RunAwayIndex = -1;

            // The same template goes in twice, but AddEnemy builds a new EnemySheet from it on
            // each call.
            for (int j = 0; j < 2; j++)
            {
                AddEnemy(TmpEnemySheet);
            }
        }
    }

    /// <summary>
    /// Builds a new sheet from the template, lets ELSS fill its abilities with the false flag, and
    /// appends it to the end of the queue.
    /// </summary>
    void AddEnemy(EnemySheet TmpEnemySheet)
    {
        EnemySheet enemy = new EnemySheet(TmpEnemySheet, true);

        Mng_Scenes.instance.ELSS.SetEnemyAbilities(ref enemy, false);

        listEnemies.Add(enemy);
    }

    /// <summary>
    /// Does nothing unless OnSpawner is set and the game is in Play. The friendly check runs before
    /// the enemy check, and each can start at most one spawn coroutine per fixed step.
    /// </summary>
    void FixedUpdate()
    {
        if (OnSpawner == false)
            return;

        if (GameManager.gameState != GameState.Play)
            return;

        CheckSpawnMyTeam();
        CheckSpawnEnemy();

        // Bodyguards appear only while a Boss (not a MiddleBoss) is counted alive.
        if (CurrentCountOfBoss > 0)
        {
            if (listBodyGaurd.Count > 0)
            {
                int TotalNumber = 0;
                for (int i = 0; i < listBodyGaurd.Count; i++)
                {
                    if (listBodyGaurd[i].Spawned == false)
                        TotalNumber++;
                }

                if (TotalNumber > 0)
                {
                    // Starts with a huge distance so the first spawn area always wins; with no
                    // spawn areas, IndexArea stays -1. If no Boss object is found, targetPos stays
                    // at the origin and the area nearest the origin is chosen.
                    int IndexArea = -1;
                    float Distance = 10000000000f;
                    Vector3 targetPos = Vector3.zero;

                    // Find pos for BodyGaurd
                    AIEnemyParent[] AIEnemyList = FindObjectsOfType(typeof(AIEnemyParent)) as AIEnemyParent[];
                    if (AIEnemyList != null)
                    {
                        for (int i = 0; i < AIEnemyList.Length; i++)
                        {
                            if (AIEnemyList[i].enemyCategory == EnemyCategory.Boss)
                            {
                                targetPos = AIEnemyList[i].TfMy.position;
                                break;
                            }
                        }
                    }

                    // Picks the spawn area nearest the boss, so every guard in this pass shares
                    // one area.
                    for (int i = 0; i < Mng_Map.instance.mapSection.spawnArea.Count; i++)
                    {
                        if (Vector3.Distance(targetPos, Mng_Map.instance.mapSection.spawnArea[i].transform.position) < Distance)
                        {
                            IndexArea = i;
                            Distance = Vector3.Distance(targetPos, Mng_Map.instance.mapSection.spawnArea[i].transform.position);
                        }
                    }

                    for (int i = 0; i < listBodyGaurd.Count; i++)
                    {
                        if (listBodyGaurd[i].Spawned == false)
                        {
                            EnemySheet enemySheet = new EnemySheet();
                            enemySheet.WeaponType = listBodyGaurd[i].WeaponType;
                            enemySheet.Appearance = listBodyGaurd[i].Appearance;

                            enemySheet.enemyLevel = CVEnemiesAbilities.GetEnemyLevel(Mng_Scenes.instance.playData.EpisodeIndex.get(), Mng_Scenes.instance.playData.StageIndex.get());

                            enemySheet.spawnPosition = EnemySpawnPosition.OnGround;

                            enemySheet.movingPattern = EnemyMovingPattern.WalkAndRun;
                            enemySheet.Puase = false;

                            enemySheet.TimeOfRunAway = 0f;
                            enemySheet.RateHealthOfRunAway = 0f;

                            enemySheet.SpawnIndex = IndexArea;

                            enemySheet.GroupIndex = -1;
                            enemySheet.FightIndex = -1;
                            enemySheet.HideIndex = -1;

                            enemySheet.RunAwayIndex = -1;

                            // Delays are staggered by list position, not by how many guards
                            // respawn: entry 0 waits 0.5 s and entry 3 waits 2 s.
                            enemySheet.DelayTimeSpawn = (i + 1) * 0.5f;

                            Mng_Scenes.instance.ELSS.SetEnemyAbilities(ref enemySheet, false);

                            // A non-negative guard index makes the coroutine skip the regular
                            // enemy counters, cap and pause flag.
                            StartCoroutine(SpawnEnemyInListInCoroutine(enemySheet, listBodyGaurd[i].BodyGaurdIndex));
                            // Marked at once rather than when the coroutine finishes, so the next
                            // fixed step does not queue the same guard again.
                            listBodyGaurd[i].Spawned = true;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// The front friendly entry may spawn only when the queue is not empty, no pause is active, the
    /// cap has room, and enough enemy pauses have been cleared. For example, WaveCutIndex 2 waits
    /// until CountOfPauseSpawnEnemy is 2.
    /// </summary>
    public bool CanSpawnMyTeam()
    {
        if (listMySoldierSheet.Count <= 0)
            return false;

        if (OnPauseSpawnMyTeam)
            return false;

        if (CountOfMyTeam >= MaxCountOfMyTeam)
            return false;

        if (listMySoldierSheet[0].WaveCutIndex > CountOfPauseSpawnEnemy)
            return false;

        return true;
    }

    public void CheckSpawnMyTeam()
    {
        if (!CanSpawnMyTeam())
            return;

        StartCoroutine(SpawnMyTeamInListInCoroutine());
    }

    /// <summary>
    /// Everything before the first yield runs inside StartCoroutine, so the entry is dequeued and
    /// counted before FixedUpdate can check again.
    /// </summary>
    IEnumerator SpawnMyTeamInListInCoroutine()
    {
        MyTeamSoldierSheet TmpMyTeamSolider = listMySoldierSheet[0];
        listMySoldierSheet.RemoveAt(0);

        // Each entry replaces the cap and the pause flag for the entries that follow it.
        MaxCountOfMyTeam = TmpMyTeamSolider.MaxCount;
        OnPauseSpawnMyTeam = TmpMyTeamSolider.Pause;
        CountOfMyTeam++;

        if (TmpMyTeamSolider.DelayTimeSpawn > 0f)
        {
            // Time is measured on Mng_Timer.ProgressTime and polled every fixed step.
            float SpawnTime = Mng_Timer.ProgressTime + TmpMyTeamSolider.DelayTimeSpawn;
            while (true)
            {
                if (Mng_Timer.ProgressTime >= SpawnTime)
                    break;

                yield return new WaitForFixedUpdate();
            }
        }

        EnemySheet enemySheet = new EnemySheet();
        enemySheet.WeaponType = TmpMyTeamSolider.WeaponType;

        enemySheet.enemyLevel = CVEnemiesAbilities.GetEnemyLevel(Mng_Scenes.instance.playData.EpisodeIndex.get(), Mng_Scenes.instance.playData.StageIndex.get());

        enemySheet.spawnPosition = EnemySpawnPosition.OnGround;

        enemySheet.movingPattern = EnemyMovingPattern.WalkAndRun;
        enemySheet.Puase = false;

        enemySheet.RateHealthOfRunAway = 0f;
        enemySheet.TimeOfRunAway = 0f;

        enemySheet.SpawnIndex = TmpMyTeamSolider.SpawnIndex;

        enemySheet.GroupIndex = TmpMyTeamSolider.GroupIndex;
        enemySheet.FightIndex = TmpMyTeamSolider.FightIndex;
        enemySheet.HideIndex = TmpMyTeamSolider.HideIndex;

        enemySheet.RunAwayIndex = -1;

        // The id is taken after the delay, so ids follow the actual spawn order.
        int TmpAIIndex = GetAIIndex();

        // MaxHealth is set after the abilities are filled, so Init receives the category-based
        // value.
        Mng_Scenes.instance.ELSS.SetEnemyAbilities(ref enemySheet, false);

        switch (TmpMyTeamSolider.myteamCategory)
        {
            case MyTeamCategory.TeamLeader:
                // For example, a reference health of 100 gives a leader 200 and a soldier 100.
                enemySheet.MaxHealth = MaxHealthOfEnemyPistol * 2f;
                CountOfMyTeamLeader++;
                break;

            case MyTeamCategory.Soldier:
                enemySheet.MaxHealth = MaxHealthOfEnemyPistol * 1f;
                break;
        }

        Vector3 SpawnPos = Vector3.zero;

        // Spawns near the fight during silence time, or when no fight is running but one is
        // starting; otherwise it uses the regular ground spawn area.
        bool SpawnAtFightArea = false;
        if (GameManager.OnSilenceTime)
        {
            SpawnAtFightArea = true;
        }
        else if (GameManager.OnFight == false)
        {
            if (GameManager.OnStartingFight)
            {
                SpawnAtFightArea = true;
            }
        }

        if (!SpawnAtFightArea)
        {
            SpawnPos = Mng_Map.instance.mapSection.GetSpawnPosOnGround(ref enemySheet.SpawnIndex, false, enemySheet.GroupIndex);
        }
        else
        {
            SpawnPos = Mng_Map.instance.mapSection.GetRndFightPos(false, enemySheet.FightIndex, Mng_Players.instance.players[0].TfMy.position, false);
            if (enemySheet.HideIndex >= 0) // Hide
            {
                // With a hide index, the fight position is replaced by a hide spot next to it.
                SpawnPos = Mng_Map.instance.mapSection.GetHideArea(SpawnPos, enemySheet.HideIndex, TmpAIIndex, true);
            }
        }

        // Random yaw only; the unit stays upright.
        Vector3 RndRot = new Vector3(0f, UnityEngine.Random.Range(0f, 360f), 0f);

        // Spawn AIEnemy
        string strFileName = "AI_MyTeam_Soldier";

        // Takes the prefab from the AI pool by name; the null check guards only the component
        // lookup.
        AITeamSoldier aiMyTeam = Mng_Pooling.instance.GetGameObject(PoolingListType.AIs, string.Empty, strFileName, SpawnPos, Quaternion.Euler(RndRot), false, false, false).GetComponent<AITeamSoldier>();
        if (aiMyTeam != null)
        {
            aiMyTeam.myteamCategory = TmpMyTeamSolider.myteamCategory;
            aiMyTeam.Init(enemySheet, TmpAIIndex, false, false);
            // Only leaders get a portrait, on the friendly side, with animation index 0.
            if (TmpMyTeamSolider.myteamCategory == MyTeamCategory.TeamLeader)
                CreateProfileAI(TmpAIIndex, false, ProfileType.TeamCharacter, 0);
        }
    }

    /// <summary>
    /// The pause lifts only when the last friendly soldier is gone, so a paused friendly wave waits
    /// for the whole group to die.
    /// </summary>
    public void DecreaseCountOfMyTeam()
    {
        CountOfMyTeam--;
        if (CountOfMyTeam <= 0)
        {
            CountOfMyTeam = 0;
            OnPauseSpawnMyTeam = false;
        }
    }

    /// <summary>
    /// Dequeues the next enemy only while no pause is active and the living count is below the
    /// current cap.
    /// </summary>
    public void CheckSpawnEnemy()
    {
        if (OnPauseSpawnEnemy)
            return;

        if (CountOfEnemies >= MaxCountOfEnemies)
            return;

        SpawnEnemyInList();
    }

    /// <summary>
    /// The -1 marks a regular entry rather than a bodyguard.
    /// </summary>
    void SpawnEnemyInList()
    {
        if (listEnemies.Count <= 0)
            return;

        EnemySheet TmpEnemySheet = listEnemies[0];

        listEnemies.RemoveAt(0);

        StartCoroutine(SpawnEnemyInListInCoroutine(TmpEnemySheet, -1));
    }

    /// <summary>
    /// Ground entries always get area 0. Rooftop entries ask for a sniper area and fall back to the
    /// ground with cleared indexes. Any other spawn position leaves -1, so the already dequeued
    /// entry spawns nothing and changes no counter.
    /// </summary>
    IEnumerator SpawnEnemyInListInCoroutine(EnemySheet TmpEnemySheet, int BodyGaurdIndex)
    {
        int areaIndex = -1;
        switch (TmpEnemySheet.spawnPosition)
        {
            case EnemySpawnPosition.OnGround:
                areaIndex = 0;
                break;

            case EnemySpawnPosition.OnRooftop:
                areaIndex = Mng_Map.instance.mapSection.IsAvailableSniper(TmpEnemySheet.SpawnIndex, TmpEnemySheet.GroupIndex);
                // 스나이퍼 지역이 없으면
                if (areaIndex < 0)
                {
                    // With no sniper area free, the entry becomes a ground spawn with no preferred
                    // spawn area or group.
                    areaIndex = 0;
                    TmpEnemySheet.spawnPosition = EnemySpawnPosition.OnGround;
                    TmpEnemySheet.SpawnIndex = -1;
                    TmpEnemySheet.GroupIndex = -1;
                }
                break;

            default:
                break;
        }

        if (areaIndex >= 0)
        {
            // Count, cap and pause are updated before the delay so CheckSpawnEnemy sees them on
            // the very next fixed step.
            if (BodyGaurdIndex < 0)
            {
                CountOfEnemies++;

                // For example, MaxEnemyCount 3 lets up to 3 regular enemies be alive before the
                // next entry is dequeued.
                MaxCountOfEnemies = TmpEnemySheet.MaxEnemyCount;
                OnPauseSpawnEnemy = TmpEnemySheet.Puase;
            }

            int TmpAIIndex = GetAIIndex();

            // BossFinalData
            if (TmpEnemySheet.enemyCategory == EnemyCategory.MiddleBoss || TmpEnemySheet.enemyCategory == EnemyCategory.Boss)
            {
                // The first spawn of a boss category and appearance pair records its fresh id;
                // later spawns of the same pair reuse that id. Portrait lookups and health records
                // then stay tied to one identity, and CreateProfileAI skips making a second
                // portrait.
                int TmpIndex = GetIndexBossFinalData(TmpEnemySheet.enemyCategory, TmpEnemySheet.Appearance);
                if (TmpIndex < 0)
                {
                    BossFinalData BFD = new BossFinalData();

                    BFD.enemyCategory = TmpEnemySheet.enemyCategory;
                    BFD.Appearance.set(TmpEnemySheet.Appearance);
                    BFD.AIIndex.set(TmpAIIndex);

                    listBossFinalData.Add(BFD);
                }
                else
                {
                    TmpAIIndex = listBossFinalData[TmpIndex].AIIndex.get();
                }
            }

            // Delay polling is the same as in the friendly coroutine.
            if (TmpEnemySheet.DelayTimeSpawn > 0f)
            {
                float SpawnTime = Mng_Timer.ProgressTime + TmpEnemySheet.DelayTimeSpawn;
                while (true)
                {
                    if (Mng_Timer.ProgressTime >= SpawnTime)
                        break;

                    yield return new WaitForFixedUpdate();
                }
            }

            // Uses the same fight-area rule as the friendly spawn.
            bool SpawnAtFightArea = false;
            if (GameManager.OnSilenceTime)
            {
                SpawnAtFightArea = true;
            }
            else if (GameManager.OnFight == false)
            {
                if (GameManager.OnStartingFight)
                {
                    SpawnAtFightArea = true;
                }
            }

            Vector3 SpawnPos = Vector3.zero;
			switch (TmpEnemySheet.spawnPosition)
            {
                case EnemySpawnPosition.OnGround:
                    if (!SpawnAtFightArea)
                    {
                        SpawnPos = Mng_Map.instance.mapSection.GetSpawnPosOnGround(ref TmpEnemySheet.SpawnIndex, true, TmpEnemySheet.GroupIndex);
                    }
                    else
                    {
                        SpawnPos = Mng_Map.instance.mapSection.GetRndFightPos(true, TmpEnemySheet.FightIndex, Mng_Players.instance.players[0].TfMy.position, false);
                        if (TmpEnemySheet.HideIndex >= 0) // Hide
                        {
                            SpawnPos = Mng_Map.instance.mapSection.GetHideArea(SpawnPos, TmpEnemySheet.HideIndex, TmpAIIndex, true);
                        }
                    }
                    break;

                case EnemySpawnPosition.OnRooftop:
                    // Rooftop snipers take a position in their sniper area; near a fight, that
                    // position is replaced by a sniper fight position.
                    SpawnPos = Mng_Map.instance.mapSection.GetSniperSpawnPos(areaIndex, TmpAIIndex);
                    if (SpawnAtFightArea)
                    {
                        SpawnPos = Mng_Map.instance.mapSection.GetSniperFightPos(TmpAIIndex, Vector3.zero);
                    }
                    break;

                default:
                    break;
            }

            Vector3 RndRot = new Vector3(0f, UnityEngine.Random.Range(0f, 360f), 0f);

            // Spawn AIEnemy
			string strFileName = string.Empty;
            // Boss, MiddleBoss and Normal share the soldier prefab; any other category leaves the
            // name empty.
            switch (TmpEnemySheet.enemyCategory)
            {
                case EnemyCategory.Normal:
                case EnemyCategory.Boss:
                case EnemyCategory.MiddleBoss:
                    strFileName = "AI_Enemy_Soldier";
                    break;

                case EnemyCategory.Researcher:
                    strFileName = "AI_Enemy_Researcher";
                    break;

                case EnemyCategory.Bomber:
                    strFileName = "AI_Enemy_Bomber";
                    break;
            }

            AIEnemyParent aiEnemy = Mng_Pooling.instance.GetGameObject(PoolingListType.AIs, string.Empty, strFileName, SpawnPos, Quaternion.Euler(RndRot), false, false, false).GetComponent<AIEnemyParent>();
            if (aiEnemy != null)
            {
                bool AssembledFBX = false;
                // Only a Boss passes true for the assembled-model flag.
                if (TmpEnemySheet.enemyCategory == EnemyCategory.Boss)
                    AssembledFBX = true;
                
                aiEnemy.Init(TmpEnemySheet, TmpAIIndex, true, AssembledFBX);

                // The guard index is stored on the AISoldier component when one is present, which
                // links it to ResetBodyGaurdList.
                if (BodyGaurdIndex >= 0)
                {
                    AISoldier aiSolider = aiEnemy.GetComponent<AISoldier>();
                    if (aiSolider != null)
                    {
                        aiSolider.BodyGaurdIndex = BodyGaurdIndex;
                    }
                }

                // if Boss, Count Boss

                if (TmpEnemySheet.enemyCategory == EnemyCategory.Boss)
                {
                    // Raising this turns on bodyguard spawning in FixedUpdate.
                    CurrentCountOfBoss++;
                    CreateProfileAI(TmpAIIndex, true, ProfileType.Boss, Mng_Scenes.instance.playData.EpisodeIndex.get());
                }
                // if MiddleBoss, Count MiddleBoss
                else if (TmpEnemySheet.enemyCategory == EnemyCategory.MiddleBoss)
                {
                    // The portrait animation index is the last two digits of Appearance: 203 gives
                    // 3.
                    CreateProfileAI(TmpAIIndex, true, ProfileType.MiddileBoss, (TmpEnemySheet.Appearance % 100));
                }
            }
        }
    }

    /// <summary>
    /// The counters change only after the coroutine's 0.15 s WaitForSeconds, which runs on scaled
    /// time.
    /// </summary>
    public void DecreaseCountOfEnemies(EnemyCategory enemyCategory)
    {
        StartCoroutine(DecreaseCountOfEnemiesInCoroutine(enemyCategory));
    }

    IEnumerator DecreaseCountOfEnemiesInCoroutine(EnemyCategory enemyCategory)
    {
        yield return new WaitForSeconds(0.15f);

        // Lowered on every report in every play type before the mode-specific rules below.
        RemainCountOfEnemies--;

        bool FinishGame = false;

        // Mission, rank episode, mission training and new-weapon play share the wave and goal
        // rules; training-center play only watches RemainCountOfEnemies.
        if (Mng_Scenes.instance.playData.playType == PlayType.Mission
            || Mng_Scenes.instance.playData.playType == PlayType.RankEpisode
            || (Mng_Scenes.instance.playData.playType == PlayType.Training && Mng_Scenes.instance.playData.trainingType == TrainingType.Mission)
            || Mng_Scenes.instance.playData.playType == PlayType.NewWeapon)
        {
            CountOfEnemies--;

            switch (enemyCategory)
            {
                case EnemyCategory.Boss:
                case EnemyCategory.MiddleBoss:
                    // A Boss also lowers CurrentCountOfBoss; both kinds lower RemainCountOfBoss,
                    // which ends the game only on a final boss stage.
                    if (enemyCategory == EnemyCategory.Boss)
                        CurrentCountOfBoss--;
                    RemainCountOfBoss--;
                    if (FinalBossStage && RemainCountOfBoss <= 0)
                    {
                        FinishGame = true;
                    }
                    break;

                case EnemyCategory.Bomber:
                    RemainCountOfBomber--;
                    if (RemainCountOfBomber <= 0)
                    {
                        FinishGame = true;
                    }
                    break;

                case EnemyCategory.Researcher:
                    RemainCountOfResearcher--;
                    if (RemainCountOfResearcher <= 0)
                    {
                        FinishGame = true;
                    }
                    break;
            }

            // Once the game state is End, the wave logic stops, but the HUD refresh and the finish
            // check below still run.
            if (GameManager.gameState != GameState.End)
            {
                // When no regular enemy is alive, an active pause counts as one cleared wave and
                // spawning resumes.
                if (CountOfEnemies <= 0)
                {
                    CountOfEnemies = 0;

                    // if Pause Spawn Enemy
                    if (OnPauseSpawnEnemy)
                    {
                        CountOfPauseSpawnEnemy++;
                    }

                    OnPauseSpawnEnemy = false;

                    if (GameManager.OnStopAll == false)
                    {
                        // An empty queue ends a Sheet stage unless the goal is BombObject, while
                        // in Infinite mode it queues the next batch.
                        if (listEnemies.Count <= 0)
                        {
                            if (spawnerType == SpawnerType.Sheet)
                            {
                                if (Mng_Scenes.instance.playData.playGoalType != PlayGoalType.BombObject)
                                {
                                    FinishGame = true;

                                    // When the last death was a Boss on a stage that is not final,
                                    // the game keeps going.
                                    if (enemyCategory == EnemyCategory.Boss && FinalBossStage == false)
                                    {
                                        FinishGame = false;
                                    }
                                }
                            }
                            else if (spawnerType == SpawnerType.Infinite)
                            {
                                AddInfiniteEnemiesToList();
                            }
                        }
                    }
                }
            }
        }
        else if (Mng_Scenes.instance.playData.playType == PlayType.Training)
        {
            // The training center finishes when the count reaches zero, but only if the tutorial's
            // AttackInTraining value is above zero.
            if (Mng_Scenes.instance.playData.trainingType == TrainingType.TrainingCenter)
            {
                if (RemainCountOfEnemies <= 0)
                {
                    RemainCountOfEnemies = 0;

                    if (GameData.tutorial.AttackInTraining.get() > 0)
                    {
                        FinishGame = true;
                    }
                }
            }
        }

        RenewUIRemainEnemies();

        // The finish request goes through GameManager.instance with Spawner as the agent, and is
        // skipped if no instance exists.
        if (FinishGame)
        {
            if (GameManager.instance != null)
            {
                GameManager.instance.FinishGame(AgentFinishGame.Spawner, true, 1f);
            }
        }
    }

    // BodyGaurd
    public void ResetBodyGaurdList(int BodyGaurdIndex)
    {
        // Clears Spawned on the first guard with a matching index; the next FixedUpdate respawns
        // it if a Boss is still counted alive.
        if (listBodyGaurd.Count > 0)
        {
            for (int i = 0; i < listBodyGaurd.Count; i++)
            {
                if (BodyGaurdIndex == listBodyGaurd[i].BodyGaurdIndex)
                {
                    listBodyGaurd[i].Spawned = false;
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Mission and rank-episode play show the counter that fits the goal, with a matching icon
    /// animation; all other play types show RemainCountOfEnemies. A final boss stage always shows
    /// "x1".
    /// </summary>
    public void RenewUIRemainEnemies()
    {
        if (UI_RemainCount.activeInHierarchy == false)
        {
            UI_RemainCount.SetActive(true);
        }

        // if Mission
        if (Mng_Scenes.instance.playData.playType == PlayType.Mission
            || Mng_Scenes.instance.playData.playType == PlayType.RankEpisode)
        {
            // N0 formatting prints whole numbers with group separators, for example 1234 as 1,234
            // in cultures that use commas.
            switch (Mng_Scenes.instance.playData.playGoalType)
            {
                case PlayGoalType.MiddileBoss:
				case PlayGoalType.Boss:
                    if (FinalBossStage)
                    {
                        PS_BGRemainCount.PlayAnim(1);
                        UT_RemainCount.Text = Mng_Text.CombineString("x", "1");
                    }
                    else
                    {
                        PS_BGRemainCount.PlayAnim(0);
                        UT_RemainCount.Text = Mng_Text.CombineString("x", RemainCountOfEnemies.ToString("N0"));
                    }
                    break;

                case PlayGoalType.Bomber:
                    PS_BGRemainCount.PlayAnim(2);
                    UT_RemainCount.Text = Mng_Text.CombineString("x", RemainCountOfBomber.ToString("N0"));
                    break;

                case PlayGoalType.Researcher:
                    PS_BGRemainCount.PlayAnim(3);
                    UT_RemainCount.Text = Mng_Text.CombineString("x", RemainCountOfResearcher.ToString("N0"));
                    break;

                case PlayGoalType.BombObject:
                    PS_BGRemainCount.PlayAnim(4);
                    UT_RemainCount.Text = Mng_Text.CombineString("x", RemainCountOfBombObject.ToString("N0"));
                    break;

                default:
                    PS_BGRemainCount.PlayAnim(0);
                    UT_RemainCount.Text = Mng_Text.CombineString("x", RemainCountOfEnemies.ToString("N0"));
                    break;
            }
        }
        // if Training
        else
        {
            PS_BGRemainCount.PlayAnim(0);
            UT_RemainCount.Text = Mng_Text.CombineString("x", RemainCountOfEnemies.ToString("N0"));
        }
    }

    public void HideUIRemainCount()
    {
        UI_RemainCount.SetActive(false);
    }

    /// <summary>
    /// Pre-increments, so the first id is 1 and no two spawns in the component's life share an id.
    /// </summary>
    public int GetAIIndex()
    {
        AccumulatedCountOfAI++;

        return AccumulatedCountOfAI;
    }

    /// <summary>
    /// Lifts the point by TmpHeight and casts straight down without a range limit on the chosen
    /// layer. For example, (5,0,5) with height 10 is cast from (5,10,5). With a tag, only a first
    /// hit carrying that tag counts. OriginPos changes only when the method returns true.
    /// </summary>
    public bool ConvertToCollisionPos(string TmpTag, ref Vector3 OriginPos, float TmpHeight, bool IsGround)
    {
        Vector3 convertVec = OriginPos;
        convertVec.y += TmpHeight;

        LayerMask TmpLayer;
        if (IsGround)
            TmpLayer = layerGround;
        else
            TmpLayer = layerRoof;

        bool FindPosition = false;

        RaycastHit hit;
        if (Physics.Raycast(convertVec, Vector3.down, out hit, Mathf.Infinity, TmpLayer))
        {
            if (!string.IsNullOrEmpty(TmpTag))
            {
                if (hit.collider.CompareTag(TmpTag))
                {
                    OriginPos = hit.point;
                    FindPosition = true;
                }
            }
            else
            {
                OriginPos = hit.point;
                FindPosition = true;
            }
        }

        return FindPosition;
    }

    /// <summary>
    /// Skips ids that already have a portrait. Otherwise it takes a pooled portrait and offsets it
    /// by 90 units for each profile already listed on the same side: enemies go left, allies go
    /// right. Two existing enemy portraits put the new one at x = -180.
    /// </summary>
    public void CreateProfileAI(int TmpAIIndex, bool TmpIsEnemy, ProfileType TmpProfileType, int TmpAnimIndex)
    {
        // 이미 프로파일이 있었다면, 중복되서 생성하지 않는다.
        bool AlreadyCreated = false;
        for (int i = 0; i < listProfiles.Count; i++)
        {
            if (listProfiles[i].AIIndex.get() == TmpAIIndex)
            {
                AlreadyCreated = true;
                break;
            }
        }
        if (AlreadyCreated)
            return;

        Vector3 TmpPos = CVPlay.GetPositionOfPoolingObjects();
        ProfileAI Profile = Mng_Pooling.instance.GetGameObject(PoolingListType.EffectsMiddle, "UI_ProfileAI", TmpPos, Quaternion.identity, false, false, true).GetComponent<ProfileAI>();
        if (Profile != null)
        {
            Profile.gameObject.SetActive(true);
            Profile.Init(TmpAIIndex, TmpIsEnemy, TmpProfileType, TmpAnimIndex);

            int ProfileCount = 0;
            if (listProfiles.Count > 0)
            {
                for (int i = 0; i < listProfiles.Count; i++)
                {
                    if (listProfiles[i].IsEnemy.get() == TmpIsEnemy)
                    {
                        ProfileCount++;
                    }
                }
            }

            if (TmpIsEnemy)
            {
                Profile.transform.parent = Tf_ProfileAI_Enemies;
                Profile.transform.localPosition = new Vector3(ProfileCount * 90 * (-1), 0f, 0f);
            }
            else
            {
                Profile.transform.parent = Tf_ProfileAI_MyTeam;
                Profile.transform.localPosition = new Vector3(ProfileCount * 90, 0f, 0f);
            }

            Profile.transform.localScale = Vector3.one;

            listProfiles.Add(Profile);
        }
    }

    /// <summary>
    /// Forwards the rate to the first portrait with the matching id; an unknown id does nothing.
    /// </summary>
    public void RenewProfileAI(int TmpAIIndex, float TmpRate)
    {
        for (int i = 0; i < listProfiles.Count; i++)
        {
            if (listProfiles[i].AIIndex.get() == TmpAIIndex)
            {
                listProfiles[i].Renew(TmpRate);
                break;
            }
        }
    }

    /// <summary>
    /// Turns the first matching portrait off but keeps it in listProfiles.
    /// </summary>
    public void RemoveProfileAI(int TmpAIIndex)
    {
        for (int i = 0; i < listProfiles.Count; i++)
        {
            if (listProfiles[i].AIIndex.get() == TmpAIIndex)
            {
                listProfiles[i].Off();
                break;
            }
        }
    }

    public SInt FinalAIIndex_MiddleBoss;
    public SInt FinalAIIndex_Boss;

    /// <summary>
    /// One record per boss category and appearance pair, added by the enemy coroutine on first
    /// spawn.
    /// </summary>
    public List<BossFinalData> listBossFinalData = new List<BossFinalData>();

    /// <summary>
    /// Returns the index of the first record matching both category and appearance, or -1 when none
    /// matches.
    /// </summary>
    public int GetIndexBossFinalData(EnemyCategory enemycategory, int TmpAppearance)
    {
        int Result = -1;

        for (int i = 0; i < listBossFinalData.Count; i++)
        {
            if (listBossFinalData[i].enemyCategory == enemycategory && listBossFinalData[i].Appearance.get() == TmpAppearance)
            {
                Result = i;
                break;
            }
        }

        return Result;
    }

    /// <summary>
    /// Needs category, id and appearance all to match, and, unlike the lookups above, updates every
    /// matching record instead of stopping at the first.
    /// </summary>
    public void Renew_BossFinalData_Health(EnemyCategory enemycategory, int TmpAppearance, int TmpAIIndex, float TmpHealth)
    {
        for (int i = 0; i < listBossFinalData.Count; i++)
        {
            if (listBossFinalData[i].enemyCategory == enemycategory && listBossFinalData[i].AIIndex.get() == TmpAIIndex && listBossFinalData[i].Appearance.get() == TmpAppearance)
            {
                listBossFinalData[i].Health.set(TmpHealth);
            }
        }
    }
}

/// <summary>
/// Plain record linking a boss category and appearance to its AI id and last reported health.
/// </summary>
public class BossFinalData
{
    public EnemyCategory enemyCategory;
    public SInt Appearance;
    public SInt AIIndex;
    public SFloat Health;

    public BossFinalData()
    {
    }
}
