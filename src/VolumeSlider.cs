/*
 * Maps a Slider to VolumeManager's music or effects volume, chosen by the music flag. Load reads
 * the volume when the parent SettingsMenu changes open state, UpdateValue writes slider changes
 * back, and Finish persists them.
 */
using UnityEngine;
using UnityEngine.UI;

public class VolumeSlider : MonoBehaviour
{
    [SerializeField] private bool music;
    [SerializeField] private Slider slider;
    private SettingsMenu settingsMenu;

    private VolumeManager volumeManager;

    private void Start()
    {
        settingsMenu = GetComponentInParent<SettingsMenu>();
        settingsMenu.OnOpenStateChanged += OnSettingsMenuOpen;
    }

    private void OnDestroy()
    {
        if (settingsMenu != null) settingsMenu.OnOpenStateChanged -= OnSettingsMenuOpen;
    }

    /// <summary>
    /// Runs on both opening and closing, since the state argument is not checked.
    /// </summary>
    private void OnSettingsMenuOpen(bool state)
    {
        Load();
    }

    public void Load()
    {
        volumeManager = VolumeManager.Instance;
        // The stored volume is scaled by the slider range: with maxValue 10, a volume of 0.5 shows
        // as 5.
        slider.value = music
            ? volumeManager.MusicVolume * slider.maxValue
            : volumeManager.EffectsVolume * slider.maxValue;
    }

    /// <summary>
    /// volumeManager is assigned only in Load, so this and Finish depend on Load having run. With
    /// maxValue 10, a slider value of 3 stores 0.3.
    /// </summary>
    public void UpdateValue(float val)
    {
        if (music)
            volumeManager.MusicVolume = val / slider.maxValue;
        else
            volumeManager.EffectsVolume = val / slider.maxValue;
    }

    public void Finish()
    {
        volumeManager.SaveVolumes();
    }
}
