/// <summary>
/// Class for panel showing leaderboards from the win streak page
/// content filled with a fixed group of bahaviors.
/// </summary>
public class WinStreakScoresPanel : AbstractFadingInventoryPanel
{
    #region Properties
    /// <summary>
    /// Empty because this panel uses no info bubble, so InfoBubble is never assigned here.
    /// </summary>
    public override void GetInfoBubble()
    {
    }
    #endregion

    #region Initialization
    protected override void Awake()
    {
        base.Awake();
    }
    #endregion

    #region Methods

    /// <summary>
    /// After the base opening, each leaderboard under the panel is told to show its scores, so they
    /// refresh on every open; GetComponentsInChildren skips inactive children by default.
    /// </summary>
    public override void OpenPanel()
    {
        base.OpenPanel();

        LeaderboardUi[] leaderboardUis = GetComponentsInChildren<LeaderboardUi>();

        if (leaderboardUis != null)
        {
            foreach (var leaderboardUi in leaderboardUis)
            {
                leaderboardUi.displayScoreForCurrentSelection();
            }
        }
    }

    /// <summary>
    /// No spawned items; the leaderboard children hold all of the content.
    /// </summary>
    public override void PopulateWithItems()
    {
    }

    public override void DisplayBubbleForHighlightedItem()
    {
    }

    /// <summary>
    /// Cancel closes the panel with its animation.
    /// </summary>
    public override void HandleCancelButton()
    {
        ClosePanel(false);
    }

    public override void ClosePanel(bool instant = false)
    {
        base.ClosePanel(instant);

        // The panel is marked collapsed after the base close, and the instant flag is passed
        // through to it.
        SetPanelExpanded(false, instant);
    }

    public override void SelectItem(AbstractSelectableIcon item)
    {
    }
    #endregion
}
