/*
 * Float balance that reports its amount, accepts additions and raises BalanceChanged with a float.
 */
using System;
using UnityEngine;

public interface IBalance {
    float Amount { get; }
    event Action<float> BalanceChanged;

    void AddAmount(float amount);
}
