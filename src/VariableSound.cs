/*
 * Asset describing a varied sound: a set of clips with volume and pitch ranges, plus the 3D
 * distance settings that SoundSpawner applies. GetNewSound picks one clip at random and draws
 * volume and pitch independently each time it is called.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Data", menuName = "VariableSound", order = 3)]
public class VariableSound : ScriptableObject
{
    [Range(0f, 1f)] [SerializeField]
    private float maximumVolume               = 1f;
    [Range(0f, 1f)] [SerializeField]
    private float minimumVolume               = 0.8f;
    [Range(-3f, 3f)][SerializeField]
    private float maximumPitch                  = 1.3f;
    [Range(-3f, 3f)][SerializeField]
    private float minimumPitch                  = 0.7f;
    
    [SerializeField]
    private AudioClip[]     sourceClips;
    [SerializeField]
    private bool            playIn3D            = true;
    [SerializeField]
    private float           minimumRange        = 10f;
    [SerializeField]
    private float           maximumRange        = 25f;
    [SerializeField]
    private AudioRolloffMode         rolloffMode  = AudioRolloffMode.Linear;

    public bool PlayIn3D => playIn3D;

    public float MinimumRange => minimumRange;

    public float MaximumRange => maximumRange;

    public AudioRolloffMode RolloffMode => rolloffMode;

    public AudioClip[] SourceClips => sourceClips;

    public RandomizedSound GetNewSound() {
        // The integer form of Random.Range excludes its upper bound, so the index is always valid.
        // An empty array makes the lookup throw.
        int soundIndex = Random.Range(0, sourceClips.Length);
        var clip = sourceClips[soundIndex];
        // The float form of Random.Range includes both ends. With the defaults, volume falls
        // between 0.8 and 1 and pitch between 0.7 and 1.3.
        float volume = Random.Range(minimumVolume, maximumVolume);
        float pitch = Random.Range(minimumPitch, maximumPitch);
        return new RandomizedSound(clip, pitch, volume);
    }
}
