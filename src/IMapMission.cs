/// <summary>
/// Mission that needs an open gate and carries map settings.
/// </summary>
public interface IMapMission : INeedsOpenGateMission {
    MissionMapSettings MapSettings {
        get;
    }
}
