/*
 * Links a Toggle to the static Active flag for using Twitch viewer names, persisted in the
 * encrypted save as 1 or 0 with off as the default.
 */
using static ZENRIVAN.SaveX.SaveFactory;
using UnityEngine;
using UnityEngine.UI;

public class TwitchUseViewerNamesSetting : MonoBehaviour
{
    private readonly string saveKey = "useTwitchViewerNames";
    public static bool Active;
    private Toggle toggle;

    private void Awake()
    {
        setupToogle();
    }

    private void setupToogle()
    {
        toggle = GetComponent<Toggle>();

        // Because the listener is not yet registered, setting isOn here does not reach
        // updateState.
        if (checkState())
            toggle.isOn = true;
        if (toggle != null) toggle.onValueChanged.AddListener(updateState);

        // This call sets Active and rewrites the save from the stored value.
        updateState(checkState());
    }

    private void updateState(bool value)
    {
        CryptedSaveFile.SetInt(saveKey, value ? 1 : 0);
        Active = value;
    }

    private bool checkState()
    {
        return CryptedSaveFile.GetInt(saveKey, 0) == 1;
    }
}
