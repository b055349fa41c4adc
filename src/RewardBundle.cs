/*
 * Builds and redeems groups of rewards from a RewardBundleDefinition. Creating and merging both go
 * through getRewardsFromDefinition, which wraps each chosen RewardDefinition in a Reward. Redeem
 * then redeems each reward in array order.
 */
using System.Collections.Generic;
using System.Linq;
using ZENRIVAN.Games.RA.Game.RewardSystem;
using UnityEngine;
using Random = UnityEngine.Random;

public class RewardBundle
{
    public Reward[] ContainedRewards { get; private set; }

    public RewardBundle(Reward[] rewards)
    {
        this.ContainedRewards = rewards;
    }

    public void Redeem()
    {
        foreach (var reward in ContainedRewards)
        {
            reward.Redeem();
        }
    }

    public void MergeWithBundleDefinition(RewardBundleDefinition definition) {
		var rewardsFromDefinition = getRewardsFromDefinition(definition);
        // New rewards are appended after the existing ones, and a fresh array replaces the old
        // one.
        this.ContainedRewards = this.ContainedRewards.Concat(rewardsFromDefinition).ToArray();
    }

    public static RewardBundle CreateFromDefintion(RewardBundleDefinition definition) {
        return new RewardBundle(getRewardsFromDefinition(definition));
    }

    private static Reward[] getRewardsFromDefinition(RewardBundleDefinition definition) {
        var rewardDefinitions = new List<RewardDefinition>();
        if (definition.ForceAll)
        {
            // Force-all ignores weights and adds every entry each round, or the fallback when an
            // entry is unavailable. NumOfRewards 2 with three entries yields six rewards, or fewer
            // when an unavailable entry has no fallback type.
            for (int i = 0; i < definition.NumOfRewards; i++)
            {
                for (int j = 0; j < definition.WeightedRewards.Length; j++)
                {
                    var curr = definition.WeightedRewards[j].RewardDefinition;
                    if (curr.RewardType.RewardAvailable(curr.Arguments))
                    {
                        rewardDefinitions.Add(curr);
                    }
                    else if (definition.FallbackReward.RewardType != null)
                    {
                        rewardDefinitions.Add(definition.FallbackReward);
                    }
                }
            }
        }
        else
        {
            // Each entry is repeated Weight times, so weights 3 and 1 give a pool of four in which
            // the first is drawn 3 times in 4. Picks are made with replacement, and the pool must
            // not be empty.
            RewardDefinition[] pickableRewards = definition.WeightedRewards.SelectMany(w => Enumerable.Repeat(w.RewardDefinition, w.Weight))
                .OrderBy(o => Random.Range(0, 100)).ToArray();

            for (int i = 0; i < definition.NumOfRewards; i++)
            {
                rewardDefinitions.Add(pickableRewards[Random.Range(0, pickableRewards.Length)]);
            }
        }

        return rewardDefinitions.Select(d => new Reward(d)).ToArray();
    }
}
