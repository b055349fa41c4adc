/*
 * Represents one merchant offer as a selectable UI button. ApplyObject fills in the name, type,
 * icon, colours and price from a MerchantItem. It picks the look from the runtime type of the
 * sellable and shows only the cost widget that matches the shop's currency. Select, Highlight and
 * Deselect are passed to the parent MerchantPanel, which holds the selection logic. SetAsPurchased
 * fades in the sold overlay, swaps the availability light and writes the purchase back into the
 * shared MerchantItem, so a button rebuilt later from the same item shows as sold again.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

using DG.Tweening;
using TMPro;

public class MerchantItemButton : AbstractSelectableIcon
{
    /// <summary>
    /// Found in Awake from the parent hierarchy. The three selection overrides call it without a
    /// null check, so the button must sit under a MerchantPanel.
    /// </summary>
    private MerchantPanel merchantPanel;
    public Transform pointingPivot;


    [SerializeField]
    private TextMeshProUGUI nameField;

    [SerializeField]
    private TextMeshProUGUI itemTypeField;

    [SerializeField]
    private Image backgroundField;

    [SerializeField]
    private Image itemBackgroundField;

    [SerializeField]
    private Image itemField;

    [SerializeField]
    private TextMeshProUGUI costField;

    [SerializeField]
    private GameObject costObject;

    [SerializeField]
    private TextMeshProUGUI threatCostField;

    [SerializeField]
    private GameObject threatCostObject;

    
    [SerializeField]
    private TextMeshProUGUI foodCostField;

    [SerializeField]
    private GameObject foodCostObject;

    [Header("Weapon")]
    [SerializeField]
    private Sprite weaponBackground;

    [SerializeField]
    private Color weaponBackgroundColor;

    [SerializeField]
    private Color weaponButtonBackgroundColor;

    [SerializeField]
    private Image weaponRarityIcon;

    [Header("Base Item")]
    [SerializeField]
    private Sprite baseItemBackground;

    [SerializeField]
    private Color baseItemBackgroundColor;

    [SerializeField]
    private Color baseItemButtonBackgroundColor;

    [Header("Power")]
    [SerializeField]
    private Sprite powerBackground;

    [SerializeField]
    private Color powerBackgroundColor;

    [SerializeField]
    private Color powerButtonBackgroundColor;

    [Header("Food")]
    [SerializeField]
    private Sprite foodIcon;

    [SerializeField]
    private Sprite foodBackground;

    [SerializeField]
    private Color foodBackgroundColor;

    [SerializeField]
    private Color foodButtonBackgroundColor;

    [SerializeField]
    private TextMeshProUGUI foodMultipleField;

    [Header("Purchasing")]
    [SerializeField]
    private CanvasGroup soldOverlay;

    [SerializeField]
    private Image availableLight;

    [SerializeField]
    private Sprite soldLightSprite;

    [SerializeField]
    private float soldFadeDuration;

    /// <summary>
    /// The shop data this button shows. SetAsPurchased sets its purchased flag, and MerchantPanel
    /// reads it to buy the item and to pick an info bubble.
    /// </summary>
    public MerchantItem AssignedItem;
    
    /// <summary>
    /// A per-button flag, separate from AssignedItem.purchased. It makes SetAsPurchased run only
    /// once and makes MerchantPanel skip highlighting this button.
    /// </summary>
    public bool HasBeenPurchased { get; set; }
    
    protected override void Awake()
    {
        base.Awake();
        merchantPanel = GetComponentInParent<MerchantPanel>();
    }

    public override void Select()
    {
        merchantPanel.SelectItem(this);
    }

    public override void Highlight()
    {
        merchantPanel.HighlightItem(this);
    }

    public override void Deselect()
    {
        merchantPanel.DeselectItem();
    }

    public void ApplyObject(MerchantItem item)
    {
        AssignedItem = item;
        // All three price texts are filled every time, but below only the one whose container
        // matches the shop currency is made visible. Threat prices go through the
        // "additional_number" localized format.
        costField.text = item.price.ToString();
        foodCostField.text = item.price.ToString();
        threatCostField.text = string.Format(Loca.Get("additional_number"), item.price);
        // The shop is looked up on every call. For each of the three currency values checked,
        // exactly one of the three cost objects is enabled.
        var shop = GameObjectSingleton<SingletonLookup>.Instance.InstanceOfType<MerchantShop>();
        costObject.SetActive(shop.CurrencyType == VendingMachine.CurrencyType.Scrap);
        threatCostObject.SetActive(shop.CurrencyType == VendingMachine.CurrencyType.Threat);
        foodCostObject.SetActive(shop.CurrencyType == VendingMachine.CurrencyType.Food);

        // These are independent if statements, so each type match applies its own look. A sellable
        // that matches none of these types keeps the prefab's default name, icon and colours.
        if (item.sellable is InventoryWeapon)
        {
            ApplyWeapon(item.sellable as InventoryWeapon);
        }

        // The cast yields null for other sellable types, which tests false and skips the branch.
        if(item.sellable as BaseItemDefinition)
        {
            ApplyBaseItem(item.sellable as BaseItemDefinition);
        }

        if(item.sellable as SpecialPowerDefinition)
        {
            ApplyPower(item.sellable as SpecialPowerDefinition);
        }

        if(item.sellable as ShopItemsDefinition.FoodMerchantProxy != null)
        {
            ApplyFood(item.sellable as ShopItemsDefinition.FoodMerchantProxy);
        }

        // Restores the sold state for items already bought, for example when the panel is opened
        // again with the same item list.
        if(AssignedItem.purchased)
        {
            SetAsPurchased();
        }
    }

    public void ApplyWeapon(InventoryWeapon weapon)
    {
        if (weapon == null)
        {
            return;
        }
        nameField.text = weapon.Name.ToUpper();
        itemTypeField.text = Loca.Get("interface/type_weapon").ToUpper();
        backgroundField.color = weaponButtonBackgroundColor;
        itemBackgroundField.color = weaponBackgroundColor;
        itemBackgroundField.sprite = weaponBackground;
        itemBackgroundField.SetNativeSize();
        itemField.sprite = weapon.Icon;
        itemField.SetNativeSize();
        // Runs after SetNativeSize so it works on the icon's native dimensions.
        itemField.rectTransform.RotateIfImageTooHigh();

        // The rarity icon is shared with the other item types, which hide it, so it has to be
        // enabled again here.
        weaponRarityIcon.gameObject.SetActive(true);
        weaponRarityIcon.sprite = weapon.BuildInformation.WeaponType.Rarity.RarityIcon;
        weaponRarityIcon.color = weapon.BuildInformation.WeaponType.Rarity.Color;
    }

    public void ApplyBaseItem(BaseItemDefinition baseItem)
    {
        if (baseItem == null)
        {
            return;
        }
        nameField.text = baseItem.Name.ToUpper();
        itemTypeField.text = Loca.Get("interface/type_base_item").ToUpper();
        backgroundField.color = baseItemButtonBackgroundColor;
        itemBackgroundField.color = baseItemBackgroundColor;
        itemBackgroundField.sprite = baseItemBackground;
        itemBackgroundField.SetNativeSize();
        itemField.sprite = baseItem.Icon;
        itemField.SetNativeSize();

        weaponRarityIcon.gameObject.SetActive(false);
    }

    public void ApplyPower(SpecialPowerDefinition power)
    {
        if (power == null)
        {
            return;
        }
        nameField.text = power.Name.ToUpper();
        itemTypeField.text = Loca.Get("interface/type_special_power").ToUpper();
        backgroundField.color = powerButtonBackgroundColor;
        itemBackgroundField.color = powerBackgroundColor;
        itemBackgroundField.sprite = powerBackground;
        itemBackgroundField.SetNativeSize();
        itemField.sprite = power.Icon;
        itemField.SetNativeSize();

        weaponRarityIcon.gameObject.SetActive(false);
    }

    private void ApplyFood(ShopItemsDefinition.FoodMerchantProxy castedFood)
    {
        if (castedFood == null)
        {
            return;
        }

        // The name and type label come from static members of the proxy, so every food offer shows
        // the same text and only the amount differs.
        nameField.text = ShopItemsDefinition.FoodMerchantProxy.Name.ToUpper();
        itemTypeField.text = ShopItemsDefinition.FoodMerchantProxy.TypeName.ToUpper();

        backgroundField.color = foodButtonBackgroundColor;
        itemBackgroundField.color = foodBackgroundColor;
        itemBackgroundField.sprite = foodBackground;
        itemBackgroundField.SetNativeSize();

        itemField.sprite = foodIcon;
        itemField.SetNativeSize();

        // Multiple food display
        foodMultipleField.gameObject.SetActive(true);
        // An amount of 3 is shown as "X3".
        foodMultipleField.text = string.Format("X{0}", castedFood.amount);

        weaponRarityIcon.gameObject.SetActive(false);
    }

    public void SetAsPurchased()
    {
        // Makes repeated calls harmless, such as when the panel marks every button after a threat
        // purchase.
        if (HasBeenPurchased)
        {
            return;
        }
        Selectable = false;
        // SetUpdate(true) makes the tween ignore Time.timeScale, so the fade still plays while the
        // merchant panel holds a pause request.
        soldOverlay.DOFade(1f, soldFadeDuration).SetEase(Ease.InOutSine).SetUpdate(true);
        soldOverlay.interactable = false;
        // The overlay keeps catching raycasts without being interactive itself, so clicks no
        // longer reach the button beneath it.
        soldOverlay.blocksRaycasts = true;
        availableLight.sprite = soldLightSprite;
        AssignedItem.purchased = true;
        HasBeenPurchased = true;
    }
}
