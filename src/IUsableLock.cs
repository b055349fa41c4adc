/// <summary>
/// Reports whether a usable is locked.
/// </summary>
public interface IUsableLock {
    bool IsLocked { get; }
}
