/*
 * A mod a weapon type can get, given by the factory that rolls and builds it.
 */
using System;

[Serializable]
public class WeaponModifierDefinition
{
    public AbstractWeaponModFactory modFactory;
}
