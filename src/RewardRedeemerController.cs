/*
 * Scene singleton that redeems a reward bundle and then plays its display sequence.
 */
using System;
using ZENRIVAN.Games.RA.Game.RewardSystem;
using UnityEngine;

public class RewardRedeemerController : GameObjectSingleton<RewardRedeemerController>
{
    private RewardDisplayManager rewardDisplay;

    protected override bool dontDestroyOnLoad => false;

    private void Awake()
    {
        rewardDisplay = GameObjectSingleton<RewardDisplayManager>.Instance;
    }

    public void RedeemBundle(RewardBundle bundle, Action<RewardBundle> callback = null)
    {
        // Redemption happens before the display starts, so the reward is granted even if the
        // sequence never completes.
        bundle.Redeem();
        rewardDisplay.StartRewardSequence(bundle, () =>
        {
            // The optional callback receives the same bundle once the display sequence reports
            // completion.
            if (callback != null)
                callback(bundle);
        });

    }

}
