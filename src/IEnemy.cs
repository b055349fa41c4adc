/*
 * Enemy unit combining damage, targeting and priority with its ZombieType stats.
 */
using UnityEngine;

public interface IEnemy : IUnit, IDamagable, ICharacterTarget {
    new Vector3 Position {
        get;
    }
    ZombieType TypeStats {
        get;
    }
}
