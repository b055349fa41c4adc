/*
 * Asset holding one difficulty's identifier and its multipliers for enemy damage, enemy health,
 * spawn amount and spawn frequency. It is created from the RA/Difficulty menu, and its values are
 * read-only at runtime.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "RA/Difficulty/DifficultySettings")]
public class Difficulty : ScriptableObject
{
    [SerializeField] private string difficultyId;
    [SerializeField] private float enemyDMGMultiplier;
    [SerializeField] private float enemyHealthMultiplier;
    [SerializeField] private float spawnAmountModifier;
    [SerializeField] private float spawnFrequencyModifier;

    public float EnemyHealthMultiplier => enemyHealthMultiplier;
    public float EnemyDMGMultiplier => enemyDMGMultiplier;
    public float SpawnAmountModifier => spawnAmountModifier;
    public float SpawnFrequencyModifier => spawnFrequencyModifier;
    public string DifficultyId => difficultyId;
}
