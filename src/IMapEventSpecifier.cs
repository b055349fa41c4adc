/// <summary>
/// Exposes the modifier event picked for a map.
/// </summary>
public interface IMapEventSpecifier {
    AbstractGameEvent PickedModifierEvent { get; }
}
