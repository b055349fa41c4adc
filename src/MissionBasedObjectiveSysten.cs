/*
 * Runs the set of objectives active at one time from two sources. The first is a day's
 * ObjectiveList, started when a wave is running or else deferred until the next WaveStarted. The
 * second is dynamic objectives: markers call IncreaseTargetForDynamicObjective, which builds one
 * clone per objective ID and raises its Quantity. Those clones start two seconds after the
 * survivor truck appears, and from then on further increases are blocked. Winning a wave destroys
 * the clones and lifts the block. Every progress change checks whether all current objectives are
 * completed; if so, they are removed and OnAllObjectivesComplete fires.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;

public class MissionBasedObjectiveSysten : MonoBehaviour
{
    public List<AbstractObjectiveDefinition> CurrentObjectives { get; set; } = new List<AbstractObjectiveDefinition>();
    /// <summary>
    /// Set once dynamic clones are started, and cleared by CleanUpDynamicObjectives; while set,
    /// marker increases are ignored.
    /// </summary>
    private bool blockNewObjectives;
    /// <summary>
    /// Day list waiting to start; set to null after setup so a later WaveStarted does nothing.
    /// </summary>
    private ObjectiveList cachedList;
    private RAGameManager gameManager;
    private SurvivorTruck survivorTruck;
    /// <summary>
    /// Runtime clones keyed by objective ID, which collect the targets counted by markers.
    /// </summary>
    private readonly Dictionary<string, AbstractObjectiveDefinition> duplicatedObjectives = new Dictionary<string, AbstractObjectiveDefinition>();

    public event Action OnAllObjectivesComplete;

    public event Action SetupObjectives;

    private void Start()
    {
        gameManager = RAGameManager.FindInstance();

        survivorTruck = FindObjectOfType<SurvivorTruck>();
        survivorTruck.OnAppearedOnMap += SetupDynamicObjectives;

        gameManager.WaveWon += CleanUpDynamicObjectives;

        // Clears any leftover clones and lifts the block before the first wave; the wave number is
        // ignored.
        CleanUpDynamicObjectives(0);
    }

    private void CleanUpDynamicObjectives(int obj)
    {
        foreach (var objective in duplicatedObjectives)
        {
            objective.Value.Cleanup();
            objective.Value.Quantity = 0;
            // The clones come from Instantiate, so they are destroyed at once rather than at the
            // end of the frame.
            DestroyImmediate(objective.Value, true);
        }
        duplicatedObjectives.Clear();
        blockNewObjectives = false;
    }

    private void SetupDynamicObjectives(Vector3 obj)
    {
        // No dynamic objectives are set up while the tutorial is active.
        if (GameObjectSingleton<TutorialManager>.Instance.Active)
        {
            return;
        }

        // The previous set is cleaned up right away, and the new clones are started after the
        // delay.
        RemoveOldObjectives();
        // The two-second call ignores time scale. Markers still counting in that window add to the
        // clones before they start.
        DOVirtual.DelayedCall(2, () =>
        {
            foreach (var objective in duplicatedObjectives)
            {
                objective.Value.Start();
                CurrentObjectives.Add(objective.Value);
            }

            // Listeners hear SetupObjectives before the progress handlers are attached.
            SetupObjectives?.Invoke();
            foreach (var objective in CurrentObjectives)
            {
                objective.ProgressChanged += OnObjectiveProgressChanged;
            }

            // From here, marker calls no longer change targets until the next wave is won.
            blockNewObjectives = true;
        }, true);
    }

    private void OnDestroy()
    {
        if (gameManager != null)
        {
            gameManager.WaveStarted -= WaveStarted;
            gameManager.WaveWon -= CleanUpDynamicObjectives;
        }

        if (survivorTruck != null)
        {
            survivorTruck.OnAppearedOnMap -= SetupDynamicObjectives;
        }

        if (CurrentObjectives != null)
        {
            foreach (AbstractObjectiveDefinition abstractObjectiveDefinition in CurrentObjectives)
            {
                if (abstractObjectiveDefinition != null)
                {
                    abstractObjectiveDefinition.ProgressChanged -= OnObjectiveProgressChanged;
                }
            }
        }

        CleanUpDynamicObjectives(0);
    }

    public void SetupObjectivesForDay(ObjectiveList newObjectives)
    {
        cachedList = newObjectives;

        // If a wave is already running, the list starts now; otherwise it waits for the one-shot
        // WaveStarted handler.
        if (gameManager.WaveInfo.IsWaveRunning)
        {
            DoSetup();
        }
        else
        {
            gameManager.WaveStarted += WaveStarted;
        }
    }

    public void IncreaseTargetForDynamicObjective(AbstractObjectiveDefinition abstractObjective)
    {
        if (blockNewObjectives)
        {
            return;
        }

        // The first call for an ID adds a zero-target clone, and each call then adds one. For
        // example, three houses reporting the same definition give one clone with Quantity 3. The
        // lookup relies on the clone reporting the same ID as its source.
        if (!duplicatedObjectives.ContainsKey(abstractObjective.ID))
        {
            AbstractObjectiveDefinition clone = Instantiate(abstractObjective);
            clone.Quantity = 0;
            duplicatedObjectives.Add(clone.ID, clone);
        }
        duplicatedObjectives[abstractObjective.ID].Quantity++;
    }

    private void WaveStarted(int wave)
    {
        if (cachedList != null)
        {
            DoSetup();
        }

        // The handler removes itself, so each SetupObjectivesForDay waits for at most one wave
        // start.
        gameManager.WaveStarted -= WaveStarted;
    }

    private void DoSetup()
    {
        // Earlier objectives are cleaned up and unsubscribed before the new list starts.
        RemoveOldObjectives();

        foreach (AbstractObjectiveDefinition boardObjective in cachedList.Objectives)
        {
            boardObjective.Start();
            CurrentObjectives.Add(boardObjective);
        }

        SetupObjectives?.Invoke();
        // Subscribing after SetupObjectives means progress raised during those listeners is not
        // seen here.
        foreach (AbstractObjectiveDefinition currentObjective in CurrentObjectives)
        {
            currentObjective.ProgressChanged += OnObjectiveProgressChanged;
        }

        cachedList = null;
    }

    private void RemoveOldObjectives()
    {
        foreach (AbstractObjectiveDefinition abstractObjectiveDefinition in CurrentObjectives)
        {
            abstractObjectiveDefinition.ProgressChanged -= OnObjectiveProgressChanged;
            abstractObjectiveDefinition.Cleanup();
        }

        CurrentObjectives.Clear();
    }

    private void OnObjectiveProgressChanged(float progress)
    {
        // The list is cleared before the event fires, so a later progress event from the finished
        // set cannot fire it again.
        if (CurrentObjectives.All(t => t.Completed))
        {
            RemoveOldObjectives();
            OnAllObjectivesComplete?.Invoke();
        }
    }
}
