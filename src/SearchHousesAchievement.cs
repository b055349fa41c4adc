/*
 * Unlocks when every LootableHouse found at gameplay start has been looted during that session.
 * Cleanup resets the count and unsubscribes before each new start.
 */
using UnityEngine;

public class SearchHousesAchievement : AbstractGameplayAchievement
{
    private LootableHouse[] houses;
    private int housesLooted;
    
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
        housesLooted = 0;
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
        housesLooted++;
        CheckAchievement();
    }

    public override void CheckAchievement()
    {       
        // Example: with 5 houses found, the fifth Looted event gives 5 >= 5. Each event adds one,
        // so a house that fires Looted twice counts twice.
        if (housesLooted >= houses.Length)
        {
            Unlocked = true;
        }
    }
}
