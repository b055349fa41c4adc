/*
 * Plays VariableSound assets through a growing list of reusable AudioSources, each on its own
 * spawned GameObject. A request takes the first source that is not playing, or spawns a new one.
 * It then applies a freshly drawn clip, pitch and volume, plus the asset's 2D or 3D settings.
 * Sources are only added to the list and never removed, so the list grows to the largest number of
 * sounds played at once.
 */
using UnityEngine;
using UnityEngine.Audio;
using System.Collections.Generic;

public class SoundSpawner : GameObjectSingleton<SoundSpawner>
{
    private const float defaultVolumeOverride = 1f;
    protected override bool dontDestroyOnLoad => false;

    [SerializeField] private AudioMixerGroup effectsGroup;

    private readonly List<AudioSource> audioSources = new List<AudioSource>();

    public AudioSource PlaySound(VariableSound clip) {
        return PlaySound(clip, Vector3.zero);
    }

    public AudioSource PlaySound(VariableSound clip, Vector3 pos) {
        return PlaySound(clip, pos, defaultVolumeOverride);
    }

    public AudioSource PlaySound(VariableSound clip, Vector3 pos, float volumeOverride) {
        var source = getFreeAudioSource();
        var randomizedSound = clip.GetNewSound();
        source.clip = randomizedSound.clip;
        // The override scales the drawn volume. Example: a drawn volume of 0.8 with an override of
        // 0.5 plays at 0.4.
        source.volume = randomizedSound.volume * volumeOverride;
        source.pitch = randomizedSound.pitch;
        source.outputAudioMixerGroup = effectsGroup;

        if (clip.PlayIn3D) {
            source.spatialBlend = 1f;
            source.rolloffMode = clip.RolloffMode;

            source.maxDistance = clip.MaximumRange;
            source.minDistance = clip.MinimumRange;
        } else {
            source.spatialBlend = 0f;
        }

        source.Play();
        // Position only affects what is heard when spatialBlend is 1.
        source.transform.position = pos;
        return source;
    }

    private AudioSource getFreeAudioSource() {
        foreach (AudioSource audioSource in audioSources) {
            if (audioSource.isPlaying == false) {
                return audioSource;
            }
        }

        return spawnAudioSource();
    }

    private AudioSource spawnAudioSource() {
        var newGameObjectWithSource = new GameObject("Spawned Audio Source");
        var newAudioSource = newGameObjectWithSource.AddComponent<AudioSource>();
        newAudioSource.playOnAwake = false;
        // Doppler is turned off so that moving sources do not shift in pitch.
        newAudioSource.dopplerLevel = 0f;
        audioSources.Add(newAudioSource);
        return newAudioSource;
    }
}
