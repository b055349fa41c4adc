/*
 * Character skill components and skill assets that react to game events for the character they
 * belong to. Most MonoBehaviours find their CharacterBehaviour in a parent during Start and
 * subscribe to KillObserver, wave, level, health or trigger events there, so those parents and
 * singletons must exist before Start runs. Effects scale with the character's level and are
 * applied either through BuffAccounting entries keyed by the component itself or by spawning
 * prefabs. The AbstractCharacterSkill subclasses are the other entry point: EnableSkill sets the
 * effect up once and UpdateValues recomputes it later.
 */
using DG.Tweening;
using UnityEngine;
using System.Linq;
using System.Collections.Generic;

public class ChanceToDropOnKill : MonoBehaviour
{
    [SerializeField] int amount;
    [SerializeField] float radius = 3;
    [SerializeField] float baseChance;
    [SerializeField] GameObject[] dropPrefab;
    [SerializeField] float leveladdChance;
    CharacterBehaviour myChar;
    [SerializeField] bool dontSpawnOnFinalWave;
    KillObserver killObserver;
    RAGameManager gameManager;

    /// <summary>
    /// Read live on every roll, so a level-up takes effect at once. With baseChance 0.1,
    /// leveladdChance 0.02 and level 5, the chance is 0.1 + 0.1 = 0.2.
    /// </summary>
    public float Chance => baseChance + leveladdChance * myChar.Character.Stats.Level; 
    private void Start()
    {
        myChar = GetComponentInParent<CharacterBehaviour>();
        gameManager=RAGameManager.FindInstance();
        killObserver = GameObjectSingleton<SingletonLookup>.Instance.InstanceOfType<KillObserver>();
        killObserver.DestroyedDamagable += dropOnKill;
    }

    private void OnDestroy()
    {
        if (killObserver != null)
        {
            killObserver.DestroyedDamagable -= dropOnKill;
        }
    }

    private void dropOnKill(IDamagable damagable, IDamageDealer dealer)
    {
        // The final-wave check runs before any other test, so no drop rolls happen during that
        // wave when the flag is set.
        if(dontSpawnOnFinalWave&& gameManager.DayProgress is FinalWaveProgress)
        {
            return;
        }
        StupidEnemy enemy = damagable as StupidEnemy;

        // Only a kill of a StupidEnemy by this component's own character counts. Kills by other
        // dealers, and events for damagables that are not fully damaged, are ignored.
        if (enemy != null && myChar == dealer&&damagable.IsCompletelyDamaged)
        {
            // Random.value is in [0, 1], so a Chance of 1 or more always drops and a Chance of 0
            // or less never does.
            if (Random.value < Chance)
            {
                SpawnPrefabsInRadius.SpawnPrefabs(enemy.transform.position,amount, dropPrefab, radius);
            }
        }
    }
}

public class ChanceToRessurect : MonoBehaviour
{
    CharacterBehaviour myChar;
    RAGameManager gameManager;
    /// <summary>
    /// Limits resurrection to once per wave. Reset clears it when WaveStarted fires.
    /// </summary>
    bool resurectedInWave;
    /// <summary>
    /// At level 10 this is 0.3 + 0.1 = 0.4. Every level adds one percentage point.
    /// </summary>
    public float Chance => 0.3f +0.01f*myChar.Character.Stats.Level;
    private void Start()
    {
        myChar=GetComponentInParent<CharacterBehaviour>();

        myChar.Character.Stats.HealthChanged += TryRessurect;
        gameManager=RAGameManager.FindInstance();
        gameManager.WaveStarted += Reset;

    }

    private void OnDestroy()
    {
        if (myChar != null)
        {
            myChar.Character.Stats.HealthChanged -= TryRessurect;
        }
        if (gameManager != null)
        {
            gameManager.WaveStarted -= Reset;
        }
    }

    private void Reset(int obj)
    {
        resurectedInWave = false;
    }

