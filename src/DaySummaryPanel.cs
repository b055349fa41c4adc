/*
 * Lists a summary card for each tracked day entry, followed by an end-of-game banner. When the
 * game finishes, it caches the day data and characters so later openings show that final state;
 * otherwise the data is requested fresh on each populate. OpenPanel clears old cards while keeping
 * the day line and banner, repopulates, then after 0.1 s opens the panel and scrolls from left to
 * right.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public  sealed class DaySummaryPanel : AbstractFadingInventoryPanel
{
    private RAGameManager gameManager;
    private Character[] cachedCharacters;
    private List<DayTrackingPersistency.DayTrackingInformationPackage[]> cachedData;
    
    [SerializeField] private DayTrackingPersistency persistency;
    [SerializeField] private UnityEngine.UI.ScrollRect scrollRect;

    [Header("Card Transition")]
    [SerializeField] private float initialCardDelay;
    [SerializeField] private float delayPerCard;

    [SerializeField] private GameObject dayLine;
    [SerializeField] private GameObject finalBanner;
    [SerializeField] private GameObject defeatText;
    [SerializeField] private GameObject victoryText;

    private bool gameEnded;
    private bool gameWon;
    
    public override void GetInfoBubble()
    {
    }

    protected override void Awake()
    {
        base.Awake();

        // Starts hidden, with no transition.
        ClosePanel(true);
        
        gameManager = RAGameManager.FindInstance();
        gameManager.GameFinished += OnGameFinished;
    }

    private void OnDestroy()
    {
        if (gameManager != null)
        {
            gameManager.GameFinished -= OnGameFinished;
        }
    }

    private void OnGameFinished(bool win)
    {
        gameEnded = true;
        gameWon = win;
        // Requests up to one past the current wave number, the same range PopulateWithItems uses
        // when nothing is cached.
        cachedData = persistency.RequestAllDays(gameManager.WaveInfo.WaveNumber + 1);
        cachedCharacters = RunStateFactory.Instance.Characters;
    }

    public override void PopulateWithItems()
    {
        var data = cachedData ?? persistency.RequestAllDays(gameManager.WaveInfo.WaveNumber + 1);
        var characters = cachedCharacters ?? RunStateFactory.Instance.Characters;
        // index counts days, not cards, so every card from one day gets the same index.
        var index = 0;

        foreach (var one in data)
        {
            foreach (var two in one)
            {
                DaySummary instance = Instantiate(itemPrefab, Vector3.zero, Quaternion.identity, content) as DaySummary;
                instance.Apply(index, two);
                spawnedItems.Add(instance);
            }
            index++;
        }


        // Before the game ends, the banner and both texts stay hidden.
        finalBanner.SetActive(gameEnded);
        victoryText.SetActive(gameEnded && gameWon);
        defeatText.SetActive(gameEnded && !gameWon);
        
        // Moves the banner behind all freshly spawned cards so it comes last in the layout.
        finalBanner.transform.SetAsLastSibling();
    }

    public override void DisplayBubbleForHighlightedItem()
    {
    }

    public override void OpenPanel()
    {
        CleanUpAllChildren(new List<GameObject>(){dayLine, finalBanner});
        PopulateWithItems();

        // Resetting to the left lets the tween below sweep to the right end.
        scrollRect.horizontalNormalizedPosition = 0;

        DOVirtual.DelayedCall(0.1f, () =>
        {
            base.OpenPanel();
            // SetUpdate(false) makes the scroll follow scaled time.
            scrollRect.DOHorizontalNormalizedPos(1, 0.5f).SetEase(Ease.OutSine).SetUpdate(false);
        });
    }

    public override void ClosePanel(bool instant = false)
    {
        base.ClosePanel(instant);
        // Also collapses the panel, instantly when instant is true.
        SetPanelExpanded(false, instant);
    }

    public override void SelectItem(AbstractSelectableIcon item)
    { }

    public override void HandleCancelButton()
    { }
}
