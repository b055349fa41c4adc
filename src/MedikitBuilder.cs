/// <summary>
/// Creates a new UtilityInstance from the given utility item on each call.
/// </summary>
public sealed class MediKitBuilder {
    public static UtilityInstance BuildMediItem(UtilityItem type) {
        return new UtilityInstance(type);
    }
}
