/*
 * A mod rolled for a weapon: the factory that builds it, the inputs rolled for it, and whether it
 * was added as a bonus mod beyond the weapon type's own number of mods.
 */
public class WeaponModSpec
{
    public AbstractWeaponModFactory ModFactory;

    public WeaponModInput[] ModInputs;

    public bool IsBonusMod;
}
