/*
 * Run modifier that waits for the lootable house spawner to finish and then multiplies the search
 * time of every lootable house that is not a special building.
 */
using System.Linq;
using UnityEngine;

public sealed class HouseModifier : AbstractRunModifier
{
    [SerializeField] private float searchTimeModifier;
    
    private LootableHouseSpawner spawner;
    
    public override void ActivateModifier()
    {
        spawner = GameObjectSingleton<SingletonLookup>.Instance.InstanceOfType<LootableHouseSpawner>();   
        // Houses are changed when the spawner raises FinishedSpawning, not at the moment of
        // activation.
        spawner.FinishedSpawning += ChangeHouses;
    }

    private void ChangeHouses()
    {
        var buildins = FindObjectsOfType<LootableHouse>().Where(t => t.GetComponent<SpecialBuilding>() == null);
        foreach (var l in buildins)
        {
            // A modifier of 1.5 turns a 4 second search into a 6 second one.
            l.TimeNeeded *= searchTimeModifier;
        }
    }

    public override void DisableModifier()
    {
        
    }
}
