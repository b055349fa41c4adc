/*
 * Constant identifiers for the highscore leaderboard on iOS and on Google Play.
 */
using UnityEngine;

public sealed class SocialIDs : MonoBehaviour
{
    public const string highscoreLeaderboardIos = "YOUR_IOS_HIGHSCORE_LEADERBOARD_ID";

    public const string highscoreLeaderboardGplay = "YOUR_GOOGLE_PLAY_HIGHSCORE_LEADERBOARD_ID";
}
