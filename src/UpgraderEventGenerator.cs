/*
 * Generates an UpgradeMission for the configured inventory with chance chanceForMission, otherwise
 * no mission.
 */
using ZENRIVAN.Games;
using RandomNumberGeneration;
using UnityEngine;

public class UpgraderEventGenerator : GenericEventMissionGenerator {
    

    [SerializeField]
    private Inventory inventory;


    public override IMission GenerateMission(RandomNumberGeneration.Random randomGenerator, int day, float progress, IMission[] chosenMissions) {
        // With chanceForMission 0.3, a roll of 0.3 or above returns null.
        if (randomGenerator.NextDouble() >= chanceForMission)
            return null;

        return new UpgradeMission(inventory, missionSprite, Name, Description, MissionId);
    }

}
