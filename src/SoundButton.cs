/*
 * Switches all game audio on or off through AudioListener.pause and stores the choice in
 * PlayerPrefs under soundEnabled as 1 or 0. A child Text shows the localized word for sound
 * followed by the localized on or off.
 */
#define TRACE

using UnityEngine;
using UnityEngine.UI;

public class SoundButton : MonoBehaviour
{

    private Text textField;

    private bool soundEnabled = true;

    void Start()
    {
        // With no saved value, sound defaults to on and the listener's pause state is left as it
        // is.
        if (PlayerPrefs.HasKey("soundEnabled"))
        {
            soundEnabled = PlayerPrefs.GetInt("soundEnabled") == 1;
            AudioListener.pause = !soundEnabled;
        }

        textField = GetComponentInChildren<Text>();

        SetText();
    }

    public void ToggleSound()
    {
        soundEnabled = !soundEnabled;

        AudioListener.pause = !soundEnabled;

        SetText();

        int enabled = soundEnabled ? 1 : 0;

        PlayerPrefs.SetInt("soundEnabled", enabled);
        PlayerPrefs.Save();
    }

    private void SetText()
    {
        string sound = Loca.Get("sound");
        string on = Loca.Get("on");
        string off = Loca.Get("off");

        textField.text = soundEnabled ? sound + " " + on : sound + " " + off;
    }
}
