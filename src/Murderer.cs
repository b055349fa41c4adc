/*
 * Gives this character a chance to kill an enemy of targetType outright whenever it damages one.
 */
using UnityEngine;

/// <summary>
/// kill a zombie when this character damages it with a chance
/// </summary>
public class Murderer : MonoBehaviour
{
    CharacterBehaviour myChar;
    /// <summary>
    /// Level 9 gives 0.01 + 0.09 = 0.10.
    /// </summary>
    public float MurderChance { get => 0.01f + 0.01f * myChar.Character.Stats.Level;}
    [SerializeField] ZombieType targetType;
    KillObserver killObserver;
    void Start()
    {
        myChar = GetComponentInParent<CharacterBehaviour>();
        killObserver = GameObjectSingleton<SingletonLookup>.Instance.InstanceOfType<KillObserver>();
        killObserver.DamagedDamagable += checkMurderSkill;
    }

    void OnDestroy()
    {
        if (killObserver != null)
            killObserver.DamagedDamagable -= checkMurderSkill;
    }

    void checkMurderSkill(IDamagable arg1, Damage arg2)
    {
        StupidEnemy enemy = arg1 as StupidEnemy;

        // Every damage event is checked, but only hits by this character on a StupidEnemy whose
        // TypeStats equals targetType roll the chance.
        if(arg2.dealer == myChar && enemy != null && enemy.TypeStats == targetType && UnityEngine.Random.Range(0f,1f) <= MurderChance )
        {
            // Damage equal to the enemy's current health, credited to this character, takes it to
            // zero.
            enemy.DealDamage(new Damage { damage = enemy.CurrentHealth, dealer = myChar, damageType = DamageType.Normal });
        }
    }
}
