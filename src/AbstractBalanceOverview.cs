/*
 * Shows one currency of the game balance as text: the permanent amount, followed by the temporary
 * amount of the running day while ShowTempParts is set and that amount is not zero. The subclass
 * names the currency and subscribes balanceChanged to the balance events that change it.
 */
using TMPro;
using UnityEngine;

public abstract class AbstractBalanceOverview : MonoBehaviour
{
	public static bool ShowTempParts = true;

	[SerializeField]
	private TextMeshProUGUI amountField;

	[SerializeField]
	private TextMeshProUGUI tempAmountField;

	protected GameBalance gameBalance;

	protected abstract long currency { get; }

	protected abstract long tempCurrency { get; }

	protected abstract void SubscribeToBalance();

	protected abstract void UnsubscribeToBalance();

	protected virtual void OnEnable()
	{
		gameBalance = GameBalance.Instance;
		SubscribeToBalance();
		refresh();
	}

	protected virtual void OnDisable()
	{
		if (gameBalance != null)
		{
			UnsubscribeToBalance();
		}
	}

	protected void balanceChanged(float amount)
	{
		refresh();
	}

	protected void balanceChanged(GameBalance.GameEconomyAmount amount)
	{
		refresh();
	}

	private void refresh()
	{
		if (amountField != null)
		{
			amountField.text = currency.ToString();
		}
		if (tempAmountField != null)
		{
			long temp = tempCurrency;
			bool show = ShowTempParts && temp != 0;
			tempAmountField.gameObject.SetActive(show);
			if (show)
			{
				tempAmountField.text = string.Format(Loca.Get("additional_number"), temp);
			}
		}
	}
}