    /// <summary>
    /// Runs on every health change. It checks the current stored health rather than the newHealth
    /// argument. The checks run cheapest and most restrictive first, so the random roll only
    /// happens for a death during a running wave with no resurrection yet used.
    /// </summary>
    private void TryRessurect(float old, float newHealth)
    {
        if (!gameManager.WaveInfo.IsWaveRunning)
        {
            return;
        }
        if (myChar.Character.Stats.CurrentHealth > 0)
        {
            return;
        }
        if (resurectedInWave)
        {
            return;
        }
        if (Random.Range(0f, 1f) > Chance)
        {
            return;
        }
        // Restores full health rather than a fraction, then marks the wave as used so a second
        // death in the same wave stays final.
        myChar.Character.Stats.SetCurrentHealth(myChar.Character.Stats.MaxHealth);
        resurectedInWave = true;


    }
}

public class DealMoreDamageagainstTypes : MonoBehaviour
{
    [SerializeField]
    ZombieType[] validTypes;
    CharacterBehaviour myChar;
    KillObserver killObserver;
    AttackExecuter attacker;
    private void Start()
    {
        myChar = GetComponentInParent<CharacterBehaviour>();
        killObserver = FindObjectOfType<KillObserver>();
        killObserver.BeforeDamagedDamagable += checkType;
    }

    private void OnDestroy()
    {
        killObserver.BeforeDamagedDamagable -= checkType;
    }

    /// <summary>
    /// Fires before damage is applied, so the receive-damage multiplier added here already affects
    /// the hit that triggered it.
    /// </summary>
    private void checkType(IDamagable arg1, Damage arg2)
    {
        if (arg2.dealer != myChar)
        {
            return;
        }
        StupidEnemy enemy = arg1 as StupidEnemy;
        if (enemy != null && validTypes.Contains(enemy.TypeStats))
        {


            // The bonus is 0.1 per level, so level 3 gives 0.3. It is keyed by this component,
            // which is how removeBuff finds it again.
            enemy.GetComponent<EntityBuffs>().BuffAccounting.AddBuff(this, (int)BuffType.DamageRecieveMuliplier, 0.1f * myChar.Character.Stats.Level);
            // The buff lasts for a single hit. Once the damage is received, removeBuff takes it
            // off and unsubscribes itself.
            arg1.ReceivedDamage += removeBuff;

        }
    }
    private void removeBuff(IDamagable arg1, Damage arg2)
    {
        StupidEnemy enemy = arg1 as StupidEnemy;
        enemy.GetComponent<EntityBuffs>().BuffAccounting.RemoveBuff(this, (int)BuffType.DamageRecieveMuliplier);
        arg1.ReceivedDamage -= removeBuff;

    }
}

public class DealMoreDamageIfNearTree : MonoBehaviour
{
    [SerializeField] float damageIncreasePerLevel;
    CharacterBehaviour myChar;
    /// <summary>
    /// One entry per tree trigger entered. A tree entered through several colliders appears several
    /// times, and each exit removes only one occurrence.
    /// </summary>
    readonly List<DestroyableTree> treesInRange = new List<DestroyableTree>();
    private void Start()
    {
        myChar = GetComponentInParent<CharacterBehaviour>();
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        var tree = collision.GetComponentInChildren<DestroyableTree>();
        if (tree != null)
        {
            treesInRange.Add(tree);
            checkDamageBuff();
        }
    }

    /// <summary>
    /// Recomputed on every enter and exit, so the amount follows the current level. For example,
    /// 0.05 per level at level 4 gives 0.2 additive damage. The buff is removed once the list is
    /// empty.
    /// </summary>
    private void checkDamageBuff()
    {
        if (treesInRange.Count > 0)
        {
            myChar.BuffAccounting.AddBuff(this, (int)BuffType.AdditiveDamagePercentage, damageIncreasePerLevel * myChar.Character.Stats.Level);
            return;
        }
        myChar.BuffAccounting.RemoveBuff(this, (int)BuffType.AdditiveDamagePercentage);
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        var tree = collision.GetComponentInChildren<DestroyableTree>();
        if (tree != null && treesInRange.Contains(tree))
        {
            treesInRange.Remove(tree);
        }
        // Runs even when the exiting collider is not a tree. Any exit therefore re-evaluates the
        // buff.
        checkDamageBuff();
    }
}

