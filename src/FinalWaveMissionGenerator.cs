/*
 * Asset that builds a FinalWaveMission from its configured minimum wave, picture and id plus a
 * fresh map seed. Day, progress and already chosen missions are ignored, so GenerateMission never
 * returns null.
 */
using UnityEngine;
using Random = RandomNumberGeneration.Random;

public class FinalWaveMissionGenerator : ScriptableObject, IMissionGenerator
{
	[SerializeField]
	private string missionId;

	[SerializeField]
	private int minAvailableWave;

	[SerializeField]
	private Sprite picture;

	public string MissionId => missionId;

	public IMission GenerateMission(Random random, int day, float progress, IMission[] chosenMissions)
	{
		int seed = random.Next(0, int.MaxValue);
		return new FinalWaveMission(minAvailableWave, seed, picture, MissionId);
	}
}
