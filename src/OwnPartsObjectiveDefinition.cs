/*
 * Completes when the live Parts balance reaches the configured quantity. Progress is computed from
 * the balance on every read, with no memory, e.g. 250 of 1000 gives 0.25. The check runs on every
 * balance change, and the quantity is formatted with the invariant culture so the separator does
 * not depend on locale.
 */
using System.Globalization;
using UnityEngine;

[CreateAssetMenu(menuName = "RA/Objectives/Own Parts Objective")]
public class OwnPartsObjectiveDefinition : AbstractObjectiveDefinition
{
    [SerializeField]
    private float quantity;

    public override float TrackedProgress => GameBalance.Instance.PartsBalance.Amount / quantity;

    protected override string formatDescription(string input)
    {
        input = input.Replace("{{quantity}}", quantity.ToString(CultureInfo.InvariantCulture));

        return input;
    }

    protected override void cleanUpImpl()
    {
        GameBalance.Instance.PartsBalance.BalanceChanged -= OnBalanceChanged;
    }
    
    protected override void startImpl()
    {
        GameBalance.Instance.PartsBalance.BalanceChanged += OnBalanceChanged;
    }
    
    private void OnBalanceChanged(float obj)
    {
        if (TrackedProgress >= 1)
            InjectCompleted();

        notifiyAboutProgress();
    }
}
