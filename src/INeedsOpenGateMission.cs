/// <summary>
/// Marks a mission for which the base gate opens (the survivors leave the base for it).
/// </summary>
public interface INeedsOpenGateMission {
}
