/*
 * Lets an Airstrike aim its bombs at enemies. For each bomb, Modify picks an enemy inside the
 * placement radius that no other bomb has claimed in the last second, moves the bomb onto it and
 * reports that it handled placement. When no free enemy is found it returns false, and the
 * airstrike falls back to random placement.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class AirstrikeAutoTarget : MonoBehaviour, ITransformModifier
{
    private readonly HashSet<IEnemy> targetedEnemies = new HashSet<IEnemy>();

    [SerializeField] private LayerMask raycastLayer;
    [SerializeField] private Airstrike airstrike;

    private void Start()
    {
    }

    public bool Modify(Transform transformToModify)
    {
        float radius = airstrike.PlacementRadius;
        Collider2D[] colliders = Physics2D.OverlapCircleAll(airstrike.transform.position, radius, raycastLayer.value);

        foreach (var col in colliders)
        {
            IEnemy enemy = col.GetComponent<IEnemy>();
            if (enemy != null && !targetedEnemies.Contains(enemy))
            {
                // Takes the first unclaimed enemy in the order OverlapCircleAll returns, not the
                // nearest one.
                transformToModify.position = enemy.Position;
                targetedEnemies.Add(enemy);

                // The claim is released after one second, so bombs spread across different enemies
                // until then, and after that an enemy can be hit again.
                DOVirtual.DelayedCall(1, () => { targetedEnemies.Remove(enemy); });
                return true;
            }
        }

        return false;
    }
}
