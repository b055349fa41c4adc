/*
 * Manages the sidebar of survivor portraits: it builds one portrait per living team member, keeps
 * them in leader-first order, and expands or collapses with the GUI state. Events from the
 * survivor manager, the game manager, food distribution and leader changes trigger a rebuild or a
 * re-sort. Selecting a portrait opens the weapon inventory for that character and holds a
 * permanent highlight until the selection ends. The leader follow object is always placed right
 * after the first portrait. The panel also serves the shared character info bubble for the
 * highlighted portrait.
 */
using System;
using System.Collections;
using DG.Tweening;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;
using UnityEngine;

public class CharacterPanel : AbstractInventoryPanel {
    private const string cancelButtonString = "UICancel";
    private SurvivorManager _survivorManager;
    [SerializeField]
    private LayoutElement layoutElement;
    [SerializeField]
    private Image background;
    [SerializeField]
    private Sprite standardBackground;
    [SerializeField]
    private Sprite gameplayBackground;

    [Header("Leader Follow")]
    [SerializeField]
    private GameObject leaderBackground;
    [SerializeField]
    private GameObject leaderFollowObject;

    [Header("Condensing")]
    [SerializeField]
    private VerticalLayoutGroup verticalLayout;
    /// <summary>
    /// Pairs of character count and spacing; none of the code here reads them.
    /// </summary>
    [SerializeField]
    private CondensingThreshhold[] condenseSettings;

    private RAGameManager gameManager;
    private GUIStateManager guiStateManager;
    private LeaderManager leaderManager;

    private WeaponInventoryPanel inventoryPanel;
    private FoodResourceEffect foodResourceEffect;
    private SurvivorUpgrader upgrader;
    /// <summary>
    /// The portrait whose weapon is being chosen; it keeps a permanent highlight until
    /// RemoveHighlightFromSelectedCharacter clears it.
    /// </summary>
    private CharacterPortrait selectingCharacter;

    /// <summary>
    /// While true, the keyboard shortcut in Update is ignored; SelectItem sets it and
    /// RemoveHighlightFromSelectedCharacter clears it.
    /// </summary>
    public bool WaitingForWeapon { get; set; }

    public override void GetInfoBubble() {
        InfoBubble = GameObjectSingleton<SingletonLookup>.Instance.InstanceOfType<CharacterInfoBubble>();
    }

    [Serializable]
    public struct CondensingThreshhold {
        public int characterAmount;
        public int spacing;
    }

    protected override void Awake() {
        base.Awake();
        guiStateManager = GameObjectSingleton<GUIStateManager>.Instance;
        guiStateManager.OnStateChange += OnStateChange;

        _survivorManager = GameObjectSingleton<SurvivorManager>.Instance;
        _survivorManager.FinishedSpawning += OnFinishedSpawning;

        gameManager = GameObjectSingleton<SingletonLookup>.Instance.InstanceOfType<RAGameManager>();
        // The game manager and leader manager are subscribed to only when the lookup finds them,
        // and OnDestroy repeats the same null checks.
        if (gameManager != null) {
            gameManager.MissionFinished += MissionFinished;
        }

        leaderManager = GameObjectSingleton<SingletonLookup>.Instance.InstanceOfType<LeaderManager>();
        if (leaderManager != null) {
            leaderManager.NewLeaderAssigned += OnNewLeaderAssigned;
        }

        foodResourceEffect = GameObjectSingleton<SingletonLookup>.Instance.InstanceOfType<FoodResourceEffect>();
        foodResourceEffect.OnFoodDistributed += OnFoodDistributed;

        inventoryPanel = GameObjectSingleton<SingletonLookup>.Instance.InstanceOfType<WeaponInventoryPanel>();

        upgrader = GameObjectSingleton<SingletonLookup>.Instance.InstanceOfType<SurvivorUpgrader>();
    }

    protected override void Start() {
        base.Start();
        // Applies the Base state once at start, so the panel begins expanded with the standard
        // background and focus allowed.
        OnStateChange(GUIState.Base);
    }

