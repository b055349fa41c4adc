/*
 * Counts lootings of the house inside the scene object named "Burger Building". Starting looks
 * that object up, subscribes to the Looted event of its LootableHouse, and starts the memory
 * scope. Each looting adds one to the stored counter, and completion is checked again after the
 * increase. Cleanup unsubscribes only if a house was found.
 */
using System;
using UnityEngine;
using UnityEngine.Assertions;

public class BurgerBuildingObjective : AbstractObjectiveDefinition
{

    [SerializeField]
    private string memoryKey = "burgerObjective";

    private LootableHouse lootableHouse;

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
        GameObject burger = GameObject.Find("Burger Building");
        // Without the named object, the method returns before subscribing or starting the scope,
        // so this objective never gains progress.
        if (burger == null)
        {
            return;
        }
        // The true argument also searches inactive children, so a house that starts disabled is
        // still found.
        lootableHouse = burger.GetComponentInChildren<LootableHouse>(true);
        lootableHouse.Looted += OnLooted;

        startScope(memoryKey);
    }

    private void OnLooted(ProgressLootable obj)
    {
        if (!Active)
        {
            return;
        }

        if (Completed)
        {
            return;
        }

        // A first looting with zero progress starts the scope again under the same key before
        // counting.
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
        if (lootableHouse != null)
        {
            lootableHouse.Looted -= OnLooted;
        }
    }
}
