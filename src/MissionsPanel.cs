/*
 * Drives the mission selection screen from GUI state: entering MissionSelect opens the panel, and
 * any other state closes it. Opening expands the panel, spawns one card per available mission with
 * staggered intro animations, then highlights the first card. Highlighting moves the mission
 * pointer. Selecting a card closes the panel and, after the shrink duration, starts that mission
 * and switches to the going-to-game state.
 */
using UnityEngine;
using UnityEngine.UI;

using DG.Tweening;
using TMPro;

public class MissionsPanel : AbstractFadingInventoryPanel
{
    [SerializeField]
    private int switchCardCompresionThreshhold = 5;

    [SerializeField]
    private MissionPointer pointer;

    [Header("Card Transition")]
    [SerializeField]
    private  float initialCardDelay;

    [SerializeField]
    private  float delayPerCard;

    [SerializeField]
    private HorizontalLayoutGroup layout;

    [SerializeField]
    private float compressedSpacing;
    private float originalSpacing;

    public MissionPointer Pointer { get { return pointer; } }
   
    public override void GetInfoBubble()
    {
    }

    protected override void Awake()
    {
        base.Awake();
        // This subscription is removed again in OnDestroy.
        guiStateManager.OnStateChange += OnStateChange;
        originalSpacing = layout.spacing;
    }

    private void OnStateChange(GUIState state)
    {
        if (state != GUIState.MissionSelect)
        {
            ClosePanel(false);
            return;
        }

        OpenPanel();
    }

    public override void OpenPanel()
    {
        // Cleared so that no earlier card stays highlighted when the panel reopens.
        highlightedItem = null;
        if (IsExpanded)
        {
            // The panel is already expanded, so there is no expand animation to wait for and only
            // a short delay comes before the first card is highlighted.
            DOVirtual.DelayedCall(.1f, HighlightFirstItem);
        }
        else
        {
            // The first card is highlighted only after the expand tween completes and the first
            // card's intro delay has passed.
            SetPanelExpanded(true, false, () =>
            {
                DOVirtual.DelayedCall(initialCardDelay, HighlightFirstItem);
            });
        }

        SelectableChildren = true;
        CleanUpAllChildren();
        PopulateWithItems();
    }

    private void OnDestroy()
    {
        if (guiStateManager != null)
        {
            guiStateManager.OnStateChange -= OnStateChange;
        }
    }

    public override void PopulateWithItems()
    {
        var presentMissions = RAGameManager.FindInstance().GetAvailableMissions();

        
        int index = 0;
        bool activateCompresion = false;
        foreach (IMission mission in presentMissions)
        {
            var cardItem = Instantiate(itemPrefab, Vector3.zero, Quaternion.identity, content) as AbstractMissionCard;
            if (activateCompresion)
            {
                cardItem.DisableHorizontalVariation = true;
            }
            cardItem.ApplyMission(mission);
            // Staggers the intros: with initialCardDelay 0.3 and delayPerCard 0.1, the third card
            // (index 2) starts at 0.5.
            cardItem.SetupAnimation(initialCardDelay + (delayPerCard * index));
            spawnedItems.Add(cardItem);
            index++;
        }
        SetupUnityNavigation();

    }

    public override void DisplayBubbleForHighlightedItem()
    {
    }

    public override void ClosePanel(bool instant = false)
    {
        base.ClosePanel(instant);
        SetPanelExpanded(false, instant);
        pointer.Hide();
    }

    public override void HighlightItem(AbstractSelectableIcon item)
    {
        base.HighlightItem(item);
        pointer.PointAt(item.bubbleAnchorPoint);
    }

    public override void DeselectItem()
    {
        if (highlightedItem != null)
        {
            pointer.StopPointingAt(highlightedItem.bubbleAnchorPoint);
        }
        else
        {
            pointer.Hide();
        }
        base.DeselectItem();
    }

    public override void HandleCancelButton()
    {
        // The panel closes through OnStateChange, since leaving MissionSelect triggers ClosePanel.
        guiStateManager.ChangeState(GUIState.Base);
    }

    public override void SelectItem(AbstractSelectableIcon item)
    {
        ClosePanel(false);
        // Waits for the shrink animation started by ClosePanel before leaving the screen. The item
        // must be an AbstractMissionCard so it can supply its mission.
        DOVirtual.DelayedCall(TweenSetting.ShrinkingDuration, () =>
        {
            var gameManager = RAGameManager.FindInstance();
            var card = item as AbstractMissionCard;
            gameManager.StartSpecificMission(card.Mission);
            guiStateManager.ChangeState(GUIState.GoingToGame);
        });
    }
}
