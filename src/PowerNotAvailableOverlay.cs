/*
 * Shows the overlay while the assigned energy pool is below its maximum, updating on every token
 * change; SetEnergy subscribes and applies the current state immediately.
 */
using DG.Tweening;
using UnityEngine;

public class PowerNotAvailableOverlay : MonoBehaviour
{


  [SerializeField]
  private GameObject overlay;

  EnergyType energy;

  public void SetEnergy(EnergyType _energy)
  {
    energy = _energy;
    energy.AvailableTokensChanged += AvailableTokensChanged;
    AvailableTokensChanged(energy, energy.AvailableTokens);
  }

  void OnDestroy()
  {
    if (energy != null)
    {
      energy.AvailableTokensChanged -= AvailableTokensChanged;
    }
  }

  private void AvailableTokensChanged(IUsageToken token, int amount)
  {
    overlay.SetActive(energy.AvailableTokens < energy.MaxAmount);
  }

}
