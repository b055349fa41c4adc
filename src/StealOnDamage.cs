/*
 * Each time the owning enemy attacks a CharacterBehaviour that has a LootSack, it makes
 * stealAttemps rolls, and each successful roll drops one random loot item.
 */
using System;
using UnityEngine;

public class StealOnDamage : MonoBehaviour
{
    /// <summary>
    /// A percentage: the int roll runs from 0 to 99, so 25 gives a 25% chance per attempt, and 100
    /// or more always succeeds.
    /// </summary>
    [SerializeField] private float chanceToSteal;
    private StupidEnemy enemy;
    [SerializeField] private int stealAttemps;
    
    // Start is called before the first frame update
    private void Start()
    {
        enemy = GetComponent<StupidEnemy>();
        enemy.AttackingUnit += steal;
    }

    private void OnDestroy()
    {
        if (enemy != null)
        {
            enemy.AttackingUnit -= steal;
        }
    }

    private void steal(IDamagable unit)
    {
        var playerCharacter = unit as CharacterBehaviour;
        // Equals(null) also rejects a destroyed Unity object.
        if (playerCharacter == null || playerCharacter.Equals(null)) return;
        var lootSack = playerCharacter.GetComponent<LootSack>();
        if (lootSack == null || lootSack.Equals(null)) return;
        
        for (int i = 0; i < stealAttemps; i++)
        {
            if (UnityEngine.Random.Range(0, 100) < chanceToSteal)
            {
                lootSack?.DropRandomLoot();
            }
        }
    }
}
