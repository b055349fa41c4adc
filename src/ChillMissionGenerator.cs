/*
 * Sealed generator asset that rolls chanceForMission and, on success, builds a ChillMission from
 * the inspector-set ChillRating and chill amount; a failed roll returns null.
 */
using RandomNumberGeneration;
using UnityEngine;
using Random = RandomNumberGeneration.Random;

public sealed class ChillMissionGenerator : GenericEventMissionGenerator
{
    [SerializeField] private int chillAmount;

    [SerializeField] private ChillRating chillRating;

    public override IMission GenerateMission(Random randomGenerator, int day, float progress,
        IMission[] chosenMissions)
    {
        // This negated form is the same roll as in the other generators: it succeeds only when the
        // draw is below chanceForMission.
        if (!(randomGenerator.NextDouble() < chanceForMission))
            return null;

        return new ChillMission(chillRating, missionSprite, Name, Description, chillAmount, MissionId);
    }
}