    private void OnStateChange(GUIState state) {
        // Only the Base state lets the panel take focus; every other state closes it.
        allowedToFocus = state == GUIState.Base;

        background.sprite = (state == GUIState.Game) ? gameplayBackground : standardBackground;

        SetPanelExpanded(state == GUIState.Base, false);
        switch (state) {
            case GUIState.Base:
                SetPanelExpanded(true, false);
                break;
            default:
                ClosePanel(false);
                break;
        }
    }

    private void OnFinishedSpawning(IEnumerable<CharacterBehaviour> characterBehaviours) {
        UpdateSurvivors();
    }

    private void MissionFinished() {
        UpdateSurvivors();
    }

    /// <summary>
    /// The whole list is rebuilt, whether or not a character died, so a dead survivor's portrait
    /// disappears.
    /// </summary>
    private void OnFoodDistributed(bool characterDied) {
        UpdateSurvivors();
    }

    private void OnNewLeaderAssigned(CharacterBehaviour newLeader) {
        // Re-sorts on the next frame instead of inside the event handler.
        StartCoroutine(DefferedSortOrderRefresh());
    }

    private void OnDestroy() {
        if (_survivorManager != null) {
            _survivorManager.FinishedSpawning -= OnFinishedSpawning;
        }

        if (gameManager != null) {
            gameManager.MissionFinished -= MissionFinished;
        }

        if (guiStateManager != null) {
            guiStateManager.OnStateChange -= OnStateChange;
        }

        if (leaderManager != null) {
            leaderManager.NewLeaderAssigned -= OnNewLeaderAssigned;
        }

        if (foodResourceEffect != null) {
            foodResourceEffect.OnFoodDistributed -= OnFoodDistributed;
        }

    }

    public void UpdateSurvivors() {
        // Clears the spawned portraits and rebuilds them from the current list of living
        // survivors, passing the leader follow object and background to the cleanup.
        CleanUpAllChildren(new List<GameObject>() { leaderFollowObject, leaderBackground });
        PopulateWithItems();
    }

    private IEnumerator DefferedSortOrderRefresh() {
        yield return null;
        RefreshCurrentSortOrder();
    }

    /// <summary>
    /// Reorders the existing portraits without rebuilding them: the leader comes first, then
    /// portraits flagged isLeader, then earlier DayFound, then GUID. The Equals(null) check also
    /// catches character objects that Unity has already destroyed, and these sort with the default
    /// key.
    /// </summary>
    public void RefreshCurrentSortOrder() {
        var orderedListOfCharacters =
            spawnedItems.Select(t => t as CharacterPortrait)
            .OrderByDescending(t => t.CharacterReference != null && !t.CharacterReference.Equals(null) && t.CharacterReference.Character.Stats.IsLeader)
            .ThenByDescending(c => c.isLeader)
            .ThenBy(c => c.CharacterReference != null && !c.CharacterReference.Equals(null) ? c.CharacterReference.Character.Stats.DayFound : default)
            .ThenBy(c => c.CharacterReference != null && !c.CharacterReference.Equals(null) ? c.CharacterReference.Character.GUID : default)
            .ToArray();

        bool leaderSetAsSiblingBeforeLeader = false;
        foreach (var portrait in orderedListOfCharacters)
        {
            // Moving each portrait to the end in sorted order makes the sibling order match the
            // sorted array.
            portrait.transform.SetAsLastSibling();


            // Runs only after the first portrait, so the follow object sits right after it; e.g.
            // for A, B, C the order becomes A, follow object, B, C.
            if (!leaderSetAsSiblingBeforeLeader)
            {
                leaderFollowObject.transform.SetAsLastSibling();
                leaderSetAsSiblingBeforeLeader = true;
            }
        }
    }

