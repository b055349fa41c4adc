/*
 * Holds one objective for a numbered slot. The constructor makes a runtime copy of the definition
 * and sets it as current. Every assignment cleans up the previous objective and raises
 * ObjectiveChanged with the new one. ForgetLastMission deletes the slot's entry from the save file
 * under a key built from the slot id.
 */
using System;
using ZENRIVAN.SaveX;
using UnityEngine;
using UnityEngine.Assertions;

public class SimpleObjectiveSlot
{
    private readonly string slotId;
    private readonly AbstractObjectiveDefinition objectiveDefinition;
    private readonly MissionBasedObjectiveSysten objSystem;

    private IGameObjective _currentObjective;

    private IGameObjectiveSource lastSubSource;
    private bool isFinished => CurrentObjective.Completed;

    public SimpleObjectiveSlot(AbstractObjectiveDefinition objective, string slotId, MissionBasedObjectiveSysten system)
    {
        objSystem = system;
        objectiveDefinition = objective;
        this.slotId = slotId;
        SetupObjective();
    }

    public void ForgetLastMission()
    {
        SaveFactory.CryptedSaveFile.DeleteKey(slotPersistKey());
    }

    /// <summary>
    /// For example, slot id "2" gives the key "objective_slot_2".
    /// </summary>
    private string slotPersistKey()
    {
        return "objective_slot_" + slotId;
    }

    public IGameObjective CurrentObjective
    {
        get
        {
            return _currentObjective;
        }
        private set
        {
            _currentObjective = value;
            // Raised on every assignment, including null. During construction no handler can be
            // attached yet.
            ObjectiveChanged?.Invoke(_currentObjective);
        }
    }

    public event Action<IGameObjective> ObjectiveChanged;

    /// <summary>
    /// The old objective is cleaned up before it is replaced, which detaches its scene
    /// subscriptions.
    /// </summary>
    public void SetObjective(IGameObjective objective)
    {
        if (CurrentObjective != null)
        {
            CurrentObjective.Cleanup();
        }
        CurrentObjective = objective;
    }

    public void SetupObjective()
    {
        if (objectiveDefinition == null)
        {
            // A missing definition leaves the slot empty but still cleans up and notifies.
            SetObjective(null);
            return;
        }
        // The copy is made so runtime progress does not touch the shared definition asset.
        var objective = UnityEngine.Object.Instantiate(objectiveDefinition);
        SetObjective(objective);
    }
}
