/*
 * Opens or closes the prestige panel through an animator bool, shows the upgrade cost and binds
 * the upgrade button to PrestigeManager.TryUpgrade.
 */
using UnityEngine;
using UnityEngine.UI;

public class PrestigePanel : MonoBehaviour
{
    [SerializeField] private Text costText;
    [SerializeField] private Button upgradeButton;
    [SerializeField] private Animator animator;
    private PrestigeManager prestigeManager;

    private void Start()
    {
        prestigeManager = FindObjectOfType<PrestigeManager>();
    }

    /// <summary>
    /// Needs Start to have run so that prestigeManager is set.
    /// </summary>
    public void ShowPrestigePanel(bool state)
    {
        animator.SetBool("YearPanelState", state);
        updateCost();
        // Clearing first keeps one click handler no matter how often the panel is shown; the cost
        // text changes only when TryUpgrade succeeds.
        upgradeButton.onClick.RemoveAllListeners();
        upgradeButton.onClick.AddListener(() =>
        {
            if (prestigeManager.TryUpgrade())
                updateCost();
        });
    }

    private void updateCost()
    {
        costText.text = NumberToString.Format(prestigeManager.Cost.Parts);
    }
}
