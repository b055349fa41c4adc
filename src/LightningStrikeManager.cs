/*
 * Spawns lightning strikes near random crate spawn points while a wave runs. The map's threat
 * level sets the seconds between bursts, and the map's size sets how many strikes each burst has.
 * Lightning starts on WaveStarted, or at once if the component is enabled mid-wave. Winning a wave
 * stops it and unsubscribes from wave starts; disabling the component stops everything.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using MapGeneration;
using UnityEngine;

public class LightningStrikeManager : MonoBehaviour
{
    private bool isActive = false;
    private RAGameManager manager;
    [SerializeField]
    private GameObject lightningStrikePrefab;
    [SerializeField]
    private MissionSelectionManager missionManager;
    
    /// <summary>
    /// Seconds between bursts; 0 means no lightning.
    /// </summary>
    private float spawnrate = 0;
    private int amount = 0;
    private CrateSpawnPoint[] possibleSpawns;

    void OnEnable()
    {
        if (manager == null)
        {
            manager = RAGameManager.FindInstance();
        }
        manager.WaveStarted += CheckLightningStorm;
        manager.WaveWon += StopLightning;

        if (manager.WaveInfo.IsWaveRunning)
        {
            // The wave number argument is not used by CheckLightningStorm.
            CheckLightningStorm(0);
        }
        
    }

    void OnDisable()
    {
        if (manager != null)
        {
            manager.WaveStarted -= CheckLightningStorm;
            manager.WaveWon -= StopLightning;
        }
        StopAllCoroutines();
        isActive = false;
    }

    /// <summary>
    /// Stops the coroutine and drops the WaveStarted subscription. OnEnable subscribes again if the
    /// component is re-enabled.
    /// </summary>
    private void StopLightning(int obj)
    {
        StopAllCoroutines();
        isActive = false;
        //unsubscribe from event so GameObject doesn't start lightning again
        manager.WaveStarted -= CheckLightningStorm;
    }

    private void CheckLightningStorm(int obj)
    {
        if (!enabled)
        {
            return;
        }
        var mission = missionManager.SelectedMission as IMapMission;
        // Spawn points are gathered once per wave start, so points created later in the wave are
        // not used.
        possibleSpawns = FindObjectsOfType<CrateSpawnPoint>();
        // Higher threat means shorter waits: EASY waits 5 seconds, INSANE 0.5, and BABY gets none.
        // Any other value keeps the previous spawnrate.
        switch (mission.MapSettings.threatLevel)
        {
            case MapThreatLevel.BABY:
                spawnrate = 0;
                break;
            case MapThreatLevel.EASY:
                spawnrate = 5;
                break;
            case MapThreatLevel.NORMAL:
                spawnrate = 3;
                break;
            case MapThreatLevel.HARD:
                spawnrate = 1;
                break;
            case MapThreatLevel.INSANE:
                spawnrate = 0.5f;
                break;
        }

        // Strikes per burst range from 1 on the smallest map to 5 on the biggest. Any other size
        // keeps the previous amount.
        switch (mission.MapSettings.size)
        {
            case MapSize.SMALLEST:
                amount = 1;
                break;
            case MapSize.SMALL:
                amount = 2;
                break;
            case MapSize.NORMAL:
                amount = 3;
                break;
            case MapSize.BIG:
                amount = 4;
                break;
            case MapSize.BIGGEST:
                amount = 5;
                break;
        }

        if (spawnrate > 0)
        {
            isActive = true;
            StartCoroutine(SpawnLightning());
        }
        else
        {
            isActive = false;
        }
    }

    private IEnumerator SpawnLightning()
    {
        // The flag is checked only after each wait, so clearing it alone ends the loop one
        // interval later. StopAllCoroutines ends it at once.
        while (isActive)
        {
            SpawnLightningStrike();
            yield return new WaitForSeconds(spawnrate);
        }
    }


    /// <summary>
    /// Spawns new lightning strikes near random crate spawn points
    /// </summary>
    private void SpawnLightningStrike()
    {
        Bounds bounds = GameObjectSingleton<MapGenerationCoordinator>.Instance.MapBounds;
        
        for (int i = 0; i < amount; i++)
        {
            // Each strike picks a spawn point on its own, so one burst can hit the same point more
            // than once.
            CrateSpawnPoint spawn = possibleSpawns[UnityEngine.Random.Range(0, possibleSpawns.Length)];
            if(spawn != null ) {
                // Offsets the point by up to 6 units in x and y; the Vector2 cast sets z to 0. The
                // result is then moved to the closest position PathfindingHelper returns.
                Vector3 position = PathfindingHelper.ClosestPosition((Vector3)((Vector2)spawn.transform.position + UnityEngine.Random.insideUnitCircle * 6));
                Instantiate(lightningStrikePrefab, position, Quaternion.identity);
            }
        }
    }
}
