/// <summary>
/// Feeds the shared balance display with the permanent food amount plus the temporary food, and
/// refreshes when either food or the temporary balance changes.
/// </summary>
public class FoodBalanceOverview : AbstractBalanceOverview
{
	protected override long currency => (long) gameBalance.FoodBalance.Amount;
	protected override long tempCurrency => gameBalance.TemporaryBalance.Food;

	protected override void SubscribeToBalance()
	{
		gameBalance.FoodBalance.BalanceChanged += balanceChanged;
		gameBalance.TemporaryBalanceChanged += balanceChanged;
	}
    
	protected override void UnsubscribeToBalance()
	{
		gameBalance.FoodBalance.BalanceChanged -= balanceChanged;
		gameBalance.TemporaryBalanceChanged -= balanceChanged;
	}
}
