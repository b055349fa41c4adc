/*
 * Whenever the watched usable reports a use that cost nothing, shows a bar feedback with the
 * item's icon and the upgrade marker turned on, for feedbackShowTime.
 */
using UnityEngine;

public class UsableDidntUseEnergyFeedback : MonoBehaviour
{
    [SerializeField] Usable usable;
    [SerializeField] BaseItemDefinition itemRef;
    [SerializeField] float feedbackShowTime;

    ItemFeedbackManager ItemFeedbackManager;

    int cachedTokenCount;

    void OnEnable()
    {
        usable.OnUsedForFree += OnUsedForFree;
    }

    void OnDisable()
    {
        if(usable != null)
        {
            usable.OnUsedForFree -= OnUsedForFree;
        }
    }

    void OnUsedForFree(Usable _usable)
    {
        // The feedback manager is looked up on first use and then cached.
        if(this.ItemFeedbackManager == null)
        {
            this.ItemFeedbackManager = GameObjectSingleton<SingletonLookup>.Instance.InstanceOfType<ItemFeedbackManager>();
        }

        (this.ItemFeedbackManager.PlaceBarFeedback(itemRef.Icon, feedbackShowTime) as BarItemFeedback).SetUpgradeIconActive(true);
    }
}
