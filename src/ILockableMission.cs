/// <summary>
/// Reports whether a mission can be activated.
/// </summary>
public interface ILockableMission {
    bool Activatable { get; }
}
