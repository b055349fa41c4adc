/*
 * Links a Toggle to the static enableScreenShake flag and persists it in the encrypted save as 1
 * or 0, with on as the default.
 */
using static ZENRIVAN.SaveX.SaveFactory;
using UnityEngine;
using UnityEngine.UI;

public class ScreenShakeSetting : MonoBehaviour
{
    public static bool enableScreenShake;

    private readonly string screenShakeKey = "screenShake";
    private Toggle toggle;

    private void Awake()
    {
        setupToogle();
    }

    private void setupToogle()
    {
        toggle = GetComponent<Toggle>();

        // The listener is added before isOn is set, so loading a saved "on" state also updates the
        // static flag.
        toggle.onValueChanged.AddListener(updateState);

        // A Toggle fires onValueChanged only on an actual change, and a saved "off" leaves isOn
        // untouched.
        if (checkState()) toggle.isOn = true;
    }

    private void updateState(bool value)
    {
        CryptedSaveFile.SetInt(screenShakeKey, value ? 1 : 0);
        enableScreenShake = value;
    }

    private bool checkState()
    {
        return CryptedSaveFile.GetInt(screenShakeKey, 1) == 1;
    }
}
