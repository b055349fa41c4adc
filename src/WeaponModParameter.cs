/*
 * A named parameter of a weapon mod factory and the range its value is rolled from.
 */
using System;

[Serializable]
public struct WeaponModParameter {
    public string name;
    public float minValue;
    public float maxValue;
}
