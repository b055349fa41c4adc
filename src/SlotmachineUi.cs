/*
 * Drives the slot machine screen. When the machine reports a new modifier, a coroutine cycles
 * random names from the wave's available events for five to eight seconds while the spin slows,
 * then flashes the screen in fail or win colours, shows the real result and re-enables play. A
 * not-enough-parts signal flashes a warning screen red and then restores whichever screen
 * currentScreen holds. Each wave start resets the display to the logo and makes the machine
 * playable again.
 */
using System;
using System.Collections;
using System.Diagnostics;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Debug = UnityEngine.Debug;
using Random = UnityEngine.Random;

public class SlotmachineUi : MonoBehaviour
{
    [SerializeField] private Text currentModifierText;
    [SerializeField] private Color finishColor;
    [SerializeField] private Color finishColorHightlight;
    private RAGameManager gameManager;
    [SerializeField] private GameObject logo;
    [SerializeField] private Text[] pricesTexts;
    [SerializeField] private Image screen;
    [SerializeField] private GameObject screenContent;
    [SerializeField] private Image screenHighlight;
    private ModifierSlotMachine slotmachine;
    private Animator slotmachineAnimator;
    [SerializeField] private float timeToShowRandom;
    [SerializeField] private Button slotmachineButton;
    [SerializeField] private VariableSound failSound;
    [SerializeField] private VariableSound winSound;
    [SerializeField] private VariableSound spinSound;
    [SerializeField] private GameObject warningScreen;

    private GameObject currentScreen;

    /// <summary>
    /// The subscriptions happen here, but the animator and currentScreen are set in OnEnable, which
    /// runs first, so both are ready before any event arrives.
    /// </summary>
    private void Start()
    {
        slotmachine = FindObjectOfType<ModifierSlotMachine>();
        slotmachine.NewModifierRandomed += DisplayRandomDrawing;
        slotmachine.NotEnoughParts += showWarning;
        gameManager = RAGameManager.FindInstance();
        gameManager.WaveStarted += resetSlotmachine;
        updatePrice();
    }

    private void OnEnable()
    {
        slotmachineAnimator = GetComponentInChildren<Animator>();
        currentScreen = logo;
    }

    public void ShowSlotmachine()
    {
        transform.DOScale(1f, 0.5f);
        updatePrice();
    }

    public void CloseSlotmachine()
    {
        transform.DOScale(0f, 0.5f);
    }

    private void resetSlotmachine(int obj)
    {
        logo.SetActive(true);
        screenContent.SetActive(false);
        // Rebind returns the animator to its default state, which drops any spin state left over
        // from the previous round.
        slotmachineAnimator.Rebind();
        resetScreenColor();
        makePlayable();
        currentScreen = logo;
    }

    private void DisplayRandomDrawing(AbstractGameEvent obj)
    {
        StartCoroutine(showRandomDrawingForTime(obj));
        logo.SetActive(false);
        screenContent.SetActive(true);
    }

    private void updatePrice()
    {
        foreach (var textfield in pricesTexts)
        {
            // Scrambles the digits while tweening each label to the current price over half a
            // second.
            textfield.DOText(slotmachine.CurrentPrice.ToString(), 0.5f, true, ScrambleMode.Numerals);
        }
    }

    private void showWarning()
    {
        // The colours are captured before the red flash so that disableWarning can tween back to
        // them.
        var previousColor = screen.color;
        var previoushighlightColor = screenHighlight.color;
        currentScreen.SetActive(false);
        warningScreen.SetActive(true);
        // The button stays disabled until the four half-second red loops finish, roughly two
        // seconds.
        slotmachineButton.interactable = false;

        screen.DOColor(Color.red, 0.5f).SetLoops(4).SetEase(Ease.InOutExpo);
        screenHighlight.DOColor(Color.red, 0.5f).SetLoops(4).SetEase(Ease.InOutExpo)
            .OnComplete(() => { disableWarning(previoushighlightColor, previousColor); });

        GameObjectSingleton<SoundSpawner>.Instance.PlaySound(failSound);
    }

