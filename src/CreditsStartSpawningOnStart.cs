/*
 * On start, tells the zombie spawner on this object to begin spawning at the configured wave.
 */
using UnityEngine;

public class CreditsStartSpawningOnStart : MonoBehaviour
{
	[SerializeField]
	private int wave = 5;

	private void Start()
	{
		GetComponent<ProgressBasedZombieSpawner>().StartSpawning(wave);
	}
}
