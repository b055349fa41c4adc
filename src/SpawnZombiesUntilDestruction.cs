/*
 * Spawns enemies in proportion to the damage dealt to a watched damagable. The total is
 * baseNumOfEnemies plus the current map piece count, and the component removes itself once all of
 * them are out.
 */
using UnityEngine;

public class SpawnZombiesUntilDestruction : MonoBehaviour
{
	private int alreadySpawnedEnemies  = 0;
	[SerializeField] private int baseNumOfEnemies;

	private IDamagable damagable;

	[SerializeField] private GameObject destroyableToListenTo;
	[SerializeField] private MapPieceManager mapPieceManager;
	[SerializeField] private GenericSpawnEvent spawnEventToUse;
	[SerializeField] private Transform transformWhereToSpawn;

	public int ProgressiveNumberOfEnemies { get; set; }
	private void Start()
	{
		damagable = destroyableToListenTo.GetComponent<IDamagable>();

		if (damagable == null)
		{
			// Without an IDamagable on the watched object, this component removes itself and never
			// subscribes.
			Destroy(this);
			return;
		}

		// For example, a base of 2 and 3 current pieces give 5 enemies.
		ProgressiveNumberOfEnemies = baseNumOfEnemies + mapPieceManager.CurrentPieces;
		
		damagable.ReceivedDamage += OnReceivedDamage;
	}

	private void OnDestroy()
	{
		if (damagable != null)
		{
			damagable.ReceivedDamage -= OnReceivedDamage;
		}
	}

	private void OnReceivedDamage(IDamagable damagable, Damage damage)
	{
		if (alreadySpawnedEnemies == ProgressiveNumberOfEnemies)
		{
			return;
		}

		var healtpercentage = Mathf.Clamp(damagable.RemainingLifePercentage, 0, 1);
		var percentPerDudeToSpawn = 1f / ProgressiveNumberOfEnemies;

		// With 5 enemies each accounts for 0.2 of the life lost. At life 0.55 the lost life is
		// 0.45, floor(2.25) is 2, so 2 spawn. At life 0.1, floor(4.5) is 4, so 2 more spawn.
		var spawnCount =  
			Mathf.FloorToInt((1f - healtpercentage) / percentPerDudeToSpawn) - alreadySpawnedEnemies;
		
		for (int i = 0; i < spawnCount; i++)
		{
			SpawnZombie();
		}

		// Destroying the component runs OnDestroy, which unsubscribes the handler.
		if (alreadySpawnedEnemies == ProgressiveNumberOfEnemies)
		{
			Destroy(this);
		}
	}

	private void SpawnZombie()
	{
		// The handler is attached only around StartEvent, so only damagables reported during this
		// call are moved to the spawn point.
		spawnEventToUse.SpawnedDamagable += OnSpawnedDamagable;
		spawnEventToUse.StartEvent();
		spawnEventToUse.SpawnedDamagable -= OnSpawnedDamagable;
		
		alreadySpawnedEnemies++;
	}

	private void OnSpawnedDamagable(IDamagable damagable)
	{
		if (damagable is MonoBehaviour behaviour)
		{
			behaviour.transform.position = transformWhereToSpawn.position;
		}
	}
}
