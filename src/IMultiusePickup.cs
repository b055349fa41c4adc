/// <summary>
/// Pickup that reports its remaining uses.
/// </summary>
public interface IMultiusePickup {
    int RemainingUses {
        get;
    }
}
