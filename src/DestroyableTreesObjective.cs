/*
 * Counts trees destroyed by damage. Starting subscribes to ReceivedDamage on every DestroyableTree
 * present, and then starts the memory scope. A damage event only counts when it leaves the damaged
 * object completely damaged. Each such event adds one to the stored counter and is followed by a
 * completion check.
 */
using System;
using UnityEngine;

public class DestroyableTreesObjective : AbstractObjectiveDefinition
{
    [SerializeField]
    private string memoryKey = "destroyableTrees";
    private DestroyableTree[] trees;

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
        // Only trees that exist at start are tracked.
        trees = FindObjectsOfType<DestroyableTree>();
        foreach (DestroyableTree tree in trees)
        {
            tree.ReceivedDamage += OnDamaged;
        }

        startScope(memoryKey);
    }

    private void OnDamaged(IDamagable arg1, Damage arg2)
    {
        if (!Active)
        {
            return;
        }

        // Partial hits are ignored. For example, a tree needing three hits adds one only on the
        // hit that leaves it IsCompletelyDamaged.
        if (!arg1.IsCompletelyDamaged)
        {
            return;
        }

        if (Completed)
        {
            return;
        }

        if (Progress == 0)
        {
            startScope(memoryKey);
        }

        memory.Increase(memoryKey, 1);

        if (Completed)
        {
            InjectCompleted();
        }
        notifiyAboutProgress();
    }

    protected override void cleanUpImpl()
    {
        foreach (DestroyableTree tree in trees)
        {
            tree.ReceivedDamage -= OnDamaged;
        }
    }
}
