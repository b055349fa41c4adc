/*
 * Drives the daily-mode screen. While no daily information is available it shows a connecting
 * message fed by the controller's connection timer. Once information arrives it checks the version
 * and rebuilds the item, power, character and buff icon rows. Opening the panel subscribes to the
 * controller's information event and timer, then replays the current state at once so the screen
 * is right even before any event fires. Closing or destroying the panel removes both
 * subscriptions, and confirming starts the daily game through the main menu controller.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public sealed class DailyModePanel : AbstractFadingInventoryPanel
{
    [SerializeField] private GameObject newRunButton;
    [SerializeField] private GameObject mainPanel;
    [SerializeField] private TextMeshProUGUI connectingMessage;
    [SerializeField] private GameObject connectionErrorMessage;
    [SerializeField] private GameObject versionErrorMessage;
    [SerializeField] private GameObject ReconnectButton;


    [Header("Run Items")]
    [SerializeField] private GenericDisplayItem iconPrefab;
    [SerializeField] private GenericDisplayItem characterPrefab;
    [SerializeField] private Transform characterContainer;
    [SerializeField] private Transform iconContainer;
    [SerializeField] private Transform buffsContainer;

    /// <summary>
    /// Set in Awake from the singleton. OpenPanel uses it without a check, while the cleanup paths
    /// test it for null first.
    /// </summary>
    DailyModeController dailyController;

    public override void GetInfoBubble()
    {
        InfoBubble = GameObjectSingleton<SingletonLookup>.Instance.InstanceOfType<EncyclopediaInfoBubble>();
    }

    protected override void Awake()
    {
        base.Awake();
        dailyController = GameObjectSingleton<DailyModeController>.Instance;
    }

    void OnDestroy()
    {
        if (dailyController != null)
        {
            // The controller is a shared singleton, so a handler left attached would keep being
            // called after this panel is gone.
            dailyController.DailyInformationReceived -= RecievedDailyInformation;
            dailyController.ConnectionTimeout.OnTimerUpdated -= OnConnectionAttemptUpdated;
        }
    }

    public override void OpenPanel()
    {
        base.OpenPanel();

        StartConnectionAttempt();

        // This is subscribed after the timer and before the manual call below. If information is
        // already cached, that call ends the connection attempt straight away.
        dailyController.DailyInformationReceived += RecievedDailyInformation;

        // Replays the cached information. Null keeps the connecting state; a non-null value hides
        // the connection messages and removes the timer handler.
        RecievedDailyInformation(dailyController.CurrentDailyModeInformation);


        var leaderboard = GetComponentInChildren<LeaderboardUi>();
        if (leaderboard != null)
            leaderboard.displayScoreForCurrentSelection();
    }

    private void StartConnectionAttempt()
    {
        dailyController.ConnectionTimeout.OnTimerUpdated += OnConnectionAttemptUpdated;

        // Pushes the current attempt time so the message is correct before the first timer tick.
        OnConnectionAttemptUpdated(dailyController.ConnectionTimeout.AttemptTime);
    }
    private void FinishConnectionAttempt()
    {
        if (dailyController)
        {
            dailyController.ConnectionTimeout.OnTimerUpdated -= OnConnectionAttemptUpdated;
        }

        ReconnectButton.SetActive(false);
        connectionErrorMessage.SetActive(false);
        connectingMessage.gameObject.SetActive(false);
    }

    private void OnConnectionAttemptUpdated(int time)
    {
        // A time of 0 or less shows the error message, the plain connecting text and the reconnect
        // button. For example, a time of 5 puts 5 into the timeout text and hides both the error
        // and the reconnect button.
        bool isFirstTimeout = time <= 0;

        connectionErrorMessage.SetActive(isFirstTimeout);
        connectingMessage.gameObject.SetActive(true);

        if (isFirstTimeout)
        {
            connectingMessage.text = Loca.Get("interface/daily_mode_connecting");
        }
        else
        {
            connectingMessage.text = string.Format(Loca.Get("interface/daily_mode_connecting_withTimeOut"), time);
        }

        ReconnectButton.SetActive(isFirstTimeout);
    }

    private void RecievedDailyInformation(DailyModeInformation info)
    {
        bool recieved = info != null;
        mainPanel.SetActive(recieved);
        newRunButton.SetActive(recieved);
        // With null information, the main panel and the start button stay hidden, and the
        // connection messages are left to the timer handler.
        versionErrorMessage.SetActive(false);

        if (recieved == false)
        {
            return;
        }

        FinishConnectionAttempt();

        // The server version may equal the client code but not exceed it. For example, a server
        // version of 3 against a client code of 2 hides the main panel and the start button and
        // shows the version error.
        bool versionMatched = info.version <= dailyController.ClientVersionCode;
        mainPanel.SetActive(versionMatched);
        newRunButton.SetActive(versionMatched);
        connectionErrorMessage.SetActive(false);
        versionErrorMessage.SetActive(!versionMatched);

        if (versionMatched == false)
        {
            return;
        }

        // Destroy only takes effect at the end of the frame, so the old children are removed while
        // the loop runs over the container, and they briefly exist beside the new icons.
        foreach (Transform child in iconContainer)
        {
            Destroy(child.gameObject);
        }

        foreach (Transform child in buffsContainer)
        {
            Destroy(child.gameObject);
        }

        foreach (Transform child in characterContainer)
        {
            Destroy(child.gameObject);
        }

        // Item first, then power, both in the icon row. Setting entry on each DailyModeIcon is
        // what lets DisplayBubbleForHighlightedItem show its encyclopedia entry.
        var ico1 = Instantiate(iconPrefab, iconContainer);
        ico1.ApplyItem(info.Item);
        ico1.GetComponent<DailyModeIcon>().entry = info.Item;
        var ico2 = Instantiate(iconPrefab, iconContainer);
        ico2.ApplyItem(info.Power);
        ico2.GetComponent<DailyModeIcon>().entry = info.Power;

        // Start skins are read from the controller's CurrentDailyModeInformation, not from the
        // info argument.
        foreach (var item in GameObjectSingleton<DailyModeController>.Instance.CurrentDailyModeInformation.StartSkins)
        {
            var icon = Instantiate(characterPrefab, characterContainer);
            icon.ApplyItem(item);
            icon.GetComponent<DailyModeIcon>().entry = item;
        }

        foreach (var buff in info.LeaderBuffs)
        {
            var icon = Instantiate(iconPrefab, buffsContainer);
            icon.ApplyItem(buff);
            icon.GetComponent<DailyModeIcon>().entry = buff;
        }
    }

    public override void PopulateWithItems()
    {
    }

    public override void DisplayBubbleForHighlightedItem()
    {
        // Both casts assume that the highlighted icon is a DailyModeIcon and that the bubble set
        // in GetInfoBubble is an EncyclopediaInfoBubble.
        var highlighted = highlightedItem as DailyModeIcon;
        var bubble = InfoBubble as EncyclopediaInfoBubble;
        bubble.SetTarget(highlighted.bubbleAnchorPoint.position);
        bubble.CacheEncyclopediaEntry(highlighted.entry, false);
    }

    public override void HandleCancelButton()
    {
        ClosePanel();
    }

    public void HandleConfirmButton()
    {
        // The main menu controller is looked up by type on every press.
        GameObject.FindObjectOfType<MainMenuController>().StartDailyGame();
        ClosePanel();
    }

    public override void ClosePanel(bool instant = false)
    {
        base.ClosePanel(instant);

        // Also collapses the panel, with the same instant flag as the fade.
        SetPanelExpanded(false, instant, null);

        if (dailyController != null)
        {
            dailyController.DailyInformationReceived -= RecievedDailyInformation;
            dailyController.ConnectionTimeout.OnTimerUpdated -= OnConnectionAttemptUpdated;
        }
    }

    public override void SelectItem(AbstractSelectableIcon item)
    {
    }
}
