/*
 * Unlocks a zombie's entry when the kill observer reports it killed. It also unlocks listed boss
 * entries once their required type has been killed enough times.
 */
using System.Linq;
using DG.Tweening;
using UnityEngine;

public class UnlockZombieEncyclopediaEntry : MonoBehaviour
{
	[SerializeField]
	private EncyclopediaPersistency persistency;
	[SerializeField]
	private SpecialZombieEntry[] bossZombies;

	private KillObserver killObserver;

	private ZombieType[] zombiesToIgnore;

	void Start()
	{
		killObserver = GameObjectSingleton<SingletonLookup>.Instance.InstanceOfType<KillObserver>();
		killObserver.DestroyedDamagable += OnKill;
		// Boss types are skipped on kill, so their entries unlock only through the kill counts
		// below.
		zombiesToIgnore = bossZombies.Select(t => t.typeToUnlock).ToArray();
	}

	void OnDestroy()
	{
		if(killObserver != null)
		{
			killObserver.DestroyedDamagable -= OnKill;
		}
	}

	void OnKill(IDamagable damagable, IDamageDealer dealer)
	{
		IEnemy enemy = (damagable as MonoBehaviour).GetComponent<IEnemy>();

		if (enemy == null)
		{
			return;
		}

		if (zombiesToIgnore.Contains(enemy.TypeStats))
		{
			return;
		}

		// Every boss entry sees each non-boss kill and counts it when its required type matches.
		foreach (var boss in bossZombies)
		{
			if (boss.OnRequiredTypeKilled(enemy.TypeStats))
			{
				persistency.SetUnlockState(boss.typeToUnlock, true);
			}
		}

		persistency.SetUnlockState(enemy.TypeStats, true);
	}

	[System.Serializable]
	public class SpecialZombieEntry
	{
		public ZombieType typeToUnlock;
		public ZombieType requiredTypeToKill;
		public int amountToKill;
		/// <summary>
		/// These fields are private and not serialized, so each instance starts counting from zero.
		/// </summary>
		int amountKilled;
		bool unlocked;

		public bool OnRequiredTypeKilled(ZombieType typeKilled)
		{
			if (unlocked)
			{
				return false;
			}

			if (typeKilled != requiredTypeToKill)
			{
				return false;
			}

			amountKilled++;

			// Example: amountToKill 3 returns true on the third matching kill and false
			// afterwards; 0 or 1 unlocks on the first matching kill.
			if (amountKilled < amountToKill)
			{
				return false;
			}

			unlocked = true;
			return true;
		}
	}
}
