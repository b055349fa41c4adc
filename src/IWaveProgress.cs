/// <summary>
/// Wave progress with start and cleanup calls, a float value and a text representation.
/// </summary>
public interface IWaveProgress {
    void StartWaveProgress();
    void Cleanup();
    float Progress {
        get;
    }
    string ProgressRepresentation {
        get;
    }
}
