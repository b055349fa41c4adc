/*
 * Base asset for a kind of reward. Subclasses grant it through ProvideReward, while the icon and
 * names come from serialized fields, with names passed through Loca.Get. RewardAvailable is true
 * unless overridden, and RewardBundle checks it in force-all mode.
 */
using UnityEngine;

public abstract class AbstractRewardType : ScriptableObject {
	[SerializeField] private Sprite rewardIcon;
	[SerializeField] private string rewardName;
	[SerializeField] private string rewardNamePlural;

	public abstract RewardArguments ProvideReward(RewardArguments arguments);

	public virtual Sprite GetRewardIcon(RewardArguments arguments) {
		return rewardIcon;
	}

	public virtual string GetRewardName(RewardArguments arguments) {
		return Loca.Get(rewardName);
	}

	public virtual string GetRewardNamePlural(RewardArguments arguments) {
		return Loca.Get(rewardNamePlural);
	}

	public virtual bool RewardAvailable(RewardArguments arguments) {
		return true;
	}
}
