/*
 * Loads the Twitch voting time in seconds from the encrypted save (default 30) into the static
 * Seconds and a TMP input field, clamping any entry to 15..120.
 */
using static ZENRIVAN.SaveX.SaveFactory;
using TMPro;
using UnityEngine;

public class TwitchVotingTimeSetting : MonoBehaviour
{
    private readonly string saveKey = "missionSelectTime";

    public static int Seconds;
    private TMP_InputField inputField;

    private void Awake()
    {
        setupField();
    }

    private void setupField()
    {
        inputField = GetComponent<TMP_InputField>();

        LoadString();

        inputField.text = Seconds.ToString();

        if (inputField != null) inputField.onEndEdit.AddListener(UpdateString);

        // Passing through the int overload clamps and rewrites the loaded value, so an
        // out-of-range save is corrected at load.
        UpdateString(Seconds);
    }

    private void UpdateString(string value)
    {
        var valueMins = 0;

        // When parsing fails, TryParse leaves 0, which the clamp raises to 15.
        int.TryParse(value, out valueMins);

        UpdateString(valueMins);
    }

    private void UpdateString(int value)
    {
        // An entry of 200 becomes 120 and 5 becomes 15. The clamped text goes back into the field
        // without firing its change events.
        value = Mathf.Clamp(value, 15, 120);
        inputField.SetTextWithoutNotify(value.ToString());
        CryptedSaveFile.SetInt(saveKey, value);
        Seconds = value;
    }

    private void LoadString()
    {
        Seconds = CryptedSaveFile.GetInt(saveKey, 30);
    }
}
