/*
 * Counts heal events on the survivors in the team. Starting takes the alive team survivors from
 * SurvivorManager and subscribes to each one's OnHealed stat event. Each heal adds one to the
 * counter stored under memoryKey, and completion is checked after the increase. Cleanup
 * unsubscribes from the same snapshot.
 */
using System;
using UnityEngine;

public class HealSurvivorObjectives : AbstractObjectiveDefinition
{
    [SerializeField]
    private string memoryKey = "healSurvivors";
    private CharacterBehaviour[] survivors;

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
        // The list is captured once, so survivors who join later are not tracked.
        survivors = GameObjectSingleton<SurvivorManager>.Instance.AliveSurvivorsInTeam;
        foreach (CharacterBehaviour survivor in survivors)
        {
            survivor.Character.Stats.OnHealed += OnHeal;
        }

        startScope(memoryKey);
    }

    /// <summary>
    /// The healed amount is ignored. For example, one heal of 25 points counts exactly as one.
    /// </summary>
    private void OnHeal(int obj)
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

        // One unit per heal event, stored under memoryKey.
        memory.Increase(memoryKey, 1);

        if (Completed)
        {
            InjectCompleted();
        }
        notifiyAboutProgress();
    }

    protected override void cleanUpImpl()
    {
        foreach (CharacterBehaviour survivor in survivors)
        {
            survivor.Character.Stats.OnHealed -= OnHeal;
        }
    }
}
