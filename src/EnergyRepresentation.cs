/*
 * A UI bar for one EnergyType. It listens to AvailableTokensChanged, tweens the fill image to
 * available divided by max over 0.5s, and writes the integer count to an optional text. SetEnergy
 * unsubscribes from the previous energy first, so only one energy drives the bar.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class EnergyRepresentation : MonoBehaviour
{
    [SerializeField]
    protected EnergyType energy;
    [SerializeField]
    protected Text amountText;
    [SerializeField]
    protected Image fill;
    public EnergyType Energy => energy;

    protected virtual void Start()
    {
        SetEnergy(energy);
    }

    protected virtual void OnDestroy()
    {
        RemoveEnergy();
    }

    public void SetEnergy(EnergyType _energy)
    {
        RemoveEnergy();
        energy = _energy;
        if (energy != null)
        {
            Energy.AvailableTokensChanged += updateEnergyAmount;
            updateEnergyAmount(Energy, Energy.AvailableTokens);
        }
    }

    public void RemoveEnergy()
    {
        if (energy != null)
        {
            Energy.AvailableTokensChanged -= updateEnergyAmount;
        }
    }

    protected virtual void updateEnergyAmount(IUsageToken tokenType, int newEnergy)
    {
        // Reads the current amount from Energy and ignores the newEnergy argument.
        float energy = Energy.AvailableTokens;
        float maxAmount = Energy.MaxAmount;
        // A max of 0 shows an empty bar instead of dividing by zero.
        float fillTarget = maxAmount == 0? 0 : energy / maxAmount;
        // Stops any running fill tween so that rapid changes do not stack.
        fill.DOKill(false);
        fill.DOFillAmount(fillTarget, 0.5f);
        if (amountText != null)
        {
            amountText.text = $"{(int)energy}";
        }
    }
}
