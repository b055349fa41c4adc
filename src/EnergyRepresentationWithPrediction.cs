/*
 * Extends the energy bar to preview the cost of the selected usable. When the active usable spends
 * this energy and can be afforded, the front fill shows what would remain and a background fill
 * shows the current amount, so the visible gap is the cost. Selection changes and deselection from
 * UsableManager both go through ActiveUsableChanged.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class EnergyRepresentationWithPrediction : EnergyRepresentation
{
    [SerializeField]
    private int usageCost;
    [SerializeField]
    protected Image backgroundFill;
    private UsableManager usableManager;
    protected override void Start()
    {
        // base.Start subscribes to the energy and draws once with the serialized usageCost, before
        // the manager is looked up.
        base.Start();
        usableManager = GameObjectSingleton<SingletonLookup>.Instance.InstanceOfType<UsableManager>();
        usableManager.ActiveUsableChanged += ActiveUsableChanged;
        usableManager.UsableDeselected += ActiveUsableChanged;
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        if (usableManager != null)
        {
            usableManager.ActiveUsableChanged -= ActiveUsableChanged;
            usableManager.UsableDeselected -= ActiveUsableChanged;
        }
    }

    private void ActiveUsableChanged()
    {
        if (usableManager.CurrentActiveUsable != null && usableManager.CurrentActiveUsable.TokenType == energy)
        {
            usageCost = usableManager.CurrentActiveUsable.RequiredAmountOfTokens;
            updateEnergyAmount(energy, energy.AvailableTokens);
            return;
        }
        // A redraw is needed only to clear an earlier preview.
        if (usageCost != 0)
        {
            usageCost = 0;
            updateEnergyAmount(energy, energy.AvailableTokens);
        }
    }
    protected override void updateEnergyAmount(IUsageToken tokenType, int newEnergy)
    {
        float energy = Energy.AvailableTokens;
        float maxAmount = Energy.MaxAmount;
        fill.DOKill(false);
        backgroundFill.DOKill(false);
        // With energy 30, max 100 and cost 10, the background goes to 0.3 and the fill to 0.2. An
        // unaffordable or zero cost hides the background in 0.25s and shows the plain amount.
        if (energy >= usageCost && usageCost > 0)
        {
            backgroundFill.DOFillAmount(fillRatio(energy, maxAmount), 0.5f);
            var fillTarget = fillRatio(energy - usageCost, maxAmount);
            fill.DOFillAmount(fillTarget, 0.5f);
        }
        else
        {
            backgroundFill.DOFillAmount(0, 0.25f);
            var fillTarget = fillRatio(energy, maxAmount);
            fill.DOFillAmount(fillTarget, 0.5f);
        }

        if (amountText != null)
        {
            amountText.text = $"{(int) energy}";
        }
    }

    private static float fillRatio(float amount, float max)
    {
        // A zero or negative max yields 0.
        return max > 0 ? amount / max : 0f;
    }
}
