/*
 * Keeps this object only while InAppRewarder.CheckIfFirstPurchase returns true: it is destroyed at
 * Start otherwise, or later when InAppRewarder raises PurchasedInApp.
 */
using UnityEngine;
using UnityEngine.Events;

public class BonusFirstPurchaseRepresentation : MonoBehaviour
{
    private InAppRewarder inApp;

    private void Start()
    {
        inApp = FindObjectOfType<InAppRewarder>();
        if (!InAppRewarder.CheckIfFirstPurchase())
        {
            DestroyMyself();
            return;
        }

        inApp.PurchasedInApp += DestroyMyself;
    }

    void DestroyMyself()
    {
        // In the Start branch no handler was added, and removing an absent handler leaves a C#
        // event unchanged.
        inApp.PurchasedInApp -= DestroyMyself;
        Destroy(gameObject);
    }
}
