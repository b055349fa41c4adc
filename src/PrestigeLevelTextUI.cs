/*
 * Shows the current prestige level through the localized "year_x" format, optionally one higher,
 * and refreshes whenever PrestigeLevelChanged fires.
 */
using UnityEngine;
using UnityEngine.UI;

public class PrestigeLevelTextUI : MonoBehaviour
{
    private readonly string textTemplate = "year_x";

    [SerializeField] private Text text;
    [SerializeField] private bool showNextYear;
    private IPrestigeLevel prestigeLevel;

    private void OnEnable()
    {
        prestigeLevel = PrestigeManager.FindInstance();
        prestigeLevel.PrestigeLevelChanged += PrestigeChanged;
    }

    private void OnDisable()
    {
        prestigeLevel.PrestigeLevelChanged -= PrestigeChanged;
    }

    private void Start()
    {
        // Start runs once after the first OnEnable, so re-enabling shows nothing new until the
        // next level change.
        PrestigeChanged(prestigeLevel.CurrentPrestigeLevel);
    }

    private void PrestigeChanged(int i)
    {
        // With showNextYear set, level 3 is shown as 4.
        if (showNextYear)
            i++;
        
        text.text = string.Format(Loca.Get(textTemplate), i);
    }
}
