/// <summary>
/// Object updated through an explicit DoUpdate call.
/// </summary>
public interface IUpdate {
    void DoUpdate();
}
