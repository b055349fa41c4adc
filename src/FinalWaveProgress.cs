/*
 * Day progress of the final wave: it does not run on time; the factory's rooms and alarms set it.
 */
using UnityEngine;

public class FinalWaveProgress : IWaveProgress {
    public void StartWaveProgress() {
        Progress = 0f;
    }

    public void Cleanup() {
    }

    public void SetProgress(float progress) {
        Progress = Mathf.Clamp01(progress);
    }

    public float Progress { get; private set; }

    public string ProgressRepresentation => Mathf.RoundToInt(Progress * 100f) + "%";
}
