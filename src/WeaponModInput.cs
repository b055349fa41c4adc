/*
 * One rolled input of a weapon mod: the parameter's name and the value rolled for it.
 */
using System;

[Serializable]
public struct WeaponModInput {
    public string name;
    public float value;
}
