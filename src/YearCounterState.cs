/*
 * Sets a bool on the parent animator telling whether the parts balance covers the current prestige
 * cost. It rechecks when the balance or the prestige level changes. Subscriptions are made on
 * enable, and Start finds the animator and applies the initial state.
 */
using UnityEngine;

public class YearCounterState : MonoBehaviour
{
    /// <summary>
    /// Hashed once so each SetBool avoids a string lookup.
    /// </summary>
    readonly int shakeAnimId = Animator.StringToHash("prestigeState");

    Animator animator;

    PrestigeManager prestigeManager;

    GameBalance gameBalance;

    void OnEnable()
    {
        prestigeManager = FindObjectOfType<PrestigeManager>();
        prestigeManager.PrestigeLevelChanged += PrestigeChanged;

        gameBalance = GameBalance.Instance;
        gameBalance.PartsBalance.BalanceChanged += BalanceChanged;
    }

    void OnDisable()
    {
        if (prestigeManager != null)
        {
            prestigeManager.PrestigeLevelChanged -= PrestigeChanged;
        }

        if (gameBalance != null)
        {
            gameBalance.PartsBalance.BalanceChanged -= BalanceChanged;
        }
    }
    
    void Start()
    {
        animator = GetComponentInParent<Animator>();

        BalanceChanged(gameBalance.PartsBalance.Amount);
    }

    void BalanceChanged(float balance)
    {
        long cost = prestigeManager.Cost.Parts;

        // An equal balance counts as affordable: a balance of 100 against cost 100 sets true.
        if (balance >= cost)
        {
            animator.SetBool(shakeAnimId, true);
        }
        else
        {
            animator.SetBool(shakeAnimId, false);
        }
    }

    void PrestigeChanged(int level)
    {
        long cost = prestigeManager.Cost.Parts;

        // Same check as BalanceChanged, using the stored balance against the new level's cost.
        if (gameBalance.PartsBalance.Amount >= cost)
        {
            animator.SetBool(shakeAnimId, true);
        }
        else
        {
            animator.SetBool(shakeAnimId, false);
        }
    }
}
