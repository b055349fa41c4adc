/*
 * Currency loot that grants parts or food. Reading CurrencyAmount doubles the parts while the
 * daily part boost is active.
 */
using UnityEngine;

public class ScrapItem : AbstractCurrencyLoot
{
    [SerializeField]
    GameBalance.GameEconomyAmount currencyAmount;

    public GameBalance.GameEconomyAmount CurrencyAmount 
    {
        get => scaleCurrencyAmount(currencyAmount);

        set => currencyAmount = value;
    }

    GameBalance.GameEconomyAmount scaleCurrencyAmount(GameBalance.GameEconomyAmount amount)
    {
        if (DailyPartBoost.BoostActivated)
        {
            amount.Parts *= 2;
        }

        return amount;
    }

    protected override void lootImpl()
    {
        // Scale is captured so it can be restored when the looted object is deactivated.
        Vector3 initialScale = myTransform.localScale;

        if (looter != null)
        {
            lootAnimation(false, () =>
            {
                // With a looter, the item enters its inventory only after the animation finishes.
                looter.AddLootToInventory(gameObject);
                gameObject.SetActive(false);
                myTransform.localScale = initialScale;
            });
        }
        else
        {
            lootAnimation(true, null);
        }

        GameBalance.GameEconomyAmount amount = CurrencyAmount;

        // Feedback shows parts if there are any, otherwise food, so an amount holding both shows
        // only parts.
        if (amount.Parts > 0)
        {
            PartsWorldSpaceFeedback.Instance.ShowPointsEmission(myTransform.position, amount.Parts, 0);
        }
        else if (amount.Food > 0)
        {
            FoodWorldSpaceFeedback.Instance.ShowPointsEmission(myTransform.position, amount.Food, 0);
        }
    }
}