public class DealMoreDamageToNearEnemies : MonoBehaviour
{
    AttackExecuter attacker;
    [SerializeField] float damageIncreasePerLevel;
    CharacterBehaviour myChar;
    private void Start()
    {
        myChar = GetComponentInParent<CharacterBehaviour>();
    }
    /// <summary>
    /// Enemies currently inside the trigger. The list is used to unsubscribe their BeforeDamage
    /// handlers on exit and on destroy.
    /// </summary>
    readonly List<IEnemy> enemiesInRange = new List<IEnemy>();
    private void OnTriggerEnter2D(Collider2D collision)
    {
        var enemy = collision.GetComponentInChildren<IEnemy>();
        if (enemy!=null)
        {
            enemiesInRange.Add(enemy);
            enemy.BeforeDamage += checkDamage;
        }
    }

    /// <summary>
    /// Adds a one-hit receive-damage multiplier to an in-range enemy when this character is about
    /// to damage it. Other dealers and targets without EntityBuffs are skipped.
    /// </summary>
    private void checkDamage(IDamagable arg1, Damage arg2) {
        if (arg2.dealer as CharacterBehaviour != myChar)
        {
            return;
        }
        if(!(arg1 is IEnemy))
        {
            return;
        }
        MonoBehaviour mono = arg1 as MonoBehaviour;
        if (mono == null)
            return;
        EntityBuffs buffs=mono.GetComponent<EntityBuffs>();

        if (buffs == null)
            return;
            // Uses level + 1, so the bonus is nonzero even at level 0. With damageIncreasePerLevel
            // 0.05 at level 4 it is 0.05 × 5 = 0.25.
            buffs.BuffAccounting.AddBuff (this, (int)BuffType.DamageRecieveMuliplier, damageIncreasePerLevel*(1+myChar.Character.Stats.Level));
        arg1.ReceivedDamage += removeBuff;


    }

    /// <summary>
    /// Removes the buff after the hit lands and drops its own subscription, so each added buff
    /// lasts exactly one received hit.
    /// </summary>
    private void removeBuff(IDamagable arg1, Damage arg2)
    {
        if(!(arg1 is IEnemy enemy))
        {
            return;
        }
        MonoBehaviour mono = enemy as MonoBehaviour;
        if (mono == null)
            return;
        EntityBuffs buffs = mono.GetComponent<EntityBuffs>();
        if (buffs == null)
            return;
        buffs.BuffAccounting.RemoveBuff(this, (int)BuffType.DamageRecieveMuliplier);
        enemy.ReceivedDamage -= removeBuff;
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        var enemy = collision.GetComponentInChildren<IEnemy>();
        if (enemy != null && enemiesInRange.Contains(enemy))
        {
            enemy.BeforeDamage -= checkDamage;
            enemiesInRange.Remove(enemy);
        }
    }

    /// <summary>
    /// Unsubscribes from every tracked enemy, so enemies that outlive this component no longer call
    /// into it.
    /// </summary>
    private void OnDestroy()
    {
        foreach (var enemy in enemiesInRange)
        {
            enemy.BeforeDamage -= checkDamage;
        }
        enemiesInRange.Clear();
    }
}

public class DropPrefabOnLevel : MonoBehaviour
{
    [SerializeField] PrefabForLevel[] rewards;
    CharacterBehaviour myChar;
    void Start()
    {
        myChar = GetComponentInParent<CharacterBehaviour>();
        myChar.Character.Stats.OnLevelChanged += checkrewards;
    }

    /// <summary>
    /// obj is the new level. Every reward whose Level equals it spawns one of its prefabs within
    /// radius 3, so several rewards for the same level all drop.
    /// </summary>
    private void checkrewards(int obj)
    {
        foreach(var reward in rewards)
        {
            if (obj == reward.Level)
            {

                SpawnPrefabsInRadius.SpawnPrefabs(myChar.transform.position, 1, reward.Prefabs, 3f);
            }
        }
    }
}

