using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class VendingMachine : ProgressLootable
{
    MerchantPanel merchantPanel;
    MerchantShop merchantShop;

    ZoomToBase zoom;

    [SerializeField] ShopItemsDefinition shopItems;
    [SerializeField] bool canBuyFood = true;
    [SerializeField] CurrencyType currencyType;

    public List<MerchantItem> CurrentStock { get; set; }
    public float PriceReduction { get; set; }

    protected override bool destroyColiderWhenFinished { get { return false; } }

    protected override void onFinishedLooting()
    {
        WasLootet = false;
        progressedTime = 0;
        merchantShop.CurrencyType = currencyType;
        Loot(null);
        OpenShop();
    }

    protected override void onStartUnlocking(CharacterBehaviour character)
    {
        assignLooter(character);
    }

    protected override void startImpl()
    {
        base.startImpl();
        merchantShop = GameObjectSingleton<SingletonLookup>.Instance.InstanceOfType<MerchantShop>();
        merchantPanel = merchantShop.Panel;
        zoom = GameObjectSingleton<SingletonLookup>.Instance.InstanceOfType<ZoomToBase>();
        RandomNumberGeneration.Random random = new RandomNumberGeneration.Random(MapGeneration.MapGeneratorRandomInstance.Next(0, int.MaxValue));
        CurrentStock = convertedShopItems(random);

        shopItems.PowerInventory.ItemAdded += ItemAdded;
        shopItems.ItemInventory.ItemAdded += ItemAdded;
    }

    void OnDestroy()
    {
        if (merchantPanel != null)
        {
            merchantPanel.OnOpenStateChanged -= OnShopPanelStateChanged;
        }

        if(shopItems == null) return;

        if (shopItems.PowerInventory != null)
        {
            shopItems.PowerInventory.ItemAdded -= ItemAdded;
        }

        if (shopItems.ItemInventory != null)
        {
            shopItems.ItemInventory.ItemAdded -= ItemAdded;
        }
    }

    void ItemAdded(IEquipable equippable, bool systemAdd)
    {
        var sellable = equippable as IMerchantSellable;

        if (sellable == null) return;

        MerchantItem item = CurrentStock.FirstOrDefault(t => t.sellable == sellable);

        if (item == null) return;

        item.purchased = true;
    }

    List<MerchantItem> convertedShopItems(RandomNumberGeneration.Random random)
    {
        int waveNumber = RAGameManager.FindInstance().WaveInfo.WaveNumber;
        List<MerchantItem> tempList = new List<MerchantItem>();

        foreach (object shopItem in shopItems.DrawShopItems(random, canBuyFood, 2))
        {
            int price = 0;

            var sellable = shopItem as IMerchantSellable;

            var weaponTypeSpec = shopItem as WeaponTypeSpecification;

            if (weaponTypeSpec != null)
            {
                var level = Mathf.Max(0, waveNumber + random.Next(-1, 2));
                var weapon = new InventoryWeapon(weaponTypeSpec, level);
                weapon.Repair(true);
                sellable = weapon;
            }

            price = GetPriceForSellable(sellable, random);


            tempList.Add(new MerchantItem
            {
                sellable = sellable,
                price = price
            });
        }
        return tempList;
    }

    int GetPriceForSellable(IMerchantSellable sellable, RandomNumberGeneration.Random random)
    {
        switch (currencyType)
        {
            case CurrencyType.Scrap:
                return randomPriceWithPriceReduction(random, sellable.PriceToPurchase);

            case CurrencyType.Food:
                return sellable.FoodPriceToPurchase;

            case CurrencyType.Threat:
                return sellable.ThreatPriceToPurchase;

            default:
                return 0;
        }
    }

    int randomPriceWithPriceReduction(RandomNumberGeneration.Random random, int basePrice)
    {
        float randomModifier = random.Next(-0.3f, 0.3f);
        var startingPrice = basePrice + (basePrice * randomModifier);
        return (int)Mathf.Clamp(startingPrice - (startingPrice * PriceReduction), 0, float.MaxValue);
    }

    public void OpenShop()
    {
        zoom.ForcePanningOff();
        merchantPanel.OnOpenStateChanged += OnShopPanelStateChanged;
        merchantPanel.SetShopItems(CurrentStock);
    }

    void OnShopPanelStateChanged(bool panelOpen)
    {
        if (panelOpen) return;

        zoom.RestorePanning();
        merchantPanel.OnOpenStateChanged -= OnShopPanelStateChanged;
    }

    public enum CurrencyType
    {
        Scrap,
        Threat,
        Food
    }
}
