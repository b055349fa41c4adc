/*
 * Generates a WeaponUpgradeMission with chance chanceForMission, passing along the inventory, the
 * number of bonus mods per weapon and the caller's random generator.
 */
using ZENRIVAN.Games;
using RandomNumberGeneration;
using UnityEngine;

public class WeaponUpgraderEventGenerator : GenericEventMissionGenerator
{
    [SerializeField]
    private Inventory inventory;

    [SerializeField]
    private int amount = 1;

    [SerializeField]
    private WeaponStatsModifierFactory[] possibleMods;

    public override IMission GenerateMission(RandomNumberGeneration.Random randomGenerator, int day, float progress, IMission[] chosenMissions) {
        if (randomGenerator.NextDouble() >= chanceForMission)
            return null;

        // The mission stores the caller's generator and uses it for its mod rolls.
        return new WeaponUpgradeMission(inventory, missionSprite, Name, Description, possibleMods, amount, randomGenerator, MissionId);
    }
}
