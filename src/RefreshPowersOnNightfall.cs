/*
 * While enabled, listens for the game manager's danger time start and refreshes a number of energy
 * slots, then, if a feedback item is set, shows its icon in the bar feedback, with an upgrade mark
 * when the item is upgraded.
 */
using UnityEngine;

public class RefreshPowersOnNightfall : MonoBehaviour
{
    [SerializeField] private int slotsToRefresh;
    [SerializeField] private BaseItemDefinition feedbackItemRef;
    [SerializeField] private float feedbackDuration;
    
    private RAGameManager gameManager;

    /// <summary>
    /// Sets how many slots the next nightfall refreshes.
    /// </summary>
    public void SetSlotCount(int count) => slotsToRefresh = count;

    private void OnEnable()
    {
        gameManager = RAGameManager.FindInstance();
        // Subscribing in OnEnable and unsubscribing in OnDisable keeps one handler for each
        // enabled period.
        gameManager.DangerTimeStarted += OnNightTimeStarted;
    }

    private void OnDisable()
    {
        if (gameManager != null)
        {
            gameManager.DangerTimeStarted -= OnNightTimeStarted;
        }
    }

    private void OnNightTimeStarted()
    {
        EnergyRefiller.FindAndRefreshSlots(slotsToRefresh);
        
        if (feedbackItemRef != null)
        {
            ItemFeedbackManager man= GameObjectSingleton<SingletonLookup>.Instance.InstanceOfType<ItemFeedbackManager>();
            if (man != null)
            {
                // The placed feedback must be a BarItemFeedback for the upgrade icon to be set on
                // an upgraded item.
                BarItemFeedback feedback = man.PlaceBarFeedback(feedbackItemRef.Icon, feedbackDuration) as BarItemFeedback;
                if (feedbackItemRef.IsUpgraded)
                {
                    feedback.SetUpgradeIconActive(true);
                }
            }
        }
    }

}
