/*
 * Adds the amount, cast to int, as parts to GameBalance and reports the returned Parts value to
 * GameAnalytics as a reward source.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "RA/Reward Types/Parts Reward")]
public class PartsRewardType : AbstractRewardType {
	public override RewardArguments ProvideReward(RewardArguments arguments) {
		var gebr = GameBalance.Instance.AddAmount(new GameBalance.GameEconomyAmount {Parts = (int) arguments.Amount});
		GameAnalyticsHelper.ResourceWithPresetVariables(GAResourceFlowType.Source, "parts", gebr.Parts, "reward",
			"parts");
		return arguments;
	}
}
