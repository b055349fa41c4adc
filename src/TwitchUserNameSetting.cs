/*
 * Keeps the Twitch user name in a static property backed by the encrypted save and a TMP input
 * field, saving the field's text whenever editing ends.
 */
using static ZENRIVAN.SaveX.SaveFactory;
using TMPro;
using UnityEngine;

public class TwitchUserNameSetting : MonoBehaviour
{
    private readonly string saveKey = "twitchUserName";
    private static string userId;
    private TMP_InputField inputField;

    public static string UserId
    {
        // Lowercases on every read while the raw text is what gets saved, so "MyName" is stored as
        // typed and read back as "myname". Reads need userId set first.
        get => userId.ToLower();
        set => userId = value;
    }

    private void Awake()
    {
        setupField();
    }

    private void setupField()
    {
        inputField = GetComponent<TMP_InputField>();

        LoadString();

        // Shows the loaded name through the lowercasing getter, so the field always appears in
        // lower case.
        inputField.text = UserId;

        if (inputField != null) inputField.onEndEdit.AddListener(UpdateString);

        UpdateString(UserId);
    }

    private void UpdateString(string value)
    {
        CryptedSaveFile.SetString(saveKey, value);
        UserId = value;
    }

    private void LoadString()
    {
        UserId = CryptedSaveFile.GetString(saveKey, "");
    }
}
