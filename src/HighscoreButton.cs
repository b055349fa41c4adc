/*
 * Opens the main leaderboard through the social access layer when ShowLeaderboard is called.
 */
using UnityEngine;
using DG.Tweening;
using ZENRIVAN.Social;
using UnityEngine.UI;

public class HighscoreButton : MonoBehaviour
{
    public void ShowLeaderboard()
    {
        SocialAccess.Instance.ShowLeaderboard(LeaderboardManager.leaderboardId);
    }
}
