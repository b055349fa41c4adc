/// <summary>
/// Exposes a DamageType.
/// </summary>
public interface IDamageTypable {
    DamageType DamageType {
        get;
    }
}