public class DropPrefabsWhenKilled : MonoBehaviour
{
    [SerializeField]
    GameObject[] prefabs;
    CharacterBehaviour myChar;
    /// <summary>
    /// Level 2 gives three drops.
    /// </summary>
    public int DropAmount => 1 + myChar.Character.Stats.Level;
    void Start()
    {
        myChar = GetComponentInParent<CharacterBehaviour>();
        myChar.ReceivedDamage += onDeath;
    }

    /// <summary>
    /// Checked on every received hit. Drops happen only when that hit leaves the character
    /// completely damaged.
    /// </summary>
    private void onDeath(IDamagable arg1, Damage arg2)
    {
        if (myChar.IsCompletelyDamaged)
        {
            SpawnPrefabsInRadius.SpawnPrefabs(transform.position, DropAmount, prefabs,3);
        }
    }
}

public class FreezeOnHit : MonoBehaviour
{
    [SerializeField]
    GameObject freezeEffect;
    [SerializeField]
    float freezeDuration = 2;
    /// <summary>
    /// One pending unfreeze tween per enemy's EntityBuffs, so a repeated freeze replaces the old
    /// timer instead of stacking.
    /// </summary>
    readonly Dictionary<EntityBuffs, Tween> freezeTimers = new Dictionary<EntityBuffs, Tween>();
    KillObserver killObserver;
    CharacterBehaviour myChar;
    /// <summary>
    /// Level 9 gives 0.01 + 0.09 = 0.10.
    /// </summary>
    public float Chance => 0.01f + 0.01f * myChar.Character.Stats.Level;
    private void Start()
    {
        myChar = GetComponentInParent<CharacterBehaviour>();
        killObserver = GameObjectSingleton<SingletonLookup>.Instance.InstanceOfType<KillObserver>();
       
        killObserver.DamagedDamagable += TryFreeze;
    }

    private void TryFreeze(IDamagable damagable,Damage damage)
    {

        var enemy = damagable as StupidEnemy;

       
        // Killing blows are skipped, since there is nothing left to freeze.
        if (damage.dealer != myChar || enemy == null || damagable.IsCompletelyDamaged)
        {
            return;
        }

        if (Random.value > Chance)
        {
            return;
        }
        var buff = enemy.GetComponent<EntityBuffs>();
        // The freeze is expressed as a DisableSlow buff with value 0, keyed by this component so
        // unfreeze can remove it.
        buff.BuffAccounting.AddBuff(this, (int)BuffType.DisableSlow, 0);
        var freezeeffect=Instantiate(freezeEffect, enemy.transform);
        AudioSource freezSound=freezeeffect.GetComponent<AudioSource>();
        if (freezSound != null)
        {
            // Removes the AudioSource from 80% of effect instances, so the freeze sound plays on
            // roughly one freeze in five.
            if (Random.value < 0.8f)
                Destroy(freezSound);
        }
        Destroy(freezeeffect, freezeDuration);
        // Killing the previous tween restarts the full freezeDuration from the latest hit. Without
        // this, the older timer would unfreeze the enemy early.
        if (freezeTimers.TryGetValue(buff, out var timer))
        {
            timer.Kill();
        }
        freezeTimers[buff] = DOVirtual.DelayedCall(freezeDuration, () =>
        {
            unfreeze( buff);
        });

    }

    /// <summary>
    /// Called by the delayed tween. It removes the buff and the dictionary entry together so the
    /// next freeze starts clean.
    /// </summary>
    private void unfreeze( EntityBuffs enemybuff)
    {

        enemybuff.BuffAccounting.RemoveBuff(this, (int)BuffType.DisableSlow);
        freezeTimers.Remove(enemybuff);
    }

    private void OnDestroy()
    {
        if (killObserver != null)
        {
            killObserver.DamagedDamagable -= TryFreeze;
        }
    }
}

public class GainScrapAfterKill : MonoBehaviour
{
    CharacterBehaviour myChar;
    RAGameManager gameManager;
    KillObserver killObserver;
     [SerializeField] GameObject prefab;
    /// <summary>
    /// Kills credited to this character since the last spawn.
    /// </summary>
    int currentAmount;

