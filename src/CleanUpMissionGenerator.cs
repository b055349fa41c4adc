/*
 * Generator asset that rolls chanceForMission and, on success, creates a CleanUpMission with the
 * inspector-set food amount and the shared sprite, id and text keys; otherwise it returns null.
 */
using RandomNumberGeneration;
using UnityEngine;
using Random = RandomNumberGeneration.Random;

public class CleanUpMissionGenerator : GenericEventMissionGenerator
{
    [SerializeField] private int amountToGive;

    public override IMission GenerateMission(Random randomGenerator, int day, float progress,
        IMission[] chosenMissions)
    {
        if (!(randomGenerator.NextDouble() < chanceForMission))
            return null;

        return new CleanUpMission(amountToGive, missionSprite, MissionId, Name, Description);
    }
}
