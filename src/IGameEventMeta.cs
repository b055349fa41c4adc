/// <summary>
/// Event metadata: name, description and ID.
/// </summary>
public interface IGameEventMeta {
    string EventName {
        get;
    }
    string EventDescription {
        get;
    }
    string ID {
        get;
    }
}