    private void disableWarning(Color previoushighlightColor, Color previousColor)
    {
        screenHighlight.DOColor(previoushighlightColor, 0.1f);
        screen.DOColor(previousColor, 0.1f);
        currentScreen.SetActive(true);
        warningScreen.SetActive(false);
        slotmachineButton.interactable = true;
    }

    private IEnumerator showRandomDrawingForTime(AbstractGameEvent obj)
    {
        currentScreen = screenContent;
        // Overwrites the serialized duration with a new random value on every spin.
        timeToShowRandom = Random.Range(5f, 8f);
        slotmachineButton.interactable = false;
        resetScreenColor();
        var available = slotmachine.PossibleEvents.AvailableEvents(gameManager.WaveInfo.WaveNumber, 0, 0);
        var stopwatch = new Stopwatch();
        stopwatch.Start();

        slotmachineAnimator.SetBool("SpeedMarker", true);
        // Worked example for a 6 second run: at 3 seconds perc is 0.5, so SpinSpeed is 0.5 and the
        // next name appears half a second later. Near the end the wait approaches one second, so
        // the names change more and more slowly.
        while (stopwatch.Elapsed < TimeSpan.FromSeconds(timeToShowRandom))
        {
            var perc = (float)((stopwatch.Elapsed.TotalSeconds + 0.0) / timeToShowRandom);
            var newRand = available[Random.Range(0, available.Length)];
            currentModifierText.text = nameForRandEvent(newRand);
            GameObjectSingleton<SoundSpawner>.Instance.PlaySound(spinSound);
            slotmachineAnimator.SetFloat("SpinSpeed", 1 - perc);
            // At the start perc is near zero, so the first names change almost every frame.
            yield return new WaitForSeconds(1 * perc);
        }

        // Five half-second loops, about 2.5 seconds, pass before makePlayable re-enables the
        // button.
        if (obj is BlankEvent)
        {
            screen.DOColor(Color.red, 0.5f).SetLoops(5).SetEase(Ease.InOutExpo);
            screenHighlight.DOColor(Color.red, 0.5f).SetLoops(5).SetEase(Ease.InOutExpo).OnComplete(() => makePlayable());

            GameObjectSingleton<SoundSpawner>.Instance.PlaySound(failSound);
        }
        else
        {
            screen.DOColor(finishColor, 0.5f).SetLoops(5).SetEase(Ease.InOutExpo);
            screenHighlight.DOColor(finishColorHightlight, 0.5f).SetLoops(5).SetEase(Ease.InOutExpo).OnComplete(() => makePlayable());

            GameObjectSingleton<SoundSpawner>.Instance.PlaySound(winSound);
        }
        // The real result replaces the last random name only after the cycling ends.
        currentModifierText.text = nameForRandEvent(obj);
        slotmachineAnimator.SetBool("SpeedMarker", false);
        slotmachineAnimator.speed = 1f;
        slotmachineAnimator.SetFloat("SpinSpeed", 0f);
        updatePrice();
    }

    private void resetScreenColor()
    {
        screen.DOColor(Color.white, 0.1f);
        screenHighlight.DOColor(Color.white, 0.1f);
    }

    private void makePlayable()
    {
        slotmachineButton.interactable = true;
        slotmachine.CanBePlayed        = true;
    }

    /// <summary>
    /// For tiered events, the {{tier}} placeholder in the name is replaced by the tier number. At
    /// tier zero, or for events that aren't tiered, the name is returned unchanged.
    /// </summary>
    private string nameForRandEvent(AbstractGameEvent randEvent)
    {
        var name = randEvent.EventName;
        var tiered = randEvent as TieredEvent;
        if (tiered == null)
        {
            return name;
        }

        if (tiered.Tier != 0)
        {
            name = name.Replace("{{tier}}", tiered.Tier.ToString());
        }

        return name;
    }
}
