/*
 * Tracks ZombieThreatManager's threat level and unlocks once it reaches needed; the current level
 * is applied on enable, so a level that is already high counts at once.
 */
using UnityEngine;

public class ThreatLevelAchievement : AbstractAchievement
{
    [SerializeField]
    private int needed;
    
    private ZombieThreatManager threatManager;
    private int current;

    protected override void OnEnable()
    {
        base.OnEnable();

        threatManager = GameObjectSingleton<ZombieThreatManager>.Instance;
        threatManager.ThreatLevelChanged += OnThreatLevelChanged;
        OnThreatLevelChanged(threatManager.ZombieThreatLevel);
    }

    private void OnThreatLevelChanged(int zombieThreatLevel)
    {
        // Stores the reported level rather than a peak; because Unlocked is only ever set to true,
        // a later drop doesn't undo it.
        current = zombieThreatLevel;
        CheckAchievement();
    }

    protected override void OnDisable()
    {
        base.OnDisable();

        if (threatManager != null)
        {          
            threatManager.ThreatLevelChanged -= OnThreatLevelChanged;   
        }
    }

    public override void CheckAchievement()
    {
        if (current >= needed)
        {
            Unlocked = true;
        }
    }
}
