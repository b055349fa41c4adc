/*
 * Inventory panel that lists the usables of one category portrait and lets the player pick one for
 * it. OpenPanelForCategory stores the category, rebuilds the buttons and opens the panel. Picking
 * a button assigns its usable to the category, switches the category toggle on and closes the
 * panel. Usables with any locked IUsableLock component are left out. Any GUI state change
 * collapses the panel, and opening and closing animate the scale of the rect transform.
 */
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class UsableFromCategorySelector : AbstractInventoryPanel
{
    [SerializeField] Transform tweenContainer;

    GUIStateManager guiStateManager;
    BasicPowerCategoryPortrait basicPowerCategoryPortrait;
    BasicPowerCategoryPortrait selectingCategory;
    public bool WaitingForUsable { get; set; }

    public override void GetInfoBubble()
    {
        InfoBubble = GameObjectSingleton<SingletonLookup>.Instance.InstanceOfType<SpecialPowerInfoBubble>();
    }

    protected override void Awake()
    {
        base.Awake();

        basicPowerCategoryPortrait = GetComponentInParent<BasicPowerCategoryPortrait>();

        guiStateManager = GameObjectSingleton<GUIStateManager>.Instance;
        guiStateManager.OnStateChange += OnStateChange;
        // Starts collapsed; OnStateChange ignores the state it is given.
        OnStateChange(GUIState.Base);
    }

    void OnStateChange(GUIState state)
    {
        SetPanelExpanded(false);
    }

    void OnDestroy()
    {
        if (guiStateManager != null)
        {
            guiStateManager.OnStateChange -= OnStateChange;
        }
    }

    public void OpenPanelForCategory(BasicPowerCategoryPortrait category)
    {
        selectingCategory = category;
        UpdateUsables();

        OpenPanel();
    }

    public void UpdateUsables()
    {
        // Old buttons are removed first, so entries from a previously shown category don't remain.
        CleanUpAllChildren();
        PopulateWithItems();
    }

    bool isUsableHidden(Component usable)
    {
        var locks = usable.GetComponents<IUsableLock>();
        // An object with no lock components is shown, while a single locked lock is enough to hide
        // it.
        return locks == null ? false : locks.Any(e => e.IsLocked);
    }

    public override void PopulateWithItems()
    {
        // selectingCategory must already be set, which OpenPanelForCategory does before calling
        // this.
        foreach (var usable in selectingCategory.CurrentCategory.Usables.Where(t => !isUsableHidden(t)))
        {
            var _button = Instantiate(itemPrefab, Vector3.zero, Quaternion.identity, content) as UsableInventoryRepresentation;
            _button.SetUsable(usable);
            spawnedItems.Add(_button);
        }
        
        SetupUnityNavigation();
    }

    public override void DisplayBubbleForHighlightedItem()
    {
        var usableHighlightedItem = highlightedItem as UsableInventoryRepresentation;
        var usableInfoBubble = InfoBubble as SpecialPowerInfoBubble;

        usableInfoBubble.SetTarget(usableHighlightedItem.bubbleAnchorPoint.position);
        usableInfoBubble.SetCachedInformation(usableHighlightedItem.MyUsable);
    }

    public override void ClosePanel(bool instant = false)
    {
        base.ClosePanel(instant);
        SetPanelExpanded(false, instant);
    }

    public override void SelectItem(AbstractSelectableIcon item)
    {
        this.highlightedItem = item;
        var usableHighlightedItem = highlightedItem as UsableInventoryRepresentation;
        // The category receives the usable and its toggle is turned on before the base selection
        // logic runs and the panel closes.
        selectingCategory.SetUsable(usableHighlightedItem.MyUsable);
        selectingCategory.toggle.isOn = true;

        base.SelectItem(item);

        ClosePanel();
    }

    protected override void AnimatePanel(bool expand, Ease ease, float duration, System.Action callback)
    {
        if (expand)
        {
            // The object is activated before growing and is only deactivated in OnComplete after
            // shrinking, so the collapse stays visible.
            SetGameObjectActive(true);
        }

        if (CancelButton != null)
        {
            CancelButton.gameObject.SetActive(expand);
        }

        float width = expand ? expandedWidth : standardWidth;
        float height = expand ? expandedHeight : standardHeight;

        // When width or height is not used, that axis keeps its current scale.
        if (!useWidth)
        {
            width = rectTransform.localScale.x;
        }

        if (!useHeight)
        {
            height = rectTransform.localScale.y;
        }

        // Killing running tweens keeps a quick open-then-close from leaving two scale tweens
        // fighting.
        rectTransform.DOKill();
        rectTransform.DOScale(new Vector2(width, height), duration).SetEase(ease).OnComplete(() =>
        {
            if (!expand)
            {
                SetGameObjectActive(false);
            }

            callback?.Invoke();
        });

        // The open state is reported immediately, not when the tween completes.
        OpenStateEvent(expand);
    }
}
