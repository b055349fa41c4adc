/*
 * Adds 100 to TokenPriceReduction on usables of the configured energy types for maxDuration
 * seconds whenever the truck starts unloading characters during gameplay. StartBuff places a bar
 * feedback, and ActiveRoutine applies the reduction and counts down on that bar once per second.
 * Finish undoes the reduction, stops the coroutine and removes the bar. It runs when the countdown
 * ends, when the GUI leaves the Game state, and on disable.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class RemoveCostForBeginningOfWave : MonoBehaviour
{
    [SerializeField] EnergyType[] energiesOfUsables;
    [SerializeField] int maxDuration;
    [SerializeField] BaseItemDefinition itemRef;

    ItemFeedbackManager itemFeedbackManager;
    BarItemFeedback itemFeedback;
    GUIStateManager guiStateManager;
    SurvivorTruck truck;

    Coroutine routine;
    bool effectIsApplied;

    bool showUpgradeIcon;

    Usable[] usables;

    public void SetShowUpgradeIcon(bool show)
    {
        showUpgradeIcon = show;
    }

    public void IncreaseMaxDuration(int duration)
    {
        maxDuration += duration;
    }

    void OnEnable()
    {
        guiStateManager = GameObjectSingleton<GUIStateManager>.Instance;
        guiStateManager.OnStateChange += OnStateChange;

        truck = GameObjectSingleton<SingletonLookup>.Instance.InstanceOfType<SurvivorTruck>();
        truck.OnStartedUnloadingCharacters += OnStartedUnloadingCharacters;
    }

    void OnDisable()
    {
        if (guiStateManager != null)
            guiStateManager.OnStateChange -= OnStateChange;

        if (truck !=  null)
            truck.OnStartedUnloadingCharacters -= OnStartedUnloadingCharacters;

        Finish();
    }

    void OnStateChange(GUIState newState)
    {
        // Any state other than Game ends the buff early; the check reads CurrentState, not the
        // passed state.
        if (guiStateManager.CurrentState == GUIState.Game)
            return;

        Finish();
    }

    void OnStartedUnloadingCharacters()
    {
        if (guiStateManager.CurrentState != GUIState.Game)
            return;

        // A duration of zero or less starts nothing.
        if (maxDuration > 0)
            StartBuff();
    }

    void StartBuff()
    {
        // The manager is looked up once and kept. Finish nulls itemFeedback, so each buff places a
        // fresh bar.
        if (itemFeedbackManager == null)
        {
            itemFeedbackManager = GameObjectSingleton<SingletonLookup>.Instance.InstanceOfType<ItemFeedbackManager>();
        }

        if (itemFeedback == null)
        {
            itemFeedback = itemFeedbackManager.PlaceBarFeedback(itemRef.Icon, 0) as BarItemFeedback;
            itemFeedback.SetTextFieldActive(true);
            itemFeedback.SetUpgradeIconActive(showUpgradeIcon);
        }

        routine = StartCoroutine(ActiveRoutine());
    }

    IEnumerator ActiveRoutine()
    {
        // The matches are stored so Finish removes the reduction from exactly the objects that
        // received it.
        usables = FindObjectsOfType<Usable>(true).Where(u => energiesOfUsables.Contains(u.TokenType)).ToArray();

        foreach (var usable in usables)
        {
            usable.TokenPriceReduction += 100;
        }

        effectIsApplied = true;

        // The text shows the seconds left before each wait: with maxDuration 3 it reads 3, 2, 1,
        // and then Finish runs.
        int secondsRemaining = maxDuration;
        var oneSecondWait = new WaitForSeconds(1.0f);

        while (secondsRemaining > 0)
        {
            itemFeedback.SetText(secondsRemaining.ToString());
            yield return oneSecondWait;
            secondsRemaining--;
        }

        Finish();
    }

    void Finish()
    {
        // The flag keeps repeated Finish calls (countdown end, state change, disable) from
        // subtracting 100 twice.
        if (effectIsApplied)
        {
            foreach (var usable in usables)
            {
                usable.TokenPriceReduction -= 100;
            }
        }
        effectIsApplied = false;

        if (routine != null)
            StopCoroutine(routine);

        if (itemFeedbackManager != null && itemFeedback != null)
            itemFeedbackManager.RemoveBarFeedback(itemFeedback);

        itemFeedback = null;
    }
}
