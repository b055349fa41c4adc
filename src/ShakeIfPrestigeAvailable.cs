/*
 * Fires the Animator's canPrestige trigger whenever the player's parts balance covers the current
 * prestige cost, and otherwise rebinds the Animator, which returns it to its default state. It
 * checks again on every balance change and every prestige level change, subscribing in OnEnable
 * and unsubscribing in OnDisable.
 */
using UnityEngine;

public class ShakeIfPrestigeAvailable : MonoBehaviour
{
    /// <summary>
    /// Parameter hash computed once, so the name is not hashed on every trigger.
    /// </summary>
    private readonly int shakeAnimId = Animator.StringToHash("canPrestige");
    private Animator animator;
    private PrestigeManager prestigeManager;
    private GameBalance gameBalance;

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
        animator = GetComponent<Animator>();

        // Start runs after the first OnEnable, so gameBalance is already set; this applies the
        // initial state.
        BalanceChanged(gameBalance.PartsBalance.Amount);
    }

    private void BalanceChanged(float balance)
    {
        long partCost = prestigeManager.Cost.Parts;

        // The check is inclusive: a balance of 100 against a cost of 100 triggers the shake.
        if (balance >= partCost)
        {
            animator.SetTrigger(shakeAnimId);
        }
        else
        {
            animator.Rebind();
        }
    }
    /// <summary>
    /// The new level is ignored; the cost is read again because it can change with the level.
    /// </summary>
    private void PrestigeChanged(int _)
    {
        long partCost = prestigeManager.Cost.Parts;

        if (gameBalance.PartsBalance.Amount >= partCost)
        {
            animator.SetTrigger(shakeAnimId);
        }
        else
        {
            animator.Rebind();
        }
    }
}
