/// <summary>
/// Exposes an integer mission tier.
/// </summary>
public interface ITieredMission {
    int Tier {
        get;
    }
}
