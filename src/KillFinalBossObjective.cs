/*
 * An objective that counts the killing of the final boss. It listens to the KillObserver and only
 * counts IEnemy kills whose TypeStats are in the enemyType array, when that array is set. A
 * matching kill counts only when FindObjectsOfType finds at most one Boss, so kills made while
 * several bosses still exist are ignored. Counted kills increase the memory counter, inject
 * completion when the objective is done, and report progress.
 */
using System.Linq;
using UnityEngine;

public class KillFinalBossObjective : AbstractObjectiveDefinition
{
    const string memoryKey = "kills";

    [SerializeField]
    private ZombieType[] enemyType;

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
        // The observer is kept so that cleanup can unsubscribe from the same instance.
        killObserver = GameObjectSingleton<SingletonLookup>.Instance.InstanceOfType<KillObserver>();

        killObserver.DestroyedDamagable += OnDestroyedDamagable;

        startScope(memoryKey);

        Quantity = apb;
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

        if (enemyType != null)
        {
            // Membership is checked with Linq Contains against the array of allowed types.
            if ((damagable as IEnemy) == null || !enemyType.Contains((damagable as IEnemy).TypeStats))
                return;
        }

        // The boss count comes from a full scene search on every matching kill.
        Boss[] bosses = FindObjectsOfType<Boss>();

        if (bosses.Length > 1)
            return;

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
