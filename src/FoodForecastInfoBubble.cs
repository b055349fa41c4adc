/*
 * A bubble forecasting the food at the next distribution: the food in store plus the day's
 * temporary food, against one food for each alive survivor of the team. It warns when some
 * survivors would starve. RefreshBubble recomputes it.
 */
using TMPro;
using UnityEngine;

public class FoodForecastInfoBubble : AbstractInfoBubble
{
    [SerializeField]
    private TextMeshProUGUI availableFoodField;

    [SerializeField]
    private TextMeshProUGUI neededFoodField;

    [SerializeField]
    private GameObject starvationWarning;

    private const long foodPerSurvivor = 1;

    public override void ApplyCachedInformation()
    {
        GameBalance balance = GameBalance.Instance;
        long available = (long)balance.FoodBalance.Amount + balance.TemporaryBalance.Food;
        long needed = GameObjectSingleton<SurvivorManager>.Instance.AliveSurvivorsInTeam.Length * foodPerSurvivor;

        if (availableFoodField != null)
        {
            availableFoodField.text = available.ToString();
        }
        if (neededFoodField != null)
        {
            neededFoodField.text = needed.ToString();
        }
        if (starvationWarning != null)
        {
            starvationWarning.SetActive(available < needed);
        }
    }

    public void RefreshBubble()
    {
        ApplyCachedInformation();
    }
}