    void Start()
    {
        myChar = GetComponentInParent<CharacterBehaviour>();
        gameManager = RAGameManager.FindInstance();
        killObserver = UnityEngine.Object.FindObjectOfType<KillObserver>();
        killObserver.DestroyedDamagable += onDamagableDestroyed; ;
    }

    private void OnDestroy()
    {
        if (killObserver != null)
        {
            killObserver.DestroyedDamagable -= onDamagableDestroyed;
        }
    }

    /// <summary>
    /// Level 5 needs 25 kills. Each level lowers the threshold by one.
    /// </summary>
    int neededAmount => 30 - myChar.Character.Stats.Level;

    private void onDamagableDestroyed(IDamagable arg1, IDamageDealer arg2)
    {
        // Any damagable destroyed by this character counts, not only enemies.
        if (arg2 == myChar)
        {
            currentAmount++;

            // Uses >= so that if a level-up drops the threshold below the current count, the next
            // kill spawns at once. The count then restarts from zero.
            if (currentAmount >= neededAmount)
            {
                SpawnPrefabsInRadius.SpawnPrefabs(myChar.Position, 1, new[] { prefab }, 1);
                currentAmount = 0;
            }
        }
    }
}

public class GenericBuffSkill : AbstractCharacterSkill
{
    [SerializeField] ScalableBuffDefinition[] buffs;

    public override void EnableSkill(CharacterBehaviour character)
    {
        applyBuff(character);
        
    }

    /// <summary>
    /// Each buff amount is BaseAmount + PerLevelAmount × level. For example, 0.1 + 0.02 × 5 = 0.2.
    /// </summary>
    private void applyBuff( CharacterBehaviour character)
    {
        foreach (var buff in buffs)
        {
            character.BuffAccounting.AddBuff(this, (int)buff.type, buff.BaseAmount + buff.PerLevelAmount * character.Character.Stats.Level);
        }
    }

    /// <summary>
    /// Removes the skill's buff entries and re-applies them with the character's current level.
    /// </summary>
    public override void UpdateValues(CharacterBehaviour character)
    {
        foreach (var buff in buffs)
        {
            character.BuffAccounting.RemoveBuff(this, (int)buff.type);
            applyBuff(character);
        }
    }

}

[CreateAssetMenu(menuName = "RA/Skills/GenericGivePrefab")]
public class GenericGivePrefabSkill : AbstractCharacterSkill
{
    [SerializeField] GameObject prefab;
    /// <summary>
    /// The prefab is parented to the character, so components like those above can find it with
    /// GetComponentInParent. UpdateValues does nothing, so any level scaling has to come from the
    /// spawned components reading the stats themselves.
    /// </summary>
    public override void EnableSkill(CharacterBehaviour character)
    {
        Instantiate(prefab, character.transform);
        
    }

    public override void UpdateValues(CharacterBehaviour character)
    {
       
    }
}

[CreateAssetMenu(menuName = "RA/Skills/HealerSkill")]
public class HealerSkill : AbstractCharacterSkill
{
    CharacterBehaviour myChar;
    [SerializeField] LayerMask mask;

    public override void EnableSkill(CharacterBehaviour character)
    {
        // The heal component is added to the character itself. UpdateValues later finds it again
        // with GetComponentInChildren, which also searches the object's own components.
        ApplyHealInArea healEffect = character.gameObject.AddComponent<ApplyHealInArea>();

        healEffect.EffectRadius = 3;
        healEffect.EffectInterval = 5;
        // Level 4 gives 0.2 × 5 = 1.0 per second. The clamp keeps the value between 0 and 200.
        healEffect.HealPerSecond = Mathf.Clamp(0.2f * (character.Character.Stats.Level + 1), 0, 200);
        healEffect.EffectLayerMask = mask;
    }

    public override void UpdateValues(CharacterBehaviour character)
    {
        character.gameObject.GetComponentInChildren<ApplyHealInArea>().HealPerSecond = Mathf.Clamp(0.2f * (character.Character.Stats.Level + 1), 0, 200);
    }
}

