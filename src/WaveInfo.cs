/*
 * The number of the current day (wave) and whether it is running on the map.
 */
public class WaveInfo {
    public int WaveNumber { get; set; }

    public bool IsWaveRunning { get; private set; }

    public void Start() {
        IsWaveRunning = true;
    }

    public void Stop() {
        IsWaveRunning = false;
    }
}
