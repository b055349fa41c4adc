/*
 * Adds a loot crate to the assigned LootCrateManager. When ObjectArg is not an ILootCrateType, no
 * crate is added and fresh empty arguments are returned instead of the input.
 */
using ZENRIVAN.Games.CrateSystem;
using UnityEngine;

[CreateAssetMenu(menuName = "RA/Reward Types/Crate Reward")]
public class CrateRewardType : AbstractRewardType {
	[SerializeField] private LootCrateManager crateManager;

	public override RewardArguments ProvideReward(RewardArguments arguments) {
		var crate = crateType(arguments);
		if (crate == null) {
			return new RewardArguments();
		}
		crateManager.AddCrate(new LootCrateInstance(crate), true);
		return arguments;
	}

	private static ILootCrateType crateType(RewardArguments arguments) {
		return arguments.ObjectArg as ILootCrateType;
	}
}
