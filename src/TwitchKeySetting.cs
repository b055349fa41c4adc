/*
 * Loads the Twitch key from the encrypted save into the static Key and a TMP input field, and
 * saves the field's text whenever editing ends.
 */
using static ZENRIVAN.SaveX.SaveFactory;
using TMPro;
using UnityEngine;

public class TwitchKeySetting : MonoBehaviour
{
    private readonly string saveKey = "twitchKey";

    public static string Key;
    private TMP_InputField inputField;

    private void Awake()
    {
        setupField();
    }

    private void setupField()
    {
        inputField = GetComponent<TMP_InputField>();

        LoadString();

        // The field shows the loaded value before the listener is added.
        inputField.text = Key;

        if (inputField != null) inputField.onEndEdit.AddListener(UpdateString);

        // Writes the loaded value straight back, so the save entry exists even when it was empty;
        // an empty string is the default.
        UpdateString(Key);
    }

    private void UpdateString(string value)
    {
        CryptedSaveFile.SetString(saveKey, value);
        Key = value;
    }

    private void LoadString()
    {
        Key = CryptedSaveFile.GetString(saveKey, "");
    }
}
