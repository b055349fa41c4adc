/*
 * The panel of base item slot portraits shown in the Base GUI state. It lists every unlocked slot
 * plus the next locked one and is rebuilt from scratch on each update. Selecting an unlocked
 * portrait opens BaseItemInventoryPanel for it, pins its highlight and sets WaitingForWeapon,
 * which blocks this panel's focus shortcut. The inventory panel calls ReHighlightBaseItem when it
 * closes. Selecting a locked portrait goes to the unlock prompt instead. An unlock closes the
 * inventory panel, rebuilds the list and refocuses the newly unlocked portrait.
 */
using System.Linq;
using Sirenix.OdinInspector;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class BaseSlotsPanel : AbstractInventoryPanel
{
    [SerializeField] private Inventory baseItemInventory;
    [SerializeField] private BaseItemSlotManager baseItemSlotManager;
    private BaseSlotUnlocker baseSlotUnlocker;
    private EquipableItemUpgrader equipableItemUpgrader;
    private GUIStateManager guiStateManager;
    private BaseItemInventoryPanel inventoryPanel;
    private BaseSlotPortrait selectingSlot;
    /// <summary>
    /// True from selecting a slot until the inventory panel closes or the selection highlight is
    /// removed.
    /// </summary>
    public bool WaitingForWeapon { get; set; }
    
    private const string cancelButtonString = "UICancel";

    [Button]
    public void Refresh()
    {
        UpdateBaseItems();
    }

    public override void GetInfoBubble()
    {
        InfoBubble = SingletonLookup.Instance.InstanceOfType<BaseItemInfoBubble>();
    }

    protected override void Awake()
    {
        base.Awake();
        guiStateManager = GUIStateManager.Instance;
        guiStateManager.OnStateChange += OnStateChange;
        baseItemSlotManager.OnSlotUnlocked += OnSlotUnlocked;
        equipableItemUpgrader = SingletonLookup.Instance.InstanceOfType<EquipableItemUpgrader>();
        baseSlotUnlocker = SingletonLookup.Instance.InstanceOfType<BaseSlotUnlocker>();
        inventoryPanel = SingletonLookup.Instance.InstanceOfType<BaseItemInventoryPanel>();
        // The Base state is applied once after 0.1 s, so the panel opens without waiting for a
        // state change event.
        DOVirtual.DelayedCall(0.1f, () => OnStateChange(GUIState.Base));
    }

    protected override void Start()
    {
        base.Start();
        UpdateBaseItems();
    }

    private void OnStateChange(GUIState state)
    {
        // Focus is allowed only in the Base state.
        allowedToFocus = state == GUIState.Base;
        if (state != GUIState.Base)
        {
            ClosePanel(false);
        }
        else
        {
            SetPanelExpanded(true);
            UpdateBaseItems();
        }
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
        inventoryPanel.ClosePanel(false);
        UpdateBaseItems();
        DOVirtual.DelayedCall(0.2f, () =>
        {
            // Unlocked slots are listed first, so index UnlockedSlotCount-1 is the last unlocked
            // portrait. After the third unlock it is spawnedItems[2].
            ReHighlightBaseItem(spawnedItems[baseItemSlotManager.UnlockedSlotCount-1]);
        });
    }

    public void UpdateBaseItems()
    {
        // Clears the existing portraits, then spawns new ones for the current slot list.
        CleanUpAllChildren();
        PopulateWithItems();
    }

    public override void PopulateWithItems()
    {
        var unlockedSlots = baseItemSlotManager.Slots.Where(t=>t.IsUnlocked).ToList();
        var nextSlot = baseItemSlotManager.NextLockedSlot; 
        if (nextSlot != null)
        {
            // The next locked slot goes last, so the player can highlight and buy it.
            unlockedSlots.Add(nextSlot);
        }

        foreach (var slot in unlockedSlots)
        {
            var spawnedItem = Instantiate(itemPrefab, Vector3.zero, Quaternion.identity, content) as BaseSlotPortrait;
            spawnedItem.SetSlot(slot);
            spawnedItem.SetItem(slot.EquippedContent);
            spawnedItems.Add(spawnedItem);
        }
        SetupUnityNavigation();
    }

    private void SetupCancelButton(Button upwardsButton)
    {
        Navigation navi = new Navigation();
        navi.mode = Navigation.Mode.Explicit;
        navi.selectOnUp = upwardsButton;
        CancelButton.navigation = navi;
    }


    public override void DisplayBubbleForHighlightedItem()
    {
        var castedItem = highlightedItem as BaseSlotPortrait;
        var castedBubble = InfoBubble as BaseItemInfoBubble;
        castedBubble.SetTarget(castedItem.bubbleAnchorPoint.position);
        // The second argument is true for a locked slot.
        castedBubble.SetCachedInformation(castedItem.BaseItem, !castedItem.Slot.IsUnlocked);
    }
    public override void ClosePanel(bool instant=false)
    {
        base.ClosePanel(instant);
        baseSlotUnlocker.Cancel();
        equipableItemUpgrader.ClearItem();
        SetPanelExpanded(false, instant);
        
        RemoveHighlightFromSelectedSlot();
        
    }

    public override void SelectItem(AbstractSelectableIcon item)
    {
        // The slot comes from highlightedItem, which was set when the portrait was highlighted.
        var itemd = highlightedItem as BaseSlotPortrait;

        if (!itemd.Slot.IsUnlocked)
        {
            // A locked slot opens the unlock prompt instead of the inventory.
            baseSlotUnlocker.HandleUpgradePressed();
            return;
        }
        
        RemoveHighlightFromSelectedSlot();
        
        // The cancel button is hidden while the inventory is open, and ReHighlightBaseItem shows
        // it again.
        CancelButton.gameObject.SetActive(false);
        highlightedItem = item;
        inventoryPanel.OpenPanelForSlot(itemd);
        WaitingForWeapon = true;
        
        selectingSlot = itemd;
        // Pinned so the slot stays lit while focus moves to the inventory grid.
        selectingSlot.SetPermanentHighlight();
        
        base.SelectItem(item);
    }

    public void ReHighlightBaseItem(AbstractSelectableIcon item)
    {
        CancelButton.gameObject.SetActive(true);
        RemoveHighlightFromSelectedSlot();
        var teacherBubble = FindObjectOfType<TeacherBubble>();
        // While a TeacherBubble is open, focus is not moved to the portrait.
        if (teacherBubble != null && teacherBubble.IsExpanded)
        {
            return;
        }

        // Button selection applies only to non-mouse input.
        if (!GameObjectSingleton<InputInformation>.Instance.UsingMouse)
        {
            item.MyButton.Select();
        }
    }

    private void RemoveHighlightFromSelectedSlot()
    {
        WaitingForWeapon = false;
        if (selectingSlot != null)
        {
            selectingSlot.RemovePermanentHighlight();
        }

        selectingSlot = null;
    }

    private void Update()
    {
        // The panel takes focus only when the modifier is held and the panel button is pressed,
        // and not while the inventory is open for a slot.
        if(!WaitingForWeapon && inputInformation.GetButton("SelectPanelModifier") && inputInformation.GetButtonDown("SelectBaseItemPanel"))
        {
            FocusOnWindow();
        }
    }
}
