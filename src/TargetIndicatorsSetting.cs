/*
 * Links a Toggle to the static enableTargetIndicators flag and persists it in the encrypted save
 * as 1 or 0, with on as the default.
 */
using static ZENRIVAN.SaveX.SaveFactory;
using UnityEngine;
using UnityEngine.UI;

public class TargetIndicatorsSetting : MonoBehaviour
{
    public static bool enableTargetIndicators;

    private readonly string targetIndicatorKey = "targetIndicator";
    private Toggle toggle;

    private void Awake()
    {
        setupToogle();
    }

    private void setupToogle()
    {
        toggle = GetComponent<Toggle>();

        // Registering before isOn is set lets a loaded "on" state flow through updateState and set
        // the static flag.
        toggle.onValueChanged.AddListener(updateState);

        // isOn raises onValueChanged only if the value changes, and a saved "off" leaves the
        // toggle as it was.
        if (checkTargetIndicatorState())
            toggle.isOn = true;
    }

    private void updateState(bool value)
    {
        CryptedSaveFile.SetInt(targetIndicatorKey, value ? 1 : 0);
        enableTargetIndicators = value;
    }

    private bool checkTargetIndicatorState()
    {
        return CryptedSaveFile.GetInt(targetIndicatorKey, 1) == 1;
    }
}
