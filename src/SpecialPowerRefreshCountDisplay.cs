/*
 * Shows how many refreshes remain for an energy type, and stays current after Setup through the
 * matching refiller's update event.
 */
using TMPro;
using UnityEngine;

public class SpecialPowerRefreshCountDisplay : MonoBehaviour
{
    [SerializeField] private GameObject textObject;
    [SerializeField] private TextMeshProUGUI textField;

    private EnergyRefiller energyRefiller;

    public void Setup(EnergyType energy)
    {
        energyRefiller = EnergyRefiller.FindEnergyFillerForEnergy(energy);
        energyRefiller.OnUpdatedRefreshCount += UpdateDisplay;
        UpdateDisplay(energyRefiller.CurrentRefreshesRemaining);
    }

    private void OnDestroy()
    {
        if (energyRefiller != null)
        {
            energyRefiller.OnUpdatedRefreshCount -= UpdateDisplay;
        }
    }


    private void UpdateDisplay(int amount)
    {
        if (textObject == null) return;

        bool hasRefreshes = amount > 0;

        textObject.SetActive(hasRefreshes);
        // The label shows one more than amount and is hidden at zero: 2 remaining shows "x3",
        // while 0 hides the text.
        textField.text = $"x{amount + 1}";
    }
}
