/*
 * Counts billboards looted across runs and unlocks at targetAmount. The count is stored through
 * RunRatingStatsFactory under a key built from persistencySuffix. Each time the spawner reports a
 * billboard, the Looted handler moves from the previous sign to the LootableSign found in the
 * scene. Looting removes the handler, increments and saves the count, then checks.
 */
using UnityEngine;

public class LootBillboardAchievement : AbstractAchievement
{
    [SerializeField]
    private int targetAmount;
    [SerializeField]
    private string persistencySuffix;

    private BillBoardSpawner spawner;
    private LootableSign currentBillboard;
    /// <summary>
    /// -1 means not loaded yet; the getter loads the saved value on first read, defaulting to 0.
    /// </summary>
    private int currentAmount = -1;

    protected override void OnEnable()
    {
        base.OnEnable();
        
        spawner = FindObjectOfType<BillBoardSpawner>();
        spawner.SpawnedBillBoard += OnBillboardSpawned;
    }

    public int CurrentAmount
    {
        get
        {
            if (currentAmount == -1)
            {
                currentAmount = RunRatingStatsFactory.Instance.LoadStat("lootedBillboards_" + persistencySuffix, 0);
            }

            return currentAmount;
        }
        set
        {
            currentAmount = value;
            // Every change is written straight to storage under the same suffixed key the getter
            // reads.
            RunRatingStatsFactory.Instance.SaveStat("lootedBillboards_" + persistencySuffix, currentAmount);
        }
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        
        Unassign();
        if (spawner != null)
        {
            spawner.SpawnedBillBoard -= OnBillboardSpawned;
        }
    }

    private void OnBillboardSpawned()
    {
        Unassign();
        // FindObjectOfType returns a single sign, so only that one is tracked even if several
        // exist.
        currentBillboard = FindObjectOfType<LootableSign>();
        if (currentBillboard != null)
        {
            currentBillboard.Looted += OnBillboardLooted;
        }
    }

    private void OnBillboardLooted(ProgressLootable lootable)
    {
        // Unsubscribing first means a sign adds at most one to the count, even if Looted fires
        // again.
        Unassign();
        CurrentAmount++;
        CheckAchievement();
    }

    private void Unassign()
    {
        if (currentBillboard != null)
        {
            currentBillboard.Looted -= OnBillboardLooted;
        }
    }

    public override void CheckAchievement()
    {
        if (CurrentAmount >= targetAmount)
        {
            Unlocked = true;
        }
    }
}