public class HealEveryoneToFullOnLevelUp : MonoBehaviour
{
    CharacterBehaviour myChar;
    private void Start()
    {
        myChar = GetComponentInParent<CharacterBehaviour>();
        myChar.Character.Stats.OnLevelChanged += HealEveryone;
    }

    /// <summary>
    /// Runs on any level change. It heals every alive survivor in the team by their own MaxHealth,
    /// which fills them whatever their current health.
    /// </summary>
    private void HealEveryone(int obj)
    {
        foreach(var charachter in GameObjectSingleton<SurvivorManager>.Instance.AliveSurvivorsInTeam)
        {
            charachter.Character.Stats.Heal(charachter.Character.Stats.MaxHealth);
        }
        
    }
}

public class HealOtherOnKill : MonoBehaviour
{
    CharacterBehaviour myChar;
    [SerializeField] float chance;
    [SerializeField] float radius;
    [SerializeField] LayerMask mask;
    KillObserver killObserver;

    public float LifeAmount => 1 + myChar.Character.Stats.Level;
    void Start()
    {
        myChar = GetComponentInParent<CharacterBehaviour>();
        killObserver = GameObjectSingleton<SingletonLookup>.Instance.InstanceOfType<KillObserver>();
        killObserver.DestroyedDamagable += checkLifeOnKill;
    }

    private void OnDestroy()
    {
        if (killObserver != null)
        {
            killObserver.DestroyedDamagable -= checkLifeOnKill;
        }

    }

    private void checkLifeOnKill(IDamagable arg1, IDamageDealer arg2)
    {
        var target = arg1 as StupidEnemy;
        if (arg2 == myChar && target != null && arg1.IsCompletelyDamaged)
        {
            if (Random.Range(0f, 1f) > chance)
            {
                return;
            }
            // Searches around this component's position, not the killed enemy's. Any collider in
            // the mask that has a CharacterBehaviour qualifies, which can include this character.
            var characters = Physics2D.OverlapCircleAll(transform.position, radius, mask).Select(c => c.GetComponent<CharacterBehaviour>()).Where(t => t != null).ToArray();

            if (characters.Length != 0)
            {
                // The integer Random.Range excludes its upper bound, so the index is always valid.
                // The target is healed by 1 + level.
                characters[Random.Range(0, characters.Length)].Character.Stats.Heal(LifeAmount);
            }
        }
    }
}

public class IncreaseMaxHpPerFood : MonoBehaviour
{
    GameBalance gameBalance;
    CharacterBehaviour myChar;
    private void Start()
    {
        myChar = GetComponentInParent<CharacterBehaviour>();
        gameBalance = GameBalance.Instance;
        gameBalance.FoodBalance.BalanceChanged += FoodChanged;
        // Applies the buff once after a one-second delay so it exists before the first food
        // change. The argument is ignored.
        DOVirtual.DelayedCall(1, () => FoodChanged(0));
    }

    private void FoodChanged(float a)
    {
        // Scales with both level and stock. Level 2 with 10 food gives 3 × 10 = 30 extra max
        // health.
        myChar.BuffAccounting.AddBuff(this, (int)BuffType.AdditiveMaxHealth, (1 + myChar.Character.Stats.Level) * gameBalance.FoodBalance.Amount);
    }

    private void OnDestroy()
    {
        gameBalance.FoodBalance.BalanceChanged -= FoodChanged;
    }
}

public class IncresedDamagePerScrap : MonoBehaviour
{
    CharacterBehaviour myChar;
    RAGameManager gameManager;
    GameBalance gameBalance;
    void Start()
    {
        myChar = GetComponentInParent<CharacterBehaviour>();
        gameManager = RAGameManager.FindInstance();
        gameManager.WaveStarted += updateDamageBuff;
        gameBalance=GameBalance.Instance;
    }