    /// <summary>
    /// Uses the same order as RefreshCurrentSortOrder except the isLeader key; each new portrait is
    /// created as the last child of the content object, so the creation order is the display order.
    /// </summary>
    public override void PopulateWithItems() {
        CharacterBehaviour[] orderedBehaviors =
            GameObjectSingleton<SurvivorManager>.Instance.AliveSurvivorsInTeam
            .OrderByDescending(t => t.Character.Stats.IsLeader)
            .ThenBy(c => c.Character.Stats.DayFound)
            .ThenBy(c => c.Character.GUID)
            .ToArray();

        bool leaderSetAsSiblingBeforeLeader = false;
        foreach (var member in orderedBehaviors) {
            CharacterPortrait portrait = Instantiate(itemPrefab, Vector3.zero, Quaternion.identity, content) as CharacterPortrait;
            portrait.SetCharacter(member);
            // Weapons are shown only in the Base state, matching what AnimatePanel shows when the
            // panel expands.
            portrait.ShowWeapon(guiStateManager.CurrentState == GUIState.Base);
            spawnedItems.Add(portrait);


            if (!leaderSetAsSiblingBeforeLeader)
            {
                leaderFollowObject.transform.SetAsLastSibling();
                leaderSetAsSiblingBeforeLeader = true;
            }
        }


        AdjustSpacing(orderedBehaviors.Length);
        SetupUnityNavigation();
    }

    private void AdjustSpacing(int characterCount) {
    }

    public override void DisplayBubbleForHighlightedItem() {
        CharacterPortrait character = highlightedItem as CharacterPortrait;
        CharacterInfoBubble bubble = InfoBubble as CharacterInfoBubble;

        // A portrait without a character, or one whose character is completely damaged, leaves the
        // bubble as it was.
        if (character.CharacterReference == null) {
            return;
        }
        if (character.CharacterReference.IsCompletelyDamaged) {
            return;
        }

        bubble.SetTarget(character.bubbleAnchorPoint.position);
        // The character overload clears any comparison weapon and flip left from a previous
        // display.
        bubble.SetCachedInformation(character);
    }

    public override void ClosePanel(bool instant = false) {
        base.ClosePanel(instant);

        // Closing also clears the upgrader, collapses the panel and ends any weapon selection.
        upgrader.ClearItem();

        SetPanelExpanded(false, instant);
        RemoveHighlightFromSelectedCharacter();
    }

    public override void SelectItem(AbstractSelectableIcon item) {
        highlightedItem = item;
        CharacterPortrait character = highlightedItem as CharacterPortrait;

        inventoryPanel.OpenPanelForCharacter(character, false);

        // Must run before WaitingForWeapon is set, because it resets that flag to false and clears
        // the previous portrait's highlight.
        RemoveHighlightFromSelectedCharacter();

        WaitingForWeapon = true;
        selectingCharacter = character;

        selectingCharacter.SetPermanentHighlight();
        base.SelectItem(item);
    }

    public void ReHighlightCharacter(AbstractSelectableIcon item) {
        RemoveHighlightFromSelectedCharacter();

        // While a tutorial bubble is expanded, focus is not moved to the button, so the tutorial
        // keeps it.
        TeacherBubble tutorialBubble = FindObjectOfType<TeacherBubble>();
        if (tutorialBubble != null && tutorialBubble.IsExpanded) {
            return;
        }

        // With controller or keyboard input the button gets focus again; mouse users keep the
        // pointer's focus.
        if (!GameObjectSingleton<InputInformation>.Instance.UsingMouse) {
            item.MyButton.Select();
        }
    }

    private void RemoveHighlightFromSelectedCharacter() {
        WaitingForWeapon = false;

        if (selectingCharacter != null) {
            selectingCharacter.RemovePermanentHighlight();
        }

        selectingCharacter = null;
    }

    protected override void AnimatePanel(bool expand, Ease ease, float duration, Action callback) {
        float goalWidth = expand ? expandedWidth : standardWidth;
        // Tweens the layout's minimum width, and the callback runs only when the tween completes.
        DOTween.To(() => layoutElement.minWidth, x => layoutElement.minWidth = x, goalWidth, duration).SetEase(ease).OnComplete(() => callback?.Invoke());

        foreach (var portrait in spawnedItems) {
            (portrait as CharacterPortrait).ShowWeapon(expand);
        }

        // Selectability and the open-state event change at once, without waiting for the width
        // tween.
        SelectableChildren = expand;
        OpenStateEvent(expand);
    }

    private void Update() {
        if (!WaitingForWeapon) {
            // The panel takes focus only when the modifier is held and the panel button is pressed
            // in the same frame.
            if (inputInformation.GetButton("SelectPanelModifier", false)) {
                if (inputInformation.GetButtonDown("SelectCharacterPanel", false)) {
                    FocusOnWindow();
                }
            }
        }
    }
}
