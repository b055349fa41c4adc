/*
 * Holds a weapon's unmodified stats as serialized inspector values. WeaponInformation keeps one
 * copy, and WeaponInstance reads it and scales damage, range, attack rate, clip size, reload time
 * and precision by level and buffs. Each getter returns its field unchanged, so the struct only
 * exposes those values through IWeaponStats.
 */
using System;
using UnityEngine;

[Serializable]
public struct BaseWeaponStats : IWeaponStats
{
    public float _damage;
    public float _range;
    public float _attacksPerSeconds;
    /// <summary>
    /// Stored as a float; WeaponInstance multiplies it by buffs and rounds the result to a whole
    /// clip size.
    /// </summary>
    public float _ammoInClip;
    public float _reloadDuration;
    public float _bulletSpeed;
    public float _meleeDamageDelay;
    public float _precision;

    public WeaponAttackType _AttackType;
    public DamageType _damageType;

    public DamageType DamageType
    {
        get
        {
            return _damageType;
        }
    }

    public WeaponAttackType AttackType
    {
        get
        {
            return _AttackType;
        }
    }
    public float Damage
    {
        get
        {
            return _damage;
        }
    }
    public float Range
    {
        get
        {
            return _range;
        }
    }
    public float AttacksPerSeconds
    {
        get
        {
            return _attacksPerSeconds;
        }
    }
    public float AmmoInClip
    {
        get
        {
            return _ammoInClip;
        }
    }
    public float ReloadDuration
    {
        get
        {
            return _reloadDuration;
        }
    }
    public float BulletSpeed
    {
        get
        {
            return _bulletSpeed;
        }
    }
    public float MeleeDamageDelay
    {
        get
        {
            return _meleeDamageDelay;
        }
    }
    public float Precision
    {
        get
        {
            return _precision;
        }
    }
}
