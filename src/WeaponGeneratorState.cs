using RandomNumberGeneration;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The state for a weapon generation factory
/// </summary>
public class WeaponGeneratorState
{
    private RAGameManager gameManager;
    private int missionSeed;

    private readonly Dictionary<Rarity, RandomNumberGeneration.Random> generators = new Dictionary<Rarity, RandomNumberGeneration.Random>();

    public WeaponGeneratorState()
    {
        RegisterGameManager();
    }

    private void RegisterGameManager()
    {
        Cleanup();
        gameManager = RAGameManager.FindInstance();
        if (gameManager != null)
        {
            gameManager.OnMissionSelected += OnMissionSelected;
        }
    }

    public void Cleanup()
    {
        if(gameManager != null)
        { 
            gameManager.OnMissionSelected -= OnMissionSelected;
        }
    }

    /// <summary>
    /// Callback for selected mission in the gamemanager to retrieve the seed.
    /// </summary>
    private void OnMissionSelected()
    {
        generators.Clear();

        if (gameManager == null) return;
        if (!(gameManager.MissionManager.SelectedMission is IMapMission mission)) return;
        missionSeed = mission.MapSettings.seed;
    }

    /// <summary>
    /// Gets a random number generator for a passed rarity.
    /// </summary>
    /// <param name="rarity">The rarity of the generator.</param>
    /// <returns></returns>
    public RandomNumberGeneration.Random GetRandomForRarity(Rarity rarity)
    {
        if(generators.TryGetValue(rarity, out var generator))
            return generator;

        Debug.Log($"A random generator was created for {rarity.Name} using the seed: {missionSeed}");
        generator = new RandomNumberGeneration.Random(missionSeed);
        generators.Add(rarity, generator);
        return generator;
    }
}
