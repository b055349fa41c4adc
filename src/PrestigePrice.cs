/*
 * Shows the prestige cost in parts on a label, refreshed only when the prestige level changes
 * while enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class PrestigePrice : MonoBehaviour
{
    [SerializeField]
    Text prestigePrice;

    PrestigeManager prestigeManager;

    void OnEnable()
    {
        prestigeManager = FindObjectOfType<PrestigeManager>();
        prestigeManager.PrestigeLevelChanged += PrestigeChanged;
    }

    void PrestigeChanged(int obj)
    {
        prestigePrice.text = prestigeManager.Cost.Parts.ToString();
    }

    void OnDisable()
    {
        if (prestigeManager != null)
        {
            prestigeManager.PrestigeLevelChanged -= PrestigeChanged;
        }
    }
}
