/*
 * Turns a lootable house into an alarm station: entering the house sets every progress-based
 * zombie spawner to its minimum spawn frequency and doubles its amount, leaving restores the
 * values recorded at Start, and finishing the loot lowers the zombie threat level. Loot time and
 * threat reduction scale with the mission map's loot level.
 */
using System.Collections.Generic;
using UnityEngine;

public class FireStationAlarm : MonoBehaviour
{
    LootableHouse lootableHouse;
    ZombieThreatManager threatManager;
    [SerializeField]
    AudioSource alarmSound;
    int threadReduction;
    /// <summary>
    /// One entry per spawner found at Start, holding the amount and frequency to restore when the
    /// alarm stops.
    /// </summary>
    List<SpawnerData> zombierSpawners = new List<SpawnerData>();

    private void Start()
    {
        var mission = RAGameManager.FindInstance().MissionManager.SelectedMission as IMapMission;
        threatManager = GameObjectSingleton<ZombieThreatManager>.Instance;
        lootableHouse = GetComponent<LootableHouse>();
        lootableHouse.Looted += OnLooted;
        lootableHouse.HouseEntered += StartAlarm;
        lootableHouse.HouseLeft += StopAlarm;
        //Mal auf einmal looten, weil sonst gruseliger shit passiert
        lootableHouse.Repeatable = false;

        //Loottime anhand von lootniveu einstellen
        var lootLevel = mission.MapSettings.lootNiveu;
        // Higher loot levels take longer to loot and lower the threat more, from 30 s and 1 at
        // LOWEST up to 90 s and 5 at EXTRAORDINARY; a value not listed keeps the house's own time
        // and a reduction of 0.
        switch (lootLevel)
        {
            case MapLootNiveu.LOWEST:
                lootableHouse.TimeNeeded = 30f;
                threadReduction = 1;
                break;

            case MapLootNiveu.LOW:
                lootableHouse.TimeNeeded = 45;
                threadReduction = 2;
                break;

            case MapLootNiveu.NORMAL:
                lootableHouse.TimeNeeded = 60;
                threadReduction = 3;
                break;
            case MapLootNiveu.GOOD:
                lootableHouse.TimeNeeded = 75;
                threadReduction = 4;
                break;
            case MapLootNiveu.EXTRAORDINARY:
                lootableHouse.TimeNeeded = 90;
                threadReduction = 5;
                break;
        }

        foreach (var spawner in FindObjectsOfType<ProgressBasedZombieSpawner>())
        {
            zombierSpawners.Add(new SpawnerData { Spawner = spawner, OldAmount = spawner.Amount, OldFrequency = spawner.SpawnFrequency});
        }
    }

    private void StopAlarm(LootableHouse house)
    {
        //Alle Spawner werden zurück auf ihre Alten Frequenzen gesetzt
        foreach (var spawnerData in zombierSpawners)
        {
            spawnerData.Spawner.SpawnFrequency = spawnerData.OldFrequency;
            spawnerData.Spawner.Amount = spawnerData.OldAmount;
        }
        alarmSound.Stop();
    }

    private void StartAlarm(LootableHouse house)
    {
        //Alle Spawner kriegen bonus an Amount und Frequency
        foreach (var spawnerData in zombierSpawners)
        {
            spawnerData.Spawner.SpawnFrequency = spawnerData.Spawner.MinSpawnFrequency;
            // Doubles the current amount; for example 3 becomes 6, and StopAlarm puts back the 3
            // recorded at Start.
            spawnerData.Spawner.Amount = spawnerData.Spawner.Amount * 2;
        }
        alarmSound.Play();
    }

    private void Update()
    {
        
    }

    private void OnLooted(ProgressLootable obj)
    {
        //threatmanagger runterstellen
        threatManager.ZombieThreatLevel -= threadReduction;
    }
}
