/*
 * Holds the food amount as a float and raises BalanceChanged with the new total after every
 * change.
 */
using UnityEngine;

public class FoodBalance : IBalance
{
    public float Amount
    {
        get => _amount;
        protected set
        {
            _amount = value;
            fireBalanceChanged();
        }
    }
    private float _amount;

    public event System.Action<float> BalanceChanged;

    public void AddAmount(float amount)
    {
        // A zero change returns early, so no event fires when nothing moved.
        if (amount == 0)
        {
            return;
        }

        Amount += amount;
    }

    private void fireBalanceChanged()
    {
        BalanceChanged?.Invoke(Amount);
    }
}
