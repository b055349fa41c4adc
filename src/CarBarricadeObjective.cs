/*
 * Counts removed car barricades. Starting finds every CarBarricade present at that moment and
 * subscribes to its WasRemoved event. Each removal adds one to the counter stored under memoryKey,
 * and completion is checked after the increase. Cleanup unsubscribes from the same array.
 */
using System;
using UnityEngine;

public class CarBarricadeObjective : AbstractObjectiveDefinition
{
    private CarBarricade[] carBarricades;
    [SerializeField]
    private string memoryKey = "carbarricades";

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
        // This is a snapshot, so barricades created after start are not tracked.
        carBarricades = FindObjectsOfType<CarBarricade>();
        foreach (CarBarricade carBarricade in carBarricades)
        {
            carBarricade.WasRemoved += OnRemoved;
        }

        startScope(memoryKey);
    }

    private void OnRemoved()
    {
        if (!Active)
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

        // Each removal event counts as one, whatever barricade raised it.
        memory.Increase(memoryKey, 1);

        // Checking again after the increase lets the removal that reaches the target trigger
        // completion at once.
        if (Completed)
        {
            InjectCompleted();
        }
        notifiyAboutProgress();
    }

    protected override void cleanUpImpl()
    {
        foreach (CarBarricade carBarricade in carBarricades)
        {
            carBarricade.WasRemoved -= OnRemoved;
        }
    }
}
