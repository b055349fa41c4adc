/*
 * Holds the music and effects volumes, loads them from the save file at start and writes them back
 * on request. It pushes them to the audio mixer as decibel values. Temporary overrides can replace
 * what is heard without changing the stored user values until RestoreUserSettings reapplies them.
 */
using System;
using ZENRIVAN.SaveX;
using UnityEngine;
using UnityEngine.Audio;

public class VolumeManager : GameObjectSingleton<VolumeManager>
{
    public event Action<float> OnMusicVolumeUpdated;
    public event Action<float> OnEffectsVolumeUpdated;
    
    public float MusicVolume
    {
        get => musicVolume;
        set
        {
            musicVolume = value;
            // While an override is active, the new value is only stored; it becomes audible after
            // RestoreUserSettings.
            if(!useOverrideVolume)
                ApplyMusic(musicVolume);
        }
    }

    public float EffectsVolume
    {
        get => effectsVolume;
        set
        {
            effectsVolume = value;
            if(!useOverrideVolume)
                ApplyEffects(effectsVolume);
        }
    }
    
    private const string musicKey = "MusicVolume";
    private const string effectsKey = "EffectsVolume";
    
    [SerializeField] private float musicVolume;
    [SerializeField] private float effectsVolume;
    
    [SerializeField] private AudioMixer audioMixer;
    private bool useOverrideVolume;
    private float musicVolumeOverride;
    private float effectsVolumeOverride;

    private void Start()
    {
        // Saved values are clamped to 0..1, and a missing key defaults to 0.8.
        MusicVolume = Mathf.Clamp01(SaveFactory.SaveFile.GetFloat(musicKey, .8f));
        EffectsVolume = Mathf.Clamp01(SaveFactory.SaveFile.GetFloat(effectsKey, .8f));
    }

    public void SaveVolumes()
    {
        SaveFactory.SaveFile.SetFloat(musicKey, musicVolume);
        SaveFactory.SaveFile.SetFloat(effectsKey, effectsVolume);
        SaveFactory.SaveFile.Save();
    }

    private void ApplyMusic(float value)
    {
        // Maps 0..1 to -80..0 dB on a curve; 0.8 gives about -1 dB, 0.5 about -12 dB, and 0 gives
        // -80 dB.
        audioMixer.SetFloat("musicVolume", Mathf.Pow(1f - value, 2.7182f) * -80f);
        OnMusicVolumeUpdated?.Invoke(value);
    }

    private void ApplyEffects(float value)
    {
        audioMixer.SetFloat("sfxVolume", Mathf.Pow(1f - value, 2.7182f) * -80f);
        OnEffectsVolumeUpdated?.Invoke(value);
    }

    /// <summary>
    /// The override values are applied directly and also raise the update events with the override,
    /// not the user setting.
    /// </summary>
    public void SetOverrideVolumes(float music, float effects)
    {
        useOverrideVolume = true;
        musicVolumeOverride = music;
        effectsVolumeOverride = effects;
        
        ApplyMusic(music);
        ApplyEffects(effects);
    }

    public void RestoreUserSettings()
    {
        useOverrideVolume = false;
        // Reassigning through the properties reapplies the stored values to the mixer now that the
        // override flag is cleared.
        MusicVolume = musicVolume;
        EffectsVolume = effectsVolume;
    }

}