    private void updateDamageBuff(int obj)
    {
        // Recomputed only when a wave starts, so scrap gained mid-wave has no effect until the
        // next wave. Level 3 with 500 parts gives 0.0005 × 4 × 500 = 1.0.
        myChar.BuffAccounting.AddBuff(this, (int)BuffType.AdditiveDamagePercentage, 0.0005f* (1 + myChar.Character.Stats.Level) * gameBalance.PartsBalance.Amount);
    }

    private void OnDestroy()
    {
        gameManager.WaveStarted -= updateDamageBuff;
    }
}

public class InnocentSkill : MonoBehaviour
{
    CharacterBehaviour myChar;
    ZombieThreatManager threatManager;


    /// <summary>
    /// Integer division, so level 12 gives 1 + 2 = 3. The clamp caps the decrease at 11 from level
    /// 50 on.
    /// </summary>
    public int ThreatDecrease => 1 + Mathf.Clamp(myChar.Character.Stats.Level / 5, 0, 10);
    private void Start()
    {
        myChar = GetComponentInParent<CharacterBehaviour>();
        threatManager = FindObjectOfType<ZombieThreatManager>();
        myChar.ReceivedDamage += DeadCheck;

    }

    /// <summary>
    /// Checked on every received hit. The threat level is lowered only when the character ends up
    /// completely damaged.
    /// </summary>
    private void DeadCheck(IDamagable arg1, Damage arg2)
    {
        if (myChar.IsCompletelyDamaged)
        {
            threatManager.ZombieThreatLevel -= ThreatDecrease;
        }
    }
}

public class InvincibleAfterBeingHit : MonoBehaviour
{
    [SerializeField] float invincibilityDuration=5f;


    CharacterBehaviour myChar;
    float activationTime;

    [SerializeField] GameObject invincibilityPrefab;
    /// <summary>
    /// Level 5 gives 30 seconds. activationTime starts at 0, so the first hit only triggers once
    /// Time.time passes the cooldown.
    /// </summary>
    public float Cooldown => 35- myChar.Character.Stats.Level;
    void Start()
    {

        myChar = GetComponentInParent<CharacterBehaviour>();
        myChar.ReceivedDamage+=TriggerShield;
    }
    void TriggerShield(IDamagable arg1, Damage arg2)
    {
        if (Time.time <= activationTime + Cooldown)
            return;

        var invincibility = Instantiate(invincibilityPrefab, myChar.transform);
        activationTime = Time.time;
        // The shield is a child prefab that lasts invincibilityDuration. activationTime is set
        // when it spawns, so the cooldown counts from activation.
        Destroy(invincibility, invincibilityDuration);
    }
    private void OnDestroy()
    {
        myChar.ReceivedDamage-=TriggerShield;
    }
}

public class Juggernaut : MonoBehaviour
{
    [SerializeField] Transform leftPosition;
    [SerializeField] Transform rightPosition;
    [SerializeField] int baseDamage;
    [SerializeField] int perLevelDamage;
    [SerializeField] GameObject effectPrefab;
    [SerializeField] float knockbackRadius;
    [SerializeField] float timeBetweenDamage=0.1f;
    CharacterBehaviour myChar;
    Transform spriteTransform;
    float lastDamage;

    /// <summary>
    /// Level damage scaled by additive damage buffs. Base 10, 2 per level, level 3 and a buff sum
    /// of 0.5 give (10 + 6) × 1.5 = 24.
    /// </summary>
    public float Damage => (baseDamage + perLevelDamage * myChar.Character.Stats.Level) * (1 + myChar.BuffAccounting.ReadBuffSum((int)BuffType.AdditiveDamagePercentage));

    private void Start()
    {
        myChar = GetComponentInParent<CharacterBehaviour>();
        spriteTransform = myChar.GetComponentInChildren<Animator>().GetComponent<SpriteRenderer>().transform;
    }
    private void Update()
    {

        if (Time.time >= lastDamage + timeBetweenDamage)
        {

            // Chooses a side from the sprite's z rotation. 5–180 degrees hits at leftPosition and
            // 180–355 at rightPosition. Exactly 180 goes left, and angles within 5 degrees of 0
            // hit nothing. The timer is reset either way.
            if (spriteTransform.rotation.eulerAngles.z >= 5 && spriteTransform.rotation.eulerAngles.z <= 180)
            {
                DoKnockback((Vector2)leftPosition.position);
            }
            else if (spriteTransform.rotation.eulerAngles.z >= 180 && spriteTransform.rotation.eulerAngles.z <= 355)
            {
                DoKnockback((Vector2)rightPosition.position);
            }
            lastDamage = Time.time;
        }
    }

