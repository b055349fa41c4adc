/*
 * Runs the merchant shop screen. SetShopItems hands over a list of MerchantItem offers and opens
 * the panel, which requests a pause, starts the vending music and spawns one MerchantItemButton
 * per offer. Highlighting points the mission pointer at a button and shows an info bubble for
 * weapons, base items or powers. Selecting asks MerchantShop to buy the item, and the purchase
 * callback marks buttons as sold. Closing stops the music, collapses the panel and forgets the
 * item list, so the same list can open it again.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class MerchantPanel : AbstractFadingInventoryPanel
{
    private BaseItemInfoBubble baseItemInfoBubble;
    private List<MerchantItem> currentShopItems;

    [SerializeField]
    private MissionSelectionManager missionManager;

    private PauseManager pauseManager;

    [SerializeField]
    private MissionPointer pointer;

    private SpecialPowerInfoBubble powerInfoBubble;
    private CharacterInfoBubble weaponInfoBubble;

    [SerializeField]
    private VerticalLayoutGroup verticalLayout;

    [SerializeField]
    private float switchSpacing;

    public override void GetInfoBubble()
    {
    }

    protected override void Awake()
    {
        base.Awake();

        // The bubbles and the pause manager are cached once here, and later methods use them
        // without null checks.
        pauseManager = GameObjectSingleton<PauseManager>.Instance;
        weaponInfoBubble = GameObjectSingleton<SingletonLookup>.Instance.InstanceOfType<CharacterInfoBubble>();
        powerInfoBubble = GameObjectSingleton<SingletonLookup>.Instance.InstanceOfType<SpecialPowerInfoBubble>();
        baseItemInfoBubble = GameObjectSingleton<SingletonLookup>.Instance.InstanceOfType<BaseItemInfoBubble>();

    }

    protected override void Start()
    {
        base.Start();
        // Closing at start also clears currentShopItems, so the first SetShopItems call always
        // opens the panel.
        ClosePanel(false);
    }

    public override void OpenPanel()
    {
        base.OpenPanel();

        var music = GameObjectSingleton<SingletonLookup>.Instance.InstanceOfType<MusicManager>();
        if(music != null)
        {
            music.PlayVendingMachineMusic();
        }
       
        // The pause request is keyed by this panel and is released in HandleCancelButton and
        // OnDestroy.
        pauseManager.RequestPause(this);
        // Old buttons are cleared before new ones are spawned, so reopening does not duplicate
        // offers.
        CleanUpAllChildren();
        PopulateWithItems();
    }

    public void SetShopItems(List<MerchantItem> items)
    {
        // This is a reference comparison. Passing the list already shown does nothing, while a
        // different list reopens and rebuilds the panel.
        if (currentShopItems == items)
        {
            return;
        }
        currentShopItems = items;
        OpenPanel();
    }

    public override void PopulateWithItems()
    {
        // currentShopItems must already have been set by SetShopItems, because OpenPanel calls
        // this directly.
        foreach (MerchantItem item in currentShopItems)
        {
            // itemPrefab must carry a MerchantItemButton, since ApplyObject is called on the cast
            // result.
            var itemButton = Instantiate(itemPrefab, Vector3.zero, Quaternion.identity, content) as MerchantItemButton;

            itemButton.ApplyObject(item);
            spawnedItems.Add(itemButton);
        }
        SetupUnityNavigation();
    }

    public override void DisplayBubbleForHighlightedItem()
    {
        var highlightedButton = highlightedItem as MerchantItemButton;
        var itemDefinition = highlightedButton.AssignedItem;

        // Food offers match none of these casts, so they show no bubble.
        if (itemDefinition.sellable as InventoryWeapon != null)
        {
            weaponInfoBubble.SetTarget(highlightedButton.bubbleAnchorPoint.position);
            weaponInfoBubble.SetCachedInformation(itemDefinition.sellable as InventoryWeapon);
            weaponInfoBubble.SetCachedFlip(true);
        }

        if (itemDefinition.sellable as BaseItemDefinition)
        {
            baseItemInfoBubble.SetTarget(highlightedButton.bubbleAnchorPoint.position);   
            baseItemInfoBubble.SetCachedInformation(itemDefinition.sellable as BaseItemDefinition, false);
        }

        if (itemDefinition.sellable as SpecialPowerDefinition)
        {
            powerInfoBubble.SetTarget(highlightedButton.bubbleAnchorPoint.position);
            powerInfoBubble.SetCachedInformation(itemDefinition.sellable as SpecialPowerDefinition, false);
        }
    }

    public override void HighlightItem(AbstractSelectableIcon item)
    {
        var merchantButton = item as MerchantItemButton;
        // Sold buttons cannot be highlighted, so the pointer never rests on them.
        if (merchantButton.HasBeenPurchased)
        {
            return;
        }
        base.HighlightItem(item);
        pointer.PointAt(merchantButton.pointingPivot);
    }

    public override void DeselectItem()
    {
        // All three bubbles are hidden because this method does not track which one was shown.
        weaponInfoBubble.Hide();
        powerInfoBubble.Hide();
        baseItemInfoBubble.Hide();

        if (highlightedItem != null)
        {
            pointer.StopPointingAt((highlightedItem as MerchantItemButton).pointingPivot);
        }
        else
        {
            pointer.Hide();
        }

        base.DeselectItem();
    }

    public override void ClosePanel(bool instant = false)
    {
        base.ClosePanel(instant); 
        var music = GameObjectSingleton<SingletonLookup>.Instance.InstanceOfType<MusicManager>();
        if(music != null)
        {
            music.FinishVendingMachineMusic();
        }
        SetPanelExpanded(false, instant);
        pointer.Hide();
        currentShopItems = null;
    }

    public override void HandleCancelButton()
    {
        pauseManager.RemovePauseRequest(this);
        ClosePanel(false);
    }

    private void OnDestroy()
    {
        pauseManager.RemovePauseRequest(this);
    }

    public override void SelectItem(AbstractSelectableIcon item)
    {
        var merchantShop = GameObjectSingleton<SingletonLookup>.Instance.InstanceOfType<MerchantShop>();


        var highlightedButton = item as MerchantItemButton;
        merchantShop.BuyItem(highlightedButton.AssignedItem, () =>
        {
            highlightedButton.SetAsPurchased();
            // Under the threat currency, one purchase marks every button in the panel as sold, and
            // each button writes purchased back to its item, so that item list allows only one
            // threat purchase. SetAsPurchased's guard keeps the bought button from fading twice.
            if(merchantShop.CurrencyType == VendingMachine.CurrencyType.Threat)
            {
                var buttons = GetComponentsInChildren<MerchantItemButton>();
                foreach(var i in buttons)
                {
                    i.SetAsPurchased();
                }
            }
        });
    }
}
