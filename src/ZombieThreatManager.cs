/*
 * A scene singleton holding the zombie threat level, which rises each time the survivor truck
 * finishes returning. When the next wave number is a multiple of 5, it adds a step that grows
 * every ten waves past 20, and a rare map mission adds 1 more. Setting the level clamps it to zero
 * or above and raises ThreatLevelChanged.
 */
using System;
using Sirenix.OdinInspector;
using UnityEngine;

public class ZombieThreatManager : GameObjectSingleton<ZombieThreatManager>
{
    private static readonly int zombieThreatIntervall = 5;
    private static int zombieThreatValueIncrease = 5;
    private RAGameManager gameManager;
    private SurvivorTruckDispatcher truckDispatcher;
    private int zombieThreatLevel;

    protected override bool dontDestroyOnLoad => false;

    public int ZombieThreatLevel
    {
        get => zombieThreatLevel;
        set
        {
            // The event fires on every set, even when the value is unchanged.
            zombieThreatLevel = Mathf.Clamp(value, 0, int.MaxValue);
            ThreatLevelChanged?.Invoke(zombieThreatLevel);
        }
    }

    public event Action<int> ThreatLevelChanged;

    public int GetThreatLevelForWave(int wave)
    {
        // Wave 12 gives floor(2.4 - 0.2) * 5 = 10, wave 10 gives floor(1.8) * 5 = 5, and wave 3
        // gives 0, which is raised to 1.
        return Mathf.Max(1, Mathf.FloorToInt((float) wave / zombieThreatIntervall - (float) 1 / zombieThreatIntervall) * zombieThreatIntervall);
    }

    public int GetThreatIteration()
    {
        // Level 0 gives 0, level 6 gives 2 and level 10 gives 2.
        return Mathf.CeilToInt((float) zombieThreatLevel / zombieThreatIntervall);
    }

    void Start()
    {
        gameManager = RAGameManager.FindInstance();

        truckDispatcher = GameObjectSingleton<SingletonLookup>.Instance.InstanceOfType<SurvivorTruckDispatcher>();

        // Without a dispatcher the level never rises on its own.
        if (truckDispatcher != null)
        {
            truckDispatcher.OnFinishedReturning += checkForThreatIncrease;
        }
    }

    /// <summary>
    /// The Odin Button attribute also lets the check be triggered from the inspector.
    /// </summary>
    [Button]
    private void checkForThreatIncrease()
    {
        var increase = 0;

        if ((gameManager.WaveInfo.WaveNumber + 1) % zombieThreatIntervall == 0)
        {
            // A next wave of 15 adds 5, a next wave of 25 adds (ceil(0.5) + 1) * 5 = 10, and a
            // next wave of 35 adds 15.
            increase += (Math.Max(0, Mathf.CeilToInt((gameManager.WaveInfo.WaveNumber + 1 - 20) / 10.0f)) + 1) * 5;
        }

        if (gameManager.MissionManager.SelectedMission is IMapMission missionS && missionS.MapSettings.isRare)
        {
            increase++;
        }

        if (increase > 0)
        {
            ZombieThreatLevel += increase;
        }
    }
}
