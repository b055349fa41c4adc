/*
 * Run modifier that lowers the initial survivor spawner's starting count by reduceAmount when a
 * spawner is found; disabling leaves the count as it is.
 */
using UnityEngine;

public class InitialSurvivorModifier : AbstractRunModifier
{
    [SerializeField] private int reduceAmount;
    
    public override void ActivateModifier()
    {
        InitialSurvivorSpawner spawner = GameObjectSingleton<SingletonLookup>.Instance.InstanceOfType<InitialSurvivorSpawner>();
        if (spawner != null)
        {
            // Each activation subtracts the amount again.
            spawner.InitialSurvivorCount -= reduceAmount;
            
        }
    }

    public override void DisableModifier()
    {
        
    }
    
}
