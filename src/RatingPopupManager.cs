/*
 * Decides when to show the rate-us window. A one-time check fires when the parts balance first
 * reaches a threshold. Otherwise the window is shown after a won wave in which parts grew enough
 * for the prestige level and both a game event and a loot crate occurred. The event and crate
 * flags are collected from their managers between wave wins. The stop state is stored in
 * PlayerPrefs.
 */
using TalroDor.VSRATE;
using ZENRIVAN.Games.CrateSystem;
using Sirenix.OdinInspector;
using UnityEngine;

public class RatingPopupManager : MonoBehaviour
{
    [SerializeField] private int partsPerPrestigeLevelNeeded = 5; 
    [SerializeField] private int partsNeededInBankForInstaPopup = 5000;

    [SerializeField] private LootCrateManager lootCrateManager;

    /// <summary>
    /// 1 means the player chose to stop being asked. It is loaded from PlayerPrefs in Start.
    /// </summary>
    private int hasShownPopup;

    private RAGameManager gameManager;
    private GameEventManager gameEventManager;
    private GameBalance gameBalance;
    private PrestigeManager prestigeManager;
    
    private const string shownKey = "hasShownThePopup";
    
    private const string checkedPartsBankKey = "hascheckedBank";


    [SerializeField] bool foundACrate;
    [SerializeField] bool hadAnEvent;
    [SerializeField] float startingParts;
    
    /// <summary>
    /// An inspector button that opens the window directly and ignores the stored stop state.
    /// </summary>
    [Button]
    void ForcePopup()
    {
        RateUsManager.ShowRateUsWindows();
    }
    
    private void Start()
    {
        if (PlayerPrefs.HasKey(shownKey))
        {
            hasShownPopup = PlayerPrefs.GetInt(shownKey);
        }

        gameManager = RAGameManager.FindInstance();
        // Both handlers are attached to WaveWon in this order, so on each win the gain check uses
        // the balance sampled before startingParts is taken again.
        gameManager.WaveWon += OnWaveFinished;
        gameManager.WaveWon += OnWaveStarted;

        gameEventManager = FindObjectOfType<GameEventManager>();
        gameEventManager.EventStarted += OnEventStarted;

        lootCrateManager.CrateAdded += OnCrateFound;

        gameBalance = GameBalance.Instance;

        prestigeManager = FindObjectOfType<PrestigeManager>();
    }

    private void OnDestroy()
    {
        if (gameManager != null)
        {
            gameManager.WaveWon -= OnWaveFinished;
            gameManager.WaveWon -= OnWaveStarted;
        }

        if (gameEventManager != null)
        {
            gameEventManager.EventStarted -= OnEventStarted;
        }

        if (lootCrateManager != null)
        {
            lootCrateManager.CrateAdded -= OnCrateFound;
        }
    }

    public void OnWaveStarted(int wave)
    {
        startingParts = gameBalance.PartsBalance.Amount;
    }

    public void OnWaveFinished(int wave)
    {
        // The gain has to exceed partsPerPrestigeLevelNeeded × (prestige + 1). For example, 5
        // parts at prestige level 2 need a gain of more than 15.
        bool hasEnoughParts = gameBalance.PartsBalance.Amount - startingParts >
                              partsPerPrestigeLevelNeeded * (prestigeManager.CurrentPrestigeLevel + 1);

        bool isANewBundle = false;
        // This key is written only once the threshold is reached, so the instant popup can trigger
        // at most once per PlayerPrefs store.
        if (!PlayerPrefs.HasKey(checkedPartsBankKey))
        {
            isANewBundle = gameBalance.PartsBalance.Amount >= partsNeededInBankForInstaPopup;
            if (isANewBundle)
            {
                PlayerPrefs.SetInt(checkedPartsBankKey, 1);
                PlayerPrefs.Save();
            }
        }

        if ((hasEnoughParts && hadAnEvent && foundACrate) || isANewBundle)
        {
            ShowRatingIfAvailable();
        }

        // The flags are reset after every win, so the event and the crate have to happen within a
        // single wave.
        hadAnEvent = false;
        foundACrate = false;
    }

    public void OnEventStarted(AbstractGameEvent gameEvent)
    {
        hadAnEvent = true;
    }

    public void OnCrateFound(LootCrateInstance crate)
    {
        foundACrate = true;
    }


    public void ShowRatingIfAvailable()
    {
        if (hasShownPopup == 1)
        {
            return;
        }

        RateUsManager.ShowRateUsWindows();
    }

    public void StopAsking()
    {
        hasShownPopup = 1;
        PlayerPrefs.SetInt(shownKey, hasShownPopup);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Only resets the time-played counter and does not change the stop state.
    /// </summary>
    public void AskLater()
    {
        GameObjectSingleton<TimePlayedManager>.Instance.Reset();
    }
}
