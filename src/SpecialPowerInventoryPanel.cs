/*
 * A grid panel that lists the unequipped special powers from an inventory so the player can choose
 * one for a given slot portrait. OpenPanelForSlot builds the pages with an extra null entry first,
 * remembers the slot and shows the energy display. Picking an item clears IsEquipped on whatever
 * the slot held, equips the choice and closes the panel. On closing, the upgrader is cleared and,
 * if a slot was being filled, the slots panel is told a tenth of a second later to stop waiting
 * and re-highlight that slot. Leaving the base scene closes the panel.
 */
using DG.Tweening;
using I2.Loc;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class SpecialPowerInventoryPanel : AbstractGridInventoryPanel
{
    [SerializeField]
    private Inventory inventory;
    [SerializeField]
    private GameObject energyObject;
    [SerializeField]
    private Image energyRibbon;
    [SerializeField]
    private NewItemBadge newItemBadge;

    /// <summary>
    /// Set only between OpenPanelForSlot and closing; PopulateWithItems and SelectItem dereference
    /// it.
    /// </summary>
    private SpecialPowerPortrait selectingSlot; // null == we do not manage this item

    private GUIStateManager guiStateManager;
    private EquipableItemUpgrader equipableItemUpgrader;

    public override void GetInfoBubble()
    {
        InfoBubble = GameObjectSingleton<SingletonLookup>.Instance.InstanceOfType<SpecialPowerInfoBubble>();
    }

    protected override void Start()
    {
        base.Start();
        equipableItemUpgrader = GameObjectSingleton<SingletonLookup>.Instance.InstanceOfType<EquipableItemUpgrader>();
        guiStateManager = GameObjectSingleton<GUIStateManager>.Instance;
        guiStateManager.OnStateChange += OnStateChange;

        // Starts collapsed without animation, with the energy display hidden.
        SetPanelExpanded(false, true);
        energyObject.SetActive(false);
    }

    private void OnDestroy()
    {
        if (guiStateManager != null)
        {
            guiStateManager.OnStateChange -= OnStateChange;
        }
    }

    private void OnStateChange(GUIState state)
    {
        // if the user leaves the inventory using the controller/keyboard then this will not close down
        // I could have an Update for when it's open but this is cleaner
        // BaseInventoryPanel also listens for OnStateChanged in a similar way, should probably be moved there
        if (state != GUIState.BaseScene)
        {
            // Cleared before closing, so leaving the scene skips the delayed re-highlight in
            // ClosePanel.
            selectingSlot = null;
            ClosePanel();
        }
    }

    public void OpenPanelForSlot(SpecialPowerPortrait slot)
    {
        // Powers already equipped in any slot are left out.
        IEquipable[] availableItems = inventory.EquipablesInInventory.Where(t => !t.IsEquipped).ToArray();

        GeneratePagesData(availableItems);
        // Each opening starts on the first page.
        pageIndex = 0;
        energyObject.SetActive(true);
        selectingSlot = slot;
        DisplayCurrentPage();
    }

    protected override void GeneratePagesData(IEquipable[] items)
    {
        int numOfItemsPerPage = collums * maxRows;
        var itemWithNull = new List<IEquipable>();
        // The null entry takes the first cell of the first page.
        itemWithNull.Add(null);
        itemWithNull.AddRange(items);
        pages = itemWithNull.SplitList(numOfItemsPerPage);
        // Navigation buttons only appear when there is more than one page.
        navigationButtons.SetActive(pages.Count > 1);
    }

    public override void PopulateWithItems()
    {
        foreach (var item in pages[pageIndex])
        {
            // The null entry gives a null definition, which is passed on as is.
            var definition = item as SpecialPowerDefinition;

            var specialRepresentation = Instantiate(itemPrefab, Vector3.zero, Quaternion.identity, content) as SpecialPowerRepresentation;
            // Each icon shows costs against the energy type of the slot being filled.
            specialRepresentation.SetEnergy(selectingSlot.Slot.EnergyTypeToUse);
            specialRepresentation.SetItem(definition);
            specialRepresentation.SetAsNew(newItemBadge.NewItems.Contains(definition));
            spawnedItems.Add(specialRepresentation);
        }
        SetupUnityNavigation();
    }

    public override void DisplayBubbleForHighlightedItem()
    {
        var spItem = highlightedItem as SpecialPowerRepresentation;

        SpecialPowerInfoBubble bubble = InfoBubble as SpecialPowerInfoBubble;
        bubble.SetTarget(spItem.bubbleAnchorPoint.position);
        bubble.SetCachedInformation(spItem.SpecialPower, false);
    }

    public override void SelectItem(AbstractSelectableIcon item)
    {
        highlightedItem = item;
        var selected = highlightedItem as SpecialPowerRepresentation;

        if (selectingSlot.Slot.EquippedContent != null)
        {
            // The previous content is marked unequipped, so it is listed again next time.
            selectingSlot.Slot.EquippedContent.IsEquipped = false;
        }

        selectingSlot.Slot.Equip(selected.SpecialPower);
        selectingSlot.SetItem(selected.SpecialPower);

        // Runs after equipping and before the panel closes.
        base.SelectItem(item);
        ClosePanel();
    }

    public override void HighlightItem(AbstractSelectableIcon item)
    {
        base.HighlightItem(item);
        var selected = item as SpecialPowerRepresentation;

        // Highlighting an item is enough to clear its new badge, both in the stored set and on the
        // icon.
        newItemBadge.RemoveItem(selected.SpecialPower);
        selected.SetAsNew(false);
    }

    public override void ClosePanel(bool instant = false)
    {
        base.ClosePanel(instant);
        equipableItemUpgrader.ClearItem();
        energyObject.SetActive(false);
        SetPanelExpanded(false, instant);

        if (selectingSlot != null)
        {
            // A local copy is captured because selectingSlot is set to null below, before the
            // delayed call runs.
            var selectingSlotRef = selectingSlot;
            // The final true makes the 0.1-second delay ignore Time.timeScale.
            var tween = DOVirtual.DelayedCall(.1f, () =>
            {
                GameObjectSingleton<SingletonLookup>.Instance.InstanceOfType<SpecialPowerSlotsPanel>().WaitingForWeapon = false;
                if (selectingSlotRef != null)
                {
                    GameObjectSingleton<SingletonLookup>.Instance.InstanceOfType<SpecialPowerSlotsPanel>().ReHighlightSlot(selectingSlotRef);
                }
            }, true);
        }
        selectingSlot = null;
    }
}
