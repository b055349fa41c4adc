/*
 * The number of the current day (wave), kept in the run state, and whether it is running on the map.
 */
public class WaveInfo {
    public int WaveNumber {
        get => RunStateFactory.Instance.CurrentDay;
        set => RunStateFactory.Instance.CurrentDay = value;
    }

    public bool IsWaveRunning { get; private set; }

    public void Start() {
        IsWaveRunning = true;
    }

    public void Stop() {
        IsWaveRunning = false;
    }
}
