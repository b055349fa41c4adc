/*
 * Gives the parent character a damage buff that grows as health drops. The buff equals
 * maxDamageFactor times the missing health fraction and is recomputed on every health change. It
 * is removed when the component is disabled or the character is completely damaged.
 */
using UnityEngine;

public class PlasterLogic : MonoBehaviour
{
    [SerializeField] private float maxDamageFactor;
    private CharacterBehaviour character;

    public void IncreaseMaxDamageFactor(float factor)
    {
        // Reapplies the buff at once, passing the current health as both the old and new values.
        maxDamageFactor += factor;
        if (character == null || character.Character == null)
        {
            return;
        }
        var currentHealth = character.Character.Stats.CurrentHealth;
        HealthChanged(currentHealth, currentHealth);
    }

    private void OnEnable()
    {
        character = GetComponentInParent<CharacterBehaviour>();
        if (character != null && character.Character != null)
        {
            character.Character.Stats.HealthChanged -= HealthChanged;
            // Unsubscribing first keeps the handler from being attached twice, since Start calls
            // this again after the first OnEnable.
            character.Character.Stats.HealthChanged += HealthChanged;
            HealthChanged(character.Character.Stats.CurrentHealth, character.Character.Stats.CurrentHealth);
        }
    }

    private void Start()
    {
        OnEnable();
    }

    private void OnDisable()
    {
        if (character != null)
        {
            removeBuff();
            if (character.Character != null)
            {
                character.Character.Stats.HealthChanged -= HealthChanged;
            }
        }
    }

    private void HealthChanged(float oldHealth, float currentHealth)
    {
        if (character.IsCompletelyDamaged)
        {
            removeBuff();
        }
        else
        {
            // For example, a factor of 0.5 with a remaining fraction of 0.4 gives 0.5 * 0.6 = 0.3.
            var percentageMissing = 1 - character.RemainingLifePercentage;
            updateBuff(maxDamageFactor * percentageMissing);
        }
    }

    private void removeBuff()
    {
        if (character == null)
        {
            return;
        }
        character.BuffAccounting.RemoveBuff(this, CharacterBuffs.DAMAGE);
    }

    private void updateBuff(float value)
    {
        if (character == null)
        {
            return;
        }
        // Removing before adding replaces this component's buff instead of stacking it.
        character.BuffAccounting.RemoveBuff(this, CharacterBuffs.DAMAGE);
        character.BuffAccounting.AddBuff(this, CharacterBuffs.DAMAGE, value);
    }
}
