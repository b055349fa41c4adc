/*
 * Gives its character a chance to be spared the effect of a hit. Before damage is applied, a
 * random roll below chance adds a SelfDamageFactor buff of 1. Once the damage is received, that
 * buff is removed again. The handlers attach on enable and detach on disable.
 */
using UnityEngine;

public class DamageNegater : MonoBehaviour
{
    CharacterBehaviour myCharacter;
    [SerializeField]
    float chance;

    public float Chance { get => chance;
        set => chance = value;
    }
        
    void OnEnable()
    {
        myCharacter = GetComponent<CharacterBehaviour>();
        myCharacter.BeforeDamage += this.ReduceDamage;
        myCharacter.ReceivedDamage += this.ReceivedDamage;
    }

    private void OnDisable()
    {
        if (myCharacter != null)
        {            
            myCharacter.BeforeDamage -= this.ReduceDamage;
            myCharacter.ReceivedDamage -= this.ReceivedDamage;
        }

    }

    private void ReduceDamage(IDamagable damagable, Damage damage)
    {
        // With chance 0.3 about 30% of rolls pass, and chance 0 never passes.
        if (UnityEngine.Random.Range(0f, 1f) < chance)
        {
            myCharacter.BuffAccounting.AddBuff(this, (int)BuffType.SelfDamageFactor, 1);
        }
    }

    private void ReceivedDamage(IDamagable damagable, Damage damage)
    {
        myCharacter.BuffAccounting.RemoveBuff(this, (int)BuffType.SelfDamageFactor);
    }
}
