/*
 * Registers each spawned enemy with the collision enforcer and removes it once a hit leaves it
 * completely damaged. A local handler per enemy captures its transform, so the removal and
 * unsubscription act on that same enemy.
 */
using UnityEngine;

public class EnemyCollisionEnforcer : AbstractCollisionEnforcer
{
    private EnemySpawnObserver spawnObserver;

    protected override void startImpl()
    {
        spawnObserver = GameObjectSingleton<SingletonLookup>.Instance.InstanceOfType<EnemySpawnObserver>();
        if (spawnObserver != null)
        {
            spawnObserver.SpawnedDamagable += OnSpawnedEnemy;
        }
    }

    protected override void onDestroyImpl()
    {
        if (spawnObserver != null)
        {
            spawnObserver.SpawnedDamagable -= OnSpawnedEnemy;
        }
    }

    private void OnSpawnedEnemy(IDamagable damagable)
    {
        // The spawned damagable is cast to MonoBehaviour to reach its transform.
        var enemyTransform = (damagable as MonoBehaviour).transform;

        void onReceivedDamage(IDamagable damagable1, Damage damage)
        {
            // Non-lethal hits are ignored; only once IsCompletelyDamaged is true is the transform
            // dropped and the handler unsubscribed.
            if (!damagable.IsCompletelyDamaged)
            {
                return;
            }

            RemoveTransformToEnforce(enemyTransform);
            damagable.ReceivedDamage -= onReceivedDamage;
        }

        damagable.ReceivedDamage += onReceivedDamage;
        AddTransformToEnforce(enemyTransform);
    }
}
