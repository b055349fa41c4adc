using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Sirenix.OdinInspector;


/// <summary>
/// Class that controls the data and interactions of the back to truck button
/// </summary>
public class BackToTruckButton : MonoBehaviour
{

    /// <summary>Reference to the mission manager</summary>
    [SerializeField]
    MissionSelectionManager missionManager;

    /// <summary>Reference to the button</summary>
    [SerializeField]
    Button button;

    /// <summary>Reference to the canvas group</summary>
    [SerializeField]
    CanvasGroup canvasGroup;

    /// <summary>Whether it is pressable</summary>
    bool pressable;

    /// <summary>Whether it is pressable (accessor)</summary>
    bool Pressable
    {
        get => pressable;
        set
        {
            pressable = value;
            if (canvasGroup != null)
            {
                canvasGroup.interactable = pressable;
                canvasGroup.blocksRaycasts = pressable;
            }
        }
    }

    /// <summary>Force hiding from outside [tutorial]</summary>
    public bool ForceDisabled
    {
        get;
        set;
    }

    /// <summary>Reference to the text to display</summary>
    [SerializeField]
    TextMeshProUGUI displayText;

    /// <summary>Reference to the bubble background</summary>
    [SerializeField]
    Image bubbleBackground;

    /// <summary>Reference to the tail background</summary>
    [SerializeField]
    Image tailBackground;

    /// <summary>Whether there are changeable colors</summary>
    [SerializeField]
    bool changeableColors;

    /// <summary>Whether the text should show cooldown</summary>
    [SerializeField]
    bool showCooldown;

    /// <summary>Color for the background when black (and text)</summary>
    [SerializeField, ShowIf("changeableColors", true)]
    Color whiteColor;

    /// <summary>Color for the background when white (and text)</summary>
    [SerializeField, ShowIf("changeableColors", true)]
    Color blackColor;

    /// <summary>Controller glyph to show when it is pressable</summary>
    [SerializeField]
    GameObject controllerGlyph;


    /// <summary>Game manager instance</summary>
    private RAGameManager gameManager;

    /// <summary>Back to truck manager</summary>
    private BackToTruckManager backToTruckManager;

    /// <summary>Final wave controller</summary>
    private FinalWaveController finalWaveController;

    /// <summary>Required to hide and show this gameobject</summary>
    private Vector3 initialScale;

    /// <summary>Own transform of the object</summary>
    private Transform myTransform;


    private List<Tween> activeTweens = new List<Tween>();


    void Start()
    {
        this.myTransform = transform;
        this.finalWaveController = GameObjectSingleton<FinalWaveController>.Instance;
        this.initialScale = transform.localScale;
        this.gameManager = RAGameManager.FindInstance();
        this.gameManager.WaveWon += OnWaveWon;
        this.gameManager.WaveStarted += OnWaveStarted;
        this.gameManager.GameFinished += OnGameFinished;
        this.backToTruckManager = GameObjectSingleton<BackToTruckManager>.Instance;
        this.backToTruckManager.OnEngineStartedStarting += EngineStartingUp;
        this.backToTruckManager.OnButtonPressed += HandlePressFromOthers;
        // Hide the button initially
        HideButton();
    }

    void OnDestroy()
    {
        foreach (var t in activeTweens) {
            if (t == null) continue;
            t.Kill();
        }
        activeTweens.Clear();
        if (gameManager != null)
        {
            // Unsubscribe
            this.gameManager.WaveWon -= OnWaveWon;
            this.gameManager.WaveStarted -= OnWaveStarted;
            this.gameManager.GameFinished -= OnGameFinished;
        }
        if (backToTruckManager != null)
        {
            backToTruckManager.OnEngineStartedStarting -= EngineStartingUp;
            backToTruckManager.OnButtonPressed -= HandlePressFromOthers;
        }
    }

    /// <summary>Callback for when a wave is won</summary>
    /// <param name="obj">Wave index</param>
    void OnWaveWon(int obj) {
        HideButton();
    }

    /// <summary>Callback for when the game is finished</summary>
    /// <param name="obj">Whether it is won</param>
    void OnGameFinished(bool obj) {
        HideButton();
    }

    /// <summary>Forces refresh of the back to truck button</summary>
    public void ForceRefresh()
    {
        HideButton();
        SetupButton(0.5f);
    }

    /// <summary>Callback for when a wave starts</summary>
    /// <param name="waveId">Wave index</param>
    void OnWaveStarted(int waveId)
    {
        HideButton();
        if (GameObjectSingleton<TutorialManager>.Instance.Active) {
            // Always hide back to truck button during the tutorial
            ForceDisabled = true;
        }
        SetupButton(3f);
    }

