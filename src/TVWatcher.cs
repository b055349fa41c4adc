/*
 * Wraps the rewarded ad controller. StartWatchTV shows an ad if one is loaded. On a completed view
 * it runs the reward action, preloads the next ad, raises TVWatchingComplete and then calls the
 * success callback.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class TVWatcher : MonoBehaviour
{
    public bool WatchedTvThisRound;
    
    public bool IsRewardedAdAvailable
    {
        get
        {
            return ZENRIVAN.Ads.AdController.Instance.IsRewardedAdLoaded;
        }
    }

    public event Action TVWatchingComplete;

    private void Start()
    {
        ZENRIVAN.Ads.AdController.Instance.PreloadRewardedVideo();
    }

    public void StartWatchTV(Action rewardAction, Action successCallback)
    {

        // Without a loaded ad, no callback runs; only a new preload is requested.
        if (!IsRewardedAdAvailable)
        {
            ZENRIVAN.Ads.AdController.Instance.PreloadRewardedVideo();
            return;
        }

        ZENRIVAN.Ads.AdController.Instance.ShowRewardedAd((bool result) =>
        {
            // A false result grants nothing and calls nothing.
            if (!result)
                return;

            SuccesfullyWatchedTv(rewardAction);

            if (successCallback != null)
                successCallback();

        });

    }

    private void SuccesfullyWatchedTv(Action rewardAction)
    {
        WatchedTvThisRound = true;

        rewardAction.Invoke();
        // Preloads the next ad so a later call finds one ready.
        ZENRIVAN.Ads.AdController.Instance.PreloadRewardedVideo();
        if (TVWatchingComplete != null)        
            TVWatchingComplete();        
    }
}
