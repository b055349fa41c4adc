/*
 * Builds a mission from a random generator, day, progress and the missions already chosen.
 */
using System;

public interface IMissionGenerator {
    string MissionId {
        get;
    }

    IMission GenerateMission(RandomNumberGeneration.Random randomGenerator, int day, float progress, IMission[] chosenMissions);
}
