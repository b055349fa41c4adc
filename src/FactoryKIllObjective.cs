/*
 * An objective that counts enemy kills reported by the KillObserver. Quantity is set to the number
 * of damagables the observer has registered when the objective starts. Only IEnemy kills count,
 * and only those whose TypeStats match enemyType when a type is set. Each counted kill increases
 * the memory counter, injects completion when Completed becomes true, and reports progress.
 * Cleanup unsubscribes from the observer.
 */
using UnityEngine;

public class FactoryKIllObjective : AbstractObjectiveDefinition
{
    const string memoryKey = "kills";

    [SerializeField]
    private ZombieType enemyType;

    private KillObserver killObserver;

    public override float TrackedProgress
    {
        get
        {
            return memory == null ? 0 : memory.RememberLong(memoryKey);
        }
    }

    protected override string formatDescription(string input)
    {
        input = input.Replace("{{quantity}}", Quantity.ToString());
        input = input.Replace("{{scope}}", scopeString(scope));

        return input;
    }

    protected override void startImpl()
    {
        killObserver = GameObjectSingleton<SingletonLookup>.Instance.InstanceOfType<KillObserver>();

        killObserver.DestroyedDamagable += OnDestroyedDamagable;

        // The target is fixed at start: if 12 damagables are registered then, 12 kills are needed,
        // and enemies registered later don't change it.
        Quantity = killObserver.RegistereDamagables.Count;

        startScope(memoryKey);
    }

    protected override void cleanUpImpl()
    {
        if (killObserver != null)
        {
            killObserver.DestroyedDamagable -= OnDestroyedDamagable;
        }
    }

    private void OnDestroyedDamagable(IDamagable damagable, IDamageDealer damageDealer)
    {
        if (!Active)
            return;

        if (Completed)
            return;

        if (damagable is IEnemy == false)
            return;

        // When no enemy type is set, any enemy kill counts.
        if (enemyType != null)
        {
            if ((damagable as IEnemy) == null || (damagable as IEnemy).TypeStats != enemyType)
                return;
        }

        //### if this is our first damagable enemy, start capturing the scope.
        if (Progress == 0f)
        {
            // The scope capture is restarted just before the first counted kill.
            startScope(memoryKey);
        }

        memory.Increase(memoryKey, 1L);

        if (Completed)
            InjectCompleted();

        notifiyAboutProgress();
    }
}
