/*
 * One hit: amount, crit flag, direction, origin, dealer and damage type.
 */
using UnityEngine;

public struct Damage {
    public float damage;
    public bool isCrit;
    public Vector3 direction;
    public Vector3 origin;
    public IDamageDealer dealer;
    public DamageType damageType;
}
