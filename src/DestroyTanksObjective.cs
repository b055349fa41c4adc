/*
 * An objective that counts destroyed tanks. Start finds every DestroyableHouse in the scene,
 * subscribes to its damage event and sets Quantity to that count. Each damage event that leaves a
 * tank completely damaged, while the objective is active and not yet complete, adds one to the
 * memory counter. When the counter completes the objective, completion is injected, and progress
 * is reported after every counted tank. Cleanup removes the subscriptions.
 */
using DG.Tweening;
using UnityEngine;

public class DestroyTanksObjective : AbstractObjectiveDefinition
{
    const string memoryKey = "tanks";

    DestroyableHouse[] tanks;

    public override float TrackedProgress
    {
        get
        {
            // Progress reads as 0 until memory exists, then as the stored tank count.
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
        tanks = FindObjectsOfType<DestroyableHouse>();

        foreach (var tank in tanks)
        {
            tank.ReceivedDamage += checkDestroyedTank;
        }

        // Quantity is the number of tanks found when the objective starts, so five tanks in the
        // scene need five counted destructions.
        Quantity = tanks.Length;

        startScope(memoryKey);
    }

    void checkDestroyedTank(IDamagable damageable, Damage damage)
    {
        // Damage that leaves a tank standing is ignored.
        if (!damageable.IsCompletelyDamaged)
            return;

        if (!Active)
            return;

        if (Completed)
            return;

        //### if this is our first damagable enemy, start capturing the scope.
        if (Progress == 0f)
        {
            // The scope capture is restarted just before the first tank is counted.
            startScope(memoryKey);
        }

        memory.Increase(memoryKey, 1L);

        // Completed is checked again after the increase, so the tank that reaches Quantity
        // triggers InjectCompleted.
        if (Completed)
            InjectCompleted();

        notifiyAboutProgress();
    }

    protected override void cleanUpImpl()
    {
        foreach (var tank in tanks)
        {
            tank.ReceivedDamage -= checkDestroyedTank;
        }
    }
}
