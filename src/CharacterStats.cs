/*
 * Runtime and saved stats of one character: health, level and experience, attributes, day records
 * and equipment slots. Buff effects are read from an injected IBuffAccounting; every read
 * tolerates a missing one, treating buffs as 0. Health always goes through SetCurrentHealth, which
 * caps it at MaxHealth and raises HealthChanged. Level changes refill health.
 */
using System;
using UnityEngine;

[System.Serializable]
public class CharacterStats {
  [SerializeField] private int agility;
  /// <summary>
  /// Not marked for serialization, unlike most fields here, so the armor slot is not stored with
  /// the other stats.
  /// </summary>
  private ArmorInstance armorItemSlot;
  [SerializeField] private float currentHealth;
  [SerializeField] private int dayDied;
  [SerializeField] private bool wasRevived;
  [SerializeField] private int dayFound;
  [SerializeField] private int experience;
  [SerializeField] private bool isLeader;
  [SerializeField] private int level;
  [SerializeField] private int overlevel;
  [SerializeField] private int luck;
  [SerializeField] private int maxHealth;
  [SerializeField] private string maxLevelSkillId;
  [SerializeField] private int perception;
  [SerializeField] private int strength;
  private WeaponInstance weaponItemSlot;
  [SerializeField] private int maxHealthModifier;

  public IBuffAccounting BuffAccounting { get; private set; }

  public void __InjectBuffAccounting(IBuffAccounting buffAccounting) {
    BuffAccounting = buffAccounting;
  }

  /// <summary>
  /// A crit multiplies damage by this; see AttackExecuter.
  /// </summary>
  public int CritMultiplier { get; set; } = 2;

  public CharacterStats() {
  }

  public CharacterStats(int maxHealth,
    int perception,
    int strength,
    int agility,
    int luck)
  {
    DayDied = -1;
    DayFound = 0;
    this.maxHealth = maxHealth;
    this.perception = perception;
    this.strength = strength;
    this.agility = agility;
    this.luck = luck;

    SetCurrentHealth(maxHealth);
  }

  public int DayDied {
    get => dayDied;
    set => dayDied = value;
  }

  public event Action<int> OnOverLevelChanged;
  public event Action<int> OnLevelChanged;
  public event Action<int> OnExpChanged;
  public event Action<int> OnHealed;

  public int Experience {
    get => experience;
    set {
      experience = value;
      OnExpChanged?.Invoke(Experience);
    }
  }

  /// <summary>
  /// 20 * (level + overlevel + 1)^2; level 2 with no overlevel needs 20 * 9 = 180.
  /// </summary>
  public int RequiredExperienceForNextLevel => Mathf.RoundToInt(20 * Mathf.Pow(level + overlevel + 1, 2));

  /// <summary>
  /// Healing is scaled by 1 + IncreasedHealthRecovery, then clamped to the missing health. 20 with
  /// a 0.5 buff and 25 missing gives 30, clamped to 25. OnHealed gets the truncated amount before
  /// health changes.
  /// </summary>
  public void Heal(float value) {
    if (IsDead) {
      return;
    }

    var buffIncreasedHealthRecovery = BuffAccounting?.ReadBuffSum(Buff.IncreasedHealthRecovery) ?? 0f;
    value *= 1f + buffIncreasedHealthRecovery;

    var maximumPossibleHealing = MaxHealth - currentHealth;
    value = Mathf.Clamp(value, 0, maximumPossibleHealing);
    OnHealed?.Invoke((int) value);
    SetCurrentHealth(currentHealth + value);
  }

  /// <summary>
  /// Caps at MaxHealth but not at 0; IsDead tests for health at or below 0.
  /// </summary>
  public void SetCurrentHealth(float value) {
    var old = currentHealth;
    currentHealth = value;

    if (currentHealth > MaxHealth) {
      currentHealth = MaxHealth;
    }

    HealthChanged?.Invoke(old, currentHealth);
  }

  public string MaxLevelSkillId {
    get => maxLevelSkillId;
    set => maxLevelSkillId = value;
  }

  public int MaxHealth {
    get {
      var buffAddedSum = BuffAccounting?.ReadBuffSum(Buff.MaxHealth) ?? 0f;
      // Base 200 at level 3 with no modifier or buff gives 200 + 15 = 215.
      return maxHealth + (level + overlevel) * 5 + maxHealthModifier + (int) buffAddedSum;
    }
  }

  public void IncreaseMaxHealth(int amount) {
    maxHealthModifier += amount;

    // A raise also adds to current health; a reduction only re-caps current health to the new
    // maximum.
    if (amount > 0) {
      SetCurrentHealth(currentHealth + amount);
    } else {
      SetCurrentHealth(currentHealth);
    }
  }

  public int Perception {
    get {
      var _buffPercentIncrease = BuffAccounting?.ReadBuffSum(Buff.Perception) ?? 0f;
      // The buff is a fraction: 50 perception with a 0.2 buff reads 60.
      return (int) (perception * (1 + _buffPercentIncrease));
    }
    set {
      if (perception == value) {
        return;
      }

      perception = value;
    }
  }

  public int Strength {
    get => strength;
    set {
      if (strength == value) {
        return;
      }

      strength = value;
    }
  }

  public int Agility {
    get => agility;
    set {
      if (agility == value) {
        return;
      }

      agility = value;
    }
  }

  public int Luck {
    // Reads add 5 per level, but the setter compares and stores the base value without that bonus.
    get => luck + level * 5;
    set {
      if (luck == value) {
        return;
      }

      luck = value;
    }
  }

  public float CurrentHealth => currentHealth;

  public WeaponInstance WeaponItemSlot {
    get => weaponItemSlot;
    set {
      weaponItemSlot = value;
      WeaponChanged?.Invoke(weaponItemSlot);
    }
  }

  public ArmorInstance ArmorSlot {
    get => armorItemSlot;
    set {
      armorItemSlot = value;
      ArmorChanged?.Invoke(armorItemSlot);
    }
  }

  public event Action<WeaponInstance> WeaponChanged;
  public event Action<ArmorInstance> ArmorChanged;
  public event Action<float, float> HealthChanged;

  public bool IsDead => currentHealth <= 0;

  /// <summary>
  /// Armor absorbs first and is dropped from the slot once its block pool reaches 0 or less.
  /// </summary>
  public void ApplyDamage(float amount, IDamageDealer damagedealer) {
    LastDamageDealer = damagedealer;

    var damageTaken = ArmorSlot?.ReduceDamage(amount) ?? amount;
    SetCurrentHealth(currentHealth - damageTaken);

    if (ArmorSlot != null && ArmorSlot.RemainingBlockAmount <= 0) {
      ArmorSlot = null;
    }
  }

  public float RemainingHealthPercentage => currentHealth / MaxHealth;

  public IDamageDealer LastDamageDealer { get; set; }

  public int Level {
    get => level;
    set {
      // Any level change refills health to the new maximum.
      level = value;
      SetCurrentHealth(MaxHealth);
      OnLevelChanged?.Invoke(level);
    }
  }

  public int OverLevel {
    get => overlevel;
    set {
      overlevel = value;
      SetCurrentHealth(MaxHealth);

      OnOverLevelChanged?.Invoke(overlevel);
    }
  }

  public bool IsInMission { get; set; }
  public int DayFound {
    get => dayFound;
    set => dayFound = value;
  }

  public bool IsLeader {
    get => isLeader;
    set => isLeader = value;
  }

  public bool WasRevived {
    get => wasRevived;
    set => wasRevived = value;
  }
}
