/*
 * Converts a cooldown-reduction fraction into a token price reduction on every Usable whose
 * TokenType is in the configured list. Each increase first removes the discount already applied
 * and then applies one from the new total, so repeated increases replace the discount rather than
 * stack it.
 */
using System.Linq;
using UnityEngine;

public class ReduceBasicAbilitiesCooldown : MonoBehaviour
{
    [SerializeField] EnergyType[] energiesOfUsables;
    [SerializeField] float currentCooldownReduction;

    bool effectIsApplied;
    float appliedCooldownReduction;

    public void IncreaseReduction(float amount)
    {
        currentCooldownReduction += amount;

        RefreshEffect();
    }

    void RefreshEffect()
    {
        if (effectIsApplied)
        {
            SetEffect(false);
        }

        // A total of 0.01 or less leaves the effect off.
        if (currentCooldownReduction > 0.01)
        {
            SetEffect(true);
        }
    }

    void SetEffect(bool active)
    {
        if (effectIsApplied == active)
            return;

        var arr = FindObjectsOfType<Usable>(true).Where(u => energiesOfUsables.Contains(u.TokenType)).ToArray();
        foreach (var usable in arr)
        {
            int amount = 0;
            if (active == false)
            {
                // Removal uses the fraction stored when the discount was applied, so it subtracts
                // the same rounded amount. For example, 10 tokens at 0.3 adds 3 and later removes
                // 3.
                amount = -Mathf.RoundToInt(usable.OriginalRequiredAmountOfTokens * appliedCooldownReduction);
            }
            else
            {
                appliedCooldownReduction = currentCooldownReduction;
                amount = Mathf.RoundToInt(usable.OriginalRequiredAmountOfTokens * currentCooldownReduction);
            }

            usable.TokenPriceReduction += amount;
        }

        effectIsApplied = active;
    }
}
