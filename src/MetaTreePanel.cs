/*
 * Panel showing a run specialization's unlock tree, with one toggle per specialization and one
 * node per initial and unlockable object. Awake closes the panel at once unless a MenuUnlockShow
 * object exists. In that case it opens a summary mode that replays the recently earned unlocks.
 * OpenWithCallback opens the normal mode with confirm and cancel. OpenPanel subscribes to
 * specialization changes and rebuilds the toggles, which calls SelectSpecialization to rebuild the
 * nodes; ClosePanel and OnDestroy remove the subscriptions.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public sealed class MetaTreePanel : AbstractFadingInventoryPanel
{
    /// <summary>
    /// Input button names read in Update to step to the neighbouring specialization toggle.
    /// </summary>
    private const string selectLeftPathButton = "SelectLeftPath";
    private const string selectRightPathButton = "SelectRightPath";
    public List<MetaTreePathToggle> SpawnedToggles => spawnedToggles;


    [SerializeField]
    private UnityEngine.UI.ScrollRect scrollRect;
    [SerializeField]
    private GameObject chaosDescriptionObject;

    [Header("Summary Mode")]
    [SerializeField]
    private GameObject standardTitle;

    [SerializeField]
    private GameObject summaryTitle;

    [SerializeField]
    private Image background;

    [SerializeField]
    private Image barBackground;

    [SerializeField]
    private Color summaryColor;
    /// <summary>
    /// Captured in Awake before summary mode recolors the background, so OpenWithCallback can
    /// restore it.
    /// </summary>
    private Color originalBackgroundColor;

    [Header("Specialization Toggles")]
    [SerializeField]
    private RunSpecializationList runSpecializationList;

    [SerializeField]
    private ToggleGroup toggleGroup;

    [SerializeField]
    private MetaTreePathToggle togglePrefab;
    [SerializeField]
    private Transform toggleContainer;

    [SerializeField]
    private float tutorialDelay = 0.5f;

    [Header("Buttons")]
    [SerializeField]
    private GameObject confirmButton;

    [SerializeField]
    private GameObject cancelButton;

    [SerializeField]
    private GameObject changePagesContainer;

    public MetaTreePathToggle SelectedToggle { get; set; }

    private RunSpecialization runSpecialization;
    private RunSpecializationSelection runManager;
    private TutorialManager tutorialManager;
    private readonly List<MetaTreePathToggle> spawnedToggles = new List<MetaTreePathToggle>();
    private DefaultControllerButtonSelector buttonSelector;

    /// <summary>
    /// Invoked once by HandleConfirmButton and then cleared.
    /// </summary>
    System.Action OnStartClick;

    public bool Confirmed;


    public override void GetInfoBubble()
    {
        InfoBubble = FindObjectOfType<EncyclopediaInfoBubble>();
    }
    protected override void Awake()
    {
        base.Awake();
        // runManager and buttonSelector are fetched before the early close because ClosePanel uses
        // both.
        runManager = GameObjectSingleton<RunSpecializationSelection>.Instance;
        originalBackgroundColor = background.color;
        buttonSelector = GameObjectSingleton<DefaultControllerButtonSelector>.Instance;
        MenuUnlockShow menuUnlockShow = FindObjectOfType<MenuUnlockShow>();
        if (menuUnlockShow == null)
        {
            ClosePanel(true);
            return;
        }
        OpenSummaryMode(menuUnlockShow);
    }

    private void OnDestroy()
    {
        if (tutorialManager != null)
        {
            tutorialManager.OnSpecTutorialComplete -= SnapToHighestUnlock;
        }
        if (runManager != null)
        {
            runManager.OnSpecializationChanged -= SelectSpecialization;
        }
    }

    public void OpenSummaryMode(MenuUnlockShow menuUnlockShow)
    {
        background.color = summaryColor;
        barBackground.enabled = false;
        confirmButton.SetActive(true);
        cancelButton.SetActive(false);
        if (buttonSelector != null)
        {
            buttonSelector.Disablers.Add(this);
        }
        EventSystem.current.SetSelectedGameObject(null);

        toggleContainer.gameObject.SetActive(false);

        OpenPanel();

        // Relies on OpenPanel having just built the nodes and set runSpecialization. Initials come
        // first in spawnedItems, hence the Initials offset. With 1 initial, 10 unlockables,
        // startingLevel 3 and finishingLevel 5: highest is clamp(3, 0, 9) = 3, and the range runs
        // from 3 to 4.
        int _highestLevel = Mathf.Clamp(menuUnlockShow.finishingLevel - 2, 0, runSpecialization.Unlockables.Length - 1);
        StartShowingRecentUnlocks(menuUnlockShow.startingLevel - 1 + runSpecialization.Initials.Length, _highestLevel + runSpecialization.Initials.Length);

        standardTitle.SetActive(false);
        summaryTitle.SetActive(true);

        changePagesContainer.SetActive(false);

        Destroy(menuUnlockShow.gameObject);
    }


    public void OpenWithCallback(System.Action _OnStartClick)
    {
        OnStartClick = _OnStartClick;
        background.color = originalBackgroundColor;
        barBackground.enabled = true;
        confirmButton.SetActive(true);
        cancelButton.SetActive(true);
        changePagesContainer.SetActive(true);

        toggleContainer.gameObject.SetActive(true);


        OpenPanel();

        standardTitle.SetActive(true);
        summaryTitle.SetActive(false);
    }

    public override void OpenPanel()
    {
        base.OpenPanel();

        Confirmed = false;
        // Subscribes on every open while ClosePanel unsubscribes, so opens and closes must pair up
        // or the handler runs more than once.
        runManager.OnSpecializationChanged += SelectSpecialization;

        GenerateToggles();
    }


    public void CleanUpToggles()
    {
        foreach (Transform child in toggleContainer)
        {
            // Destroy takes effect at the end of the frame, so the old toggles still exist this
            // frame even though the list is emptied at once.
            Destroy(child.gameObject);
        }
        spawnedToggles.Clear();
    }

    public void GenerateToggles()
    {
        CleanUpToggles();

        RunSpecialization[] specializations = runSpecializationList.Objects<RunSpecialization>();
        int index = 0;

        foreach (RunSpecialization role in specializations)
        {
            MetaTreePathToggle toggle = Instantiate(togglePrefab, Vector3.zero, Quaternion.identity, toggleContainer);
            toggle.SetSpecialization(role, toggleGroup);

            if (role == runManager.CurrentRunSpecialization)
            {
                toggle.StartIsOn = true;
            }

            // Position in spawnedToggles, which Update uses to find the neighbours.
            toggle.Index = index;

            spawnedToggles.Add(toggle);
            index++;
        }

        SelectSpecialization(runManager.CurrentRunSpecialization);
    }


    public void SelectSpecialization(RunSpecialization _runSpecialization)
    {
        if (_runSpecialization == null)
        {
            return;
        }
        // PopulateWithItems reads the current specialization from the run manager again, so the
        // nodes follow that value. The argument is only used for the null check and the chaos
        // description.
        runSpecialization = _runSpecialization;

        CleanUpAllChildren();
        PopulateWithItems();

        // Snapping only happens in normal mode; in summary mode the container is hidden and the
        // unlock routine drives the scroll.
        if (toggleContainer.gameObject.activeInHierarchy)
        {
            CheckForSnapToHighestUnlock();
        }

        chaosDescriptionObject.SetActive(_runSpecialization is ChaosRunSpecialization);
    }


    public override void PopulateWithItems()
    {
        standardTitle.SetActive(true);
        summaryTitle.SetActive(false);

        RunSpecializationSelection runManager = GameObjectSingleton<RunSpecializationSelection>.Instance;
        runSpecialization = runManager.CurrentRunSpecialization;
        // Numbering starts so that the first unlockable always reads 2. With 1 initial the initial
        // reads 1; with 2 initials they read 0 and 1.
        int levelNeeded = 2 - runSpecialization.Initials.Length;

        List<ScriptableObject> _objects = new List<ScriptableObject>();

        _objects.AddRange(runSpecialization.Initials);
        _objects.AddRange(runSpecialization.Unlockables);

        foreach (ScriptableObject _object in _objects)
        {
            MetaTreeNode spawnedItem = Instantiate(itemPrefab, Vector3.zero, Quaternion.identity, content) as MetaTreeNode;

            spawnedItem.ApplyItem(_object, runSpecialization, levelNeeded);
            spawnedItems.Add(spawnedItem);

            if (runSpecialization.IsInitial(_object))
            {
                spawnedItem.TrySetAsStartingItem();
            }

            levelNeeded++;
        }

        // Only the first node loses its connection lines.
        if (spawnedItems.Count > 0)
        {
            (spawnedItems[0] as MetaTreeNode).SetAsFirstNode();
        }

        SetupUnityNavigation();
    }

    public void CheckForSnapToHighestUnlock()
    {
        // If the tutorial is not done, the snap waits for its completion event; removing the
        // handler before adding it keeps a single subscription.
        if (TutorialManager.IsSpecTutorialComplete)
        {
            SnapToHighestUnlock();
        }
        else
        {
            tutorialManager = GameObjectSingleton<TutorialManager>.Instance;
            tutorialManager.OnSpecTutorialComplete -= SnapToHighestUnlock;
            tutorialManager.OnSpecTutorialComplete += SnapToHighestUnlock;
        }
    }

    public void SnapToHighestUnlock()
    {
        if (tutorialManager != null)
        {
            tutorialManager.OnSpecTutorialComplete -= SnapToHighestUnlock;
        }

        // Level 1 maps to node 0, and the index is clamped to the node range: level 20 with 12
        // nodes gives 11.
        int index = Mathf.Clamp(runManager.CurrentRunSpecialization.CurrentLevel - 1, 0, spawnedItems.Count - 1);

        TweenCallback _delayAction = () =>
        {
            // With a joystick, selecting the node's button scrolls through MetaTreeNodeButton;
            // otherwise the panel scrolls directly.
            if (inputInformation.UsingJoystick)
            {
                spawnedItems[index].MyButton.Select();
            }
            else
            {
                SnapToNode(spawnedItems[index]);
            }

        };
        DOVirtual.DelayedCall(0.1f, _delayAction, true).SetUpdate<Tween>(false);
    }


    public void SnapToNode(AbstractSelectableIcon icon)
    {
        // Tweens over 0.2 s to the normalized scroll position that brings the icon into view.
        scrollRect.DONormalizedPos(scrollRect.GetSnapToPositionToBringChildIntoView(icon.GetComponent<RectTransform>()), 0.2f).SetEase(Ease.OutCubic);
    }


    public override void DisplayBubbleForHighlightedItem()
    {
        MetaTreeNode node = highlightedItem as MetaTreeNode;

        EncyclopediaInfoBubble encBubble = InfoBubble as EncyclopediaInfoBubble;
        encBubble.SetTarget(node.bubbleAnchorPoint.position);
        encBubble.CacheEncyclopediaEntry(node.MyObject as IEncyclopediaEntry, false);
        encBubble.SetCachedTrackingPoint(node.bubbleAnchorPoint);
        encBubble.SetCachedShowTypeBadge();

        // Uses the same rule as a node's locked state, so the bubble marks as locked every node
        // that is neither available nor initial.
        if (!runSpecialization.IsAvailable(node.MyObject) && !runSpecialization.IsInitial(node.MyObject))
        {
            encBubble.SetCachedForcedLock(1);
        }
    }

    public override void HandleCancelButton()
    {
        ClosePanel();
    }
    public void HandleConfirmButton()
    {
        // Confirmed is already true while ClosePanel runs; the callback fires at most once and is
        // then dropped.
        Confirmed = true;
        ClosePanel();

        if (OnStartClick != null)
        {
            OnStartClick?.Invoke();
        }
        OnStartClick = null;
    }


    public override void ClosePanel(bool instant = false)
    {
        base.ClosePanel(instant);

        if (buttonSelector != null)
        {
            // Removes the disabler that summary mode added, then lets the selector pick a default
            // again.
            buttonSelector.Disablers.Remove(this);
            buttonSelector.CheckForDefaultSelection();
        }

        if (runManager != null)
        {
            runManager.OnSpecializationChanged -= SelectSpecialization;
        }
        SetPanelExpanded(false, instant);
    }
    /// <summary>
    /// Left empty, so a node's Select only records nothing here beyond the node's own highlight.
    /// </summary>
    public override void SelectItem(AbstractSelectableIcon item)
    {
    }

    private void Update()
    {
        if (IsExpanded)
        {
            // Steps by Index to the neighbouring toggle; a non-interactable neighbour blocks the
            // move, and SelectedToggle must be set while the panel is expanded.
            if (inputInformation.GetButtonDown(selectLeftPathButton) && SelectedToggle.Index > 0 && spawnedToggles[SelectedToggle.Index - 1].MyToggle.interactable)
            {
                spawnedToggles[SelectedToggle.Index - 1].SelectToggle();
            }
            if (inputInformation.GetButtonDown(selectRightPathButton) && SelectedToggle.Index < spawnedToggles.Count - 1 && spawnedToggles[SelectedToggle.Index + 1].MyToggle.interactable)
            {
                spawnedToggles[SelectedToggle.Index + 1].SelectToggle();
            }
        }
    }


    private void StartShowingRecentUnlocks(int startingIndex, int finishingIndex)
    {
        List<MetaTreeNode> nodes = new List<MetaTreeNode>();

        // The finishing index is inclusive, so 3 to 4 covers nodes 3 and 4; their fills are hidden
        // up front and revealed later in turn.
        for (int i = startingIndex; i < finishingIndex + 1; i++)
        {
            MetaTreeNode node = spawnedItems[i] as MetaTreeNode;
            node.SetVisuallyLocked();
            nodes.Add(node);
        }

        StartCoroutine(UnlockingRoutine(nodes));
    }

    IEnumerator UnlockingRoutine(List<MetaTreeNode> nodes)
    {
        // Starts scrolled to the normalized origin and waits one frame before measuring where the
        // first node sits.
        scrollRect.normalizedPosition = Vector2.zero;

        yield return null;

        float delay = 0.5f;
        WaitForSeconds delayTimer = new WaitForSeconds(delay);

        scrollRect.DONormalizedPos(scrollRect.GetSnapToPositionToBringChildIntoView(nodes[0].GetComponent<RectTransform>()), 0.5f).SetEase(Ease.OutCubic);

        yield return delayTimer;

        // Each node fades in over 0.5 s while the view scrolls to it, then the routine waits 0.5
        // s. Three nodes take about 2 s after the first frame, counting the opening half-second
        // scroll.
        while (nodes.Count > 0)
        {
            MetaTreeNode node = nodes[0];
            node.PlayUnlockingAnimation(delay);
            scrollRect.DONormalizedPos(scrollRect.GetSnapToPositionToBringChildIntoView(node.GetComponent<RectTransform>()), 0.5f).SetEase(Ease.OutCubic);
            yield return delayTimer;
            nodes.RemoveAt(0);
        }
    }
}
