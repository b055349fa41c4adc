/*
 * Each frame, when the subclass reports a selected item and its upgradeButton is pressed, this
 * calls TryUpgrade. It does so only while the GUI is in the Base state and the subclass allows the
 * upgrade.
 */
using UnityEngine;

public abstract class AbstractUpgrader : MonoBehaviour
{
    private InputInformation inputInformation;
    private GUIStateManager guiStateManager;
    protected abstract bool hasItemSelected { get; }
    protected abstract string upgradeButton { get; }
    protected abstract bool allowedToUpgrade { get; }

    protected virtual void Start()
    {
        inputInformation = InputInformation.Instance;
        guiStateManager = GUIStateManager.Instance;
    }

    protected virtual void Update()
    {
        if (hasItemSelected && inputInformation.GetButtonDown(upgradeButton))
        {
            HandleUpgradePressed();
        }
    }

    public abstract void TryUpgrade();

    /// <summary>
    /// Protected so subclasses can trigger it from other input, and the GUI state and permission
    /// checks still apply.
    /// </summary>
    protected void HandleUpgradePressed()
    {
        if (guiStateManager.CurrentState == GUIState.Base && allowedToUpgrade)
        {
            TryUpgrade();
        }
    }
}
