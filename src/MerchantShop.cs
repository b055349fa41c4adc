/*
 * Sells merchant items for whichever currency CurrencyType holds. BuyItem checks affordability
 * with HasEnoughMoney and opens a confirmation popup. On confirm, ConsumeMoney deducts the price,
 * the item goes to the matching inventory or to the food balance, a sound plays, and then
 * OnItemPurchased and the caller's callback fire. Scrap is paid from the permanent parts balance
 * first and then from temporary parts, which also removes scrap objects from alive survivors' loot
 * sacks. Threat is never refused; paying with it raises the zombie threat level instead.
 */
using System;
using System.Runtime.CompilerServices;
using UnityEngine;

public class MerchantShop : MonoBehaviour
{
    private MerchantPanel _panel;

    [SerializeField]
    private Inventory weaponInventory;

    [SerializeField]
    private Inventory powersInventory;

    [SerializeField]
    private Inventory itemsInventory;

    [SerializeField]
    private VariableSound purchaseSound;

    private VendingMachine.CurrencyType currencyType;

    /// <summary>
    /// Looked up through the singleton lookup on first access and cached, and looked up again
    /// whenever the cached reference compares equal to null, as a destroyed Unity object does.
    /// </summary>
    public MerchantPanel Panel
    {
        get
        {
            if (_panel == null)
            {
                _panel = GameObjectSingleton<SingletonLookup>.Instance.InstanceOfType<MerchantPanel>();
            }
            return _panel;
        }
    }

    public VendingMachine.CurrencyType CurrencyType
    {
        get => currencyType;
        set => currencyType = value;
    }

    /// <summary>
    /// Raised once per confirmed purchase with the price and the currency in effect at that moment.
    /// </summary>
    public event Action<int, VendingMachine.CurrencyType> OnItemPurchased;

    /// <summary>
    /// For Scrap and Food the permanent and temporary balances are added together, so 30 parts plus
    /// 20 temporary parts covers a price of 50. Threat is always affordable, and any other currency
    /// value is refused.
    /// </summary>
    public bool HasEnoughMoney(int price)
    {
        var balance = GameBalance.Instance;
        switch (currencyType)
        {
            case VendingMachine.CurrencyType.Threat:
                return true;
            case VendingMachine.CurrencyType.Scrap:
                return balance.PartsBalance.Amount + balance.TemporaryBalance.Parts >= price;
            case VendingMachine.CurrencyType.Food:
                return balance.FoodBalance.Amount + balance.TemporaryBalance.Food >= price;
        }
        return false;
    }

    /// <summary>
    /// Nothing here checks the balance, so callers check HasEnoughMoney first. Food is taken only
    /// from the permanent food balance, even when HasEnoughMoney counted temporary food.
    /// </summary>
    public void ConsumeMoney(int price)
    {
        var balance = GameBalance.Instance;
        switch (currencyType)
        {
            case VendingMachine.CurrencyType.Scrap:
                // Example: price 50 with 30 parts takes all 30 from the balance, and the remaining
                // 20 come from temporary parts.
                var takenOutOfBalance = Mathf.Min(balance.PartsBalance.Amount, price);
                var remainingCost = price - takenOutOfBalance;
                balance.PartsBalance.AddAmount(-takenOutOfBalance);
                if (remainingCost > 0)
                {
                    // Capped at what temporary parts hold, so temporary parts never go below zero.
                    long takenOutOfTemp = (long)Mathf.Min(balance.TemporaryBalance.Parts, remainingCost);
                    // The temporary balance is read, reduced and assigned back through the
                    // property setter rather than changed in place.
                    var temporaryBalance = balance.TemporaryBalance;
                    temporaryBalance.Parts -= takenOutOfTemp;
                    balance.TemporaryBalance = temporaryBalance;
                    clearTmpPartsFromSurvivorLootSacks(takenOutOfTemp);
                }

                break;
            case VendingMachine.CurrencyType.Food:
                balance.FoodBalance.AddAmount(-price);
                break;
            case VendingMachine.CurrencyType.Threat:
                GameObjectSingleton<ZombieThreatManager>.Instance.ZombieThreatLevel += price;
                break;
        }
    }

