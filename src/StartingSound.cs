/*
 * Imitates an engine starting and then idling by looping parts of one audio clip, chosen by sample
 * position. StartEngine plays from the start of the clip, and Update keeps rewinding the cranking
 * part with a random pitch. RunEngine lets playback run on into the idle part, which Update then
 * loops at a fixed pitch. StopEngine stops playback and clears both flags.
 */
using System;
using Sirenix.OdinInspector;
using UnityEngine;

public class StartingSound : MonoBehaviour
{
    private AudioSource audioSource;
    [SerializeField]
    private AudioClip clip;

    /// <summary>
    /// Sample offset where the idle part begins; it is the point both for leaving the starting
    /// phase and for rewinding the idle loop.
    /// </summary>
    [SerializeField]
    private int idleNoiseStart;

    [SerializeField]
    private float maxStartPitch;

    [SerializeField]
    private float minStartPitch;

    private bool running;

    [SerializeField]
    private int runningNoiseEnd;

    [SerializeField]
    private float runningPitch;

    private bool starting;

    [SerializeField]
    private int startingNoiseEnd;

    void Start()
    {
        // Taken from the same GameObject, so StartEngine and RunEngine need Start to have run
        // first.
        audioSource = GetComponent<AudioSource>();
    }

    [Button]
    public void StartEngine()
    {
        audioSource.clip = clip;
        audioSource.time = 0;
        audioSource.loop = true;

        audioSource.Play();

        starting = true;
        running = false;
    }

    [Button]
    public void RunEngine()
    {
        // starting is left as it was, so Update lets the cranking sound play on past
        // idleNoiseStart before it switches to the idle loop.
        running = true;
        audioSource.loop = true;
        audioSource.Play();
    }

    public void StopEngine()
    {
        audioSource.Stop();
        starting = running = false;
    }

    void Update()
    {
        if (!starting && !running)
        {
            return;
        }

        if (starting && !running)
        {
            if (audioSource.timeSamples >= startingNoiseEnd)
            {
                audioSource.timeSamples = 0;
                audioSource.pitch = UnityEngine.Random.Range(minStartPitch, maxStartPitch);
            }
        }
        else if (running)
        {
            audioSource.pitch = runningPitch;

            if (starting)
            {
                // Once playback passes the idle start, starting is cleared and the following
                // frames use the idle loop below.
                if (audioSource.timeSamples > idleNoiseStart)
                {
                    starting = false;
                }
            }
            else
            {
                // For example, with idleNoiseStart 20000 and runningNoiseEnd 60000, a position of
                // 60100 or of 5000 jumps to 20000.
                if (audioSource.timeSamples < idleNoiseStart || audioSource.timeSamples >= runningNoiseEnd)
                {
                    audioSource.timeSamples = idleNoiseStart;
                }
            }
        }
        else
        {
            if (audioSource.isPlaying)
            {
                audioSource.Stop();
            }
        }
    }
}
