/*
 * Plays the configured sound through SoundSpawner when this object's Button is clicked. If there
 * is no Button, it plays on every value change of its Toggle, both on and off. Only the Toggle
 * listener is removed in OnDestroy.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonPressSound : MonoBehaviour
{
    #region VARIABLES ================================================================

    [SerializeField]
    VariableSound sound;

    Toggle toggle;

    #endregion ===========================================================================

    #region MONOBEHAVIOUR ================================================================
    void Start()
    {
        Button button = GetComponent<Button>();
        if(button != null)
        {
            button.onClick.AddListener(PlaySound);
            return;
        }
        toggle = GetComponent<Toggle>();
        if(toggle != null)
        {
            // Toggle.onValueChanged also fires when isOn is set from code, so those changes play
            // the sound too.
            toggle.onValueChanged.AddListener(OnToggleValueChanged);
        }
    }

    void OnToggleValueChanged(bool value)
    {
        PlaySound();
    }

    void OnDestroy()
    {
        if(toggle != null)
        {
            toggle.onValueChanged.RemoveListener(OnToggleValueChanged);
        }
    }
    #endregion ===========================================================================

    public void PlaySound()
    {
        GameObjectSingleton<SoundSpawner>.Instance.PlaySound(sound);
    }
}
