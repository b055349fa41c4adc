/*
 * Run modifier that, while active, raises the level of each StupidEnemy reported as spawned by the
 * enemy spawn observer.
 */
using DG.Tweening;
using UnityEngine;

public sealed class ZombieLevelIncrease : AbstractRunModifier
{
    [SerializeField] private int levelIncrease;

    private EnemySpawnObserver spawnObserver;
    public override void ActivateModifier()
    {
        spawnObserver = GameObjectSingleton<SingletonLookup>.Instance.InstanceOfType<EnemySpawnObserver>();
        spawnObserver.SpawnedDamagable += modifiyEnemy;
    }

    private void modifiyEnemy(IDamagable obj)
    {
        var enemy = obj as StupidEnemy;
        if (enemy == null) return;

        // The level is added a quarter second after the spawn event rather than at once.
        DOVirtual.DelayedCall(0.25f, () =>
        {
            enemy.Level += levelIncrease;
        });
    }

    public override void DisableModifier()
    {
        // Stops only future spawns from being raised; enemies already raised keep their level.
        spawnObserver.SpawnedDamagable -= modifiyEnemy;
    }
}