    private void DoKnockback(Vector2 obj)
    {
        // Collects every collider in the circle that has an IDamagable, keeping the collider for
        // the push.
        var enemiesInRange = Physics2D.OverlapCircleAll(obj, knockbackRadius).Select(t=>(collider: t,dm: t.GetComponent<IDamagable>())).Where(t => t.dm != null).ToArray();
        // Only StupidEnemy colliders are pushed.
        var colliders = enemiesInRange.Where(d => d.dm is StupidEnemy).Select(d => d.collider).ToArray();
        // Damage goes to every damagable whose Position is within the radius, excluding
        // CharacterBehaviours, so other survivors are not hit.
        var charactersInRange = enemiesInRange.Where(d => Vector2.Distance(d.dm.Position, obj) <= knockbackRadius).Where(d => !(d.dm is CharacterBehaviour)).ToArray();
        float buffamount = 1+ myChar.BuffAccounting.ReadBuffSum((int)BuffType.BonusRecievedDamagePercentage);

        // The Damage carries only the amount. It includes Damage multiplied again by 1 + the
        // BonusRecievedDamagePercentage sum.
        var damage = new Damage
        {
            damage = Damage*buffamount
        };
        foreach (var t in charactersInRange)
        {
            t.dm.DealDamage(damage);
        }
        Instantiate(effectPrefab, (Vector3)obj, Quaternion.identity);

        EnemyPushEffect.PushEnemies(colliders, obj, 1.5f);
    }
}

public class KnockbackOnContact : MonoBehaviour
{
    [SerializeField] float knockbackForce;
    /// <summary>
    /// Last hit time per collider currently inside the trigger. The entry is removed on exit.
    /// </summary>
    readonly Dictionary<Collider2D, float> lastDamageTimes = new Dictionary<Collider2D, float>();
    [SerializeField] int baseDamage;
    [SerializeField] int perLevelDamage;
    CharacterBehaviour myChar;

    public float Damage => baseDamage + perLevelDamage * myChar.Character.Stats.Level;

    private void Start()
    {
        myChar = GetComponentInParent<CharacterBehaviour>();
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        // Contact damages immediately on entry and records the time, so the stay handler waits 0.5
        // seconds before the next hit.
        OnCollision(collision);
        lastDamageTimes[collision] = Time.time;
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        lastDamageTimes.Remove(collision);
    }

    private void OnCollision(Collider2D collision)
    {
        var collided = collision.transform.GetComponentInChildren<StupidEnemy>();
        if (collided != null)
        {



            // Enemies in the middle of an attack are damaged but not pushed.
            if (!collided.IsAttacking)
            {
                EnemyPushEffect.PushEnemyFromOrigin(collided.transform, myChar.transform.position, knockbackForce, .66f);
            }

            bool immuneByDefault=collided.KnockbackImmune;
            // Forces knockback immunity for the DealDamage call only, then restores the enemy's
            // own setting.
            collided.KnockbackImmune= true;

            // Unblockable damage credited to this character, with the collider's position as
            // origin.
            collided.DealDamage(new Damage { damage = Damage, origin = collision.transform.position, damageType = DamageType.Unblockable, dealer = myChar });
            collided.KnockbackImmune = immuneByDefault;
        }

    }
    public void OnTriggerStay2D(Collider2D collision)
    {
        // A missing entry leaves lastDamage at 0, so an untracked collider is hit as soon as
        // Time.time reaches 0.5.
        lastDamageTimes.TryGetValue(collision, out var lastDamage);
        if (Time.time >= lastDamage + 0.5f)
        {
            OnCollision(collision);
            lastDamageTimes[collision] = Time.time;
        }
    }
}
