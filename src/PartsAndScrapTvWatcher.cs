/*
 * Connects a rewarded TV watch to the reward system. StartWatchTV hands TVWatcher a reward action,
 * which builds a bundle from RewardedAmount and redeems it through RewardRedeemerController,
 * tagged for analytics with the caller id.
 */
using ZENRIVAN.Games.RA.Game.RewardSystem;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using static GameBalance;

public class PartsAndScrapTvWatcher : MonoBehaviour
{
    [SerializeField] private PartsRewardType partsRewardType;
    [SerializeField] private TVWatcher tvWatcher;

    public void StartWatchTV(string callerId, Action callback)
    {
        tvWatcher.StartWatchTV(
            () => 
                provideReward(callerId)
        , callback);
    }

    void provideReward(string callerId)
    {
        var rewards = new List<RewardDefinition>();
        var reward = RewardedAmount();

        // A zero parts amount yields an empty bundle, which is still redeemed.
        if(reward.Parts > 0)
        {
            rewards.Add(
                new RewardDefinition()
                {
                    RewardType = partsRewardType,
                    Arguments = { Amount = reward.Parts}
                }
            );
        }

        var rewardBundle = new RewardBundle(rewards.Select(d => new Reward(d)).ToArray());
        // Set before redeeming, as shared static state for analytics.
        GameAnalyticsHelper.ItemType = "tv_reward";
        GameAnalyticsHelper.ItemId = callerId;
        GameObjectSingleton<RewardRedeemerController>.Instance.RedeemBundle(rewardBundle);
    }

    public GameEconomyAmount RewardedAmount()
    {
        // The reward is a fixed single part, which the buttons show as "+1".
        long parts =  1;

        return new GameEconomyAmount()
        {
            Parts = parts
        };
    }
}
