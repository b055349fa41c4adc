/*
 * Listens to an inventory and, each time a BaseItemDefinition is added, rolls for an upgrade; on
 * success it marks the item as upgraded and shows a bar feedback with this component's item icon.
 */
using UnityEngine;

public class ItemUpgrader : MonoBehaviour
{
    [SerializeField] private float chance;
    [SerializeField] private Inventory itemInventory;
    [SerializeField] private BaseItemDefinition itemRef;
    [SerializeField] private float feedbackShowTime;

    private ItemFeedbackManager itemFeedbackManager;

    private void Start()
    {
        itemInventory.ItemAdded += OnItemAdded;
    }

    private void OnDestroy()
    {
        if (itemInventory != null)
        {
            itemInventory.ItemAdded -= OnItemAdded;
        }
    }

    /// <summary>
    /// chance is a percentage compared against a roll from 1 to 100, so added values are percentage
    /// points.
    /// </summary>
    public void AddChance(float add)
    {
        chance += add;
    }
    
    private void OnItemAdded(IEquipable item, bool arg2)
    {
        BaseItemDefinition def = item as BaseItemDefinition;
        if (def == null) return;
        
        // Random.Range with ints excludes the upper bound, so the roll runs from 1 to 100: a
        // chance of 25 upgrades on rolls 1 through 25.
        int result = Random.Range(1, 101);
        
        if (result <= chance)
        {
            // item upgrade
            def.IsUpgraded = true;

            // The feedback manager is looked up the first time it is needed and then cached; if
            // none is found, the upgrade still happens without feedback.
            if (itemFeedbackManager == null)
            {
                itemFeedbackManager = GameObjectSingleton<SingletonLookup>.Instance.InstanceOfType<ItemFeedbackManager>();
            }

            if (itemFeedbackManager != null)
            {
                itemFeedbackManager.PlaceBarFeedback(itemRef.Icon, feedbackShowTime);
            }
        }
    }
}
