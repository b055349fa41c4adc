/*
 * Shows a badge while an inventory holds items added by non-system adds that have not been cleared
 * yet. Items leave the list when they are removed from the inventory or passed to RemoveItem. The
 * badge is hidden while the watched panel is expanded. Going to the game clears the list and hides
 * the badge.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Serialization;

public class NewItemBadge : MonoBehaviour
{
    [SerializeField]
    private Inventory inventory;
    [SerializeField]
    private AbstractExpandablePanel panelThatHides;

    private GUIStateManager guiStateManager;
    private List<IEquipable> newItems;
    private bool temporaryHide;

    public List<IEquipable> NewItems
    {
        get => newItems;
        set => newItems = value;
    }
    private void Start()
    {
        guiStateManager = GameObjectSingleton<GUIStateManager>.Instance;
        guiStateManager.OnStateChange += OnStateChange;

        newItems = new List<IEquipable>();

        if (panelThatHides != null)
        {
            panelThatHides.OnOpenStateChanged += OnPanelOpenStateChanged;
        }

        // Deactivating the object does not remove the inventory and panel subscriptions, so later
        // events still reach CheckIfVisible and can show the badge again.
        ForceHide();
        ListenForNewItems();
    }
    private void OnDestroy()
    {
        RemoveNewItemListener();
        
        if (guiStateManager != null) {
            guiStateManager.OnStateChange -= OnStateChange;
        }

        if (panelThatHides != null)
        {
            panelThatHides.OnOpenStateChanged -= OnPanelOpenStateChanged;
        }
    }

    private void OnStateChange(GUIState state)
    {
        if (state == GUIState.GoingToGame)
        {
            ForceHide();
        }
    }

    void ForceHide()
    {
        newItems.Clear();
        gameObject.SetActive(false);
    }

    private void ListenForNewItems()
    {
        // Unsubscribes first so that a repeated call never subscribes the handlers twice.
        RemoveNewItemListener();
        inventory.ItemRemoved += ItemRemoved;
        inventory.ItemAdded += ItemAdded;
    }

    private void ItemRemoved(IEquipable item)
    {
        RemoveItem(item);
    }

    private void RemoveNewItemListener()
    {
        if (inventory != null)
        {
            inventory.ItemAdded -= ItemAdded;
            inventory.ItemRemoved -= ItemRemoved;
        }
    }

    public void RemoveItem(IEquipable item)
    {
        newItems.Remove(item);
        CheckIfVisible();
    }

    private void ItemAdded(IEquipable item, bool systemAdd)
    {
        // System adds still re-check visibility, but they never mark the item as new.
        if (!systemAdd)
        {
            newItems.Add(item);
        }
        CheckIfVisible();
    }

    private void OnPanelOpenStateChanged(bool expanded)
    {
        // The list is kept while the panel is expanded, so closing the panel brings the badge back
        // if new items remain.
        temporaryHide = expanded;
        CheckIfVisible();
    }

    private void CheckIfVisible()
    {
        // For example, with two new items and the panel closed the badge shows, and with the panel
        // open it stays hidden.
        gameObject.SetActive(!temporaryHide && newItems.Count != 0);
    }
}
