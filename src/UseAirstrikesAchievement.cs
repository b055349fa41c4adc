/*
 * Counts airstrikes launched across sessions in a stat keyed by persistencySuffix and unlocks at
 * targetAmount. On gameplay start it finds the UsableCategory whose Id matches usableCategoryId,
 * takes the AirstrikeLauncher beneath it and subscribes. Cleanup runs first to detach from the
 * previous launcher.
 */
using System.Linq;
using UnityEngine;

public class UseAirstrikesAchievement : AbstractGameplayAchievement
{
    [SerializeField]
    private int targetAmount;
    [SerializeField]
    private string persistencySuffix;
    [SerializeField]
    private string usableCategoryId = "radio";

    private AirstrikeLauncher airstrikeLauncher;
    /// <summary>
    /// -1 means not loaded; the getter loads the saved count on first read, defaulting to 0.
    /// </summary>
    private int currentAmount = -1;

    public int CurrentAmount
    {
        get
        {
            if (currentAmount == -1)
            {
                currentAmount = RunRatingStatsFactory.Instance.LoadStat("airstrikesUsed_" + persistencySuffix, 0);
            }

            return currentAmount;
        }
        set
        {
            currentAmount = value;
            RunRatingStatsFactory.Instance.SaveStat("airstrikesUsed_" + persistencySuffix, currentAmount);
        }
    }

    protected override void Gameplaystarted()
    {
        Cleanup();

        // Searches every UsableCategory in the scene and uses the first whose Id equals
        // usableCategoryId, which defaults to "radio".
        var usableCategory = FindObjectsOfType<UsableCategory>().FirstOrDefault(t => t.Id == usableCategoryId);
        Debug.Log(usableCategory);
        airstrikeLauncher = usableCategory.GetComponentInChildren<AirstrikeLauncher>();
        airstrikeLauncher.AirstrikeLaunched += OnAirstrike;
        
    }

    protected override void Cleanup()
    {
        if (airstrikeLauncher == null)
        {
            return;
        }
        
        airstrikeLauncher.AirstrikeLaunched -= OnAirstrike;
    }

    private void OnAirstrike(Vector3 pos)
    {
        // The read loads the stored total, and the setter saves the incremented value straight
        // away.
        CurrentAmount++;
        CheckAchievement();
    }

    public override void CheckAchievement()
    {
        // Goes through the property, so the saved count is loaded even if this runs before any
        // airstrike.
        if (CurrentAmount >= targetAmount)
        {
            Unlocked = true;
        }
    }
}
