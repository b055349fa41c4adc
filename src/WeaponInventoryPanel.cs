/*
 * Grid panel that lists unequipped weapons for one character and lets the player equip, repair or
 * scrap them. OpenPanelForCharacter remembers the character, builds sorted pages and shows the
 * first page. PopulateWithItems spawns one representation per slot and then links gamepad
 * navigation to the sell-all buttons after a short delay. Highlighting a card marks it as seen and
 * hands it to the scrapper. Selecting either starts a repair or moves the weapon onto the
 * character's portrait and closes the panel. ClosePanel also runs when the GUI state changes to
 * anything other than NORMAL, and it clears the scrapper and the remembered character.
 */
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class WeaponInventoryPanel : AbstractGridInventoryPanel
{
    #region Fields

    [SerializeField]
    private Inventory inventory;

    [SerializeField]
    GameObject sellButtonContainer;

    [SerializeField]
    private GameObject ribbonObject;

    private CharacterBehaviour selectingCharacterBehaviour;

    /// <summary>
    /// Recomputed on every read by scanning the character panel's spawned portraits; FirstOrDefault
    /// yields null when no portrait refers to selectingCharacterBehaviour, for example after
    /// ClosePanel has cleared it.
    /// </summary>
    private CharacterPortrait selectingCharacterPortrait => characterPanel.SpawnedItems.Select(t => t as CharacterPortrait).FirstOrDefault(t => t.CharacterReference == selectingCharacterBehaviour);

    [SerializeField]
    private NewItemBadge newItemBadge;

    private GUIStateManager guiStateManager;

    private WeaponScrapper weaponScrapper;

    private CharacterPanel characterPanel;

    private WeaponRepairer weaponRepairer;

    [SerializeField]
    private Button[] sellAllButtons;

    private Tween sellButtonSetupTween;

    #endregion

    #region Properties

    public override void GetInfoBubble()
    {
        InfoBubble = GameObjectSingleton<SingletonLookup>.Instance.InstanceOfType<CharacterInfoBubble>();
    }

    #endregion

    #region Initializastion

    protected override void Awake()
    {
        base.Awake();

        weaponScrapper = GameObjectSingleton<SingletonLookup>.Instance.InstanceOfType<WeaponScrapper>();
        weaponRepairer = GameObjectSingleton<SingletonLookup>.Instance.InstanceOfType<WeaponRepairer>();
        characterPanel = GameObjectSingleton<SingletonLookup>.Instance.InstanceOfType<CharacterPanel>();
    }

    protected override void Start()
    {
        base.Start();

        guiStateManager = GameObjectSingleton<GUIStateManager>.Instance;

        guiStateManager.OnStateChange += OnStateChange;

        // Closing instantly at start makes the panel begin collapsed, with no animation.
        ClosePanel(true);
    }

    private void OnDestroy()
    {
        // guiStateManager is only set in Start, so it is still null if the object is destroyed
        // before Start ran.
        if (guiStateManager != null)
        {
            guiStateManager.OnStateChange -= OnStateChange;
        }
    }

    private void OnStateChange(GUIState state)
    {
        if (state != GUIState.NORMAL)
            ClosePanel(false);
    }

    #endregion

    #region Methods

    public void OpenPanelForCharacter(CharacterPortrait character, bool forceRefresh = true)
    {
        // The character is stored before the early return, so calling this on an open panel
        // without forceRefresh still retargets equipping and the bubble comparison to the new
        // character.
        this.selectingCharacterBehaviour = character.CharacterReference;

        if (IsExpanded && !forceRefresh)
            return;

        // Only unequipped items are listed; GeneratePagesData then keeps only the weapons.
        IEquipable[] itemsInInventory = inventory.EquipablesInInventory.Where(t => !t.IsEquipped).ToArray();

        GeneratePagesData(itemsInInventory);
        pageIndex = 0;

        ribbonObject.SetActive(true);

        DisplayCurrentPage();
    }

    protected override void GeneratePagesData(IEquipable[] items)
    {
        // Slots per page: for example, 4 columns and 2 rows give 8.
        int itemCount = collums * maxRows;

        // The leading null becomes the first slot of page one. SelectItem with a null Weapon skips
        // the repair branch, detaches the current weapon and assigns nothing, so this slot works
        // as an unequip card.
        List<IEquipable> newList = new List<IEquipable>
        {
            null,
        };

        // Repaired weapons come first, then higher rarity index, then higher level; anything that
        // is not an InventoryWeapon is dropped.
        var sortedInventory = items.OfType<InventoryWeapon>()
        .OrderByDescending(w => w.IsRepaired ? 1 : 0)
        .ThenByDescending(w => w.BuildInformation.WeaponType.Rarity.Index)
        .ThenByDescending(w => w.BuildInformation.Level)
        .Select(w => w as IEquipable)
        .ToList();

        newList.AddRange(sortedInventory);

        pages = newList.SplitList(itemCount);

        // With the null slot counted, 8 slots and 8 weapons make 9 entries, which is more than one
        // page, so the page buttons are shown.
        navigationButtons.SetActive(pages.Count > 1);
    }

    public override void PopulateWithItems()
    {
        foreach (var item in pages[pageIndex])
        {
            InventoryWeapon inventoryWeapon = item as InventoryWeapon;

            InventoryWeaponRepresentation representation = Instantiate(itemPrefab, Vector3.zero, Quaternion.identity, content) as InventoryWeaponRepresentation;
            representation.ApplyWeapon(inventoryWeapon);
            // The new-item flag comes from the badge's list; HighlightItem clears it.
            representation.SetAsNew(newItemBadge.NewItems.Contains(inventoryWeapon));
            spawnedItems.Add(representation);
        }

        SetupUnityNavigation();

        SetupSellButtonNavigation();
    }

    private void SetupSellButtonNavigation()
    {
        // Killing the pending call keeps a callback from an earlier page from running against
        // cards that were replaced.
        sellButtonSetupTween?.Kill();

        // The wiring runs 0.05 s later, after SetupUnityNavigation has already set the cards'
        // navigation, so these changes are applied on top of it; the false argument makes the
        // delay follow the game's time scale.
        sellButtonSetupTween = DOVirtual.DelayedCall(0.05f, () =>
        {
            // this is pretty fragile, but it is not fun when this breaks
            Button activeSellAllButton = sellAllButtons.FirstOrDefault(t => t.gameObject.activeSelf);
            // we want the sell all button on the left to connect only to top row
            if (activeSellAllButton != null)
            {
                for (int i = 0; i < spawnedItems.Count; i++)
                {
                    if (i % 2 == 0 || i % 2 == 0)
                    {
                        AbstractSelectableIcon item = spawnedItems[i];
                        // Navigation is a struct, so it is copied, changed and assigned back;
                        // changing only the copy would leave the button unchanged.
                        Navigation itemNavigation = item.MyButton.navigation;
                        itemNavigation.selectOnLeft = activeSellAllButton;
                        item.MyButton.navigation = itemNavigation;
                    }
                }
            }

            // we want the sell all button on the right to connect to the FIRST card
            foreach (Button sellNavigation in sellAllButtons)
            {
                Navigation navigation = sellNavigation.navigation;
                // Every sell-all button, active or not, points right to the first spawned card,
                // which on page one is the unequip slot.
                navigation.selectOnRight = spawnedItems[0].MyButton;
                sellNavigation.navigation = navigation;
            }
        }, false);
    }

    public override void DisplayBubbleForHighlightedItem()
    {
        InventoryWeaponRepresentation representation = highlightedItem as InventoryWeaponRepresentation;
        CharacterInfoBubble bubble = InfoBubble as CharacterInfoBubble;

        bubble.SetTarget(representation.bubbleAnchorPoint.position);

        bubble.SetCachedInformation(representation.Weapon);
        // The comparison uses the weapon the panel's character currently has equipped, so that
        // portrait must still resolve here.
        bubble.SetCachedWeaponComparison(selectingCharacterPortrait.EquippedWeapon);
    }

    public override void SelectItem(AbstractSelectableIcon item)
    {
        highlightedItem = item;

        var representation = highlightedItem as InventoryWeaponRepresentation;

        // Picking an unrepaired weapon starts a repair instead of equipping it, and the panel
        // stays open.
        if (representation.Weapon != null && !representation.Weapon.IsRepaired)
        {
            TryToRepairSelection();
            return;
        }

        CharacterPortrait characterPortrait = selectingCharacterPortrait;
        // The old weapon is detached first, the chosen one is then assigned to the character, and
        // the portrait is refreshed to show the change.
        characterPortrait.EquippedWeapon?.Detach();
        representation.Weapon?.Assign(characterPortrait.CharacterReference);
        characterPortrait.UpdateWeapon();

        base.SelectItem(item);

        ClosePanel(false);
    }

    protected override void AnimatePanel(bool expand, Ease ease, float duration, System.Action callback)
    {
        base.AnimatePanel(expand, ease, duration, callback);

        // The sell buttons follow the expand flag at once, not when the animation ends.
        sellButtonContainer.SetActive(expand);
    }

    public override void ClosePanel(bool instant = false)
    {
        base.ClosePanel(instant);

        sellButtonSetupTween?.Kill();
        weaponScrapper.ClearItem();

        SetPanelExpanded(false, instant);

        // have to set selectable to highlighted due to deselecting the panel
        CharacterPortrait selectingCharacterRef = selectingCharacterPortrait;
        if (selectingCharacterRef != null)
        {
            // The portrait is captured in a local before selectingCharacterBehaviour is cleared
            // below, because the property would return null afterwards; the re-highlight happens
            // 0.1 s later.
            DOVirtual.DelayedCall(0.1f, () => characterPanel.ReHighlightCharacter(selectingCharacterRef));
        }

        selectingCharacterBehaviour = null;

        ribbonObject.SetActive(false);
    }

    public void TryToRepairSelection()
    {
        if (highlightedItem != null)
        {
            InventoryWeaponRepresentation representation = highlightedItem as InventoryWeaponRepresentation;
            // Only unrepaired weapons go to the repairer, and a null highlightedItem is ignored.
            if (!representation.Weapon.IsRepaired)
            {
                weaponRepairer.RepairWeapon(representation);
            }
        }
    }

    public override void HighlightItem(AbstractSelectableIcon item)
    {
        base.HighlightItem(item);

        var itemRepresentation = item as InventoryWeaponRepresentation;
        // Highlighting counts as seeing the weapon, and the scrapper always holds the last
        // highlighted card until ClosePanel clears it.
        newItemBadge.RemoveItem(itemRepresentation.Weapon);
        itemRepresentation.SetAsNew(false);
        weaponScrapper.SetItem(itemRepresentation);
    }

    public void RefreshInventory()
    {
        // The portrait is read before ClosePanel clears the character reference; reopening with
        // the default forceRefresh rebuilds the pages from the current inventory.
        CharacterPortrait portrait = selectingCharacterPortrait;
        ClosePanel(false);
        OpenPanelForCharacter(portrait);
    }

    #endregion
}
