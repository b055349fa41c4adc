/// <summary>
/// Feeds the shared balance display with the permanent parts amount plus the temporary parts, and
/// refreshes when either parts or the temporary balance changes.
/// </summary>
public class GameBalanceOverview : AbstractBalanceOverview
{
	protected override long currency => (long) gameBalance.PartsBalance.Amount;
	protected override long tempCurrency => gameBalance.TemporaryBalance.Parts;

	protected override void SubscribeToBalance()
	{
		gameBalance.PartsBalance.BalanceChanged += balanceChanged;
		gameBalance.TemporaryBalanceChanged += balanceChanged;
	}
    
	protected override void UnsubscribeToBalance()
	{
		gameBalance.PartsBalance.BalanceChanged -= balanceChanged;
		gameBalance.TemporaryBalanceChanged -= balanceChanged;
	}
}
