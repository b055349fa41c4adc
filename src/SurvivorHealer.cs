/*
 * Heals one character near a chosen position and plays a particle effect that follows that
 * character. ValidPosition accepts a point only if a character within radius 2 is below maximum
 * health. HealAtPosition prefers a one-time forced target and otherwise picks the character with
 * the lowest health there. It uses the one-time override amount when one is set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class SurvivorHealer : MonoBehaviour, IPositionValidator
{
    [SerializeField] private AttachableParticleSystem healParticles;

    [SerializeField] private int healAmount = 50;

    public CharacterBehaviour ForcedNextTarget { get; set; }

    public event Action<Vector3> OnSuccessfulHeal;

    public int HealAmount
    {
        get => healAmount;
        set => healAmount = value;
    }

    public int TempOverrideHealAmount { get; set; }

    public bool ValidPosition(Vector3 pos)
    {
        // A position is valid only when an injured character is there; a point with only
        // characters at full health is rejected.
        return weakestCharacterQuery(pos).Any(c => c.Character.Stats.CurrentHealth < c.Character.Stats.MaxHealth);
    }

    public void HealAtPosition(Vector3 pos)
    {
        CharacterBehaviour result = null;

        if (ForcedNextTarget != null)
        {
            result = ForcedNextTarget;
            // The forced target is used once and then cleared.
            ForcedNextTarget = null;
        }
        else
        {
            // Picks the lowest current health, not the lowest percentage, and a character at full
            // health can still be chosen.
            result = weakestCharacterQuery(pos).OrderBy(c => c.Character.Stats.CurrentHealth).FirstOrDefault();
        }

        if (result == null) return;

        // An override above zero is used up by this heal and reset, so the next heal goes back to
        // HealAmount.
        if (TempOverrideHealAmount > 0)
        {
            result.Character.Stats.Heal(TempOverrideHealAmount);
            TempOverrideHealAmount = 0;
        }
        else
        {
            result.Character.Stats.Heal(HealAmount);
        }

        var particle = Instantiate(healParticles);
        particle.transform.eulerAngles = Vector3.zero;
        particle.transform.localScale = Vector3.one;
        particle.FollowTransform(result.transform);
        OnSuccessfulHeal?.Invoke(result.transform.position);
    }

    private IEnumerable<CharacterBehaviour> weakestCharacterQuery(Vector3 pos)
    {
        // A circle cast with zero direction returns the colliders that overlap a circle of radius
        // 2 at pos.
        return Physics2D.CircleCastAll(pos, 2, Vector2.zero).Select(h => h.collider)
            .Select(c => c.GetComponent<CharacterBehaviour>())
            .Where(c => c != null);
    }
}
