/*
 * Shows a single modal confirm/cancel prompt and runs the action chosen for whichever button
 * closes it. Callers set the texts with SetText, may call SetCurrencyCost and
 * SetCustomCancelAction, and then call ShowPrompt, which stores the confirm action, selects a
 * button and expands the panel. Confirm and Cancel each run at most one of the two queued actions,
 * clear both, collapse the panel and give UI selection back to whatever was selected before the
 * prompt opened. While the prompt is visible, Update turns the cancel input into a Cancel call one
 * frame later. AnimatePanel fades the backdrop and scales the panel together.
 */
using System;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Popup : AbstractExpandablePanel
{
    private const string cancelButtonString = "UICancel";

    [SerializeField] private CanvasGroup blackPanel;
    [SerializeField] private TextMeshProUGUI mainTextBox;
    [SerializeField] private TextMeshProUGUI subTextBox;
    [SerializeField] private GameObject confirmButton;
    [SerializeField] private TextMeshProUGUI confirmTextBox;
    [SerializeField] private GameObject cancelButton;
    [SerializeField] private TextMeshProUGUI cancelTextBox;
    [SerializeField] private GameObject costPanel;
    [SerializeField] private TextMeshProUGUI costText;
    [SerializeField] private GameObject threatCostPanel;
    [SerializeField] private TextMeshProUGUI threatCostText;
    [SerializeField] private GameObject foodCostPanel;
    [SerializeField] private TextMeshProUGUI foodCostText;
    [SerializeField] private GameObject cachedSelectedObject;
    public bool PromptIsVisible { get; private set; }

    private VendingMachine.CurrencyType displayCurrency = VendingMachine.CurrencyType.Scrap;
    private Action queuedAction;
    private Action queuedCancelAction;
    private bool closeAfterOneFrame;
    private InputInformation inputInformation;


    public static readonly string defaultConfirmMessage = "confirm";
    public static readonly string defaultCancelMessage = "cancel";
    public static readonly string defaultCloseMessage = "close";

    /// <summary>
    /// Filled lazily by Instance, first from the scene's SingletonLookup and otherwise by creating
    /// a new GameObject that carries a Popup component.
    /// </summary>
    public static Popup _instance;
    public static Popup Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = GameObjectSingleton<SingletonLookup>.Instance.InstanceOfType<Popup>();
                if (_instance == null)
                {
                    GameObject instanceObject = new GameObject("Popup");
                    _instance = instanceObject.AddComponent<Popup>();
                }
            }

            return _instance;
        }
    }

    /// <summary>
    /// Collapses the panel instantly at startup, so the prompt starts hidden.
    /// </summary>
    private void Start()
    {
        inputInformation = GameObjectSingleton<InputInformation>.Instance;
        PromptIsVisible = false;
        SetPanelExpanded(false, true);
    }

    private void Update()
    {
        if (PromptIsVisible)
        {


            // The cancel input only sets a flag, and Cancel runs on the next Update. The flag is
            // cleared after Cancel, so a single press closes the prompt once.
            if (closeAfterOneFrame)
            {
                Cancel();
                closeAfterOneFrame = false;
                return;
            }
            if (inputInformation.GetButtonDown(cancelButtonString, true))
            {
                closeAfterOneFrame = true;
            }
        }
    }

    /// <summary>
    /// Applies only to the next ShowPrompt, which resets the currency to Scrap after it has used
    /// it.
    /// </summary>
    public void SetCurrencyCost(VendingMachine.CurrencyType type)
    {
        displayCurrency = type;       
    }

    /// <summary>
    /// Selection is cleared and cached first so that Confirm or Cancel can restore it. With a null
    /// act, only the cancel button is shown and selected, which turns the prompt into a plain
    /// notice. A nonzero displayCost turns on exactly one cost panel, picked by displayCurrency.
    /// For example, SetCurrencyCost(Food) followed by ShowPrompt(a, 50) shows only foodCostPanel
    /// with "50" and sets the main text's right margin to 30.
    /// </summary>
    public void ShowPrompt(Action act, float displayCost = 0)
    {
        cachedSelectedObject = EventSystem.current.currentSelectedGameObject;
        EventSystem.current.SetSelectedGameObject(null);
        cancelButton.SetActive(true);
        if (act != null)
        {
            queuedAction = act;
            confirmButton.SetActive(true);
            confirmButton.GetComponent<Button>().Select();
        }
        else
        {
            confirmButton.SetActive(false);
            cancelButton.GetComponent<Button>().Select();
        }

        PromptIsVisible = true;
        SetPanelExpanded(true);
        costPanel.SetActive(displayCost != 0 && displayCurrency == VendingMachine.CurrencyType.Scrap);
        foodCostPanel.SetActive(displayCost != 0 && displayCurrency == VendingMachine.CurrencyType.Food);
        threatCostPanel.SetActive(displayCost != 0 && displayCurrency == VendingMachine.CurrencyType.Threat);

        Vector4 margins = mainTextBox.margin;
        margins.z = displayCost != 0 ? 30 : 0;
        mainTextBox.margin = margins;
        
        costText.text = displayCost.ToString();
        foodCostText.text = displayCost.ToString();
        threatCostText.text = string.Format(Loca.Get("additional_number"), displayCost);

        //reset display back to default
        displayCurrency = VendingMachine.CurrencyType.Scrap;
    }

    /// <summary>
    /// Uses the default confirm and cancel keys, which are always passed through Loca.Get.
    /// </summary>
    public void SetText(string main, string sub, bool localize = true)
    {
        SetText(main, sub, defaultConfirmMessage, defaultCancelMessage, localize);
    }

    /// <summary>
    /// localize applies only to main and sub. An empty sub hides the subtitle box. An empty confirm
    /// or cancel message falls back to the default key. All of the text is upper-cased.
    /// </summary>
    public void SetText(string main, string sub, string confirmMessage, string cancelMessage, bool localize = true)
    {
        if (localize)
        {
            mainTextBox.text = Loca.Get(main).ToUpper();
        }
        else
        {
            mainTextBox.text = main.ToUpper();
        }

        subTextBox.gameObject.SetActive(sub != string.Empty);
        if (sub == string.Empty)
        {
            subTextBox.text = string.Empty;
        }
        else if (localize)
        {
            subTextBox.text = Loca.Get(sub).ToUpper();
        }
        else
        {
            subTextBox.text = sub.ToUpper();
        }

        confirmTextBox.text = (confirmMessage != "" ? Loca.Get(confirmMessage) : Loca.Get(defaultConfirmMessage)).ToUpper();
        cancelTextBox.text = (cancelMessage != "" ? Loca.Get(cancelMessage) : Loca.Get(defaultCancelMessage)).ToUpper();
    }

    /// <summary>
    /// The cancel action is dropped by Confirm, so it runs only when the prompt closes through
    /// Cancel.
    /// </summary>
    public void SetCustomCancelAction(Action cancelAction)
    {
        queuedCancelAction = cancelAction;
    }

    /// <summary>
    /// The cancel action is cleared before the confirm action runs, so it never fires on this path.
    /// Selection is restored after a 0.1 s tween delay rather than right away.
    /// </summary>
    public void Confirm()
    {
        queuedCancelAction = null;
        queuedAction?.Invoke();
        queuedAction = null;

        PromptIsVisible = false;
        SetPanelExpanded(false);
        DOVirtual.DelayedCall(0.1f, () =>
        {
            if (cachedSelectedObject != null)
            {
                EventSystem.current.SetSelectedGameObject(cachedSelectedObject);
            }
        });


        confirmButton.SetActive(false);
        cancelButton.SetActive(false);
        
        
    }

    /// <summary>
    /// Runs the custom cancel action, if one was set, and drops the confirm action without running
    /// it. Selection is restored right away.
    /// </summary>
    public void Cancel()
    {
        queuedCancelAction?.Invoke();
        queuedCancelAction = null;
        queuedAction = null;

        PromptIsVisible = false;
        SetPanelExpanded(false);

        
        if (cachedSelectedObject != null)
        {
            EventSystem.current.SetSelectedGameObject(cachedSelectedObject);
        }

        confirmButton.SetActive(false);
        cancelButton.SetActive(false);
        
    }
    
     /// <summary>
     /// Running tweens are killed first, so a reversed open or close starts from the current fade
     /// and scale. The backdrop stays non-interactive and lets raycasts through until the fade
     /// completes, and then blocks them only if the panel expanded. The callback fires when the
     /// scale tween ends. Both tweens follow the base's ignoreTimeScale setting.
     /// </summary>
     protected override void AnimatePanel(bool expand, Ease ease, float duration, Action callback)
    {
        blackPanel.DOKill();
        transform.DOKill();
    
        int fadeAmount = expand ? 1 : 0;
        Vector3 scale = expand ? Vector3.one : Vector3.zero;
    
        blackPanel.interactable = false;
        
        blackPanel.blocksRaycasts = false;
    
        blackPanel.DOFade(fadeAmount, duration).SetEase(ease).OnComplete(() =>
        {
            // Re-enable the canvas group once the animation is complete
            blackPanel.interactable = expand;
            blackPanel.blocksRaycasts = expand;

        }).SetUpdate(ignoreTimeScale);
    
        transform.DOScale(scale, duration).SetEase(ease).OnComplete(() =>
        {
            callback?.Invoke();
        }).SetUpdate(ignoreTimeScale);
    }
}
