/*
 * Asset that describes how a bundle is filled: how many rewards, a weighted list of candidates,
 * whether every candidate is granted each round, and a fallback for unavailable candidates.
 * RewardBundle reads it through the properties.
 */
using System;
using UnityEngine;

[CreateAssetMenu(menuName = "RA/Rewards/Reward Bundle Definition")]
public class RewardBundleDefinition : ScriptableObject {
    [SerializeField] private int numOfRewards;
    [SerializeField] private WeightedRewardDefinition[] _weightedRewards;
    [SerializeField] private bool forceAll;
    [SerializeField] private RewardDefinition fallbackReward;

    public WeightedRewardDefinition[] WeightedRewards
    {
        get { return _weightedRewards; }
    }

    public int NumOfRewards {
        get { return numOfRewards; }
        set { numOfRewards = value; }
    }

    public bool ForceAll
    {
        get { return forceAll; }
    }

    public RewardDefinition FallbackReward
    {
        get { return fallbackReward; }
    }

    [Serializable]
    public struct WeightedRewardDefinition
    {
        public RewardDefinition RewardDefinition;
        /// <summary>
        /// Number of copies put into the draw pool; it must not be negative, and force-all mode
        /// ignores it.
        /// </summary>
        public int Weight;
    }
}
