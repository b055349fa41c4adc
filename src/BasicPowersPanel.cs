/*
 * Shows the player's basic powers as a row of portraits while the GUI is in the Game state, and
 * hides them in every other state. Awake subscribes to the GUI state manager. On each state change
 * the panel either resets all child toggles and closes, or re-finds the categories, opens and
 * rebuilds its portraits. Portraits are built in the order of categoryIds, and each gets a 1-based
 * index for its hotkey and glyph. Start closes the panel instantly and only then lets OnEnable
 * replay the current state.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class BasicPowersPanel : AbstractInventoryPanel
{
    #region VARIABLES ================================================================
    [SerializeField]
    UsableCategory[] categories = null;
    [SerializeField]
    string[] categoryIds = null;

    [SerializeField]
    LayoutGroup layoutGroup = null;

    GUIStateManager guiStateManager = null;
    /// <summary>
    /// Stays false until Start has run. Unity calls OnEnable before Start on the first activation,
    /// so that first call is skipped.
    /// </summary>
    bool hasSetUp = false;
    #endregion ===========================================================================


    #region MONOBEHAVIOUR ================================================================

    protected override void Start()
    {
        base.Start();
        // Closing with instant set to true hides the panel at startup without playing the close
        // animation.
        ClosePanel(true);

        hasSetUp = true;
    }

    void OnEnable()
    {
        if(hasSetUp == false)
        {
            return;
        }
        // Replays the current GUI state so a re-enabled panel matches it.
        OnStateChange(guiStateManager.CurrentState);
    }
    #endregion ===========================================================================

    #region GETTINGS =====================================================================

    void GetCategories()
    {
        // Keeps only the UsableCategory objects whose Id appears in categoryIds. The array is in
        // scene-search order, not id order, so PopulateWithItems restores the id order.
        categories = FindObjectsOfType<UsableCategory>().Where(t => categoryIds.Contains(t.Id)).ToArray();
    }

    #endregion ===========================================================================

    #region INHERITANCE ==================================================================

    public override void GetInfoBubble()
    {
        InfoBubble = SingletonLookup.Instance.InstanceOfType<SpecialPowerInfoBubble>();
    }

    protected override void Awake()
    {
        base.Awake();

        guiStateManager = GUIStateManager.Instance;
        // The subscription lives from Awake until OnDestroy removes it.
        guiStateManager.OnStateChange += OnStateChange;
    }

    public override void OpenPanel()
    {
        base.OpenPanel();
        SetPanelExpanded(true);
    }

    void OnStateChange(GUIState state)
    {
        bool isGame = state == GUIState.Game;
        // Items in the panel may take focus only during the Game state.
        allowedToFocus = isGame;
        if(isGame == false)
        {
            // reset toggles

            AbstractToggleInstanceForUsable[] toggles = GetComponentsInChildren<AbstractToggleInstanceForUsable>(true);
            foreach (AbstractToggleInstanceForUsable toggleAbility in toggles)
            {
                toggleAbility.Toggle.isOn = false;
                toggleAbility.ForceRefresh();
            }
            ClosePanel();
            return;
        }
        // Categories are searched again on every entry into the Game state.
        GetCategories();
        OpenPanel();
        UpdatePowers();
    }

    void OnDestroy()
    {
        if(guiStateManager != null)
        {
            guiStateManager.OnStateChange -= OnStateChange;
        }
    }

    public void UpdatePowers()
    {
        CleanUpAllChildren();
        PopulateWithItems();
    }

    public override void PopulateWithItems()
    {
        // Indices start at 1 and advance only for categories that are found. For example, with ids
        // ["a","x","b"] and no category "x", "a" gets 1 and "b" gets 2. Two categories sharing one
        // Id each get their own index.
        int i = 1;
        foreach (string currentId in categoryIds)
        {
            foreach (UsableCategory category in categories)
            {
                if(category.Id == currentId)
                {
                    GenerateCategory(category, i);
                    i++;
                }
            }

        }
    }

    void GenerateCategory(UsableCategory category, int index)
    {
        // itemPrefab must carry BasicPowerCategoryPortrait and ToggleInstanceForUsable, plus a
        // BasicAbilityGlyph child, which may be inactive.
        BasicPowerCategoryPortrait categoryPortrait = (Instantiate(itemPrefab, Vector3.zero, Quaternion.identity, content) as BasicPowerCategoryPortrait);
        categoryPortrait.SetCategory(category);

        ToggleInstanceForUsable toggle = categoryPortrait.GetComponent<ToggleInstanceForUsable>();
        // The hotkey id is the "SelectBasicAbility" action paired with this portrait's 1-based
        // index.
        toggle.AssignHotkeyId("SelectBasicAbility", index);

        BasicAbilityGlyph glyph = categoryPortrait.GetComponentInChildren<BasicAbilityGlyph>(true);
        glyph.Setup(index);
        spawnedItems.Add(categoryPortrait);
    }

    public override void DisplayBubbleForHighlightedItem()
    {
        BasicPowerCategoryPortrait portrait = highlightedItem as BasicPowerCategoryPortrait;
        SpecialPowerInfoBubble bubble = InfoBubble as SpecialPowerInfoBubble;
        // The bubble is placed at the portrait's anchor and filled with the usable that portrait
        // currently holds.
        bubble.SetTarget(portrait.bubbleAnchorPoint.position);
        bubble.SetCachedInformation(portrait.CurrentUsable);
    }

    public override void ClosePanel(bool instant = false)
    {
        base.ClosePanel(instant);
        SetPanelExpanded(false, instant);
    }

    public override void SelectItem(AbstractSelectableIcon item)
    {
    }
    #endregion ===========================================================================

}
