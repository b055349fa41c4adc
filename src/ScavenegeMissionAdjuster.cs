/*
 * Writes the inspector minimum and maximum factors as a two-element array, in the order minimum
 * then maximum, onto the scene LootableHouseSpawner's additional house multiplier range.
 */
using UnityEngine;

public class ScavenegeMissionAdjuster : AbstractMissionAdjuster
{
    [SerializeField] private float minSpawnAdjustFactor;
    [SerializeField] private float maxSpawnAdjustFactor;

    public override void Adjust()
    {
        GameObjectSingleton<SingletonLookup>.Instance.InstanceOfType<LootableHouseSpawner>().AdditionalHouseMultiplierFactorMinMax = new[] { minSpawnAdjustFactor, maxSpawnAdjustFactor };
    }
}
