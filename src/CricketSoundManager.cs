/*
 * Drives the cricket ambience between waves: it starts in Start, stops when the game manager
 * reports a wave started, and plays again when a wave is won.
 */
using UnityEngine;

public class CricketSoundManager : MonoBehaviour
{
    [SerializeField] private float musicVolume = 0.2f;
    private RAGameManager gameManager;
    private AudioSource cricketsAudioSource;

    void Start()
    {
        cricketsAudioSource = GetComponent<AudioSource>();
        gameManager = RAGameManager.FindInstance();

        // The wave argument is ignored, so 0 is only a placeholder.
        AddCrickets(0); // initial state

        gameManager.WaveStarted += RemoveCrickets;
        gameManager.WaveWon += AddCrickets;
    }

    /// <summary>
    /// Unsubscribing keeps the manager's events from calling into a destroyed component.
    /// </summary>
    void OnDestroy()
    {
        if (gameManager != null)
        {
            gameManager.WaveStarted -= RemoveCrickets;
            gameManager.WaveWon -= AddCrickets;
        }
    }

    private void AddCrickets(int wave)
    { 
        // Plays at half the serialized volume, so the default 0.2 gives 0.1.
        cricketsAudioSource.volume = musicVolume * 0.5f;
        cricketsAudioSource.Play();
    }

    private void RemoveCrickets(int wave) { cricketsAudioSource.Stop(); }
}
