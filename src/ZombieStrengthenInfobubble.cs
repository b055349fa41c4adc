/*
 * Shows a bubble that pauses the game whenever the zombie threat level changes, or when the next
 * wave will raise it. After initialDelay, ShowBubble pauses through the pause manager, fills in
 * the old and new levels, fades in the background, triggers the show animation and, after
 * clickableDelay, enables the continue button. Dismiss releases the pause and hides everything;
 * once the background has faded, Reset returns the panel to its hidden, non-blocking state.
 * lastLevel holds the level shown last, so each bubble compares against the previous one.
 */
using UnityEngine;

using DG.Tweening;
using TMPro;
using UnityEngine.UI;

public sealed class ZombieStrengthenInfoBubble : AbstractInfoBubble
{
    [SerializeField] private float initialDelay = 0.5f;
    [SerializeField] private float bubbleStayDuration = 0f;

    [Header("Background")]
    [SerializeField] private CanvasGroup backgroundPanel;
    [SerializeField] private float backgroundFadeDuration;

    [Header("Animation")]
    [SerializeField] private Animator animator;
    [SerializeField] private float animationDelay;
    
    /// <summary>
    /// Hashed once so the triggers are not looked up by string each time.
    /// </summary>
    private readonly int animTrigger_show = Animator.StringToHash("show");
    private readonly int animTrigger_hide = Animator.StringToHash("hide");

    [Header("TextFields")]
    [SerializeField] private TextMeshProUGUI newLevelField;
    [SerializeField] private TextMeshProUGUI oldLevelField;

    [Header("Increased / Decreased")]
    [SerializeField] private GameObject increasedObject;
    [SerializeField] private GameObject decreasedObject;

    [Header("Clickable")]
    [SerializeField] private GameObject clickableButton;
    [SerializeField] private float clickableDelay;
    [SerializeField] private CanvasGroup continueText;
    [SerializeField] private float continueTextFadeDuration;
    [SerializeField] private ZombieThreatDisplay threatDisplay;
    [SerializeField] private ZombieProgressionNotification zombieNotification;

    private int lastLevel;
    
    private RAGameManager gameManager;
    private ZombieThreatManager threatManager;
    private SurvivorTruckDispatcher truckDispatcher;
    private PauseManager pauseManager;

    private bool retrievedInitial;
    
    protected override void Awake()
    {
        base.Awake();
        
        threatManager = ZombieThreatManager.Instance;
        gameManager = RAGameManager.FindInstance();

        // Seeded from the current level so the first bubble compares against the level at load.
        lastLevel = threatManager.ZombieThreatLevel;

        threatManager.ThreatLevelChanged += OnThreatLevelChanged;
        
        pauseManager = PauseManager.Instance;
    }

    private void OnThreatLevelChanged(int level)
    {
        // ignoreTimeScale lets the delay elapse even if the game is already paused.
        DOVirtual.DelayedCall(initialDelay, () =>
        {
            ShowBubble(level);
        }, ignoreTimeScale: true);
    }

    protected override void Start()
    {
        base.Start();
        // Starts hidden, with no raycast blocking, zero alpha and the hide animation.
        Reset();
    }

    private void OnDestroy()
    {
        if (truckDispatcher != null)
        {
            truckDispatcher.OnFinishedDispatching -= OnFinishedDispatching;
            truckDispatcher.OnFinishedReturning -= OnFinishedReturning;
        }

        // Drops this object's pause request so destroying an open bubble does not leave the game
        // paused.
        if(pauseManager != null)
            pauseManager.RemovePauseRequest(this);
    }

    private void OnFinishedDispatching()
    {
    }

    private void OnFinishedReturning()
    {
        int current = gameManager.WaveInfo.WaveNumber;
        // Example: if wave 5 has threat level 1 and wave 6 has level 2, the bubble previews level
        // 2 before wave 6 begins.
        int nextLevel = threatManager.GetThreatLevelForWave(current + 1);
        
        if (nextLevel > threatManager.GetThreatLevelForWave(current))
        {
            DOVirtual.DelayedCall(initialDelay, () =>
            {
                ShowBubble(nextLevel);
            }, ignoreTimeScale: true);
        }
    }

    private void Reset()
    {
        clickableButton.SetActive(false);
        backgroundPanel.blocksRaycasts = false;
        backgroundPanel.interactable = false;
        backgroundPanel.alpha = 0;

        continueText.alpha = 0;

        animator.SetTrigger(animTrigger_hide);
    }

    private void ShowBubble(int newLevel)
    {
        // The bubble itself is the pause key, matched by RemovePauseRequest in Dismiss and
        // OnDestroy.
        pauseManager.RequestPause(this);
        
        threatDisplay.Refresh(newLevel);
        
        // Levels are shown one higher than stored, so level 0 is displayed as 1.
        newLevelField.text = (newLevel + 1).ToString();
        oldLevelField.text = (lastLevel + 1).ToString();

        // An unchanged level counts as increased, so exactly one of the two objects is visible.
        increasedObject.SetActive(newLevel >= lastLevel);
        decreasedObject.SetActive(newLevel < lastLevel);
        
        SetTarget(transform.position);

        backgroundPanel.blocksRaycasts = true;
        backgroundPanel.interactable = true;
        // SetUpdate(true) makes this and the later tweens run on unscaled time, so they play while
        // the game is paused.
        backgroundPanel.DOFade(1, backgroundFadeDuration).SetEase(Ease.OutSine).SetUpdate(true);

        DOVirtual.DelayedCall(animationDelay, () =>
        {
            animator.SetTrigger(animTrigger_show);
        }
        ).SetUpdate(true);

        zombieNotification.ShowNewZombieForLevel(threatManager.GetThreatIteration());

        DOVirtual.DelayedCall(clickableDelay, () =>
        {
            clickableButton.SetActive(true);
            continueText.DOFade(1, continueTextFadeDuration).SetEase(Ease.OutSine).SetUpdate(true);
        }).SetUpdate(true);

        lastLevel = newLevel;
    }

    public void Dismiss()
    {
        pauseManager.RemovePauseRequest(this);
        
        clickableButton.SetActive(false);
        
        Hide();
        zombieNotification.CleanUp();

        backgroundPanel.blocksRaycasts = true;
        backgroundPanel.interactable = true;
        backgroundPanel.DOFade(0, backgroundFadeDuration).SetEase(Ease.OutSine)
            .OnComplete(Reset)
            .SetUpdate(true);
    }

    public override void ApplyCachedInformation()
    {
    }
}
