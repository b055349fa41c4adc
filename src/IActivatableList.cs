/// <summary>
/// Collection of activatables with lookup by identifier.
/// </summary>
public interface IActivatableList {
    IActivatable[] Activatables { get; }

    IActivatable ActivatableWithId(string id);
}
