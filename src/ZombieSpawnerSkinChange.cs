/*
 * Widens the skin pool of one zombie type. For each spawned enemy of the matching type that has a
 * SpriteChanger, it sets that changer's possible sprites to its existing list plus skinsToAdd.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ZombieSpawnerSkinChange : MonoBehaviour
{
       Sprite[] possibleSpritesForZombieType;
    [SerializeField]
    Sprite[] skinsToAdd;
    [SerializeField]
    ProgressBasedZombieSpawner zombieSpawner;
    [SerializeField]
    ZombieType zombieType;

    void Start()
    {
        zombieSpawner.SpawnedDamagable += OnSpawnedDamagable;
    }

    private void OnDestroy()
    {
        if (zombieSpawner != null)
        {
            zombieSpawner.SpawnedDamagable -= OnSpawnedDamagable;
        }
    }

    void OnSpawnedDamagable(IDamagable damagable)
    {
        var enemy = damagable as StupidEnemy;
        if (enemy == null || enemy.TypeStats != zombieType)
        {
            return;
        }

        var sc = enemy.GetComponent<SpriteChanger>();
        if (sc == null)
        {
            return;
        }
        // The merged array is built once, from the first matching enemy's list. Every later match
        // is then given that same array rather than a fresh merge.
        if (possibleSpritesForZombieType == null)
        {
            var sprites = new List<Sprite>(sc.PossibleSprites);
            sprites.AddRange(skinsToAdd);
            possibleSpritesForZombieType = sprites.ToArray();
        }
        sc.PossibleSprites = possibleSpritesForZombieType;

    }
}
