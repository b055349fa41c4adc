/*
 * A ScriptableObject that describes one factory room event: mission text, alarm delay, objectives,
 * tile and key prefab. Subclasses fill in LoadRoom and UnloadRoom and use the shared helpers.
 * TileInstance must be set before StartAlarm, because the alarm is found among its children.
 * DoCleanUp stops that alarm and clears the room, and it still works if no alarm was ever started.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class AbstractFactoryEventRoom : ScriptableObject
{
    [SerializeField]
    private string missionTitle;

    [SerializeField]
    private string missionDescription;

    [SerializeField]
    private float timeUntilAlarm;

    [SerializeField]
    private ObjectiveList objectives;

    [SerializeField]
    private FirstPassTile tile;

    [SerializeField]
    private GameObject keyPrefab;

    public string MissionTitle => missionTitle;

    public string MissionDescription => missionDescription;

    public FirstPassTile Tile => tile;

    /// <summary>
    /// Set only by StartAlarm, so it stays null until an alarm has been started.
    /// </summary>
    FactoryAlarmSystem alarm;

    public abstract void UnloadRoom();

    public abstract void LoadRoom();

    public void SpawnKey(Vector3 pos)
    {
        // Spawns exactly one copy of keyPrefab from the pool, within a radius of 3 around pos.
        SpawnPrefabsInRadius.SpawnPrefabsPooled(pos, 1, new GameObject[] { keyPrefab }, 3f, false);
    }

    public void DoCleanUp()
    {
        RAGameManager manager = RAGameManager.FindInstance();
        // The null-conditional lets cleanup run for rooms whose alarm was never started.
        alarm?.StopAlarm();
        manager.WaveCleanup.CleanupEnemiesAndItems(0f, new List<Type>() { typeof(FactoryDoor), typeof(FactoryMachineShutdown), typeof(GenericLootableMachine) });
    }

    public FactoryRoom TileInstance { get; set; }

    public ObjectiveList Objectives { get => objectives; set => objectives = value; }

    public void StartAlarm()
    {
        (RAGameManager.FindInstance().DayProgress as FinalWaveProgress).SetProgress(0f);
        //### find alarm, and start alarm countdown
        alarm = TileInstance.GetComponentInChildren<FactoryAlarmSystem>();
        // The alarm counts down timeUntilAlarm seconds. DayProgress must be a FinalWaveProgress,
        // or the cast above yields null and the reset throws.
        alarm.WaitForAlarm(timeUntilAlarm);
    }

    public virtual void CharactersPlaced()
    {
    }

    public virtual void DoUnsubscribing()
    {
    }
}
