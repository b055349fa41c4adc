/*
 * On start, scales the sibling spawner's progressive enemy count by the MoreBurgerBosses factor,
 * which reads 0 while that modifier is inactive and so leaves the count unchanged.
 */
using UnityEngine;

public class AdjustSpawnZombiesUntilDestruction : MonoBehaviour
{
    private SpawnZombiesUntilDestruction spawnZombiesUntilDestruction;
    private float numberModifierFactor;
    
    [SerializeField] private MoreBurgerBosses moreburgerBosses;
    
    private void Start()
    {
        numberModifierFactor = moreburgerBosses.Modifier;
        
        spawnZombiesUntilDestruction = GetComponent<SpawnZombiesUntilDestruction>();
        
        // Adds the rounded fraction to the count instead of multiplying it: 10 enemies with a
        // factor of 0.5 become 10 + 5 = 15.
        spawnZombiesUntilDestruction.ProgressiveNumberOfEnemies += 
            Mathf.RoundToInt(numberModifierFactor * spawnZombiesUntilDestruction.ProgressiveNumberOfEnemies);
    }
}
