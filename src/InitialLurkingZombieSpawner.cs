/*
 * Spawns zombies after the spawner's PreparationComplete. The count is scaled by mission threat
 * level, and the zombies are placed around random active lurking spawnpoints with a target search
 * range of 5. ForceSpawnZombies can also be called directly to limit placement to spawnpoints
 * under a given parent.
 */
using System.Collections;
using System.Linq;
using MapGeneration;
using UnityEngine;

public class InitialLurkingZombieSpawner : MonoBehaviour
{
    [SerializeField] int numberOfZombies;
    [SerializeField] ProgressBasedZombieSpawner spawner;

    void Start()
    {
        spawner.PreparationComplete += spawnInitialZombies;
    }

    void OnDestroy()
    {
        if (spawner != null)
            spawner.PreparationComplete -= spawnInitialZombies;
    }

    void spawnInitialZombies(int waveNum)
    {
        // waveNum is ignored, so every PreparationComplete event starts another spawn.
        StartCoroutine(delayedSpawn()); 
    }

    IEnumerator delayedSpawn()
    {
        yield return null;
        yield return null;
        yield return null;
        spawn();
    }

    void spawn()
    {
        var mission = RAGameManager.FindInstance().MissionManager.SelectedMission as IMapMission;

        var numZombies = numberOfZombies;

        if (mission != null)
        {
            // Scales the count by the threat adjustment and truncates: 20 zombies on BABY give 20
            // × 0.5 = 10.
            numZombies = (int) (numberOfZombies * (1 + calculateThreatFactorAdjustment(mission)));
        }

        ForceSpawnZombies(numZombies, 5, spawner, null);
    }

    public void ForceSpawnZombies(int amount, float sightRange, ProgressBasedZombieSpawner _spawner,
        Transform searchParent)
    {
        // Zombies are spawned before spawnpoints are looked up, so with no active spawnpoints they
        // keep the positions SpawnZombies gave them.
        Transform[] spawnedTransforms = _spawner.SpawnZombies(amount);

        InitialLurkingZombieSpawnpoint[] spawners =
            searchParent == null
                ? FindObjectsOfType<InitialLurkingZombieSpawnpoint>().Where(t => t.IsActive).ToArray()
                : searchParent.GetComponentsInChildren<InitialLurkingZombieSpawnpoint>().Where(t => t.IsActive)
                    .ToArray();
        if (spawners.Length == 0) return;
        foreach (Transform spawnedTransform in spawnedTransforms)
        {
            // Each zombie draws its own spawnpoint, so several can share one. The offset comes
            // from RandomExtension.RandomPointOnUnitCircle with that point's SpawnRadius, and the
            // result is snapped to the closest pathfinding position.
            InitialLurkingZombieSpawnpoint s = spawners[Random.Range(0, spawners.Length)];
            Vector3 pos = s.transform.position + RandomExtension.RandomPointOnUnitCircle(s.SpawnRadius);
            spawnedTransform.position = PathfindingHelper.ClosestPosition(pos);
            StupidEnemy enemy = spawnedTransform.GetComponent<StupidEnemy>();
            if (enemy != null)
                enemy.TargetUnitSearchRange = sightRange;
        }
    }
    
    /// <summary>
    /// Threat levels not listed give 0, leaving the base count unchanged.
    /// </summary>
    float calculateThreatFactorAdjustment(IMapMission mission)
    {
        switch (mission.MapSettings.threatLevel)
        {
            case MapThreatLevel.BABY:
                return -0.5f;
            case MapThreatLevel.EASY:
                return -0.3f;
            case MapThreatLevel.NORMAL:
                return -0.1f;
            case MapThreatLevel.HARD:
                return 0.1f;
            case MapThreatLevel.INSANE:
                return 0.3f;
        }

        return 0;
    }
}
