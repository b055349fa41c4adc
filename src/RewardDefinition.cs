/*
 * Reward type paired with its arguments.
 */
using System;

[Serializable]
public struct RewardDefinition {
    public AbstractRewardType RewardType;
    public RewardArguments Arguments;
}
