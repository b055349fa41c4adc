/*
 * Counts houses looted across sessions in a stat keyed by persistencySuffix and unlocks at
 * housesNeeded. Each gameplay start resubscribes to every LootableHouse in the scene, and each
 * Looted event increments and saves the stored total.
 */
using UnityEngine;
using UnityEngine.Serialization;

public class PersistentLootHousesAchievement : AbstractGameplayAchievement
{
    [SerializeField]
    private string persistencySuffix;
    [SerializeField]
    private int housesNeeded;

    private LootableHouse[] houses;
    /// <summary>
    /// -1 means not loaded; the property getter loads the saved count on first read, defaulting to
    /// 0.
    /// </summary>
    private int housesLooted = -1;

    public int HousesLooted
    {
        get
        {
            if (housesLooted == -1)
            {
                housesLooted = RunRatingStatsFactory.Instance.LoadStat("housesLooted_" + persistencySuffix, 0);
            }
            return housesLooted;
        }
        set
        {
            housesLooted = value;
            RunRatingStatsFactory.Instance.SaveStat("housesLooted_" + persistencySuffix, housesLooted);
        }
    }

    protected override void Gameplaystarted()
    {
        Cleanup();

        houses = FindObjectsOfType<LootableHouse>();
        foreach (var house in houses)
        {
            house.Looted += HouseLooted;
        }
    }

    protected override void Cleanup()
    {
        if (houses == null)
        {
            return;
        }

        foreach (var house in houses)
        {
            if (house != null)
            {
                house.Looted -= HouseLooted;
            }
        }
    }

    private void HouseLooted(ProgressLootable lootable)
    {
        // Reading through the property loads the saved total before the increment, so a session's
        // first loot continues the stored count.
        HousesLooted++;
        CheckAchievement();
    }

    public override void CheckAchievement()
    {
        // Reads the field directly; HouseLooted has already loaded it through the property before
        // calling this.
        if (housesLooted >= housesNeeded)
        {
            Unlocked = true;
        }
    }
}
