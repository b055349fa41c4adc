/*
 * A final wave of a zombie horde: its spawners start spawning, and its progress is the share of
 * zombiesToKill enemies killed since. Cleanup stops the spawners.
 */
using UnityEngine;

public class ZombieHordeFinalWaveEvent : AbstractFinalWaveEvent
{
    [SerializeField] private ProgressBasedZombieSpawner[] spawners = new ProgressBasedZombieSpawner[0];

    [SerializeField] private int zombiesToKill = 100;

    private KillObserver killObserver;
    private int kills;

    /// <summary>
    /// A zombiesToKill of 0 or less counts as finished at once; otherwise 30 kills of 100 give 0.3,
    /// and kills past the target stay clamped at 1.
    /// </summary>
    public override float Progress => zombiesToKill <= 0 ? 1f : Mathf.Clamp01((float)kills / zombiesToKill);

    public override string ProgressRepresentation => kills + "/" + zombiesToKill;

    protected override void FinalWavePrepare()
    {
        kills = 0;
        // Kills are counted only through this subscription, so if no KillObserver is found, no
        // kill is ever counted and Progress stays 0.
        killObserver = GameObjectSingleton<SingletonLookup>.Instance.InstanceOfType<KillObserver>();
        if (killObserver != null)
        {
            killObserver.DestroyedDamagable += OnDestroyedDamagable;
        }

        // With no spawners set in the inspector, all spawners in the scene are taken, and Cleanup
        // then stops that same found array.
        if (spawners.Length == 0)
        {
            spawners = FindObjectsOfType<ProgressBasedZombieSpawner>();
        }

        int wave = RAGameManager.FindInstance().WaveInfo.WaveNumber;
        foreach (var spawner in spawners)
        {
            spawner.StartSpawning(wave);
        }
    }

    private void OnDestroyedDamagable(IDamagable damagable, IDamageDealer damageDealer)
    {
        // Only enemies count toward the target; other destroyed damagables do not.
        if (damagable is IEnemy)
        {
            kills++;
        }
    }

    protected override void CleanupImpl()
    {
        if (killObserver != null)
        {
            killObserver.DestroyedDamagable -= OnDestroyedDamagable;
        }

        foreach (var spawner in spawners)
        {
            // Spawners destroyed in the meantime compare equal to null and are skipped.
            if (spawner != null)
            {
                spawner.StopSpawning();
            }
        }
    }
}
