/// <summary>
/// Named rating source with start and stop tracking calls.
/// </summary>
public interface IRunRatable {
    void StartTracking();
    void StopTracking();
    string Name {
        get;
    }
}
