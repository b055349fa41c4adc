/*
 * Mission adjuster that tells the loot crate spawner to spawn a crate during the coming wave.
 */
using UnityEngine;

public class AirdropMissionAdjuster : AbstractMissionAdjuster
{
	public override void Adjust()
	{
		GameObjectSingleton<SingletonLookup>.Instance.InstanceOfType<LootCrateSpawner>().SpawnCrateThisWave = true;
	}
}
