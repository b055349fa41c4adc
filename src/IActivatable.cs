/// <summary>
/// Activatable action exposing readiness, identifier, cooldown, activation and a
/// not-enough-resources callback.
/// </summary>
public interface IActivatable {
    bool IsReady { get; }
    string Identifier { get; }
    float Cooldown { get; }

    void Activate();
    void NotEnoughResources();
}
