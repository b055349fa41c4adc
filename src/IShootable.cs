/*
 * Damage-typed bullet that is fired with ignored colliders, direction, speed, damage and maximum
 * range.
 */
using UnityEngine;

public interface IShootable : IDamageTypable {
    void ShootBullet(Collider2D[] ignoreColliders, Vector3 dir, float tspeed, Damage dam, float maxRange);
    Damage Damage {
        get;
    }
}
