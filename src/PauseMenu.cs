/*
 * Pause menu panel that expands or collapses in step with requesting or releasing the pause
 * manager's own pause. It starts collapsed and unpaused. The Menu button opens it only when
 * pausing is permitted and the settings, tutorial and merchant panels are all closed.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class PauseMenu : AbstractExpandablePanelWithBackground
{
    private PauseManager pauseManager;
    public bool PauseAllowed { get; set; }
    private SettingsMenu settings;
    private TutorialIndexPanel tutorialPanel;
    private InputInformation inputInformation;
    private MerchantPanel merchantPanel;
    private RAGameManager gameManager;

    void Awake()
    {
        inputInformation = GameObjectSingleton<InputInformation>.Instance;
        gameManager = RAGameManager.FindInstance();
        settings = FindObjectOfType<SettingsMenu>();
        tutorialPanel = FindObjectOfType<TutorialIndexPanel>();
        merchantPanel = FindObjectOfType<MerchantPanel>();
        pauseManager = GameObjectSingleton<PauseManager>.Instance;
        PauseAllowed = true;
        ForceState(false);
    }

    public void Toggle()
    {
        // Flips based on the panel's expanded state, so closing the menu also releases its pause.
        ForceState(!IsExpanded);
    }

    public void ForceState(bool state)
    {
        pauseManager.SetPaused(state);
        SetPanelExpanded(state, false, null);
    }

    private void Update()
    {
        if (inputInformation.GetButtonDown("Menu", false) && PauseAllowed && !settings.IsExpanded && !tutorialPanel.IsExpanded && !merchantPanel.IsExpanded)
        {
            TryToPause();
        }
    }

    public void TryToPause()
    {
        if (pauseManager.AllowedToPause)
        {
            // Closing also goes through this permission check, so the menu stays open while
            // pausing is disallowed.
            Toggle();
        }
    }
}
