using UnityEngine;

/// <summary>
/// Read-only weapon numbers: damage, range, attacks per second, clip size (a float), reload
/// duration, bullet speed, melee damage delay and precision, plus the attack type.
/// </summary>
public interface IWeaponStats {
    float Damage {
        get;
    }
    float Range {
        get;
    }
    float AttacksPerSeconds {
        get;
    }
    float AmmoInClip {
        get;
    }
    float ReloadDuration {
        get;
    }
    float BulletSpeed {
        get;
    }

    float MeleeDamageDelay {
        get;
    }
    float Precision {
        get;
    }

    WeaponAttackType AttackType {
        get;
    }
}