    /// <summary>
    /// Removes whole scrap objects from alive survivors' loot sacks until their part values add up
    /// to useTmpParts. Each removed scrap counts in full, so the last one can overshoot: with 20
    /// owed and scraps worth 15 and 10, both are removed and the counter ends at -5.
    /// </summary>
    private static void clearTmpPartsFromSurvivorLootSacks(long useTmpParts) {
        var survivors = GameObjectSingleton<SurvivorManager>.Instance.AliveSurvivorsInTeam;
        long leftOverMoneyCost = useTmpParts;
        foreach (var survivor in survivors) {
            var lootSack = survivor.GetComponent<LootSack>();
            if (lootSack != null) {
                // Removal waits until the scan of LootInventory is finished, so the inventory is
                // not changed while it is being enumerated.
                var toBeDeleted = new System.Collections.Generic.List<GameObject>();
                foreach (var lootObject in lootSack.LootInventory) {
                    var scrapItem = lootObject.GetComponent<ScrapItem>();
                    if (scrapItem != null) {
                        if (leftOverMoneyCost <= 0) break;
                        leftOverMoneyCost -= scrapItem.CurrencyAmount.Parts;
                        toBeDeleted.Add(scrapItem.gameObject);
                    }
                }

                foreach (var GO in toBeDeleted) {
                    lootSack.RemoveSpecificLoot(GO);
                }

                // Once the cost is covered, no further survivors are visited.
                if (leftOverMoneyCost <= 0) break;
            }
        }
    }

    /// <summary>
    /// Does nothing while the popup is already expanded, so a second prompt never replaces an open
    /// one.
    /// </summary>
    public void BuyItem(MerchantItem item, System.Action successfulCallback)
    {
        var popup = Popup.Instance;

        if (popup.IsExpanded)
            return;

        string mainText;
        string secondaryText;

        // Affordability is checked only when the prompt opens; the confirm action deducts without
        // checking again.
        if (HasEnoughMoney(item.price))
        {
            mainText = string.Format(Loca.Get("interface/purchase_prompt"), GetItemName(item.sellable));
            secondaryText = Loca.Get("interface/purchase_description");
            popup.SetCurrencyCost(currencyType);
            popup.SetText(mainText, secondaryText);

            popup.ShowPrompt(
                () =>
                {
                    ConsumeMoney(item.price);
                    // The type checks are independent, so a sellable that matches more than one
                    // kind is granted to each matching target.
                    if (item.sellable is InventoryWeapon inventoryWeapon)
                        weaponInventory.AddToInventory(inventoryWeapon);

                    if (item.sellable is BaseItemDefinition baseItemDefinition)
                        itemsInventory.AddToInventory(baseItemDefinition);

                    if (item.sellable is SpecialPowerDefinition specialPowerDefinition)
                        powersInventory.AddToInventory(specialPowerDefinition);

                    // Food bought as a proxy is added straight to the food balance and never goes
                    // into an inventory.
                    if (item.sellable is ShopItemsDefinition.FoodMerchantProxy foodMerchantProxy)
                        GameBalance.Instance.FoodBalance.AddAmount(foodMerchantProxy.amount);

                    GameObjectSingleton<SoundSpawner>.Instance.PlaySound(purchaseSound);
                    OnItemPurchased?.Invoke(item.price, currencyType);
                    successfulCallback?.Invoke();
                },
                item.price
            );
        }
        else
        {
            // Every currency except Food shows the scrap message, but Threat never reaches this
            // branch because HasEnoughMoney always accepts it.
            string keyReason;
            if (currencyType == VendingMachine.CurrencyType.Food)
                keyReason = "interface/insufficient_food";
            else
                keyReason = "interface/insufficient_scrap";

            mainText = keyReason;
            secondaryText = "";
            popup.SetText(mainText, secondaryText, "", Popup.defaultCloseMessage, true);
            // Passing a null action makes this prompt informational only, with no purchase behind
            // it.
            popup.ShowPrompt(null);
        }
    }

    /// <summary>
    /// Returns the IEquipable name, the food proxy's shared static name, or an empty string for any
    /// other sellable.
    /// </summary>
    private string GetItemName(IMerchantSellable item)
    {
        if (item is IEquipable equipable)
            return equipable.Name;

        if (item is ShopItemsDefinition.FoodMerchantProxy)
            return ShopItemsDefinition.FoodMerchantProxy.Name;
        return "";
    }
}
