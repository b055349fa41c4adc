/*
 * A player unit that can never be destroyed. Damage from enemies builds up a counter. Each time
 * the counter reaches damageNeededForPartLoose, partLooseAmount parts are taken from the balance,
 * but only if the balance can cover that amount. A withdrawal also shows negative feedback at this
 * position and logs an analytics sink. Counters reset whenever the object is enabled.
 */
using System;
using UnityEngine;

public class BaseAttackable : MonoBehaviour, IPlayerUnit
{
    [SerializeField]
    private int damageNeededForPartLoose;
    [SerializeField]
    private int damageNeededForScrapLoose;

    private float damageSinceLastPartLoose;
    private float damageSinceLastScrapLoose;

    [SerializeField]
    private long partLooseAmount;
    [SerializeField]
    private long scrapLooseAmount;

    public void DealDamage(Damage damage)
    {
        // BeforeDamage is raised for any dealer, while ReceivedDamage below is raised only for
        // IEnemy dealers.
        BeforeDamage?.Invoke(this, damage);

        if (!(damage.dealer is IEnemy))
            return;

        damageSinceLastPartLoose += damage.damage;
        damageSinceLastScrapLoose += damage.damage;

        // The total is truncated before the comparison. For example, 9.7 becomes 9, which does not
        // reach a threshold of 10.
        int partLooseCounter = (int)damageSinceLastPartLoose;

        if (partLooseCounter >= damageNeededForPartLoose)
        {
            if (GameBalance.Instance.PartsBalance.Amount >= partLooseAmount)
            {
                GameBalance.Instance.PartsBalance.AddAmount(-partLooseAmount);
                PartsWorldSpaceFeedback.Instance.ShowPointsEmission(transform.position, -partLooseAmount);
                GameAnalyticsHelper.Resource(GAResourceFlowType.Sink, "parts", partLooseAmount, "maploot", "baseattack");
            }
            // The counter resets even when the balance was too low, and any surplus is dropped.
            // For example, 13 against a threshold of 10 leaves 0, not 3.
            damageSinceLastPartLoose = 0;
        }
        
        ReceivedDamage?.Invoke(this, damage);
    }

    public event Action<IDamagable, Damage> ReceivedDamage;
    public event Action<IDamagable, Damage> BeforeDamage;

    public Vector3 Position
    {
        get { return transform.position; }
    }

    public float Priority
    {
        get { return 1; }
    }

    public bool IsCompletelyDamaged
    {
        get
        {
            // Always false, so targeting code never treats this unit as destroyed.
            return false;
        }
    }

    public float RemainingLifePercentage => 1;

    private void OnEnable()
    {
        damageSinceLastPartLoose = damageSinceLastScrapLoose = 0;
    }
}
