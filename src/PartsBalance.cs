/*
 * Holds the parts amount as a float, mirroring FoodBalance, and raises BalanceChanged with the new
 * total after each nonzero change.
 */
using UnityEngine;

public class PartsBalance : IBalance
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

    /// <summary>
    /// The Amount setter is protected, so AddAmount is the only public way to change it; a zero
    /// amount is skipped without an event.
    /// </summary>
    public void AddAmount(float amount) {
        if (amount == 0) {
            return;
        }

        Amount += amount;
    }

    private void fireBalanceChanged() {
        BalanceChanged?.Invoke(Amount);
    }
}
