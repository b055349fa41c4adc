/*
 * Tracks coins spent at the merchant shop across sessions and unlocks once the running total
 * reaches spentMoneyNeeded. On enable, a coroutine polls the singleton lookup every frame until a
 * MerchantShop exists, then subscribes to its purchase event. Each coin purchase adds to the saved
 * total and rechecks the goal.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UseVendingMachineAchievement : AbstractAchievement {
    [SerializeField] string persistencySuffix;
    [SerializeField] int spentMoneyNeeded;
    /// <summary>
    /// -1 means the total has not been loaded yet. The first get reads the stat keyed by
    /// persistencySuffix and caches it.
    /// </summary>
    private int amountSpent = -1;
    public int AmountSpent {
        get {
            if (amountSpent == -1) {
                amountSpent = RunRatingStatsFactory.Instance.LoadStat("vendingMoneySpent_"+persistencySuffix);
            }
            return amountSpent;
        }
        set {
            // Every set writes straight through to the stat, so each += also saves.
            amountSpent = value;
            RunRatingStatsFactory.Instance.SaveStat("vendingMoneySpent_"+persistencySuffix, amountSpent);
        }
    }


    private MerchantShop merchantShop;

    protected override void OnEnable() {
        base.OnEnable();
        StartCoroutine(deferedShopResolve());
    }

    private IEnumerator deferedShopResolve() {
        while (merchantShop == null) {
            merchantShop = GameObjectSingleton<SingletonLookup>.Instance.InstanceOfType<MerchantShop>();
            yield return null;
        }
        merchantShop.OnItemPurchased += OnItemPurchased;
    }

    protected override void OnDisable() {
        base.OnDisable();
        if (merchantShop != null) {
            merchantShop.OnItemPurchased -= OnItemPurchased;
        }
    }

    private void OnItemPurchased(int cost, VendingMachine.CurrencyType currency) {
        // Purchases in any other currency don't count toward the total.
        if (currency != VendingMachine.CurrencyType.COINS) {
            return;
        }
        AmountSpent += cost;
        CheckAchievement();
    }
    public override void CheckAchievement() {
        if (AmountSpent >= spentMoneyNeeded) {
            Unlocked = true;
        }
    }
}
