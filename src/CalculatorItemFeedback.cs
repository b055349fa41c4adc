/*
 * Shows bar feedback while the calculator item on this object is active: one base bar, plus an
 * upgrade bar when activation reports the upgrade. Start subscribes to the calculator's activation
 * events and to the game manager's wave-won event, and OnDestroy unsubscribes. Bars are created on
 * activation and their text is refreshed every frame from the description providers. They are
 * removed on deactivation or when a wave is won.
 */
using UnityEngine;

public class CalculatorItemFeedback : MonoBehaviour
{
    [SerializeField] private BaseItemDefinition itemRef;
    [SerializeField] private AbstractDescriptionProvider calcDescription;
    [SerializeField] private AbstractDescriptionProvider calcUpgradeDescription;

    private CalculatorItemLogic calculator;
    private RAGameManager gameManager;

    private BarItemFeedback calcFeedback;
    private BarItemFeedback calcUpgradeFeedback;
    private ItemFeedbackManager itemFeedbackManager;

    #region MONOBEHAVIOUR ================================================================

    void Start()
    {
        calculator = GetComponent<CalculatorItemLogic>();
        calculator.CalcActivated += CalculatorActivated;
        calculator.CalcDeactivated += CalculatorDeactivated;

        gameManager = RAGameManager.FindInstance();
        gameManager.WaveWon += WaveWon;
    }
    void OnDestroy()
    {
        if (calculator != null)
        {
            calculator.CalcActivated -= CalculatorActivated;
            calculator.CalcDeactivated -= CalculatorDeactivated;
        }
        if (gameManager != null)
        {
            gameManager.WaveWon -= WaveWon;
        }
    }
 
    void WaveWon(int wave)
    {
        // Winning a wave is handled as a deactivation, so both bars are removed.
        CalculatorDeactivated();
    }

    void CalculatorActivated(bool enabledUpgrade)
    {
        // Looked up on first need, since either handler may run first.
        if (itemFeedbackManager == null)
        {
            itemFeedbackManager = SingletonLookup.Instance.InstanceOfType<ItemFeedbackManager>();
        }
        // The null check makes repeated activations reuse the existing bar instead of stacking new
        // ones.
        if (calcFeedback == null)
        {
            calcFeedback = itemFeedbackManager.PlaceBarFeedback(itemRef.Icon, 0) as BarItemFeedback;
            calcFeedback.SetTextFieldActive(true);
        }
        // An activation without the upgrade leaves any existing upgrade bar in place.
        if(enabledUpgrade)
        {
            if (calcUpgradeFeedback == null)
            {
                calcUpgradeFeedback = itemFeedbackManager.PlaceBarFeedback(itemRef.Icon, 0) as BarItemFeedback;
                calcUpgradeFeedback.SetTextFieldActive(true);
                calcUpgradeFeedback.SetUpgradeIconActive(true);
            }
        }
    }

    void CalculatorDeactivated()
    {
        if (itemFeedbackManager == null)
        {
            itemFeedbackManager = SingletonLookup.Instance.InstanceOfType<ItemFeedbackManager>();
        }
        if (calcFeedback != null)
        {
            itemFeedbackManager.RemoveBarFeedback(calcFeedback);
        }
        if (calcUpgradeFeedback != null)
        {
            itemFeedbackManager.RemoveBarFeedback(calcUpgradeFeedback);
        }
        // Clearing both references lets the next activation create fresh bars.
        calcFeedback = null;
        calcUpgradeFeedback = null;
    }

    void Update()
    {
        if(calcFeedback!=null)
        {
            // Text is set every frame, so changes in the description show up at once.
            calcFeedback.SetText(calcDescription.Description);
        }
        if (calcUpgradeFeedback != null)
        {
            calcUpgradeFeedback.SetText(calcUpgradeDescription.Description);
        }
    }
    #endregion ===========================================================================
}
