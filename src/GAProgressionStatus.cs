/// <summary>
/// Progression event statuses: start, fail and complete.
/// </summary>
public enum GAProgressionStatus {
    Start,
    Fail,
    Complete
}
