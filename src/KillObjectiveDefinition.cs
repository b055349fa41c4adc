/*
 * Counts enemy kills reported by the kill observer and stores the count in memory under "kills",
 * optionally only for enemies whose type stats are in the configured list. TrackedProgress is the
 * raw count rather than a ratio, and completion follows the base class's Completed flag after each
 * increase.
 */
using System.Linq;
using UnityEngine;

[CreateAssetMenu(menuName = "RA/Objectives/Kill Objective")]
public class KillObjectiveDefinition : AbstractObjectiveDefinition
{
    private const string memoryKey = "kills";

    [SerializeField]
    private ZombieType[] enemyType;
    private KillObserver killObserver;

    /// <summary>
    /// Raw kill count; 0 when there is no memory.
    /// </summary>
    public override float TrackedProgress => memory?.RememberLong(memoryKey, 0) ?? 0;

    protected override string formatDescription(string input)
    {
        input = input.Replace("{{quantity}}", apb.ToString());
        input = input.Replace("{{scope}}", scopeString(scope));

        return input;
    }

    protected override void startImpl()
    {
        killObserver = GameObjectSingleton<SingletonLookup>.Instance.InstanceOfType<KillObserver>();
        killObserver.DestroyedDamagable += OnDestroyedDamagable;
        startScope(memoryKey);
    }

    protected override void cleanUpImpl()
    {
        if (killObserver == null) return;
        killObserver.DestroyedDamagable -= OnDestroyedDamagable;
    }

    private void OnDestroyedDamagable(IDamagable damagable, IDamageDealer damageDealer)
    {
        if (!Active) return;

        if (Completed) return;

        // Destroyed damagables that are not enemies never count.
        if (!(damagable is IEnemy)) return;

        // With a null type list every enemy counts; an empty list lets none through, because
        // Contains is then always false.
        if (enemyType != null)
        {
            var enemy = damagable as IEnemy;
            if (enemy == null || !enemyType.Contains(enemy.TypeStats)) return;
        }

        // A new scope is started before the first counted kill.
        if (Progress == 0)
            startScope(memoryKey);

        memory.Increase(memoryKey, 1);

        // Checked after the increase, so the kill that reaches the goal triggers completion.
        if (Completed)
            InjectCompleted();

        notifiyAboutProgress();
    }
}
