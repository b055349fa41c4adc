/*
 * Generator asset that rolls chanceForMission and, on success, creates a RepairMission tied to the
 * inspector-set weapon inventory; otherwise it returns null.
 */
using RandomNumberGeneration;
using UnityEngine;
using Random = RandomNumberGeneration.Random;

public class RepairMissionGenerator : GenericEventMissionGenerator
{
    [SerializeField] private Inventory weaponInventory;

    public override IMission GenerateMission(Random randomGenerator, int day, float progress,
        IMission[] chosenMissions)
    {
        if (!(randomGenerator.NextDouble() < chanceForMission))
            return null;

        return new RepairMission(weaponInventory,missionSprite,MissionId);
    }
}
