/*
 * When enabled under an enemy, moves the freeze effect to the position of the enemy's movement
 * animation; otherwise the effect stays where it is.
 */
using UnityEngine;

public class FreezeEffect : MonoBehaviour {
    private void OnEnable() {
        var enemy = this.GetComponentInParent<StupidEnemy>();
        if (enemy == null) return;

        var movement = enemy.GetComponentInChildren<MovementAnimation>();
        if (movement != null) this.transform.position = movement.transform.position;
    }
}
