/// <summary>
/// Exposes an integer event tier.
/// </summary>
public interface TieredEvent {
    int Tier {
        get;
    }
}
