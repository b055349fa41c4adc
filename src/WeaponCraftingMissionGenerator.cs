/*
 * Generates a GiveEquippable mission from the configured item lists and level with chance
 * chanceForMission, otherwise null.
 */
using ZENRIVAN.Games;
using RandomNumberGeneration;
using UnityEngine;

public class WeaponCraftingMissionGenerator : GenericEventMissionGenerator {

    [SerializeField]
    private int level;
    
    [SerializeField]
    private AbstractScriptableListWithAmount[] possibleItems;

    public override IMission GenerateMission(RandomNumberGeneration.Random randomGenerator, int day, float progress, IMission[] chosenMissions) {
        if (randomGenerator.NextDouble() >= chanceForMission)
            return null;


        // The passed generator is used only for the chance roll, because GiveEquippable seeds its
        // own.
        return new GiveEquippable(possibleItems, missionSprite, Name, Description, level, MissionId);
    }
}
