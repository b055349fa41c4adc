/// <summary>
/// Mutable description that a weapon is built from: type, mod specs, level and repair state.
/// </summary>
public class WeaponBuildInformation
{
    public WeaponModSpec[] ModSpecifications;

    public WeaponTypeSpecification WeaponType;

    public int Level;

    public bool IsRepaired;
}
