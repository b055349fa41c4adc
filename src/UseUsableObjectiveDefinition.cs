/*
 * Counts uses of whichever usable is currently active, optionally only one usable id and only
 * usables that cost tokens. OnUsableChanged moves the WasUsed handler to each newly active usable,
 * so the count follows the manager's selection. The description looks up the target usable's name
 * among loaded scene objects, with fallbacks for no id and no match.
 */
using System.Linq;
using UnityEngine;

[CreateAssetMenuAttribute(menuName = "RA/Objectives/Use Usable Objective")]
public class UseUsableObjectiveDefinition : AbstractObjectiveDefinition
{
    private const string memoryKey = "usages";

    [SerializeField]
    private bool allowZeroCostUsable;

    private Usable currentUsable;

    [SerializeField]
    private string usableId;

    private UsableManager usableManager;

    /// <summary>
    /// Raw usage count; 0 when there is no memory.
    /// </summary>
    public override float TrackedProgress => (float) (memory?.RememberLong(memoryKey, 0) ?? 0);

    private string getTargetUsableName()
    {
        // With no id configured, any usable counts, so generic text is used.
        if (string.IsNullOrEmpty(usableId))
            return Loca.Get("objectives/use_usable_ability");

        // FindObjectsOfTypeAll also returns inactive objects and assets; the loaded-scene filter
        // keeps only scene instances.
        var usableWithName = Resources.FindObjectsOfTypeAll<Usable>()
            .Where(u => u.gameObject.scene.isLoaded)
            .FirstOrDefault(u => u.Meta.id == usableId);

        // Unity's bool conversion treats both null and destroyed objects as false.
        if (!usableWithName)
            return "unknown";

        return Loca.Get(usableWithName.Meta.name);
    }

    protected override string formatDescription(string input)
    {
        input = input.Replace("{{usable}}", getTargetUsableName());
        input = input.Replace("{{quantity}}", apb.ToString());
        input = input.Replace("{{scope}}", scopeString(scope));

        return input;
    }

    protected override void startImpl()
    {
        usableManager = GameObjectSingleton<SingletonLookup>.Instance.InstanceOfType<UsableManager>();
        usableManager.ActiveUsableChanged += OnUsableChanged;
        // Called once directly, so the usable active at start is attached without waiting for a
        // change.
        OnUsableChanged();
        startScope(memoryKey);
    }

    protected override void cleanUpImpl()
    {
        if (usableManager != null)
            usableManager.ActiveUsableChanged -= OnUsableChanged;

        // The handler is detached and the reference cleared, so a later start begins from nothing.
        if (currentUsable != null)
            currentUsable.WasUsed -= OnUsableWasUsed;
        currentUsable = null;
    }

    private void OnUsableChanged()
    {
        // Detaching first keeps one handler even when the same usable is selected again.
        if (currentUsable != null)
            currentUsable.WasUsed -= OnUsableWasUsed;

        currentUsable = usableManager.CurrentActiveUsable;

        if (currentUsable != null) currentUsable.WasUsed += OnUsableWasUsed;
    }

    private void OnUsableWasUsed(Usable usable)
    {
        if (!Active)
            return;

        if (Completed) return;

        // The id filter applies only when an id is configured.
        if (!string.IsNullOrEmpty(usableId) && usable.Meta.id != usableId) return;

        // Zero-cost uses are skipped unless explicitly allowed.
        if (!allowZeroCostUsable && usable.RequiredAmountOfTokens == 0) return;

        // A new scope is started before the first counted use.
        if (Progress == 0)
            startScope(memoryKey);

        memory.Increase(memoryKey, 1);

        if (Completed)
            InjectCompleted();

        notifiyAboutProgress();
    }
}
