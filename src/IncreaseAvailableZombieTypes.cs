/*
 * Run modifier that adds a fixed amount to the available zombie manager's AmountForIterations when
 * activated; disabling changes nothing.
 */
using UnityEngine;

public class IncreaseAvailableZombieTypes : AbstractRunModifier
{
    [SerializeField] private int amount;

    public override void ActivateModifier()
    {
        GameObjectSingleton<SingletonLookup>.Instance.InstanceOfType<AvailableZombieManager>().AmountForIterations += amount;
    }

    public override void DisableModifier()
    {
        
    }
}
