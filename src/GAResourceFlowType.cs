/// <summary>
/// Resource flow direction, either a source or a sink.
/// </summary>
public enum GAResourceFlowType {
    Source,
    Sink
}
