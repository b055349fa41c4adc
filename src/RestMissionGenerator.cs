/*
 * Generator asset that rolls chanceForMission and, on success, creates a RestMission with the
 * inspector-set max HP buff plus the shared sprite, text keys and id.
 */
using RandomNumberGeneration;
using UnityEngine;
using Random = RandomNumberGeneration.Random;

public class RestMissionGenerator : GenericEventMissionGenerator
{
    [SerializeField] private int maxHpBuff;

    public override IMission GenerateMission(Random randomGenerator, int day, float progress, IMission[] chosenMissions)
    {
        if (!(randomGenerator.NextDouble() < chanceForMission))
            return null;

        return new RestMission(missionSprite, maxHpBuff, Name, Description, MissionId);
    }
}
