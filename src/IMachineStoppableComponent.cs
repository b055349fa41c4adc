/// <summary>
/// Component that can be stopped.
/// </summary>
public interface IMachineStoppableComponent {
    void Stop();
}
