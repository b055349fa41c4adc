/*
 * Enemy unit whose health, damage, reward and priority scale with its level, its type stats and
 * the selected difficulty. Health is recomputed whenever Level is set. Movement speed gains a
 * level-based boost once the day's progress reaches 1, refreshed on each night difficulty event
 * and on enable. On awake and start it adds its gore setup and a drop component copied from a
 * shared template, and on death it grants XP to the killing character's rank.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

public class StupidEnemy : StupidUnit, IEnemy
{
    
    /// <summary>
    /// Shared by all enemies and loaded from Resources the first time it is needed.
    /// </summary>
    private static DropOnDeath dropOnDeathDummyTemplate = null;

    [SerializeField] private int level;

    [SerializeField] private ZombieType typeStats = null;

    private float _baseMovementSpeed;

    public override float MeleeRange => TypeStats.MeleeRange;

    /// <summary>
    /// Each level adds 5% of base damage: damage 10 at level 4 gives 12, and then the difficulty
    /// multiplier applies.
    /// </summary>
    protected override float DamagePerAttack => (TypeStats.Damage + 0.05f * TypeStats.Damage * Level) *
                                                GameObjectSingleton<DifficultySelectionState>.Instance.CurrentDifficulty.EnemyDMGMultiplier;

    protected override float MovementSpeed => _baseMovementSpeed * (1 + _nightSpeedIncreaseFactor);
    protected override float AttacksPerSecond => TypeStats.AttacksPerSeconds;

    public int Level
    {
        get { return level; }

        set
        {
            level = value;
            RefreshStats();
        }
    }

    public void SetPriority(float prio)
    {
        _priority = prio;
    }

    /// <summary>
    /// Level 0 yields no reward points.
    /// </summary>
    public float RewardPoints => TypeStats.Rarity.EnemyRewardPoints * level;
    public ZombieType TypeStats => typeStats;

    public override float Priority => _priority * TypeStats.Rarity.EnemyRewardPoints;

    protected override void onEnable()
    {
        base.onEnable();
        gameManager.NightDifficultyIncrease += this.OnDifficultyIncrease;
        // Applied at once so an enemy enabled after progress has reached 1 is already boosted.
        this.OnDifficultyIncrease();
    }

    protected override void onDisable()
    {
        if (gameManager != null)
        {
            gameManager.NightDifficultyIncrease -= OnDifficultyIncrease;
        }
    }

    private void OnDifficultyIncrease()
    {
        if (gameManager.DayProgress == null)
        {
            return;
        }

        if (gameManager.DayProgress.Progress >= 1.0f)
        {
            // The boost is 10% per level, capped at six times the type's speed: base speed 2 at
            // level 5 gives 3, a factor of 0.5.
            _nightSpeedIncreaseFactor =
                Mathf.Clamp(_baseMovementSpeed * (1 + 0.1f * level), 0, TypeStats.MovementSpeed * 6) /
                _baseMovementSpeed - 1;
        }
        else
        {
            _nightSpeedIncreaseFactor = 0;
        }
    }

    private float _nightSpeedIncreaseFactor = 0;

    private RAGameManager gameManager;

    protected override void onAwake()
    {
        base.onAwake();
        RefreshStats();
        gameManager = RAGameManager.FindInstance();
        gameObject.AddComponent<DeathGoreEnemySetup>();
    }

    protected override void onDie(IDamageDealer damageDealer)
    {
        var playerChar = damageDealer as CharacterBehaviour;
        if (playerChar != null)
        {
            var candidate = playerChar.GetComponentInChildren<CharacterRank>();
            if (candidate != null)
            {
                // The cast truncates, e.g. 7.5 points awards 7 XP.
                candidate.RewardXP((int)this.RewardPoints);
            }
        }
    }

   

    protected override void Start()
    {
        base.Start();
        setupDropOnDeath();
    }
    
    private void setupDropOnDeath()
    {
        // Equals(null) also catches a destroyed Unity object whose reference is not null.
        if (dropOnDeathDummyTemplate == null || dropOnDeathDummyTemplate.Equals(null))
        {
            GameObject dropDummy = Resources.Load("ZombieDropDummy") as GameObject;
            if (dropDummy != null)
            {
                dropOnDeathDummyTemplate = dropDummy.GetComponent<DropOnDeath>();
            }
        }
        if (dropOnDeathDummyTemplate == null)
        {
            return;
        }
        var newDrop = gameObject.AddComponent<DropOnDeath>();
        newDrop.Items = dropOnDeathDummyTemplate.Items;
        newDrop.LowestDropChance = dropOnDeathDummyTemplate.LowestDropChance;
        newDrop.ForceAllDrops = dropOnDeathDummyTemplate.ForceAllDrops;
    }

    public void RefreshStats()
    {
        // Each level adds 30% health, so level 2 gives 1.6 times base health before the difficulty
        // multiplier. Current health is refilled afterwards, so setting Level also heals the
        // enemy.
        MaxHealth = TypeStats.MaxHealth * (1 + 0.3f * level);
        var diff = GameObjectSingleton<DifficultySelectionState>.Instance;
        if(diff != null && diff.CurrentDifficulty != null)
        {
            MaxHealth *= diff.CurrentDifficulty.EnemyHealthMultiplier;
        }
        CurrentHealth = MaxHealth;
        _baseMovementSpeed = TypeStats.MovementSpeed;
    }
}
