/*
 * Generator asset that, when its roll succeeds, creates an AllLevelUpMission with the
 * inspector-set level count plus the shared sprite, text keys and id; otherwise it returns null.
 */
using RandomNumberGeneration;
using UnityEngine;
using Random = RandomNumberGeneration.Random;

public class AllLevelUpMissionGenerator : GenericEventMissionGenerator
{
    [SerializeField] private int level;

    public override IMission GenerateMission(Random randomGenerator, int day, float progress,
        IMission[] chosenMissions)
    {
        // A draw at or above chanceForMission yields no mission, so a chance of 0.25 succeeds only
        // on draws below 0.25.
        if (randomGenerator.NextDouble() >= chanceForMission)
            return null;

        return new AllLevelUpMission(missionSprite, level, Description, Name, MissionId);
    }
}
