/*
 * Day progress that runs on game time: Progress goes from 0 to 1 over the time until night, the
 * representation is the time left in the day, and the night representation the time since dusk.
 */
using UnityEngine;

public class TimeBasedWaveProgress : IWaveProgress {
    private readonly float timeUntilNight;
    private float startTime;

    public TimeBasedWaveProgress(float timeUntilNight) {
        this.timeUntilNight = timeUntilNight;
    }

    public void StartWaveProgress() {
        startTime = Time.time;
    }

    public void Cleanup() {
    }

    private float Elapsed => Time.time - startTime;

    public float Progress => timeUntilNight <= 0f ? 1f : Mathf.Clamp01(Elapsed / timeUntilNight);

    public string ProgressRepresentation => formatSeconds(timeUntilNight - Elapsed);

    public string NightProgressRepresentation => formatSeconds(Elapsed - timeUntilNight);

    private static string formatSeconds(float seconds) {
        int total = Mathf.Max(0, Mathf.CeilToInt(seconds));
        return $"{total / 60}:{total % 60:00}";
    }
}