    /// <summary>Sets up for the button</summary>
    /// <param name="showDelay">Delay to show on screen</param>
    void SetupButton(float showDelay) {
        var t = DOVirtual.DelayedCall(showDelay, () => {
            if (!finalWaveController.FinalWaveActivated && !ForceDisabled)
            {
                if (showCooldown)
                {
                    // only cooldown
                    showButton();
                    StartCoroutine(WaitForCooldown());
                }
                else
                {
                    // cooldown plus ready
                    var readyTween = DOVirtual.DelayedCall(this.backToTruckManager.CooldownRemaining, () =>
                    {
                        Pressable = true;
                        showButton();
                    });
                    activeTweens.Add(readyTween);
                }
            }
        });
        activeTweens.Add(t);
    }

    /// <summary>Waits for the cooldown</summary>
    IEnumerator WaitForCooldown() {
        if (controllerGlyph != null)
        {
            controllerGlyph.SetActive(false);
        }
        SetBubbleColor(false);

        WaitForSeconds delay = new WaitForSeconds(0.2f);
        while (this.backToTruckManager.CooldownRemaining > 0) {
            int remainingSecondsRounded = Mathf.CeilToInt(this.backToTruckManager.CooldownRemaining);
            if (displayText != null) {
                displayText.text = string.Format(Loca.Get("bus_engine_cooldown"), remainingSecondsRounded);
            }
            yield return delay;
        }
        this.backToTruckManager.StopCooldown();
        ShowReadyText();
    }

    /// <summary>Shows the ready text</summary>
    void ShowReadyText() {
        Pressable = true;

        if (displayText != null)
        {
            displayText.text = Loca.Get("start_bus_engine");
        }
        if (controllerGlyph != null)
        {
            controllerGlyph.SetActive(true);
        }
        SetBubbleColor(true);
    }

    /// <summary>Callback for when the engine started up</summary>
    void EngineStartingUp()
    {
        if (controllerGlyph != null)
        {
            controllerGlyph.SetActive(false);
        }
        if (showCooldown) {
            Pressable = false;
            StartCoroutine(EngineStartingRoutine());
        }
    }

    /// <summary>Waits for the engine to start up</summary>
    IEnumerator EngineStartingRoutine()
    {
        this.backToTruckManager.TryStartEngine();
        SetBubbleColor(false);
        WaitForSeconds delay = new WaitForSeconds(0.2f);
        while (this.backToTruckManager.EngineStartingTimeRemaining > 0)
        {
            int remainingSecondsRounded = Mathf.CeilToInt(this.backToTruckManager.EngineStartingTimeRemaining);
            if (displayText != null)
            {
                displayText.text = string.Format(Loca.Get("starting_bus_engine"), remainingSecondsRounded);
            }
            yield return delay;
        }
        ShowWaitingForSurvivorsText();
    }

    /// <summary>Show the waiting for survivors text</summary>
    void ShowWaitingForSurvivorsText()
    {
        if (displayText != null)
        {
            displayText.text = Loca.Get("bus_waiting");
        }
    }

    /// <summary>Hides the button</summary>
    void HideButton() {
        // Tween killing
        foreach (var t in activeTweens) {
            if (t == null) continue;
            t.Kill();
        }
        activeTweens.Clear();

        this.button.interactable = false;
        this.myTransform.localScale = Vector3.zero;
        Pressable = false;
        this.gameObject.SetActive(false);
    }

    /// <summary>Shows the button</summary>
    void showButton() {
        this.gameObject.SetActive(true);
        this.button.interactable = true;
        this.myTransform.localScale = Vector3.zero;
        this.activeTweens.Add(this.myTransform.DOScale(this.initialScale, 0.5f).SetEase(Ease.OutBack));
    }

    /// <summary>Sets the background color of the bubble</summary>
    /// <param name="normal">Whether this is the normal state</param>
    void SetBubbleColor(bool normal)
    {
        if (changeableColors) {
            if (displayText != null)
            {
                displayText.color = normal ? blackColor : whiteColor;
            }
            if (bubbleBackground != null)
            {
                bubbleBackground.color = normal ? whiteColor : blackColor;
            }
            if (tailBackground != null)
            {
                tailBackground.color = normal ? whiteColor : blackColor;
            }
        }
    }

    /// <summary>Press from self</summary>
    public void HandlePressFromSelf()
    {
        if (Pressable) {
            // UI input pressed, tell back to truck manager
            if (gameObject.activeInHierarchy) {
                this.backToTruckManager.ButtonWasPressed();
            }
        }
    }

    /// <summary>Press from others</summary>
    public void HandlePressFromOthers() {
        Pressable = false;
    }

}
