/*
 * Base for inventory panels that spawn item icons under a content transform, open by resizing
 * their RectTransform, and coordinate highlighting, selection and an info bubble. OpenPanel
 * expands the panel and highlights the first icon. HighlightItem records the highlighted icon, and
 * SelectItem raises OnItemSelected. Subclasses provide population, the info bubble lookup and the
 * bubble display.
 */
using System.Collections.Generic;
using DG.Tweening;
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.UI;

public abstract class AbstractInventoryPanel : AbstractExpandablePanel
{
    [SerializeField] protected bool SelectFirstItemOnOpen = true;
    
    [Header("Size")]
    [SerializeField] protected bool useWidth;
    [ShowIf("useWidth", true)]
    [SerializeField] protected float standardWidth;
    [ShowIf("useWidth", true)]
    [SerializeField] protected float expandedWidth;
    [SerializeField] protected bool useHeight;
    [ShowIf("useHeight", true)]
    [SerializeField] protected float standardHeight;
    [ShowIf("useHeight", true)]
    [SerializeField] protected float expandedHeight;
    
    [Header("Content")]
    [SerializeField]  protected Transform content;
    [SerializeField] protected AbstractSelectableIcon itemPrefab;
    /// <summary>
    /// Holds the icons currently shown. CleanUpAllChildren empties it, and navigation links follow
    /// its order.
    /// </summary>
    protected List<AbstractSelectableIcon> spawnedItems = new List<AbstractSelectableIcon>();
    [SerializeField] protected Button CancelButton;

    [Header("Navigation")]
    [SerializeField] protected bool HorizontalNavigation;

    protected RectTransform rectTransform;
    protected AbstractSelectableIcon highlightedItem;
    public AbstractInfoBubble InfoBubble;

    private bool selectableChildren;
    protected bool allowedToFocus = true;

    protected InputInformation inputInformation;
    
    public List<AbstractSelectableIcon> SpawnedItems => spawnedItems;
    
    public bool SelectableChildren
    {
        get => selectableChildren;
        // Only icons already in spawnedItems are updated, and each one has Deselect called
        // whatever the new value is.
        set
        {
            selectableChildren = value;
            foreach (var item in spawnedItems)
            {
                item.Selectable = selectableChildren;
                item.Deselect();
            }
        }
    }

    public event System.Action<AbstractSelectableIcon> OnItemSelected;

    protected virtual void Awake()
    {
        inputInformation = GameObjectSingleton<InputInformation>.Instance;
        // AnimatePanel resizes this RectTransform without a null check, so the component must be
        // on the same object.
        rectTransform = GetComponent<RectTransform>();
        GetInfoBubble();
    }

    protected virtual void Start()
    {
        
    }

    public abstract void PopulateWithItems();
    public void FocusOnWindow()
    {
        if (allowedToFocus)
        {
            OpenPanel();
        }
    }

    public virtual void OpenPanel()
    {
        highlightedItem = null;
        // When the panel is already open there is no expansion callback to wait for, so the first
        // item is highlighted after a fixed 0.1 second delay. Otherwise it is highlighted from the
        // callback passed to SetPanelExpanded.
        if (IsExpanded)
        {
            DOVirtual.DelayedCall(0.1f, () =>
            {
                HighlightFirstItem();
            });
        }
        else
        {
            SetPanelExpanded(true, false, () =>
            {
                HighlightFirstItem();
            });
        }

        
        // This runs synchronously, before either deferred highlight, so the icons are already
        // selectable when HighlightFirstItem runs.
        SelectableChildren = true;
    }

    public virtual void ClosePanel(bool instant = false)
    {
        // The base version only disables icon selection; it does not collapse the panel.
        SelectableChildren = false;
    }

    public virtual void HighlightFirstItem()
    {
        if (!SelectFirstItemOnOpen) return; 
        ForceHighlightItem(0);
    }

    public virtual void ForceHighlightItem(int index)
    {
        // Does nothing while collapsed, while the mouse is in use, or for an index outside
        // spawnedItems, so an empty panel is a no-op.
        if (IsExpanded && !GameObjectSingleton<InputInformation>.Instance.UsingMouse && index >= 0 && index < spawnedItems.Count) 
        {
            spawnedItems[index].MyButton.Select(); 
        }
    }

    public virtual void HighlightItem(AbstractSelectableIcon item)
    {
        highlightedItem = item;
        DisplayBubbleForHighlightedItem();
    }

    public virtual void SelectItem(AbstractSelectableIcon item)
    {
        OnItemSelected?.Invoke(item);
        if (InfoBubble != null)
        {
            InfoBubble.Hide();
        }
    }

    public virtual void DeselectItem()
    {
        if (highlightedItem != null)
        {
            highlightedItem.ShowSelection(false);
        }
        highlightedItem = null;
        if (InfoBubble != null)
        {
            InfoBubble.Hide();
        }
    }

    public virtual void CleanUpAllChildren(List<GameObject> excluding = null)
    {
        foreach (Transform child in content)
        {
            // Excluded children survive, but spawnedItems is cleared entirely, so they are no
            // longer tracked. Destroy defers removal to the end of the frame.
            if (excluding == null || !excluding.Contains(child.gameObject))
            {
                Destroy(child.gameObject);
            }
        }
        spawnedItems.Clear();
    }

    public abstract void DisplayBubbleForHighlightedItem();

    public abstract void GetInfoBubble();
    
    protected override void AnimatePanel(bool expand, Ease ease, float duration, System.Action callback)
    {
        if (expand)
        {
            SetGameObjectActive(true);
        }

        if (CancelButton != null)
        {
            CancelButton.gameObject.SetActive(expand);
        }

        // With useWidth on, standardWidth 300 and expandedWidth 500, expanding tweens the width to
        // 500. With the flag off, that axis keeps its current size.
        float width = expand ? expandedWidth : standardWidth;
        float height = expand ? expandedHeight : standardHeight;

        if (!useWidth) width = rectTransform.sizeDelta.x;
        if (!useHeight) height = rectTransform.sizeDelta.y;

        rectTransform.DOKill();
        // Unlike the fading and background panels, this tween does not pass ignoreTimeScale to
        // SetUpdate.
        rectTransform.DOSizeDelta(new Vector2(width, height), duration).SetEase(ease).OnComplete(() =>
        {
            // Deactivation waits for the shrink to finish so the collapse stays visible.
            if (!expand)
            {
                SetGameObjectActive(false);
            }

            callback?.Invoke();
        });
        OpenStateEvent(expand);
    }

    protected virtual void SetupUnityNavigation()
    {
        for (int i = 0; i < spawnedItems.Count; i++)
        {
            Navigation navigation = new Navigation()
            {
                mode = Navigation.Mode.Explicit,
            };

            // Builds a straight chain without wrap-around: the first item has no previous link and
            // the last has no next link.
            if (!HorizontalNavigation)
            {
                if (i > 0)
                {
                    navigation.selectOnUp = spawnedItems[i - 1].MyButton;
                }
                if (i < spawnedItems.Count - 1)
                {
                    navigation.selectOnDown = spawnedItems[i + 1].MyButton;
                }
            }
            else
            {
                if (i > 0)
                {
                    navigation.selectOnLeft = spawnedItems[i - 1].MyButton;
                }
                if (i < spawnedItems.Count - 1)
                {
                    navigation.selectOnRight = spawnedItems[i + 1].MyButton;
                }
            }

            spawnedItems[i].MyButton.navigation = navigation;
        }
    }
}
