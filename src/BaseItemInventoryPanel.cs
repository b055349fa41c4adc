/*
 * A paged grid of unequipped base items that opens for one slot portrait. OpenPanelForSlot builds
 * the pages with an empty entry in front. Choosing an entry equips it in that slot and closes the
 * panel, and highlighting an entry clears its new-item badge. The panel also closes when a slot is
 * unlocked or the GUI leaves the Base state. ClosePanel clears the upgrader, and 0.1 s later it
 * hands focus back to the slot panel on the portrait that opened it.
 */
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;

public class BaseItemInventoryPanel : AbstractGridInventoryPanel
{
    [SerializeField] private Inventory inventory;
    [SerializeField] private BaseItemSlotManager baseItemSlotManager;
    [SerializeField] private GameObject ribbonObject;

    /// <summary>
    /// Set by OpenPanelForSlot and cleared by ClosePanel. Null means the panel is not open for any
    /// slot.
    /// </summary>
    private BaseSlotPortrait selectingSlot;
    private BaseSlotsPanel baseSlotsPanel;
    [SerializeField] private NewItemBadge newItemBadge;
    private GUIStateManager guiStateManager;
    private EquipableItemUpgrader equipableItemUpgrader;

    public override void GetInfoBubble()
    {
        InfoBubble = SingletonLookup.Instance.InstanceOfType<BaseItemInfoBubble>();
    }

    protected override void Awake()
    {
        base.Awake();
        
        equipableItemUpgrader = SingletonLookup.Instance.InstanceOfType<EquipableItemUpgrader>();
        baseSlotsPanel = SingletonLookup.Instance.InstanceOfType<BaseSlotsPanel>();
        
        baseItemSlotManager.OnSlotUnlocked += OnSlotUnlocked;
    }

    protected override void Start()
    {
        base.Start();
        guiStateManager = GUIStateManager.Instance;
        guiStateManager.OnStateChange += OnStateChange;
        // Closing instantly at Start makes the panel begin hidden without animating.
        ClosePanel(true);
    }

    private void OnDestroy()
    {
        if (guiStateManager != null)
        {
            guiStateManager.OnStateChange -= OnStateChange;
        }
        if (baseItemSlotManager != null)
        {
            baseItemSlotManager.OnSlotUnlocked -= OnSlotUnlocked;
        }
    }

    private void OnSlotUnlocked(BaseItemSlot slot)
    {
        ClosePanel(false);
    }

    private void OnStateChange(GUIState state)
    {
        if (state != GUIState.Base)
        {
            ClosePanel(false);
        }
    }

    public void OpenPanelForSlot(BaseSlotPortrait slot)
    {
        // Only unequipped items are offered, because equipped ones already sit in slots.
        var itemsInInventory = inventory.EquipablesInInventory.Where(t=>!t.IsEquipped).ToArray();
        GeneratePagesData(itemsInInventory);
        pageIndex = 0;
        selectingSlot = slot;
        ribbonObject.SetActive(true);
        DisplayCurrentPage();
    }

    protected override void GeneratePagesData(IEquipable[] items)
    {
        var itemsPerPage = collums * maxRows;
        List<IEquipable> itemsListPlusEmpty = new List<IEquipable>();
        // The leading null becomes an empty entry first on the first page, so 10 items make 11
        // entries. Pages hold collums times maxRows entries, for example 4 by 2 gives 8, and
        // navigation shows only with more than one page.
        itemsListPlusEmpty.Add(null);
        itemsListPlusEmpty.AddRange(items);
        pages = ListExtensions.SplitList(itemsListPlusEmpty, itemsPerPage);
        navigationButtons.SetActive(pages.Count > 1);
    }

    public override void PopulateWithItems()
    {
        foreach (var item in pages[pageIndex])
        {
            // The null entry casts to null and shows the empty sprite.
            BaseItemDefinition itemDef = item as BaseItemDefinition;
            var spawnedItem = Instantiate(itemPrefab, Vector3.zero, Quaternion.identity, content) as BaseItemRepresentation;
            spawnedItem.SetItem(itemDef);
            spawnedItem.SetAsNew(newItemBadge.NewItems.Contains(itemDef));
            spawnedItems.Add(spawnedItem);
        }
        SetupUnityNavigation();
    }

    public override void DisplayBubbleForHighlightedItem()
    {
        var castedItem = highlightedItem as BaseItemRepresentation;
        var castedBubble = InfoBubble as BaseItemInfoBubble;
        castedBubble.SetTarget(castedItem.bubbleAnchorPoint.position);
        castedBubble.SetCachedInformation(castedItem.BaseItem);
    }

    public override void SelectItem(AbstractSelectableIcon item)
    {
        highlightedItem = item;

        var itemd = highlightedItem as BaseItemRepresentation;
        
        // The slot's current item is unequipped before the chosen one, or null for the empty
        // entry, is equipped.
        selectingSlot.Slot.Unequip();
        selectingSlot.Slot.Equip(itemd.BaseItem);
        selectingSlot.SetItem(itemd.BaseItem);
        base.SelectItem(item);
        ClosePanel(false);
    }

    public override void HighlightItem(AbstractSelectableIcon item)
    {
        base.HighlightItem(item);
        var baseItemRepresenation = item as BaseItemRepresentation;
        
        // Highlighting an entry counts as seeing it, so it leaves the new-item list and loses its
        // badge.
        newItemBadge.RemoveItem(baseItemRepresenation.BaseItem);
        baseItemRepresenation.SetAsNew(false);
    }


    public override void ClosePanel(bool instant=false)
    {
        base.ClosePanel(instant);
        equipableItemUpgrader.ClearItem();
        SetPanelExpanded(false, instant);

        if (selectingSlot != null)
        {
            // Copied to a local because selectingSlot is set to null below, before the delayed
            // call runs.
            var selectingSlotRef = selectingSlot;
            DOVirtual.DelayedCall(0.1f, () =>
            {
                // Clears the slot panel's wait so its focus shortcut works again, then reselects
                // the portrait that opened this panel.
                baseSlotsPanel.WaitingForWeapon = false;
                baseSlotsPanel.ReHighlightBaseItem(selectingSlotRef);
            });
        }
        
        selectingSlot = null;
        ribbonObject.SetActive(false);
    }
}
