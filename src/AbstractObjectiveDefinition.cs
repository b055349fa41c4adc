/*
 * Provides the shared lifecycle of objective assets. Start creates a fresh memory keyed by the ID,
 * clears completion state and calls the subclass's startImpl; Cleanup clears that memory and calls
 * cleanUpImpl. Progress is TrackedProgress over Quantity unless InjectCompleted forced it to 1.
 * Each progress report goes through notifiyAboutProgress, which stamps the completion time once
 * and raises ProgressChanged.
 */
using System.Text.RegularExpressions;
using Sirenix.OdinInspector;
using UnityEngine;

public abstract class AbstractObjectiveDefinition : ScriptableObject, IGameObjective
{
    [SerializeField]
    [ValidateInput("UniqueIdCheck", "ID is not unique", InfoMessageType.Error)]
    private string _id;
    [SerializeField] private string _descriptionOverrideKey;

    [SerializeField] private string formattedDescriptionKey;
    [SerializeField] private bool usePercentage;
    [SerializeField] protected int apb;

    private bool completedMarker;
    protected GameObjectiveMemory memory;
    [SerializeField] protected GameObjectiveScope scope = new GameObjectiveScope();
    private bool validCompletionTime;
    private float timeOfCompletion;

    public bool UsePercentage => usePercentage;
    public int Quantity
    {
        get => apb;
        set => apb = value;
    }

    public virtual string Description
    {
        get
        {
            // A non-empty override key replaces the formatted text entirely, so neither
            // formatDescription nor the punctuation cleanup is applied to it.
            if (!string.IsNullOrEmpty(_descriptionOverrideKey))
            {
                return Loca.Get(_descriptionOverrideKey);
            }

            var localizedDescription = Loca.Get(formattedDescriptionKey);
            var formattedDescription = formatDescription(localizedDescription);
            // Removes whitespace before punctuation left by placeholder substitution, e.g. "Win 3
            // games ." becomes "Win 3 games.".
            return new Regex(@"\s+(\p{P})").Replace(formattedDescription, "$1");
        }
    }

    protected virtual string formatDescription(string input)
    {
        return input;
    }

    public string ID => _id;

    public bool Active { get; set; }

    public void Start()
    {
        memory = new GameObjectiveMemory(ID);
        memory.Clear();
        completedMarker = false;
        validCompletionTime = false;
        startImpl();
        notifiyAboutProgress();
        Active = true;
    }

    public bool Completed => Progress >= 1f || completedMarker;

    public void Cleanup()
    {
        memory?.Clear();
        cleanUpImpl();
    }

    protected abstract void startImpl();

    protected abstract void cleanUpImpl();

    /// <summary>
    /// For example, TrackedProgress 3 with Quantity 5 gives 0.6; a tracked value above the target
    /// gives more than 1, which still counts as Completed.
    /// </summary>
    public float Progress => completedMarker ? 1f : TrackedProgress / Quantity;

    public float TimeOfCompletion => validCompletionTime ? timeOfCompletion : 0f;

    public event System.Action<float> ProgressChanged;

    public void InjectCompleted()
    {
        completedMarker = true;
        notifiyAboutProgress();
    }
    
    protected void notifiyAboutProgress()
    {
        // Only the first report that finds the objective complete records Time.time; later reports
        // keep that value until Start resets the flag.
        if (Completed && !validCompletionTime)
        {
            timeOfCompletion = Time.time;
            validCompletionTime = true;
        }
        ProgressChanged?.Invoke(Progress);
    }
    
    protected static string scopeString(GameObjectiveScope scope)
    {
        string key;
        switch (scope.scopeType)
        {
            case ScopeType.Days:
                key = "objectives/scope_days";
                break;
            case ScopeType.Seconds:
                key = "objectives/scope_seconds";
                break;
            default:
                return string.Empty;
        }

        if (scope.duration == 1f)
        {
            key += "_one";
        }

        // Whole durations print without decimals: 2.0 shows as "2", 2.5 as "2.5".
        var durationLabel = (scope.duration % 1f == 0f ? (int)scope.duration : scope.duration).ToString();

        return Loca.Get(key)
            .Replace("{{duration}}", durationLabel);
    }
    
    public abstract float TrackedProgress { get; }
    
    /// <summary>
    /// Start must have run so memory exists; notifiyAboutProgress is passed as the reset callback
    /// so listeners receive the new progress after the key is deleted.
    /// </summary>
    protected void startScope(string key)
    {
        var service = GameObjectSingleton<GameObjectiveScopeEnforcer>.Instance;
        service.EnforceScope(key, memory, scope, notifiyAboutProgress);
    }
}
