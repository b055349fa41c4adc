/*
 * Builds the row of power portraits: one per unlocked slot plus the next locked slot. Each
 * portrait gets its hotkey, glyph and refresh counter, plus a ready overlay in a separate
 * container. The panel rebuilds itself on entering the base GUI state and whenever a slot is
 * unlocked. Selecting an unlocked portrait opens the inventory panel to choose a power for it, and
 * selecting a locked one hands off to the slot unlocker. Outside the base state the panel
 * collapses and stops taking focus, and it hides entirely if no slot has a power equipped.
 */
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class SpecialPowerSlotsPanel : AbstractInventoryPanel
{
    private SpecialPowerSlotManager specialPowerSlotManager;
    private EquipableItemUpgrader equipableItemUpgrader;
    private SpecialSlotUnlocker specialSlotUnlocker;

    [Header("Ready Overlay")]
    [SerializeField] private Transform readyOverlayContainer;

    [SerializeField] private SpecialPowerReadyFeedback overlayPrefab;
    private SpecialPowerInventoryPanel inventoryPanel;
    [SerializeField] private LayoutElement layoutElement;
    private GUIStateManager guiStateManager;
    /// <summary>
    /// Portrait whose slot is waiting for a choice from the inventory panel; it keeps a permanent
    /// highlight until cleared.
    /// </summary>
    private SpecialPowerPortrait selectingSlot;

    public void UpdatePowers()
    {
        // Old portraits and overlays are destroyed before spawning, so repeated calls never
        // duplicate entries.
        CleanUpAllChildren();
        PopulateWithItems();
    }

    public bool WaitingForWeapon { get; set; }

    public override void GetInfoBubble()
    {
        InfoBubble = GameObjectSingleton<SingletonLookup>.Instance.InstanceOfType<SpecialPowerInfoBubble>();
    }

    protected override void Awake()
    {
        base.Awake();
        equipableItemUpgrader = GameObjectSingleton<SingletonLookup>.Instance.InstanceOfType<EquipableItemUpgrader>();
        inventoryPanel = GameObjectSingleton<SingletonLookup>.Instance.InstanceOfType<SpecialPowerInventoryPanel>();
        specialSlotUnlocker = GameObjectSingleton<SingletonLookup>.Instance.InstanceOfType<SpecialSlotUnlocker>();
        specialPowerSlotManager = GameObjectSingleton<SpecialPowerSlotManager>.Instance;
        specialPowerSlotManager.OnSlotUnlocked += OnSlotUnlocked;
    }

    protected override void Start()
    {
        base.Start();
        guiStateManager = GameObjectSingleton<GUIStateManager>.Instance;
        guiStateManager.OnStateChange += OnStateChange;

        // Runs the base-state branch once at start, which expands the panel and spawns the
        // portraits.
        OnStateChange(GUIState.Base);
    }

    private void OnStateChange(GUIState state)
    {
        // Focus is allowed only on the base screen.
        allowedToFocus = state == GUIState.Base;
        if (state != GUIState.Base)
        {
            var slots = specialPowerSlotManager.Slots;
            if (slots.All(t => t.EquippedContent == null))
            {
                gameObject.SetActive(false);
            }
            else
            {
                gameObject.SetActive(true);
            }

            ClosePanel(false);
            SelectableChildren = false;
        }
        else
        {
            gameObject.SetActive(true);
            SetPanelExpanded(true, false);
            UpdatePowers();
        }

        // Portraits get base mode for every state except Game, so a state that is neither Base nor
        // Game keeps the image view.
        if (spawnedItems != null)
            foreach (var item in spawnedItems)
            {
                (item as SpecialPowerPortrait).SetBaseMode(state != GUIState.Game);
            }
    }

    private void OnDestroy()
    {
        if (guiStateManager != null)
        {
            guiStateManager.OnStateChange -= OnStateChange;
        }

        if (specialPowerSlotManager != null)
        {
            specialPowerSlotManager.OnSlotUnlocked -= OnSlotUnlocked;
        }
    }

    private void OnSlotUnlocked(PowerSlot slot)
    {
        inventoryPanel.ClosePanel();
        UpdatePowers();

        // The delay runs in unscaled time. Spawned items list the unlocked slots first, so index
        // UnlockedSlotCount - 1 is the newly unlocked portrait; with three unlocked slots that is
        // index 2.
        DOVirtual.DelayedCall(0.2f, () =>
        {
            ReHighlightSlot(spawnedItems[specialPowerSlotManager.UnlockedSlotCount - 1]);
        }, true);
    }

    public override void PopulateWithItems()
    {
        // lockedSlots holds every unlocked slot, in Slots order, with the next locked slot
        // appended when there is one.
        var lockedSlots = specialPowerSlotManager.Slots.Where(t => t.IsUnlocked).ToList();
        var nextSlot = specialPowerSlotManager.NextLockedSlot;
        if (nextSlot != null)
            lockedSlots.Add(nextSlot);
        // Numbering starts at 1 for hotkeys and glyphs: three unlocked slots plus the locked one
        // give indices 1 to 4.
        int index = 1;
        foreach (var powerSlot in lockedSlots)
        {
            var item = Instantiate(itemPrefab, Vector3.zero, Quaternion.identity, content) as SpecialPowerPortrait;
            item.SetSlot(powerSlot);
            item.SetItem(powerSlot.EquippedContent);

            item.GetComponentInChildren<AbstractToggleInstanceForUsable>(true).Setup(powerSlot.MyUsable);
            item.GetComponentInChildren<ToggleInstanceForUsable>(true).AssignHotkeyId("UseSpecialPower", index);
            item.GetComponentInChildren<SpecialPowerGlyph>(true).Setup(index, powerSlot.EnergyTypeToUse);
            item.GetComponentInChildren<SpecialPowerRefreshCountDisplay>(true).Setup(powerSlot.EnergyTypeToUse);
            spawnedItems.Add(item);

            var overlay = Instantiate(overlayPrefab, Vector3.zero, Quaternion.identity, readyOverlayContainer);
            overlay.AssignUsable(powerSlot.MyUsable, powerSlot.EnergyTypeToUse);
            // Overlays live outside the portrait hierarchy, so they copy their portrait's position
            // every frame instead of being laid out with it.
            overlay.followTarget = item.GetComponent<RectTransform>();

            ++index;
        }

        // Navigation is set up after all portraits exist, so it covers the new buttons.
        SetupUnityNavigation();
    }

    public override void DisplayBubbleForHighlightedItem()
    {
        var highlightedPortrait = highlightedItem as SpecialPowerPortrait;
        var bubble = InfoBubble as SpecialPowerInfoBubble;
        bubble.SetTarget(highlightedPortrait.bubbleAnchorPoint.position);
        // The second argument tells the bubble whether the slot is still locked.
        bubble.SetCachedInformation(highlightedPortrait.SpecialPower, !highlightedPortrait.Slot.IsUnlocked);
    }

    public override void ClosePanel(bool instant = false)
    {
        base.ClosePanel(instant);
        equipableItemUpgrader.ClearItem();
        SetPanelExpanded(false, instant);
        RemoveHighlightFromSelectedSlot();
    }

    public override void SelectItem(AbstractSelectableIcon item)
    {
        highlightedItem = item;
        var portrait = highlightedItem as SpecialPowerPortrait;
        // A locked slot goes to the unlocker and returns early, so the base selection and the
        // waiting state apply only to unlocked slots.
        if (!portrait.Slot.IsUnlocked)
        {
            specialSlotUnlocker.HandleUpgradePressed();
            return;
        }

        inventoryPanel.OpenPanelForSlot(portrait);
        // Clears any earlier waiting slot's highlight before marking this one.
        RemoveHighlightFromSelectedSlot();
        WaitingForWeapon = true;
        selectingSlot = portrait;
        selectingSlot.SetPermanentHighlight();

        base.SelectItem(item);
    }

    public void ReHighlightSlot(AbstractSelectableIcon item)
    {
        item.GetComponent<AbstractToggleInstanceForUsable>().Setup((item as SpecialPowerPortrait).Slot.MyUsable);
        RemoveHighlightFromSelectedSlot();
        var narratorBubble = FindObjectOfType<TeacherBubble>();
        // Focus is not moved while an expanded narrator bubble is showing, and with mouse input no
        // button is selected.
        if (narratorBubble != null && narratorBubble.IsExpanded) return;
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

    protected override void AnimatePanel(bool expand, Ease ease, float duration, System.Action callback)
    {
        float desiredWidth = expand ? expandedWidth : standardWidth;
        // Width is tweened through the layout element's minimum width, but SelectableChildren and
        // the open-state event change at once, not when the tween ends.
        DOTween.To(() => layoutElement.minWidth, x => layoutElement.minWidth = x, desiredWidth, duration).SetEase(ease)
            .OnComplete(
                () =>
                {
                    callback?.Invoke();
                });
        SelectableChildren = expand;
        OpenStateEvent(expand);
    }

    public override void CleanUpAllChildren(System.Collections.Generic.List<GameObject> excluding = null)
    {
        base.CleanUpAllChildren(excluding);
        // Overlays sit in their own container, so they are destroyed here alongside the portraits
        // the base class removes.
        foreach (Transform child in readyOverlayContainer)
        {
            Destroy(child.gameObject);
        }
    }
}
