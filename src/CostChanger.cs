/*
 * Sets a usable's token price to a fixed cost by adjusting its price reduction, and undoes exactly
 * that adjustment on revert.
 */
using UnityEngine;

public class CostChanger : MonoBehaviour {
    [SerializeField] private Usable usable;
    [SerializeField] private int newCost;
    private bool applied;

    public void ChangeCost() {
        if (!applied) {
            // Example: an original cost of 10 and a new cost of 6 add 4 to the reduction.
            usable.TokenPriceReduction += usable.OriginalRequiredAmountOfTokens - newCost;
            applied = true;
        }
    }

    public void RevertCost() {
        if (applied) {
            usable.TokenPriceReduction -= usable.OriginalRequiredAmountOfTokens - newCost;
            applied = false;
        }
    }
}
