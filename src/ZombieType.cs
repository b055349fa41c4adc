/*
 * The stats of a kind of zombie (health, damage, reach, speed, attack rate), its rarity and
 * look, and the prefabs it is spawned from by level. It is also an encyclopedia entry.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Zombies/Zombie Type")]
public class ZombieType : ScriptableObject, IEncyclopediaEntry
{
    [SerializeField] private string id;

    [SerializeField] private string nameKey;

    [SerializeField] private string descriptionKey;

    [SerializeField] private Sprite icon;

    [SerializeField] private Rarity rarity;

    [SerializeField] private float maxHealth = 100f;

    [SerializeField] private float damage = 10f;

    [SerializeField] private float meleeRange = 1f;

    [SerializeField] private float movementSpeed = 2f;

    [SerializeField] private float attacksPerSeconds = 1f;

    [SerializeField] private DeathGorePreset gorePreset;

    [SerializeField] private StupidEnemy[] leveledPrefabs = new StupidEnemy[0];

    public string Id => id;

    public string Name => Loca.Get(nameKey);

    public string Description => Loca.Get(descriptionKey);

    public Sprite Icon => icon;

    public Rarity Rarity => rarity;

    public float MaxHealth => maxHealth;

    public float Damage => damage;

    public float MeleeRange => meleeRange;

    public float MovementSpeed => movementSpeed;

    public float AttacksPerSeconds => attacksPerSeconds;

    public DeathGorePreset GorePreset => gorePreset;

    /// <summary>The prefabs of this kind, each with its Level.</summary>
    public StupidEnemy[] LeveledPrefabs => leveledPrefabs;
}
