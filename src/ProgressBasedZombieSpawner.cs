/*
 * Spawns pooled enemies in timed batches during a wave, picking each prefab from a weighted array
 * built from the zombie threat iteration, the night bonus and the final-wave state. Start
 * subscribes to the game manager's wave events. OnWaveStarted resets the per-wave state and calls
 * StartSpawning, which rebuilds the weighted lists, sets SpawnFrequency from the mission threat
 * level and starts a coroutine that calls SpawnZombies after every wait until StopSpawning runs
 * when the wave is won. StrengthenWave, raised on each night difficulty increase, raises the night
 * bonus, shortens the interval and rebuilds the lists. spawnCount counts live spawned enemies so
 * that batches stay within maxEnemies.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Rewired;
using UnityEngine;
using Random = UnityEngine.Random;

public class ProgressBasedZombieSpawner : MonoBehaviour, IDamagableSpawnerEvent
{
    /// <summary>
    /// Reset to 0 at each wave start and raised by 0.1 per StrengthenWave. It is used three ways:
    /// as the chance of drawing from the night list, as extra allowance when comparing progression
    /// requirements, and as 10 extra enemies per 1.0 of bonus in each batch.
    /// </summary>
    private float nightStrengthBonus;
    /// <summary>
    /// Set to the threat level plus one at wave start and raised by one per StrengthenWave. It is
    /// assigned to every spawned StupidEnemy before RefreshStats.
    /// </summary>
    private int zombieLevel;

    [SerializeField]
    private int amount;

    [SerializeField]
    private int maxEnemies;

    /// <summary>
    /// These are the ends of the interval range in seconds, because SpawnFrequency comes from a
    /// Lerp between them and ends up in WaitForSeconds.
    /// </summary>
    [SerializeField] private float maxSpawnFrequency, minSpawnFrequency;

    private FinalWaveController finalWaveController;
    private RAGameManager gameManager;
    private bool isSpawning;

    public float MinSpawnFrequency => minSpawnFrequency;
    /// <summary>
    /// Raised for each spawned enemy and lowered when that enemy is completely damaged. It is reset
    /// to 0 on each wave start.
    /// </summary>
    private int spawnCount;


    [SerializeField] private Transform[] spawnPoints;
    /// <summary>
    /// Each prefab is repeated as many times as its spawn amount, so a uniform random index into
    /// the array gives a weighted pick.
    /// </summary>
    private StupidEnemy[] weightedZombieList;
    private StupidEnemy[] weightedNightZombieList;

    [SerializeField] private ZombieProgressions zombieProgression;

    [SerializeField] private AvailableZombieManager availableZombies;

    private EnemySpawnObserver spawnObserver;
    private TutorialManager tutorialManager;

    [SerializeField] private bool noAutoStart;

    public ZombieProgressions ZombieProgression
    {
        get { return zombieProgression; }
        set { zombieProgression = value; }
    }

    /// <summary>
    /// Seconds between batches before division by the difficulty's SpawnFrequencyModifier.
    /// StartSpawning sets it, StrengthenWave lowers it, and the spawn loop rereads it on every
    /// iteration.
    /// </summary>
    public float SpawnFrequency
    {
        get;
        set;
    }

    public int Amount
    {
        get { return amount; }
        set { amount = value; }
    }

    public Transform[] SpawnPoints
    {
        get { return spawnPoints; }
        set { spawnPoints = value; }
    }

    public int MaxEnemies
    {
        get { return maxEnemies; }
        set { maxEnemies = value; }
    }

    public AvailableZombieManager AvailableZombies
    {
        get { return availableZombies; }
        set { availableZombies = value; }
    }

    public event Action<IDamagable> SpawnedDamagable;

    /// <summary>
    /// The next StartSpawning call clears this flag and returns without spawning, so one wave is
    /// skipped.
    /// </summary>
    public bool DontSpawnForOneDay { get; set; }

    /// <summary>
    /// Example with min 4, max 10 and SpawnFrequency 6: the value drops to 5, which stays inside
    /// the clamp range [2, 10]. The lists are rebuilt with the raised bonus, so more progression
    /// definitions can qualify. The level rises only for enemies spawned after this call.
    /// </summary>
    public void StrengthenWave()
    {
        nightStrengthBonus += 0.1f;

        SpawnFrequency = Mathf.Clamp(SpawnFrequency - 1f, minSpawnFrequency/2, maxSpawnFrequency);
        adjustedWeightedListToCurrProgress();
        zombieLevel++;
    }

    /// <summary>
    /// Raised at the end of StartSpawning with the wave number, after the lists and the interval
    /// are ready.
    /// </summary>
    public event Action<int> PreparationComplete;

    /// <summary>
    /// Returns the spawned transforms, or an empty array when no spawn point is set or no prefab is
    /// available. Null entries in SpawnPoints are ignored.
    /// </summary>
    public Transform[] SpawnZombies(int amount)
    {
        Transform[] validSpawnPoints = SpawnPoints.Where(t => t != null).ToArray();
        if (validSpawnPoints.Length == 0)
        {
            return new Transform[0];
        }

        // Caps the batch at the remaining room. Example: maxEnemies 30, spawnCount 25, request 10
        // gives 5. When spawnCount is already at or above maxEnemies, the batch is 0 and an empty
        // array comes back.
        amount = Mathf.Clamp(amount, 0, Mathf.Max(0, maxEnemies - spawnCount));

        Transform[] spawnedTransforms = new Transform[amount];
        StupidEnemy[] prefabList = weightedZombieList;

        // The night list is drawn with probability equal to nightStrengthBonus, so a bonus of 0.3
        // gives about a 30% chance per batch. It is never drawn while the final wave is active.
        if (nightStrengthBonus > 0 && weightedNightZombieList != null && !finalWaveController.FinalWaveActivated &&
            nightStrengthBonus >= Random.Range(0f, 1f))
        {
            prefabList = weightedNightZombieList;
        }

        if (prefabList.Length == 0)
        {
            return new Transform[0];
        }

        for (int i = 0; i < amount; i++)
        {
            StupidEnemy prefab = prefabList[Random.Range(0, prefabList.Length)];
            Transform randomPoint = validSpawnPoints[Random.Range(0, validSpawnPoints.Length)];
            Transform zombieTransform = GameObjectSingleton<DDPoolFactory>.Instance.Pool.RequestInstance(prefab.transform);
            // The enemy is placed at a random offset of up to 2 units in the XY plane around the
            // chosen spawn point.
            zombieTransform.SetPositionAndRotation(randomPoint.position + (Vector3)Random.insideUnitCircle * 2f,
                Quaternion.identity);


            StupidEnemy enemyInstance;
            // Listeners get the damagable before its level is set and its stats are refreshed.
            if (SpawnedDamagable != null)
            {
                IDamagable damagable = zombieTransform.GetComponent<IDamagable>();
                if (damagable != null)
                {
                    SpawnedDamagable.Invoke(damagable);
                }
            }

            spawnCount++;

            enemyInstance = zombieTransform.GetComponent<IEnemy>() as StupidEnemy;
            if (enemyInstance != null)
            {
                enemyInstance.Level = zombieLevel;
                enemyInstance.RefreshStats();
            }

            // Hooks damage so that InstanceOnReceivedDamage can lower spawnCount once this enemy
            // is completely damaged.
            zombieTransform.GetComponent<IEnemy>().ReceivedDamage += InstanceOnReceivedDamage;
            spawnedTransforms[i] = zombieTransform;
        }

        return spawnedTransforms;
    }

    /// <summary>
    /// Unsubscribes on the first completely-damaged report, so each spawn lowers the count once. It
    /// also keeps a pooled instance from carrying a stale handler when it is reused.
    /// </summary>
    private void InstanceOnReceivedDamage(IDamagable damagable, Damage damage)
    {
        if (!damagable.IsCompletelyDamaged) return;

        damagable.ReceivedDamage -= InstanceOnReceivedDamage;
        spawnCount--;
    }

    /// <summary>
    /// Builds weightedZombieList from the selected zombie types when AvailableZombies is set.
    /// Otherwise it uses the progression definitions whose RequiredThreatIteration is at most the
    /// threat iteration plus nightStrengthBonus; with iteration 2 and bonus 0.2, a definition needs
    /// 2.2 or less. The night list is rebuilt only while the bonus is above 0. A non-empty
    /// final-wave definition replaces the main list. maxLevelForMission is fixed at 1, so only
    /// prefabs with Level 1 or less are used.
    /// </summary>
    public void adjustedWeightedListToCurrProgress()
    {
        RAGameManager gameManager = RAGameManager.FindInstance();

        int currentWave = gameManager.WaveInfo.WaveNumber;

        IMapMission mission = gameManager.MissionManager.SelectedMission as IMapMission;

        int maxLevelForMission = 1;
        int difficultyProgress = GameObjectSingleton<ZombieThreatManager>.Instance.GetThreatIteration();

        if (AvailableZombies != null)
        {
            weightedZombieList = AvailableZombies.SelectedZombieTypes.SelectMany(w =>
                    availablePrefabsForSpawn(difficultyProgress, w, maxLevelForMission))
                .ToArray();
        }
        else
        {
            ZombieProgressions.ZombieProgressionDefinition[] progressionDefinitions =
                zombieProgression.ProgressionDefinition.Where(t =>
                    t.RequiredThreatIteration <= difficultyProgress + nightStrengthBonus).ToArray();

            weightedZombieList = progressionDefinitions.SelectMany(w =>
                    w.WeightedZombies.SelectMany(wi =>
                        availablePrefabsForSpawn(difficultyProgress, wi, maxLevelForMission)))
                .ToArray();
        }

        if (nightStrengthBonus > 0 && zombieProgression != null &&
            zombieProgression.NightProgressionDefinition != null &&
            zombieProgression.NightProgressionDefinition.Length > 0)
        {
            weightedNightZombieList =
                zombieProgression.NightProgressionDefinition.SelectMany(w =>
                    w.WeightedZombies.SelectMany(wi =>
                        availablePrefabsForSpawn(difficultyProgress, wi, maxLevelForMission))).ToArray();
        }

        if (finalWaveController.FinalWaveActivated && zombieProgression != null &&
            zombieProgression.FinalWaveProgressionDefinition != null &&
            zombieProgression.FinalWaveProgressionDefinition.Length > 0)
        {
            weightedZombieList =
                zombieProgression.FinalWaveProgressionDefinition.SelectMany(w =>
                    w.WeightedZombies.SelectMany(wi =>
                        availablePrefabsForSpawn(difficultyProgress, wi, maxLevelForMission))).ToArray();
        }
    }

    /// <summary>
    /// Maps the mission threat level to a fraction from 0 (BABY) to 0.8 (INSANE). A null mission or
    /// an unlisted level gives 0.
    /// </summary>
    private float difficultyProgressCalculation(IMapMission mission)
    {
        if (mission == null)
        {
            return 0;
        }

        switch (mission.MapSettings.threatLevel)
        {
            case MapThreatLevel.BABY:
                return 0f;
            case MapThreatLevel.EASY:
                return 0.2f;
            case MapThreatLevel.NORMAL:
                return 0.5f;
            case MapThreatLevel.HARD:
                return 0.7f;
            case MapThreatLevel.INSANE:
                return 0.8f;
            default:
                return 0;
        }
    }

    /// <summary>
    /// A higher threat moves the interval toward minSpawnFrequency. Example with min 4 and max 10:
    /// BABY gives 10, NORMAL gives 7, INSANE gives 6.1. A null mission or an unlisted level gives
    /// 0, which makes the spawn wait zero.
    /// </summary>
    private float spawnFrequencyForMission(IMapMission mission)
    {
        if (mission == null)
        {
            return 0;
        }

        switch (mission.MapSettings.threatLevel)
        {
            case MapThreatLevel.BABY:
                return Mathf.Lerp(minSpawnFrequency, maxSpawnFrequency, 1f);
            case MapThreatLevel.EASY:
                return Mathf.Lerp(minSpawnFrequency, maxSpawnFrequency, .75f);
            case MapThreatLevel.NORMAL:
                return Mathf.Lerp(minSpawnFrequency, maxSpawnFrequency, .5f);
            case MapThreatLevel.HARD:
                return Mathf.Lerp(minSpawnFrequency, maxSpawnFrequency, .4f);
            case MapThreatLevel.INSANE:
                return Mathf.Lerp(minSpawnFrequency, maxSpawnFrequency, .35f);
            default:
                return 0;
        }
    }

    /// <summary>
    /// Keeps the leveled prefabs of one zombie type whose Level is at most the cap, and repeats
    /// each one spawnAmount times to set its weight.
    /// </summary>
    private IEnumerable<StupidEnemy> availablePrefabsForSpawn(float progress, ZombieSpawn zombieSpawn,
        int maxLevelForMission)
    {
        return
            zombieSpawn.ZombieType.LeveledPrefabs.Where(p => p.Level <= maxLevelForMission).SelectMany(p =>
                Enumerable.Repeat(p, spawnAmount(progress, zombieSpawn, p.Level)));
    }

    /// <summary>
    /// The weight is at least SpawnWeight. Example: weight 3, progress 2, level 1 gives max(3, 6) =
    /// 6; progress 0 gives 3.
    /// </summary>
    private int spawnAmount(float progress, ZombieSpawn zombie, int level)
    {
        return Mathf.Max(zombie.SpawnWeight, (int)(zombie.SpawnWeight * progress * level));
    }

    /// <summary>
    /// Without a game manager, Start returns before subscribing to anything, so the spawner stays
    /// idle. With noAutoStart, spawn points are not taken from map generation and waves do not
    /// start spawning on their own.
    /// </summary>
    private void Start()
    {
        gameManager = RAGameManager.FindInstance();
        tutorialManager = GameObjectSingleton<SingletonLookup>.Instance.InstanceOfType<TutorialManager>();
        finalWaveController = GameObjectSingleton<SingletonLookup>.Instance.InstanceOfType<FinalWaveController>();

        if (gameManager == null) return;

        // The serialized spawn points are replaced by those that map generation reports.
        if (!noAutoStart) GameObjectSingleton<SingletonLookup>.Instance.InstanceOfType<MapGeneration.MapGenerationCoordinator>().ZombieSpawnsDetermined += points => spawnPoints = points;
        gameManager.WaveStarted += OnWaveStarted;
        gameManager.WaveWon += OnWaveWon;
        gameManager.NightDifficultyIncrease += StrengthenWave;

        spawnObserver = GameObjectSingleton<SingletonLookup>.Instance.InstanceOfType<EnemySpawnObserver>();

        if (spawnObserver != null) spawnObserver.AddSpawner(this);
    }

    /// <summary>
    /// Detaches from the observer and the game manager events so that none of them call back into a
    /// destroyed spawner.
    /// </summary>
    private void OnDestroy()
    {
        if (spawnObserver != null) spawnObserver.RemoveSpawner(this);

        if (gameManager != null)
        {
            gameManager.WaveStarted -= OnWaveStarted;
            gameManager.WaveWon -= OnWaveWon;
            gameManager.NightDifficultyIncrease -= StrengthenWave;
        }
    }

    private void OnWaveWon(int wave)
    {
        StopSpawning();
    }

    private void OnWaveStarted(int wave)
    {
        spawnCount = 0;

        // The level comes from the threat manager's level plus one, so threat level 0 gives
        // level-1 enemies.
        zombieLevel = GameObjectSingleton<ZombieThreatManager>.Instance.ZombieThreatLevel + 1;

        nightStrengthBonus = 0;

        if (!noAutoStart) StartSpawning(wave);
    }

    /// <summary>
    /// The lists are built and SpawnFrequency is set before the coroutine starts, because its first
    /// batch spawns immediately and reads both.
    /// </summary>
    public void StartSpawning(int wave)
    {
        if (DontSpawnForOneDay)
        {
            DontSpawnForOneDay = false;
            return;
        }

        isSpawning = true;

        adjustedWeightedListToCurrProgress();

        IMapMission mission = RAGameManager.FindInstance().MissionManager.SelectedMission as IMapMission;
        SpawnFrequency = spawnFrequencyForMission(mission);
        StartCoroutine(frequencyBasedZombieSpawn());

        PreparationComplete?.Invoke(wave);
    }

    public void StopSpawning()
    {
        isSpawning = false;
        // Stops every coroutine on this behaviour, including the spawn loop.
        StopAllCoroutines();
    }

    /// <summary>
    /// Difficulty and mission are read once per run. The first batch spawns before any wait.
    /// </summary>
    private IEnumerator frequencyBasedZombieSpawn()
    {
        Difficulty difficulty = GameObjectSingleton<DifficultySelectionState>.Instance.CurrentDifficulty;
        IMapMission mission = RAGameManager.FindInstance().MissionManager.SelectedMission as IMapMission;

        WaitForSeconds wait = new WaitForSeconds(SpawnFrequency / difficulty.SpawnFrequencyModifier);

        float spawnAmountFactorModifier = difficulty.SpawnAmountModifier;

        if (mission != null)
        {
            float threatFromMission = calculateThreatForMission(mission);
            spawnAmountFactorModifier += threatFromMission;
        }

        while (isSpawning)
        {
            // Example: amount 5, difficulty modifier 1.0 plus 0.1 for a NORMAL mission gives
            // ceil(5.5) = 6. A bonus of 0.2 adds 2, for 8, which is inside the clamp range [0,
            // 35], so 8 enemies are requested.
            int amountToSpawn = (int)Mathf.Clamp(Mathf.CeilToInt(amount * spawnAmountFactorModifier) + (10f * nightStrengthBonus), 0,
                amount * 7);
            SpawnZombies(amountToSpawn);

            // The wait is recreated on every loop so that a SpawnFrequency lowered by
            // StrengthenWave applies from the next interval on.
            wait = new WaitForSeconds(SpawnFrequency / difficulty.SpawnFrequencyModifier);
            yield return wait;
        }
    }

    /// <summary>
    /// While the tutorial is active in any state other than BusBreakdown, this returns -0.5
    /// whatever the threat level.
    /// </summary>
    private float calculateThreatForMission(IMapMission mission)
    {
        if (tutorialManager.Active && tutorialManager.currentState != TutorialState.BusBreakdown)
        {
            return -0.5f;
        }

        switch (mission.MapSettings.threatLevel)
        {
            case MapThreatLevel.NORMAL:
                return .10f;
            case MapThreatLevel.EASY:
                return 0;
            case MapThreatLevel.BABY:
                return -.1f;
            case MapThreatLevel.HARD:
                return .2f;
            case MapThreatLevel.INSANE:
                return .3f;
            default:
                return 0;
        }
    }
}
