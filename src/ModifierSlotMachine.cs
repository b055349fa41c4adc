/*
 * Slot machine that swaps in one random game event at a time. Each paid spin charges slotPrice and
 * doubles it until a wave is won, a rolled ReSpin makes the next spin free, and each spin removes
 * the previous event, if any, from the event manager before adding the new one.
 */
using System;
using UnityEngine;

public class ModifierSlotMachine : MonoBehaviour
{
    private AbstractGameEvent currentlySelectedEvent;

    private GameBalance.GameEconomyAmount defaultPrice;
    private GameEventManager eventManager;
    private RAGameManager gameManager;

    [SerializeField]
    private GameEventProgression possibleEvents;

    [SerializeField]
    private GameBalance.GameEconomyAmount slotPrice;

    private int oldSlotPrice;

    private bool _isFreeSpin;

    private bool _canBePlayed = true;

    public bool CanBePlayed
    {
        get { return _canBePlayed; }
        set
        {
            _canBePlayed = value;
        }
    }

    public int CurrentPrice
    {
        get
        {
            if (_isFreeSpin) return 0;
            return (int) slotPrice.Parts;
        }
    }

    public GameEventProgression PossibleEvents
    {
        get { return possibleEvents; }
        set { possibleEvents = value; }
    }

    public event Action<AbstractGameEvent> NewModifierRandomed;

    public event Action NotEnoughParts;


    private void Awake()
    {
        defaultPrice = slotPrice;
    }

    private void OnEnable()
    {
        gameManager = RAGameManager.FindInstance();
        eventManager = FindObjectOfType<GameEventManager>();

        if (gameManager == null) return;

        // Removing first keeps repeated enables from subscribing resetPrice twice.
        gameManager.WaveWon -= resetPrice;
        gameManager.WaveWon += resetPrice;
    }

    private void OnDestroy()
    {
        if (gameManager != null) gameManager.WaveWon -= resetPrice;
    }

    private void resetPrice(int obj)
    {
        slotPrice = defaultPrice;
    }

    public void SelectRandomEvent()
    {
        if (!CanBePlayed)
        {
            return;
        }

        // Free spins skip the funds check; otherwise NotEnoughParts is raised and nothing is
        // charged or rolled.
        if (!_isFreeSpin && !GameBalance.Instance.SufficientFunds(slotPrice))
        {
            if (NotEnoughParts != null) NotEnoughParts();
            return;
        }

        if (_isFreeSpin)
        {
            _isFreeSpin = false;
        }

        else
        {
            GameBalance.Instance.ReduceAmount(slotPrice);
            // The price doubles after each paid spin, for example 10, 20, 40 parts, until
            // resetPrice restores defaultPrice on a won wave.
            slotPrice.Parts *= 2;
        }
        // Blocks further spins until CanBePlayed is set true again.
        CanBePlayed = false;

        if (currentlySelectedEvent != null) eventManager.RemoveEvent(currentlySelectedEvent);

        var events = PossibleEvents.AvailableEvents(gameManager.WaveInfo.WaveNumber);
        // Random.Range with int bounds excludes the upper bound, so any index of the available
        // events can be picked.
        var randomEvent = events[UnityEngine.Random.Range(0, events.Length)];

        currentlySelectedEvent = randomEvent;

        eventManager.AddEvent(currentlySelectedEvent);

        if (randomEvent is ReSpin)
        {
            _isFreeSpin = true;
        }
        if (NewModifierRandomed != null) NewModifierRandomed(currentlySelectedEvent);
    }
}
