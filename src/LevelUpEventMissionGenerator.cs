/*
 * Generator asset that, when the chanceForMission roll succeeds, creates a LevelUPEventMission
 * with the shared sprite and id; otherwise it returns null.
 */
using RandomNumberGeneration;
using UnityEngine;
using Random = RandomNumberGeneration.Random;

public class LevelUpEventMissionGenerator : GenericEventMissionGenerator
{
    public override IMission GenerateMission(Random randomGenerator, int day, float progress, IMission[] chosenMissions)
    {
        if (!(randomGenerator.NextDouble() < chanceForMission))
            return null;

        return new LevelUPEventMission(missionSprite, MissionId);
    }
}
