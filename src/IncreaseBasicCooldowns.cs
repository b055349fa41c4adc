/*
 * Run modifier that, for each listed energy type, raises the token price of the first matching
 * Usable by a fraction of its original price, and takes the same amount back on disable.
 */
using System.Linq;
using UnityEngine;

public class IncreaseBasicCooldowns : AbstractRunModifier
{
    [SerializeField] private EnergyType[] types;
    [SerializeField] private float increaseFactor;
    
    public override void ActivateModifier()
    {
        foreach (var type in types)
        {
            // First throws if no Usable in the scene has a matching token type.
            var item = FindObjectsOfType<Usable>().Where(t => t.TokenType as EnergyType == type).First() as Usable;
            // Lowers the price reduction by the rounded product: an original price of 10 with a
            // factor of 0.2 lowers the reduction by 2.
            item.TokenPriceReduction += Mathf.RoundToInt(-item.OriginalRequiredAmountOfTokens * increaseFactor);
            
        }
    }

    public override void DisableModifier()
    {
        foreach (var type in types)
        {
            var item = FindObjectsOfType<Usable>().Where(t => t.TokenType as EnergyType == type).First() as Usable;
            // Subtracts the same rounded value, so the reduction is restored as long as the
            // original price has not changed.
            item.TokenPriceReduction -= Mathf.RoundToInt(-item.OriginalRequiredAmountOfTokens * increaseFactor);
        }
    }
}
