/*
 * Hands out objectives per slot and persists their state. On Awake, ObjectiveSystem loads the
 * state database, initializes each composite source, tells every source to ignore the completed
 * ids, and creates one ObjectiveSlot per source, keyed by the source's id. Each slot restores its
 * last objective id from the encrypted save file or draws a new objective. It then moves the
 * objective through completed (lootable) and finished (looted) states, which are recorded in the
 * shared database. The database keeps a list of DTOs with bit-flag state, serialized with
 * JsonUtility under one key. Skipping is one-shot: UseSkip sets SkipNotAvailable, and nothing here
 * sets it back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZENRIVAN.SaveX;
using UnityEngine;

[Serializable]
public class ObjectiveDTO
{
    /// <summary>
    /// Bits combined in state: Completed alone is 1, Finished alone is 2, and both together are 3.
    /// </summary>
    public enum Flags
    {
        None = 0,
        Completed = 1 << 0,
        Finished = 1 << 1
    }

    public string Id;

    /// <summary>
    /// int-Flags
    /// <see cref="Flags" />
    /// </summary>
    public int state;

    public ObjectiveDTO(string id, bool completed, bool finished)
    {
        Id = id;
        // Set through the properties, so state is built from the two flags starting at 0.
        Completed = completed;
        Finished = finished;
    }

    public bool Completed
    {
        // Example: a state of 3 has both bits set, so Completed and Finished both read true.
        get { return 0 != (state & (int) Flags.Completed); }
        set
        {
            if (value)
                state |= (int) Flags.Completed;
            else
                state &= ~(int) Flags.Completed;
        }
    }

    public bool Finished
    {
        get { return 0 != (state & (int) Flags.Finished); }
        set
        {
            if (value)
                state |= (int) Flags.Finished;
            else
                state &= ~(int) Flags.Finished;
        }
    }
}

[Serializable]
public class ObjectiveSerializationContainer
{
    /// <summary>
    /// Public field, so JsonUtility includes the list when the container is serialized.
    /// </summary>
    public List<ObjectiveDTO> Objectives = new List<ObjectiveDTO>();
}

/// <summary>
/// Holds one source's current objective. The constructor already restores or draws an objective, so
/// ObjectiveChanged handlers added afterwards miss that first change.
/// </summary>
public class ObjectiveSlot
{
    private readonly ObjectiveStateDatabase objectiveStateDatabase;
    private readonly ObjectiveSystem objSystem;
    private readonly string slotId;
    private readonly ICompositeObjectiveSource source;
    /// <summary>
    /// Sub-source that supplied the current objective; Skip passes it to IgnoreOnNextDraw.
    /// </summary>
    private IGameObjectiveSource lastSubSource;

    public ObjectiveSlot(ICompositeObjectiveSource source, ObjectiveStateDatabase objectiveStateDatabase,
        string slotId, ObjectiveSystem system)
    {
        objSystem = system;
        this.slotId = slotId;
        this.source = source;
        this.objectiveStateDatabase = objectiveStateDatabase;

        loadLastMission();
    }

    /// <summary>
    /// Lootable means the live objective is completed and the database does not yet mark it
    /// finished.
    /// </summary>
    public bool IsLootable => CurrentObjective != null && CurrentObjective.Completed && !isFinished;

    /// <summary>
    /// Only evaluated after the null check in the properties around it, because IsFinished reads
    /// obj.ID.
    /// </summary>
    private bool isFinished => objectiveStateDatabase.IsFinished(CurrentObjective);

    public bool IsLooted => CurrentObjective != null && CurrentObjective.Completed && isFinished;

    private IGameObjective _currentObjective;
    public IGameObjective CurrentObjective
    {
        get => _currentObjective;
        // Raises ObjectiveChanged on every assignment, including null and the same value.
        private set
        {
            _currentObjective = value;
            ObjectiveChanged?.Invoke(_currentObjective);
        }
    }

    /// <summary>
    /// Falls back to drawing a new objective when no id is saved or the source no longer knows that
    /// id.
    /// </summary>
    private void loadLastMission()
    {
        var id = lastObjectiveId();

        if (id != null)
        {
            var loadedOldObjective = source.FindObjective(id);

            if (loadedOldObjective != null)
            {
                // Finds which sub-source contains the restored objective, so a later Skip can
                // exclude it.
                lastSubSource = source.Sources.FirstOrDefault(s => s.FindObjective(loadedOldObjective.ID) != null);

                SetObjective(loadedOldObjective);

                // A completion recorded in the database is pushed back into the restored
                // objective.
                if (objectiveStateDatabase.IsCompleted(loadedOldObjective))
                {
                    loadedOldObjective.InjectCompleted();
                }
            }
            else
                New();
        }
        else
            New();
    }

    /// <summary>
    /// A null default means no objective id was saved for this slot.
    /// </summary>
    private string lastObjectiveId() => SaveFactory.CryptedSaveFile.GetString(slotPersistKey(), null);

    private void MarkLastObjectiveId()
    {
        if (CurrentObjective == null)
        {
            SaveFactory.CryptedSaveFile.DeleteKey(slotPersistKey());
            return;
        }

        SaveFactory.CryptedSaveFile.SetString(slotPersistKey(), CurrentObjective.ID);
    }

    public void ForgetLastMission() => SaveFactory.CryptedSaveFile.DeleteKey(slotPersistKey());

    /// <summary>
    /// Example: a slotId of "a" gives the key "objective_slot_a".
    /// </summary>
    private string slotPersistKey() => "objective_slot_" + slotId;

    public event Action<IGameObjective> ObjectiveChanged;

    public void SetObjective(IGameObjective objective)
    {
        // The previous objective is cleaned up before it is replaced, so its handlers are
        // detached.
        CurrentObjective?.Cleanup();

        CurrentObjective = objective;
    }

    public void Skip()
    {
        if (objSystem.SkipNotAvailable) return;

        if (source == null)
            return;

        // The order matters: the supplying sub-source is excluded, the stored state removed and
        // the skip consumed before the next draw.
        source.IgnoreOnNextDraw(lastSubSource);
        objectiveStateDatabase.Delete(CurrentObjective);

        objSystem.UseSkip();

        New();
    }

    public void New()
    {
        if (source == null)
        {
            SetObjective(null);
            return;
        }

        var nextObjective = source.GetNextObjective();
        // Read right after the draw, so it names the sub-source that produced nextObjective.
        lastSubSource = source.LastSource;

        SetObjective(nextObjective);

        // With no objective available, the saved id and the database are left as they were.
        if (nextObjective == null)
            return;

        MarkLastObjectiveId();

        // TryAddObjective ignores ids already present, and Save writes the whole database.
        objectiveStateDatabase.TryAddObjective(nextObjective);
        objectiveStateDatabase.Save();
    }

    public void SaveCompletionStatus()
    {
        // Only a live objective that is already completed gets recorded.
        if (CurrentObjective == null || !CurrentObjective.Completed)
            return;

        objectiveStateDatabase.MarkAsCompleted(CurrentObjective);

        // Re-sends all completed ids to the sources, so they are excluded from later draws.
        objSystem.UpdateSourceStates();
    }

    public void FinishObjective()
    {
        objectiveStateDatabase.MarkAsFinished(CurrentObjective);
    }
}

public class ObjectiveStateDatabase
{
    private const string persistencyKey = "objectiveStates";

    private readonly ObjectiveSerializationContainer serializationContainer = new ObjectiveSerializationContainer();

    public event Action<IGameObjective> ObjectiveCompleted;

    /// <summary>
    /// Rebuilt from the list on every access.
    /// </summary>
    public string[] CompletedObjectiveIds => serializationContainer.Objectives
        .Where(o => o.Completed)
        .Select(o => o.Id)
        .ToArray();

    public void Save()
    {
        var serialized = JsonUtility.ToJson(serializationContainer);

        SaveFactory.CryptedSaveFile.SetString(persistencyKey, serialized);
    }

    public void Load()
    {
        var serialized = SaveFactory.CryptedSaveFile.GetString(persistencyKey, null);

        // A missing key keeps the current list; loaded data replaces its contents entirely.
        if (serialized == null)
            return;

        var dto = JsonUtility.FromJson<ObjectiveSerializationContainer>(serialized);

        serializationContainer.Objectives.Clear();
        serializationContainer.Objectives.AddRange(dto.Objectives);
    }

    public void TryAddObjective(IGameObjective obj)
    {
        if (obj == null) return;

        // Ids are unique in the list; a second add of the same id is dropped.
        if (serializationContainer.Objectives.Any(o => o.Id == obj.ID))
            return;

        serializationContainer.Objectives.Add(CreateDTO(obj, false));
    }

    public void MarkAsFinished(IGameObjective obj)
    {
        if (obj == null) return;

        TryAddObjective(obj);

        var dto = serializationContainer.Objectives.FirstOrDefault(o => o.Id == obj.ID);

        if (dto == null) return;

        // Finished also sets Completed, so a finished entry always reads as completed.
        dto.Completed = true;
        dto.Finished = true;

        Save();
    }

    public void MarkAsCompleted(IGameObjective obj)
    {
        if (obj == null) return;

        TryAddObjective(obj);

        var dto = serializationContainer.Objectives.FirstOrDefault(o => o.Id == obj.ID);

        if (dto == null) return;
        dto.Completed = true;

        Save();

        // Raised only after the change has been saved.
        ObjectiveCompleted?.Invoke(obj);
    }

    public bool IsFinished(IGameObjective obj) => serializationContainer.Objectives.Any(o => o.Id == obj.ID && o.Finished);

    public void Delete(IGameObjective obj)
    {
        if (obj == null) return;

        // Removes the entry from memory only; it is written out on the next Save.
        serializationContainer.Objectives.RemoveAll(o => o.Id == obj.ID);
    }

    private static ObjectiveDTO CreateDTO(IGameObjective obj, bool finished) =>
        new ObjectiveDTO(obj.ID, obj.Completed, finished);

    public bool IsCompleted(IGameObjective obj) =>
        serializationContainer.Objectives.Any(o => o.Id == obj.ID && o.Completed);
}

public class ObjectiveSystem : MonoBehaviour
{
    [SerializeField]
    private CompositeObjectiveSource[] baseSources;

    private readonly ObjectiveStateDatabase _objectiveState = new ObjectiveStateDatabase();
    private readonly List<ObjectiveSlot> objectiveSlots = new List<ObjectiveSlot>();

    public IEnumerable<ObjectiveSlot> CurrentObjectiveSlots => objectiveSlots;
    
    private void Awake()
    {
        // Loads before Initialize, so the completed ids are available when the sources are told
        // what to ignore.
        _objectiveState.Load();

        Initialize();
    }

    private void Initialize()
    {
        foreach (var s in baseSources)
            s.Initialize();

        UpdateSourceStates();

        // Slots are built only once per component instance.
        if (objectiveSlots.Count == 0)
            SetupSlots();
    }

    public void UpdateSourceStates()
    {
        foreach (var s in baseSources)
            s.Ignore(_objectiveState.CompletedObjectiveIds);
    }

    private void SetupSlots()
    {
        foreach (var s in baseSources)
            objectiveSlots.Add(new ObjectiveSlot(s, _objectiveState, s.id, this));
    }

    public bool HasLootableObjectives() => objectiveSlots.Any(o => o.IsLootable);

    public event Action SkipAvailabilityChanged;

    public void UseSkip()
    {
        SkipNotAvailable = true;
        SkipAvailabilityChanged?.Invoke();
    }

    public bool SkipNotAvailable { get; private set; }

    public ObjectiveStateDatabase ObjectiveState => _objectiveState;
}
