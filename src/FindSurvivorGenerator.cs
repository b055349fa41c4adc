/*
 * Generator asset that rolls chanceForMission and, on success, builds a FindSurvivorMission from
 * the inspector-set prefab and level plus the scene's base entrance and gate.
 */
using RandomNumberGeneration;
using UnityEngine;
using Random = RandomNumberGeneration.Random;

public class FindSurvivorGenerator : GenericEventMissionGenerator
{
    [SerializeField] private int survivorLevel;
    [SerializeField] private GameObject survivorPrefab;

    public override IMission GenerateMission(Random randomGenerator, int day, float progress,
        IMission[] chosenMissions)
    {
        if (!(randomGenerator.NextDouble() < chanceForMission))
            return null;

        // The entrance transform and GateController are looked up when the mission is generated,
        // so the mission keeps the scene objects that existed at that moment.
        return new FindSurvivorMission(survivorPrefab, missionSprite, FindObjectOfType<BaseEntrance>().transform, FindObjectOfType<GateController>(), survivorLevel, Name, Description, MissionId);
    }
}
