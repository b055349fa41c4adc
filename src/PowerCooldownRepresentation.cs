/*
 * Shows an EnergyType's cooldown as a count, a draining radial fill and a dark overlay, then
 * flashes once when the energy is full again. The count of missing tokens stands for seconds
 * remaining, and each AvailableTokensChanged event restarts a one-second drain down to the next
 * step. SetEnergy must be called before any update; until the first event the display keeps its
 * scene state.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class PowerCooldownRepresentation : MonoBehaviour
{
    [SerializeField] private Image blackOverlay;

    [SerializeField] private Image fill;

    [SerializeField] private Image readyFlash;

    [SerializeField] private TextMeshProUGUI text;

    private EnergyType energy;
    /// <summary>
    /// Starts true so that no ready flash plays until a cooldown has actually been shown.
    /// </summary>
    private bool isReady = true;

    public void SetEnergy(EnergyType _energy)
    {
        energy = _energy;
        energy.AvailableTokensChanged += AvailableTokensChanged;
    }

    private void OnDestroy()
    {
        if (energy != null) energy.AvailableTokensChanged -= AvailableTokensChanged;
    }

    private void AvailableTokensChanged(IUsageToken token, int amount)
    {
        // The handler ignores its arguments and reads state from energy. With MaxAmount 10 and 7
        // tokens available, remaining is 3, so the text shows "3".
        var remaining = energy.MaxAmount - energy.AvailableTokens;
        if (remaining <= 0)
        {
            fill.enabled = false;
            blackOverlay.enabled = false;
            text.text = "";
            AbilityReadyFeedback();
        }
        else
        {
            isReady = false;
            fill.enabled = true;
            blackOverlay.enabled = true;
            text.text = remaining.ToString();
            UpdateSecondsRemaining(remaining);
        }
    }

    private void UpdateSecondsRemaining(int secondsRemaining)
    {
        fill.fillAmount = FillPercntageForSecondsRemaining(secondsRemaining);
        // Continuing the example, the fill jumps to 0.3 and drains linearly to 0.2 over one
        // second. SetUpdate(false) keeps the tween on scaled time.
        fill.DOFillAmount(FillPercntageForSecondsRemaining(secondsRemaining - 1), 1).SetEase(Ease.Linear)
            .SetUpdate(false);
    }

    private float FillPercntageForSecondsRemaining(int secondsRemaining)
    {
        // Clamp01 keeps the fill in 0..1, so a result above MaxAmount or below zero (remaining 1
        // gives 0 for the next step) stays in range.
        return Mathf.Clamp01(secondsRemaining / (float) energy.MaxAmount);
    }

    private void AbilityReadyFeedback()
    {
        if (isReady) return;
        // The zero-length fade sets alpha to 0 before the component is enabled. It then fades in
        // over 0.1 s and out over 0.4 s.
        readyFlash.DOFade(0, 0);
        readyFlash.enabled = true;
        readyFlash.DOFade(1, 0.1f).SetEase(Ease.OutSine).OnComplete(() => { readyFlash.DOFade(0, 0.4f).SetEase(Ease.OutExpo); });
        isReady = true;
    }
}
